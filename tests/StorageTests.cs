/*
 * Drives the stock service end to end against the test database, one scenario per fact: inventory
 * sheets of several kinds are saved, audited or deleted, and counts are initialised, counted,
 * processed and audited. Helpers build DataTables shaped like the database tables, fill new rows
 * with zeros and the user's stamps, and hand them through Pack to WebService. Each save returns a
 * sheet code; Id turns it into a key, and Sheet or Load reloads the stored rows that the matching
 * audit or delete call is given. Results are read back through Q as comma-joined strings, so each
 * assertion compares one string. Each test works on its own item and storage ids (14101 and 1410,
 * 14201 and 1420, and so on), so the rows one test writes don't show up in another's queries.
 */
using System;
using System.Data;
using System.Globalization;
using Soldafen.Service;
using Xunit;
using static Soldafen.Tests.DataAccessTests;

namespace Soldafen.Tests
{
    /// <summary>Inventory sheets and stock counts, through WebService on the test database.</summary>
    public class StorageTests
    {
        private const decimal User = 7;
        /// <summary>
        /// xUnit makes a new instance of the class for each fact, so each test gets its own
        /// WebService.
        /// </summary>
        private readonly WebService ws = new WebService();

        /// <summary>The first column of a query's rows, joined by commas.</summary>
        private string Q(string sql, params object[] args)
        {
            // Tables[0].Select() with no filter returns every row, and only the first column is
            // kept. Rows 10 and 5 give "10,5", and no rows give "". The invariant culture keeps
            // the decimal point as "." so values read like "2.5".
            return string.Join(",", Array.ConvertAll(ws.Query("", sql, args, "", "").Tables[0].Select(), r => Convert.ToString(r[0], CultureInfo.InvariantCulture)));
        }

        /// <summary>An item of a category, with its stock in a storage unless qty is null.</summary>
        private void Item(decimal id, decimal cate, decimal storage, decimal? qty, decimal cost, int batch = 0)
        {
            // The item code is "I" followed by the id, the form the batch-stock error messages
            // quote. Parameter :5 binds twice, so sale and standard price are both twice the cost;
            // supplier 55 matches the SUP_ID that Lines gives every sheet line.
            ws.Execute("insert into bm_item_info (item_id, item_code, cate_id, in_price, sale_price, stand_price, purchase_tax, sales_tax, spec, return_type, return_rate, sup_id, sup_rate, is_batch, is_check, is_visible) values (:1, :2, :3, :4, :5, :5, 13, 13, 1, 0, 0, 55, 0, :6, 1, 1)",
                new object[] { id, "I" + id, cate, cost, cost * 2, batch }, "", "");
            if (qty != null)
                ws.Execute("insert into it_stock (flow_id, item_id, storage_id, stock_qty, route_qty, large_route_qty, avg_cost, large_avg_cost) values (s_it_stock.nextval, :1, :2, :3, :3, 0, :4, 0)", new object[] { id, storage, qty, cost }, "", "");
        }

        private string Stock(decimal storage, decimal item, string col = "stock_qty")
        {
            // The column name is pasted into the SQL, so col must be a real column of it_stock;
            // the result is "" if the item has no row in that storage.
            return Q("select " + col + " from it_stock where storage_id = :1 and item_id = :2", storage, item);
        }

        private string Logs(string table, string key, object id)
        {
            // Each status log row reads as start/end, in log_id order, so "0/0,0/1" is two rows:
            // one from 0 to 0, then one from 0 to 1.
            return Q("select start_oper_status || '/' || end_oper_status from " + table + " where " + key + " = :1 order by log_id", id);
        }

        /// <summary>An empty table shaped as the database table, as the desktop client builds a new sheet.</summary>
        private DataTable Shape(string table)
        {
            // Loads with key "1" and id 0, so the filter is 1 = 0: no rows come back, but the
            // columns and their types do.
            return Load(table, "1", 0);
        }

        /// <summary>The stored rows of a table, as the client loads them before an audit or delete.</summary>
        private DataTable Load(string table, string key, object id)
        {
            // Copy gives a table without an owning DataSet; a table still held by the query's
            // DataSet cannot be added to another set.
            return ws.Query(table, "select * from " + table + " where " + key + " = :1", new[] { id }, "", "").Tables[0].Copy();
        }

        private DataTable Sheet(decimal id)
        {
            return Load("IT_SHEET_MASTER", "master_id", id);
        }

