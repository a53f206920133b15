/*
 * Exercises the web service's POS sheet, deposit, bank-deposit, WeChat Pay refund and e-commerce
 * import methods against the test database, then checks the rows they write with plain SQL and
 * hand-worked numbers. PosFixture seeds a store whose org, storage, user, POS, supplier and card
 * all carry one id, and it builds the client DataTables that are packed into the byte arrays the
 * service methods take. The sheet tests first call Store for their own id, then post a sheet
 * naming that id, then read back stock, card and flow rows. PosTests uses the fixture's single
 * WebService instance, so seeding and calls go through one service object.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>Rows and payloads of the POS tests, on the test database; ids from 800000 on.</summary>
    internal static class PosFixture
    {
        /// <summary>
        /// One WebService serves the fixture helpers and the PosTests class alike.
        /// </summary>
        internal static readonly WebService Ws = new WebService();

        /// <summary>
        /// Statements bind :1, :2 and so on positionally from args. All three helpers pass the same
        /// two trailing empty strings unchanged.
        /// </summary>
        internal static int Sql(string sql, params object[] args) { return Ws.Execute(sql, args, "", ""); }
        internal static string Scalar(string sql, params object[] args) { return Ws.QueryScalar(sql, args, "", ""); }
        /// <summary>
        /// Only the first table of the returned DataSet is used; every query here yields one
        /// result.
        /// </summary>
        internal static DataTable Rows(string sql, params object[] args) { return Ws.Query("", sql, args, "", "").Tables[0]; }

        /// <summary>The rows as the client loaded them: a copy named for its table, unchanged.</summary>
        internal static DataTable Loaded(string table, string sql, params object[] args)
        {
            // Copy gives a table not owned by the query's DataSet, so it can be renamed and packed
            // alongside the client's other tables.
            DataTable dt = Rows(sql, args).Copy();
            dt.TableName = table;
            return dt;
        }

        /// <summary>A client table of string columns ("PRE_WAY:int" for an int one) and added rows.</summary>
        internal static DataTable Table(string name, string columns, params object[][] rows)
        {
            DataTable dt = new DataTable(name);
            // Each comma-separated entry becomes a column. Any text after a colon, not only "int",
            // makes it an int column. The rest are string columns, so numbers passed for them are
            // stored as text.
            foreach (string c in columns.Split(','))
            {
                string[] p = c.Trim().Split(':');
                dt.Columns.Add(p[0], p.Length > 1 ? typeof(int) : typeof(string));
            }
            // A row with fewer values than columns leaves the trailing columns at their default,
            // which is how callers leave the appended audit columns empty. A row with more values
            // than columns makes Add throw.
            foreach (object[] r in rows) dt.Rows.Add(r);
            return dt;
        }

        /// <summary>A store (org, storage, user and POS all numbered id) of the org type, with a supplier
        /// id, items id+1 (10 in stock at cost 5) and id+2 (a batch item, none in stock), and a VIP card id
        /// holding 100.00 stored value and 50 points.</summary>
        internal static void Store(int id, string orgType = "10011001", int brand = 1)
        {
            // Org, storage, user and POS share the id, so a sheet naming POS_ID and STORAGE_ID id
            // resolves to this store.
            Sql("insert into gm_org (org_id, org_code, org_name, org_type, brand_id, org_status) values (:1, :2, :3, :4, :5, 1)", id, "S" + id, "门店" + id, orgType, brand);
            Sql("insert into bm_storage (storage_id, org_id, storage_code, storage_name, status) values (:1, :1, :2, :3, 1)", id, "K" + id, "仓" + id);
            Sql("insert into gm_user (user_id, org_id, user_code, user_name, status) values (:1, :1, :2, :3, 1)", id, "U" + id, "收银员");
            // The POS starts at status 1; the unregistered-POS test sets it to 0 afterward.
            Sql("insert into lm_pos_info (pos_id, storage_id, status, create_date) values (:1, :1, 1, sysdate)", id);
            Sql("insert into bm_supplier (sup_id, sup_code, sale_way) values (:1, :2, 10051001)", id, "G" + id);
            // Item id+1 sells at 10 with in_price 5, is not batch-tracked, and is the only item
            // given a stock row below.
            Sql("insert into bm_item_info (item_id, item_code, item_name, sup_id, sup_rate, spec, in_price, large_in_price, sale_price, purchase_tax, sales_tax, return_type, return_rate, is_batch) values (:1, :2, '奶瓶', :3, 0.2, 1, 5, 5, 10, 13, 13, 1, 0, 0)", id + 1, "I" + (id + 1), id);
            // Item id+2 is batch-tracked with in_price 12 and no it_stock row. That is why selling
            // one leaves its stock at -1 and its line's AVG_COST at 12.
            Sql("insert into bm_item_info (item_id, item_code, item_name, sup_id, sup_rate, spec, in_price, large_in_price, sale_price, purchase_tax, sales_tax, return_type, return_rate, is_batch) values (:1, :2, '奶粉', :3, 0.2, 1, 12, 12, 20, 13, 13, 1, 0, 1)", id + 2, "I" + (id + 2), id);
            // Stock and route both start at 10, so the sale test expects 8 after selling 2, and
            // the return test expects 11 after taking one back.
            Sql("insert into it_stock (flow_id, item_id, storage_id, stock_qty, route_qty, large_stock_qty, large_route_qty, avg_cost, large_avg_cost) values (s_it_stock.nextval, :1, :2, 10, 10, 10, 10, 5, 5)", id + 1, id);
            // The stored value goes in through fn_pwdofkey with the amount key and mode 0, and
            // StoredValue reads it back with mode 1. Points start at 50, both now and in total.
            Sql("insert into vm_card_info (card_id, card_code, rank_id, now_amt, sum_amt, consum_amt, consum_count, now_point, sum_point) values (:1, :2, 1, fn_pwdofkey('100.000000', :3, 0), 0, 0, 0, 50, 50)", id, "V" + id, Constant.AmtEncryptKey);
        }

        internal static decimal Stock(int item, int storage)
        {
            // Scalar returns a string, and a missing row's null string becomes 0 through
            // Convert.ToDecimal; non-numeric text throws.
            return Convert.ToDecimal(Scalar("select stock_qty from it_stock where item_id = :1 and storage_id = :2", item, storage));
        }

        internal static string StoredValue(int card)
        {
            // Returns the balance as text with six decimals, which is how the tests compare it,
            // for example 70.000000 after a 30.00 payment.
            return Scalar("select fn_pwdofkey(now_amt, :1, 1) from vm_card_info where card_id = :2", Constant.AmtEncryptKey, card);
        }

        internal static Dictionary<string, string> Fields(DataTable dt)
        {
            // Both key and value are cast to string, so a DBNull value throws, and a repeated
            // FieldKey makes ToDictionary throw.
            return dt.Rows.Cast<DataRow>().ToDictionary(r => (string)r["FieldKey"], r => (string)r["FieldValue"]);
        }

        /// <summary>Posts a body of the content type: to the platforms' stand-in, or to the running service.</summary>
        internal static string Post(string url, string body, string contentType)
        {
            // The UTF-8 setting encodes the body and decodes the response, which the refund tests
            // rely on when comparing Chinese error texts.
            using (WebClient wc = new WebClient { Encoding = Encoding.UTF8 })
            {
                wc.Headers[HttpRequestHeader.ContentType] = contentType;
                // UploadString sends a POST and returns the response body; a failure status
                // surfaces as a WebException.
                return wc.UploadString(url, body);
            }
        }
    }

    /// <summary>POS checkout, deposits and bank deposits; WeChat Pay refund; e-commerce import.</summary>
    public class PosTests
    {
        private readonly WebService ws = PosFixture.Ws;
        /// <summary>
        /// These are the SALE_WAY codes written into every sale and pay line. The return test sends
        /// positive quantities and amounts under Return.
        /// </summary>
        private const string Sale = "10211001", Return = "10211002";

        /// <summary>
        /// Order 1 is item id+1 at 10 and order 2 is item id+2 at 20, both with SALE_CARD_ID id.
        /// Both rows are built before Take trims the list to qty.Length. So qty needs at least one
        /// entry or qty[0] throws, and a third entry is ignored.
        /// </summary>
        private static object[][] Lines(int id, string saleWay, params int[] qty)
        {
            return new[] {
                new object[] { null, null, null, 1, id, id, id + 1, saleWay, qty[0], 10, 10, id },
                new object[] { null, null, null, 2, id, id, id + 2, saleWay, qty.Length > 1 ? qty[1] : 0, 20, 20, id } }.Take(qty.Length).ToArray();
        }

        /// <summary>
        /// Audit columns follow the data columns in every table, so rows that stop before them
        /// leave them empty.
        /// </summary>
        private const string Audit = "CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,FLOW_BY,FLOW_DATE";
        /// <summary>
        /// Pay rows give their values positionally in this order, and the first value after
        /// SALE_DATE lands in CREATE_BY.
        /// </summary>
        private const string Pays = "FLOW_ID,SHEET_CODE,ENCRYPT_CODE,ORDER_ID,POS_ID,STORAGE_ID,PAY_WAY,PAY_WAY_CODE,PAY_WAY_IS_REBATE,SALE_WAY,IS_POINT,PAY_AMT,PAY_POINT,PAY_CARD_ID,PAY_CARD_RANK,PAY_CARD_TYPE,PAY_CODE,SALE_CARD_ID,SALE_CARD_RANK,SALE_POINT,SALE_AMT,SALE_DATE";

        /// <summary>A POS sheet as the POS sends it: sale lines, pay lines (stored value from card id, the rest cash), promotions and category split.</summary>
        private static byte[] PosSheet(int id, string saleWay, decimal cardPay, decimal cashPay, decimal points, int[] qty, params object[][] proms)
        {
            // The total is the sum of both pay lines and goes into each line's SALE_AMT and into
            // the split row. In the first sale test, 30 + 6 = 36 equals 2 × 10 − 4 + 20.
            decimal total = cardPay + cashPay;
            // Both rows leave ORDER_ID empty, and the service numbers them 1 and 2. Only the
            // stored-value row names PAY_CARD_ID, while both carry the card as SALE_CARD_ID and
            // the points as SALE_POINT.
            DataTable pay = PosFixture.Table("LT_POS_PAY_FLOW", Pays + "," + Audit,
                new object[] { null, null, null, null, id, id, 1004, "1004", "0", saleWay, 1, cardPay, 0, id, 1, 1, null, id, 1, points, total, null, id },
                new object[] { null, null, null, null, id, id, 1001, "1001", "0", saleWay, 1, cashPay, 0, null, null, null, null, id, 1, points, total, null, id });
            return PosSheet(id, saleWay, qty, total, pay, proms);
        }

        /// <summary>A POS sheet of the pay lines given, with its sale lines, promotions and the category split of the total.</summary>
        private static byte[] PosSheet(int id, string saleWay, int[] qty, decimal total, DataTable pay, params object[][] proms)
        {
            // Sale lines are sent without ENCRYPT_CODE or SUP_ID, so the values found after saving
            // come from the service.
            DataTable sale = PosFixture.Table("LT_POS_SALE_FLOW", "FLOW_ID,SHEET_CODE,ENCRYPT_CODE,ORDER_ID,POS_ID,STORAGE_ID,ITEM_ID,SALE_WAY,REAL_QTY,ORGI_PRICE,VALID_PRICE,SALE_CARD_ID," + Audit, Lines(id, saleWay, qty));
            // PRE_WAY is the only int column here. A call without proms still sends an empty
            // promotion table.
            DataTable prom = PosFixture.Table("LT_POS_PROM_FLOW", "FLOW_ID,SHEET_CODE,ORDER_ID,ITEM_ID,VALID_PRICE,REAL_QTY,PRE_WAY:int,PRE_AMT,PROM_TYPE," + Audit + ",NUM2,NUM3,MEMO", proms);
            // A single split row puts the whole total on order 1's item.
            DataTable split = PosFixture.Table("LT_POS_SPLIT_FLOW", "FLOW_ID,SHEET_CODE,ORDER_ID,ITEM_ID,SPLIT_AMT," + Audit,
                new object[] { null, null, 1, id + 1, total });
            // The package holds the tables in the order sale, pay, promotion, split.
            return DataAccessTests.Pack(sale, pay, prom, split);
        }

        [Fact]
        public void ASaleWritesItsFlowsTakesTheStockAndPaysByStoredValue()
        {
            const int id = 800000;
            PosFixture.Store(id);
            // item 1: 2 x 10 less a 4.00 promotion, item 2: 1 x 20; 30.00 from the card, 6.00 cash
            string[] answer = ws.SavePosPay(PosSheet(id, Sale, 30, 6, 36, new[] { 2, 1 }, new object[] { null, null, 1, id + 1, 10, 2, 2, 4, "10061040" })).Split('|');

            string sheet = answer[0];
            // The answer is the sheet number and an encrypt code joined by a bar. The number
            // starts with the POS id and today's yyMMdd. The code is Password's encrypt value of
            // that number.
            Assert.StartsWith(id + DateTime.Now.ToString("yyMMdd"), sheet);
            Assert.Equal(new Password().GetEncryptValue(sheet), answer[1]);
            DataTable lines = PosFixture.Rows("select item_id, num1, sup_id, other1, encrypt_code, avg_cost from lt_pos_sale_flow where sheet_code = :1 order by order_id", sheet);
            Assert.Equal(2, lines.Rows.Count);
            Assert.Equal(8m, Convert.ToDecimal(lines.Rows[0]["NUM1"]));     // 10 less 4.00 over 2
            Assert.Equal(20m, Convert.ToDecimal(lines.Rows[1]["NUM1"]));
            Assert.Equal(id.ToString(), lines.Rows[0]["OTHER1"]);
            // The second sale line carries the same encrypt code that the answer returned.
            Assert.Equal(answer[1], lines.Rows[1]["ENCRYPT_CODE"]);
            // Item id+2 had no stock row to average, so its cost comes out as its in_price 12.
            Assert.Equal(12m, Convert.ToDecimal(lines.Rows[1]["AVG_COST"]));
            DataTable pays = PosFixture.Rows("select order_id, num4 from lt_pos_pay_flow where sheet_code = :1 order by order_id", sheet);
            Assert.Equal(new[] { "1", "2" }, pays.Rows.Cast<DataRow>().Select(r => r["ORDER_ID"].ToString()));
            // NUM4 of the first pay line holds the 36.00 sheet total.
            Assert.Equal(36m, Convert.ToDecimal(pays.Rows[0]["NUM4"]));
            Assert.Equal("1", PosFixture.Scalar("select count(*) from lt_pos_prom_flow where sheet_code = :1", sheet));
            Assert.Equal("1", PosFixture.Scalar("select count(*) from lt_pos_split_flow where sheet_code = :1", sheet));

            // 10 in stock less 2 sold leaves 8. The batch item starts with no stock row and ends
            // at -1.
            Assert.Equal(8m, PosFixture.Stock(id + 1, id));
            Assert.Equal(-1m, PosFixture.Stock(id + 2, id));
            // One stock-out it_flow row is written per sale line, under sheet type 10061028.
            Assert.Equal("2", PosFixture.Scalar("select count(*) from it_flow where sheet_code = :1 and sheet_type = 10061028 and io_type = 0", sheet));
            // Only the batch item's line gets a batch processing record.
            Assert.Equal("1", PosFixture.Scalar("select count(*) from lt_pos_bat_proc_rec r join lt_pos_sale_flow s on s.flow_id = r.sale_flow_id where s.sheet_code = :1", sheet));

            // The card's 100.00 less the 30.00 stored-value payment leaves 70.00.
            Assert.Equal("70.000000", PosFixture.StoredValue(id));
            DataTable card = PosFixture.Rows("select consum_amt, consum_count, now_point, sum_point, last_pay_org from vm_card_info where card_id = :1", id);
            // Consumption is 30 over one purchase. Points are 50 + 36 = 86, both now and in total,
            // and the store is recorded as the last paying org.
            Assert.Equal(new[] { 30m, 1m, 86m, 86m, id }, card.Rows[0].ItemArray.Select(Convert.ToDecimal));
            Assert.Equal("30", PosFixture.Scalar("select curr_amt from vt_saving_flow where sheet_code = :1 and oper_type = 4 and io_type = 0", sheet));
            Assert.Equal("36", PosFixture.Scalar("select curr_point from vt_point_flow where sheet_code = :1 and oper_type = 1 and io_type = 1", sheet));
            // The default org type queues nothing for SAP; the return test's store of type
            // 10011004 gets one row.
            Assert.Equal("0", PosFixture.Scalar("select count(*) from lt_pos_sync_sap where sheet_code = :1", sheet));
        }

        [Fact]
        public void APromotionThatGivesCouponsIssuesOneGiftCodeForEachOfItsQuantity()
        {
            const int id = 800600;
            PosFixture.Store(id);
            // Gift category id+9 is worth 5 for 30 days, and its one limit row of 50 is what each
            // issued code's limit joins to.
            PosFixture.Sql("insert into lm_gift_cate (gift_id, gift_type, gift_amt, valid_day) values (:1, 1, 5, 30)", id + 9);
            PosFixture.Sql("insert into lm_gift_type_limit (gift_id, limit_type, limit_value) values (:1, 1, 50)", id + 9);
            // Positionally, this is order 1, item id+9, price 0, quantity 2, PRE_WAY 4 and amount
            // 0, then six empty audit values, then NUM2 id and MEMO. The quantity 2 yields the two
            // codes.
            object[] gift = { null, null, 1, id + 9, 0, 2, 4, 0, "10061040", null, null, null, null, null, null, id, null, "满赠" };
            // Nothing is paid from stored value; 10 in cash covers the one line of item id+1.
            string sheet = ws.SavePosPay(PosSheet(id, Sale, 0, 10, 0, new[] { 1 }, gift)).Split('|')[0];

            DataTable coupons = PosFixture.Rows("select g.gift_code, g.gift_amt, g.send_org, g.use_desc, l.limit_value from lm_gift_info g join lm_gift_limit l on l.gift_id = g.gift_id where g.sale_sheet_code = :1", sheet);
            Assert.Equal(2, coupons.Rows.Count);
            Assert.All(coupons.Select(), r => Assert.Matches(@"^G\d{11}$", (string)r["GIFT_CODE"]));
            Assert.NotEqual(coupons.Rows[0]["GIFT_CODE"], coupons.Rows[1]["GIFT_CODE"]);
            // Skipping the code, the first coupon carries the category's 5, the NUM2 value as
            // send_org, the MEMO text as use_desc, and the limit 50.
            Assert.Equal("5 800600 满赠 50", string.Join(" ", coupons.Rows[0].ItemArray.Skip(1)));
        }

        [Fact]
        public void AReturnPutsTheStockAndStoredValueBackTakesThePointsAndAFranchiseStoreQueuesItForSap()
        {
            const int id = 800100;
            // Org type 10011004 is the type the last assertion expects to be queued for SAP.
            PosFixture.Store(id, "10011004");
            // One item id+1 comes back, and 8.00 goes back to the card with 8 points.
            string sheet = ws.SavePosPay(PosSheet(id, Return, 8, 0, 8, new[] { 1 })).Split('|')[0];

            // 10 + 1 = 11 in stock, with one stock-in it_flow row under type 10061029.
            Assert.Equal(11m, PosFixture.Stock(id + 1, id));
            Assert.Equal("1", PosFixture.Scalar("select count(*) from it_flow where sheet_code = :1 and sheet_type = 10061029 and io_type = 1", sheet));
            // 100 + 8 = 108.00 goes back on the card, and points fall from 50 − 8 to 42.
            Assert.Equal("108.000000", PosFixture.StoredValue(id));
            Assert.Equal("42", PosFixture.Scalar("select now_point from vm_card_info where card_id = :1", id));
            Assert.Equal("1", PosFixture.Scalar("select count(*) from vt_saving_flow where sheet_code = :1 and oper_type = 5 and io_type = 1", sheet));
            Assert.Equal("1", PosFixture.Scalar("select count(*) from lt_pos_sync_sap where sheet_code = :1", sheet));
        }

        [Fact]
        public void ACouponPaymentKeepsItsTextsAsSentAndAUnionPayMovesItsOnlinePaymentToTheBackup()
        {
            const int id = 800700;
            PosFixture.Store(id);
            // This is a pending online payment of 6 under trade number U800700 and pay way 8009;
            // the sheet's 8009 line names it as PAY_CODE.
            PosFixture.Sql("insert into lt_online_pay_rec (org_id, pos_id, out_trade_no, pay_way, curr_amt, pay_code, pay_status, create_by) values (:1, :1, 'U800700', 8009, 6, 'c1', 1, :1)", id);
            // The columns run Pays, then NUM1–NUM3, OTHER1–OTHER3, OTHER5, OTHER6 and the audit
            // columns. The 8009 line pays 6 and the 9003 line pays 4, making the 10 of the single
            // sale line.
            DataTable pay = PosFixture.Table("LT_POS_PAY_FLOW", Pays + ",NUM1,NUM2,NUM3,OTHER1,OTHER2,OTHER3,OTHER5,OTHER6," + Audit,
                new object[] { null, null, null, null, id, id, 8009, "8009", "0", Sale, 0, 6, 0, null, null, null, "U800700", id, 1, 0, 10, null, 1, null, null, "0|no answer", "T1|O1", "resp", "Wxpay", "Nhpay", id },
                new object[] { null, null, null, null, id, id, 9003, "9003", "0", Sale, 0, 4, 0, null, null, null, "C800700", id, 1, 0, 10, null, 1, 2, 3, null, "Tom's gift", "x", null, null, id });
            string sheet = ws.SavePosPay(PosSheet(id, Sale, new[] { 1 }, 10, pay)).Split('|')[0];

            // The UMS flow row is found by trade number and sheet. Its expected text joins the two
            // bar-separated parts of the 8009 line's OTHER1 with the amount 6.
            Assert.Equal("0 no answer 6", PosFixture.Scalar("select concat_ws(' ', dev_info, order_id, curr_amt) from lt_umspay_flow where out_trade_no = 'U800700' and sheet_code = :1", sheet));
            // The online payment row leaves lt_online_pay_rec, and one copy appears in the backup
            // table.
            Assert.Equal("0 1", PosFixture.Scalar("select (select count(*) from lt_online_pay_rec where out_trade_no = 'U800700') || ' ' || (select count(*) from lt_online_pay_rec_bak where out_trade_no = 'U800700')"));
            // Both coupon use tables take the 9003 line's PAY_CODE as other1 and its OTHER2,
            // single quote included, as other2. The VIP table also records the sale card id.
            Assert.Equal("C800700 Tom's gift|800700 C800700 Tom's gift", PosFixture.Scalar("select (select concat_ws(' ', other1, other2) from cr_gcoupon_total_use where sheet_code = :1) || '|' || (select concat_ws(' ', card_id, other1, other2) from cr_gcoupon_vip_use where sheet_code = :1)", sheet, sheet));
        }

        [Fact]
        public void AnOfflineSheetIsSavedOnceAndItsResendingIsAnsweredNine()
        {
            const int id = 800200;
            PosFixture.Store(id);
            string offline = "OFF" + id;
            // The lambda builds fresh tables on each call, so the resend is an identical but
            // separate package. The promotion and split tables go empty.
            Func<byte[]> sheet = () => DataAccessTests.Pack(
                PosFixture.Table("LT_POS_OFFLINE_SALE_FLOW", "FLOW_ID,SHEET_CODE,ENCRYPT_CODE,OFFLINE_CODE,ORDER_ID,POS_ID,STORAGE_ID,ITEM_ID,SALE_WAY,REAL_QTY,VALID_PRICE,FLOW_DATE",
                    new object[] { null, null, "POSCODE", offline, 1, id, id, id + 1, Sale, 1, 10 }),
                PosFixture.Table("LT_POS_OFFLINE_PAY_FLOW", "FLOW_ID,SHEET_CODE,ENCRYPT_CODE,OFFLINE_CODE,ORDER_ID,POS_ID,STORAGE_ID,PAY_WAY,SALE_WAY,PAY_AMT,CREATE_BY,FLOW_BY,FLOW_DATE",
                    new object[] { null, null, null, offline, null, id, id, 1001, Sale, 10, id, id }),
                PosFixture.Table("LT_POS_OFFLINE_PROM_FLOW", "FLOW_ID,SHEET_CODE,OFFLINE_CODE,ORDER_ID,FLOW_DATE"),
                PosFixture.Table("LT_POS_OFFLINE_SPLIT_FLOW", "FLOW_ID,SHEET_CODE,OFFLINE_CODE,ORDER_ID,FLOW_DATE"));

            // The first save answers 1. The same OFFLINE_CODE sent again answers 9 and adds no
            // line, as the single row below shows.
            Assert.Equal("1", ws.SaveOfflinePosPay(sheet()));
            Assert.Equal("9", ws.SaveOfflinePosPay(sheet()));

            // The sheet number given to the offline code is read from its processing record.
            string code = PosFixture.Scalar("select sheet_code from lt_pos_offline_proc_rec where offline_code = :1", offline);
            DataTable line = PosFixture.Rows("select sup_id, encrypt_code from lt_pos_offline_sale_flow where offline_code = :1", offline);
            Assert.Single(line.Rows);
            Assert.Equal(id.ToString(), line.Rows[0]["SUP_ID"].ToString());
            // The sale line keeps the encrypt code the POS sent. The pay line was sent without one
            // and gets Password's value of the assigned sheet number.
            Assert.Equal("POSCODE", line.Rows[0]["ENCRYPT_CODE"]);
            Assert.Equal(new Password().GetEncryptValue(code), PosFixture.Scalar("select encrypt_code from lt_pos_offline_pay_flow where offline_code = :1", offline));
        }

        [Fact]
        public void ADepositTakenIsPaidBackUnderTheSheetThatReturnsIt()
        {
            const int id = 800300;
            PosFixture.Store(id);
            // Both calls share these column lists. Rows stop at CREATE_BY, leaving the dates to
            // the service.
            const string pays = "FLOW_ID,SHEET_CODE,ORDER_ID,POS_ID,STORAGE_ID,PAY_WAY,SALE_WAY,IS_POINT,PAY_AMT,CREATE_BY,CREATE_DATE,UPDATE_DATE,FLOW_DATE";
            const string deposits = "FLOW_ID,SHEET_CODE,POS_ID,STORAGE_ID,CUST_NAME,CUST_PHONE,DEPOSIT_AMT,CREATE_BY,CREATE_DATE,UPDATE_DATE,FLOW_DATE";
            // One cash payment of 300 covers two deposits of 200 and 100.
            string taken = ws.SaveDepositIn(DataAccessTests.Pack(
                PosFixture.Table("LT_POS_PAY_FLOW", pays, new object[] { null, null, 1, id, id, 1001, Sale, 0, 300, id }),
                PosFixture.Table("LT_POS_DEPOSIT_FLOW", deposits, new object[] { null, null, id, id, "王女士", "13800000000", 200, id }, new object[] { null, null, id, id, "王女士", "13800000000", 100, id })));
            // Both deposits get a create date but no pay_sheet_code until they are paid back.
            Assert.Equal("2", PosFixture.Scalar("select count(*) from lt_pos_deposit_flow where sheet_code = :1 and create_date is not null and pay_sheet_code is null", taken));
            Assert.Equal("300", PosFixture.Scalar("select pay_amt from lt_pos_pay_flow where sheet_code = :1", taken));

            // The taken rows, as now stored with their flow ids, go in as the third table so the
            // paying-back call can mark them.
            DataTable paidBack = PosFixture.Loaded("LT_POS_DEPOSIT_FLOW", "select flow_id, pay_sheet_code, pay_date, update_date from lt_pos_deposit_flow where sheet_code = :1", taken);
            // The return sheet carries a −300 payment under Return and one −300 deposit row,
            // matching the 200 + 100 taken.
            string returned = ws.SaveDepositOut(DataAccessTests.Pack(
                PosFixture.Table("LT_POS_PAY_FLOW", pays, new object[] { null, null, 1, id, id, 1001, Return, 0, -300, id }),
                PosFixture.Table("LT_POS_DEPOSIT_FLOW", deposits, new object[] { null, null, id, id, "王女士", "13800000000", -300, id }),
                paidBack));
            Assert.NotEqual(taken, returned);
            // Both taken rows now name the new sheet number and have a pay date.
            Assert.Equal("2", PosFixture.Scalar("select count(*) from lt_pos_deposit_flow where sheet_code = :1 and pay_sheet_code = :2 and pay_date is not null", taken, returned));
            Assert.Equal("-300", PosFixture.Scalar("select sum(deposit_amt) from lt_pos_deposit_flow where sheet_code = :1", returned));
        }

        [Fact]
        public void APosNotRegisteredGetsNoSheetNumberAndNothingIsWritten()
        {
            const int id = 800400;
            PosFixture.Store(id);
            // Status 0 on the POS row is the only difference from a working store.
            PosFixture.Sql("update lm_pos_info set status = 0 where pos_id = :1", id);
            // The call must throw with the sheet-number failure text, and no deposit row for this
            // POS may exist afterwards.
            Exception ex = Assert.ThrowsAny<Exception>(() => ws.SaveDepositIn(DataAccessTests.Pack(
                PosFixture.Table("LT_POS_PAY_FLOW", "FLOW_ID,SHEET_CODE,ORDER_ID,POS_ID,STORAGE_ID,PAY_WAY,SALE_WAY,IS_POINT,PAY_AMT,CREATE_BY,CREATE_DATE,UPDATE_DATE,FLOW_DATE",
                    new object[] { null, null, 1, id, id, 1001, Sale, 0, 50, id }),
                PosFixture.Table("LT_POS_DEPOSIT_FLOW", "FLOW_ID,SHEET_CODE,POS_ID,DEPOSIT_AMT,CREATE_BY,CREATE_DATE,UPDATE_DATE,FLOW_DATE", new object[] { null, null, id, 50, id }))));
            Assert.Contains("生成单号失败", ex.Message);
            Assert.Equal("0", PosFixture.Scalar("select count(*) from lt_pos_deposit_flow where pos_id = :1", id));
        }

        private static DataTable OdMaster(int id)
        {
            // Only the newest master of the target is loaded, by master_id descending, because
            // audit, return and delete each take that row.
            return PosFixture.Loaded("LT_DEPOSIT_ORG_MASTER", "select master_id, sheet_code, sheet_type, target_id, oper_status, create_by, update_by, update_date, audit_by, audit_date from lt_deposit_org_master where target_id = :1 order by master_id desc limit 1", id);
        }

        private static string SaveOd(int id, params string[] days)
        {
            // The target is id and REAL_AMT is 1000, with a fixed creator and time. Master id,
            // sheet code, type and status are left for the service to fill.
            DataTable master = PosFixture.Table("LT_DEPOSIT_ORG_MASTER", "MASTER_ID,SHEET_CODE,SHEET_TYPE,TARGET_ID,OPER_STATUS,REAL_AMT,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE",
                new object[] { null, null, null, id, null, 1000, id, "2024-05-02 09:00:00", id, "2024-05-02 09:00:00" });
            // There is one detail of 500 per day given, without master, order id or creator, so
            // two days add up to the master's 1000.
            DataTable detail = PosFixture.Table("LT_DEPOSIT_ORG_DETAIL", "FLOW_ID,MASTER_ID,ORDER_ID,OPER_DATE,REAL_AMT,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE",
                days.Select(d => new object[] { null, null, null, d, 500 }).ToArray());
            return PosFixture.Ws.SaveOD(DataAccessTests.Pack(master, detail));
        }

        [Fact]
        public void ABankDepositIsSavedAuditedIntoTheDailyFlowReturnedAndDeleted()
        {
            const int id = 800500;
            string code = SaveOd(id, "2024-05-01", "2024-05-02");
            // The code starts with sheet type 10061076 and today's yyMMdd.
            Assert.StartsWith("10061076" + DateTime.Now.ToString("yyMMdd"), code);
            string master = PosFixture.Scalar("select master_id from lt_deposit_org_master where sheet_code = :1 and oper_status = 0", code);
            // Details are numbered 1 and 2 and take the master's creator.
            Assert.Equal("1,2", PosFixture.Scalar("select string_agg(order_id::text, ',' order by order_id) from lt_deposit_org_detail where master_id = :1 and create_by = :2", master, id));

            // Auditing sets oper_status 2 with the auditor. It writes one daily flow row per day,
            // naming this master as both sheet and last master.
            Assert.Equal("1", ws.AuditOD(DataAccessTests.Pack(OdMaster(id))));
            Assert.Equal("2", PosFixture.Scalar("select oper_status from lt_deposit_org_master where master_id = :1 and audit_by = :2", master, id));
            Assert.Equal("2", PosFixture.Scalar("select count(*) from lt_deposit_org_flow where target_id = :1 and sheet_master_id = :2 and last_master_id = :2", id, master));

            // a second deposit over 2 May updates that day's flow and adds 3 May
            string second = SaveOd(id, "2024-05-02", "2024-05-03");
            // The second audit's answer goes unchecked.
            ws.AuditOD(DataAccessTests.Pack(OdMaster(id)));
            string master2 = PosFixture.Scalar("select master_id from lt_deposit_org_master where sheet_code = :1", second);
            // Two days plus one new day give 3 flow rows, and the shared day now names the second
            // master as its last.
            Assert.Equal("3", PosFixture.Scalar("select count(*) from lt_deposit_org_flow where target_id = :1", id));
            Assert.Equal(master2, PosFixture.Scalar("select last_master_id from lt_deposit_org_flow where target_id = :1 and oper_date = '2024-05-02'", id));

            // Returning the second master reopens it at status 0 without an auditor, leaving one
            // of the three flow rows.
            Assert.Equal("1", ws.ReturnOD(DataAccessTests.Pack(OdMaster(id))));
            Assert.Equal("0", PosFixture.Scalar("select oper_status from lt_deposit_org_master where master_id = :1 and audit_by is null", master2));
            Assert.Equal("1", PosFixture.Scalar("select count(*) from lt_deposit_org_flow where target_id = :1", id));
            Assert.Equal("1", ws.DeleteOD(DataAccessTests.Pack(OdMaster(id))));
            // In log_id order, the second master's log reads save 0>0, audit 0>2, return 2>0 and
            // delete 0>1.
            Assert.Equal("0>0 0>2 2>0 0>1", PosFixture.Scalar("select string_agg(start_oper_status || '>' || end_oper_status, ' ' order by log_id) from lt_deposit_org_status_log where master_id = :1", master2));
        }

        // WeChat Pay refund

        private static string PaidOrder(string outTradeNo, int totalFee)
        {
            // Account 1 supplies the merchant id, key and refund URL.
            DataTable acct = PosFixture.Rows("select partner, auth_key, ret_service from gm_pay_account where acct_id = 1");
            // The refund path of the account's URL is swapped for /test/orders on the same host,
            // where the form below registers a paid order.
            string stand_in = ((string)acct.Rows[0]["RET_SERVICE"]).Replace("/secapi/pay/refund", "/test/orders");
            // The form carries merchant id, key, trade number and fee. The returned body is what
            // the refund test compares with TRANSACTION_ID.
            return PosFixture.Post(stand_in, "mch_id=" + acct.Rows[0]["PARTNER"] + "&key=" + acct.Rows[0]["AUTH_KEY"] + "&out_trade_no=" + outTradeNo + "&total_fee=" + totalFee, "application/x-www-form-urlencoded");
        }

        [Fact]
        public void AWeChatPaymentIsRefundedInPartsUpToItsAmount()
        {
            string transaction = PaidOrder("WX800600", 1000);
            // The arguments are trade number, refund number, total, refund amount and 1001, which
            // resolves to account 1, as ACCT_ID shows.
            var first = PosFixture.Fields(ws.CreateWeixinRefund("WX800600", "R800600-1", "1000", "600", "1001"));
            Assert.Equal("SUCCESS", first["RESULT_CODE"]);
            Assert.Equal(transaction, first["TRANSACTION_ID"]);
            Assert.Equal("1", first["ACCT_ID"]);

            // 600 already refunded plus 500 exceeds the 1000 paid, so the request fails with
            // INVALID_REQUEST.
            var tooMuch = PosFixture.Fields(ws.CreateWeixinRefund("WX800600", "R800600-2", "1000", "500", "1001"));
            Assert.Equal("FAIL", tooMuch["RESULT_CODE"]);
            Assert.Equal("INVALID_REQUEST", tooMuch["ERR_CODE"]);
            Assert.Equal("退款金额大于支付金额", tooMuch["ERR_CODE_DES"]);
            // The same refund number with 400 brings the total to exactly 1000 and succeeds.
            Assert.Equal("SUCCESS", PosFixture.Fields(ws.CreateWeixinRefund("WX800600", "R800600-2", "1000", "400", "1001"))["RESULT_CODE"]);

            var unknown = PosFixture.Fields(ws.CreateWeixinRefund("WX800601", "R800601-1", "1000", "400", "1001"));
            Assert.Equal("ORDERNOTEXIST", unknown["ERR_CODE"]);
        }

        [Fact]
        public void ARefundOfAStoreWithoutAnAccountOrWithAWrongKeyFails()
        {
            // Org 800700 has no pay account, so the answer is exactly these three fields, with
            // ERROR_ keys rather than ERR_.
            var none = PosFixture.Fields(ws.CreateWeixinRefund("WX800700", "R800700-1", "100", "100", "800700"));
            Assert.Equal(new Dictionary<string, string> { { "ERROR_CODE", "-1" }, { "ERROR_DES", "账号配置错误" }, { "RESULT_CODE", "FAIL" } }, none);

            PaidOrder("WX800701", 100);
            // This copies account 1 under id 800701, differing only in auth_key. The order itself
            // was registered with account 1's key.
            PosFixture.Sql("insert into gm_pay_account (acct_id, acct_code, acct_type, partner, seller_email, auth_key, ret_service, status) select 800701, 'WX800701', 2, partner, seller_email, 'not the merchant key', ret_service, 1 from gm_pay_account where acct_id = 1");
            PosFixture.Sql("insert into gr_org_pay_acct (org_id, acct_id, acct_type, is_check) values (800701, 800701, 2, 1)");
            // The order exists, so the failure comes from signing with the copied account's key.
            var wrongKey = PosFixture.Fields(ws.CreateWeixinRefund("WX800701", "R800701-1", "100", "100", "800701"));
            Assert.Equal("FAIL", wrongKey["RESULT_CODE"]);
            Assert.Equal("签名错误", wrongKey["ERR_CODE_DES"]);
        }

        // e-commerce import

        private static DataTable EcMasters(string table, params string[] orders)
        {
            // There is one master per order: order number in OTHER1, org 800800, amount 30, and a
            // fixed UPDATE_DATE that imported lines take as their create date.
            return PosFixture.Table(table, "MASTER_ID,OTHER1,ORG_ID,SHEET_AMT,UPDATE_BY,UPDATE_DATE", orders.Select(o => new object[] { null, o, 800800, 30, 800800, "2024-05-01 10:00:00" }).ToArray());
        }

        private static DataTable EcDetails(string table, params string[] orders)
        {
            // There is one line per entry, tied to its master only through OTHER1. Master id,
            // order id and the create and update columns are left empty.
            return PosFixture.Table(table, "FLOW_ID,MASTER_ID,ORDER_ID,OTHER1,ITEM_CODE,REAL_QTY,REAL_PRICE,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE", orders.Select(o => new object[] { null, null, null, o, "I" + o, 1, 15 }).ToArray());
        }

        [Fact]
        public void EcSalesAndReturnsAreImportedWithTheirLinesNumberedPerOrder()
        {
            // The lines come in order A, B, A; the two A lines are numbered 1 and 2 in sending
            // order, and B's line is numbered 1.
            Assert.Equal("1", ws.ImportECSales(DataAccessTests.Pack(EcMasters("ET_SALES_MASTER", "EC800800A", "EC800800B"), EcDetails("ET_SALES_DETAIL", "EC800800A", "EC800800B", "EC800800A"))));
            DataTable lines = PosFixture.Rows("select m.other1, d.order_id, d.create_by, d.create_date from et_sales_detail d join et_sales_master m on m.master_id = d.master_id where m.other1 like 'EC800800%' order by m.other1, d.order_id");
            Assert.Equal(new[] { "EC800800A1", "EC800800A2", "EC800800B1" }, lines.Rows.Cast<DataRow>().Select(r => r["OTHER1"] + r["ORDER_ID"].ToString()));
            // Row 2 is B's line, and its create date is the master's UPDATE_DATE.
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), lines.Rows[2]["CREATE_DATE"]);

            Assert.Equal("1", ws.ImportECRet(DataAccessTests.Pack(EcMasters("ET_AFTER_SALES_MASTER", "EC800801"), EcDetails("ET_AFTER_SALES_DETAIL", "EC800801"))));
            Assert.Equal("1", PosFixture.Scalar("select count(*) from et_after_sales_detail d join et_after_sales_master m on m.master_id = d.master_id where m.other1 = 'EC800801' and d.order_id = 1"));
        }

        [Fact]
        public void AnEcLineOfNoOrderFailsTheWholeImport()
        {
            // EC800811 has no master in the package, so the import throws, and even EC800810,
            // which had one, is not saved.
            Assert.ThrowsAny<Exception>(() => ws.ImportECSales(DataAccessTests.Pack(EcMasters("ET_SALES_MASTER", "EC800810"), EcDetails("ET_SALES_DETAIL", "EC800810", "EC800811"))));
            Assert.Equal("0", PosFixture.Scalar("select count(*) from et_sales_master where other1 = 'EC800810'"));
        }

        [Fact]
        public void AnEcPackageImportedAgainReplacesTheOneBefore()
        {
            // Builds one master keyed by PKG_BN and one detail of quantity 1 per item code.
            Func<string, string[], byte[]> package = (bn, items) => DataAccessTests.Pack(
                PosFixture.Table("ET_PRODUCT_MASTER", "MASTER_ID,PKG_BN,PKG_NAME,OTHER1,UPDATE_BY,UPDATE_DATE", new object[] { null, bn, "礼包", bn, 800820, "2024-05-01 10:00:00" }),
                PosFixture.Table("ET_PRODUCT_DETAIL", "FLOW_ID,MASTER_ID,ORDER_ID,OTHER1,ITEM_CODE,QTY,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE", items.Select(i => new object[] { null, null, null, bn, i, 1 }).ToArray()));
            Assert.Equal("1", ws.ImportECPkg(package("PKG800820", new[] { "A", "B" })));
            // Importing the same PKG_BN again leaves one master, with only its own detail C; A and
            // B are gone.
            Assert.Equal("1", ws.ImportECPkg(package("PKG800820", new[] { "C" })));
            Assert.Equal("1", PosFixture.Scalar("select count(*) from et_product_master where pkg_bn = 'PKG800820'"));
            Assert.Equal("C", PosFixture.Scalar("select string_agg(item_code, ',') from et_product_detail d join et_product_master m on m.master_id = d.master_id where m.pkg_bn = 'PKG800820'"));
        }
    }
}
