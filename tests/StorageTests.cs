using System;
using System.Data;
using Soldafen.Service;
using Xunit;
using static Soldafen.Tests.DataAccessTests;

namespace Soldafen.Tests
{
    /// <summary>J14 inventory sheets and J15 stock counts, through WebService on the test database.</summary>
    public class StorageTests
    {
        private const decimal User = 7;
        private readonly WebService ws = new WebService();

        private DataTable Rows(string sql, params object[] args)
        {
            return ws.Query("", sql, args, "", "").Tables[0];
        }

        private decimal Num(string sql, params object[] args)
        {
            string v = ws.QueryScalar(sql, args, "", "");
            return string.IsNullOrEmpty(v) ? -1 : decimal.Parse(v);
        }

        private void Sql(string sql, params object[] args)
        {
            ws.Execute(sql, args, "", "");
        }

        /// <summary>An item of category cate with its stock in a storage (none when qty is null).</summary>
        private void Item(decimal id, decimal cate, decimal storage, decimal? qty, decimal cost, int batch = 0)
        {
            Sql("insert into bm_item_info (item_id, item_code, item_name, cate_id, in_price, large_in_price, sale_price, purchase_tax, sales_tax, spec, return_type, return_rate, sup_id, sup_rate, is_batch, is_check, is_visible, stand_price) values (:1, :2, :3, :4, :5, 0, :6, 13, 13, 1, 0, 0, 55, 0, :7, 1, 1, :6)",
                id, "I" + id, "item " + id, cate, cost, cost * 2, batch);
            if (qty != null)
                Sql("insert into it_stock (flow_id, item_id, storage_id, stock_qty, route_qty, large_stock_qty, large_route_qty, avg_cost, large_avg_cost) values (s_it_stock.nextval, :1, :2, :3, :3, 0, 0, :4, 0)", id, storage, qty, cost);
        }

        private decimal Stock(decimal storage, decimal item, string col = "stock_qty")
        {
            return Num("select " + col + " from it_stock where storage_id = :1 and item_id = :2", storage, item);
        }

        /// <summary>An empty table shaped as the database table, as the desktop client loads it.</summary>
        private DataTable Shape(string table)
        {
            return ws.Query(table, "select * from " + table + " where 1 = 0", null, "", "").Tables[0].Copy();
        }

        /// <summary>The stored rows of a table, as the client loads them before an audit or delete.</summary>
        private DataTable Load(string table, string key, object id)
        {
            return ws.Query(table, "select * from " + table + " where " + key + " = :1", new[] { id }, "", "").Tables[0].Copy();
        }

        /// <summary>A new row: amounts and statuses 0, ids and dates empty, the user's stamps, then the values given.</summary>
        private static DataTable Add(DataTable t, params object[] values)
        {
            DataRow r = t.NewRow();
            foreach (DataColumn c in t.Columns)
                if (c.DataType == typeof(decimal) && !c.ColumnName.EndsWith("_ID") && !c.ColumnName.EndsWith("_BY")) r[c] = 0m;
            foreach (string c in new[] { "CREATE_BY", "UPDATE_BY" }) if (t.Columns.Contains(c)) r[c] = User;
            foreach (string c in new[] { "CREATE_DATE", "UPDATE_DATE" }) if (t.Columns.Contains(c)) r[c] = DateTime.Now;
            for (int i = 0; i < values.Length; i += 2) r[(string)values[i]] = values[i + 1] ?? DBNull.Value;
            t.Rows.Add(r);
            return t;
        }

        private DataTable Sheet(decimal ioType, decimal storage, params object[] values)
        {
            DataTable t = Add(Shape("IT_SHEET_MASTER"), "IO_TYPE", ioType, "STORAGE_ID", storage, "TARGET_ID", 99m, "SAVE_BY", User, "SAVE_DATE", DateTime.Now);
            for (int i = 0; i < values.Length; i += 2) t.Rows[0][(string)values[i]] = values[i + 1];
            return t;
        }

        /// <summary>Sheet lines: item, quantity, price, ...</summary>
        private DataTable Lines(string table, params decimal[] itemQtyPrice)
        {
            DataTable t = Shape(table);
            for (int i = 0; i < itemQtyPrice.Length; i += 3)
                Add(t, "ITEM_ID", itemQtyPrice[i], "REAL_QTY", itemQtyPrice[i + 1], "VALID_PRICE", itemQtyPrice[i + 2], "SPEC", 1m);
            if (t.Columns.Contains("SUP_ID")) foreach (DataRow r in t.Rows) r["SUP_ID"] = 55m;
            return t;
        }