        /// <summary>A new row: amounts and statuses 0, ids empty, the user's stamps, then those of the values given that the table has.</summary>
        private static DataTable Add(DataTable t, params object[] values)
        {
            // NewRow starts every column as DBNull.
            DataRow r = t.NewRow();
            foreach (DataColumn c in t.Columns)
                if (c.DataType == typeof(decimal) && !c.ColumnName.EndsWith("_ID") && !c.ColumnName.EndsWith("_BY")) r[c] = 0m;
            object[] stamps = { "CREATE_BY", User, "UPDATE_BY", User, "SAVE_BY", User, "CREATE_DATE", DateTime.Now, "UPDATE_DATE", DateTime.Now, "SAVE_DATE", DateTime.Now };
            // Stamps go first and the given values second, so a value named in both wins. Names
            // the table lacks are skipped, which lets one Head serve master tables with different
            // columns. Values must come as name/value pairs, and a null value is stored as DBNull.
            foreach (object[] nv in new[] { stamps, values })
                for (int i = 0; i < nv.Length; i += 2)
                    if (t.Columns.Contains((string)nv[i])) r[(string)nv[i]] = nv[i + 1] ?? DBNull.Value;
            t.Rows.Add(r);
            return t;
        }

        private DataTable Head(decimal ioType, decimal storage, decimal? to = null, string table = "IT_SHEET_MASTER", decimal? voucher = null)
        {
            return Add(Shape(table), "IO_TYPE", ioType, "STORAGE_ID", storage, "D_STORAGE_ID", to, "TARGET_ID", 99m, "VOUCHER_ID", voucher);
        }

        /// <summary>Sheet lines: item, quantity, price, ...</summary>
        private DataTable Lines(params decimal[] itemQtyPrice)
        {
            return Lines("IT_SHEET_DETAIL", itemQtyPrice);
        }

        private DataTable Lines(string table, params decimal[] itemQtyPrice)
        {
            DataTable t = Shape(table);
            // Reads the arguments in threes, so a length that isn't a multiple of 3 runs off the
            // end. (14101, 3, 2.5, 14102, 2, 4) gives two lines.
            for (int i = 0; i < itemQtyPrice.Length; i += 3)
                Add(t, "ITEM_ID", itemQtyPrice[i], "REAL_QTY", itemQtyPrice[i + 1], "VALID_PRICE", itemQtyPrice[i + 2], "SPEC", 1m, "SUP_ID", 55m);
            return t;
        }

        private decimal Id(string code, string table = "it_sheet_master")
        {
            // decimal.Parse needs exactly one match; no match gives "" and a parse failure.
            return decimal.Parse(Q("select master_id from " + table + " where sheet_code = :1", code));
        }

        [Fact]
        public void StockAdjustmentOutIsSavedThenAuditedIntoStockFlowAndAccounts()
        {
            Item(14101, 1, 1410, 10, 2.5m);
            Item(14102, 1, 1410, 5, 4);
            // The sheet code begins with "OO" and today's date.
            string code = ws.SaveOO(Pack(Head(0, 1410), Lines(14101, 3, 2.5m, 14102, 2, 4)));
            Assert.StartsWith("OO" + DateTime.Now.ToString("yyMMdd"), code);
            decimal id = Id(code);
            Assert.Equal("1,2", Q("select order_id from it_sheet_detail where master_id = :1 order by item_id", id));
            // Saving alone leaves stock at 10; only the audit moves it.
            Assert.Equal("10", Stock(1410, 14101));

            // The sheet is reloaded from the database so the audit sees the stored row with its
            // master_id.
            Assert.Equal("1", ws.AuditOO(Pack(Sheet(id))));
            // 10 - 3 = 7 and 5 - 2 = 3; route_qty follows stock_qty.
            Assert.Equal("7/7,3/3", Q("select stock_qty || '/' || route_qty from it_stock where storage_id = 1410 order by item_id"));
            // sheet_qty 5 = 3 + 2 and sheet_amt 15.5 = 3 × 2.5 + 2 × 4.
            Assert.Equal("2/1/5/15.5", Q("select oper_status || '/' || acct_status || '/' || sheet_qty || '/' || sheet_amt from it_sheet_master where master_id = :1", id));
            // pre_stock_qty holds 7 and 3, the quantities left after each line was taken out.
            Assert.Equal("0/3/7,0/2/3", Q("select io_type || '/' || real_qty || '/' || pre_stock_qty from it_flow where master_id = :1 and sheet_type = 10061014 order by item_id", id));
            Assert.Equal("0/0,0/2,0/1", Logs("it_sheet_status_log", "master_id", id));
        }

