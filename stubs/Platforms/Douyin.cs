// Stand-in for the Douyin life-service API (see Program.cs). It keeps the group-buy coupons a caller
// gives it (POST /douyin/test/coupons, JSON {client_key, client_secret, codes: [...]}: answers the
// order's share link), and serves the share link's redirect (/douyin/s/<order>), client tokens
// (/douyin/oauth/client_token/) and the coupon prepare, verify and cancel calls
// (/douyin/goodlife/v1/fulfilment/certificate/...), checking tokens and the requests' signatures.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Platforms
{
    public static class Douyin
    {
        private class Coupon
        {
            public string OrderId, Code, EncryptedCode, CertificateId, VerifyId, PoiId;
            public int Amount;
        }

        private static readonly Dictionary<string, string> Secrets = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> Owners = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> VerifyTokens = new Dictionary<string, string>();
        private static readonly List<Coupon> Coupons = new List<Coupon>();
        private static long next = 7000000000000000000L;

        public static string Handle(HttpListenerContext ctx, string path, string body)
        {
            lock (Coupons)
            {
                path = path.TrimEnd('/');
                if (path == "test/coupons") return Give(ctx, JObject.Parse(body));
                if (path.StartsWith("s/"))
                {
                    ctx.Response.StatusCode = 302;
                    ctx.Response.RedirectLocation = "http://" + ctx.Request.Url.Authority + "/douyin/share?object_id=" + path.Substring(2) + "&share_from=poi";
                    return "";
                }
                if (path == "oauth/client_token") return ClientToken(body);

                string client = ctx.Request.Headers["x-life-clientkey"], token = ctx.Request.Headers["access-token"], owner;
                if (client == null || token == null || !Tokens.TryGetValue(token, out owner) || owner != client)
                    return Error(2190008, "access_token无效");
                switch (path)
                {
                    case "goodlife/v1/fulfilment/certificate/prepare": return Prepare(client, ctx.Request.QueryString["encrypted_data"]);
                    case "goodlife/v1/fulfilment/certificate/verify": return Signed(client, ctx, body, Verify);
                    case "goodlife/v1/fulfilment/certificate/cancel": return Signed(client, ctx, body, Cancel);
                }
                ctx.Response.StatusCode = 404;
                return "not found";
            }
        }

        private static string Id() { return (++next).ToString(); }

        private static string Give(HttpListenerContext ctx, JObject req)
        {
            string client = (string)req["client_key"], orderId = Id();
            Secrets[client] = (string)req["client_secret"];
            Owners[orderId] = client;
            foreach (string code in req["codes"])
                Coupons.Add(new Coupon { OrderId = orderId, Code = code, EncryptedCode = Convert.ToBase64String(Encoding.UTF8.GetBytes(orderId + ":" + code)), CertificateId = Id(), Amount = (int?)req["amount"] ?? 100 });
            return "http://" + ctx.Request.Url.Authority + "/douyin/s/" + orderId;
        }

        private static string ClientToken(string body)
        {
            var form = Regex.Matches(body, "name=\"(\\w+)\"\r\n\r\n(.*?)\r\n").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            string client, secret, known;
            form.TryGetValue("client_key", out client);
            form.TryGetValue("client_secret", out secret);
            if (!form.TryGetValue("grant_type", out known) || known != "client_credential")
                return Error(10002, "grant_type不支持");
            if (client == null || !Secrets.TryGetValue(client, out known) || known != secret)
                return Error(10013, "client_key或client_secret错误");
            string token = "clt." + Guid.NewGuid().ToString("N");
            Tokens[token] = client;
            // This stub reports expires_in 7200 but never removes or times out a token, so a token
            // stays accepted for the whole process run. The platform's client tokens lapse after
            // the stated seconds.
            return Data(new JObject { ["access_token"] = token, ["expires_in"] = 7200 });
        }

        private static string Prepare(string client, string orderId)
        {
            string owner;
            if (orderId == null || !Owners.TryGetValue(orderId, out owner) || owner != client)
                return Error(1208, "订单不存在");
            string verifyToken = Guid.NewGuid().ToString();
            VerifyTokens[verifyToken] = orderId;
            var certs = new JArray(Coupons.Where(c => c.OrderId == orderId && c.VerifyId == null).Select(c => new JObject
            {
                ["encrypted_code"] = c.EncryptedCode,
                ["amount"] = new JObject { ["original_amount"] = c.Amount, ["pay_amount"] = c.Amount },
                ["sku"] = new JObject { ["title"] = "团购券", ["sku_id"] = orderId }
            }));
            return Data(new JObject { ["verify_token"] = verifyToken, ["order_id"] = orderId, ["certificates"] = certs });
        }

        /// <summary>Checks the signature (SHA-256 of the secret and the body's fields but sign, k=v by key, joined with &amp;) of a POST.</summary>
        private static string Signed(string client, HttpListenerContext ctx, string body, Func<JObject, string> action)
        {
            JObject req = JObject.Parse(body);
            string content = string.Join("&", req.Properties().Where(p => p.Name != "sign").OrderBy(p => p.Name, StringComparer.InvariantCulture)
                .Select(p => p.Name.ToLower() + "=" + (p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None))));
            string sign;
            using (var sha = SHA256.Create())
                sign = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Secrets[client] + content)).Select(b => b.ToString("x2")));
            if (ctx.Request.Headers["x-life-sign"] != sign || (string)req["sign"] != sign || (string)req["client_key"] != client)
                return Error(2100005, "签名校验失败");
            return action(req);
        }

        private static string Verify(JObject req)
        {
            string orderId;
            if (!VerifyTokens.TryGetValue((string)req["verify_token"] ?? "", out orderId))
                return Error(1209, "verify_token无效");
            var results = new JArray();
            foreach (string code in (JArray)req["encrypted_codes"])
            {
                Coupon c = Coupons.FirstOrDefault(x => x.OrderId == orderId && x.EncryptedCode == code);
                var r = new JObject { ["origin_code"] = code };
                if (c == null) { r["result"] = 1; r["msg"] = "券码不存在"; }
                else if (c.VerifyId != null) { r["result"] = 2; r["msg"] = "券码已核销"; }
                else
                {
                    c.VerifyId = Id();
                    c.PoiId = (string)req["poi_id"];
                    r["result"] = 0; r["msg"] = "";
                    r["code"] = c.Code; r["verify_id"] = c.VerifyId; r["certificate_id"] = c.CertificateId; r["order_id"] = orderId;
                }
                results.Add(r);
            }
            return Data(new JObject { ["verify_results"] = results });
        }

        private static string Cancel(JObject req)
        {
            Coupon c = Coupons.FirstOrDefault(x => x.VerifyId != null && x.VerifyId == (string)req["verify_id"] && x.CertificateId == (string)req["certificate_id"]);
            if (c == null) return Error(1210, "核销记录不存在");
            c.VerifyId = null;
            c.PoiId = null;
            return Data(new JObject());
        }

        private static string Data(JObject data)
        {
            data["error_code"] = 0;
            data["description"] = "success";
            return new JObject { ["data"] = data, ["extra"] = new JObject { ["error_code"] = 0, ["description"] = "success", ["logid"] = Guid.NewGuid().ToString("N") } }.ToString(Formatting.None);
        }

        private static string Error(int code, string description)
        {
            return new JObject { ["data"] = new JObject { ["error_code"] = code, ["description"] = description }, ["extra"] = new JObject { ["error_code"] = code, ["description"] = description } }.ToString(Formatting.None);
        }
    }
}
