// Meituan open-platform client: signed HTTP calls to the order and retail-stock interfaces.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// 美团开放平台接口
    /// </summary>
    public class MtHelper
    {
        /// <summary>
        /// 时间戳(秒)转换时间
        /// </summary>
        public static string GetDateTime(int timeStamp)
        {
            // Delegates to ElmHelper, so both platforms convert timestamps by one rule, and a
            // change there changes this result too.
            return ElmHelper.GetDateTime(timeStamp);
        }

        /// <summary>
        /// 时间转换时间戳(秒)
        /// </summary>
        public static string GetTimeStamp(DateTime dt)
        {
            // Call signs and sends this value as the "timestamp" field, so whatever format
            // ElmHelper returns is exactly what gets signed.
            return ElmHelper.GetTimeStamp(dt);
        }

        /// <summary>
        /// 批量更新SKU库存，body为food_data的json数组
        /// </summary>
        public static string RetailSkuStock(string appId, string appSecret, string requestId, string orgCode, string body, string logDir)
        {
            // This is the only call here that posts (post is true), so the JSON array travels in
            // the form body. An empty body is dropped like any empty value, and then no food_data
            // field is sent.
            return Call(MtConstant.RETAILSKUSTOCK, appId, appSecret, requestId, true, "app_poi_code", orgCode, "food_data", body);
        }

        /// <summary>
        /// 根据流水号区间获取订单ID，daySeq为日期yyyyMMdd
        /// </summary>
        public static string OrderEcommerceGetOrderIdByDaySeq(string appId, string appSecret, string guid, string orgCode, string daySeq, string start, string end)
        {
            // Arguments after the post flag are key, value, key, value. Their order does not
            // matter, because Call sorts them by key.
            return Call(MtConstant.ECOMMERCEGETORDERIDBYDAYSEQ, appId, appSecret, guid, false, "app_poi_code", orgCode, "date_time", daySeq, "day_seq_start", start, "day_seq_end", end);
        }

        /// <summary>
        /// 批量拉取售后单，vernier为空时取第一页
        /// </summary>
        public static string GetAfterSaleOrders(string appId, string appSecret, string guid, string orgCode, string timeStart, string timeEnd, string vernier)
        {
            // An empty or null vernier is left out of both the signed text and the query by Call's
            // empty-value rule.
            return Call(MtConstant.GETAFTERSALEORDERS, appId, appSecret, guid, false, "app_poi_code", orgCode, "start_time", timeStart, "end_time", timeEnd, "vernier", vernier);
        }

        /// <summary>
        /// 获取门店当日最新订单流水号
        /// </summary>
        public static string GetOrderDaySeq(string appId, string appSecret, string requestId, string orgCode)
        {
            // The smallest request: only app_id, timestamp and app_poi_code are signed and sent.
            return Call(MtConstant.GETORDERDAYSEQ, appId, appSecret, requestId, false, "app_poi_code", orgCode);
        }

        /// <summary>
        /// 根据流水号获取订单ID，day为日期yyyyMMdd
        /// </summary>
        public static string GetOrderIdByDaySeq(string appId, string appSecret, string requestId, string orgCode, string day, string daySeq)
        {
            return Call(MtConstant.GETORDERIDBYDAYSEQ, appId, appSecret, requestId, false, "app_poi_code", orgCode, "date_time", day, "day_seq", daySeq);
        }

        /// <summary>
        /// 获取订单退款记录
        /// </summary>
        public static string GetOrderRefundDetail(string appId, string appSecret, string requestId, string orderId)
        {
            // The order id goes under wm_order_id_view here, but under order_id in the detail,
            // confirm and pickup calls.
            return Call(MtConstant.GETORDERREFUNDDETAIL, appId, appSecret, requestId, false, "wm_order_id_view", orderId);
        }

        /// <summary>
        /// 获取订单详细信息
        /// </summary>
        public static string OrderGetOrderDetail(string appId, string appSecret, string requestId, string orderId)
        {
            return Call(MtConstant.GETORDERDETAIL, appId, appSecret, requestId, false, "order_id", orderId);
        }

        /// <summary>
        /// 商家确认订单
        /// </summary>
        public static string OrderConfirm(string appId, string secret, string guid, string orderId)
        {
            return Call(MtConstant.CONFIRM, appId, secret, guid, false, "order_id", orderId);
        }

        /// <summary>
        /// 商家确认已完成拣货
        /// </summary>
        public static string OrderPickupComplete(string appId, string secret, string guid, string orderId)
        {
            return Call(MtConstant.PREPARATIONMEALCOMPLETE, appId, secret, guid, false, "order_id", orderId);
        }

        /// <summary>
        /// 签名调用：主机取MTUrl(为空用原地址)，sig = md5(地址 + "?" + 按键排序的参数(空值不传) + appSecret)，
        /// GET参数放查询串，POST放表单；requestId只用于日志
        /// </summary>
        private static string Call(string address, string appId, string appSecret, string requestId, bool post, params string[] keyValues)
        {
            string baseUrl = ConfigurationManager.AppSettings["MTUrl"];
            // new Uri throws UriFormatException unless address is absolute, and this holds even
            // when MTUrl is empty.
            string path = new Uri(address).AbsolutePath;
            string url = string.IsNullOrEmpty(baseUrl) ? address : baseUrl.TrimEnd('/') + path;
            // The ordinal comparer sorts keys byte-wise, giving app_id, app_poi_code, timestamp. A
            // caller pair with the same key overwrites an entry through the indexer, and the later
            // pair wins.
            var param = new SortedDictionary<string, string>(StringComparer.Ordinal) { { "app_id", appId }, { "timestamp", GetTimeStamp(DateTime.Now) } };
            // keyValues must have an even length, because an odd count reads past the end at i +
            // 1. Pairs with null or empty values are neither signed nor sent.
            for (int i = 0; i < keyValues.Length; i += 2)
                if (!string.IsNullOrEmpty(keyValues[i + 1])) param[keyValues[i]] = keyValues[i + 1];

            // The signed text uses raw values while the query escapes them, and the secret is
            // appended with no separator. Example: url + "?app_id=A&app_poi_code=S1&timestamp=T" +
            // secret.
            string signText = url + "?" + string.Join("&", param.Select(p => p.Key + "=" + p.Value)) + appSecret;
            string sig;
            // The digest is written as 32 lower-case hex characters.
            using (MD5 md5 = MD5.Create())
                sig = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(signText)).Select(b => b.ToString("x2")));
            // sig is appended after the sorted fields and is not part of the text it signs.
            string query = string.Join("&", param.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value))) + "&sig=" + sig;

            // Turns the path into a log name: "/api/v1/order/confirm" becomes "order.confirm". A
            // path without that prefix keeps a leading dot, so "/x/y" becomes ".x.y".
            string method = path.Replace("/api/v1/", "").Replace('/', '.');
            // The request, including sig, is logged before it is sent, so it is recorded even if
            // the call fails.
            Utils.InsertServiceLog(((int)InterfaceLogType.In).ToString(), method, url + "|" + query, requestId);
            // The OR adds TLS 1.2 to the process-wide protocol set without removing those already
            // enabled, and it affects every ServicePointManager connection in the process.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            string result;
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                if (post)
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // For a POST the query text is the form body, and the URL carries no query.
                    result = client.UploadString(url, query);
                }
                else
                {
                    // WebClient throws WebException on an error status. The exception then
                    // propagates, and the response is never logged at 164.
                    result = client.DownloadString(url + "?" + query);
                }
            }
            Utils.InsertServiceLog(((int)InterfaceLogType.Out).ToString(), method, result, requestId);
            // Returns the raw response text, and callers parse it.
            return result;
        }
    }
}