        [Fact]
        public void BatchItemsGetBatchesOnTheWayInAndAreDrawnOnTheWayOutButNotBeyondThem()
        {
            Item(14201, 1, 1420, 4, 3);
            Item(14202, 1, 1420, null, 2, batch: 1);
            string code = ws.SaveOO(Pack(Head(1, 1420), Lines(14201, 6, 3, 14202, 5, 2)));
            ws.AuditOO(Pack(Sheet(Id(code))));
            // 14201 grows from 4 to 10; the price of 3 equals its cost, so avg_cost stays 3. Batch
            // item 14202 had no stock row and gets one of 5 at cost 2.
            Assert.Equal("10/3,5/2", Q("select stock_qty || '/' || avg_cost from it_stock where storage_id = 1420 order by item_id"));
            // The incoming 5 become one lot, tied to this sheet's code, with nothing yet drawn.
            Assert.Equal("5/0/1/" + code, Q("select s.real_route_qty || '/' || s.use_route_qty || '/' || i.acct_status || '/' || i.sheet_code from it_bat_stock s join it_bat_item i on i.bat_id = s.bat_id where s.storage_id = 1420"));
            Assert.Equal("1", Q("select count(*) from it_bat_flow where sheet_code = :1 and io_type = 1", code));

            // 7 of 14202 are asked for, but its only lot holds 5.
            decimal tooMuch = Id(ws.SaveOO(Pack(Head(0, 1420), Lines(14201, 1, 3, 14202, 7, 2))));
            Exception ex = Assert.ThrowsAny<Exception>(() => ws.AuditOO(Pack(Sheet(tooMuch))));
            Assert.Equal("商品[I14202]的批次库存不足", ex.Message);
            // The 1 of 14201 on the same sheet was not taken out either, so a failed audit leaves
            // all stock as it was.
            Assert.Equal("10,5", Q("select stock_qty from it_stock where storage_id = 1420 order by item_id"));
            Assert.Equal("1", ws.DeleteOO(Pack(Sheet(tooMuch))));
            // oper_status 1 marks the sheet deleted, with the test user as delete_by.
            Assert.Equal("1/7", Q("select oper_status || '/' || delete_by from it_sheet_master where master_id = :1", tooMuch));
            Assert.Equal("0/0,0/1", Logs("it_sheet_status_log", "master_id", tooMuch));

            // two lines of the batch item fit the lot one by one but not together
            decimal twice = Id(ws.SaveOO(Pack(Head(0, 1420), Lines(14202, 3, 2, 14202, 3, 2))));
            // Each line asks for 3 and the lot holds 5, but together they need 6, so the check
            // adds up every line of an item.
            ex = Assert.ThrowsAny<Exception>(() => ws.AuditOO(Pack(Sheet(twice))));
            Assert.Equal("商品[I14202]的批次库存不足", ex.Message);

            decimal id = Id(ws.SaveOO(Pack(Head(0, 1420), Lines(14202, 3, 2))));
            ws.AuditOO(Pack(Sheet(id)));
            // The saved but unaudited sheets above don't block this one: 5 - 3 = 2.
            Assert.Equal("2", Stock(1420, 14202));
            Assert.Equal("3/3", Q("select use_route_qty || '/' || use_stock_qty from it_bat_stock where storage_id = 1420"));
            // The sheet's batch detail records the 3 drawn from the lot.
            Assert.Equal("3", Q("select real_qty from it_sheet_bat_detail where master_id = :1 and bat_stock_id > 0", id));
        }

        [Fact]
        public void StyleAdjustmentSavesAndAuditsBothSheetsInOneCall()
        {
            Item(14301, 1, 1430, 8, 5);
            Item(14302, 1, 1430, 1, 5);
            // Takes head and lines in pairs: 2 out of 14301 (8 to 6) and 2 into 14302 (1 to 3),
            // saved and audited together.
            Assert.Equal("1", ws.AuditStyleOO(Pack(Head(0, 1430), Lines(14301, 2, 5), Head(1, 1430), Lines(14302, 2, 5))));
            Assert.Equal("6,3", Q("select stock_qty from it_stock where storage_id = 1430 order by item_id"));
            // Both sheets end audited (oper_status 2); ordering by the joined string puts io_type
            // 0 first.
            Assert.Equal("0/2,1/2", Q("select m.io_type || '/' || m.oper_status from it_sheet_master m join it_sheet_detail d on d.master_id = m.master_id where d.item_id in (14301, 14302) order by 1"));
        }