        /// <summary>The first column of a query's rows, joined by commas.</summary>
        private string List(string sql, params object[] args)
        {
            return string.Join(",", Array.ConvertAll(Rows(sql, args).Select(), r => Convert.ToString(r[0], System.Globalization.CultureInfo.InvariantCulture)));
        }

        private decimal MasterId(string code, string table = "it_sheet_master")
        {
            return Num("select master_id from " + table + " where sheet_code = :1", code);
        }

        [Fact]
        public void StockAdjustmentOutIsSavedThenAuditedIntoStockFlowAndAccounts()
        {
            Item(14101, 1, 1410, 10, 2.5m);
            Item(14102, 1, 1410, 5, 4);
            string code = ws.SaveOO(Pack(Sheet(0, 1410), Lines("IT_SHEET_DETAIL", 14101, 3, 2.5m, 14102, 2, 4)));
            Assert.StartsWith("10061014" + DateTime.Now.ToString("yyMMdd"), code);
            decimal id = MasterId(code);
            Assert.Equal(0, Num("select oper_status from it_sheet_master where master_id = :1", id));
            Assert.Equal("1,2", List("select order_id from it_sheet_detail where master_id = :1 order by item_id", id));
            Assert.Equal(10, Stock(1410, 14101));

            Assert.Equal("1", ws.AuditOO(Pack(Load("IT_SHEET_MASTER", "master_id", id))));
            Assert.Equal(7, Stock(1410, 14101));
            Assert.Equal(3, Stock(1410, 14102));
            Assert.Equal(7, Stock(1410, 14101, "route_qty"));
            DataRow m = Rows("select oper_status, acct_status, sheet_qty, sheet_amt, audit_by from it_sheet_master where master_id = :1", id).Rows[0];
            Assert.Equal(new object[] { 2m, 1m, 5m, 15.5m, User }, m.ItemArray);
            DataTable flow = Rows("select item_id, real_qty, pre_stock_qty, io_type from it_flow where master_id = :1 and sheet_type = 10061014 order by item_id", id);
            Assert.Equal(new object[] { 14101m, 3m, 7m, 0m }, flow.Rows[0].ItemArray);
            Assert.Equal(2, flow.Rows.Count);
            Assert.Equal("0-0,0-2,0-1", List("select start_oper_status || '-' || end_oper_status from it_sheet_status_log where master_id = :1 order by log_id", id));
        }

        [Fact]
        public void BatchItemsGetBatchesOnTheWayInAndAreDrawnOnTheWayOutButNotBeyondThem()
        {
            Item(14201, 1, 1420, 4, 3);
            Item(14202, 1, 1420, null, 2, batch: 1);
            decimal inId = MasterId(ws.SaveOO(Pack(Sheet(1, 1420), Lines("IT_SHEET_DETAIL", 14201, 6, 3, 14202, 5, 2))));
            ws.AuditOO(Pack(Load("IT_SHEET_MASTER", "master_id", inId)));
            Assert.Equal(10, Stock(1420, 14201));
            Assert.Equal(5, Stock(1420, 14202));
            Assert.Equal(2, Stock(1420, 14202, "avg_cost"));
            DataRow bat = Rows("select s.real_route_qty, s.use_route_qty, i.acct_status, i.bat_code from it_bat_stock s join it_bat_item i on i.bat_id = s.bat_id where s.storage_id = 1420 and s.item_id = 14202").Rows[0];
            Assert.Equal(new object[] { 5m, 0m, 1m }, new[] { bat[0], bat[1], bat[2] });
            Assert.StartsWith(ws.QueryScalar("select sheet_code from it_sheet_master where master_id = :1", new object[] { inId }, "", ""), (string)bat[3]);
            Assert.Equal(1, Num("select count(*) from it_bat_flow where master_id = :1 and item_id = 14202 and io_type = 1", inId));

            decimal tooMuch = MasterId(ws.SaveOO(Pack(Sheet(0, 1420), Lines("IT_SHEET_DETAIL", 14201, 1, 3, 14202, 7, 2))));
            Exception ex = Assert.ThrowsAny<Exception>(() => ws.AuditOO(Pack(Load("IT_SHEET_MASTER", "master_id", tooMuch))));
            Assert.Equal("商品[I14202]的批次库存不足", ex.Message);
            Assert.Equal(10, Stock(1420, 14201));
            Assert.Equal(0, Num("select oper_status from it_sheet_master where master_id = :1", tooMuch));

            decimal outId = MasterId(ws.SaveOO(Pack(Sheet(0, 1420), Lines("IT_SHEET_DETAIL", 14202, 3, 2))));
            ws.AuditOO(Pack(Load("IT_SHEET_MASTER", "master_id", outId)));
            Assert.Equal(2, Stock(1420, 14202));
            Assert.Equal("3-3", List("select use_route_qty || '-' || use_stock_qty from it_bat_stock where storage_id = 1420 and item_id = 14202"));
            Assert.Equal(3, Num("select real_qty from it_sheet_bat_detail where master_id = :1 and bat_stock_id > 0", outId));
        }

