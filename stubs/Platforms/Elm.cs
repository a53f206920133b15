// Stand-in for the Ele.me open platform (see Program.cs). A caller gives it apps (POST /elm/test/apps,
// JSON {source, secret, access_token?, code?}: the app's secret, a token it accepts and an
// authorisation code it may exchange once), orders (POST /elm/test/orders, {source, data}: data as
// order.get answers it), refunds (POST /elm/test/reverse, {order_id, merchant_income,
// base_logistics_amount, reverse}: an entry of order.reverse.query's reverse_order_list, replacing the one of its refund_order_id) and a shop's
// items with their stock (POST /elm/test/stock, {shop_id, stocks: {upc: qty}}); GET /elm/test/orders/<id>
// and /elm/test/stock/<shop> show what it holds. It answers the open API (POST /elm/, the form fields
// source, cmd, body, ticket, timestamp, version, encrypt, access_token and sign, the upper-case MD5 of
// the fields but sign and the app's secret, k=v joined with & by key): order.get, order.list,
// order.confirm, order.pickcomplete, order.reverse.query and sku.stock.update.batch; and the OAuth
// token address (POST /elm/oauth/token, grant_type authorization_code).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Platforms
{
    public static class Elm
    {
        private class Order
        {
            public string Source;
            public JObject Data;
            public bool Picked;
            public JObject Reverse = new JObject { ["reverse_order_list"] = new JArray() };
        }

        private static readonly Dictionary<string, string> Secrets = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> Codes = new Dictionary<string, string>();
        private static readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        private static readonly Dictionary<string, Dictionary<string, int>> Stock = new Dictionary<string, Dictionary<string, int>>();

        public static string Handle(HttpListenerContext ctx, string path, string body)
        {
            lock (Orders)
            {
                path = path.TrimEnd('/');
                Order order;
                Dictionary<string, int> stock;
                if (ctx.Request.HttpMethod == "GET" && path.StartsWith("test/orders/") && Orders.TryGetValue(path.Substring(12), out order))
                    return new JObject { ["data"] = order.Data, ["picked"] = order.Picked }.ToString(Formatting.None);
                if (ctx.Request.HttpMethod == "GET" && path.StartsWith("test/stock/"))
                    return JsonConvert.SerializeObject(Stock.TryGetValue(path.Substring(11), out stock) ? stock : new Dictionary<string, int>());
                switch (path)
                {
                    case "test/apps": return Give(JObject.Parse(body));
                    case "test/orders":
                        JObject req = JObject.Parse(body);
                        string id = (string)req["data"]["order"]["order_id"];
                        Orders[id] = new Order { Source = (string)req["source"], Data = (JObject)req["data"] };
                        return id;
                    case "test/reverse":
                        req = JObject.Parse(body);
                        order = Orders[(string)req["order_id"]];
                        order.Reverse["merchant_income"] = req["merchant_income"];
                        order.Reverse["base_logistics_amount"] = req["base_logistics_amount"];
                        JArray list = (JArray)order.Reverse["reverse_order_list"];
                        foreach (JToken old in list.Where(r => (string)r["refund_order_id"] == (string)req["reverse"]["refund_order_id"]).ToList()) old.Remove();
                        list.Add(req["reverse"]);
                        return "ok";
                    case "test/stock":
                        req = JObject.Parse(body);
                        Stock[(string)req["shop_id"]] = req["stocks"].ToObject<Dictionary<string, int>>();
                        return "ok";
                    case "oauth/token": return Token(HttpUtility.ParseQueryString(body));
                    case "": return Api(HttpUtility.ParseQueryString(body));
                }
                ctx.Response.StatusCode = 404;
                return "not found";
            }
        }

        private static string Give(JObject app)
        {
            string source = (string)app["source"];
            Secrets[source] = (string)app["secret"];
            if (app["access_token"] != null) Tokens[(string)app["access_token"]] = source;
            if (app["code"] != null) Codes[(string)app["code"]] = source;
            return "ok";
        }

        private static string Token(System.Collections.Specialized.NameValueCollection form)
        {
            string client = form["client_id"], secret, owner;
            // Only the authorization_code grant is accepted here. A refresh_token grant, which the
            // platform's token address also takes, gets unsupported_grant_type in this stub.
            if (form["grant_type"] != "authorization_code")
                return new JObject { ["error"] = "unsupported_grant_type", ["error_description"] = "grant_type不支持" }.ToString(Formatting.None);
            if (client == null || !Secrets.TryGetValue(client, out secret) || secret != form["client_secret"])
                return new JObject { ["error"] = "invalid_client", ["error_description"] = "client_id或client_secret错误" }.ToString(Formatting.None);
            if (form["code"] == null || !Codes.TryGetValue(form["code"], out owner) || owner != client)
                return new JObject { ["error"] = "invalid_grant", ["error_description"] = "code无效" }.ToString(Formatting.None);
            Codes.Remove(form["code"]);
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = client;
            // The stated expires_in and refresh_token_timeout are never enforced: a token stays
            // valid for the process run, and the refresh token is not stored anywhere, unlike the
            // platform, where both expire and a refresh token can be exchanged.
            return new JObject
            {
                ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = 2592000, ["refresh_token"] = Guid.NewGuid().ToString("N"),
                ["refresh_token_timeout"] = DateTime.Now.AddDays(60).ToString("yyyyMMddHHmmss"), ["aliId"] = "ali" + client, ["resource_owner"] = "owner" + client
            }.ToString(Formatting.None);
        }

        /// <summary>Upper-case MD5 of the non-empty fields but sign, k=v joined with &amp; in key order.</summary>
        private static string Sign(IDictionary<string, string> fields)
        {
            string content = string.Join("&", new SortedDictionary<string, string>(fields).Where(f => f.Key != "sign" && !string.IsNullOrEmpty(f.Value)).Select(f => f.Key + "=" + f.Value));
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(content)).Select(b => b.ToString("X2")));
        }

        private static string Api(System.Collections.Specialized.NameValueCollection form)
        {
            Dictionary<string, string> fields = form.AllKeys.Where(k => k != null).ToDictionary(k => k, k => form[k]);
            string source = form["source"] ?? "", secret, owner;
            JObject body;
            if (!Secrets.TryGetValue(source, out secret))
                body = Result(1001, "source不存在");
            else if (form["sign"] != Sign(new Dictionary<string, string>(fields) { ["secret"] = secret }))
                body = Result(1002, "签名错误");
            else if (form["access_token"] == null || !Tokens.TryGetValue(form["access_token"], out owner) || owner != source)
                body = Result(1003, "access_token无效");
            else
            {
                try { body = Command(source, form["cmd"], JObject.Parse(form["body"] ?? "{}")); }
                catch (JsonException) { body = Result(1004, "body不是合法的JSON"); }
            }
            var answer = new Dictionary<string, string>
            {
                ["body"] = body.ToString(Formatting.None), ["cmd"] = "resp." + form["cmd"], ["encrypt"] = "", ["source"] = source,
                ["ticket"] = form["ticket"], ["timestamp"] = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString(), ["version"] = "3"
            };
            answer["sign"] = secret == null ? "" : Sign(new Dictionary<string, string>(answer) { ["secret"] = secret });
            JObject json = JObject.FromObject(answer);
            json["body"] = body;
            return json.ToString(Formatting.None);
        }

        private static JObject Command(string source, string cmd, JObject req)
        {
            Order order = null;
            string orderId = (string)req["order_id"];
            if ((cmd ?? "").StartsWith("order.") && cmd != "order.list" && (orderId == null || !Orders.TryGetValue(orderId, out order) || order.Source != source))
                return Result(301, "订单不存在");
            JToken status = order == null ? null : order.Data["order"]["status"];
            switch (cmd)
            {
                case "order.get":
                    return Result(0, "success", order.Data);
                case "order.confirm":
                    if ((int)status != 1) return Result(302, "订单状态不允许确认");
                    order.Data["order"]["status"] = 5;
                    return Result(0, "success", new JObject());
                case "order.pickcomplete":
                    if ((int)status != 5 || order.Picked) return Result(303, "订单状态不允许拣货完成");
                    order.Picked = true;
                    return Result(0, "success", new JObject());
                case "order.reverse.query":
                    JObject reverse = (JObject)order.Reverse.DeepClone();
                    reverse["order_id"] = orderId;
                    return Result(0, "success", reverse);
                case "order.list":
                    return Result(0, "success", List(source, req));
                case "sku.stock.update.batch":
                    return StockUpdate((string)req["shop_id"], (string)req["upc_stocks"] ?? "");
            }
            return Result(404, "cmd不存在");
        }

        private static JObject List(string source, JObject req)
        {
            long start = (long?)req["start_time"] ?? 0, end = (long?)req["end_time"] ?? long.MaxValue;
            int page = (int?)req["page"] ?? 1, size = (int?)req["page_size"] ?? 20;
            List<JObject> found = Orders.Values.Select(o => o.Data)
                .Where(d => Orders[(string)d["order"]["order_id"]].Source == source && (string)d["shop"]["id"] == (string)req["shop_id"])
                .Where(d => (long)d["order"]["create_time"] >= start && (long)d["order"]["create_time"] <= end)
                .Where(d => req["status"] == null || (string)d["order"]["status"] == (string)req["status"])
                .OrderBy(d => (long)d["order"]["create_time"]).ToList();
            return new JObject
            {
                ["total"] = found.Count, ["page"] = page, ["pages"] = (found.Count + size - 1) / size,
                ["list"] = new JArray(found.Skip((page - 1) * size).Take(size).Select(d => new JObject
                {
                    ["order_id"] = d["order"]["order_id"], ["shop_id"] = d["shop"]["id"], ["baidu_shop_id"] = d["shop"]["baidu_shop_id"],
                    ["order_status"] = d["order"]["status"], ["create_time"] = d["order"]["create_time"]
                }))
            };
        }

        /// <summary>Sets the stock of the shop's items given as "upc:qty;upc:qty"; an unknown item or a bad quantity fails alone.</summary>
        private static JObject StockUpdate(string shop, string upcStocks)
        {
            Dictionary<string, int> stock;
            if (shop == null || !Stock.TryGetValue(shop, out stock))
                return Result(20253, "【API】通过入参未查询到商户信息，请确认店铺已入淘且通过审批！");
            JArray failed = new JArray();
            foreach (string pair in upcStocks.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = pair.Split(':');
                int qty;
                if (!stock.ContainsKey(p[0])) failed.Add(new JObject { ["upc"] = p[0], ["error_msg"] = "商品不存在" });
                else if (p.Length != 2 || !int.TryParse(p[1], out qty) || qty < 0) failed.Add(new JObject { ["upc"] = p[0], ["error_msg"] = "库存数量不合法" });
                else stock[p[0]] = qty;
            }
            if (failed.Count == 0) return Result(0, "success", new JObject());
            return Result(20200, new JObject { ["failed_list"] = failed }.ToString(Formatting.None));
        }

        private static JObject Result(int errno, string error, JToken data = null)
        {
            return new JObject { ["errno"] = errno, ["error"] = error, ["data"] = data };
        }
    }
}