        [Fact]
        public void GiftExchangeSheetIsSavedAuditedOrDeleted()
        {
            Item(14401, 1, 1440, 1, 1);
            Item(14402, 1, 1440, null, 3);
            string code = ws.SavePG(Pack(Head(1, 1440), Lines(14401, 2, 1, 14402, 4, 3)));
            Assert.StartsWith("PG", code);
            decimal id = Id(code);
            ws.AuditPG(Pack(Sheet(id)));
            // 14401 gains 2 (1 to 3), and 14402, which had no stock row, gets 4.
            Assert.Equal("3,4", Q("select stock_qty from it_stock where storage_id = 1440 order by item_id"));
            Assert.Equal("2", Q("select count(*) from it_flow where master_id = :1 and sheet_type = 10061066", id));
            Assert.Equal("2/0", Q("select oper_status || '/' || acct_status from it_sheet_master where master_id = :1", id));

            decimal other = Id(ws.SavePG(Pack(Head(1, 1440), Lines(14401, 9, 1))));
            ws.DeletePG(Pack(Sheet(other)));
            // Saving and then deleting a sheet of 9 leaves stock at 3.
            Assert.Equal("3", Stock(1440, 14401));
            Assert.Equal("0/0,0/1", Logs("it_sheet_status_log", "master_id", other));
            // The audit added exactly one log row, from 0 to 2.
            Assert.Equal("0/0,0/2", Logs("it_sheet_status_log", "master_id", id));
        }

        [Fact]
        public void CostAdjustmentSetsTheAverageCostAndWritesTheDifferenceAsFlow()
        {
            Item(14501, 1, 1450, 10, 2);
            Item(14502, 1, 1450, 4, 6);
            // Each line carries the old and new cost; the PC master is built from Shape directly,
            // since it only needs a storage.
            DataTable lines = Add(Shape("IT_PRICE_DETAIL"), "ITEM_ID", 14501m, "OLD_COST_PRICE", 2m, "NEW_COST_PRICE", 2.5m);
            Add(lines, "ITEM_ID", 14502m, "OLD_COST_PRICE", 6m, "NEW_COST_PRICE", 5m);
            string code = ws.SavePC(Pack(Add(Shape("IT_PRICE_MASTER"), "STORAGE_ID", 1450m), lines));
            Assert.StartsWith("PC", code);
            decimal id = Id(code, "it_price_master");

            ws.AuditPC(Pack(Load("IT_PRICE_MASTER", "master_id", id)));
            // The new costs replace avg_cost outright: 2 becomes 2.5 and 6 becomes 5.
            Assert.Equal("2.5,5", Q("select avg_cost from it_stock where storage_id = 1450 order by item_id"));
            // The audit numbers the lines and records the stock each cost applied to.
            Assert.Equal("1/10,2/4", Q("select order_id || '/' || stock_qty from it_price_detail where master_id = :1 order by item_id", id));
            // A rise is written as io_type 1 (0.5 on 10 units), a fall as io_type 0 (1 on 4
            // units); adjust_price is the size of the change either way.
            Assert.Equal("1/0.5/10,0/1/4", Q("select io_type || '/' || adjust_price || '/' || adjust_qty from it_flow where master_id = :1 and sheet_type = 10061011 order by item_id", id));

            ws.DeletePC(Pack(Load("IT_PRICE_MASTER", "master_id", id)));
            Assert.Equal("1", Q("select oper_status from it_price_master where master_id = :1", id));
            Assert.Equal("0/0,0/2,0/1", Logs("it_price_status_log", "master_id", id));
        }