        [Fact]
        public void StyleAdjustmentSavesAndAuditsBothSheetsInOneCall()
        {
            Item(14301, 1, 1430, 8, 5);
            Item(14302, 1, 1430, 1, 5);
            Assert.Equal("1", ws.AuditStyleOO(Pack(Sheet(0, 1430), Lines("IT_SHEET_DETAIL", 14301, 2, 5),
                Sheet(1, 1430), Lines("IT_SHEET_DETAIL", 14302, 2, 5))));
            Assert.Equal(6, Stock(1430, 14301));
            Assert.Equal(3, Stock(1430, 14302));
            Assert.Equal("0-2,1-2", List("select min(m.io_type) || '-' || min(m.oper_status) from it_sheet_master m join it_sheet_detail d on d.master_id = m.master_id where d.item_id in (14301, 14302) group by m.master_id order by 1"));
        }

        [Fact]
        public void GiftExchangeSheetIsSavedAuditedOrDeleted()
        {
            Item(14401, 1, 1440, 1, 1);
            Item(14402, 1, 1440, null, 3);
            string code = ws.SavePG(Pack(Sheet(1, 1440), Lines("IT_SHEET_DETAIL", 14401, 2, 1, 14402, 4, 3)));
            Assert.StartsWith("10061066", code);
            decimal id = MasterId(code);
            ws.AuditPG(Pack(Load("IT_SHEET_MASTER", "master_id", id)));
            Assert.Equal(3, Stock(1440, 14401));
            Assert.Equal(4, Stock(1440, 14402));
            Assert.Equal(2, Num("select count(*) from it_flow where master_id = :1 and sheet_type = 10061066", id));
            Assert.Equal(0, Num("select acct_status from it_sheet_master where master_id = :1", id));

            decimal other = MasterId(ws.SavePG(Pack(Sheet(1, 1440), Lines("IT_SHEET_DETAIL", 14401, 9, 1))));
            ws.DeletePG(Pack(Load("IT_SHEET_MASTER", "master_id", other)));
            Assert.Equal(1, Num("select oper_status from it_sheet_master where master_id = :1", other));
            Assert.Equal(3, Stock(1440, 14401));
            Assert.Equal("0-0-0,0-0-2,0-0-0,0-0-1", List("select log_type || '-' || start_oper_status || '-' || end_oper_status from it_sheet_status_log where master_id in (:1, :2) order by log_id", id, other));
        }

        [Fact]
        public void CostAdjustmentSetsTheAverageCostAndWritesTheDifferenceAsFlow()
        {
            Item(14501, 1, 1450, 10, 2);
            Item(14502, 1, 1450, 4, 6);
            DataTable lines = Shape("IT_PRICE_DETAIL");
            Add(lines, "ITEM_ID", 14501m, "OLD_COST_PRICE", 2m, "NEW_COST_PRICE", 2.5m);
            Add(lines, "ITEM_ID", 14502m, "OLD_COST_PRICE", 6m, "NEW_COST_PRICE", 5m);
            string code = ws.SavePC(Pack(Add(Shape("IT_PRICE_MASTER"), "STORAGE_ID", 1450m), lines));
            Assert.StartsWith("10061011", code);
            decimal id = MasterId(code, "it_price_master");
            Assert.Equal("1,2", List("select order_id from it_price_detail where master_id = :1 order by item_id", id));

            ws.AuditPC(Pack(Load("IT_PRICE_MASTER", "master_id", id)));
            Assert.Equal(2.5m, Stock(1450, 14501, "avg_cost"));
            Assert.Equal(5, Stock(1450, 14502, "avg_cost"));
            Assert.Equal("10,4", List("select stock_qty from it_price_detail where master_id = :1 order by item_id", id));
            Assert.Equal("1-0.5-10,0-1-4", List("select io_type || '-' || adjust_price || '-' || adjust_qty from it_flow where master_id = :1 and sheet_type = 10061011 order by item_id", id));
            Assert.Equal(2, Num("select oper_status from it_price_master where master_id = :1", id));

            ws.DeletePC(Pack(Load("IT_PRICE_MASTER", "master_id", id)));
            Assert.Equal("0-0,0-2,0-1", List("select start_oper_status || '-' || end_oper_status from it_price_status_log where master_id = :1 order by log_id", id));
        }

