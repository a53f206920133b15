// Stand-in for WeChat Pay (see Program.cs): it keeps the merchants' paid orders a caller gives it
// (POST /wechat/test/orders, form fields mch_id, key, out_trade_no, total_fee: answers the
// transaction id) and refunds them (POST /wechat/secapi/pay/refund, the signed XML of the refund
// API), checking each request's MD5 signature with the merchant's key, and answers in that API's XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml;

namespace Platforms
{
    public static class WeChat
    {
        private class Order
        {
            public string TransactionId;
            public int TotalFee, Refunded;
            public readonly Dictionary<string, int> Refunds = new Dictionary<string, int>();
        }

        private static readonly Dictionary<string, string> Keys = new Dictionary<string, string>();
        private static readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        private static long next = 4200000000L;

        public static string Handle(HttpListenerContext ctx, string path, string body)
        {
            lock (Orders)
            {
                switch (path.TrimEnd('/'))
                {
                    case "test/orders":
                        var f = HttpUtility.ParseQueryString(body);
                        Keys[f["mch_id"]] = f["key"];
                        var order = new Order { TransactionId = (++next).ToString(), TotalFee = int.Parse(f["total_fee"]) };
                        Orders[f["mch_id"] + "/" + f["out_trade_no"]] = order;
                        return order.TransactionId;
                    case "secapi/pay/refund":
                        // Served over plain HTTP without the merchant's API client certificate,
                        // which WeChat Pay requires for this refund call; here only the signature
                        // is checked.
                        return Refund(body);
                    default:
                        ctx.Response.StatusCode = 404;
                        return "not found";
                }
            }
        }

        private static string Refund(string body)
        {
            var doc = new XmlDocument();
            doc.LoadXml(body);
            var req = doc.DocumentElement.ChildNodes.Cast<XmlNode>().ToDictionary(n => n.Name, n => n.InnerText);
            string mchId = Get(req, "mch_id"), key;
            if (!Keys.TryGetValue(mchId, out key))
                return Xml(null, new Dictionary<string, string> { { "return_code", "FAIL" }, { "return_msg", "商户号mch_id不存在" } });
            // Always checks an MD5 signature and ignores sign_type, unlike WeChat Pay, which also
            // takes HMAC-SHA256 signatures when sign_type asks for them.
            if (Get(req, "sign") != Sign(req, key))
                return Xml(null, new Dictionary<string, string> { { "return_code", "FAIL" }, { "return_msg", "签名错误" } });

            var answer = new Dictionary<string, string>
            {
                { "return_code", "SUCCESS" }, { "return_msg", "OK" }, { "appid", Get(req, "appid") }, { "mch_id", mchId },
                { "nonce_str", Guid.NewGuid().ToString("N") }
            };
            Order order;
            string outRefundNo = Get(req, "out_refund_no");
            int total, fee;
            if (!Orders.TryGetValue(mchId + "/" + Get(req, "out_trade_no"), out order))
                return Fail(answer, key, "ORDERNOTEXIST", "订单不存在");
            if (!int.TryParse(Get(req, "total_fee"), out total) || total != order.TotalFee)
                return Fail(answer, key, "INVALID_REQUEST", "订单金额与支付金额不符");
            if (!int.TryParse(Get(req, "refund_fee"), out fee) || fee <= 0 || outRefundNo == "")
                return Fail(answer, key, "PARAM_ERROR", "参数错误");
            if (!order.Refunds.ContainsKey(outRefundNo))
            {
                if (fee > order.TotalFee - order.Refunded)
                    return Fail(answer, key, "INVALID_REQUEST", "退款金额大于支付金额");
                order.Refunds[outRefundNo] = fee;
                order.Refunded += fee;
            }
            // The refund is booked at once here, while WeChat Pay only accepts it at this point
            // and finishes it later, reporting the outcome through a refund query or notice.
            answer["result_code"] = "SUCCESS";
            answer["transaction_id"] = order.TransactionId;
            answer["out_trade_no"] = Get(req, "out_trade_no");
            answer["out_refund_no"] = outRefundNo;
            answer["refund_id"] = "50" + order.TransactionId + order.Refunds.Count;
            answer["refund_fee"] = order.Refunds[outRefundNo].ToString();
            answer["total_fee"] = order.TotalFee.ToString();
            return Xml(key, answer);
        }

        private static string Fail(Dictionary<string, string> answer, string key, string code, string text)
        {
            answer["result_code"] = "FAIL";
            answer["err_code"] = code;
            answer["err_code_des"] = text;
            return Xml(key, answer);
        }

        private static string Get(Dictionary<string, string> d, string k)
        {
            string v;
            return d.TryGetValue(k, out v) ? v : "";
        }

        /// <summary>MD5 of the non-empty fields but sign in ASCII order as k=v joined with &amp;, then &amp;key=, upper-case.</summary>
        private static string Sign(Dictionary<string, string> fields, string key)
        {
            string text = string.Join("&", fields.Where(p => p.Key != "sign" && p.Value != "").OrderBy(p => p.Key, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value)) + "&key=" + key;
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
        }

        private static string Xml(string key, Dictionary<string, string> fields)
        {
            if (key != null) fields["sign"] = Sign(fields, key);
            return "<xml>" + string.Concat(fields.Select(p => "<" + p.Key + "><![CDATA[" + p.Value + "]]></" + p.Key + ">")) + "</xml>";
        }
    }
}