        [Fact]
        public void TransferReservesOnSaveMovesOnAuditAndReleasesOnDelete()
        {
            Item(14601, 1, 1460, 10, 2);
            Item(14602, 1, 1460, 4, 5);
            // The destination already holds 5 of 14601 at cost 4, so the audit must average costs.
            ws.Execute("insert into it_stock (flow_id, item_id, storage_id, stock_qty, route_qty, avg_cost, large_avg_cost) values (s_it_stock.nextval, 14601, 1461, 5, 5, 4, 0)", null, "", "");
            string code = ws.SaveIO(Pack(Head(0, 1460, 1461), Lines(14601, 3, 2, 14602, 4, 5)));
            Assert.StartsWith("IO", code);
            decimal id = Id(code);
            // Saving reserves stock through route_qty: 10 - 3 = 7 and 4 - 4 = 0, while stock_qty
            // stays put.
            Assert.Equal("7,0", Q("select route_qty from it_stock where storage_id = 1460 order by item_id"));

            DataTable lines = Load("IT_SHEET_DETAIL", "master_id", id);
            lines.Select("ITEM_ID = 14601")[0]["REAL_QTY"] = 5m;
            // Saving the stored head again keeps the same code.
            Assert.Equal(code, ws.SaveIO(Pack(Sheet(id), lines)));
            // The reservation is replaced rather than added: 10 - 5 = 5, not 10 - 3 - 5.
            Assert.Equal("5", Stock(1460, 14601, "route_qty"));

            ws.AuditIO(Pack(Sheet(id)));
            Assert.Equal("5,0", Q("select stock_qty from it_stock where storage_id = 1460 order by item_id"));
            // 14601 in 1461 averages (5 × 4 + 5 × 2) / 10 = 3; 14602 arrives at its cost of 5.
            // trim_scale drops trailing zeros so the cost reads 3.
            Assert.Equal("10/3,4/5", Q("select stock_qty || '/' || trim_scale(avg_cost) from it_stock where storage_id = 1461 order by item_id"));
            // Each line gives an out flow from 1460 and an in flow at 1461 that names 1460 as its
            // other storage.
            Assert.Equal("0/1460/1461,0/1460/1461,1/1461/1460,1/1461/1460", Q("select io_type || '/' || storage_id || '/' || d_storage_id from it_flow where master_id = :1 and sheet_type = 10061013 order by io_type", id));
            Assert.Equal("1", Q("select acct_status from it_sheet_master where master_id = :1", id));

            decimal other = Id(ws.SaveIO(Pack(Head(0, 1460, 1461), Lines(14601, 1, 2))));
            // 5 - 1 = 4 reserved by the second sheet; its delete gives the unit back.
            Assert.Equal("4", Stock(1460, 14601, "route_qty"));
            ws.DeleteIO(Pack(Sheet(other)));
            Assert.Equal("5", Stock(1460, 14601, "route_qty"));
            Assert.Equal("1", Q("select oper_status from it_sheet_master where master_id = :1", other));
        }

        [Fact]
        public void ThirdPartyConfirmationMovesStockBetweenStorages()
        {
            Item(14701, 1, 1470, 6, 1);
            Item(14702, 1, 1470, 6, 2);
            string code = ws.SaveOT(Pack(Head(0, 1470, 1471), Lines(14701, 1, 1, 14702, 2, 2)));
            Assert.StartsWith("OT", code);
            ws.AuditOT(Pack(Sheet(Id(code))));
            // 1470 keeps 6 - 1 = 5 and 6 - 2 = 4, and 1471 gets new rows of 1 and 2.
            Assert.Equal("1470/5,1470/4,1471/1,1471/2", Q("select storage_id || '/' || stock_qty from it_stock where item_id in (14701, 14702) order by storage_id, item_id"));

            decimal other = Id(ws.SaveOT(Pack(Head(0, 1470, 1471), Lines(14701, 5, 1))));
            ws.DeleteOT(Pack(Sheet(other)));
            // After the audit 14701 has 5; saving 5 more and deleting that sheet leaves route_qty
            // at 5.
            Assert.Equal("5", Stock(1470, 14701, "route_qty"));
            Assert.Equal("0/0,0/1", Logs("it_sheet_status_log", "master_id", other));
        }

        [Fact]
        public void ConsignmentDepositIsPickedUpAgainstItsVoucher()
        {
            Item(14801, 1, 1480, null, 1);
            Item(14802, 1, 1480, null, 3);
            string code = ws.SaveJC(Pack(Head(1, 1480, null, "IT_ITEM_STORE_MASTER"), Lines("IT_ITEM_STORE_DETAIL", 14801, 4, 1, 14802, 2, 3)));
            Assert.StartsWith("JC", code);
            decimal jc = Id(code, "it_item_store_master");
            ws.AuditJC(Pack(Load("IT_ITEM_STORE_MASTER", "master_id", jc)));
            // The deposit shows up both in it_store_stock and in it_stock.
            Assert.Equal("4,2", Q("select stock_qty from it_store_stock where storage_id = 1480 order by item_id"));
            Assert.Equal("4,2", Q("select stock_qty from it_stock where storage_id = 1480 order by item_id"));
            Assert.Equal("2", Q("select count(*) from it_flow where master_id = :1 and sheet_type = 10061071", jc));

            DataTable lines = Lines("IT_ITEM_STORE_DETAIL", 14801, 4, 1, 14802, 1, 3);
            DataTable deposit = Load("IT_ITEM_STORE_DETAIL", "master_id", jc);
            // Each pickup line points at the deposit line of the same item through PARENT_FLOW_ID,
            // and the head carries the deposit's id as VOUCHER_ID.
            foreach (DataRow r in lines.Rows) r["PARENT_FLOW_ID"] = deposit.Select("ITEM_ID = " + r["ITEM_ID"])[0]["FLOW_ID"];
            string lq = ws.SaveLQ(Pack(Head(1, 1480, null, "IT_ITEM_STORE_MASTER", jc), lines));
            Assert.StartsWith("LQ", lq);
            decimal id = Id(lq, "it_item_store_master");
            // io_type was sent as 1 but is stored as 0.
            Assert.Equal("0", Q("select io_type from it_item_store_master where master_id = :1", id));
            ws.AuditLQ(Pack(Load("IT_ITEM_STORE_MASTER", "master_id", id)));
            // 4 - 4 = 0 and 2 - 1 = 1, in both stock tables.
            Assert.Equal("0,1", Q("select stock_qty from it_store_stock where storage_id = 1480 order by item_id"));
            Assert.Equal("0,1", Q("select stock_qty from it_stock where storage_id = 1480 order by item_id"));
            // The deposit lines record what was picked up (4 and 1), and the deposit's work_status
            // becomes 1.
            Assert.Equal("4,1", Q("select order_qty from it_item_store_detail where master_id = :1 order by item_id", jc));
            Assert.Equal("1", Q("select work_status from it_item_store_master where master_id = :1", jc));

            ws.DeleteLQ(Pack(Load("IT_ITEM_STORE_MASTER", "master_id", id)));
            ws.DeleteJC(Pack(Load("IT_ITEM_STORE_MASTER", "master_id", jc)));
            // The pickup is deleted first and then its deposit; both end at oper_status 1.
            Assert.Equal("1,1", Q("select oper_status from it_item_store_master where master_id in (:1, :2)", jc, id));
            Assert.Equal("0/0,0/2,0/1", Logs("it_item_store_status_log", "master_id", jc));
        }