        [Fact]
        public void TransferReservesOnSaveMovesOnAuditAndReleasesOnDelete()
        {
            Item(14601, 1, 1460, 10, 2);
            Item(14602, 1, 1460, 4, 5);
            Sql("insert into it_stock (flow_id, item_id, storage_id, stock_qty, route_qty, avg_cost, large_avg_cost) values (s_it_stock.nextval, 14601, 1461, 5, 5, 4, 0)");
            string code = ws.SaveIO(Pack(Sheet(0, 1460, "D_STORAGE_ID", 1461m), Lines("IT_SHEET_DETAIL", 14601, 3, 2, 14602, 4, 5)));
            Assert.StartsWith("10061013", code);
            decimal id = MasterId(code);
            Assert.Equal(7, Stock(1460, 14601, "route_qty"));
            Assert.Equal(0, Stock(1460, 14602, "route_qty"));

            DataTable lines = Load("IT_SHEET_DETAIL", "master_id", id);
            lines.Select("ITEM_ID = 14601")[0]["REAL_QTY"] = 5m;
            Assert.Equal(code, ws.SaveIO(Pack(Load("IT_SHEET_MASTER", "master_id", id), lines)));
            Assert.Equal(5, Stock(1460, 14601, "route_qty"));

            ws.AuditIO(Pack(Load("IT_SHEET_MASTER", "master_id", id)));
            Assert.Equal(5, Stock(1460, 14601));
            Assert.Equal(0, Stock(1460, 14602));
            Assert.Equal(10, Stock(1461, 14601));
            Assert.Equal(3, Stock(1461, 14601, "avg_cost"));
            Assert.Equal(4, Stock(1461, 14602));
            Assert.Equal("0-1460-1461,0-1460-1461,1-1461-1460,1-1461-1460", List("select io_type || '-' || storage_id || '-' || d_storage_id from it_flow where master_id = :1 and sheet_type = 10061013 order by io_type, item_id", id));
            Assert.Equal(1, Num("select acct_status from it_sheet_master where master_id = :1", id));

            decimal other = MasterId(ws.SaveIO(Pack(Sheet(0, 1460, "D_STORAGE_ID", 1461m), Lines("IT_SHEET_DETAIL", 14601, 1, 2))));
            Assert.Equal(4, Stock(1460, 14601, "route_qty"));
            ws.DeleteIO(Pack(Load("IT_SHEET_MASTER", "master_id", other)));
            Assert.Equal(5, Stock(1460, 14601, "route_qty"));
            Assert.Equal(1, Num("select oper_status from it_sheet_master where master_id = :1", other));
        }

        [Fact]
        public void ThirdPartyConfirmationMovesStockBetweenStorages()
        {
            Item(14701, 1, 1470, 6, 1);
            Item(14702, 1, 1470, 6, 2);
            string code = ws.SaveOT(Pack(Sheet(0, 1470, "D_STORAGE_ID", 1471m), Lines("IT_SHEET_DETAIL", 14701, 1, 1, 14702, 2, 2)));
            Assert.StartsWith("10061041", code);
            decimal id = MasterId(code);
            ws.AuditOT(Pack(Load("IT_SHEET_MASTER", "master_id", id)));
            Assert.Equal("5,4", List("select stock_qty from it_stock where storage_id = 1470 order by item_id"));
            Assert.Equal("1,2", List("select stock_qty from it_stock where storage_id = 1471 order by item_id"));

            decimal other = MasterId(ws.SaveOT(Pack(Sheet(0, 1470, "D_STORAGE_ID", 1471m), Lines("IT_SHEET_DETAIL", 14701, 5, 1))));
            ws.DeleteOT(Pack(Load("IT_SHEET_MASTER", "master_id", other)));
            Assert.Equal(5, Stock(1470, 14701, "route_qty"));
            Assert.Equal("0-0,0-2,0-0,0-1", List("select start_oper_status || '-' || end_oper_status from it_sheet_status_log where master_id in (:1, :2) order by log_id", id, other));
        }

