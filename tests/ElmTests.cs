/*
 * Tests the service's Ele.me integration over HTTP, using the platform's test routes at ELMUrl and
 * the brand 1 app from the database. ElmFixture inserts stores and items through Api and registers
 * the app with the platform once, in its static constructor. It places orders, refunds and stock
 * on the platform through test/ routes, then drives the service in two ways: by pushes to
 * api/ElmCallAPI or api/ElmCallAPIWrite, or by direct calls such as ElmCallAPIRead and
 * WriteElmStock. The service saves pushed orders in the background, so the tests poll with Until
 * before checking rows. Every test uses its own store id, so tests sharing the database don't
 * touch each other's rows.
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
using Newtonsoft.Json.Linq;
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>The service's api/ route and the Ele.me platform's stand-in (ELMUrl), with the brand 1 app of db/data.sql.</summary>
    internal static class ElmFixture
    {
        /// <summary>
        /// The app id in gm_elm_acct, sent as "source" with every push and with the platform's test
        /// orders.
        /// </summary>
        public const string Source = "35711";
        /// <summary>
        /// Paths are appended to Stub without a leading slash, so ELMUrl must end with "/"; Service
        /// gets "/api/" appended.
        /// </summary>
        private static readonly string Stub = ConfigurationManager.AppSettings["ELMUrl"], Service = ConfigurationManager.AppSettings["ElmServiceUrl"];
        /// <summary>Order ids of this run: the service's queue folders outlive the database.</summary>
        private static readonly string Stamp = DateTime.Now.ToString("MMddHHmmss");
        /// <summary>The service's web root, where it keeps the queued pushes.</summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));

        /// <summary>
        /// Runs once, before any member of the fixture is used: it reads the brand 1 app's secret
        /// and access token and registers them with the platform under Source.
        /// </summary>
        static ElmFixture()
        {
            DataRow acct = Api.Rows("select app_secret, access_token from gm_elm_acct where app_id = :1", Source).Rows[0];
            Post("test/apps", new JObject { ["source"] = Source, ["secret"] = (string)acct[0], ["access_token"] = (string)acct[1] });
        }

        /// <summary>
        /// The id is "9", then the 10-digit Stamp, then n padded to three digits, so n 1 gives a
        /// 14-character id ending in "001". Refund ids swap the leading "9" for "8".
        /// </summary>
        public static string Id(int n) { return "9" + Stamp + n.ToString("D3"); }

        /// <summary>
        /// Sends the JSON text as the request body and returns the body of the answer unparsed.
        /// </summary>
        public static string Post(string path, JObject body)
        {
            using (WebClient web = new WebClient { Encoding = Encoding.UTF8 })
                return web.UploadString(Stub + path, body.ToString());
        }

        /// <summary>
        /// The answer must be JSON; it is parsed as any token, not just an object.
        /// </summary>
        public static JToken Get(string path)
        {
            using (WebClient web = new WebClient { Encoding = Encoding.UTF8 })
                return JToken.Parse(web.DownloadString(Stub + path));
        }

        /// <summary>A store of the brand (code E+id) on the platform, with its sales storage, POS and user, and items id+1 (spec 1, 10 in stock) and id+2 (spec 2, 4 in stock).</summary>
        public static void Store(int id, int brand = 1)
        {
            // Every key reuses id: storage, POS and user ids all equal the store id. Item codes
            // "E"+(id+1) and "E"+(id+2) are the upc values that Order sends, and the 10 and 4 in
            // stock are the numbers that the stock tests expect on the platform.
            Api.Exec("insert into gm_org (org_id, org_code, org_name, org_type, brand_id, org_status) values (" + id + ", 'E" + id + "', '饿店', 10011001, " + brand + ", 1)",
                "insert into gm_elm_online_org (org_id, status) values (" + id + ", 1)",
                "insert into bm_storage (storage_id, org_id, storage_code, storage_name, storage_type, status, create_date) values (" + id + ", " + id + ", 'K" + id + "', '仓', 30221001, 1, sysdate)",
                "insert into lm_pos_info (pos_id, storage_id, status, create_date) values (" + id + ", " + id + ", 1, sysdate)",
                "insert into gm_user (user_id, org_id, user_code, user_name, status, last_login_time) values (" + id + ", " + id + ", 'U" + id + "', '店长', 1, sysdate)",
                "insert into bm_item_info (item_id, item_code, item_name, brand_id, spec, sale_price, sales_tax, return_rate) values (" + (id + 1) + ", 'E" + (id + 1) + "', '奶瓶', " + brand + ", 1, 10, 13, 0), (" + (id + 2) + ", 'E" + (id + 2) + "', '奶粉', " + brand + ", 2, 20, 13, 0)",
                "insert into it_stock (flow_id, item_id, storage_id, stock_qty, route_qty, update_date) values (s_it_stock.nextval, " + (id + 1) + ", " + id + ", 10, 10, sysdate), (s_it_stock.nextval, " + (id + 2) + ", " + id + ", 4, 4, sysdate)");
        }

        /// <summary>Gives the platform an order of the store: 2 of item id+1 at 10.00 and 1 of id+2 at 20.00, the shop's income shopFee cents.</summary>
        public static void Order(string orderId, int store, int status = 1, int minutesAgo = 0, int shopFee = 3500, string upc = null, bool twoBags = false)
        {
            // Unix seconds, moved back by minutesAgo; the pull and auto-confirm tests use values
            // of 30, 40 and 600 to place orders inside or outside time windows.
            long created = DateTimeOffset.Now.AddMinutes(-minutesAgo).ToUnixTimeSeconds();
            JObject data = JObject.Parse(@"{user: {name: '张三', phone: '13800000000', address: '湖滨路1号', province: '浙江', city: '杭州', district: '上城', gender: '1'},
                discount: [{fee: 500, shop_rate: 200}]}");
            data["shop"] = new JObject { ["id"] = "E" + store, ["baidu_shop_id"] = store.ToString() };
            // Amounts are in cents. The shop_fee parameter becomes the shop's income; the default
            // 3500 shows up as shop_fee 35 on the saved order.
            data["order"] = new JObject
            {
                ["order_id"] = orderId, ["status"] = status, ["create_time"] = created, ["total_fee"] = 4600, ["user_fee"] = 4100, ["shop_fee"] = shopFee,
                ["send_fee"] = 500, ["package_fee"] = 100, ["discount_fee"] = 500, ["commission"] = 300, ["cold_box_fee"] = 0, ["base_logistics_amount"] = 400,
                ["pay_status"] = 2, ["pay_type"] = 2, ["order_from"] = 2, ["send_immediately"] = 1, ["business_type"] = 0, ["delivery_party"] = 1,
                ["need_invoice"] = 0, ["order_index"] = 1, ["down_flag"] = 0, ["latest_send_time"] = created + 3600
            };
            // Line one is 2 × 1000 cents of item store+1; setting upc replaces its item code so
            // that the line can name an item the ERP lacks.
            JObject first = new JObject { ["upc"] = upc ?? "E" + (store + 1), ["baidu_product_id"] = "P1", ["sub_biz_order_id"] = orderId + "1", ["product_name"] = "奶瓶", ["product_amount"] = 2, ["product_price"] = 1000 };
            JObject second = new JObject { ["upc"] = "E" + (store + 2), ["baidu_product_id"] = "P2", ["sub_biz_order_id"] = orderId + "2", ["product_name"] = "奶粉", ["product_amount"] = 1, ["product_price"] = 2000 };
            // With twoBags, each line sits in its own inner array; otherwise one inner array holds
            // both lines.
            data["products"] = twoBags ? new JArray { new JArray(first), new JArray(second) } : new JArray { new JArray(first, second) };
            Post("test/orders", new JObject { ["source"] = Source, ["data"] = data });
        }

        /// <summary>Gives the platform a refund of one item id+1 of the order at 10.00, in refund_status 10 (applied) or 50 (refunded).</summary>
        public static void Refund(string orderId, string refundId, int store, string status, int merchantIncome)
        {
            // One unit of item store+1 is refunded at 1000 cents, and the same status is set on
            // the line and on the refund.
            JObject sub = new JObject { ["upc"] = "E" + (store + 1), ["sub_biz_order_id"] = orderId + "1", ["custom_sku_id"] = "P1", ["apply_quantity"] = 1, ["refund_quantity"] = 1, ["apply_refund_user_amount"] = 1000, ["refund_user_amount"] = 1000, ["refund_status"] = status };
            JObject reverse = new JObject
            {
                ["refund_order_id"] = refundId, ["order_id"] = orderId, ["operator_role"] = "10", ["refund_status"] = status, ["is_refund_all"] = 0,
                ["apply_refund_user_amount"] = 1000, ["refund_user_amount"] = 1000, ["refund_reason_code"] = "7001", ["refund_reason_code_desc"] = "商品缺货",
                ["apply_time"] = DateTimeOffset.Now.ToUnixTimeMilliseconds(), ["sub_reverse_order_list"] = new JArray(sub)
            };
            // merchant_income is the shop's share after the refund; 3000 shows up as shop_fee 30
            // on the saved refund.
            Post("test/reverse", new JObject { ["order_id"] = orderId, ["merchant_income"] = merchantIncome, ["base_logistics_amount"] = 400, ["reverse"] = reverse });
        }

        /// <summary>Calls api/&lt;method&gt; of the service with the fields given.</summary>
        public static string Call(string method, params string[] fields)
        {
            NameValueCollection form = new NameValueCollection();
            // Fields alternate name and value; an odd count makes fields[i + 1] throw, and a
            // repeated name keeps only its last value.
            for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            using (WebClient web = new WebClient { Encoding = Encoding.UTF8 })
                return Encoding.UTF8.GetString(web.UploadValues(Service + "/api/" + method, form));
        }

        /// <summary>A platform push (api/ElmCallAPI or ElmCallAPIWrite) of the app; answers the body of the signed answer.</summary>
        public static JObject Push(string method, string cmd, JObject body, string guid = null)
        {
            // The body is sent as JSON text, and each push gets a fresh ticket. With
            // ElmCallAPIWrite, guid names the queued file "cmd#guid.dat", so tests pass their own
            // guid to find that file.
            JObject answer = JObject.Parse(Call(method, "cmd", cmd, "version", "3", "timestamp", DateTimeOffset.Now.ToUnixTimeSeconds().ToString(), "ticket", Guid.NewGuid().ToString(),
                "source", Source, "sign", "S", "encrypt", "", "body", body.ToString(), "guid", guid ?? Guid.NewGuid().ToString()));
            // The answer echoes the command, and its body field is itself a JSON string, so it is
            // parsed a second time.
            Assert.Equal(cmd, (string)answer["cmd"]);
            return JObject.Parse((string)answer["body"]);
        }

        /// <summary>
        /// The body of an order.status.push.
        /// </summary>
        public static JObject Status(string orderId, int status) { return new JObject { ["order_id"] = orderId, ["status"] = status }; }

        /// <summary>
        /// The body of an order.reverse.push, with the refund status carried in cur_reverse_event.
        /// </summary>
        public static JObject Reverse(string orderId, string refundId, string status)
        {
            return new JObject { ["order_id"] = orderId, ["refund_order_id"] = refundId, ["cur_reverse_event"] = new JObject { ["operator_role"] = "10", ["refund_status"] = status, ["reason_code"] = "7001", ["refund_reason_desc"] = "商品缺货" } };
        }

        /// <summary>Waits for the order fetched after order.create (the service fetches it in the background).</summary>
        public static bool Until(Func<bool> done)
        {
            // Polls up to 100 times at 100 ms, about ten seconds, and then checks once more, so a
            // condition met during the last sleep still counts.
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        /// <summary>
        /// Api.Value gives null when there is no row, so this waits for the master row to exist; a
        /// row whose oper_status is DBNull still counts.
        /// </summary>
        public static bool Saved(string orderId) { return Until(() => Api.Value("select oper_status from ot_elmordern_master where order_id = :1", orderId) != null); }

        /// <summary>
        /// Convert.ToString turns a missing row (null) into "", so checks against an oper_status
        /// code fail instead of throwing.
        /// </summary>
        public static string Oper(string orderId) { return Convert.ToString(Api.Value("select oper_status from ot_elmordern_master where order_id = :1", orderId)); }
    }

    /// <summary>Ele.me order integration: pushes, replay, pulls, auto-confirm, auto-pick and OAuth.</summary>
    public class ElmOrderTests
    {
        [Fact]
        public void APushedNewOrderIsFetchedAndSavedWithItsLinesPickRowAndNewOrderFlag()
        {
            const int store = 810000;
            ElmFixture.Store(store);
            string id = ElmFixture.Id(1);
            ElmFixture.Order(id, store);
            // The push is answered with errno 0 before the order is fetched; the master row shows
            // up later, so Saved waits for it.
            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPI", "order.create", new JObject { ["order_id"] = id, ["platform_shop_id"] = store })["errno"]);

            Assert.True(ElmFixture.Saved(id));
            DataRow m = Api.Rows("select org_id, oper_status, sheet_type, sheet_amt, sheet_qty, shop_fee, user_name, platform_delivery_fee, shop_delivery_fee from ot_elmordern_master where order_id = :1", id).Rows[0];
            // sheet_amt 40 = 2 × 10.00 + 1 × 20.00, sheet_qty 3 = 2 + 1, and shop_fee 35 comes
            // from the 3500 cents; the numeric columns come back as decimal.
            Assert.Equal(new object[] { (decimal)store, 30141001m, 10061104m, 40m, 3m, 35m, "张三", 3m, 2m }, m.ItemArray);
            // Each detail row is line:item offset:real_qty:large_real_qty; large_real_qty is
            // real_qty divided by spec, so item 2 (spec 2, qty 1) gives 0.5.
            Assert.Equal("1:1:2:2|2:2:1:0.5", string.Join("|", Api.Rows("select order_id, item_id - :2, real_qty, large_real_qty from ot_elmordern_detail where master_id = (select master_id from ot_elmordern_master where order_id = :1) order by order_id", id, store).Rows.Cast<DataRow>().Select(r => string.Join(":", r.ItemArray))));
            // A new order starts with a pick row of confirm_status 0 and pick_status 0.
            Assert.Equal("0:0", string.Join(":", Api.Rows("select confirm_status, pick_status from ot_elmordern_pick where order_id = :1", id).Rows[0].ItemArray));
            // The platform-side master keeps oper_status 2 and the order_status 1 that Order gave
            // it.
            Assert.Equal("2:1", string.Join(":", Api.Rows("select oper_status, order_status from ot_elmplat_master where order_id = :1", id).Rows[0].ItemArray));
            // The store's "ELD_" key in Redis reads "0" after the order arrives.
            Assert.Equal("0", new WebService().GetRedisValue("ELD_" + store));

            // the lines of an order packed in two bags are all saved
            string bags = ElmFixture.Id(2);
            ElmFixture.Order(bags, store, twoBags: true);
            ElmFixture.Push("ElmCallAPI", "order.create", new JObject { ["order_id"] = bags, ["platform_shop_id"] = store });
            Assert.True(ElmFixture.Saved(bags));
            // With one line per bag, the order is still saved with amount 40, quantity 3 and both
            // detail rows.
            Assert.Equal("40:3:2", string.Join(":", Api.Rows("select m.sheet_amt, m.sheet_qty, count(d.order_id) from ot_elmordern_master m join ot_elmordern_detail d on d.master_id = m.master_id where m.order_id = :1 group by m.sheet_amt, m.sheet_qty", bags).Rows[0].ItemArray));
        }

        [Fact]
        public void StatusPushesAcceptCompleteAndCancelOrdersAndACompletedOrderBecomesAPosSale()
        {
            const int store = 810100;
            ElmFixture.Store(store);
            string id = ElmFixture.Id(101), cancelled = ElmFixture.Id(102);
            foreach (string o in new[] { id, cancelled })
            {
                ElmFixture.Order(o, store);
                ElmFixture.Push("ElmCallAPI", "order.create", new JObject { ["order_id"] = o, ["platform_shop_id"] = store });
                Assert.True(ElmFixture.Saved(o));
            }

            // Status 5 is answered with errno 0 and moves oper_status from 30141001 to 30141002.
            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPI", "order.status.push", ElmFixture.Status(id, 5))["errno"]);
            Assert.Equal("30141002", ElmFixture.Oper(id));
            ElmFixture.Push("ElmCallAPI", "order.status.push", ElmFixture.Status(id, 1));
            // A later push of status 1 leaves the platform order_status at 5.
            Assert.Equal(5m, Api.Value("select order_status from ot_elmplat_master where order_id = :1", id));

            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPI", "order.status.push", ElmFixture.Status(id, 9))["errno"]);
            // Status 9 moves the order to 30141004 and writes a POS sale, whose sheet code is
            // stored in other1.
            Assert.Equal("30141004", ElmFixture.Oper(id));
            string sheet = (string)Api.Value("select other1 from ot_elmordern_master where order_id = :1", id);
            // Both lines are sold: item 1 × 2 and item 2 × 1, each with sale_way 10211001.
            Assert.Equal("1:2:10211001|2:1:10211001", string.Join("|", Api.Rows("select item_id - :2, real_qty, sale_way from lt_pos_sale_flow where sheet_code = :1 order by item_id", sheet, store).Rows.Cast<DataRow>().Select(r => string.Join(":", r.ItemArray))));
            // Two payments have the order id as pay_code: 35 (the shop fee) and 5 with num4 1,
            // which together make the 40 sheet amount.
            Assert.Equal("1:10069010:35:|2:10069000:5:1", string.Join("|", Api.Rows("select order_id, pay_way, pay_amt, num4 from lt_pos_pay_flow where sheet_code = :1 and pay_code = :2 order by order_id", sheet, id).Rows.Cast<DataRow>().Select(r => string.Join(":", r.ItemArray))));
            Assert.Equal(35m, Api.Value("select pay_amt from ot_order_sale_relate where sheet_code = :1 and order_id = :2", sheet, id));

            ElmFixture.Push("ElmCallAPI", "order.status.push", ElmFixture.Status(cancelled, 10));
            // Status 10 moves the order to 30141005, and other1 stays null, so no POS sheet was
            // written.
            Assert.Equal("30141005", ElmFixture.Oper(cancelled));
            Assert.IsType<DBNull>(Api.Value("select other1 from ot_elmordern_master where order_id = :1", cancelled));

            JObject unknown = ElmFixture.Push("ElmCallAPI", "order.status.push", ElmFixture.Status(ElmFixture.Id(103), 5));
            // A status push for an order the service never received is answered with errno 1 and a
            // message naming the order and the table.
            Assert.Equal(1, (int)unknown["errno"]);
            Assert.Equal("订单[" + ElmFixture.Id(103) + "]在OT_ELMPLAT_MASTER表不存在！", (string)unknown["error"]);
        }

        [Fact]
        public void AnOrderWithAnItemTheErpLacksIsNotSavedAndIsFetchedAgainWhenPushedAgain()
        {
            const int store = 810200;
            ElmFixture.Store(store);
            string id = ElmFixture.Id(201);
            // The first line's upc "E810209" matches no bm_item_info code yet, so the order cannot
            // be mapped to ERP items.
            ElmFixture.Order(id, store, upc: "E810209");
            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPI", "order.create", new JObject { ["order_id"] = id, ["platform_shop_id"] = store })["errno"]);
            // Nothing is expected to appear, so there is no condition to poll; a fixed two-second
            // wait gives the background fetch time to fail.
            Thread.Sleep(2000);
            Assert.Null(Api.Value("select master_id from ot_elmordern_master where order_id = :1", id));
            // The platform-side master is still saved, with oper_status 0, although the order
            // master is not.
            Assert.Equal(0m, Api.Value("select oper_status from ot_elmplat_master where order_id = :1", id));

            Api.Exec("insert into bm_item_info (item_id, item_code, item_name, brand_id, spec) values (810209, 'E810209', '新品', 1, 1)");
            JObject again = ElmFixture.Push("ElmCallAPI", "order.create", new JObject { ["order_id"] = id, ["platform_shop_id"] = store });
            // Once the item exists, a repeated create is answered with errno 1, and the message
            // says the order will be fetched again in the background.
            Assert.Equal(1, (int)again["errno"]);
            Assert.Contains("OT_ELMORDERN_MASTER不存在,将重新异步拉取订单", (string)again["error"]);
            Assert.True(ElmFixture.Saved(id));
            // With the master now present, a third create is answered with errno 0.
            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPI", "order.create", new JObject { ["order_id"] = id, ["platform_shop_id"] = store })["errno"]);
        }

        [Fact]
        public void ARefundPushedOrPulledIsQueriedSavedAndOnceRefundedBecomesAPosReturn()
        {
            const int store = 810300;
            ElmFixture.Store(store);
            // The refund id is the order id with its leading "9" changed to "8", so both fit the
            // same numbering.
            string id = ElmFixture.Id(301), refund = "8" + id.Substring(1), pulled = ElmFixture.Id(302);
            foreach (string o in new[] { id, pulled })
            {
                ElmFixture.Order(o, store, shopFee: 4000);
                ElmFixture.Push("ElmCallAPI", "order.create", new JObject { ["order_id"] = o, ["platform_shop_id"] = store });
                Assert.True(ElmFixture.Saved(o));
                // Both orders are completed first, so each has a POS sale that a refund can be
                // booked against.
                ElmFixture.Push("ElmCallAPI", "order.status.push", ElmFixture.Status(o, 9));
            }

            ElmFixture.Refund(id, refund, store, "10", 3000);
            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPI", "order.reverse.push", ElmFixture.Reverse(id, refund, "10"))["errno"]);
            // An applied refund (status 10) is saved as its own master row: oper 30151001, linked
            // to the original order, user_fee 10 from 1000 cents, quantity 1.
            Assert.Equal("30151001:" + id + ":10061111:10:1", string.Join(":", Api.Rows("select oper_status, orgi_order_id, sheet_type, user_fee, sheet_qty from ot_elmordern_master where order_id = :1", refund).Rows[0].ItemArray));
            // The store's "ELR_" key in Redis reads "0" after the refund arrives.
            Assert.Equal("0", new WebService().GetRedisValue("ELR_" + store));

            ElmFixture.Refund(id, refund, store, "50", 3000);
            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPI", "order.reverse.push", ElmFixture.Reverse(id, refund, "50"))["errno"]);
            // Once refunded (status 50), the refund row moves to 30151004, with refund_fee 10 and
            // shop_fee 30 from merchant_income 3000.
            Assert.Equal("30151004:10:30", string.Join(":", Api.Rows("select oper_status, refund_fee, shop_fee from ot_elmordern_master where order_id = :1", refund).Rows[0].ItemArray));
            // The original order also records refund_fee 10.
            Assert.Equal(10m, Api.Value("select refund_fee from ot_elmordern_master where order_id = :1", id));
            string sheet = (string)Api.Value("select other1 from ot_elmordern_master where order_id = :1", refund);
            // The return is a POS sheet for one unit of item 1 with sale_way 10211002, paid back
            // at 10.
            Assert.Equal("1:1:10211002", string.Join(":", Api.Rows("select item_id - :2, real_qty, sale_way from lt_pos_sale_flow where sheet_code = :1", sheet, store).Rows[0].ItemArray));
            Assert.Equal(10m, Api.Value("select pay_amt from lt_pos_pay_flow where sheet_code = :1", sheet));
            // the same refund pushed as refunded again changes nothing
            Assert.Equal(1, (int)ElmFixture.Push("ElmCallAPI", "order.reverse.push", ElmFixture.Reverse(id, refund, "50"))["errno"]);
            // The repeated refunded push, answered with errno 1, leaves the original's refund_fee
            // at 10 instead of adding it again.
            Assert.Equal(10m, Api.Value("select refund_fee from ot_elmordern_master where order_id = :1", id));

            string pulledRefund = "8" + pulled.Substring(1);
            ElmFixture.Refund(pulled, pulledRefund, store, "10", 3000);
            // ElmGetOrderReverse pulls an order's refunds directly, with no push, and saves the
            // applied refund as 30151001.
            Assert.Equal(0, (int)JObject.Parse(ElmFixture.Call("ElmGetOrderReverse", "orderId", pulled))["errno"]);
            Assert.Equal("30151001", ElmFixture.Oper(pulledRefund));

            JObject noOrder = ElmFixture.Push("ElmCallAPI", "order.reverse.push", ElmFixture.Reverse(ElmFixture.Id(303), "8" + ElmFixture.Id(303).Substring(1), "10"));
            Assert.Equal(1, (int)noOrder["errno"]);
            // A refund for an order the service does not have is answered with errno 1 and a
            // message ending in the not-found text.
            Assert.EndsWith("原单不存在！", (string)noOrder["error"]);
        }

        [Fact]
        public void QueuedPushesAreReplayedByTheReadTaskAndOneThatKeepsFailingIsArchivedAsAnError()
        {
            const int store = 810400;
            ElmFixture.Store(store);
            // Fixed guids name the queued files, so the test can find them in the queue and
            // archive folders.
            string id = ElmFixture.Id(401), unknown = ElmFixture.Id(402), create = Guid.NewGuid().ToString(), complete = Guid.NewGuid().ToString(), failing = Guid.NewGuid().ToString();
            ElmFixture.Order(id, store);
            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPIWrite", "order.create", new JObject { ["order_id"] = id, ["platform_shop_id"] = store }, create)["errno"]);
            Assert.True(ElmFixture.Saved(id));
            // Once processed, the queued create is moved to Archive/<order id>/ under the
            // service's web root.
            Assert.True(ElmFixture.Until(() => File.Exists(Path.Combine(ElmFixture.Root, "ElmServiceData", "Archive", id, "order.create#" + create + ".dat"))));

            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPIWrite", "order.status.push", ElmFixture.Status(id, 9), complete)["errno"]);
            // Both pushes are answered with errno 0, even the one for an unknown order, because
            // ElmCallAPIWrite only queues them.
            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPIWrite", "order.status.push", ElmFixture.Status(unknown, 5), failing)["errno"]);
            string refund = "8" + id.Substring(1);
            ElmFixture.Refund(id, refund, store, "10", 3000);
            Assert.Equal(0, (int)ElmFixture.Push("ElmCallAPIWrite", "order.reverse.push", ElmFixture.Reverse(id, refund, "10"))["errno"]);
            // The order is still 30141001, so the queued completion has not been applied yet.
            Assert.Equal("30141001", ElmFixture.Oper(id));

            // ElmCallAPIRead replays the queue: the order completes, the refund is saved, and the
            // completion's file is archived.
            JObject read = Api.Call("ElmCallAPIRead", new JObject());
            Assert.Equal("0000", (string)read["status"]);
            Assert.StartsWith("饿了么此次共查到", (string)read["message"]);
            Assert.Equal("30141004", ElmFixture.Oper(id));
            Assert.Equal("30151001", ElmFixture.Oper(refund));
            Assert.True(File.Exists(Path.Combine(ElmFixture.Root, "ElmServiceData", "Archive", id, "order.status.push#" + complete + ".dat")));

            // The push for the unknown order fails on replay and stays in its order's queue
            // folder.
            string queued = Path.Combine(ElmFixture.Root, "ElmServiceData", unknown, "order.status.push#" + failing + ".dat");
            Assert.True(File.Exists(queued));
            // Up to six more read runs are made, stopping as soon as the file is gone; after that
            // the file must be under ArchiveErr.
            for (int i = 0; i < 6 && File.Exists(queued); i++) Api.Call("ElmCallAPIRead", new JObject());
            Assert.False(File.Exists(queued));
            Assert.True(File.Exists(Path.Combine(ElmFixture.Root, "ElmServiceData", "ArchiveErr", unknown, "order.status.push#" + failing + ".dat")));
        }

        [Fact]
        public void PullsAndRefreshesFetchTheShopsOrdersAndBringSavedOnesToThePlatformsStatus()
        {
            const int store = 810500;
            ElmFixture.Store(store);
            // Store 810550 belongs to brand 2, which is used below to reach the missing-app
            // answer.
            ElmFixture.Store(810550, 2);
            string fresh = ElmFixture.Id(501), done = ElmFixture.Id(502), old = ElmFixture.Id(503), single = ElmFixture.Id(504);
            ElmFixture.Order(fresh, store, 1, 30);
            ElmFixture.Order(done, store, 9, 20);
            // The orders are 30, 20 and 600 minutes old; the two-hour window from `from` to `to`
            // excludes only `old`.
            ElmFixture.Order(old, store, 1, 600);
            string from = DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss"), to = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            JObject byShop = JObject.Parse(ElmFixture.Call("ElmBatchGetOrderByShopAndTime", "startTime", from, "endTime", to, "orgCode", "E" + store));
            Assert.Equal(0, (int)byShop["errno"]);
            // The shop pull reports two orders, fresh and done, and saves both in the background.
            Assert.Contains("总共[2]个订单", (string)byShop["error"]);
            Assert.True(ElmFixture.Saved(fresh) && ElmFixture.Saved(done));
            Assert.True(ElmFixture.Until(() => ElmFixture.Oper(done) == "30141004"));
            Assert.Equal("30141001", ElmFixture.Oper(fresh));
            // Completing `done` during the pull leaves a single master row for it.
            Assert.Equal(1L, Convert.ToInt64(Api.Value("select count(*) from ot_elmordern_master where order_id = :1", done)));
            // The order outside the window is not saved even on the platform side.
            Assert.Null(Api.Value("select master_id from ot_elmplat_master where order_id = :1", old));

            ElmFixture.Order(fresh, store, 5, 30);
            Assert.Equal(0, (int)JObject.Parse(ElmFixture.Call("ElmBatchGetOrderByTime", "startTime", from, "endTime", to, "orgCodes", "E" + store))["errno"]);
            // After the platform moves `fresh` to status 5, a time pull over the store's code
            // brings its oper_status to 30141002.
            Assert.Equal("30141002", ElmFixture.Oper(fresh));

            ElmFixture.Order(single, store);
            // GetElmOrder fetches a single order by id.
            Assert.Equal(0, (int)JObject.Parse(ElmFixture.Call("GetElmOrder", "orderId", single))["errno"]);
            Assert.True(ElmFixture.Saved(single));
            ElmFixture.Order(single, store, 10);
            // After the platform cancels `single`, ElmRefreshOrderDetail brings it to 30141005.
            Assert.Equal(0, (int)JObject.Parse(ElmFixture.Call("ElmRefreshOrderDetail", "orgId", store.ToString(), "orderId", single))["errno"]);
            Assert.Equal("30141005", ElmFixture.Oper(single));
            // For a brand-2 store, the answer has another shape: code -1 and the app-not-set
            // message instead of errno.
            Assert.Equal("{\"code\":-1,\"message\":\"ERP饿了么应用信息未设置\"}", ElmFixture.Call("ElmRefreshOrderDetail", "orgId", "810550", "orderId", single));
        }

        [Fact]
        public void DueOrdersAreConfirmedAndThenPickedAtThePlatformAndARefusalIsRecorded()
        {
            const int store = 810600;
            ElmFixture.Store(store);
            string due = ElmFixture.Id(601), recent = ElmFixture.Id(602), refused = ElmFixture.Id(603);
            ElmFixture.Order(due, store, 1, 40);
            ElmFixture.Order(recent, store, 1, 1);
            // `due` and `refused` were placed 40 minutes ago and `recent` 1 minute ago, so only
            // the two older orders are picked up by the auto-confirm.
            ElmFixture.Order(refused, store, 1, 40);
            foreach (string o in new[] { due, recent, refused })
            {
                ElmFixture.Push("ElmCallAPI", "order.create", new JObject { ["order_id"] = o, ["platform_shop_id"] = store });
                Assert.True(ElmFixture.Saved(o));
            }
            // After saving, the platform's copy of `refused` is set to status 9 before the
            // auto-confirm runs.
            ElmFixture.Order(refused, store, 9, 40);

            Assert.Equal("0000", (string)Api.Call("ElmOrderAutoConfirm", new JObject())["status"]);
            // Auto-confirm moved `due` to status 5 at the platform, set confirm_status 2 and
            // oper_status 30141002.
            Assert.Equal(5, (int)ElmFixture.Get("test/orders/" + due)["data"]["order"]["status"]);
            Assert.Equal("2:30141002", string.Join(":", Api.Rows("select p.confirm_status, m.oper_status from ot_elmordern_pick p join ot_elmordern_master m on m.order_id = p.order_id where p.order_id = :1", due).Rows[0].ItemArray));
            Assert.Equal("0:30141001", string.Join(":", Api.Rows("select p.confirm_status, m.oper_status from ot_elmordern_pick p join ot_elmordern_master m on m.order_id = p.order_id where p.order_id = :1", recent).Rows[0].ItemArray));
            // `recent` is left at 0, while `refused` gets confirm_status 1 and keeps oper_status
            // 30141001.
            Assert.Equal("1:30141001", string.Join(":", Api.Rows("select p.confirm_status, m.oper_status from ot_elmordern_pick p join ot_elmordern_master m on m.order_id = p.order_id where p.order_id = :1", refused).Rows[0].ItemArray));
            // The run is logged as log_type 7, with the order id and a task label in log_desc and
            // end_oper_status 2.
            Assert.Equal(2m, Api.Value("select end_oper_status from ot_elmplat_status_log where log_type = 7 and log_desc = :1", due + "|ERP计划任务自动接单"));

            Assert.Equal("0000", (string)Api.Call("ElmOrderAutoPickComplete", new JObject())["status"]);
            // The first pick run leaves `due` unpicked, although the platform already has it at
            // status 5.
            Assert.Equal(0m, Api.Value("select pick_status from ot_elmordern_pick where order_id = :1", due));
            ElmFixture.Push("ElmCallAPI", "order.status.push", ElmFixture.Status(due, 5));
            Assert.Equal("0000", (string)Api.Call("ElmOrderAutoPickComplete", new JObject())["status"]);
            Assert.True((bool)ElmFixture.Get("test/orders/" + due)["picked"]);
            // Only after the service receives the status 5 push does the next run pick the order
            // at the platform, setting pick_status 2 and oper_status 30141003.
            Assert.Equal("2:30141003", string.Join(":", Api.Rows("select p.pick_status, m.oper_status from ot_elmordern_pick p join ot_elmordern_master m on m.order_id = p.order_id where p.order_id = :1", due).Rows[0].ItemArray));
        }

        [Fact]
        public void TheAutoTasksGiveTheirDatabaseConnectionsBackWhenDone()
        {
            // Counts the PostgreSQL sessions open on the current database.
            Func<long> open = () => Convert.ToInt64(Api.Value("select count(*) from pg_stat_activity where datname = current_database()"));
            long before = open();
            for (int i = 0; i < 20; i++)
                foreach (string task in new[] { "ElmOrderAutoConfirm", "ElmOrderAutoPickComplete", "MtOrderAutoConfirm" })
                    Assert.Equal("0000", (string)Api.Call(task, new JObject())["status"]);
            // The three tasks run 20 times each, 60 calls in all; allowing only two sessions more
            // than before means a task that kept one connection per call would fail.
            Assert.InRange(open(), 0, before + 2);
        }

        [Fact]
        public void AnAuthorisationCodeIsExchangedOnceForTokensThatAreStoredOnTheBrandsAccount()
        {
            // An inactive account (status 0) for brand 810700, with no tokens yet.
            Api.Exec("insert into gm_elm_acct (elm_id, elm_name, brand_id, app_id, app_secret, status) values (810700, '授权', 810700, '810700', 'secret810700', 0)");
            // The platform is told that code CODE810700 belongs to this app.
            ElmFixture.Post("test/apps", new JObject { ["source"] = "810700", ["secret"] = "secret810700", ["code"] = "CODE810700" });

            // An empty auth_code is answered with status 1001.
            Assert.Equal("1001", (string)Api.Call("ElmAuthBackProcess", new JObject { ["auth_code"] = "", ["brandId"] = "810700" })["status"]);
            Assert.Equal("0000", (string)Api.Call("ElmAuthBackProcess", new JObject { ["auth_code"] = "CODE810700", ["brandId"] = "810700" })["status"]);
            DataRow acct = Api.Rows("select code, access_token, refresh_token, expires_in, memo, refresh_token_timeout from gm_elm_acct where elm_id = 810700").Rows[0];
            Assert.Equal("CODE810700", acct["CODE"]);
            Assert.Equal(32, ((string)acct["ACCESS_TOKEN"]).Length);
            // expires_in 2592000 seconds is 30 days (2592000 / 86400).
            Assert.Equal(2592000m, acct["EXPIRES_IN"]);
            Assert.Equal("ali810700|owner810700", acct["MEMO"]);
            // Only the date part is compared: the refresh token's timeout falls 60 days from
            // today.
            Assert.Equal(DateTime.Today.AddDays(60).ToString("yyyy-MM-dd"), ((string)acct["REFRESH_TOKEN_TIMEOUT"]).Substring(0, 10));

            Assert.Equal("1009", (string)Api.Call("ElmAuthBackProcess", new JObject { ["auth_code"] = "CODE810700", ["brandId"] = "810700" })["status"]);
            // Reusing the same code gives 1009 and leaves the stored access token unchanged.
            Assert.Equal(acct["ACCESS_TOKEN"], Api.Value("select access_token from gm_elm_acct where elm_id = 810700"));
        }
    }

    /// <summary>Ele.me item mapping and stock sync: the platform's stock brought to what IT_STOCK holds.</summary>
    public class ElmStockTests
    {
        /// <summary>
        /// The platform's stock for the shop, as a map from item code to quantity.
        /// </summary>
        private static JObject Shop(int store) { return (JObject)ElmFixture.Get("test/stock/E" + store); }

        /// <summary>Gives the platform the store's shop with the items given, or else every item mapped to the store (the brand's online items of all tests), at 0.</summary>
        private static void OnPlatform(int store, params int[] items)
        {
            // With no items given, every item mapped to the store in gm_elm_org_item_set is put on
            // the platform.
            var codes = items.Length > 0 ? items.Select(i => "E" + i) : Api.Rows("select i.item_code from gm_elm_org_item_set s join bm_item_info i on i.item_id = s.item_id where s.org_id = :1", store).Rows.Cast<DataRow>().Select(r => (string)r[0]);
            // Every listed item starts at 0 on the platform, so a later write shows as a change.
            ElmFixture.Post("test/stock", new JObject { ["shop_id"] = "E" + store, ["stocks"] = new JObject(codes.Select(c => new JProperty(c, 0))) });
        }

        private static void Online(params int[] items)
        {
            // One multi-row insert marks the items online with status 1; at least one item is
            // needed for the SQL to be valid.
            Api.Exec("insert into gm_elm_online_item (item_id, status) values " + string.Join(", ", items.Select(i => "(" + i + ", 1)")));
        }

        [Fact]
        public void TheBrandsOnlineItemsAreMappedToTheStoreAndItsStockIsWrittenToThePlatform()
        {
            const int store = 813000;
            ElmFixture.Store(store);
            Online(store + 1, store + 2);

            Assert.Equal("0000", (string)Api.Call("GetElmOrgItemInfo", new JObject())["status"]);
            // Mapping the brand's online items to the store makes both items active there (status
            // 1).
            Assert.Equal(2L, Convert.ToInt64(Api.Value("select count(*) from gm_elm_org_item_set where org_id = :1 and item_id in (:2, :3) and status = 1", store, store + 1, store + 2)));
            OnPlatform(store);
            Assert.Equal("0000", (string)Api.Call("WriteElmStock", new JObject { ["orgCodes"] = "E" + store })["status"]);
            Assert.Equal(10, (int)Shop(store)["E813001"]);
            Assert.Equal(4, (int)Shop(store)["E813002"]);
            // Writing sends the it_stock quantities 10 and 4 and sets num1 of the store's online
            // org to 1.
            Assert.Equal(1m, Api.Value("select num1 from gm_elm_online_org where org_id = :1", store));
        }

        [Fact]
        public void EveryRunWritesTheWholeStockAnotherBrandsItemIsUnmappedAndAStockThePlatformRefusesIsLogged()
        {
            const int store = 813100;
            ElmFixture.Store(store);
            ElmFixture.Store(813150, 2);
            // Item 813103 belongs to brand 2 but is mapped, with 6 in stock, to the brand-1 store
            // 813100.
            Api.Exec("insert into bm_item_info (item_id, item_code, item_name, brand_id, spec) values (813103, 'E813103', '他牌', 2, 1)",
                "insert into gm_elm_org_item_set (set_id, org_id, item_id, status) values (813103, 813100, 813103, 1)",
                "insert into it_stock (flow_id, item_id, storage_id, stock_qty, route_qty) values (s_it_stock.nextval, 813103, 813100, 6, 6)");
            Online(store + 1, store + 2, 813151);
            Api.Call("GetElmOrgItemInfo", new JObject());
            OnPlatform(store);
            // The mapping run sets the other brand's item to status 0.
            Assert.Equal(0m, Api.Value("select status from gm_elm_org_item_set where item_id = 813103"));
            Assert.Equal("0000", (string)Api.Call("WriteElmStock", new JObject { ["orgCodes"] = "E" + store })["status"]);
            // The unmapped item keeps its 0 on the platform rather than getting its 6 in stock.
            Assert.Equal(0, (int)Shop(store)["E813103"]);

            // 813101 is raised to 99 on the platform, so the next run shows whether it writes
            // every item or only changed ones.
            ElmFixture.Post("test/stock", new JObject { ["shop_id"] = "E" + store, ["stocks"] = new JObject { ["E813101"] = 99, ["E813102"] = 4, ["E813103"] = 0 } });
            // A route_qty of 1.5 for item 813102 is the stock that the platform refuses.
            Api.Exec("update it_stock set route_qty = 1.5 where item_id = 813102");
            string csvFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElmCsvLog", "E" + store + "错误日志.csv");
            // The shop's error CSV is deleted first, so the check below only sees this run's
            // lines.
            File.Delete(csvFile);
            JObject answer = Api.Call("WriteElmStock", new JObject { ["orgCodes"] = "E" + store + ",E813150" });
            Assert.Equal("2000", (string)answer["status"]);
            // Status 2000, and neither of the two stores counts as successful.
            Assert.StartsWith("生成店铺商品信息结束 共2条店铺,成功0个。", (string)answer["message"]);
            // 813101 is written back to 10, while the refused 813102 keeps 4 and the unmapped
            // 813103 stays at 0.
            Assert.True(JToken.DeepEquals(new JObject { ["E813101"] = 10, ["E813102"] = 4, ["E813103"] = 0 }, Shop(store)));
            // The CSV is read as GBK, and the refused item is logged with the quantity-not-valid
            // text.
            Assert.Contains("E813102,\t库存数量不合法", File.ReadAllText(csvFile, Encoding.GetEncoding("GBK")));
        }

        [Fact]
        public void TheChangeSyncWritesTheStockOfItemsChangedSinceItsLastRun()
        {
            const int store = 813200;
            ElmFixture.Store(store);
            Online(store + 1, store + 2);
            OnPlatform(store, store + 1, store + 2);
            Api.Call("GetElmOrgItemInfo", new JObject());

            Api.Call("WriteElmStockChange", new JObject { ["orgCodes"] = "E" + store });
            // The change sync runs in the background, so the platform's values are polled; the
            // first run writes both items.
            Assert.True(ElmFixture.Until(() => (int)Shop(store)["E813201"] == 10 && (int)Shop(store)["E813202"] == 4));
            // other1 of the store's online org becomes non-empty once the run is done, and it
            // marks that run.
            Assert.True(ElmFixture.Until(() => Convert.ToString(Api.Value("select other1 from gm_elm_online_org where org_id = :1", store)) != ""));

            Api.Exec("update it_stock set stock_qty = 3, update_date = sysdate where item_id = 813201",
                "update it_stock set stock_qty = 1, update_date = sysdate - 1 where item_id = 813202");
            Api.Call("WriteElmStockChange", new JObject { ["orgCodes"] = "E" + store });
            Assert.True(ElmFixture.Until(() => (int)Shop(store)["E813201"] == 3));
            // Only 813201 is written, so 813202 stays at 4 rather than 1.
            Assert.Equal(4, (int)Shop(store)["E813202"]);
        }

        [Fact]
        public void TheDailySyncWritesBatchFilesThatTheReadTaskSendsArchivesAndMarksComplete()
        {
            const int store = 813300;
            ElmFixture.Store(store);
            Online(store + 1, store + 2);
            OnPlatform(store, store + 1);
            Api.Call("GetElmOrgItemInfo", new JObject());
            // The day's marker file is Archive/ELM<MMdd>/E<store>.TXT under the base directory; it
            // is deleted so the day's sync can run again.
            string root = AppDomain.CurrentDomain.BaseDirectory, mark = Path.Combine(root, "Archive", "ELM" + DateTime.Now.ToString("MMdd"), "E" + store + ".TXT");
            File.Delete(mark);

            Assert.Equal("0000", (string)Api.Call("WriteElmStockAllSyncWrite", new JObject { ["orgCodes"] = "E" + store })["status"]);
            string queue = Path.Combine(root, "ElmServiceData", "E" + store);
            // The write task queues exactly one batch file for the store and sends nothing to the
            // platform yet.
            Assert.True(ElmFixture.Until(() => Directory.Exists(queue) && Directory.GetFiles(queue).Length == 1));
            string batch = Path.GetFileNameWithoutExtension(Directory.GetFiles(queue)[0]);
            Assert.Equal(0, (int)Shop(store)["E813301"]);

            Assert.Equal("0000", (string)Api.Call("WriteElmStockAllSyncRead", new JObject())["status"]);
            Assert.True(ElmFixture.Until(() => File.Exists(mark)));
            // The read task sends the batch, and the platform has only 813301 at 10, the one item
            // it was given.
            Assert.True(JToken.DeepEquals(new JObject { ["E813301"] = 10 }, Shop(store)));
            Assert.True(File.Exists(Path.Combine(root, "Archive", "ElmServiceData", "E" + store, batch)));
            Assert.Empty(Directory.GetFiles(queue));
            // The batch is archived, the queue is emptied, and the store's stock rows end with a
            // maximum flow_type of 0.
            Assert.True(ElmFixture.Until(() => Convert.ToString(Api.Value("select max(flow_type) from gm_elm_org_item_stock where org_code = :1", "E" + store)) == "0"));

            Api.Call("WriteElmStockAllSyncWrite", new JObject { ["orgCodes"] = "E" + store });
            Thread.Sleep(1000);
            // With the marker present, a second write run queues no batch within a second.
            Assert.False(Directory.Exists(queue) && Directory.GetFiles(queue).Length > 0);
        }
    }
}