        /// <summary>Initialises a count of a storage and gives its id.</summary>
        private decimal Init(decimal storage, decimal range, params object[] more)
        {
            // The init row goes first and the extra tables after it: categories for range 4,
            // chosen items for range 3, none for ranges 1 and 2.
            object[] data = new object[more.Length + 1];
            data[0] = Add(Shape("IT_CHECK_INIT"), "STORAGE_ID", storage, "CHECK_RANGE", range);
            more.CopyTo(data, 1);
            string code = ws.SavePdInit(Pack(data));
            Assert.StartsWith("PD", code);
            return decimal.Parse(Q("select check_id from it_check_init where check_code = :1", code));
        }

        /// <summary>Saves a count entry: item, counted quantity, ...</summary>
        private string Count(decimal check, params decimal[] itemQty)
        {
            DataTable t = Shape("IT_CHECK_DETAIL");
            // Reads item and counted quantity in pairs; SaveCR returns the entry's code.
            for (int i = 0; i < itemQty.Length; i += 2) Add(t, "ITEM_ID", itemQty[i], "CHECK_QTY", itemQty[i + 1]);
            return ws.SaveCR(Pack(Add(Shape("IT_CHECK_MASTER"), "CHECK_ID", check), t));
        }

        private string Sums(decimal check)
        {
            // differ_qty is the counted quantity minus the stock: 14901 with 5 in stock counted as
            // 4 gives -1.
            return Q("select item_id || '/' || check_qty || '/' || differ_qty from it_check_sum where check_id = :1 order by item_id", check);
        }

        /// <summary>Marks every sum line of a count to be processed, as the profit and loss screen saves them.</summary>
        private DataTable Processed(decimal check)
        {
            DataTable sums = Load("IT_CHECK_SUM", "check_id", check);
            // Every loaded row is marked, so processing covers all of them.
            foreach (DataRow r in sums.Rows) r["IS_PROCESS"] = 1m;
            return sums;
        }

        private DataTable CountHead(decimal check)
        {
            return Load("IT_CHECK_INIT", "check_id", check);
        }