        private DataTable StoreSheet(decimal storage, decimal? voucher)
        {
            return Add(Shape("IT_ITEM_STORE_MASTER"), "STORAGE_ID", storage, "TARGET_ID", 99m, "IO_TYPE", 1m, "VOUCHER_ID", voucher);
        }

        [Fact]
        public void ConsignmentDepositIsPickedUpAgainstItsVoucher()
        {
            Item(14801, 1, 1480, null, 1);
            Item(14802, 1, 1480, null, 3);
            string code = ws.SaveJC(Pack(StoreSheet(1480, null), Lines("IT_ITEM_STORE_DETAIL", 14801, 4, 1, 14802, 2, 3)));
            Assert.StartsWith("10061071", code);
            decimal jc = MasterId(code, "it_item_store_master");
            ws.AuditJC(Pack(Load("IT_ITEM_STORE_MASTER", "master_id", jc)));
            Assert.Equal("4,2", List("select stock_qty from it_store_stock where storage_id = 1480 order by item_id"));
            Assert.Equal(4, Stock(1480, 14801));
            Assert.Equal(2, Num("select count(*) from it_flow where master_id = :1 and sheet_type = 10061071", jc));

            DataTable lines = Lines("IT_ITEM_STORE_DETAIL", 14801, 4, 1, 14802, 1, 3);
            DataTable deposit = Load("IT_ITEM_STORE_DETAIL", "master_id", jc);
            foreach (DataRow r in lines.Rows) r["PARENT_FLOW_ID"] = deposit.Select("ITEM_ID = " + r["ITEM_ID"])[0]["FLOW_ID"];
            string lq = ws.SaveLQ(Pack(StoreSheet(1480, jc), lines));
            Assert.StartsWith("10061072", lq);
            decimal id = MasterId(lq, "it_item_store_master");
            Assert.Equal(0, Num("select io_type from it_item_store_master where master_id = :1", id));
            ws.AuditLQ(Pack(Load("IT_ITEM_STORE_MASTER", "master_id", id)));
            Assert.Equal("0,1", List("select stock_qty from it_store_stock where storage_id = 1480 order by item_id"));
            Assert.Equal(0, Stock(1480, 14801));
            Assert.Equal("4,1", List("select order_qty from it_item_store_detail where master_id = :1 order by item_id", jc));
            Assert.Equal(1, Num("select work_status from it_item_store_master where master_id = :1", jc));

            ws.DeleteLQ(Pack(Load("IT_ITEM_STORE_MASTER", "master_id", id)));
            ws.DeleteJC(Pack(Load("IT_ITEM_STORE_MASTER", "master_id", jc)));
            Assert.Equal("1,1", List("select oper_status from it_item_store_master where master_id in (:1, :2)", jc, id));
            Assert.Equal("0-0,0-2,0-1", List("select start_oper_status || '-' || end_oper_status from it_item_store_status_log where master_id = :1 order by log_id", jc));
        }

        private decimal CheckId(string code)
        {
            return Num("select check_id from it_check_init where check_code = :1", code);
        }

        private DataTable Count(decimal check, params decimal[] itemQty)
        {
            DataTable t = Shape("IT_CHECK_DETAIL");
            for (int i = 0; i < itemQty.Length; i += 2) Add(t, "ITEM_ID", itemQty[i], "CHECK_QTY", itemQty[i + 1]);
            return t;
        }

        private string Sums(decimal check)
        {
            return List("select item_id || '/' || check_qty || '/' || differ_qty from it_check_sum where check_id = :1 order by item_id", check);
        }

        /// <summary>Marks every sum line of a count to be processed, as the profit and loss screen saves them.</summary>
        private void Process(decimal check)
        {
            DataTable sums = Load("IT_CHECK_SUM", "check_id", check);
            foreach (DataRow r in sums.Rows) r["IS_PROCESS"] = 1m;
            ws.SavePDProcess(Pack(Load("IT_CHECK_INIT", "check_id", check), sums));
        }

