// Stand-in for the Meituan open platform (see Program.cs). It keeps what a caller gives it, by app:
// orders (POST /mt/test/orders, JSON {app_id, app_secret, orders: [order detail as the platform
// gives it]}), after-sale orders (POST /mt/test/refunds, {app_id, app_secret, refunds: [...]}) and
// the retail items of a store (POST /mt/test/skus, {app_id, app_secret, app_poi_code, skus:
// {code: stock}}); GET /mt/test/orders?order_id= and /mt/test/stock?app_poi_code= read them back.
// It serves the signed calls (sig = md5(address?params by key, empty ones left out + secret)) of
// /mt/api/v1/...: order detail, order ids by day sequence, after-sale orders, refund detail,
// confirm, pickup complete and retail sku stock, answering from what it keeps.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Platforms
{
    public static class Mt
    {
        private static readonly Dictionary<string, string> Secrets = new Dictionary<string, string>();
        private static readonly Dictionary<string, JObject> Orders = new Dictionary<string, JObject>();
        private static readonly List<JObject> Refunds = new List<JObject>();
        private static readonly Dictionary<string, Dictionary<string, decimal>> Stock = new Dictionary<string, Dictionary<string, decimal>>();

        public static string Handle(HttpListenerContext ctx, string path, string body)
        {
            lock (Orders)
            {
                path = path.TrimEnd('/');
                NameValueCollection q = ctx.Request.QueryString;
                if (path.StartsWith("test/")) return Test(ctx, path.Substring(5), body, q);

                NameValueCollection p = ctx.Request.HttpMethod == "POST" ? HttpUtility.ParseQueryString(body) : q;
                string app = p["app_id"] ?? "", secret;
                if (!Secrets.TryGetValue(app, out secret)) return Error(701, "app_id不存在");
                string text = "http://" + ctx.Request.Url.Authority + ctx.Request.Url.AbsolutePath + "?"
                    + string.Join("&", p.AllKeys.Where(k => k != "sig" && p[k] != "").OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + p[k])) + secret;
                if (p["sig"] != Md5(text)) return Error(703, "签名验证错误");

                string poi = p["app_poi_code"];
                switch (path.Replace("api/v1/", ""))
                {
                    case "order/getOrderDetail": return Order(app, p["order_id"], o => Data(o));
                    case "order/confirm": return Order(app, p["order_id"], o => Step(o, "status", "4", "订单已经确认，订单无法反确认"));
                    case "order/preparationMealComplete": return Order(app, p["order_id"], o => Step(o, "pick_status", "1", "商家已完成拣货，不能重复操作"));
                    case "ecommerce/order/getOrderIdByDaySeq":
                        int from, to;
                        if (!int.TryParse(p["day_seq_start"], out from) || !int.TryParse(p["day_seq_end"], out to)) return Error(1001, "流水号参数错误");
                        var ids = Day(app, poi, p["date_time"]).Where(o => (int)o["day_seq"] >= from && (int)o["day_seq"] <= to).OrderBy(o => (int)o["day_seq"]);
                        return Data(new JObject { ["result"] = "ok", ["order_ids"] = new JArray(ids.Select(o => (long)o["order_id"])) });
                    case "order/getOrderDaySeq":
                        return Data(new JObject { ["result"] = "ok", ["day_seq"] = Day(app, poi, DateTime.Now.ToString("yyyyMMdd")).Select(o => (int)o["day_seq"]).DefaultIfEmpty(0).Max() });
                    case "order/getOrderIdByDaySeq":
                        JObject found = Day(app, poi, p["date_time"]).FirstOrDefault(o => (string)o["day_seq"] == p["day_seq"]);
                        return found == null ? Error(808, "订单不存在") : Data(new JObject { ["result"] = "ok", ["order_id"] = found["order_id"] });
                    case "ecommerce/order/getOrderRefundDetail":
                        return Data(new JArray(Refunds.Where(r => (string)r["app_id"] == app && (string)r["order_id"] == p["wm_order_id_view"])));
                    case "ecommerce/order/getAfterSaleOrders":
                        long start, end;
                        if (!long.TryParse(p["start_time"], out start) || !long.TryParse(p["end_time"], out end) || start > end) return Error(1001, "时间参数错误");
                        var list = Refunds.Where(r => (string)r["app_id"] == app && Orders.ContainsKey((string)r["order_id"])
                            && (string)Orders[(string)r["order_id"]]["app_poi_code"] == poi && (long)r["ctime"] >= start && (long)r["ctime"] <= end);
                        // Every matching after-sale order comes back in one page, with an empty
                        // vernier and has_next false; the platform pages this list and uses
                        // vernier and has_next to ask for the next page.
                        return new JObject { ["data"] = new JArray(list), ["extra_info"] = new JObject { ["vernier"] = "", ["has_next"] = false } }.ToString(Formatting.None);
                    case "retail/sku/stock": return SkuStock(app + "/" + poi, p["food_data"]);
                }
                ctx.Response.StatusCode = 404;
                return "not found";
            }
        }

        private static string Test(HttpListenerContext ctx, string what, string body, NameValueCollection q)
        {
            if (ctx.Request.HttpMethod == "GET")
            {
                JObject order;
                if (what == "orders") return Orders.TryGetValue(q["order_id"] ?? "", out order) ? order.ToString(Formatting.None) : "";
                Dictionary<string, decimal> skus;
                if (what == "stock") return Stock.TryGetValue(q["app_id"] + "/" + q["app_poi_code"], out skus) ? JsonConvert.SerializeObject(skus) : "{}";
            }
            else
            {
                JObject req = JObject.Parse(body);
                string app = (string)req["app_id"];
                Secrets[app] = (string)req["app_secret"];
                switch (what)
                {
                    case "orders":
                        foreach (JObject o in req["orders"]) { o["app_id"] = app; Orders[(string)o["order_id"]] = o; }
                        return "ok";
                    case "refunds":
                        foreach (JObject r in req["refunds"]) { r["app_id"] = app; Refunds.RemoveAll(x => (string)x["refund_id"] == (string)r["refund_id"]); Refunds.Add(r); }
                        return "ok";
                    case "skus":
                        Stock[app + "/" + req["app_poi_code"]] = req["skus"].ToObject<Dictionary<string, decimal>>();
                        return "ok";
                }
            }
            ctx.Response.StatusCode = 404;
            return "not found";
        }

        private static string Order(string app, string orderId, Func<JObject, string> action)
        {
            JObject o;
            if (orderId == null || !Orders.TryGetValue(orderId, out o) || (string)o["app_id"] != app) return Error(808, "订单不存在");
            return action(o);
        }

        /// <summary>Moves the order to the step once; a second time answers the platform's refusal.</summary>
        private static string Step(JObject o, string field, string value, string refusal)
        {
            if ((string)o["status"] == "9") return Error(808, "订单已取消");
            if ((string)o[field] == value) return Error(808, refusal);
            o[field] = value;
            return Data("ok");
        }

        /// <summary>The app's orders of a store on a day (yyyyMMdd of their ctime).</summary>
        private static IEnumerable<JObject> Day(string app, string poi, string day)
        {
            return Orders.Values.Where(o => (string)o["app_id"] == app && (string)o["app_poi_code"] == poi
                && DateTimeOffset.FromUnixTimeSeconds((long)o["ctime"]).LocalDateTime.ToString("yyyyMMdd") == day);
        }

        /// <summary>Sets the stock of the store's items; the items the store does not sell, or a bad stock,
        /// are refused in error_list (result_code 2 some, 3 all refused; 4 food_data not a JSON array).</summary>
        private static string SkuStock(string store, string foodData)
        {
            JArray foods;
            Dictionary<string, decimal> skus;
            try { foods = JArray.Parse(foodData ?? ""); }
            catch (JsonException) { return new JObject { ["data"] = "ng", ["result_code"] = 4, ["error"] = "food_data格式错误" }.ToString(Formatting.None); }
            if (!Stock.TryGetValue(store, out skus)) skus = Stock[store] = new Dictionary<string, decimal>();
            var refused = new JArray();
            foreach (JObject food in foods)
                foreach (JObject sku in food["skus"])
                {
                    string code = (string)sku["sku_id"];
                    decimal stock;
                    if (!skus.ContainsKey(code)) refused.Add(new JObject { ["app_spu_code"] = (string)food["app_food_code"], ["error_msg"] = "商品[" + code + "]不存在" });
                    else if (!decimal.TryParse((string)sku["stock"], out stock) || stock < 0) refused.Add(new JObject { ["app_spu_code"] = (string)food["app_food_code"], ["error_msg"] = "库存不合法" });
                    else skus[code] = stock;
                }
            int result = refused.Count == 0 ? 1 : refused.Count < foods.Count ? 2 : 3;
            var errors = refused.Count == 0 ? new JArray() : new JArray(new JObject { ["code"] = 1, ["msg"] = refused.ToString(Formatting.None) });
            return new JObject { ["data"] = result == 1 ? "ok" : "ng", ["result_code"] = result, ["error_list"] = errors }.ToString(Formatting.None);
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        private static string Data(JToken data)
        {
            return new JObject { ["data"] = data }.ToString(Formatting.None);
        }

        private static string Error(int code, string msg)
        {
            return new JObject { ["data"] = "ng", ["error"] = new JObject { ["code"] = code, ["msg"] = msg } }.ToString(Formatting.None);
        }
    }
}