        [Fact]
        public void CountByCategoryTakesTheWholeSubtreeAndProcessingSetsStockToTheCount()
        {
            // 1901 is parent of 1902, which is parent of 1903; 1904 stands apart.
            ws.Execute("insert into bm_item_cate (cate_id, parent_cate_id) values (1901, null), (1902, 1901), (1903, 1902), (1904, null)", null, "", "");
            ws.Execute("insert into bm_storage (storage_id, org_id) values (1490, 149)", null, "", "");
            // Organisation 149 sells 14901 at 9 instead of the item's own price of 4.
            ws.Execute("insert into jt_org_price (flow_id, org_id, item_id, sale_price) values (14900, 149, 14901, 9)", null, "", "");
            Item(14901, 1901, 1490, 5, 2);
            Item(14902, 1903, 1490, 3, 4, batch: 1);
            Item(14903, 1904, 1490, 7, 1);
            Item(14904, 1902, 1490, null, 3);
            decimal check = Init(1490, 4, Add(Shape("IT_CHECK_CATE"), "CATE_ID", 1901m));
            // 14901 (category 1901) and 14902 (1903) are taken with their stock; 14903 lies
            // outside the subtree, and 14904 has no stock row. 14901 takes the organisation price
            // 9, while 14902 keeps its own price 8.
            Assert.Equal("14901/5/9,14902/3/8", Q("select item_id || '/' || stock_qty || '/' || sale_price from it_check_sum where check_id = :1 order by item_id", check));
            Assert.Equal("14901,14902", Q("select item_id from it_check_bak where check_id = :1 order by item_id", check));

            Assert.StartsWith("CR", Count(check, 14901, 4, 14902, 6, 14903, 1, 14904, 2));
            // 14903 is outside the count and is dropped; 14904 lies in the subtree and gets a line
            // with 2 - 0 = 2.
            Assert.Equal("14901/4/-1,14902/6/3,14904/2/2", Sums(check));

            // Saving the processing returns the count's own PD code.
            Assert.Equal(Q("select check_code from it_check_init where check_id = :1", check), ws.SavePDProcess(Pack(CountHead(check), Processed(check))));
            ws.InitAuditPDProcess(Pack(CountHead(check)));
            Assert.Equal("1", Q("select num1 from it_check_init where check_id = :1", check));
            Assert.Equal("1", ws.AuditPDProcess(Pack(CountHead(check))));
            // Stock becomes the counts (4, 6, 2 for the new row of 14904); 14903 keeps its 7.
            Assert.Equal("4,6,7,2", Q("select stock_qty from it_stock where storage_id = 1490 order by item_id"));
            // A loss is written as io_type 0 and a gain as io_type 1, each with its size.
            Assert.Equal("0/1,1/3,1/2", Q("select io_type || '/' || real_qty from it_flow where master_id = :1 and sheet_type = 10061009 order by item_id", check));
            Assert.Equal("2/1/2", Q("select i.oper_status || '/' || i.acct_status || '/' || m.oper_status from it_check_init i join it_check_master m on m.check_id = i.check_id where i.check_id = :1", check));
            // The backup rows are removed and two backup records remain.
            Assert.Equal("0/2", Q("select (select count(*) from it_check_bak where check_id = :1) || '/' || count(*) from it_check_bak_record where check_id = :1", check));
            // The gain of 3 on batch item 14902 becomes batch stock.
            Assert.Equal("3/3", Q("select real_stock_qty || '/' || real_route_qty from it_bat_stock where storage_id = 1490 and item_id = 14902"));
        }

        [Fact]
        public void DeletedCountEntriesNoLongerCountAndABlankedCountIsWrittenOffBySheet()
        {
            Item(15001, 1, 1500, 2, 1);
            Item(15002, 1, 1500, 3, 1);
            decimal check = Init(1500, 1);
            // Range 1 takes every item in stock, each with a count of 0 at first.
            Assert.Equal("15001/0/-2,15002/0/-3", Sums(check));
            string cr = Count(check, 15001, 2);
            Assert.Equal("15001/2/0,15002/0/-3", Sums(check));

            ws.DeleteCR(Pack(Load("IT_CHECK_MASTER", "sheet_code", cr)));
            // Deleting the entry returns its items to a count of 0.
            Assert.Equal("15001/0/-2,15002/0/-3", Sums(check));
            Assert.Equal("0/0,0/1", Logs("it_check_status_log", "master_id", Q("select master_id from it_check_master where sheet_code = :1", cr)));

            // The blank write-off is given the count head, an out sheet of 3 of 15002, and the
            // processed sums.
            Assert.Equal("1", ws.BlankPDInit(Pack(CountHead(check), Head(0, 1500), Lines(15002, 3, 1), Processed(check))));
            Assert.Equal("3", Q("select oper_status from it_check_init where check_id = :1", check));
            Assert.Equal("0/0,2/3", Logs("it_check_init_status_log", "check_id", check));
            // Only the sheet moves stock: 15002 goes from 3 to 0, while 15001 keeps 2 although its
            // sum line shows -2.
            Assert.Equal("2,0", Q("select stock_qty from it_stock where storage_id = 1500 order by item_id"));
            Assert.Equal("2/10061014", Q("select m.oper_status || '/' || m.sheet_type from it_sheet_master m join it_sheet_detail d on d.master_id = m.master_id where d.item_id = 15002"));
            Assert.Equal("1,1", Q("select is_process from it_check_sum where check_id = :1", check));
        }