        [Fact]
        public void CountByCategoryTakesTheWholeSubtreeAndProcessingSetsStockToTheCount()
        {
            Sql("insert into bm_item_cate (cate_id, parent_cate_id) values (1901, null), (1902, 1901), (1903, 1902), (1904, null)");
            Sql("insert into bm_storage (storage_id, org_id) values (1490, 149)");
            Sql("insert into jt_org_price (flow_id, org_id, item_id, sale_price) values (14900, 149, 14901, 9)");
            Item(14901, 1901, 1490, 5, 2);
            Item(14902, 1903, 1490, 3, 4, batch: 1);
            Item(14903, 1904, 1490, 7, 1);
            Item(14904, 1902, 1490, null, 3);
            string code = ws.SavePdInit(Pack(Add(Shape("IT_CHECK_INIT"), "STORAGE_ID", 1490m, "CHECK_RANGE", 4m), Add(Shape("IT_CHECK_CATE"), "CATE_ID", 1901m)));
            Assert.StartsWith("10061009", code);
            decimal check = CheckId(code);
            Assert.Equal("14901/5/9,14902/3/8", List("select item_id || '/' || stock_qty || '/' || sale_price from it_check_sum where check_id = :1 order by item_id", check));
            Assert.Equal("14901,14902", List("select item_id from it_check_bak where check_id = :1 order by item_id", check));

            Assert.StartsWith("10061010", ws.SaveCR(Pack(Add(Shape("IT_CHECK_MASTER"), "CHECK_ID", check), Count(check, 14901, 4, 14902, 6, 14903, 1, 14904, 2))));
            Assert.Equal("14901/4/-1,14902/6/3,14904/2/2", Sums(check));

            Process(check);
            ws.InitAuditPDProcess(Pack(Load("IT_CHECK_INIT", "check_id", check)));
            Assert.Equal(1, Num("select num1 from it_check_init where check_id = :1", check));
            Assert.Equal("1", ws.AuditPDProcess(Pack(Load("IT_CHECK_INIT", "check_id", check))));
            Assert.Equal("4,6,7,2", List("select stock_qty from it_stock where storage_id = 1490 order by item_id"));
            Assert.Equal("0/1,1/3,1/2", List("select io_type || '/' || real_qty from it_flow where master_id = :1 and sheet_type = 10061009 order by item_id", check));
            Assert.Equal("2/1", List("select oper_status || '/' || acct_status from it_check_init where check_id = :1", check));
            Assert.Equal(2, Num("select oper_status from it_check_master where check_id = :1", check));
            Assert.Equal("0/2", List("select (select count(*) from it_check_bak where check_id = :1) || '/' || count(*) from it_check_bak_record where check_id = :1", check));
            Assert.Equal("3/3", List("select real_stock_qty || '/' || real_route_qty from it_bat_stock where storage_id = 1490 and item_id = 14902"));
        }

        [Fact]
        public void DeletedCountEntriesNoLongerCountAndABlankedCountIsWrittenOffBySheet()
        {
            Item(15001, 1, 1500, 2, 1);
            Item(15002, 1, 1500, 3, 1);
            decimal check = CheckId(ws.SavePdInit(Pack(Add(Shape("IT_CHECK_INIT"), "STORAGE_ID", 1500m, "CHECK_RANGE", 1m))));
            Assert.Equal("15001/0/-2,15002/0/-3", Sums(check));
            string cr = ws.SaveCR(Pack(Add(Shape("IT_CHECK_MASTER"), "CHECK_ID", check), Count(check, 15001, 2)));
            Assert.Equal("15001/2/0,15002/0/-3", Sums(check));

            ws.DeleteCR(Pack(Load("IT_CHECK_MASTER", "sheet_code", cr)));
            Assert.Equal("15001/0/-2,15002/0/-3", Sums(check));
            Assert.Equal("0/0,0/1", List("select l.start_oper_status || '/' || l.end_oper_status from it_check_status_log l join it_check_master m on m.master_id = l.master_id where m.check_id = :1 order by l.log_id", check));

            DataTable report = Load("IT_CHECK_SUM", "check_id", check);
            foreach (DataRow r in report.Rows) r["IS_PROCESS"] = 1m;
            Assert.Equal("1", ws.BlankPDInit(Pack(Load("IT_CHECK_INIT", "check_id", check), Sheet(0, 1500), Lines("IT_SHEET_DETAIL", 15002, 3, 1), report)));
            Assert.Equal(3, Num("select oper_status from it_check_init where check_id = :1", check));
            Assert.Equal("0/0,2/3", List("select start_oper_status || '/' || end_oper_status from it_check_init_status_log where check_id = :1 order by log_id", check));
            Assert.Equal(0, Stock(1500, 15002));
            Assert.Equal("2/10061014", List("select m.oper_status || '/' || m.sheet_type from it_sheet_master m join it_sheet_detail d on d.master_id = m.master_id where d.item_id = 15002"));
            Assert.Equal("1,1", List("select is_process from it_check_sum where check_id = :1", check));
        }

