/*
 * Integration tests that drive a running service over HTTP and check what it leaves in the
 * database, in queue folders and in the platform's test endpoints. The helpers in Mt seed a store
 * and its items, give the platform its copies of orders, refunds and stock, call the service's
 * api/ routes or its push route, and read rows back as strings joined by | and ;. Platform state
 * has to be given before the service is asked to pull it. Asynchronous routes are checked by
 * polling with Until. Tests pick separate store and order ids so that their rows do not clash.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>The Meituan platform's stand-in, the service's api/ route and the account of data.sql.</summary>
    internal static class Mt
    {
        /// <summary>
        /// Every given payload, push and stock read uses this app id, and the brand 1 row of
        /// gm_mt_acct for it supplies the secret.
        /// </summary>
        internal const string App = "MT_APP_ID";

        /// <summary>Gives the stand-in, for the account, orders, refunds or a store's items (what: orders, refunds, skus).</summary>
        internal static void Give(string what, JObject data)
        {
            // The id and secret are added to the caller's own object, so the JObject passed in is
            // changed as well. A missing account row gives a null secret.
            data["app_id"] = App;
            data["app_secret"] = PosFixture.Scalar("select app_secret from gm_mt_acct where app_id = :1 and brand_id = 1", App);
            // The test endpoint must answer exactly ok, so a bad setup fails here and not in a
            // later assertion.
            Assert.Equal("ok", PosFixture.Post(ConfigurationManager.AppSettings["MTUrl"] + "test/" + what, data.ToString(), "application/json"));
        }

        /// <summary>
        /// Sets the platform's stock of store S&lt;id&gt;'s two items. For example, Skus(812000, 0,
        /// 5) gives I812001 0 and I812002 5, which WriteMtStock must then overwrite.
        /// </summary>
        internal static void Skus(int id, decimal stock1, decimal stock2)
        {
            Give("skus", new JObject { ["app_poi_code"] = "S" + id, ["skus"] = new JObject { ["I" + (id + 1)] = stock1, ["I" + (id + 2)] = stock2 } });
        }

        /// <summary>What the stand-in holds: the order's detail, or a store's stock ("code:stock,...").</summary>
        internal static JObject PlatformOrder(long orderId) { return JObject.Parse(Get("orders?order_id=" + orderId)); }

        internal static string PlatformStock(int id)
        {
            // Properties are sorted by name so the result does not depend on the JSON's key order,
            // which lets tests compare it to a literal such as I812001:10,I812002:0.
            return string.Join(",", JObject.Parse(Get("stock?app_id=" + App + "&app_poi_code=S" + id)).Properties().OrderBy(p => p.Name).Select(p => p.Name + ":" + (decimal)p.Value));
        }

        /// <summary>
        /// Reads from the same test base that Give posts to.
        /// </summary>
        private static string Get(string what)
        {
            using (WebClient wc = new WebClient { Encoding = Encoding.UTF8 })
                return wc.DownloadString(ConfigurationManager.AppSettings["MTUrl"] + "test/" + what);
        }

        /// <summary>Calls api/&lt;method&gt; of the running service with the form fields.</summary>
        internal static string Api(string method, params string[] fields)
        {
            NameValueCollection form = new NameValueCollection();
            // fields holds name and value in turn, so it needs an even count. A repeated name
            // keeps its last value.
            for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            // The form is posted URL-encoded and the reply is decoded as UTF-8, so the Chinese
            // messages it returns compare exactly with the expected literals.
            using (WebClient wc = new WebClient { Encoding = Encoding.UTF8 })
                return Encoding.UTF8.GetString(wc.UploadValues(ConfigurationManager.AppSettings["MtServiceUrl"] + "/api/" + method, form));
        }

        /// <summary>A platform push to api/MtCallAPI; answers its message.</summary>
        internal static string Push(string cmd, JObject data)
        {
            // The data is sent compact under the form field data. The answer is only the JSON's
            // message, and it is null if the reply has no message.
            return (string)JObject.Parse(Api("MtCallAPI", "cmd", cmd, "data", data.ToString(Formatting.None)))["message"];
        }

        /// <summary>A store of PosFixture (items id+1 with 10 in stock, id+2 none) online on the platform.</summary>
        internal static void Store(int id, int brand = 1)
        {
            PosFixture.Store(id, brand: brand);
            // The online-store row uses the store id as both map_id and org_id, and status 1 puts
            // the store online.
            PosFixture.Sql("insert into gm_mt_online_org (map_id, org_id, status) values (:1, :1, 1)", id);
        }

        /// <summary>The store's items id+1 and id+2 mapped to the platform, of the store's brand.</summary>
        internal static void Items(int id)
        {
            // Each item takes the brand of the store's organisation. For example, Store(812200,
            // 10031001) followed by Items(812200) moves items 812201 and 812202 to brand 10031001.
            PosFixture.Sql("update bm_item_info set brand_id = (select brand_id from gm_org where org_id = :1) where item_id in (:2, :3)", id, id + 1, id + 2);
            // The two set rows take set ids id and id + 1, the first for item id + 1 and the
            // second for item id + 2.
            PosFixture.Sql("insert into gm_mt_org_item_set (set_id, org_id, item_id, status) values (:1, :1, :2, 1), (:1 + 1, :1, :3, 1)", id, id + 1, id + 2);
        }

        /// <summary>
        /// Unix seconds, the unit of the ctime, utime and remind_time fields the tests send.
        /// </summary>
        internal static long Now { get { return DateTimeOffset.Now.ToUnixTimeSeconds(); } }

        /// <summary>An order of the store as the platform pushes and gives it, made age seconds ago: 2 of item
        /// id+1 at 10 (9 paid) and 1 of id+2 at 20; the store receives 35.5.</summary>
        internal static JObject Order(int id, long orderId, string status, int daySeq = 1, int age = 60)
        {
            JArray detail = new JArray(
                new JObject { ["app_spu_code"] = "I" + (id + 1), ["food_name"] = "奶瓶", ["sku_id"] = "I" + (id + 1), ["quantity"] = 2, ["price"] = 10, ["actual_price"] = 9, ["item_id"] = orderId * 10 + 1 },
                new JObject { ["app_spu_code"] = "I" + (id + 2), ["food_name"] = "奶粉", ["sku_id"] = "I" + (id + 2), ["quantity"] = 1, ["price"] = 20, ["actual_price"] = 20, ["item_id"] = orderId * 10 + 2 });
            // The amounts are strings, and two of them hold JSON text themselves. The first test
            // expects the lists' money to come back as mt_charge 1.5 and poi_charge 2.
            JObject receive = new JObject
            {
                ["poiReceive"] = "35.5", ["logisticsFee"] = "3", ["foodShareFeeChargeByPoi"] = "2", ["reconciliationExtras"] = "{\"performanceServiceFee\":1.2}",
                ["actOrderChargeByMt"] = "[{\"comment\":\"美团补贴\",\"money\":1.5}]", ["actOrderChargeByPoi"] = "[{\"comment\":\"满减\",\"money\":2}]"
            };
            // detail and poi_receive_detail_yuan are sent as serialized strings, not arrays, so
            // the service has to parse nested JSON text. original_price 43 is 2 × 10 + 20 plus
            // shipping of 3.
            return new JObject
            {
                ["app_id"] = App, ["order_id"] = orderId, ["wm_order_id_view"] = orderId + 1000, ["app_poi_code"] = "S" + id, ["wm_poi_name"] = "门店" + id,
                ["recipient_name"] = "顾客", ["recipient_phone"] = "13800000000", ["recipient_address"] = "某路1号", ["caution"] = "【如遇缺货】：缺货时电话与我沟通",
                ["total"] = 40, ["original_price"] = 43, ["shipping_fee"] = 3, ["has_invoiced"] = 0, ["pay_type"] = 2, ["status"] = status,
                ["ctime"] = Now - age, ["utime"] = Now - age, ["day_seq"] = daySeq,
                ["detail"] = detail.ToString(Formatting.None), ["poi_receive_detail_yuan"] = receive.ToString(Formatting.None)
            };
        }

        /// <summary>Each row's values joined by | (rows by ;), amounts without trailing zeros.</summary>
        internal static string Line(string sql, params object[] args)
        {
            // DBNull becomes an empty string through Convert.ToString, and decimals drop their
            // trailing zeros, so 35.50 reads 35.5. No rows gives an empty string, which tests use
            // to assert that nothing was saved.
            return string.Join(";", PosFixture.Rows(sql, args).Rows.Cast<DataRow>()
                .Select(r => string.Join("|", r.ItemArray.Select(v => v is decimal d ? d.ToString("0.####") : Convert.ToString(v)))));
        }

        /// <summary>Waits up to 20 seconds for what an asynchronous task does.</summary>
        internal static void Until(Func<bool> done)
        {
            // The condition is asked again after the loop, so a timeout fails the test instead of
            // passing unnoticed.
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(200);
            Assert.True(done());
        }
    }

    /// <summary>Meituan orders (pushes, their replay, pulls, auto-confirm) and Meituan stock, against the platform's stand-in.</summary>
    public class MtTests
    {
        /// <summary>
        /// The fixture's shared service object. These tests use it only to set and read a Redis key
        /// directly.
        /// </summary>
        private readonly WebService ws = PosFixture.Ws;
        private const string Ok = "ok";

        /// <summary>
        /// The order id is bound as text. The default columns give strings such as 30161002|4. A
        /// missing order gives an empty string.
        /// </summary>
        private static string Master(long orderId, string columns = "oper_status, status")
        {
            return Mt.Line("select " + columns + " from ot_mtordern_master where order_id = :1", orderId.ToString());
        }

        private static JObject Set(JObject o, string key, JToken value) { o[key] = value; return o; }

        /// <summary>
        /// One order is followed from the paid push through confirm and complete, ending in a POS
        /// sale with its payments and status log.
        /// </summary>
        [Fact]
        public void APushedOrderIsSavedWithItsPickRowAndStoreFlagThenConfirmedAndCompletedIntoAPosSale()
        {
            const int id = 811000;
            const long oid = 81100001;
            Mt.Store(id);
            // Spec 4 for item id + 1 makes the large-unit columns expected below 2 / 4 = 0.5 in
            // quantity and 9 / 4 = 2.25 in price. Item id + 2 keeps quantity 1 and price 20.
            PosFixture.Sql("update bm_item_info set spec = 4 where item_id = :1", id + 1);
            // The store's flag is set to 1 so the test can see the paid push reset it to 0.
            ws.SetRedisValue("MTD_" + id, "1");
            JObject order = Mt.Order(id, oid, "1");
            Assert.Equal(Ok, Mt.Push("OrderPaid", order));
            Assert.Equal("0", ws.GetRedisValue("MTD_" + id));
            // Expected values are sheet_amt 40 (the order total), sheet_qty 3 (2 + 1 items),
            // poi_receive 35.5, charges 1.5 and 2, share fee 3.2, and the order's caution saved
            // empty.
            Assert.Equal("30161001|1|10061105|1|40|3|35.5|1.5|2|3.2|1||S811000", Master(oid, "oper_status, status, sheet_type, io_type, sheet_amt, sheet_qty, poi_receive, mt_charge, poi_charge, poi_share_fee, num3, caution, org_code"));
            Assert.Equal("811001|2|2|10|9|1|0.5|2.25;811002|1|1|20|20|2|1|20", Mt.Line("select d.item_id, d.sale_qty, d.real_qty, d.real_price, d.valid_price, d.order_id, d.large_real_qty, d.large_valid_price from ot_mtordern_detail d join ot_mtordern_master m on m.master_id = d.master_id where m.order_id = :1 order by d.item_id", oid.ToString()));
            Assert.Equal("0|0", Mt.Line("select confirm_status, pick_status from ot_mtordern_pick where order_id = :1", oid.ToString()));

            // Set changes order itself, so the completed push below also starts from this object.
            Assert.Equal(Ok, Mt.Push("OrderConfirmed", Set(order, "status", "4")));
            Assert.Equal("30161002|4", Master(oid));
            Assert.Equal(Ok, Mt.Push("OrderCompleted", Set(order, "status", "8")));
            Assert.Equal("30161004|8", Master(oid));
            // other1 of the master row holds the code of the sale sheet made on completion.
            string sheet = PosFixture.Scalar("select other1 from ot_mtordern_master where order_id = :1", oid.ToString());
            Assert.Equal("811001|2|10|9|10211001;811002|1|20|20|10211001", Mt.Line("select item_id, real_qty, orgi_price, valid_price, sale_way from lt_pos_sale_flow where sheet_code = :1 and pos_id = :2 order by item_id", sheet, id));
            // Payments split the total of 40 into 35.5 received and 4.5 = 40 − 35.5. Both lines
            // carry sale_amt 38 = 2 × 9 + 20.
            Assert.Equal("1|9012|35.5|38|;2|9000|4.5|38|1", Mt.Line("select p.order_id, c.code_code, p.pay_amt, p.sale_amt, p.num4 from lt_pos_pay_flow p left join bm_base_code c on c.code_id = p.pay_way where p.sheet_code = :1 order by p.order_id", sheet));
            Assert.Equal(sheet + "|35.5|4.5|10211001", Mt.Line("select sheet_code, pay_amt, discount_amt, sale_way from ot_order_sale_relate where order_id = :1", oid.ToString()));
            // The first log entry runs from 30161001 to itself, written when the order is created.
            // Confirm and complete each add one step after it.
            Assert.Equal("30161001>30161001;30161001>30161002;30161002>30161004", Mt.Line("select l.start_oper_status || '>' || l.end_oper_status from ot_mtordern_status_log l join ot_mtordern_master m on m.master_id = l.master_id where m.order_id = :1 and l.log_type = 1 order by l.log_id", oid.ToString()));
        }

        /// <summary>
        /// Each case must come back with its own message and leave no master row and no pick row.
        /// </summary>
        [Fact]
        public void APaidOrderPushWithAMistakeIsAnsweredWithItsReasonAndSavesNothing()
        {
            const int id = 811100;
            Mt.Store(id);
            Func<long, int, string, string, JObject> item = (oid, line, key, value) =>
            {
                JObject o = Mt.Order(id, oid, "1");
                JArray detail = JArray.Parse((string)o["detail"]);
                detail[line][key] = value;
                o["detail"] = detail.ToString(Formatting.None);
                return o;
            };
            // The same order without its receive detail, which the service rejects by name.
            JObject noCost = Mt.Order(id, 81110004, "1");
            noCost.Remove("poi_receive_detail_yuan");
            var cases = new[]
            {
                Tuple.Create(Set(Mt.Order(id, 81110001, "1"), "app_poi_code", "S811199"), "订单[81110001]的组织【S811199】不存在！"),
                Tuple.Create(item(81110002, 1, "app_spu_code", "I811199"), "订单[81110002]的商品【I811199】不存在！"),
                Tuple.Create(item(81110003, 0, "app_spu_code", " "), "订单[81110003]的商品【奶瓶】货号为空！"),
                Tuple.Create(noCost, "美团推送接口返回空[poi_receive_detail_yuan]"),
            };
            foreach (var c in cases)
            {
                Assert.Equal(c.Item2, Mt.Push("OrderPaid", c.Item1));
                Assert.Equal("", Master((long)c.Item1["order_id"]));
                Assert.Null(PosFixture.Scalar("select flow_id from ot_mtordern_pick where order_id = :1", c.Item1["order_id"].ToString()));
            }
        }

        /// <summary>
        /// Tests cancel, delivery and remind pushes. Repeated pushes move an order only once, and
        /// cancelling a completed order writes a reversal sale.
        /// </summary>
        [Fact]
        public void CancelDeliveryAndRemindPushesMoveAnOrderOnceAndACancelledPickedUpOneIsReversed()
        {
            const int id = 811200;
            Mt.Store(id);
            JObject fresh = Mt.Order(id, 81120001, "1"), done = Mt.Order(id, 81120002, "8", 2), confirmed = Mt.Order(id, 81120003, "4", 3);
            foreach (JObject o in new[] { fresh, done, confirmed }) Assert.Equal(Ok, Mt.Push("OrderPaid", o));
            // deal_op_type is passed as a string, and the reason is fixed so the saved reason can
            // be asserted.
            Func<JObject, string, string, JObject> cancel = (o, code, dealOp) => new JObject { ["app_id"] = Mt.App, ["order_id"] = o["order_id"], ["reason_code"] = code, ["reason"] = "顾客不要了", ["deal_op_type"] = dealOp };

            Assert.Equal(Ok, Mt.Push("OrderCancelled", cancel(fresh, "1102", "1")));
            // The same cancel is sent twice. The log count of 2 below is the creation entry plus a
            // single cancel entry, so the repeat changed nothing.
            Assert.Equal(Ok, Mt.Push("OrderCancelled", cancel(fresh, "1102", "1")));
            Assert.Equal("30161005|9|1102|顾客不要了|1", Master(81120001, "oper_status, status, reason_code, reason, op_user_type"));
            Assert.Equal("2", PosFixture.Scalar("select count(*) from ot_mtordern_status_log l join ot_mtordern_master m on m.master_id = l.master_id where m.order_id = '81120001' and l.log_type = 1"));

            // The sale sheet is read before the cancel, because the reversal is looked up through
            // it and other1 must still hold it afterwards.
            string sheet = PosFixture.Scalar("select other1 from ot_mtordern_master where order_id = '81120002'");
            Assert.Equal(Ok, Mt.Push("OrderCancelled", cancel(done, "2007", "2")));
            Assert.Equal("30161005|9|" + sheet, Master(81120002, "oper_status, status, other1"));
            // The reversal sheet is found by its voucher_code, which is the original sheet, and by
            // its first pay line.
            string reversal = PosFixture.Scalar("select sheet_code from lt_pos_pay_flow where voucher_code = :1 and order_id = 1", sheet);
            Assert.Equal("1|35.5|10211002;2|4.5|10211002", Mt.Line("select order_id, pay_amt, sale_way from lt_pos_pay_flow where sheet_code = :1 order by order_id", reversal));
            Assert.Equal("811201|2|10211002;811202|1|10211002", Mt.Line("select item_id, real_qty, sale_way from lt_pos_sale_flow where sheet_code = :1 order by item_id", reversal));
            // The reversal's relate row is keyed R plus the order id. It holds pay_amt 0 and the
            // reversing sale_way.
            Assert.Equal(sheet + "|" + reversal + "|0|10211002", Mt.Line("select sheet_code, pay_amt, sale_way from ot_order_sale_relate where order_id = 'R81120002'"));

            // Logistics status 10 leaves the confirmed order at 30161002, and its logistics_status
            // reads 0.
            Assert.Equal(Ok, Mt.Push("OrderDeliveryStatus", new JObject { ["order_id"] = 81120003, ["logistics_status"] = "10", ["time"] = Mt.Now }));
            Assert.Equal("30161002|0", Master(81120003, "oper_status, logistics_status"));
            // Logistics status 20 completes the confirmed order to 30161004, saves the rider's
            // name and phone, and creates the sale paid 35.5 and 4.5.
            Assert.Equal(Ok, Mt.Push("OrderDeliveryStatus", new JObject { ["order_id"] = 81120003, ["logistics_status"] = "20", ["time"] = Mt.Now, ["dispatcher_name"] = "骑手", ["dispatcher_mobile"] = "13900000000" }));
            Assert.Equal("30161004|4|20|骑手|13900000000", Master(81120003, "oper_status, status, logistics_status, shipper_name, shipper_phone"));
            Assert.Equal("35.5;4.5", Mt.Line("select p.pay_amt from lt_pos_pay_flow p join ot_mtordern_master m on m.other1 = p.sheet_code where m.order_id = '81120003' order by p.order_id"));
            // A delivery push for an order already cancelled is refused with a message, not ok.
            Assert.Equal("订单[81120001]原订单状态已完成或已取消，请检查手动拉取订单或退单！", Mt.Push("OrderDeliveryStatus", new JObject { ["order_id"] = 81120001, ["logistics_status"] = "20", ["time"] = Mt.Now }));

            Assert.Equal(Ok, Mt.Push("OrderRemind", new JObject { ["order_id"] = 81120003, ["remind_time"] = Mt.Now }));
            Assert.Equal("1", Master(81120003, "has_remind"));
            // A cancel for an unknown order is refused with its id. The privacy push is answered
            // ok even for that unknown order.
            Assert.Equal("订单[81120099]不存在！", Mt.Push("OrderCancelled", new JObject { ["order_id"] = 81120099, ["reason_code"] = "1102" }));
            Assert.Equal(Ok, Mt.Push("PrivacyDowngrade", new JObject { ["order_id"] = 81120099 }));
        }

        /// <summary>
        /// A full refund freezes an open order and then cancels it. A partial refund on a completed
        /// order saves a return of one item, and a repeated agree push does not count it twice.
        /// </summary>
        [Fact]
        public void RefundPushesFreezeAndCancelAnOpenOrderAndReturnPartOfACompletedOne()
        {
            const int id = 811300;
            Mt.Store(id);
            JObject open = Mt.Order(id, 81130001, "4"), done = Mt.Order(id, 81130002, "8", 2);
            // The platform holds both orders before they are pushed.
            Mt.Give("orders", new JObject { ["orders"] = new JArray(open, done) });
            Assert.Equal(Ok, Mt.Push("OrderPaid", open));
            Assert.Equal(Ok, Mt.Push("OrderPaid", done));

            JObject full = new JObject { ["order_id"] = 81130001, ["refund_id"] = 81130051, ["refund_type"] = 1, ["res_type"] = 0, ["apply_reason"] = "不要了", ["money"] = 35.5, ["ctime"] = Mt.Now - 30, ["is_return_goods"] = 0, ["apply_op_user_type"] = 1 };
            // Refund detail is given before each refund push. The last case shows the service
            // fetching it from the platform and failing when the platform has none.
            Mt.Give("refunds", new JObject { ["refunds"] = new JArray(full) });
            Assert.Equal(Ok, Mt.Push("FullRefund", new JObject { ["app_id"] = Mt.App, ["order_id"] = 81130001, ["refund_id"] = 81130051, ["notify_type"] = "apply", ["res_type"] = "0", ["is_appeal"] = "0", ["ctime"] = full["ctime"], ["money"] = 35.5, ["apply_reason"] = "不要了" }));
            Assert.Equal("30171001|81130001|10061112|0|35.5|不要了", Master(81130051, "oper_status, orgi_order_id, sheet_type, io_type, refund_fee, reason"));
            // While the refund is pending, the original order sits at 30161007.
            Assert.Equal("30161007", Master(81130001, "oper_status"));
            // res_type 2 is set on the platform copy before the refund-status push, so the service
            // reads the refund as agreed.
            full["res_type"] = 2;
            Mt.Give("refunds", new JObject { ["refunds"] = new JArray(full) });
            Assert.Equal(Ok, Mt.Push("RefundStatus", new JObject { ["app_id"] = Mt.App, ["order_id"] = 81130001, ["refund_id"] = 81130051, ["refund_status"] = "3", ["ctime"] = full["ctime"], ["utime"] = Mt.Now }));
            Assert.Equal("30171004|3", Master(81130051, "oper_status, refund_status"));
            // After the full refund the order is cancelled and its detail quantities sum to 0.
            Assert.Equal("30161005|0", Mt.Line("select m.oper_status, sum(d.sale_qty) from ot_mtordern_master m join ot_mtordern_detail d on d.master_id = m.master_id where m.order_id = '81130001' group by m.oper_status"));

            JObject part = new JObject
            {
                ["order_id"] = 81130002, ["refund_id"] = 81130052, ["refund_type"] = 2, ["res_type"] = 0, ["apply_reason"] = "少送了", ["money"] = 9, ["ctime"] = Mt.Now - 30, ["is_return_goods"] = 0,
                ["wmAppRetailForOrderPartRefundList"] = new JArray(new JObject { ["app_spu_code"] = "I811301", ["sku_id"] = "I811301", ["item_id"] = 811300021, ["food_name"] = "奶瓶", ["count"] = 1, ["food_price"] = 9 }).ToString(Formatting.None)
            };
            Mt.Give("refunds", new JObject { ["refunds"] = new JArray(part) });
            JObject push = new JObject { ["app_id"] = Mt.App, ["order_id"] = 81130002, ["refund_id"] = 81130052, ["notify_type"] = "part", ["res_type"] = "0", ["ctime"] = part["ctime"], ["money"] = 9, ["apply_reason"] = "少送了" };
            Assert.Equal(Ok, Mt.Push("PartialRefund", push));
            Assert.Equal("30171001|1|9|1", Master(81130052, "oper_status, sheet_qty, sheet_amt, is_part_refund"));
            // Before agreement the original order keeps refund_fee 0.
            Assert.Equal("30161004|0", Master(81130002, "oper_status, refund_fee"));

            part["res_type"] = 2;
            // The settle amount of −9 is expected back as the refund's poi_receive.
            part["refund_partial_estimate_charge"] = "{\"settle_amount\":\"-9\"}";
            Mt.Give("refunds", new JObject { ["refunds"] = new JArray(part) });
            push["notify_type"] = "agree";
            push["res_type"] = "2";
            // The agree push is sent twice. refund_fee stays 9 rather than 18, and only one return
            // sheet exists.
            Assert.Equal(Ok, Mt.Push("PartialRefund", push));
            Assert.Equal(Ok, Mt.Push("PartialRefund", push));
            Assert.Equal("30171004|9|-9", Master(81130052, "oper_status, refund_fee, poi_receive"));
            Assert.Equal("30161004|9", Master(81130002, "oper_status, refund_fee"));
            string sheet = PosFixture.Scalar("select other1 from ot_mtordern_master where order_id = '81130052'");
            Assert.Equal("811301|1|9|10211002", Mt.Line("select item_id, real_qty, valid_price, sale_way from lt_pos_sale_flow where sheet_code = :1", sheet));
            Assert.Equal("9|10211002", Mt.Line("select pay_amt, sale_way from lt_pos_pay_flow where sheet_code = :1", sheet));

            // The platform has no refund for this order, so the answer names the order and the
            // detail call that came back empty.
            Assert.Equal("订单[81130099]调用美团接口https://waimaiopen.meituan.com/api/v1/ecommerce/order/getOrderRefundDetaildata返回数据为空",
                Mt.Push("FullRefund", new JObject { ["app_id"] = Mt.App, ["order_id"] = 81130099, ["refund_id"] = 81130098, ["notify_type"] = "apply", ["res_type"] = "0" }));
        }

        /// <summary>
        /// Tests the writer route for pushes. Without a guid the push is applied at once. With a
        /// guid it is written as a .dat file under &lt;root&gt;/&lt;order id&gt;/ and left for the
        /// read task, which archives the files it applies and moves a failing one aside after
        /// repeated runs.
        /// </summary>
        [Fact]
        public void PushesQueuedByTheWriterAreReplayedByTheReadTaskAndAFailingOneIsSetAsideAfterItsRetries()
        {
            const int id = 811400;
            Mt.Store(id);
            // Resolves the queue root from the test binaries' folder by going two levels up.
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "MtServiceData"));
            string confirmed = Guid.NewGuid().ToString("N"), failing = Guid.NewGuid().ToString("N");
            // a file of another writer, queued first, holds none of the pushes up
            string other = Path.Combine(root, "811401", Guid.NewGuid().ToString("N") + ".dat");
            Directory.CreateDirectory(Path.GetDirectoryName(other));
            File.WriteAllText(other, "{}");
            JObject order = Mt.Order(id, 81140001, "1");
            string answer = JsonConvert.SerializeObject(new { message = Ok });
            // No guid is given, so the paid push is applied during the call.
            Assert.Equal(answer, Mt.Api("MtCallAPIWrite", "cmd", "OrderPaid", "data", order.ToString(Formatting.None)));
            Assert.Equal("30161001", Master(81140001, "oper_status"));
            Assert.Equal(answer, Mt.Api("MtCallAPIWrite", "cmd", "OrderConfirmed", "data", Set(order, "status", "4").ToString(Formatting.None), "guid", confirmed));
            Assert.Equal(answer, Mt.Api("MtCallAPIWrite", "cmd", "OrderCancelled", "data", "{\"order_id\":81140099}", "guid", failing));
            // An order_id that would leave the root folder is refused with this exact text.
            Assert.Equal("order_id is not a valid folder name: ../81140001", Mt.Api("MtCallAPIWrite", "cmd", "OrderConfirmed", "data", "{\"order_id\":\"../81140001\"}"));
            // Data of null gives an empty answer.
            Assert.Equal("", Mt.Api("MtCallAPIWrite", "cmd", "OrderConfirmed", "data", "null"));
            Assert.Equal("30161001", Master(81140001, "oper_status"));
            Assert.True(File.Exists(Path.Combine(root, "81140001", "OrderConfirmed#" + confirmed + ".dat")));

            // One read run applies the queued confirm and moves its file to Archive/<order id>/
            // under the same name.
            JObject read = Api.Call("MtCallAPIRead", new JObject());
            Assert.Equal("0000", (string)read["status"]);
            Assert.StartsWith("美团此次共查到", (string)read["message"]);
            Assert.Equal("30161002|4", Master(81140001));
            Assert.False(File.Exists(Path.Combine(root, "81140001", "OrderConfirmed#" + confirmed + ".dat")));
            Assert.True(File.Exists(Path.Combine(root, "Archive", "81140001", "OrderConfirmed#" + confirmed + ".dat")));
            string queued = Path.Combine(root, "81140099", "OrderCancelled#" + failing + ".dat");
            Assert.True(File.Exists(queued));
            // The failing cancel, for an order that does not exist, is read again up to seven more
            // times and the loop stops once its file is gone. The test then expects it under
            // ArchiveErr.
            for (int run = 0; run < 7 && File.Exists(queued); run++) Api.Call("MtCallAPIRead", new JObject());
            Assert.False(File.Exists(queued));
            Assert.True(File.Exists(Path.Combine(root, "ArchiveErr", "81140099", "OrderCancelled#" + failing + ".dat")));
            // The other writer's file is removed so a later run starts without it.
            File.Delete(other);
        }

        /// <summary>
        /// Tests pulls of single orders, id lists, a store's day, a day across stores, today and
        /// one daily sequence number. Each pull saves missing orders, refreshes unfinished ones and
        /// skips finished ones.
        /// </summary>
        [Fact]
        public void PullsSaveTheOrdersThePlatformHoldsAndRefreshThoseNotFinished()
        {
            const int id = 811500;
            Mt.Store(id);
            JObject a = Mt.Order(id, 81150001, "4"), b = Mt.Order(id, 81150002, "8", 2), c = Mt.Order(id, 81150003, "2", 3);
            Mt.Give("orders", new JObject { ["orders"] = new JArray(a, b, c) });
            // The pull day is the local date of order a's ctime.
            string day = DateTimeOffset.FromUnixTimeSeconds((long)a["ctime"]).LocalDateTime.ToString("yyyy-MM-dd");

            // errno 0 means the pull worked, and order a is saved as confirmed.
            Assert.Equal(0, (int)JObject.Parse(Mt.Api("GetOrder", "orderId", "81150001"))["errno"]);
            Assert.Equal("30161002|4", Master(81150001));
            // Order ids are comma-separated. The answer reports each order's save.
            string batch = Mt.Api("MtBatchGetSaveOrder", "orderId", "81150001,81150002");
            Assert.Contains("拉取订单[81150001]保存返回[成功]", batch);
            Assert.Contains("拉取订单[81150002]保存返回[成功]", batch);
            Assert.Equal("30161004|8", Master(81150002));
            Assert.NotEqual("", Master(81150002, "other1"));

            // b is already complete and is skipped. c is new and saved at status 2, which is
            // oper_status 30161001.
            JObject byDay = JObject.Parse(Mt.Api("BatchGetOrderByShopDay", "orgCode", "S" + id, "operDate", day));
            Assert.Equal(0, (int)byDay["errno"]);
            Assert.Contains("订单[81150002]已存在，且状态已完结，跳过", (string)byDay["error"]);
            Assert.Contains("订单[81150003]不存在，保存该订单成功", (string)byDay["error"]);
            Assert.Equal("30161001|2", Master(81150003));

            // Set changes a and c themselves. The platform now reports a cancelled and c
            // confirmed, and the pull moves both locally.
            Mt.Give("orders", new JObject { ["orders"] = new JArray(Set(a, "status", "9"), Set(c, "status", "4")) });
            Assert.Contains("成功了[1]条", (string)JObject.Parse(Mt.Api("BatchGetOrderByDay", "operDate", day, "orgCodes", "S" + id))["error"]);
            Assert.Equal("30161005|9", Master(81150001));
            Assert.Equal("30161002|4", Master(81150003));
            Mt.Give("orders", new JObject { ["orders"] = new JArray(Set(c, "status", "8")) });
            Assert.Contains("成功了[1]条", (string)JObject.Parse(Mt.Api("BatchGetOrderToday", "orgCodes", "S" + id))["error"]);
            Assert.Equal("30161004|8", Master(81150003));
            // Daily sequence 3 is order c, completed by now, so it is skipped.
            Assert.Equal("店铺[S811500]订单[81150003]已存在，且状态已完结，跳过", (string)JObject.Parse(Mt.Api("GetOrderByShopDaySeq", "orgCode", "S" + id, "operDate", day, "daySeq", "3"))["error"]);
            Assert.Equal(0, (int)JObject.Parse(Mt.Api("MtRefreshOrderDetail", "orgId", id.ToString(), "orderId", "81150002"))["errno"]);
        }

        /// <summary>
        /// An after-sale pull saves a full refund of a completed order as a return sale and skips
        /// the refund of refund type 3. A second pull and a per-order refresh create nothing new.
        /// </summary>
        [Fact]
        public void AfterSalePullsSaveTheRefundsOfCompletedOrdersAsReturnSales()
        {
            const int id = 811600;
            Mt.Store(id);
            JObject a = Mt.Order(id, 81160001, "8"), b = Mt.Order(id, 81160002, "8", 2);
            Mt.Give("orders", new JObject { ["orders"] = new JArray(a, b) });
            Assert.Equal(Ok, Mt.Push("OrderPaid", a));
            Assert.Equal(Ok, Mt.Push("OrderPaid", b));
            // Refunds are dated an hour back, and the pull day is that moment's local date.
            long ctime = Mt.Now - 3600;
            string day = DateTimeOffset.FromUnixTimeSeconds(ctime).LocalDateTime.ToString("yyyy-MM-dd");
            Func<long, long, int, JObject> refund = (oid, rid, type) => new JObject { ["order_id"] = oid, ["refund_id"] = rid, ["refund_type"] = type, ["res_type"] = 2, ["apply_reason"] = "不要了", ["money"] = 35.5, ["ctime"] = ctime, ["is_return_goods"] = 0, ["apply_op_user_type"] = 1 };
            // Order b gets refund type 3 and order a gets refund type 1, both already agreed with
            // res_type 2.
            Mt.Give("refunds", new JObject { ["refunds"] = new JArray(refund(81160002, 81160052, 3), refund(81160001, 81160051, 1)) });

            JObject pulled = JObject.Parse(Mt.Api("BatchGetAfterSaleOrdersByShopDay", "orgCode", "S" + id, "operDate", day));
            Assert.Equal(0, (int)pulled["errno"]);
            // The saved refund is complete at once, with refund_fee 35.5 and poi_receive −35.5.
            Assert.Equal("30171004|81160001|35.5|-35.5", Master(81160051, "oper_status, orgi_order_id, refund_fee, poi_receive"));
            Assert.Equal("35.5", Master(81160001, "refund_fee"));
            string sheet = PosFixture.Scalar("select other1 from ot_mtordern_master where order_id = '81160051'");
            Assert.Equal("811601|2|10211002;811602|1|10211002", Mt.Line("select item_id, real_qty, sale_way from lt_pos_sale_flow where sheet_code = :1 order by item_id", sheet));
            // The type 3 refund saves no master row.
            Assert.Equal("", Master(81160052));

            // The refund already saved is skipped. The other1 check below shows no second return
            // sheet replaced the first.
            Assert.Contains("订单[81160001]退单[81160051]已存在，状态已完结，跳过", (string)JObject.Parse(Mt.Api("BatchGetAfterSaleOrdersByDay", "operDate", day, "orgCodes", "S" + id))["error"]);
            Assert.Equal("订单[81160002]退差价,退单[81160052],不处理，跳过", (string)JObject.Parse(Mt.Api("MtRefreshOrderAfterSale", "orgId", id.ToString(), "orderId", "81160002"))["error"]);
            Assert.Equal(sheet, PosFixture.Scalar("select other1 from ot_mtordern_master where order_id = '81160051'"));
        }

        /// <summary>
        /// Each bad pull is answered with its reason in the errno/error, message or msg field.
        /// </summary>
        [Fact]
        public void PullsForAnUnknownOrderABadDayOrAStoreWithoutAccountAnswerWhy()
        {
            const int id = 811800;
            // The store gets brand 811800, which these tests give no gm_mt_acct row, so account
            // lookups for it fail.
            Mt.Store(id, 811800);
            JObject unknown = JObject.Parse(Mt.Api("GetOrder", "orderId", "81180099"));
            Assert.Equal(1, (int)unknown["errno"]);
            Assert.Equal("调用美团接口https://waimaiopen.meituan.com/api/v1/order/getOrderDetail返回错误:808|订单不存在", (string)unknown["error"]);
            // A date with an impossible month and day is answered with a system-level error
            // prefix.
            Assert.StartsWith("系统级别异常:", (string)JObject.Parse(Mt.Api("BatchGetOrderByShopDay", "orgCode", "S811000", "operDate", "2024-13-45"))["error"]);
            Assert.Equal("无应用信息", (string)JObject.Parse(Mt.Api("GetOrderByShopDaySeq", "orgCode", "S" + id, "operDate", "2024-01-01", "daySeq", "1"))["message"]);
            Assert.Equal("ERP美团应用信息未设置", (string)JObject.Parse(Mt.Api("MtRefreshOrderDetail", "orgId", id.ToString(), "orderId", "81180001"))["msg"]);
            Assert.Equal("[NO-SUCH-SHEET]退单失败", (string)JObject.Parse(Mt.Api("MtBatchOrderReverse", "sheetCode", "NO-SUCH-SHEET", "reason", "测试"))["error"]);
        }

        /// <summary>
        /// Auto-confirm confirms only due orders the platform still has unconfirmed. Auto
        /// pick-complete finishes only due delivery orders.
        /// </summary>
        [Fact]
        public void AutoConfirmAndPickCompleteCallThePlatformForTheDueOrdersOnly()
        {
            const int id = 811700;
            Mt.Store(id);
            // Orders made 3600 seconds ago are due. young is 60 seconds old. selfPickup differs
            // from toPick only in its address.
            JObject due = Mt.Order(id, 81170001, "1", 1, 3600), confirmedThere = Mt.Order(id, 81170002, "1", 2, 3600), cancelledThere = Mt.Order(id, 81170003, "1", 3, 3600),
                young = Mt.Order(id, 81170004, "1", 4), toPick = Mt.Order(id, 81170005, "4", 5, 3600), selfPickup = Set(Mt.Order(id, 81170006, "4", 6, 3600), "recipient_address", "到店自取");
            foreach (JObject o in new[] { due, confirmedThere, cancelledThere, young, toPick, selfPickup }) Assert.Equal(Ok, Mt.Push("OrderPaid", o));
            // The platform shows confirmedThere confirmed and cancelledThere cancelled. DeepClone
            // keeps the local objects at status 1.
            Mt.Give("orders", new JObject { ["orders"] = new JArray(due, Set((JObject)confirmedThere.DeepClone(), "status", "4"), Set((JObject)cancelledThere.DeepClone(), "status", "9"), young, toPick, selfPickup) });
            // Reads confirm_status, pick_status and oper_status of one order's pick row.
            Func<long, string> pick = oid => Mt.Line("select p.confirm_status, p.pick_status, m.oper_status from ot_mtordern_pick p join ot_mtordern_master m on m.order_id = p.order_id where p.order_id = :1", oid.ToString());

            // Only the due order is confirmed locally, to 30161002, and on the platform, to status
            // 4.
            Assert.Equal("0000", (string)Api.Call("MtOrderAutoConfirm", new JObject())["status"]);
            Assert.Equal("2|0|30161002", pick(81170001));
            Assert.Equal("4", (string)Mt.PlatformOrder(81170001)["status"]);
            // An order the platform already confirmed gets pick confirm 2 but keeps oper_status
            // 30161001. A cancelled one gets confirm 1.
            Assert.Equal("2|0|30161001", pick(81170002));
            Assert.Equal("1|0|30161001", pick(81170003));
            Assert.Equal("0|0|30161001", pick(81170004));
            // Joins the pick log's change 0>2 with the master log's 30161001>30161002 for the
            // auto-confirm step.
            Assert.Equal("0>2|30161001>30161002", Mt.Line("select string_agg(l.start_oper_status || '>' || l.end_oper_status, '|' order by l.log_id) from ot_mtordern_status_log l join ot_mtordern_pick p on p.flow_id = l.master_id where p.order_id = '81170001' and l.log_type = 7 and l.start_oper_status <> l.end_oper_status")
                + "|" + Mt.Line("select l.start_oper_status || '>' || l.end_oper_status from ot_mtordern_status_log l join ot_mtordern_master m on m.master_id = l.master_id where m.order_id = '81170001' and l.log_type = 1 and l.log_desc like '%自动接单'"));

            // Pick-complete moves toPick to 30161003 and sets the platform's pick_status to 1.
            Assert.Equal("0000", (string)Api.Call("MtOrderAutoPickComplete", new JObject())["status"]);
            Assert.Equal("2|2|30161003", pick(81170005));
            Assert.Equal("1", (string)Mt.PlatformOrder(81170005)["pick_status"]);
            // The self-pickup order and the order confirmed by the earlier call are left unpicked.
            Assert.Equal("2|0|30161002", pick(81170006));
            Assert.Equal("2|0|30161002", pick(81170001));
        }

        /// <summary>
        /// One full stock write puts the platform at the store's levels of 10 and 0, records the
        /// items sent, and marks the store with num1 1 and a non-null other2.
        /// </summary>
        [Fact]
        public void WriteMtStockBringsThePlatformsStockOfTheStoresItemsToWhatItStockHolds()
        {
            const int id = 812000;
            Mt.Store(id);
            Mt.Items(id);
            // The platform starts out different, at 0 and 5, so the write has to change both
            // items.
            Mt.Skus(id, 0, 5);
            JObject answer = Api.Call("WriteMtStock", new JObject { ["orgCodes"] = "S" + id });
            Assert.Equal("0000", (string)answer["status"]);
            Assert.Equal("I812001:10,I812002:0", Mt.PlatformStock(id));
            Assert.Equal("I812001|0|10;I812002|0|0", Mt.Line("select item_code, flow_type, stock_qty from gm_mt_org_item_stock where org_code = 'S812000' order by item_code"));
            Assert.Equal("1|1", Mt.Line("select num1, case when other2 is null then 0 else 1 end from gm_mt_online_org where org_id = :1", id));
        }

        /// <summary>
        /// Tests a repeat write, a store of a second brand, a store whose item the platform refuses
        /// and a store whose brand has no account. The last two answer status 2000.
        /// </summary>
        [Fact]
        public void WriteMtStockResendsEveryItemTakesTheBrandsShareAndReportsRefusedItemsAndStoresWithoutAccount()
        {
            const int id = 812100;
            Mt.Store(id);
            Mt.Items(id);
            Mt.Skus(id, 0, 5);
            Assert.Equal("0000", (string)Api.Call("WriteMtStock", new JObject { ["orgCodes"] = "S" + id })["status"]);
            // The platform is moved to 10 and 3 and route_qty of item id + 1 is set to 6. A second
            // write must still send both items, giving 6 and 0.
            Mt.Skus(id, 10, 3);
            PosFixture.Sql("update it_stock set route_qty = 6 where item_id = :1", id + 1);
            Assert.Equal("0000", (string)Api.Call("WriteMtStock", new JObject { ["orgCodes"] = "S" + id })["status"]);
            Assert.Equal("I812101:6,I812102:0", Mt.PlatformStock(id));

            const int share = 812200;
            // Copies brand 1's account to brand 10031001 so the second-brand store can be sent.
            PosFixture.Sql("insert into gm_mt_acct (app_id, app_secret, brand_id, status) select app_id, app_secret, 10031001, 1 from gm_mt_acct where app_id = :1 and brand_id = 1", Mt.App);
            Mt.Store(share, 10031001);
            Mt.Items(share);
            // Item share + 2 gets a stock row with stock_qty and route_qty 1 in this store. The
            // platform is still expected to hold 0 for it.
            PosFixture.Sql("insert into it_stock (flow_id, item_id, storage_id, stock_qty, route_qty) values (s_it_stock.nextval, :1, :2, 1, 1)", share + 2, share);
            Mt.Skus(share, 0, 5);
            Assert.Equal("0000", (string)Api.Call("WriteMtStock", new JObject { ["orgCodes"] = "S" + share })["status"]);
            Assert.Equal("I812201:7,I812202:0", Mt.PlatformStock(share));

            const int refused = 812300;
            // Refused items are logged to MtCsvLog/S<code>错误日志.csv, deleted first so only this
            // run's lines are read.
            string csv = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MtCsvLog", "S" + refused + "错误日志.csv");
            File.Delete(csv);
            Mt.Store(refused);
            Mt.Items(refused);
            // The platform knows only I812301. The write still sets that item to 10 and reports
            // I812302 as refused.
            Mt.Give("skus", new JObject { ["app_poi_code"] = "S" + refused, ["skus"] = new JObject { ["I812301"] = 0 } });
            Assert.Equal("2000", (string)Api.Call("WriteMtStock", new JObject { ["orgCodes"] = "S" + refused })["status"]);
            Assert.Equal("I812301:10", Mt.PlatformStock(refused));
            // The log's fields are separated by tab, comma, tab, and the file is read as GBK.
            Assert.Contains("S812300\t,\tI812302\t,\t商品[I812302]不存在", File.ReadAllText(csv, Encoding.GetEncoding("GBK")));

            const int noAccount = 812400;
            Mt.Store(noAccount, 812400);
            Mt.Items(noAccount);
            JObject answer = Api.Call("WriteMtStock", new JObject { ["orgCodes"] = "S" + noAccount });
            Assert.Equal("2000", (string)answer["status"]);
            Assert.Contains("共1条店铺,成功0个", (string)answer["message"]);
            // A store whose brand has no account writes no item rows.
            Assert.Null(PosFixture.Scalar("select flow_id from gm_mt_org_item_stock where org_code = 'S812400'"));
            // A store code with no online row is answered with its own message.
            Assert.Equal("ERP已上线店铺信息未设置", (string)Api.Call("WriteMtStock", new JObject { ["orgCodes"] = "S812499" })["message"]);
        }

        /// <summary>
        /// Runs the item mapping twice and expects the same rows each time, so a repeat neither
        /// adds rows nor changes their status.
        /// </summary>
        [Fact]
        public void GetMtOrgItemInfoMapsTheBrandsActiveOnlineItemsToItsOnlineStoresAndDropsOtherBrands()
        {
            const int id = 812500;
            Mt.Store(id, 10031002);
            // Item id + 3 is of brand 1, not the store's brand 10031002. It gets a set row with
            // status 1 in advance and is expected to end at status 0.
            PosFixture.Sql("insert into bm_item_info (item_id, item_code, item_name, brand_id, spec) values (:1, :2, '奶嘴', 1, 1)", id + 3, "I" + (id + 3));
            // Item id + 1 moves to brand 10031003 and item id + 2 to 10031002.
            PosFixture.Sql("update bm_item_info set brand_id = case item_id when :1 then 10031003 else 10031002 end where item_id in (:1, :2)", id + 1, id + 2);
            // In the online item list, item id + 1 is active and item id + 2 is inactive.
            PosFixture.Sql("insert into gm_mt_online_item (map_id, item_id, status) values (:1, :1, 1), (:2, :2, 0)", id + 1, id + 2);
            PosFixture.Sql("insert into gm_mt_org_item_set (set_id, org_id, item_id, status) values (:1, :1, :2, 1)", id, id + 3);
            for (int run = 0; run < 2; run++)
            {
                JObject answer = Api.Call("GetMtOrgItemInfo", new JObject());
                Assert.Equal("0000", (string)answer["status"]);
                Assert.Equal("812501|1;812502|0;812503|0", Mt.Line("select item_id, status from gm_mt_org_item_set where org_id = :1 order by item_id", id));
            }
        }

        /// <summary>
        /// The change push first sends the store's whole stock. The next push sends only items
        /// whose stock changed, so the platform keeps any value set there for the others.
        /// </summary>
        [Fact]
        public void WriteMtStockChangePushesTheStoresStockThenOnlyWhatChangedSinceTheLastSync()
        {
            const int id = 812600;
            Mt.Store(id);
            Mt.Items(id);
            // Item id + 2 gets 4 in stock, so the first push sends 10 and 4.
            PosFixture.Sql("insert into it_stock (flow_id, item_id, storage_id, stock_qty, route_qty) values (s_it_stock.nextval, :1, :2, 4, 4)", id + 2, id);
            Mt.Skus(id, 0, 0);
            // The call only queues the work and answers with a message, so the results are polled.
            Assert.Contains("推送门店[S812600]添加异步读取任务", (string)Api.Call("WriteMtStockChange", new JObject { ["orgCodes"] = "S" + id })["message"]);
            Mt.Until(() => Mt.PlatformStock(id) == "I812601:10,I812602:4");
            // other1 of the online-store row is filled once the sync has finished. The second push
            // counts changes from it.
            Mt.Until(() => !string.IsNullOrEmpty(PosFixture.Scalar("select other1 from gm_mt_online_org where org_id = :1", id)));

            // The platform is set to 10 and 9 and only item id + 1 changes locally, to 3. The
            // platform's 9 for item id + 2 must survive, so it was not resent.
            Mt.Skus(id, 10, 9);
            PosFixture.Sql("update it_stock set stock_qty = 3, update_date = sysdate where item_id = :1", id + 1);
            Api.Call("WriteMtStockChange", new JObject { ["orgCodes"] = "S" + id });
            Mt.Until(() => Mt.PlatformStock(id).StartsWith("I812601:3,"));
            Assert.Equal("I812601:3,I812602:9", Mt.PlatformStock(id));
        }

        /// <summary>
        /// The all-sync writer queues one batch file per store under MtServiceData/S&lt;code&gt;
        /// and sets the store's num1 to 0. The reader sends the batch, empties the folder and, for
        /// a store the platform fully accepts, writes a done file and sets num1 back to 1.
        /// </summary>
        [Fact]
        public void TheAllSyncWriterQueuesTheStoresBatchAndTheReaderSendsItAndMarksTheStoreDone()
        {
            const int id = 812700, refused = 812800;
            // Done files go to Archive/MT<month><day>/S<code>.TXT.
            string bin = AppDomain.CurrentDomain.BaseDirectory, done = Path.Combine(bin, "Archive", "MT" + DateTime.Now.ToString("MMdd"));
            // Each run first removes the stores' done files and queue folders, so earlier runs
            // leave nothing behind.
            foreach (int store in new[] { id, refused })
            {
                File.Delete(Path.Combine(done, "S" + store + ".TXT"));
                Utils.DeleteFolder(Path.Combine(bin, "MtServiceData", "S" + store));
                Mt.Store(store);
                Mt.Items(store);
            }
            string queue = Path.Combine(bin, "MtServiceData", "S" + id);
            Mt.Skus(id, 0, 5);
            Mt.Give("skus", new JObject { ["app_poi_code"] = "S" + refused, ["skus"] = new JObject { ["I812801"] = 0 } });
            JObject codes = new JObject { ["orgCodes"] = "S" + id + ",S" + refused };

            Assert.Equal("0000", (string)Api.Call("WriteMtStockAllSyncWrite", codes)["status"]);
            // The writer works asynchronously. The test waits for one file in the first store's
            // folder and for the refused store's folder to exist.
            Mt.Until(() => Directory.Exists(queue) && Directory.GetFiles(queue).Length == 1 && Directory.Exists(Path.Combine(bin, "MtServiceData", "S" + refused)));
            // The queued batch holds the store's stock, 10 for I812701, as sku JSON. Nothing is
            // sent yet, so the platform still reads 0 and 5.
            Assert.Contains("{\"app_food_code\":\"I812701\",\"skus\":[{\"sku_id\":\"I812701\",\"stock\":\"10\"}]}", File.ReadAllText(Directory.GetFiles(queue)[0]));
            Assert.Equal("0", PosFixture.Scalar("select num1 from gm_mt_online_org where org_id = :1", id));
            Assert.Equal("I812701:0,I812702:5", Mt.PlatformStock(id));

            Assert.Equal("0000", (string)Api.Call("WriteMtStockAllSyncRead", codes)["status"]);
            // Waits for the done file and for no flow_type 1 rows left for the store.
            Mt.Until(() => File.Exists(Path.Combine(done, "S" + id + ".TXT")) && PosFixture.Scalar("select count(*) from gm_mt_org_item_stock where org_code = 'S812700' and flow_type = 1") == "0");
            Assert.Equal("I812701:10,I812702:0", Mt.PlatformStock(id));
            Assert.Empty(Directory.GetFiles(queue));
            Assert.Equal("1", PosFixture.Scalar("select num1 from gm_mt_online_org where org_id = :1", id));
            // The refused store's queue is emptied too, but it gets no done file and num1 stays 0.
            Mt.Until(() => Directory.GetFiles(Path.Combine(bin, "MtServiceData", "S" + refused)).Length == 0);
            Assert.Equal("I812801:10", Mt.PlatformStock(refused));
            Assert.False(File.Exists(Path.Combine(done, "S" + refused + ".TXT")));
            Assert.Equal("0", PosFixture.Scalar("select num1 from gm_mt_online_org where org_id = :1", refused));

            PosFixture.Sql("update it_stock set route_qty = 2 where item_id = :1", id + 1);
            Assert.Equal("0000", (string)Api.Call("WriteMtStockAllSyncWrite", codes)["status"]);
            // A missing folder cannot be polled for, so the test waits a second for the
            // asynchronous writer and then expects no queue folder for the store.
            Thread.Sleep(1000);
            Assert.False(Directory.Exists(queue));
        }
    }
}
