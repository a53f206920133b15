/*
 * Lets the purchase, wholesale and payment tests talk to the service as the desktop client does.
 * Client wraps the service's execute and query calls and gets empty tables with the database's
 * columns by selecting on a false condition. It edits rows through (column, value) pairs, adding
 * any column a table lacks as the client's own. PurchaseTests walks pre-orders, orders, receipts
 * and returns through save, audit, terminate and delete, then reads back stock, average cost,
 * status logs, and the payables and charges each step writes. One test posts a SOAP envelope to
 * the running service instead of calling it in process.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Soldafen.Service;
using Xunit;
using static Soldafen.Tests.Client;

namespace Soldafen.Tests
{
    /// <summary>
    /// The database as the desktop client reads it and the tables it edits and sends, for the purchase,
    /// wholesale and payment tests. Their items, storages and partners are numbered 50000 and up.
    /// </summary>
    internal static class Client
    {
        /// <summary>
        /// One service object shared by every test and helper in the assembly that uses Client.
        /// </summary>
        internal static readonly WebService Ws = new WebService();
        /// <summary>
        /// Today at 09:00, stamped as the create and update time of every sheet the tests build.
        /// </summary>
        internal static readonly DateTime Now = DateTime.Today.AddHours(9);
        /// <summary>
        /// The test user, whom the assertions find again in audit_by, delete_by and save_by.
        /// </summary>
        internal const int User = 5;

        internal static int Exec(string sql, params object[] args) { return Ws.Execute(sql, args, "", ""); }
        internal static DataTable Rows(string sql, params object[] args) { return Ws.Query("", sql, args, "", "").Tables[0]; }
        internal static string One(string sql, params object[] args) { return Ws.QueryScalar(sql, args, "", ""); }
        /// <summary>
        /// Parses the scalar as a decimal, so a query that returns null makes decimal.Parse throw.
        /// </summary>
        internal static decimal Num(string sql, params object[] args) { return decimal.Parse(One(sql, args)); }
        internal static byte[] Pack(params object[] tables) { return DataAccessTests.Pack(tables); }

        /// <summary>The rows of a table as the client loads them, with the database's columns.</summary>
        internal static DataTable Load(string table, string where, params object[] args)
        {
            // The result table takes the upper-case name, the form the tests give the tables they
            // build themselves.
            return Ws.Query(table.ToUpperInvariant(), "select * from " + table + " where " + where, args, "", "").Tables[0];
        }

        /// <summary>A new sheet: its storage and partner, made by the test user now.</summary>
        internal static DataTable Sheet(string table, int storage, int target, params object[] more)
        {
            // "1 = 0" returns no rows but every column. Add then appends the one sheet row, and
            // Set applies the extra pairs to it, replacing a default or adding a column such as
            // VOUCHER_ID.
            return Load(table, "1 = 0").Add("STORAGE_ID", storage, "TARGET_ID", target, "CREATE_ORG", 1, "CREATE_BY", User,
                "CREATE_DATE", Now, "UPDATE_BY", User, "UPDATE_DATE", Now).Set(0, more);
        }

        /// <summary>New lines: one (column, value, ...) list a line.</summary>
        internal static DataTable Lines(string table, params object[][] lines)
        {
            DataTable dt = Load(table, "1 = 0");
            // Each line is a flat (column, value, ...) array applied to a new row.
            foreach (object[] line in lines) dt.Add(line);
            return dt;
        }

        /// <summary>A saved sheet as the client opens it again, touched by the test user.</summary>
        internal static DataTable Open(string table, object masterId, params object[] more)
        {
            // Row 0 of the loaded master gets the test user's stamp first, so pairs in more can
            // still change any column, such as ORG_ID or OPER_STATUS.
            return Load(table, "master_id = :1", masterId).Set(0, "UPDATE_BY", User, "UPDATE_DATE", Now).Set(0, more);
        }

        internal static DataTable Add(this DataTable dt, params object[] pairs)
        {
            dt.Rows.Add(dt.NewRow());
            // Returns the table so calls can be chained.
            return dt.Set(dt.Rows.Count - 1, pairs);
        }

        /// <summary>Sets (column, value) pairs on a row; a column the table lacks is the client's own.</summary>
        internal static DataTable Set(this DataTable dt, int row, params object[] pairs)
        {
            // Pairs are read two at a time, so an odd-length array throws on pairs[i + 1].
            for (int i = 0; i < pairs.Length; i += 2)
            {
                string col = (string)pairs[i];
                // A column added this way has no given type and so is a string column: Open(...,
                // "ORG_ID", 9) stores "9".
                if (!dt.Columns.Contains(col)) dt.Columns.Add(col);
                // DataRow won't take null for a column value, so null is written as DBNull.
                dt.Rows[row][col] = pairs[i + 1] ?? DBNull.Value;
            }
            return dt;
        }

        internal static void Item(int id, int supId, decimal inPrice, decimal salePrice)
        {
            // Code and name both bind :2, "I" + id. Purchase tax 13 and sales tax 9 appear again
            // on order lines, and in_price is the cost a stockless item starts at.
            Exec("insert into bm_item_info (item_id, item_code, item_name, sup_id, in_price, large_in_price, sale_price, spec, purchase_tax, sales_tax, return_type, return_rate, sup_rate, is_batch) "
                + "values (:1, :2, :2, :3, :4, 0, :5, 1, 13, 9, 0, 0, 0, 0)", id, "I" + id, supId, inPrice, salePrice);
        }

        internal static void Stock(int storage, int item, decimal qty, decimal avgCost)
        {
            // The route quantity starts equal to the stock quantity.
            Exec("insert into it_stock (flow_id, storage_id, item_id, stock_qty, route_qty, avg_cost, large_avg_cost) values (s_it_stock.nextval, :1, :2, :3, :3, :4, 0)", storage, item, qty, avgCost);
        }

        /// <summary>Stock and route quantity and average cost of an item in a storage: "stock/route/cost".</summary>
        internal static string StockOf(int storage, int item)
        {
            // Quantities as float8 drop trailing zeros, and the cost is rounded to four places. It
            // returns null when the item has no stock row in that storage.
            return One("select stock_qty::float8 || '/' || route_qty::float8 || '/' || round(avg_cost, 4)::float8 from it_stock where storage_id = :1 and item_id = :2", storage, item);
        }

        /// <summary>The start of today's sheet numbers of a type: its letters (data.sql), else the type.</summary>
        internal static string Day(string sheetType)
        {
            string[] letters = { "10061001 PO", "10061002 PI", "10061004 RO", "10061006 SO", "10061008 RI", "10061015 CP", "10061016 FG",
                "10061017 RP", "10061018 FC", "10061030 OP", "10061031 FO", "10061042 RA", "10061049 YD", "10061091 VA" };
            // Each entry is an eight-digit type, a space, then the letters, so Substring(9) gives
            // the letters: Day("10061049") gives "YD" and today's yyMMdd. An unlisted type stays
            // as digits.
            string known = Array.Find(letters, l => l.StartsWith(sheetType + " "));
            return (known == null ? sheetType : known.Substring(9)) + DateTime.Now.ToString("yyMMdd");
        }
    }

    /// <summary>Purchase ordering (YD, PO), purchase receipt (PI), purchase returns (RA, RO).</summary>
    public class PurchaseTests
    {
        private static object[] Line(int item, int sup, decimal qty, decimal price, params object[] more)
        {
            // Always four pairs first. More pairs are appended after them, so Line(i, s, 4, 8,
            // "PARENT_FLOW_ID", x) has ten entries.
            object[] line = { "ITEM_ID", item, "SUP_ID", sup, "REAL_QTY", qty, "VALID_PRICE", price };
            Array.Resize(ref line, 8 + more.Length);
            more.CopyTo(line, 8);
            return line;
        }

        private static string SavePO(int storage, int sup, params object[][] lines)
        {
            // The sheet's storage and supplier share one id, as in every test here.
            return Ws.SavePO(Pack(Sheet("PT_SHEET_MASTER", storage, sup), Lines("PT_SHEET_DETAIL", lines)));
        }

        private static string IdOf(string table, string sheetCode)
        {
            // Returns the master id as text, used as the query argument in later calls.
            return One("select master_id from " + table + " where sheet_code = :1", sheetCode);
        }

        [Fact]
        public void AnAuditedPreOrderBecomesAnOrderWhoseAuditPricesAndTotalsIt()
        {
            Item(50011, 501, 5, 9);
            Item(50012, 501, 10, 20);
            // 10 at 5 plus 4 at 12.5: 14 units for 100.
            string yd = Ws.SaveYD(Pack(Sheet("PT_YD_MASTER", 501, 501),
                Lines("PT_YD_DETAIL", new object[] { "ITEM_ID", 50011, "REAL_QTY", 10, "VALID_PRICE", 5 }, new object[] { "ITEM_ID", 50012, "REAL_QTY", 4, "VALID_PRICE", 12.5 })));
            Assert.StartsWith(Day("10061049"), yd);
            string ydId = IdOf("pt_yd_master", yd);
            Assert.Equal("1,2", One("select string_agg(order_id::text, ',' order by order_id) from pt_yd_detail where master_id = :1", ydId));

            // Auditing the pre-order sets status 2 and the auditor, and creates an order that
            // points back to it by voucher type and id.
            Assert.Equal("1", Ws.AuditYD(Pack(Open("PT_YD_MASTER", ydId))));
            Assert.Equal("2/5", One("select oper_status || '/' || audit_by from pt_yd_master where master_id = :1", ydId));
            DataTable po = Rows("select master_id, sheet_code, sheet_type, voucher_code from pt_sheet_master where voucher_type = 10061049 and voucher_id = :1", ydId);
            // Exactly one order is made from the pre-order.
            Assert.Single(po.Rows);
            Assert.StartsWith(Day("10061001"), (string)po.Rows[0]["SHEET_CODE"]);
            Assert.Equal(yd, po.Rows[0]["VOUCHER_CODE"]);
            object poId = po.Rows[0]["MASTER_ID"];

            // The order's audit totals it: quantity 14, amount 100, account amount 100, account
            // status 1.
            Assert.Equal("1", Ws.AuditPO(Pack(Open("PT_SHEET_MASTER", poId))));
            Assert.Equal("14/100/100/1", One("select sheet_qty::float8 || '/' || sheet_amt::float8 || '/' || acct_amt::float8 || '/' || acct_status from pt_sheet_master where master_id = :1", poId));
            Assert.Equal("0 2,0 2,1 1", One("select string_agg(log_type || ' ' || end_oper_status, ',' order by log_id) from pt_sheet_status_log where master_id = :1", poId));
            // Supplier, sale price and both taxes come from the item (9 and 20, 13 and 9). The
            // account price is each line's valid price, 5 and 12.5.
            Assert.Equal("501 9 5 13 9,501 20 12.5 13 9", One("select string_agg(sup_id || ' ' || sale_price::float8 || ' ' || acct_price::float8 || ' ' || purchase_tax || ' ' || sales_tax, ',' order by order_id) from pt_sheet_detail where master_id = :1", poId));
        }

        [Fact]
        public void AnAdvancePaymentChargesTheSupplierPaysThatAtOnceAndChargesItBack()
        {
            Item(50021, 502, 5, 9);
            Item(50022, 502, 5, 9);
            string poId = IdOf("pt_sheet_master", SavePO(502, 502, Line(50021, 502, 10, 5), Line(50022, 502, 2, 5)));
            // The pay and delivery amounts are client-only columns added by Open. Their sum, 100 +
            // 20 = 120, is the charge amount below, and ORG_ID 9 is the org the charges record.
            Assert.Equal("1", Ws.AdvancePayPO(Pack(Open("PT_SHEET_MASTER", poId, "ORG_ID", 9, "CURR_PAY_AMT", 100, "CURR_DELIV_AMT", 20))));

            // The pay record keeps both amounts and links to the charge sheet.
            DataTable pay = Rows("select pay_amt::float8 pay, deliv_amt::float8 deliv, charge_mst_id, charge_sheet_code from pt_sheet_pay_record where master_id = :1", poId);
            Assert.Equal("100/20", pay.Rows[0]["PAY"] + "/" + pay.Rows[0]["DELIV"]);
            Assert.StartsWith(Day("10061016"), (string)pay.Rows[0]["CHARGE_SHEET_CODE"]);
            // A charge of 120 paid in full at once, and a second charge of 120 against the supplier left open.
            Assert.Equal("0 120 120 1 9 120,1 120 0 1 9 120", One("select string_agg(c.acct_type || ' ' || c.sheet_amt::float8 || ' ' || f.already_amt::float8 || ' ' || c.is_advance || ' ' || c.create_org || ' ' || d.charge_amt::float8, ',' order by c.master_id) "
                + "from ft_charge_gx_master c join ft_charge_gx_detail d on d.master_id = c.master_id and d.charge_id = 100501 join ft_pay_gx_flow f on f.sheet_master_id = c.master_id and f.sheet_type = c.sheet_type where c.voucher_id = :1 and c.target_id = 502", poId));
            // The pay record points at the lower-numbered of the two charges.
            Assert.Equal(pay.Rows[0]["CHARGE_MST_ID"].ToString(), One("select min(master_id) from ft_charge_gx_master where voucher_id = :1", poId));
            // One payment sheet of 120, at status 2, settles the first charge.
            Assert.Equal("10061015 120 2", One("select m.sheet_type || ' ' || m.acct_amt::float8 || ' ' || m.oper_status from ft_pay_gx_master m join ft_pay_gx_flow f on f.pay_master_id = m.master_id join ft_charge_gx_master c on c.master_id = f.sheet_master_id and c.sheet_type = f.sheet_type where c.voucher_id = :1", poId));
        }

        [Fact]
        public void OrderListActionsMoveOnlyTheTickedOrdersAndLogEachStep()
        {
            Item(50031, 503, 5, 9);
            Item(50032, 503, 5, 9);
            // Two orders for the same supplier: a with 1 of each item, b with 2 of each.
            string a = IdOf("pt_sheet_master", SavePO(503, 503, Line(50031, 503, 1, 5), Line(50032, 503, 1, 5)));
            string b = IdOf("pt_sheet_master", SavePO(503, 503, Line(50031, 503, 2, 5), Line(50032, 503, 2, 5)));
            // Each entry reads "type start>end memo", with "-" where memo is null.
            Func<string, string> log = id => One("select string_agg(log_type || ' ' || start_oper_status || '>' || end_oper_status || ' ' || nvl(memo, '-'), ',' order by log_id) from pt_sheet_status_log where master_id = :1", id);

            // Initial audit, its rollback, then confirmation, each sent as a fresh Open of order
            // a.
            Assert.Equal("1", Ws.InitAuditPO(Pack(Open("PT_SHEET_MASTER", a, "INIT_AUDIT_STATUS", 1, "INIT_AUDIT_BY", User))));
            Assert.Equal("1", Ws.RecoverPO(Pack(Open("PT_SHEET_MASTER", a, "INIT_AUDIT_STATUS", 0))));
            Assert.Equal("1", Ws.ConfirmPO(Pack(Open("PT_SHEET_MASTER", a, "INIT_AUDIT_STATUS", 1))));
            Assert.Equal("1", One("select init_audit_status from pt_sheet_master where master_id = :1", a));

            // Both orders come back in the list; only the ticked one is terminated.
            DataTable list = Load("PT_SHEET_MASTER", "master_id in (:1, :2) order by master_id", a, b);
            // IS_CHECK is the client's tick column, added by Set. Both rows are sent, but only the
            // ticked one carries status 4.
            list.Set(0, "IS_CHECK", "1", "OPER_STATUS", 4, "UPDATE_BY", User).Set(1, "IS_CHECK", "0", "UPDATE_BY", User);
            Assert.Equal("1", Ws.TerminatePO(Pack(list)));
            // a is terminated with delete_by 5, while b keeps status 0 and no delete_by.
            Assert.Equal("4 5,0 0", One("select string_agg(oper_status || ' ' || nvl(delete_by, 0), ',' order by master_id) from pt_sheet_master where master_id in (:1, :2)", a, b));
            // b has only its save entry, so nothing was logged for it either.
            Assert.Equal("0 0>0 -", log(b));

            Assert.Equal("1", Ws.ReturnPO(Pack(Open("PT_SHEET_MASTER", a, "IS_CHECK", "1", "OPER_STATUS", 2))));
            // Returning the terminated order to status 2 also clears delete_by.
            Assert.Equal("2 0", One("select oper_status || ' ' || nvl(delete_by, 0) from pt_sheet_master where master_id = :1", a));
            // The rollback and the return carry their own memos, while the other steps log none.
            Assert.Equal("0 0>0 -,0 1>0 初审回退，记初审回退状态,0 2>4 -,0 4>2 终止订单回退", log(a));

            // Deleting sets status 1 and stamps the user, and the sheet stays in the table.
            Assert.Equal("1", Ws.DeletePO(Pack(Open("PT_SHEET_MASTER", b))));
            Assert.Equal("1 5", One("select oper_status || ' ' || delete_by from pt_sheet_master where master_id = :1", b));
            Assert.Equal("0 0>0 -,0 0>1 -", log(b));
        }

        [Fact]
        public void PreOrdersAreGeneratedAndDeleted()
        {
            Item(50041, 504, 5, 9);
            // Two lines of the same item, 3 and 4, with no price.
            string yd = Ws.GenerateYD(Pack(Sheet("PT_YD_MASTER", 504, 504), Lines("PT_YD_DETAIL", new object[] { "ITEM_ID", 50041, "REAL_QTY", 3 }, new object[] { "ITEM_ID", 50041, "REAL_QTY", 4 })));
            string id = IdOf("pt_yd_master", yd);
            // The sheet is kept at status 0 and saved by user 5, and its lines add up to 3 + 4 =
            // 7.
            Assert.Equal("0 10061049 5 7", One("select m.oper_status || ' ' || m.sheet_type || ' ' || m.save_by || ' ' || sum(d.real_qty) from pt_yd_master m join pt_yd_detail d on d.master_id = m.master_id where m.master_id = :1 group by m.master_id", id));
            Assert.Equal("1", Ws.DeleteYD(Pack(Open("PT_YD_MASTER", id))));
            Assert.Equal("1 5", One("select oper_status || ' ' || delete_by from pt_yd_master where master_id = :1", id));
            // Save then delete, logged as 0>0 then 0>1.
            Assert.Equal("0>0,0>1", One("select string_agg(start_oper_status || '>' || end_oper_status, ',' order by log_id) from pt_yd_status_log where master_id = :1", id));
        }

        [Fact]
        public void GeneratingOrdersMakesOneAuditedOrderPerStorageAndSupplier()
        {
            Item(50051, 505, 5, 9);
            Item(50052, 506, 5, 9);
            DataTable rec = Load("PT_SHEET_BATCH_RECORD", "1 = 0");
            // Three records of storage 505: two of item 50051 for supplier 505 (3 at 6.5, then 2
            // at 6 with a memo) and one of 50052 for 506. NUM1 77 tags them for the check below.
            foreach (object[] r in new[] { new object[] { 505, 50051, 3, 6.5, null }, new object[] { 505, 50051, 2, 6, "急" }, new object[] { 506, 50052, 4, 7, "don't split" } })
                rec.Add("STORAGE_ID", 505, "SUP_ID", r[0], "ITEM_ID", r[1], "REAL_QTY", r[2], "VALID_PRICE", r[3], "MEMO", r[4], "NUM1", 77, "NUM2", 1,
                    "UPDATE_BY", User, "UPDATE_DATE", Now);
            // Over SOAP 1.2 to the running service, whose culture writes the date back as the SQL reads it.
            string envelope = "<soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\"><soap:Body><GeneratePO xmlns=\"http://tempuri.org/\"><lsData>"
                + Convert.ToBase64String(Pack(rec)) + "</lsData></GeneratePO></soap:Body></soap:Envelope>";
            // The service address comes from the MtServiceUrl app setting.
            string answer = PosFixture.Post(ConfigurationManager.AppSettings["MtServiceUrl"] + "/WebService.asmx", envelope,
                "application/soap+xml; charset=utf-8; action=\"http://tempuri.org/GeneratePO\"");
            // Single throws unless the answer holds exactly one result element.
            Assert.Equal("1", XDocument.Parse(answer).Descendants(XName.Get("GeneratePOResult", "http://tempuri.org/")).Single().Value);

            // Every record was tied to the order generated from it.
            Assert.Equal(3, Rows("select 1 from pt_sheet_batch_record where num1 = 77 and master_id is not null").Rows.Count);
            DataTable po = Rows("select m.target_id, m.memo, m.oper_status, m.acct_status, m.sheet_qty::float8 qty, m.sheet_amt::float8 amt, d.real_qty::float8 line_qty, d.valid_price::float8 price "
                + "from pt_sheet_master m join pt_sheet_detail d on d.master_id = m.master_id where m.storage_id = 505 and m.other1 = '厂家直发订单生成' order by m.target_id");
            Assert.Equal(2, po.Rows.Count);
            // The two lines of one item are summed at their lowest price.
            Assert.Equal("505 急 2 1 5 30 5 6", string.Join(" ", po.Rows[0].ItemArray));
            // Supplier 506 gets its own order: 4 at 7 makes 28, with its record's memo.
            Assert.Equal("506 don't split 2 1 4 28 4 7", string.Join(" ", po.Rows[1].ItemArray));
        }

        [Fact]
        public void AnAuditedReceiptRaisesStockAndCostAndThePayable()
        {
            Item(50061, 507, 5, 9);
            Item(50062, 507, 10, 20);
            Stock(507, 50061, 10, 5);
            // The second item has a place in storage 507, which the receipt line picks up.
            Exec("insert into bm_place (place_id, storage_id) values (5071, 507)");
            Exec("insert into br_place_item (place_id, item_id) values (5071, 50062)");
            // 10 at 7 plus 4 at 12.5 make the receipt's 120.
            string pi = Ws.SavePI(Pack(Sheet("PT_SHEET_MASTER", 507, 507), Lines("PT_SHEET_DETAIL", Line(50061, 507, 10, 7), Line(50062, 507, 4, 12.5m))));
            Assert.StartsWith(Day("10061002"), pi);
            string id = IdOf("pt_sheet_master", pi);
            // IS_UPDATE "1" lets the audit write the new in prices onto the items, and ORG_ID 9 is
            // the org the payable records.
            Assert.Equal("1", Ws.AuditPI(Pack(Open("PT_SHEET_MASTER", id, "ORG_ID", 9, "IS_UPDATE", "1", "IS_MAT", "0"))));

            // 10 at 5 and 10 at 7 average 6; the new item starts at its price.
            Assert.Equal("20/20/6", StockOf(507, 50061));
            Assert.Equal("4/4/12.5", StockOf(507, 50062));
            // Per line: place (0 for none), average cost, the flow's pre_stock_qty and its price.
            // The second line's place 5071 comes from the item's place record.
            Assert.Equal("0 6 20 7,5071 12.5 4 12.5", One("select string_agg(nvl(d.place_id, 0) || ' ' || d.avg_cost::float8 || ' ' || f.pre_stock_qty::float8 || ' ' || f.price::float8, ',' order by d.order_id) "
                + "from pt_sheet_detail d join it_flow f on f.item_flow_id = d.flow_id and f.sheet_type = 10061002 where d.master_id = :1", id));
            // The in prices are now the receipt's. The last number adds two comparisons, so 2
            // means the first-in date is today and the last-in date equals it.
            Assert.Equal("7 507 2,12.5 507 2", One("select string_agg(in_price::float8 || ' ' || last_sup_id || ' ' || (first_in_date = to_char(sysdate, 'YYYY-MM-DD'))::int + (last_in_date = first_in_date)::int, ',' order by item_id) from bm_item_info where item_id in (50061, 50062)"));
            Assert.Equal(2, Rows("select 1 from pt_sheet_item_record where master_id = :1", id).Rows.Count);
            // Account amount 120, at account status 1.
            Assert.Equal("120/1", One("select acct_amt::float8 || '/' || acct_status from pt_sheet_master where master_id = :1", id));
            // The supplier is owed the receipt's amount.
            Assert.Equal("0 120 120 507 9", One("select acct_type || ' ' || sheet_amt::float8 || ' ' || should_amt::float8 || ' ' || target_id || ' ' || org_id from ft_pay_gx_flow where sheet_type = 10061002 and sheet_master_id = :1", id));
        }

        [Fact]
        public void ReceiptsAgainstAnOrderFillItTrackPricesAndTakeTheAdvancedGoodsBranch()
        {
            Item(50071, 508, 5, 9);
            Item(50072, 508, 5, 9);
            string po = IdOf("pt_sheet_master", SavePO(508, 508, Line(50071, 508, 10, 8), Line(50072, 508, 10, 8)));
            DataTable poLines = Rows("select flow_id from pt_sheet_detail where master_id = :1 order by order_id", po);
            Func<decimal, decimal, decimal, string> receive = (qty1, qty2, price) =>
            {
                // Each receipt line links to its order line through PARENT_FLOW_ID. The 50072 line
                // always comes first, and the 50071 line is added only when its quantity is above
                // 0.
                DataTable lines = Lines("PT_SHEET_DETAIL", Line(50072, 508, qty2, price, "PARENT_FLOW_ID", poLines.Rows[1][0]));
                // The line array is passed whole as Add's params array of pairs.
                if (qty1 > 0) lines.Add(Line(50071, 508, qty1, price, "PARENT_FLOW_ID", poLines.Rows[0][0]));
                string id = IdOf("pt_sheet_master", Ws.SavePI(Pack(Sheet("PT_SHEET_MASTER", 508, 508, "VOUCHER_ID", po), lines)));
                // IS_UPDATE "0" leaves item in prices alone, and IS_MAT "1" takes the goods branch
                // checked just below.
                Assert.Equal("1", Ws.AuditPI(Pack(Open("PT_SHEET_MASTER", id, "ORG_ID", 9, "IS_UPDATE", "0", "IS_MAT", "1"))));
                return id;
            };
            // Reads the order's work status, then the received quantity of each order line.
            Func<string> filled = () => One("select m.work_status || ' ' || string_agg(d.order_qty::float8::text, ' ' order by d.order_id) from pt_sheet_master m join pt_sheet_detail d on d.master_id = m.master_id where m.master_id = :1 group by m.master_id", po);

            string first = receive(10, 4, 8);
            // After 10 and 4 the order is partly filled, at work status 1.
            Assert.Equal("1 10 4", filled());
            Assert.Equal("1 8,1 8", One("select string_agg(is_mat || ' ' || mat_price::float8, ',') from it_flow where master_id = :1 and sheet_type = 10061002", first));
            receive(0, 6, 6);
            // After 6 more of the second item both lines are full, and the work status is 2.
            Assert.Equal("2 10 10", filled());
            // The supplier's price history for the item: last 6, highest 8, lowest 6.
            Assert.Equal("6 8 6", One("select last_price::float8 || ' ' || top_price::float8 || ' ' || bottom_price::float8 from bt_item_supcust where item_id = 50072 and target_id = 508 and sheet_type = 10061002"));
            // Still the seeded 5, since IS_UPDATE was "0".
            Assert.Equal("5", One("select in_price::float8 from bm_item_info where item_id = 50072"));

            // A receipt of nothing cannot be audited (its average price divides by zero); it is deleted instead.
            string third = IdOf("pt_sheet_master", Ws.SavePI(Pack(Sheet("PT_SHEET_MASTER", 508, 508), Lines("PT_SHEET_DETAIL", Line(50071, 508, 0, 8)))));
            Assert.Contains("division by zero", Assert.ThrowsAny<Exception>(() => Ws.AuditPI(Pack(Open("PT_SHEET_MASTER", third, "ORG_ID", 9, "IS_UPDATE", "0", "IS_MAT", "0")))).Message);
            // The failed audit leaves the receipt unaudited.
            Assert.Equal("0", One("select oper_status from pt_sheet_master where master_id = :1", third));
            Assert.Equal("1", Ws.DeletePI(Pack(Open("PT_SHEET_MASTER", third))));
            Assert.Equal("1 5", One("select oper_status || ' ' || delete_by from pt_sheet_master where master_id = :1", third));
            // The only stock of 50071 came from the first receipt, 10 at 8. The zero receipt
            // changed nothing.
            Assert.Equal("10/10/8", StockOf(508, 50071));
        }

        [Fact]
        public void AReturnNoticeIsAuditedIntoTheAccountsThenTerminatedOrDeleted()
        {
            Item(50081, 509, 5, 9);
            Item(50082, 509, 5, 20);
            // 3 at 5 plus 2 at 10: 5 units for 35.
            string ra = Ws.SaveRA(Pack(Sheet("PT_SHEET_MASTER", 509, 509), Lines("PT_SHEET_DETAIL", Line(50081, 509, 3, 5), Line(50082, 509, 2, 10))));
            Assert.StartsWith(Day("10061042"), ra);
            string id = IdOf("pt_sheet_master", ra);
            Assert.Equal("1", Ws.AuditRA(Pack(Open("PT_SHEET_MASTER", id))));
            // Reads status, io_type, quantity, account amount and account status after the audit.
            Assert.Equal("2 0 5 35 1", One("select oper_status || ' ' || io_type || ' ' || sheet_qty::float8 || ' ' || acct_amt::float8 || ' ' || acct_status from pt_sheet_master where master_id = :1", id));
            // Sale prices come from the items, while account prices are the lines' valid prices.
            Assert.Equal("9 5,20 10", One("select string_agg(sale_price::float8 || ' ' || acct_price::float8, ',' order by order_id) from pt_sheet_detail where master_id = :1", id));
            // The notice's audit creates no stock row.
            Assert.Null(StockOf(509, 50081));

            // OPER_STATUS 4 is set in the sheet sent to TerminateRA.
            Assert.Equal("1", Ws.TerminateRA(Pack(Open("PT_SHEET_MASTER", id, "OPER_STATUS", 4))));
            // Only the latest log entry is read, 2>4.
            Assert.Equal("4 5 2>4", One("select m.oper_status || ' ' || m.delete_by || ' ' || l.start_oper_status || '>' || l.end_oper_status from pt_sheet_master m join pt_sheet_status_log l on l.master_id = m.master_id where m.master_id = :1 order by l.log_id desc limit 1", id));

            string other = IdOf("pt_sheet_master", Ws.SaveRA(Pack(Sheet("PT_SHEET_MASTER", 509, 509), Lines("PT_SHEET_DETAIL", Line(50081, 509, 1, 5)))));
            Assert.Equal("1", Ws.DeleteRA(Pack(Open("PT_SHEET_MASTER", other))));
            Assert.Equal("1 5", One("select oper_status || ' ' || delete_by from pt_sheet_master where master_id = :1", other));
        }

        [Fact]
        public void ReturnsHoldRouteStockAsSavedGiveItBackWhenDeletedAndTakeStockWhenAudited()
        {
            Item(50091, 510, 5, 9);
            Item(50092, 510, 4, 9);
            Stock(510, 50091, 20, 6);
            // ReturnRO's saves send an empty batch-detail table as the third table.
            Func<DataTable, DataTable, string> save = (m, d) => Ws.SaveRO(Pack(m, d, Load("PT_SHEET_BAT_DETAIL", "1 = 0")));
            string a = save(Sheet("PT_SHEET_MASTER", 510, 510), Lines("PT_SHEET_DETAIL", Line(50091, 510, 5, 7), Line(50092, 510, 3, 4)));
            Assert.StartsWith(Day("10061004"), a);
            string aId = IdOf("pt_sheet_master", a);
            // Saving holds 5 in route: 20 − 5 = 15, with stock and cost unchanged.
            Assert.Equal("20/15/6", StockOf(510, 50091));
            // With no stock row for the item, one is made at stock 0, route −3 and its in price 4
            // as cost.
            Assert.Equal("0/-3/4", StockOf(510, 50092));

            // this one is saved without a batch table
            string bId = IdOf("pt_sheet_master", Ws.SaveRO(Pack(Sheet("PT_SHEET_MASTER", 510, 510), Lines("PT_SHEET_DETAIL", Line(50091, 510, 2, 7)))));
            // 15 − 2 = 13 in route.
            Assert.Equal("20/13/6", StockOf(510, 50091));
            Assert.Equal("1", Ws.DeleteRO(Pack(Open("PT_SHEET_MASTER", bId))));
            Assert.Equal("20/15/6", StockOf(510, 50091));
            // The deleted return is at status 1 with no record rows left.
            Assert.Equal("1 0", One("select m.oper_status || ' ' || count(r.flow_id) from pt_sheet_master m left join pt_sheet_record r on r.master_id = m.master_id where m.master_id = :1 group by m.oper_status", bId));

            // Saved again with one line raised from 5 to 8 and the other taken off: only the changes move.
            DataTable lines = Load("PT_SHEET_DETAIL", "master_id = :1 order by order_id", aId);
            lines.Rows[0]["REAL_QTY"] = 8;
            lines.Rows[1].Delete();
            // A second save keeps the code and moves only the differences: route 15 − 3 = 12 for
            // 50091, and −3 + 3 = 0 for 50092.
            Assert.Equal(a, save(Open("PT_SHEET_MASTER", aId), lines));
            Assert.Equal("20/12/6", StockOf(510, 50091));
            Assert.Equal("0/0/4", StockOf(510, 50092));
            // Only the remaining line is held, at its new quantity.
            Assert.Equal("50091 8", One("select string_agg(item_id || ' ' || real_qty::float8, ',') from pt_sheet_record where master_id = :1", aId));

            // 20 at 6 less 8 at 7 leaves 12 at 64/12.
            Assert.Equal("1", Ws.AuditRO(Pack(Open("PT_SHEET_MASTER", aId, "ORG_ID", 9, "IS_UPDATE", "0"))));
            // Stock drops by 8 to meet the route quantity of 12.
            Assert.Equal("12/12/5.3333", StockOf(510, 50091));
            // The flow keeps pre_stock_qty 12 and an r_avg_cost equal to the line's new average.
            Assert.Equal("5.3333 12 1", One("select round(d.avg_cost, 4)::float8 || ' ' || f.pre_stock_qty::float8 || ' ' || (f.r_avg_cost = d.avg_cost)::int from pt_sheet_detail d join it_flow f on f.item_flow_id = d.flow_id and f.sheet_type = 10061004 where d.master_id = :1", aId));
            // Payable type 1 for 8 × 7 = 56, under org 9.
            Assert.Equal("1 56 9", One("select acct_type || ' ' || should_amt::float8 || ' ' || org_id from ft_pay_gx_flow where sheet_type = 10061004 and sheet_master_id = :1", aId));
        }

        [Fact]
        public void BatchBuildingAuditsTheNoticeAndSavesAReturnFromIt()
        {
            Item(50101, 511, 5, 9);
            Item(50102, 511, 5, 9);
            // Four tables: the notice's master and lines, then the return's master and lines.
            string ro = Ws.BatchBuildRO(Pack(Sheet("PT_SHEET_MASTER", 511, 511), Lines("PT_SHEET_DETAIL", Line(50101, 511, 3, 5), Line(50102, 511, 1, 5)),
                Sheet("PT_SHEET_MASTER", 511, 511), Lines("PT_SHEET_DETAIL", Line(50101, 511, 3, 5), Line(50102, 511, 1, 5))));
            Assert.StartsWith(Day("10061004"), ro);
            DataTable sheets = Rows("select r.oper_status, r.sheet_type, a.oper_status, a.sheet_type, a.acct_status, a.acct_amt::float8 from pt_sheet_master r join pt_sheet_master a on a.sheet_code = r.voucher_code where r.sheet_code = :1", ro);
            // The return is saved at status 0 and points by voucher_code to the notice, which is
            // audited at 2. The notice's account status is 1, for 3 × 5 + 1 × 5 = 20.
            Assert.Equal("0 10061004 2 10061042 1 20", string.Join(" ", sheets.Rows[0].ItemArray));
            // Only the saved return holds the 3 in route, at the item's in price 5 as cost.
            Assert.Equal("0/-3/5", StockOf(511, 50101));
        }

        [Fact]
        public void AReturnBatchLineOfAnItemNotOnTheSheetSavesNothing()
        {
            Item(50111, 512, 5, 9);
            // A batch line for 50112, an item none of the sheet's lines carry.
            DataTable batch = Lines("PT_SHEET_BAT_DETAIL", new object[] { "ITEM_ID", 50112, "REAL_QTY", 1 });
            Assert.Throws<IndexOutOfRangeException>(() => Ws.SaveRO(Pack(Sheet("PT_SHEET_MASTER", 512, 512), Lines("PT_SHEET_DETAIL", Line(50111, 512, 1, 5), Line(50111, 512, 2, 5)), batch)));
            // Nothing is saved: no master for storage 512 and no stock row for the item.
            Assert.Equal("0", One("select count(*) from pt_sheet_master where storage_id = 512"));
            Assert.Null(StockOf(512, 50111));
        }
    }
}
