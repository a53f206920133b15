using System;
using System.Data;
using System.Linq;
using System.Web.Services.Protocols;
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>J16-J19 delivery: requests, transfers, store returns and warehouse dispatch, on the test database.</summary>
    public class DeliveryTests
    {
        private const string User = "7";
        private static readonly string Now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private static readonly string Today = DateTime.Now.ToString("yyMMdd");
        private readonly WebService ws = new WebService();

        /// <summary>A client's DataTable of a table: the table's columns, without rows.</summary>
        private DataTable Blank(string table)
        {
            DataTable dt = Query("select * from " + table + " where 1 = 0");
            dt.TableName = table;
            return dt;
        }

        private static DataRow Fill(DataTable dt, string columns, object[] values)
        {
            DataRow row = dt.NewRow();
            string[] cols = columns.Split(',');
            for (int i = 0; i < cols.Length; i++) row[cols[i]] = values[i] ?? DBNull.Value;
            dt.Rows.Add(row);
            return row;
        }

        /// <summary>A new sheet's master row, as the client fills it before saving.</summary>
        private DataTable NewSheet(string table, string columns, params object[] values)
        {
            DataTable dt = Blank(table);
            Fill(dt, "CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE," + columns, new object[] { User, Now, User, Now }.Concat(values).ToArray());
            return dt;
        }

        /// <summary>New lines of a sheet: their keys, numbers and master are the service's to fill.</summary>
        private DataTable Lines(string table, string columns, params object[][] rows)
        {
            DataTable dt = Blank(table);
            foreach (object[] values in rows) Fill(dt, columns, values);
            return dt;
        }

        /// <summary>Rows as the client holds them after loading them, the operator set.</summary>
        private DataTable Load(string table, string where, params object[] args)
        {
            DataTable dt = Query("select * from " + table + " where " + where, args);
            dt.TableName = table;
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
            return string.Join(",", Query(sql, args).Rows.Cast<DataRow>().Select(r => TWays.Utils.ToString(r[0])));
        }

        private void Exec(string sql, params object[] args)
        {
            ws.Execute(sql, args, "", "");
        }

        private static byte[] Pack(params object[] tables)
        {
            return DataAccessTests.Pack(tables);
        }

        /// <summary>The status changes logged for a sheet, "from>to" in order.</summary>
        private string Log(string table, string code)
        {
            return All("select l.start_oper_status || '>' || l.end_oper_status from " + table + "_status_log l, " + table +
                "_master m where l.master_id = m.master_id and m.sheet_code = :1 order by l.log_id", code);
        }

        /// <summary>
        /// A warehouse b+1 and stores b+2, b+3 (each organisation its own storage) of price rank 1005 (rate 0.9), and
        /// items b+11, b+12 with 100 and 50 in stock at the warehouse, at cost 5 and 8.
        /// </summary>
        private void Stores(int b)
        {
            Exec("insert into jm_acct_level (level_id, level_code) values (:1, '1005')", b);
            Exec("insert into jm_org_rank (rank_id, rank_code, rate, level_id) values (:1, '1005', 0.9, :2)", b, b);
            for (int org = b + 1; org <= b + 3; org++)
            {
                Exec("insert into gm_org (org_id, org_code, org_name, org_rank) values (:1, :2, :3, :4)", org, "O" + org, "O" + org, b);
                Exec("insert into bm_storage (storage_id, org_id, storage_code, storage_name) values (:1, :2, :3, :4)", org, org, "S" + org, "S" + org);
            }
            foreach (int[] item in new[] { new[] { b + 11, 100, 5 }, new[] { b + 12, 50, 8 } })
            {
                Exec("insert into bm_item_info (item_id, item_code, item_name, spec, in_price, large_in_price, base_price, trans_price, sale_price, vip_price, stand_price, sales_tax) " +
                    "values (:1, :2, :3, 1, :4, :5, :6, :7, :8, :9, :10, 13)", item[0], "I" + item[0], "I" + item[0], item[2], item[2], item[2], item[2] + 1, item[2] * 2, item[2] * 2, item[2] * 2);
                Put(b + 1, item[0], item[1], item[2]);
            }
        }

        private void Put(int storage, int item, int qty, int cost)
        {
            Exec("insert into it_stock (flow_id, storage_id, item_id, stock_qty, route_qty, large_stock_qty, large_route_qty, avg_cost, large_avg_cost) " +
                "values (s_it_stock.nextval, :1, :2, :3, :4, :5, :6, :7, :8)", storage, item, qty, qty, qty, qty, cost, cost);
        }

        /// <summary>"stock/route" of an item in a storage.</summary>
        private string Stock(int storage, int item)
        {
            return One("select stock_qty || '/' || route_qty from it_stock where storage_id = :1 and item_id = :2", storage, item);
        }

        private string Id(string code)
        {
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
            Assert.StartsWith("10061039" + Today, da);
            Assert.Equal("1:1611:3,2:1612:4", All("select d.order_id || ':' || d.item_id || ':' || d.real_qty from dt_announce_detail d, dt_announce_master m where d.master_id = m.master_id and m.sheet_code = :1 order by 1", da));
            Assert.Equal("2", One("select count(*) from dt_announce_org o, dt_announce_master m where o.master_id = m.master_id and m.sheet_code = :1", da));
            Assert.Equal("1", ws.AuditDA(Pack(Load("DT_ANNOUNCE_MASTER", "sheet_code = :1", da))));
            Assert.Equal("1", ws.TerminateDA(Pack(Load("DT_ANNOUNCE_MASTER", "sheet_code = :1", da))));
            Assert.Equal("4", One("select oper_status from dt_announce_master where sheet_code = :1 and audit_by = 7", da));
            Assert.Equal("0>0,0>2,2>4", Log("dt_announce", da));

            // transfer-out request DR and replenishment request DY: saved, audited, then agreed or terminated together
            string dr = ws.SaveDR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID", 1602, 1603),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1611, 2 }, new object[] { 1612, 1 })));
            string dy = ws.SaveDY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID", 1602, 1601),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1611, 5 })));
            Assert.StartsWith("10061025" + Today, dr);
            Assert.StartsWith("10061024" + Today, dy);
            Assert.Equal("1", ws.AuditDR(Pack(Load("DT_SHEET_MASTER", "sheet_code = :1", dr))));
            Assert.Equal("1", ws.AuditDY(Pack(Load("DT_SHEET_MASTER", "sheet_code = :1", dy))));
            DataTable agreed = Load("DT_SHEET_MASTER", "sheet_code = :1", dr);
            agreed.Rows[0]["OPER_STATUS"] = 5;
            Assert.Equal("1", ws.AgreeDR(Pack(agreed)));
            DataTable ended = Load("DT_SHEET_MASTER", "sheet_code = :1", dy);
            ended.Rows[0]["OPER_STATUS"] = 4;
            Assert.Equal("1", ws.TerminateDY(Pack(ended)));
            Assert.Equal("0>0,0>2,2>5", Log("dt_sheet", dr));
            Assert.Equal("0>0,0>2,2>4", Log("dt_sheet", dy));
            Assert.Equal("5,4", All("select oper_status from dt_sheet_master where sheet_code in (:1, :2) order by sheet_type desc", dr, dy));

            // a second request of each kind is deleted (marked 1), a DR terminated from the list
            string dr2 = ws.SaveDR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID", 1602), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1611, 1 })));
            string dy2 = ws.SaveDY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID", 1602), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1612, 1 })));
            string da2 = ws.SaveDA(Pack(NewSheet("DT_ANNOUNCE_MASTER", "STORAGE_ID", 1601), Lines("DT_ANNOUNCE_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1611, 1 }),
                Lines("DT_ANNOUNCE_ORG", "ORG_ID")));
            Assert.Equal("1", ws.DeleteDR(Pack(Load("DT_SHEET_MASTER", "sheet_code = :1", dr2))));
            Assert.Equal("1", ws.DeleteDY(Pack(Load("DT_SHEET_MASTER", "sheet_code = :1", dy2))));
            Assert.Equal("1", ws.DeleteDA(Pack(Load("DT_ANNOUNCE_MASTER", "sheet_code = :1", da2))));
            Assert.Equal("1,1", All("select oper_status from dt_sheet_master where sheet_code in (:1, :2)", dr2, dy2));
            Assert.Equal("0>0,0>1", Log("dt_announce", da2));
            DataTable list = Load("DT_SHEET_MASTER", "sheet_code in (:1, :2)", dr, dr2);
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
            Assert.StartsWith("10061027" + Today, dO);
            Assert.Equal(dO, One("select sheet_code from dt_generate_do_log where master_id = :1", Id(dO)));
            Assert.Equal("1", ws.AuditDO(Pack(Sheet(dO))));
            Assert.Equal("100/90", Stock(1701, 1711));
            Assert.Equal("50/46", Stock(1701, 1712));

            // transfer-in DI: store 1702 receives 10 and 3 of them
            DataTable sent = Query("select flow_id from dt_sheet_detail where master_id = :1 order by order_id", Id(dO));
            string di = ws.SaveDI(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,VOUCHER_ID,VOUCHER_CODE", 1702, 1701, 1702, Id(dO), dO),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE,PARENT_FLOW_ID", new object[] { 1711, 10, 6, sent.Rows[0][0] }, new object[] { 1712, 3, 9, sent.Rows[1][0] }),
                Lines("DT_SHEET_DC_DTL", "DC_MASTER_ID,DC_SHEET_CODE", new object[] { Id(dO), dO })));
            Assert.Equal("1", ws.AuditDI(Pack(Sheet(di))));
            Assert.Equal("10/10", Stock(1702, 1711));
            Assert.Equal("3/3", Stock(1702, 1712));
            Assert.Equal("10,3", All("select order_qty from dt_sheet_detail where master_id = :1 order by order_id", Id(dO)));
            Assert.Equal("1", One("select work_status from dt_sheet_master where sheet_code = :1", dO));
            Assert.Equal("87", One("select sheet_amt from ft_pay_org_flow where sheet_code = :1 and acct_type = 0 and org_id = 1702", di));

            // store-to-store DS: 1702 sends 4 to 1703, which has them in transit until its receipt (saved and audited at once)
            string ds = ws.SaveDS(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1702, 1703, 1702),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE", new object[] { 1711, 4, 6 })));
            Assert.Equal("1", ws.AuditDS(Pack(Sheet(ds))));
            Assert.Equal("6/6", Stock(1702, 1711));
            Assert.Equal("4", One("select real_qty from it_trans where org_id = 1703 and item_id = 1711"));
            Assert.Equal("1", ws.BatchReceiptSR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,VOUCHER_ID,VOUCHER_CODE", 1703, 1702, 1703, Id(ds), ds),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE,PARENT_FLOW_ID", new object[] { 1711, 4, 6, One("select flow_id from dt_sheet_detail where master_id = :1", Id(ds)) }))));
            Assert.Equal("4/4", Stock(1703, 1711));
            Assert.Equal("0", One("select real_qty from it_trans where org_id = 1703 and item_id = 1711"));
            Assert.Equal("2", One("select work_status from dt_sheet_master where sheet_code = :1", ds));

            // difference DD between 1702 (in) and the warehouse (out): 2 more of one item on both sides, 1 less of the other
            string dd = ws.SaveDD(Pack(NewSheet("DT_DIFF_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,D_ORG_ID", 1702, 1701, 1702, 1701),
                Lines("DT_DIFF_DETAIL", "ITEM_ID,IO_TYPE,REAL_QTY,IN_ORG_QTY,OUT_ORG_QTY,LARGE_REAL_QTY,VALID_PRICE,V_AVG_COST,LARGE_V_AVG_COST,SPEC,IN_ORG_ID",
                    new object[] { 1711, 1, 2, 2, 2, 2, 6, 6, 6, 1, 1702 }, new object[] { 1712, 0, 1, 1, 1, 1, 9, 9, 9, 1, 1701 })));
            Assert.StartsWith("10061051" + Today, dd);
            Assert.Equal("1", ws.AuditDD(Pack(Load("DT_DIFF_MASTER", "sheet_code = :1", dd))));
            Assert.Equal("8/8", Stock(1702, 1711));
            Assert.Equal("2/2", Stock(1702, 1712));
            Assert.Equal("102/92", Stock(1701, 1711));
            Assert.Equal("49/45", Stock(1701, 1712));
            Assert.Equal("0>0,0>2", Log("dt_diff", dd));
            Assert.Equal(dd + "_1:12," + dd + "_2:12", All("select sheet_code || ':' || sheet_amt from ft_pay_org_flow where sheet_code like :1 order by 1", dd + "%"));
        }

        [Fact]
        public void J18StoreReturnsTakeStockFromTheStoreIntoTheWarehousesTransit()
        {
            Stores(1800);
            Put(1802, 1811, 20, 5);
            Put(1802, 1812, 20, 8);
            // return request SY of store 1802 to the warehouse: saved, audited (line costs from the store's stock), processed into a return SR
            string sy = ws.SaveSY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1802, 1801, 1802),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,VALID_PRICE", new object[] { 1811, 3, 5 }, new object[] { 1812, 2, 8 })));
            Assert.StartsWith("10061085" + Today, sy);
            Assert.Equal("1", ws.AuditSY(Pack(Sheet(sy))));
            Assert.Equal("5,8", All("select avg_cost from dt_sheet_detail where master_id = :1 order by order_id", Id(sy)));
            DataTable request = Sheet(sy);
            request.Rows[0]["OPER_STATUS"] = 5;
            DataTable asked = Query("select flow_id, item_id, real_qty, valid_price from dt_sheet_detail where master_id = :1 order by order_id", Id(sy));
            Assert.Equal("1", ws.ProcessSY(Pack(request,
                NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID,VOUCHER_ID,VOUCHER_CODE,VOUCHER_TYPE", 1802, 1801, 1802, Id(sy), sy, 10061085),
                Lines("DT_SHEET_DETAIL", "PARENT_FLOW_ID,ITEM_ID,REAL_QTY,VALID_PRICE", asked.Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray()))));
            Assert.Equal("0>0,0>2,2>5", Log("dt_sheet", sy));
            string sr = One("select sheet_code from dt_sheet_master where voucher_id = :1", Id(sy));
            Assert.StartsWith("10061047" + Today, sr);

            // its audit: the store's stock goes down, the warehouse has the goods in transit, the request is all returned
            Assert.Equal("1", ws.AuditSR(Pack(Sheet(sr))));
            Assert.Equal("17/17", Stock(1802, 1811));
            Assert.Equal("18/18", Stock(1802, 1812));
            Assert.Equal("3,2", All("select real_qty from it_trans where org_id = 1801 order by item_id"));
            Assert.Equal("3,2", All("select order_qty from dt_sheet_detail where master_id = :1 order by order_id", Id(sy)));
            Assert.Equal("2", One("select work_status from dt_sheet_master where sheet_code = :1", sy));

            // a return saved on its own is deleted, a request is left blank (short of goods), another deleted
            string sr2 = ws.SaveSR(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1802, 1801, 1802), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1811, 1 })));
            string sy2 = ws.SaveSY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1802, 1801, 1802), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1811, 1 })));
            string sy3 = ws.SaveSY(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1802, 1801, 1802), Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY", new object[] { 1812, 1 })));
            Assert.Equal("1", ws.DeleteSR(Pack(Sheet(sr2))));
            Assert.Equal("1", ws.BlankSY(Pack(Sheet(sy2))));
            Assert.Equal("1", ws.DeleteSY(Pack(Sheet(sy3))));
            Assert.Equal("1,3,1", All("select oper_status from dt_sheet_master where sheet_code in (:1, :2, :3) order by sheet_code", sr2, sy2, sy3));
            Assert.Equal("0>0,5>3", Log("dt_sheet", sy2));
        }

        [Fact]
        public void J19TheWarehouseDispatchesPacksAndPreAllocates()
        {
            Stores(1900);
            // dispatch SD generated from two transfer-outs to store 1902: their lines summed by item at the store's rank price
            string do1 = ws.SaveDO(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1901, 1902, 1901),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,MEMO", new object[] { 1911, 5, "a" }, new object[] { 1912, 2, null })));
            string do2 = ws.SaveDO(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1901, 1902, 1901),
                Lines("DT_SHEET_DETAIL", "ITEM_ID,REAL_QTY,MEMO", new object[] { 1911, 3, "b" })));
            string sd = ws.GenerateSD(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,D_STORAGE_ID,ORG_ID", 1901, 1902, 1901),
                Lines("DT_SHEET_VOUCHER_DTL", "VOUCHER_ID,VOUCHER_CODE,VOUCHER_TYPE", new object[] { Id(do1), do1, 10061027 }, new object[] { Id(do2), do2, 10061027 })));
            Assert.StartsWith("10061048" + Today, sd);
            Assert.Equal("1911:8:6:a,b,1912:2:9:-", All("select item_id || ':' || real_qty || ':' || valid_price || ':' || coalesce(memo, '-') from dt_sheet_detail where master_id = :1 order by item_id", Id(sd)));
            Assert.Equal("2,2", All("select work_status from dt_sheet_master where sheet_code in (:1, :2)", do1, do2));
            Assert.Equal("66", One("select sheet_amt from dt_sheet_master where sheet_code = :1", sd));

            // its audit takes the goods out of the warehouse and into the store's transit
            Assert.Equal("1", ws.AuditSD(Pack(Sheet(sd))));
            Assert.Equal("92/100", Stock(1901, 1911));
            Assert.Equal("8,2", All("select real_qty from it_trans where org_id = 1902 order by item_id"));
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), One("select last_out_date from bm_item_info where item_id = 1912"));

            // packing list DC: 8 and 1 of the dispatch checked, then left blank, which takes the checked count back
            DataTable lines = Query("select flow_id, item_id, real_qty, valid_price from dt_sheet_detail where master_id = :1 order by item_id", Id(sd));
            lines.Rows[1]["REAL_QTY"] = 1;
            string dc = ws.SaveDC(Pack(NewSheet("DT_SHEET_MASTER", "STORAGE_ID,VOUCHER_ID,VOUCHER_CODE", 1901, Id(sd), sd),
                Lines("DT_SHEET_DETAIL", "PARENT_FLOW_ID,ITEM_ID,REAL_QTY,VALID_PRICE", lines.Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray())));
            Assert.StartsWith("10061052" + Today, dc);
            Assert.Equal("8,1", All("select check_qty from dt_sheet_detail where master_id = :1 order by item_id", Id(sd)));
            Assert.Equal("1", One("select check_status from dt_sheet_master where sheet_code = :1", sd));
            Assert.Equal("9/57", One("select sheet_qty || '/' || sheet_amt from dt_sheet_master where sheet_code = :1", dc));
            Assert.Equal("", ws.BlankDC(Pack(Sheet(dc))));
            Assert.Equal("0,0", All("select check_qty from dt_sheet_detail where master_id = :1 order by item_id", Id(sd)));
            Assert.Equal("0>0,0>3", Log("dt_sheet", dc));
            // pre-allocation DM: its audit makes an audited transfer-out for each store, at the line's transfer price times the store's rate
            string dm = ws.SaveDM(Pack(NewSheet("DT_PREPARE_MASTER", "STORAGE_ID,CREATE_ORG,MEMO", 1901, 1901, "dm"),
                Lines("DT_PREPARE_DETAIL", "ORG_ID,ITEM_ID,REAL_QTY,TRANS_PRICE,NUM1", new object[] { 1902, 1911, 4, 10, 1 }, new object[] { 1903, 1912, 3, 20, 1 })));
            Assert.StartsWith("10061077" + Today, dm);
            Assert.Equal("1", ws.AuditDM(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dm))));
            Assert.Equal("1902:1911:4:9.0:36.0,1903:1912:3:18.0:54.0", All("select m.d_storage_id || ':' || d.item_id || ':' || d.real_qty || ':' || d.valid_price || ':' || m.sheet_amt " +
                "from dt_sheet_master m, dt_sheet_detail d where d.master_id = m.master_id and m.oper_status = 2 and m.create_org = 1901 order by 1"));
            Assert.Equal("92/96", Stock(1901, 1911));
            Assert.Equal("0>0,0>2", Log("dt_prepare", dm));
            // the newer pre-allocation: transfer-outs generated for the chosen lines as far as the stock goes, then audited and terminated
            string dmn = ws.SaveDMNew(Pack(NewSheet("DT_PREPARE_MASTER", "STORAGE_ID,CREATE_ORG,IS_AUTO_BUILD_PUR", 1901, 1901, 0),
                Lines("DT_PREPARE_DETAIL", "ORG_ID,ITEM_ID,REAL_QTY,TRANS_PRICE", new object[] { 1902, 1911, 5, 10 }, new object[] { 1903, 1912, 60, 20 })));
            DataTable chosen = Load("DT_PREPARE_DETAIL", "master_id = (select master_id from dt_prepare_master where sheet_code = :1) order by order_id", dmn);
            foreach (DataRow row in chosen.Rows) row["NUM1"] = 1;
            Assert.Equal("1", ws.GenerateDMNew(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dmn), chosen)));
            Assert.Equal("5,47", All("select trans_qty from dt_prepare_detail where master_id = :1 order by order_id", chosen.Rows[0]["MASTER_ID"]));
            Assert.Equal("1", One("select trans_status from dt_prepare_master where sheet_code = :1", dmn));
            Assert.Equal("91,0", All("select route_qty from it_stock where storage_id = 1901 order by item_id"));
            Assert.Equal("2", One("select count(*) from dt_prepare_do_rec where sheet_code = :1", dmn));
            Assert.Equal("1", ws.AuditDMNew(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dmn))));
            Assert.Equal("1", ws.TerminateDMNew(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dmn))));
            Assert.Equal("0>0,0>2,2>4", Log("dt_prepare", dmn));

            // one of each kind deleted
            string dm2 = ws.SaveDM(Pack(NewSheet("DT_PREPARE_MASTER", "STORAGE_ID", 1901), Lines("DT_PREPARE_DETAIL", "ORG_ID,ITEM_ID,REAL_QTY", new object[] { 1902, 1911, 1 })));
            string dmn2 = ws.SaveDMNew(Pack(NewSheet("DT_PREPARE_MASTER", "STORAGE_ID", 1901)));
            Assert.Equal("1", ws.DeleteDM(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dm2))));
            Assert.Equal("1", ws.DeleteDMNew(Pack(Load("DT_PREPARE_MASTER", "sheet_code = :1", dmn2))));
            Assert.Equal("1,1", All("select oper_status from dt_prepare_master where sheet_code in (:1, :2)", dm2, dmn2));
        }
    }
}