        [Fact]
        public void CountOfChosenItemsTakesTheirStockAndCountOnlyRangeSumsWhatWasCounted()
        {
            Item(15101, 1, 1510, 4, 2);
            Item(15102, 1, 1510, 6, 3);
            Item(15103, 1, 1510, 1, 1);
            DataTable chosen = Shape("IT_CHECK_SUM");
            Add(chosen, "ITEM_ID", 15101m);
            Add(chosen, "ITEM_ID", 15102m);
            decimal three = CheckId(ws.SavePdInit(Pack(Add(Shape("IT_CHECK_INIT"), "STORAGE_ID", 1510m, "CHECK_RANGE", 3m), chosen)));
            Assert.Equal("15101/-4/2,15102/-6/3", List("select item_id || '/' || differ_qty || '/' || cost_price from it_check_sum where check_id = :1 order by item_id", three));
            Assert.Equal(3, Num("select count(*) from it_check_bak where check_id = :1", three));

            Item(15201, 1, 1520, 2, 1);
            Item(15202, 1, 1520, 5, 1);
            decimal two = CheckId(ws.SavePdInit(Pack(Add(Shape("IT_CHECK_INIT"), "STORAGE_ID", 1520m, "CHECK_RANGE", 2m))));
            Assert.Equal("", Sums(two));
            ws.SaveCR(Pack(Add(Shape("IT_CHECK_MASTER"), "CHECK_ID", two), Count(two, 15201, 3)));
            Assert.Equal("15201/3/1", Sums(two));

            ws.DeletePDProcess(Pack(Load("IT_CHECK_INIT", "check_id", two)));
            Assert.Equal("1/1", List("select i.oper_status || '/' || m.oper_status from it_check_init i join it_check_master m on m.check_id = i.check_id where i.check_id = :1", two));
            Assert.Equal("0/2", List("select (select count(*) from it_check_bak where check_id = :1) || '/' || count(*) from it_check_bak_record where check_id = :1", two));
            Assert.Equal("0/0,0/1", List("select start_oper_status || '/' || end_oper_status from it_check_init_status_log where check_id = :1 order by log_id", two));
        }

        [Fact]
        public void CountMistakesAreRefusedAndLeaveNothingBehind()
        {
            Exception missing = Assert.ThrowsAny<Exception>(() => ws.SaveCR(Pack(Add(Shape("IT_CHECK_MASTER"), "CHECK_ID", 1599m), Count(1599, 15901, 1))));
            Assert.IsType<IndexOutOfRangeException>(missing);
            Assert.Equal(0, Num("select count(*) from it_check_master where check_id = 1599"));

            Item(15901, 1, 1590, 4, 1, batch: 1);
            decimal check = CheckId(ws.SavePdInit(Pack(Add(Shape("IT_CHECK_INIT"), "STORAGE_ID", 1590m, "CHECK_RANGE", 1m))));
            ws.SaveCR(Pack(Add(Shape("IT_CHECK_MASTER"), "CHECK_ID", check), Count(check, 15901, 1)));
            Process(check);
            Exception shortOfBatches = Assert.ThrowsAny<Exception>(() => ws.AuditPDProcess(Pack(Load("IT_CHECK_INIT", "check_id", check))));
            Assert.Equal("商品[I15901]的批次库存不足", shortOfBatches.Message);
            Assert.Equal(4, Stock(1590, 15901));
            Assert.Equal(0, Num("select oper_status from it_check_init where check_id = :1", check));
        }
    }
}
