/*
 * Runs the delivery sheets end to end on the test database: requests, transfers out and in, store
 * returns, dispatches, packing lists and pre-allocations. Helpers shape client tables: Blank gives
 * a table's columns with no rows, NewSheet and Lines fill master and detail rows, and Load reads
 * saved rows back with the operator stamped on them. These tables are packed as one payload per
 * call. Stores(b) seeds a warehouse, two stores and two items under a base number b, and each test
 * uses its own b so its rows stay separate. The results are checked through Stock ("stock/route"),
 * the status log and direct queries.
 */
using System;
using System.Data;
using System.Linq;
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>Delivery: requests, transfers, store returns and warehouse dispatch, on the test database.</summary>
    public class DeliveryTests
    {
        /// <summary>
        /// The operator id written into every sheet; one assertion reads it back as audit_by = 7.
        /// </summary>
        private const string User = "7";
        /// <summary>
        /// Both values are computed once, when the class is first used, so every sheet in a run
        /// carries the same timestamp; Today is the yyMMdd part expected in every new sheet code.
        /// </summary>
        private static readonly string Now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private static readonly string Today = DateTime.Now.ToString("yyMMdd");
        private readonly WebService ws = new WebService();

        /// <summary>A client's DataTable of a table: the table's columns, without rows.</summary>
        private DataTable Blank(string table)
        {
            // "where 1 = 0" returns the schema with no rows, so the table has every database
            // column and the client fills only the ones it needs. The name is set because the
            // service tells the tables of a payload apart by their names.
            DataTable dt = Query("select * from " + table + " where 1 = 0");
            dt.TableName = table;
            return dt;
        }

        private static void Fill(DataTable dt, string columns, object[] values)
        {
            // Columns and values pair up by position, and a null value is written as DBNull, so a
            // blank cell reaches the service as a database null.
            DataRow row = dt.NewRow();
            string[] cols = columns.Split(',');
            for (int i = 0; i < cols.Length; i++) row[cols[i]] = values[i] ?? DBNull.Value;
            dt.Rows.Add(row);
        }

        /// <summary>A new sheet's master row, as the client fills it before saving.</summary>
        private DataTable NewSheet(string table, string columns, params object[] values)
        {
            DataTable dt = Blank(table);
            // The four audit fields go first, then the given columns, so the values passed map to
            // the columns that follow CREATE_BY, CREATE_DATE, UPDATE_BY and UPDATE_DATE.
            Fill(dt, "CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE," + columns, new object[] { User, Now, User, Now }.Concat(values).ToArray());
            return dt;
        }

        /// <summary>New lines of a sheet: their keys, numbers and master are the service's to fill.</summary>
        private DataTable Lines(string table, string columns, params object[][] rows)
        {
            DataTable dt = Blank(table);
            // With no value arrays, the table stays empty but keeps its columns; dy2 and da2 below
            // are saved this way.
            foreach (object[] values in rows) Fill(dt, columns, values);
            return dt;
        }

        /// <summary>Rows as the client holds them after loading them, the operator set.</summary>
        private DataTable Load(string table, string where, params object[] args)
        {
            // The where text is joined into the SQL as given, with its :n placeholders bound from
            // args, so it may carry an "order by" after the filter.
            DataTable dt = Query("select * from " + table + " where " + where, args);
            dt.TableName = table;
            // Every loaded row gets the test operator and the current time as its last editor, as
            // a client does before sending rows back.
            foreach (DataRow row in dt.Rows)
            {
                row["UPDATE_BY"] = User;
                row["UPDATE_DATE"] = Now;
            }
            return dt;
        }

        private DataTable Query(string sql, params object[] args)
        {
            return ws.Query("", sql, args, "", "").Tables[0];
        }

        private string One(string sql, params object[] args)
        {
            return ws.QueryScalar(sql, args, "", "");
        }

        /// <summary>The first column of the rows, joined by commas.</summary>
        private string All(string sql, params object[] args)
        {
            // Values pass through TWays.Utils.ToString before being joined, and a query with no
            // rows gives an empty string.
            return string.Join(",", Query(sql, args).Rows.Cast<DataRow>().Select(r => TWays.Utils.ToString(r[0])));
        }

        private void Exec(string sql, params object[] args)
        {
            ws.Execute(sql, args, "", "");
        }

        private static byte[] Pack(params object[] tables)
        {
            // Reuses the payload format of the generic data tests, so each call here receives a
            // single list of tables.
            return DataAccessTests.Pack(tables);
        }

        /// <summary>The status changes logged for a sheet, "from>to" in order.</summary>
        private string Log(string table, string code)
        {
            // Each log row gives "start>end", joined in log_id order. A save shows as "0>0", so
            // "0>0,0>2,2>4" reads as saved, then audited to 2, then moved to 4. The table argument
            // is a prefix; the log and master tables are named from it.
            return All("select l.start_oper_status || '>' || l.end_oper_status from " + table + "_status_log l, " + table +
                "_master m where l.master_id = m.master_id and m.sheet_code = :1 order by l.log_id", code);
        }

        /// <summary>
        /// A warehouse b+1 and stores b+2, b+3 (each organisation its own storage) of price rank 1005 (rate 0.9), and
        /// items b+11, b+12 with 100 and 50 in stock at the warehouse, at cost 5 and 8.
        /// </summary>
        private void Stores(int b)
        {
            // The rank links to the level id b, and the rank itself also has id b, so each
            // organisation's org_rank of b gives it rate 0.9.
            Exec("insert into jm_acct_level (level_id, level_code) values (:1, '1005')", b);
            Exec("insert into jm_org_rank (rank_id, rank_code, rate, level_id) values (:1, '1005', 0.9, :2)", b, b);
            // The organisations are b+1 to b+3, each with a storage of the same id. With b = 1700
            // the warehouse is 1701 and the stores are 1702 and 1703.
            for (int org = b + 1; org <= b + 3; org++)
            {
                Exec("insert into gm_org (org_id, org_code, org_name, org_rank) values (:1, :2, :3, :4)", org, "O" + org, "O" + org, b);
                Exec("insert into bm_storage (storage_id, org_id, storage_code, storage_name) values (:1, :2, :3, :4)", org, org, "S" + org, "S" + org);
            }
            // Each entry is {item id, stock qty, cost}: b+11 has 100 at cost 5 and b+12 has 50 at
            // cost 8. The trans price is cost + 1, so 6 and 9; the sale, vip and stand prices are
            // cost * 2.
            foreach (int[] item in new[] { new[] { b + 11, 100, 5 }, new[] { b + 12, 50, 8 } })
            {
                Exec("insert into bm_item_info (item_id, item_code, item_name, spec, in_price, large_in_price, base_price, trans_price, sale_price, vip_price, stand_price, sales_tax) " +
                    "values (:1, :2, :3, 1, :4, :5, :6, :7, :8, :9, :10, 13)", item[0], "I" + item[0], "I" + item[0], item[2], item[2], item[2], item[2] + 1, item[2] * 2, item[2] * 2, item[2] * 2);
                // Only the warehouse gets stock here; tests that need stock in a store call Put
                // again.
                Put(b + 1, item[0], item[1], item[2]);
            }
        }

        private void Put(int storage, int item, int qty, int cost)
        {
            // The same figure goes into stock and route (available) quantities and into the
            // large-unit columns, so a new row reads "qty/qty" before any sheet holds part of it.
            Exec("insert into it_stock (flow_id, storage_id, item_id, stock_qty, route_qty, large_stock_qty, large_route_qty, avg_cost, large_avg_cost) " +
                "values (s_it_stock.nextval, :1, :2, :3, :4, :5, :6, :7, :8)", storage, item, qty, qty, qty, qty, cost, cost);
        }

        /// <summary>"stock/route" of an item in a storage.</summary>
        private string Stock(int storage, int item)
        {
            // The text is null when the storage has no row for the item.
            return One("select stock_qty || '/' || route_qty from it_stock where storage_id = :1 and item_id = :2", storage, item);
        }

        private string Id(string code)
        {
            // Looks up dt_sheet_master only, so it serves DO, DI, DR, DY, DS, SD, SR, SY and DC
            // sheets but not announce, diff or prepare sheets.
            return One("select master_id from dt_sheet_master where sheet_code = :1", code);
        }

        private DataTable Sheet(string code)
        {
            return Load("DT_SHEET_MASTER", "sheet_code = :1", code);
        }

        [Fact]
        public void J16RequestsAreSavedAuditedAgreedTerminatedAndDeleted()
        {
            // store-return notice DA: master, item lines and the stores it goes to
            string da = ws.SaveDA(Pack(NewSheet("DT_ANNOUNCE_MASTER", "STORAGE_ID", 1601),
                Lines("DT_ANNOUNCE_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1611, 3 }, new object[] { 1612, 4 }),
                Lines("DT_ANNOUNCE_ORG", "ORG_ID", new object[] { 1602 }, new object[] { 1603 })));
            Assert.StartsWith("DA" + Today, da);
            // order_id is not given in Lines, so the expected 1 and 2 show that the service
            // numbers the lines in the order they were sent.
            Assert.Equal("1:1611:3,2:1612:4", All("select d.order_id || ':' || d.item_id || ':' || d.real_qty from dt_announce_detail d, dt_announce_master m where d.master_id = m.master_id and m.sheet_code = :1 order by 1", da));
            Assert.Equal("2", One("select count(*) from dt_announce_org o, dt_announce_master m where o.master_id = m.master_id and m.sheet_code = :1", da));
            Assert.Equal("1", ws.AuditDA(Pack(Load("DT_ANNOUNCE_MASTER", "sheet_code = :1", da))));
            // Terminate is sent the loaded master without changing OPER_STATUS, unlike DR and DY
            // below, and the status still ends at 4.
            Assert.Equal("1", ws.TerminateDA(Pack(Load("DT_ANNOUNCE_MASTER", "sheet_code = :1", da))));
            Assert.Equal("4", One("select oper_status from dt_announce_master where sheet_code = :1 and audit_by = 7", da));
            Assert.Equal("0>0,0>2,2>4", Log("dt_announce", da));

            // transfer-out request DR and replenishment request DY: saved, audited, then agreed or terminated together
            string dr = ws.SaveDR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID", 1602, 1603),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1611, 2 }, new object[] { 1612, 1 })));
            string dy = ws.SaveDY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID", 1602, 1601),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1611, 5 })));
            Assert.StartsWith("DR" + Today, dr);
            Assert.StartsWith("DY" + Today, dy);
            Assert.Equal("1", ws.AuditDR(Pack(Load("DT_SHEET_MASTER", "sheet_code = :1", dr))));
            Assert.Equal("1", ws.AuditDY(Pack(Load("DT_SHEET_MASTER", "sheet_code = :1", dy))));
            DataTable agreed = Load("DT_SHEET_MASTER", "sheet_code = :1", dr);
            // For DR and DY the client puts the target status in the row before the call: 5 here
            // for agree, 4 for terminate.
            agreed.Rows[0]["OPER_STATUS"] = 5;
            Assert.Equal("1", ws.AgreeDR(Pack(agreed)));
            DataTable ended = Load("DT_SHEET_MASTER", "sheet_code = :1", dy);
            ended.Rows[0]["OPER_STATUS"] = 4;
            Assert.Equal("1", ws.TerminateDY(Pack(ended)));
            Assert.Equal("0>0,0>2,2>5", Log("dt_sheet", dr));
            Assert.Equal("0>0,0>2,2>4", Log("dt_sheet", dy));
            // "sheet_type desc" puts DR before DY, so the expected list is in the same order as
            // the two codes.
            Assert.Equal("5,4", All("select oper_status from dt_sheet_master where sheet_code in (:1, :2) order by sheet_type desc", dr, dy));

            // a second request of each kind is deleted (marked 1), a DR terminated from the list
            string dr2 = ws.SaveDR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID", 1602), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1611, 1 })));
            // Saved with only a master table, the sheet gets no detail rows, as the count of 0
            // shows.
            string dy2 = ws.SaveDY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID", 1602)));
            Assert.Equal("0", One("select count(*) from dt_sheet_detail where master_id = :1", Id(dy2)));
            string da2 = ws.SaveDA(Pack(NewSheet("DT_ANNOUNCE_MASTER", "STORAGE_ID", 1601), Lines("DT_ANNOUNCE_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1611, 1 }),
                Lines("DT_ANNOUNCE_ORG", "ORG_ID")));
            Assert.Equal("1", ws.DeleteDR(Pack(Load("DT_SHEET_MASTER", "sheet_code = :1", dr2))));
            Assert.Equal("1", ws.DeleteDY(Pack(Load("DT_SHEET_MASTER", "sheet_code = :1", dy2))));
            Assert.Equal("1", ws.DeleteDA(Pack(Load("DT_ANNOUNCE_MASTER", "sheet_code = :1", da2))));
            // Deleting sheets marks them with oper_status 1 and keeps the rows.
            Assert.Equal("1,1", All("select oper_status from dt_sheet_master where sheet_code in (:1, :2)", dr2, dy2));
            Assert.Equal("0>0,0>1", Log("dt_announce", da2));
            DataTable list = Load("DT_SHEET_MASTER", "sheet_code in (:1, :2)", dr, dr2);
            // One TerminateDR call takes both rows, dr (already at 5) and the deleted dr2, both
            // set to 4 by the client.
            foreach (DataRow row in list.Rows) row["OPER_STATUS"] = 4;
            Assert.Equal("1", ws.TerminateDR(Pack(list)));
            Assert.Equal("0>0,0>1,2>4", Log("dt_sheet", dr2));
        }

        [Fact]
        public void J17TransfersMoveTheStockOfBothOrganisations()
        {
            Stores(1700);
            // transfer-out DO: the warehouse sends 10 and 4; its audit takes them off the warehouse's available (route) stock
            string dO = ws.SaveDO(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,TARGET_ID,ORG_ID", 1701, 1702, 1702, 1701),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,LARGE_REAL_QTY,VALID_PRICE", new object[] { 1711, 10, 10, 6 }, new object[] { 1712, 4, 4, 9 }),
                Lines("DT_GENERATE_DO_LOG", "SHEET_CODE,VOUCHER_CODE", new object[] { null, "DY-1" })));
            Assert.StartsWith("DO" + Today, dO);
            Assert.Equal(dO, One("select sheet_code from dt_generate_do_log where master_id = :1", Id(dO)));
            Assert.Equal("1", ws.AuditDO(Pack(Sheet(dO))));
            // Audit leaves stock_qty at 100 and lowers route by the 10 sent, 100 - 10 = 90; for
            // the second item, 50 - 4 = 46.
            Assert.Equal("100/90", Stock(1701, 1711));
            Assert.Equal("50/46", Stock(1701, 1712));

            // transfer-in DI: store 1702 receives 10 and 3 of them
            DataTable sent = Query("select flow_id from dt_sheet_detail where master_id = :1 order by order_id", Id(dO));
            string di = ws.SaveDI(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,VOUCHER_ID,VOUCHER_CODE", 1702, 1701, 1702, Id(dO), dO),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE,PARENT_FLOW_ID", new object[] { 1711, 10, 6, sent.Rows[0][0] }, new object[] { 1712, 3, 9, sent.Rows[1][0] }),
                Lines("DT_SHEET_DC_DTL", "DC_MASTER_ID,DC_SHEET_CODE", new object[] { Id(dO), dO })));
            Assert.Equal("1", ws.AuditDI(Pack(Sheet(di))));
            // The store had no stock row for these items before; after audit it holds 10 and 3.
            // The 3 of 4 received on the second item is written back as the DO's order_qty.
            Assert.Equal("10/10", Stock(1702, 1711));
            Assert.Equal("3/3", Stock(1702, 1712));
            Assert.Equal("10,3", All("select order_qty from dt_sheet_detail where master_id = :1 order by order_id", Id(dO)));
            Assert.Equal("1", One("select work_status from dt_sheet_master where sheet_code = :1", dO));
            // 87 is the received value at the trans prices: 10 * 6 + 3 * 9 = 60 + 27.
            Assert.Equal("87", One("select sheet_amt from ft_pay_org_flow where sheet_code = :1 and acct_type = 0 and org_id = 1702", di));

            // store-to-store DS: 1702 sends 4 to 1703, which has them in transit until its receipt (saved and audited at once)
            string ds = ws.SaveDS(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1702, 1703, 1702),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE", new object[] { 1711, 4, 6 })));
            Assert.Equal("1", ws.AuditDS(Pack(Sheet(ds))));
            // The store's 10 of item 1711 drop to 6 at once, and the 4 wait in it_trans under the
            // receiving organisation 1703.
            Assert.Equal("6/6", Stock(1702, 1711));
            Assert.Equal("4", One("select real_qty from it_trans where org_id = 1703 and item_id = 1711"));
            // The receipt is saved and audited in one call; its line points at the DS line, so the
            // in-transit 4 move into 1703's stock and it_trans goes back to 0.
            Assert.Equal("1", ws.BatchReceiptSR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,VOUCHER_ID,VOUCHER_CODE", 1703, 1702, 1703, Id(ds), ds),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE,PARENT_FLOW_ID", new object[] { 1711, 4, 6, One("select flow_id from dt_sheet_detail where master_id = :1", Id(ds)) }))));
            Assert.Equal("4/4", Stock(1703, 1711));
            Assert.Equal("0", One("select real_qty from it_trans where org_id = 1703 and item_id = 1711"));
            Assert.Equal("2", One("select work_status from dt_sheet_master where sheet_code = :1", ds));

            // difference DD between 1702 (in) and the warehouse (out): 2 more of one item on both sides, 1 less of the other
            string dd = ws.SaveDD(Pack(NewSheet("DT_DIFF_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,D_ORG_ID", 1702, 1701, 1702, 1701),
                Lines("DT_DIFF_DETAIL", "ITEM_ID,IO_TYPE,REAL_QTY,IN_ORG_QTY,OUT_ORG_QTY,LARGE_REAL_QTY,VALID_PRICE,V_AVG_COST,LARGE_V_AVG_COST,SPEC,IN_ORG_ID",
                    new object[] { 1711, 1, 2, 2, 2, 2, 6, 6, 6, 1, 1702 }, new object[] { 1712, 0, 1, 1, 1, 1, 9, 9, 9, 1, 1701 })));
            Assert.StartsWith("DD" + Today, dd);
            Assert.Equal("1", ws.AuditDD(Pack(Load("DT_DIFF_MASTER", "sheet_code = :1", dd))));
            Assert.Equal("8/8", Stock(1702, 1711));
            Assert.Equal("2/2", Stock(1702, 1712));
            Assert.Equal("102/92", Stock(1701, 1711));
            Assert.Equal("49/45", Stock(1701, 1712));
            Assert.Equal("0>0,0>2", Log("dt_diff", dd));
            // Each difference line leaves a payment flow of its own, named by the sheet code with
            // _1 and _2 appended.
            Assert.Equal(dd + "_1:12," + dd + "_2:12", All("select sheet_code || ':' || sheet_amt from ft_pay_org_flow where sheet_code like :1 order by 1", dd + "%"));
        }

        [Fact]
        public void J18StoreReturnsTakeStockFromTheStoreIntoTheWarehousesTransit()
        {
            Stores(1800);
            // The store gets its own stock rows, 20 at cost 5 and 20 at cost 8, because an SY
            // returns goods from the store.
            Put(1802, 1811, 20, 5);
            Put(1802, 1812, 20, 8);
            // return request SY of store 1802 to the warehouse: saved, audited (line costs from the store's stock), processed into a return SR
            string sy = ws.SaveSY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1802, 1801, 1802),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE", new object[] { 1811, 3, 5 }, new object[] { 1812, 2, 8 })));
            Assert.StartsWith("SY" + Today, sy);
            Assert.Equal("1", ws.AuditSY(Pack(Sheet(sy))));
            // Audit writes each line's avg_cost from the store's stock, 5 and 8 as set by Put
            // above.
            Assert.Equal("5,8", All("select avg_cost from dt_sheet_detail where master_id = :1 order by order_id", Id(sy)));
            DataTable request = Sheet(sy);
            request.Rows[0]["OPER_STATUS"] = 5;
            // The SY lines are read as {flow id, item, qty, price} so each row's ItemArray can be
            // passed straight to Lines in the same column order.
            DataTable asked = Query("select flow_id, item_id, real_qty, valid_price from dt_sheet_detail where master_id = :1 order by order_id", Id(sy));
            // The payload holds the request with status 5, the new return master and its lines,
            // and processing saves the SR linked by voucher_id to the SY.
            Assert.Equal("1", ws.ProcessSY(Pack(request,
                NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,VOUCHER_ID,VOUCHER_CODE,VOUCHER_TYPE", 1802, 1801, 1802, Id(sy), sy, 10061085),
                Lines("DT_SHEET_DETAIL", "PARENT_FLOW_ID,ITEM_ID,REAL_QTY,VALID_PRICE", asked.Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray()))));
            Assert.Equal("0>0,0>2,2>5", Log("dt_sheet", sy));
            string sr = One("select sheet_code from dt_sheet_master where voucher_id = :1", Id(sy));
            Assert.StartsWith("SR" + Today, sr);

            // its audit: the store's stock goes down, the warehouse has the goods in transit, the request is all returned
            Assert.Equal("1", ws.AuditSR(Pack(Sheet(sr))));
            // Audit of the SR takes 3 and 2 off the store's 20 of each item, giving 17 and 18, and
            // records them in transit at the warehouse 1801.
            Assert.Equal("17/17", Stock(1802, 1811));
            Assert.Equal("18/18", Stock(1802, 1812));
            Assert.Equal("3,2", All("select real_qty from it_trans where org_id = 1801 order by item_id"));
            // Both requested quantities are now returned, so order_qty equals real_qty and the
            // request's work_status is 2.
            Assert.Equal("3,2", All("select order_qty from dt_sheet_detail where master_id = :1 order by order_id", Id(sy)));
            Assert.Equal("2", One("select work_status from dt_sheet_master where sheet_code = :1", sy));

            // a return saved on its own is deleted, a request is left blank (short of goods), another deleted
            string sr2 = ws.SaveSR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1802, 1801, 1802), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1811, 1 })));
            string sy2 = ws.SaveSY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1802, 1801, 1802), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1811, 1 })));
            string sy3 = ws.SaveSY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1802, 1801, 1802), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1812, 1 })));
            Assert.Equal("1", ws.DeleteSR(Pack(Sheet(sr2))));
            Assert.Equal("1", ws.BlankSY(Pack(Sheet(sy2))));
            Assert.Equal("1", ws.DeleteSY(Pack(Sheet(sy3))));
            // Ordered by sheet code: sr2 deleted (1), sy2 blanked (3), sy3 deleted (1); the log
            // shows the blank as 5>3.
            Assert.Equal("1,3,1", All("select oper_status from dt_sheet_master where sheet_code in (:1, :2, :3) order by sheet_code", sr2, sy2, sy3));
            Assert.Equal("0>0,5>3", Log("dt_sheet", sy2));
        }

        [Fact]
        public void J19TheWarehouseDispatchesAndPacks()
        {
            Stores(1900);
            // dispatch SD generated from two transfer-outs to store 1902: their lines summed by item at the store's rank price
            string do1 = ws.SaveDO(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1901, 1902, 1901),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,MEMO", new object[] { 1911, 5, "a" }, new object[] { 1912, 2, null })));
            string do2 = ws.SaveDO(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1901, 1902, 1901),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,MEMO", new object[] { 1911, 3, "b" })));
            // The voucher table lists the source DOs; GenerateSD sums their lines by item into one
            // SD and returns its code.
            string sd = ws.GenerateSD(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1901, 1902, 1901),
                Lines("DT_SHEET_VOUCHER_DTL", "VOUCHER_ID,VOUCHER_CODE,VOUCHER_TYPE", new object[] { Id(do1), do1, 10061027 }, new object[] { Id(do2), do2, 10061027 })));
            Assert.StartsWith("SD" + Today, sd);
            // 1911 is 5 + 3 = 8 with memos joined as "a,b", at the trans price 6; 1912 is 2 at 9,
            // and its null memo shows as "-".
            Assert.Equal("1911:8:6:a,b,1912:2:9:-", All("select item_id || ':' || real_qty || ':' || valid_price || ':' || coalesce(memo, '-') from dt_sheet_detail where master_id = :1 order by item_id", Id(sd)));
            Assert.Equal("2,2", All("select work_status from dt_sheet_master where sheet_code in (:1, :2)", do1, do2));
            // The total is 8 * 6 + 2 * 9 = 48 + 18 = 66.
            Assert.Equal("66", One("select sheet_amt from dt_sheet_master where sheet_code = :1", sd));

            // its audit takes the goods out of the warehouse and into the store's transit
            Assert.Equal("1", ws.AuditSD(Pack(Sheet(sd))));
            // Unlike a DO, an SD audit lowers stock_qty (100 - 8 = 92) while route stays at 100,
            // and the goods go into the store's it_trans.
            Assert.Equal("92/100", Stock(1901, 1911));
            Assert.Equal("8,2", All("select real_qty from it_trans where org_id = 1902 order by item_id"));
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), One("select last_out_date from bm_item_info where item_id = 1912"));

            // packing list DC: 8 and 1 of the dispatch checked, then left blank, which takes the checked count back
            DataTable lines = Query("select flow_id, item_id, real_qty, valid_price from dt_sheet_detail where master_id = :1 order by item_id", Id(sd));
            // The second line, item 1912, is counted as 1 of its 2, so the dispatch is only partly
            // checked and its check_status is 1.
            lines.Rows[1]["REAL_QTY"] = 1;
            string dc = ws.SaveDC(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,VOUCHER_ID,VOUCHER_CODE", 1901, Id(sd), sd),
                Lines("DT_SHEET_DETAIL", "PARENT_FLOW_ID,ITEM_ID,REAL_QTY,VALID_PRICE", lines.Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray())));
            Assert.StartsWith("DC" + Today, dc);
            Assert.Equal("8,1", All("select check_qty from dt_sheet_detail where master_id = :1 order by item_id", Id(sd)));
            Assert.Equal("1", One("select check_status from dt_sheet_master where sheet_code = :1", sd));
            // The packing list holds 8 + 1 = 9 units worth 8 * 6 + 1 * 9 = 48 + 9 = 57.
            Assert.Equal("9/57", One("select sheet_qty || '/' || sheet_amt from dt_sheet_master where sheet_code = :1", dc));
            // BlankDC answers with an empty string, not "1", and takes the checked counts back to
            // 0.
            Assert.Equal("", ws.BlankDC(Pack(Sheet(dc))));
            Assert.Equal("0,0", All("select check_qty from dt_sheet_detail where master_id = :1 order by item_id", Id(sd)));
            Assert.Equal("0>0,0>3", Log("dt_sheet", dc));
        }

        [Fact]
        public void PreAllocationMakesTransferOutsForEachStoreAsFarAsTheStockGoes()
        {
            Stores(2000);
            // pre-allocation DM: its audit makes an audited transfer-out for each store, at the line's transfer price times the store's rate
            string dm = ws.SaveDM(Pack(NewSheet("DT_PREPARE_MASTER", "STORAGE_ID,CREATE_ORG,MEMO", 2001, 2001, "dm"),
                Lines("DT_PREPARE_DETAIL", "ORG_ID,ITEM_ID,REAL_QTY,TRANS_PRICE,NUM1", new object[] { 2002, 2011, 4, 10, 1 }, new object[] { 2003, 2012, 3, 20, 1 })));
            Assert.StartsWith("DM" + Today, dm);
            Assert.Equal("1", ws.AuditDM(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dm))));
            // Each store gets its own audited DO at the trans price times the rate 0.9: 10 * 0.9 =
            // 9.0, and 4 * 9.0 = 36.0; 20 * 0.9 = 18.0, and 3 * 18.0 = 54.0.
            Assert.Equal("2002:2011:4:9.0:10:1:36.0,2003:2012:3:18.0:20:1:54.0", All("select m.d_storage_id || ':' || d.item_id || ':' || d.real_qty || ':' || d.valid_price || ':' || d.trans_price || ':' || d.spec || ':' || m.sheet_amt " +
                "from dt_sheet_master m, dt_sheet_detail d where d.master_id = m.master_id and m.oper_status = 2 and m.create_org = 2001 order by 1"));
            // The 4 allocated units come off the warehouse's route quantity, 100 - 4 = 96, while
            // stock_qty stays at 100.
            Assert.Equal("100/96", Stock(2001, 2011));
            Assert.Equal("0>0,0>2", Log("dt_prepare", dm));

            // the newer pre-allocation: transfer-outs generated for the chosen lines as far as the stock goes, then audited and terminated
            string dmn = ws.SaveDMNew(Pack(NewSheet("DT_PREPARE_MASTER", "STORAGE_ID,CREATE_ORG,IS_AUTO_BUILD_PUR", 2001, 2001, 0),
                Lines("DT_PREPARE_DETAIL", "ORG_ID,ITEM_ID,REAL_QTY,TRANS_PRICE", new object[] { 2002, 2011, 5, 10 }, new object[] { 2003, 2012, 60, 20 })));
            // The lines are loaded and marked with NUM1 = 1 as the chosen ones, then sent with the
            // master to GenerateDMNew.
            DataTable chosen = Load("DT_PREPARE_DETAIL", "master_id = (select master_id from dt_prepare_master where sheet_code = :1) order by order_id", dmn);
            foreach (DataRow row in chosen.Rows) row["NUM1"] = 1;
            Assert.Equal("1", ws.GenerateDMNew(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dmn), chosen)));
            // Route stock left after the DM is 96 for item 2011 and 47 for item 2012 (50 - 3). So
            // 5 of 5 is allocated, but only 47 of the 60 asked for, and the warehouse route falls
            // to 91 and 0.
            Assert.Equal("5,47", All("select trans_qty from dt_prepare_detail where master_id = :1 order by order_id", chosen.Rows[0]["MASTER_ID"]));
            Assert.Equal("1", One("select trans_status from dt_prepare_master where sheet_code = :1", dmn));
            Assert.Equal("91,0", All("select route_qty from it_stock where storage_id = 2001 order by item_id"));
            Assert.Equal("2", One("select count(*) from dt_prepare_do_rec where sheet_code = :1", dmn));
            // A second run has no route stock left for the unfilled line, and the service answers
            // "9" instead of "1".
            Assert.Equal("9", ws.GenerateDMNew(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dmn), chosen))); // nothing left to allocate
            Assert.Equal("1", ws.AuditDMNew(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dmn))));
            Assert.Equal("1", ws.TerminateDMNew(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dmn))));
            Assert.Equal("0>0,0>2,2>4", Log("dt_prepare", dmn));

            // one of each kind deleted
            string dm2 = ws.SaveDM(Pack(NewSheet("DT_PREPARE_MASTER", "STORAGE_ID", 2001), Lines("DT_PREPARE_DETAIL", "ORG_ID,ITEM_ID,REAL_QTY", new object[] { 2002, 2011, 1 })));
            // Saved with only a master table, and deleted like the full DM above.
            string dmn2 = ws.SaveDMNew(Pack(NewSheet("DT_PREPARE_MASTER", "STORAGE_ID", 2001)));
            Assert.Equal("1", ws.DeleteDM(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dm2))));
            Assert.Equal("1", ws.DeleteDMNew(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dmn2))));
            Assert.Equal("1,1", All("select oper_status from dt_prepare_master where sheet_code in (:1, :2)", dm2, dmn2));
        }

        /// <summary>
        /// The sending storage also serves as ORG_ID, since in these tests each organisation's
        /// storage has the same id.
        /// </summary>
        private string SaveDS(int from, int to, params object[][] lines)
        {
            return ws.SaveDS(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", from, to, from), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE", lines)));
        }

        [Fact]
        public void TransfersThatCannotGoThroughLeaveNothingBehind()
        {
            Stores(2100);
            // a transfer-out of more than the warehouse has available is refused at its audit
            string dO = ws.SaveDO(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 2101, 2102, 2101),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 2112, 10 }, new object[] { 2111, 101 })));
            Exception ex = Assert.ThrowsAny<Exception>(() => ws.AuditDO(Pack(Sheet(dO))));
            Assert.Equal("商品[I2111]出库数量不能大于可用库存数量", ex.Message);
            // After the failure, both items still read 100/100 and 50/50 and the log holds only
            // the save, so nothing of the first line stays held.
            Assert.Equal("100/100,50/50", All("select stock_qty || '/' || route_qty from it_stock where storage_id = 2101 order by item_id"));
            Assert.Equal("0>0", Log("dt_sheet", dO));

            // a transfer-in that names no sheet it receives is audited as a receipt of its own
            string di = ws.SaveDI(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 2102, 2101, 2102), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 2111, 2 })));
            Assert.Equal("1", ws.AuditDI(Pack(Sheet(di))));
            Assert.Equal("2/2", Stock(2102, 2111));
            Assert.Equal("2", One("select oper_status from dt_sheet_master where sheet_code = :1", di));
        }

        [Fact]
        public void TerminatingAnAuditedTransferGivesItsStockBack()
        {
            Stores(2200);
            // The store needs its own stock for the DS later in this test: 10 of item 2211.
            Put(2202, 2211, 10, 5);
            string dO = ws.SaveDO(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 2201, 2202, 2201),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,LARGE_REAL_QTY", new object[] { 2211, 10, 10 }, new object[] { 2212, 5, 5 })));
            ws.AuditDO(Pack(Sheet(dO)));
            Assert.Equal("100/90", Stock(2201, 2211));
            // Terminating the audited DO restores the route quantity to 100, and the log records
            // 2>4.
            Assert.Equal("1", ws.TerminateDO(Pack(Sheet(dO))));
            Assert.Equal("100/100,50/50", All("select stock_qty || '/' || route_qty from it_stock where storage_id = 2201 order by item_id"));
            Assert.Equal("0>0,0>2,2>4", Log("dt_sheet", dO));

            // store to store: in process (its step noted in the log), then terminated after its audit
            string ds = SaveDS(2202, 2203, new object[] { 2211, 4, 5 });
            ws.AuditDS(Pack(Sheet(ds)));
            DataTable step = Sheet(ds);
            // DT_STATUS is set to 3 on the client row; ProcessDS writes it to the log entry that
            // starts from status 2 (its other1 column) and leaves the stock as it is.
            step.Rows[0]["DT_STATUS"] = 3;
            Assert.Equal("1", ws.ProcessDS(Pack(step)));
            Assert.Equal("3", One("select l.other1 from dt_sheet_status_log l, dt_sheet_master m where l.master_id = m.master_id and m.sheet_code = :1 and l.start_oper_status = 2", ds));
            Assert.Equal("6/6", Stock(2202, 2211));
            Assert.Equal("4", One("select real_qty from it_trans where org_id = 2203 and item_id = 2211"));
            Assert.Equal("1", ws.TerminateDS(Pack(Sheet(ds))));
            Assert.Equal("10/10", Stock(2202, 2211));
            Assert.Equal("0", One("select real_qty from it_trans where org_id = 2203 and item_id = 2211"));
            // The DS leaves two it_flow rows in flow order, io_type 0 from its audit and 1 from
            // its termination.
            Assert.Equal("0,1", All("select f.io_type from it_flow f, dt_sheet_master m where f.master_id = m.master_id and m.sheet_code = :1 order by f.flow_id", ds));

            // sheets not yet audited are deleted
            string do2 = ws.SaveDO(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID", 2201, 2203)));
            string ds2 = SaveDS(2202, 2203, new object[] { 2211, 1, 5 });
            string di2 = ws.SaveDI(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID", 2203, 2202)));
            Assert.Equal("1", ws.DeleteDO(Pack(Sheet(do2))));
            Assert.Equal("1", ws.DeleteDS(Pack(Sheet(ds2))));
            Assert.Equal("1", ws.DeleteDI(Pack(Sheet(di2))));
            Assert.Equal("1,1,1", All("select oper_status from dt_sheet_master where sheet_code in (:1, :2, :3)", do2, ds2, di2));
        }

        [Fact]
        public void AReturnRequestTakesReturnsUntilAllOfItIsBack()
        {
            Stores(2300);
            Put(2302, 2311, 20, 5);
            string sy = ws.SaveSY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 2302, 2301, 2302), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 2311, 5 })));
            ws.AuditSY(Pack(Sheet(sy)));
            string line = One("select flow_id from dt_sheet_detail where master_id = :1", Id(sy));
            // Each call saves a new SR that points at the one SY line through PARENT_FLOW_ID and
            // VOUCHER_ID, returning the given quantity of the 5 requested.
            Func<int, string> giveBack = qty => ws.SaveSR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,VOUCHER_ID,VOUCHER_CODE,VOUCHER_TYPE", 2302, 2301, 2302, Id(sy), sy, 10061085),
                Lines("DT_SHEET_DETAIL", "PARENT_FLOW_ID,ITEM_ID,REAL_QTY", new object[] { line, 2311, qty })));
            ws.AuditSR(Pack(Sheet(giveBack(2))));
            // After 2 of 5 the request is partly returned (work_status 1, order_qty 2); after 3
            // more it is complete (2:5).
            Assert.Equal("1:2", One("select m.work_status || ':' || d.order_qty from dt_sheet_master m, dt_sheet_detail d where d.master_id = m.master_id and m.sheet_code = :1", sy));
            ws.AuditSR(Pack(Sheet(giveBack(3))));
            Assert.Equal("2:5", One("select m.work_status || ':' || d.order_qty from dt_sheet_master m, dt_sheet_detail d where d.master_id = m.master_id and m.sheet_code = :1", sy));

            string sr = giveBack(1);
            // A third return of 1 is refused at audit; stock stays at 20 - 5 = 15, and the refused
            // SR keeps oper_status 0.
            Exception ex = Assert.ThrowsAny<Exception>(() => ws.AuditSR(Pack(Sheet(sr))));
            Assert.Equal("原单[" + sy + "]已全部退货，不能多次退货！", ex.Message);
            Assert.Equal("15/15", Stock(2302, 2311));
            Assert.Equal("0", One("select oper_status from dt_sheet_master where sheet_code = :1", sr));
        }

        [Fact]
        public void AStoreReturnReceivedShortRaisesADifferenceSheet()
        {
            Stores(2400);
            Put(2402, 2411, 20, 5);
            Put(2402, 2412, 20, 8);
            // a store return, numbered as one: the receipt tells store returns by their number
            string sr = ws.SaveSR(Pack(NewSheet("DT_SHEET_MASTER", "SHEET_CODE,STORAGE_ID,D_STORAGE_ID,ORG_ID", "SR" + Today + "24", 2402, 2401, 2402),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE", new object[] { 2411, 4, 5 }, new object[] { 2412, 2, 8 })));
            Assert.Equal("SR" + Today + "24", sr);
            ws.AuditSR(Pack(Sheet(sr)));
            Assert.Equal("门店退货单审核", One("select memo from it_trans_flow where sheet_code = :1 and item_id = 2411", sr));

            // the warehouse receives 3 of the first item and none of the second
            string sent = One("select flow_id from dt_sheet_detail where master_id = :1 and item_id = 2411", Id(sr));
            // Only one line comes back, 3 of the 4 sent of item 2411; item 2412 is not received at
            // all.
            Assert.Equal("1", ws.BatchReceiptSR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,VOUCHER_ID,VOUCHER_CODE", 2401, 2402, 2401, Id(sr), sr),
                Lines("DT_SHEET_DETAIL", "PARENT_FLOW_ID,ITEM_ID,REAL_QTY,VALID_PRICE", new object[] { sent, 2411, 3, 5 }))));
            // The receipt is saved as its own sheet with voucher_id pointing at the SR, and the
            // difference sheet points at that receipt.
            string di = One("select sheet_code from dt_sheet_master where voucher_id = :1", Id(sr));
            Assert.Equal("103/103", Stock(2401, 2411));
            Assert.Equal("2", One("select work_status from dt_sheet_master where sheet_code = :1", sr));
            Assert.Equal("门店退货直调收货单审核", One("select memo from it_trans_flow where sheet_code = :1", di));
            Assert.Equal("2401:2402:" + di, One("select org_id || ':' || d_org_id || ':' || voucher_code from dt_diff_master where voucher_id = :1", Id(di)));
            // The shortfall is one line per item, 4 - 3 = 1 of 2411 and 2 - 0 = 2 of 2412, each
            // with io_type 1.
            Assert.Equal("2411:1:1,2412:2:1", All("select d.item_id || ':' || d.real_qty || ':' || d.io_type from dt_diff_detail d, dt_diff_master m where d.master_id = m.master_id and m.voucher_id = :1 order by 1", Id(di)));
        }

        private string SaveSD(int b, params object[][] lines)
        {
            // The sheet goes from b+1 (the warehouse) to b+2 (the first store), and every line
            // gives real and large quantities and a price.
            return ws.SaveSD(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", b + 1, b + 2, b + 1),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,LARGE_REAL_QTY,VALID_PRICE", lines)));
        }

        [Fact]
        public void ADispatchHoldsTheAvailableStockUntilItIsDeletedOrTerminated()
        {
            Stores(2500);
            // The item has no it_stock row at all, which gives a different refusal from an
            // over-large quantity.
            Exec("insert into bm_item_info (item_id, item_code, spec) values (2513, 'I2513', 1)");
            // Over-large quantities and missing stock are refused while saving, before any audit,
            // and the count of 0 shows no master was kept.
            Assert.Equal("商品[I2511]出库数量不能大于可用库存数量", Assert.ThrowsAny<Exception>(() => SaveSD(2500, new object[] { 2511, 101, 101, 6 })).Message);
            Assert.Equal("商品[I2513]库存不存在", Assert.ThrowsAny<Exception>(() => SaveSD(2500, new object[] { 2513, 1, 1, 6 })).Message);
            Assert.Equal("0", One("select count(*) from dt_sheet_master where storage_id = 2501"));

            string sd = SaveSD(2500, new object[] { 2511, 10, 10, 6 }, new object[] { 2512, 5, 5, 9 });
            // Unlike a DO, saving an SD already holds the route quantity, 100 - 10 = 90 and 50 - 5
            // = 45, and before_modify_qty records what is held.
            Assert.Equal("90,45", All("select route_qty from it_stock where storage_id = 2501 order by item_id"));
            Assert.Equal("10,5", All("select before_modify_qty from dt_sheet_detail where master_id = :1 order by item_id", Id(sd)));
            // saved again with 12 instead of 10: only the 2 more are held
            DataTable lines = Load("DT_SHEET_DETAIL", "master_id = :1 order by item_id", Id(sd));
            lines.Rows[0]["REAL_QTY"] = 12;
            // The second save sends the existing master and edited lines and returns the same
            // code. Route drops by the difference against before_modify_qty, 12 - 10 = 2, so it
            // becomes 88.
            Assert.Equal(sd, ws.SaveSD(Pack(Sheet(sd), lines)));
            Assert.Equal("88,45", All("select route_qty from it_stock where storage_id = 2501 order by item_id"));
            // Deleting gives back all 12 held units, and the route returns to 100 and 50.
            Assert.Equal("1", ws.DeleteSD(Pack(Sheet(sd))));
            Assert.Equal("100,50", All("select route_qty from it_stock where storage_id = 2501 order by item_id"));

            string sd2 = SaveSD(2500, new object[] { 2512, 7, 7, 9 });
            Assert.Equal("1", ws.TerminateSD(Pack(Sheet(sd2))));
            Assert.Equal("100,50", All("select route_qty from it_stock where storage_id = 2501 order by item_id"));
            Assert.Equal("0>0,0>4", Log("dt_sheet", sd2));
        }

        [Fact]
        public void ADispatchIsReviewedInTwoStepsAndMayGoOutAsAnAssetDisposal()
        {
            Stores(2600);
            string sd = SaveSD(2600, new object[] { 2611, 10, 10, 6 }, new object[] { 2612, 4, 4, 9 });
            Assert.Equal("1", ws.InitAuditSD(Pack(Sheet(sd))));
            Assert.Equal("1", ws.ReviewAuditSD(Pack(Sheet(sd))));
            // Initial review sets status 9, final review status 8, and both reviewers are the
            // operator 7; the columns are read under the names they have in the table.
            Assert.Equal("8:7:7", One("select oper_status || ':' || init_audiy_by || ':' || review_audiy_by from dt_sheet_master where sheet_code = :1", sd));
            // Reverse audit returns the sheet to 0, so the log ends 8>0 and AuditAssetSD below
            // starts from an unaudited sheet.
            Assert.Equal("1", ws.ReverseAuditSD(Pack(Sheet(sd))));
            Assert.Equal("0>0,0>9,9>8,8>0", Log("dt_sheet", sd));

            // disposed of as assets: the dispatch is audited and a packing list of all it sends is made with it
            DataTable sent = Query("select flow_id, item_id, real_qty from dt_sheet_detail where master_id = :1 order by item_id", Id(sd));
            // The payload holds the dispatch, a packing master and its lines built from every
            // dispatch line, so the whole quantity is checked.
            Assert.Equal("1", ws.AuditAssetSD(Pack(Sheet(sd), NewSheet("DT_SHEET_MASTER", "STORAGE_ID,VOUCHER_ID,VOUCHER_CODE", 2601, Id(sd), sd),
                Lines("DT_SHEET_DETAIL", "PARENT_FLOW_ID,ITEM_ID,REAL_QTY", sent.Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray()))));
            Assert.Equal("2:2", One("select oper_status || ':' || check_status from dt_sheet_master where sheet_code = :1", sd));
            // The stock drops by what is sent, 100 - 10 = 90 and 50 - 4 = 46, in both stock and
            // route.
            Assert.Equal("90/90,46/46", All("select stock_qty || '/' || route_qty from it_stock where storage_id = 2601 order by item_id"));
            // The packing sheet made with the asset audit counts 10 + 4 = 14 units.
            Assert.Equal("10061052:14", One("select sheet_type || ':' || sheet_qty from dt_sheet_master where voucher_id = :1", Id(sd)));
        }

        [Fact]
        public void SavingAPackingListAgainReplacesItsCounts()
        {
            Stores(2700);
            string sd = SaveSD(2700, new object[] { 2711, 10, 10, 6 });
            string line = One("select flow_id from dt_sheet_detail where master_id = :1", Id(sd));
            // A first count of 4 of the 10 dispatched gives a partial check, status 1.
            string dc = ws.SaveDC(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,VOUCHER_ID", 2701, Id(sd)), Lines("DT_SHEET_DETAIL", "PARENT_FLOW_ID,ITEM_ID,REAL_QTY", new object[] { line, 2711, 4 })));
            Assert.Equal("4:1", One("select d.check_qty || ':' || m.check_status from dt_sheet_detail d, dt_sheet_master m where d.master_id = m.master_id and d.flow_id = :1", line));
            DataTable counted = Load("DT_SHEET_DETAIL", "master_id = :1", Id(dc));
            // Saving the loaded list again with 10 replaces the count, so the result is 10 (not 4
            // + 10), and the dispatch is fully checked, status 2.
            counted.Rows[0]["REAL_QTY"] = 10;
            Assert.Equal(dc, ws.SaveDC(Pack(Load("DT_SHEET_MASTER", "sheet_code = :1", dc), counted)));
            Assert.Equal("10:2", One("select d.check_qty || ':' || m.check_status from dt_sheet_detail d, dt_sheet_master m where d.master_id = m.master_id and d.flow_id = :1", line));
        }
    }
}