        [Fact]
        public void CountOfChosenItemsTakesTheirStockAndCountOnlyRangeSumsWhatWasCounted()
        {
            Item(15101, 1, 1510, 4, 2);
            Item(15102, 1, 1510, 6, 3);
            Item(15103, 1, 1510, 1, 1);
            decimal three = Init(1510, 3, Add(Add(Shape("IT_CHECK_SUM"), "ITEM_ID", 15101m), "ITEM_ID", 15102m));
            // Only the two chosen items get sum lines, with a count of 0 and their costs.
            Assert.Equal("15101/-4/2,15102/-6/3", Q("select item_id || '/' || differ_qty || '/' || cost_price from it_check_sum where check_id = :1 order by item_id", three));
            // The backup still holds all three items of the storage.
            Assert.Equal("3", Q("select count(*) from it_check_bak where check_id = :1", three));

            Item(15201, 1, 1520, 2, 1);
            Item(15202, 1, 1520, 5, 1);
            decimal two = Init(1520, 2);
            // Range 2 starts with no sum lines and adds only what is counted.
            Assert.Equal("", Sums(two));
            Count(two, 15201, 3);
            Assert.Equal("15201/3/1", Sums(two));

            ws.DeletePDProcess(Pack(CountHead(two)));
            // Deleting the processing marks both the count and its entry as deleted.
            Assert.Equal("1/1", Q("select i.oper_status || '/' || m.oper_status from it_check_init i join it_check_master m on m.check_id = i.check_id where i.check_id = :1", two));
            Assert.Equal("0/2", Q("select (select count(*) from it_check_bak where check_id = :1) || '/' || count(*) from it_check_bak_record where check_id = :1", two));
            Assert.Equal("0/0,0/1", Logs("it_check_init_status_log", "check_id", two));
        }

        [Fact]
        public void CountMistakesAreRefusedAndLeaveNothingBehind()
        {
            // Check 1599 has no init, so the save fails and writes no entry.
            Assert.Throws<IndexOutOfRangeException>(() => Count(1599, 15901, 1));
            Assert.Equal("0", Q("select count(*) from it_check_master where check_id = 1599"));

            // The item is batched but has stock and no lots, so a loss of 3 can't be drawn from
            // any lot.
            Item(15901, 1, 1590, 4, 1, batch: 1);
            decimal check = Init(1590, 1);
            Count(check, 15901, 1);
            ws.SavePDProcess(Pack(CountHead(check), Processed(check)));
            Exception ex = Assert.ThrowsAny<Exception>(() => ws.AuditPDProcess(Pack(CountHead(check))));
            Assert.Equal("商品[I15901]的批次库存不足", ex.Message);
            Assert.Equal("4", Stock(1590, 15901));
            // The failed audit leaves stock at 4 and the count at oper_status 0.
            Assert.Equal("0", Q("select oper_status from it_check_init where check_id = :1", check));
        }

        [Fact]
        public void AnAuditedCountTakesTheSpecialPriceOfAnAuditedPromotionOfTheStoragesOrganisation()
        {
            // The activity is audited (oper_status 2), runs from yesterday to tomorrow, and covers
            // organisation 153, which owns storage 1530.
            ws.ExecuteMore(new[] { "insert into bm_storage (storage_id, org_id) values (1530, 153)",
                "insert into ct_mode_master (mode_id, mode_type, status) values (15301, 10061022, 1)",
                "insert into ct_mode_special (flow_id, mode_id, item_id, spec_price) values (15301, 15301, 15301, 4.5)",
                "insert into ct_activity_master (master_id, oper_status, begin_date, end_date) values (15301, 2, trunc(sysdate) - 1, trunc(sysdate) + 1)",
                "insert into ct_activity_detail (flow_id, master_id, mode_id) values (15301, 15301, 15301)",
                "insert into ct_activity_org (flow_id, master_id, org_id) values (15301, 15301, 153)" }, "", "");
            Item(15301, 1, 1530, 2, 3);
            Item(15302, 1, 1530, 2, 3);
            decimal check = Init(1530, 2);
            Count(check, 15301, 2, 15302, 2);
            ws.SavePDProcess(Pack(CountHead(check), Processed(check)));
            ws.InitAuditPDProcess(Pack(CountHead(check)));
            Assert.Equal("1", ws.AuditPDProcess(Pack(CountHead(check))));
            // 15301 takes the special price 4.5, and 15302 keeps its sale price of 3 × 2 = 6.
            Assert.Equal("15301/4.5,15302/6.00", Q("select item_id || '/' || promo_price from it_check_sum where check_id = :1 order by item_id", check));
        }
    }
}
