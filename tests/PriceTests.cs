/*
 * Drives the service's price sheets end to end against the test database. Each test seeds items
 * and orgs under its own ids and builds master, detail and org tables in the client's column
 * layout. It packs them into the byte payload that the save, audit, delete and terminate methods
 * take. Saving returns the sheet code, and every later action reloads the master through Sheet so
 * the service gets the stored row. State, ItemPrices and OrgPrices fold status, status log and
 * prices into one string each, so a single assertion checks several rows and columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Soldafen.Service;
using Xunit;
using static Soldafen.Tests.DataAccessTests;
using static Soldafen.Tests.Db;

namespace Soldafen.Tests
{
    /// <summary>Price change sheets: sale price PX, item price PS and special price PE.</summary>
    public class PriceTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own service
        /// object.
        /// </summary>
        private readonly WebService ws = new WebService();
        /// <summary>
        /// Read once, when the class is first used, and written as the UPDATE_DATE text of every
        /// new master.
        /// </summary>
        private static readonly string Now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Details fills prices by position after ITEM_ID, so this order decides which price each
        /// test number sets: the first goes to NEW_SALE_PRICE, the second to NEW_IN_PRICE, and so
        /// on.
        /// </summary>
        private const string Prices = "NEW_SALE_PRICE,NEW_IN_PRICE,NEW_STAND_PRICE,NEW_VIP_PRICE,NEW_TRANS_PRICE,NEW_VIP_PRICE1,NEW_VIP_PRICE5";

        /// <summary>Items at sale price 10, a head-office org (10011001) and a store.</summary>
        private static void Setup(int id)
        {
            // Both items start at sale price 10 and in price 6, so ItemPrices returns "10 10"
            // while no audit has touched them. Org id is the head-office type, and org id + 1 is
            // the store.
            Sql($"insert into bm_item_info (item_id, item_code, sale_price, in_price) values ({id}, 'P{id}', 10, 6), ({id + 1}, 'P{id + 1}', 10, 6)",
                $"insert into gm_org (org_id, org_code, org_type) values ({id}, 'O{id}', 10011001), ({id + 1}, 'O{id + 1}', 10011004)");
        }

        private static DataTable Master(string validDate)
        {
            // Ids and code are left null for the save to fill in. UPDATE_BY 9 is the user the
            // assertions later find in create_by, update_by and delete_by.
            return Table("JT_PRICE_MASTER", "MASTER_ID,SHEET_CODE,SHEET_TYPE,OPER_STATUS,VALID_DATE,IS_VALID,SAVE_BY,SAVE_DATE,AUDIT_BY,AUDIT_DATE,DELETE_BY,DELETE_DATE,UPDATE_BY,UPDATE_DATE",
                R(null, null, null, null, validDate, 0, null, null, null, null, null, null, 9, Now));
        }

        private static DataTable Details(params object[][] itemAndPrices)
        {
            // Column indexes are FLOW_ID 0, MASTER_ID 1, ORDER_ID 2, ITEM_ID 3, then the seven
            // prices from 4 onward.
            DataTable dt = Table("JT_PRICE_DETAIL", "FLOW_ID,MASTER_ID,ORDER_ID,ITEM_ID," + Prices + ",CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE");
            foreach (object[] p in itemAndPrices)
            {
                DataRow row = dt.Rows.Add();
                row["ITEM_ID"] = p[0];
                // Price i lands in column 3 + i. For R(4601, 20, 11) the 20 goes to column 4,
                // NEW_SALE_PRICE, and the 11 to column 5, NEW_IN_PRICE. Prices not given stay
                // null.
                for (int i = 1; i < p.Length; i++) row[3 + i] = p[i];
            }
            return dt;
        }

        private static DataTable Orgs(params int[] orgs)
        {
            DataTable dt = Table("JT_PRICE_ORG", "FLOW_ID,MASTER_ID,ORG_ID,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE");
            // Only ORG_ID is filled. The flow and master ids are left for the save.
            foreach (int org in orgs) dt.Rows.Add(null, null, org);
            return dt;
        }

        /// <summary>The sheet as the client loads it to act on it, stamped with the user and time.</summary>
        private static DataTable Sheet(string code)
        {
            // Loading from the database gives the master id, code and current status the service
            // checks. Only the stamp is changed.
            DataTable dt = Load("jt_price_master", "sheet_code = :1", code);
            dt.Rows[0]["UPDATE_BY"] = 9;
            dt.Rows[0]["UPDATE_DATE"] = DateTime.Now;
            return dt;
        }

        private static string State(string code)
        {
            // Gives "status valid log", where the log lists start>end pairs in log_id order. For
            // example, "2 1 0>0,0>2" means status 2, valid 1, one 0>0 entry from the save and then
            // 0>2 from the audit.
            return Scalar("select m.oper_status || ' ' || coalesce(m.is_valid, 0) || ' ' || (select string_agg(start_oper_status || '>' || end_oper_status, ',' order by log_id) from jt_price_status_log l where l.master_id = m.master_id) from jt_price_master m where sheet_code = :1", code);
        }

        private static string ItemPrices(int id) { return Scalar($"select string_agg(sale_price::text, ' ' order by item_id) from bm_item_info where item_id in ({id}, {id + 1})"); }

        /// <summary>
        /// Each org price reads "org:item=price/updater", ordered by org, then item. The tests
        /// expect "" when there are none.
        /// </summary>
        private static string OrgPrices(int id) { return Scalar($"select string_agg(org_id || ':' || item_id || '=' || sale_price || '/' || update_by, ' ' order by org_id, item_id) from jt_org_price where item_id in ({id}, {id + 1})"); }

        [Fact]
        public void PriceSheetsAreSavedAuditedAndEnded()
        {
            Setup(4601);
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // The valid date is today, so the audit applies the prices at once to both orgs.
            string px = ws.SavePX(Pack(Master(today), Details(R(4601, 12), R(4602, 15)), Orgs(4601, 4602)));
            Assert.Matches("^PX" + DateTime.Now.ToString("yyMMdd") + @"\d{5}$", px);
            Assert.Equal("1 2", Scalar("select string_agg(order_id::text, ' ' order by order_id) from jt_price_detail d, jt_price_master m where d.master_id = m.master_id and m.sheet_code = :1 and d.create_by = 9", px));
            Assert.Equal("1", ws.AuditPX(Pack(Sheet(px))));
            Assert.Equal("2 1 0>0,0>2", State(px));
            // One org price per org and item, 2 × 2 = 4 rows. Item prices change too because org
            // 4601 is the head office, as the store-only test below shows.
            Assert.Equal("4601:4601=12/9 4601:4602=15/9 4602:4601=12/9 4602:4602=15/9", OrgPrices(4601));
            Assert.Equal("12 15", ItemPrices(4601));

            // No valid date and no org table. The seven numbers of each line fill all seven NEW_
            // price columns.
            string ps = ws.SavePS(Pack(Master(null), Details(R(4601, 20, 11, 19, 18, 17, 16, 15), R(4602, 30, 21, 29, 28, 27, 26, 25))));
            Assert.Equal("1", ws.AuditPS(Pack(Sheet(ps))));
            // Unlike PX, the audited PS keeps is_valid 0.
            Assert.Equal("2 0 0>0,0>2", State(ps));
            // The seven new prices reach the item's seven price columns in the same order.
            Assert.Equal("20 11 19 18 17 16 15|30 21 29 28 27 26 25", Scalar("select string_agg(concat_ws(' ', sale_price, in_price, stand_price, vip_price, trans_price, vip_price1, vip_price5), '|' order by item_id) from bm_item_info where item_id in (4601, 4602)"));

            string pe = ws.SavePE(Pack(Master(null), Details(R(4601, 8, 6), R(4602, 9, 6))));
            Assert.Equal("1", ws.AuditPE(Pack(Sheet(pe))));
            Assert.Equal("8 9", ItemPrices(4601));
            // A special price sheet that has been audited can still be terminated.
            Assert.Equal("1", ws.TerminatePE(Pack(Sheet(pe))));
            // Terminating sets status 4, adds a third log entry 0>4 and records the user in
            // delete_by.
            Assert.Equal("4 0 0>0,0>2,0>4 9", Scalar("select oper_status || ' ' || coalesce(is_valid, 0) || ' ' || (select string_agg(start_oper_status || '>' || end_oper_status, ',' order by log_id) from jt_price_status_log l where l.master_id = m.master_id) || ' ' || delete_by from jt_price_master m where sheet_code = :1", pe));
        }

        [Theory]
        [InlineData("PX")]
        [InlineData("PS")]
        [InlineData("PE")]
        public void ADeletedSheetIsMarkedAndLoggedButKept(string type)
        {
            // Method groups have no type of their own, so one branch is cast to Func to give the
            // conditional expression its type.
            Func<byte[], string> save = type == "PX" ? ws.SavePX : type == "PS" ? (Func<byte[], string>)ws.SavePS : ws.SavePE;
            Func<byte[], string> delete = type == "PX" ? ws.DeletePX : type == "PS" ? (Func<byte[], string>)ws.DeletePS : ws.DeletePE;
            // Every type gets an org table here, PS and PE too. Item 4611 is not seeded.
            string code = save(Pack(Master(null), Details(R(4611, 1)), Orgs(4611)));
            Assert.Equal("1", delete(Pack(Sheet(code))));
            // Deletion sets status 1, logs 0>1 and stamps delete_by 9, while the single detail
            // line stays in place.
            Assert.Equal("1 0 0>0,0>1 9 1", Scalar("select oper_status || ' ' || coalesce(is_valid, 0) || ' ' || (select string_agg(start_oper_status || '>' || end_oper_status, ',' order by log_id) from jt_price_status_log l where l.master_id = m.master_id) || ' ' || delete_by || ' ' || (select count(*) from jt_price_detail d where d.master_id = m.master_id) from jt_price_master m where sheet_code = :1", code));
        }

        [Fact]
        public void ASalePriceSheetChangesPricesOnlyOnItsValidDayAndABadDateStopsTheAudit()
        {
            Setup(4621);
            // The valid date is tomorrow, so the audit below succeeds without touching any price.
            string later = ws.SavePX(Pack(Master(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd")), Details(R(4621, 99)), Orgs(4621)));
            Assert.Equal("1", ws.AuditPX(Pack(Sheet(later))));
            // Audited (status 2) but not valid yet, with no org prices written.
            Assert.Equal("2 0 0>0,0>2", State(later));
            Assert.Equal("10 10", ItemPrices(4621));
            Assert.Equal("", OrgPrices(4621));

            string bad = ws.SavePX(Pack(Master(null), Details(R(4621, 98)), Orgs(4621)));
            // A fresh master carrying a date string no parser accepts, pointed at the saved sheet
            // by copying its id and code.
            DataTable sheet = Master("31/31/2020");
            sheet.Rows[0]["MASTER_ID"] = Scalar("select master_id from jt_price_master where sheet_code = :1", bad);
            sheet.Rows[0]["SHEET_CODE"] = bad;
            // Marks the row unchanged, as a loaded row would be, instead of as an added one.
            sheet.AcceptChanges();
            Assert.Throws<FormatException>(() => ws.AuditPX(Pack(sheet)));
            // Only the save's log entry remains, so nothing of the failed audit is kept.
            Assert.Equal("0 0 0>0", State(bad));
        }

        [Fact]
        public void StorePricesAreSetForEveryOrgOfTheSheetAndItemPricesOnlyThroughTheHeadOffice()
        {
            Setup(4631);
            // An existing price of 1 for the store and item 4631, so the audit must update it
            // rather than add a second row.
            Sql("insert into jt_org_price (flow_id, org_id, item_id, sale_price) values (nextval('s_jt_org_price'), 4632, 4631, 1)");
            // The sheet's only org is the store (4632), and the valid date is now, including the
            // time.
            string px = ws.SavePX(Pack(Master(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), Details(R(4631, 11), R(4632, 12)), Orgs(4632)));
            ws.AuditPX(Pack(Sheet(px)));
            Assert.Equal("4632:4631=11/9 4632:4632=12/9", OrgPrices(4631));
            // Still one row for that org and item: the audit overwrote 1 with 11.
            Assert.Equal("1", Scalar("select count(*) from jt_org_price where org_id = 4632 and item_id = 4631"));
            // Item prices stay 10 because no head-office org is on the sheet.
            Assert.Equal("10 10", ItemPrices(4631));
        }

        [Fact]
        public void SavingASheetAgainKeepsItsCodeDropsDeletedLinesAndRenumbersTheRest()
        {
            string code = ws.SavePS(Pack(Master(null), Details(R(4641, 1), R(4642, 2), R(4643, 3))));
            DataTable master = Sheet(code), lines = Load("jt_price_detail", "master_id = :1 order by order_id", master.Rows[0]["MASTER_ID"]);
            // Drops the line of item 4642 (order 2) and changes the third. Raising UPDATE_BY to 8
            // marks which lines the second save touches.
            lines.Rows[1].Delete();
            lines.Rows[2]["NEW_SALE_PRICE"] = 33;
            master.Rows[0]["UPDATE_BY"] = 8;
            DataRow added = lines.Rows.Add();
            added["ITEM_ID"] = 4644;
            added["NEW_SALE_PRICE"] = 4;
            // A second save of an existing master returns the same code.
            Assert.Equal(code, ws.SavePS(Pack(master, lines)));
            // Remaining lines are renumbered 1..3. Item 4643 moves from 3 to 2. Changed and added
            // lines carry 8, and the untouched line keeps 9.
            Assert.Equal("1:4641=1/9 2:4643=33/8 3:4644=4/8", Scalar("select string_agg(order_id || ':' || item_id || '=' || new_sale_price || '/' || update_by, ' ' order by order_id) from jt_price_detail where master_id = :1", master.Rows[0]["MASTER_ID"]));
            // The second save logs another 0>0 entry.
            Assert.Equal("0 0 0>0,0>0", State(code));
        }
    }
}
