using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// Every member is static and keeps no per-instance state, so each call carries the app id,
    /// secret, access token and ticket it needs.
    /// </summary>
    public class ElmHelper
    {
        #region webService 基础方法
        /// <summary>
        /// post请求到Url
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string PostUrl(string url, string postData)
        {
            //指定支持的协议类型（否者会因为CPU等问题间歇性出现请求不支持的错误）
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // ContentLength below must be the UTF-8 byte count, not the character count, or the
            // server would read a truncated or overlong body.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(postData);

            // Each call gets a fresh CookieContainer, so no cookies carry over between requests.
            HttpWebRequest httpReq = WebRequest.Create(url) as HttpWebRequest;
            CookieContainer cookieContainer = new CookieContainer();
            httpReq.CookieContainer = cookieContainer;
            httpReq.AllowAutoRedirect = true;
            httpReq.Method = "POST";
            httpReq.ContentType = "application/x-www-form-urlencoded";
            httpReq.ContentLength = data.Length;
            // The body must be written and the request stream closed before GetResponse, which is
            // what actually sends the request.
            Stream stream = httpReq.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();
            HttpWebResponse response = httpReq.GetResponse() as HttpWebResponse;
            Stream s = response.GetResponseStream();
            StreamReader streamReader = new StreamReader(s, Encoding.UTF8);
            string returnData = streamReader.ReadToEnd();
            // Closing the response also releases its stream, so the reader is not closed
            // separately.
            response.Close();
            //修正ASCII码编写的字符串转换特殊字符问题
            returnData = Unicode2String(returnData);
            return returnData;
        }

        /// <summary>
        /// get请求到Url
        /// </summary>
        /// <param name="url"></param>
        /// <param name="accesskey"></param>
        /// <returns></returns>
        public static string GetUrl(string url, string accesskey)
        {
            // The catch only rethrows, so callers see the same exception object that the request
            // raised.
            try
            {
                string szResult = string.Empty;

                // 设置提交的相关参数
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.ContentType = "application/json";
                // The access key travels as a custom request header rather than in the query
                // string.
                req.Headers.Add("accesskey", accesskey);
                // 获得响应流
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                Stream stream = response.GetResponseStream();

                StreamReader sr = new StreamReader(stream);
                szResult = sr.ReadToEnd();

                sr.Close();
                stream.Close();
                return szResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion

        #region 订单
        /// <summary>
        /// 拉取（order.list）
        /// </summary>
        /// <returns></returns>
        public static string OrderList(string appID, string appSecret, string accessToken, string ticket, string body)
        {
            string resultStr = string.Empty;
            // The body is forwarded unchanged, so the caller supplies the full JSON filter for the
            // list command.
            resultStr = OrderCmd(appID, appSecret, accessToken, ticket, "order.list", body);
            return resultStr;
        }

        /// <summary>
        /// 获取订单(订单详情：order.get)
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="ticket"></param>
        /// <returns></returns>
        public static string OrderGet(string appID, string appSecret, string accessToken, string ticket, string orderId)
        {
            string resultStr = string.Empty;
            try
            {
                // The id is inserted verbatim between quotes, so an id of 123 gives
                // {"order_id":"123"}.
                string body = "{\"order_id\":\"" + orderId + "\"}";

                resultStr = OrderCmd(appID, appSecret, accessToken, ticket, "order.get", body);
            }
            catch (Exception ex)
            {

                // Only the message survives the wrap, so callers receive a plain Exception without
                // the original type or inner exception.
                throw new Exception(ex.Message);
            }
            return resultStr;
        }

        /// <summary>
        /// 获取配送订单（order.delivery.get）
        /// </summary>
        /// <returns></returns>
        public static string OrderDeliveryGet(string appID, string appSecret, string accessToken, string ticket, string orderId)
        {
            string resultStr = string.Empty;

            // Same single-field JSON body as OrderGet; only the command name differs.
            string body = "{\"order_id\":\"" + orderId + "\"}";

            resultStr = OrderCmd(appID, appSecret, accessToken, ticket, "order.delivery.get", body);

            return resultStr;
        }

        /// <summary>
        /// 查询逆向订单（order.reverse.query）
        /// </summary>
        /// <returns></returns>
        public static string OrderReverseQuery(string appID, string appSecret, string accessToken, string ticket, string orderId)
        {
            string resultStr = string.Empty;

            // The reverse query uses the same order_id body shape, sent as a different command.
            string body = "{\"order_id\":\"" + orderId + "\"}";

            resultStr = OrderCmd(appID, appSecret, accessToken, ticket, "order.reverse.query", body);

            return resultStr;
        }

        #region 工具
        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns>时间戳 单位秒</returns>
        public static string GetTimeStamp()
        {
            // Converting to UTC first keeps the result independent of the server's time zone.
            DateTime dateTime = DateTime.Now;
            dateTime = dateTime.ToUniversalTime();
            // 621355968000000000 is the .NET tick count of 1970-01-01, and a tick is 100 ns, so
            // dividing by 10,000,000 gives whole Unix seconds; integer division drops any
            // fraction.
            return ((dateTime.Ticks - 621355968000000000) / 10000000)
                .ToString();
        }


        /// <summary>
        /// 获取当前日期时间戳
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string GetTimeStamp(DateTime dt)
        {
            // Same arithmetic as the parameterless overload, applied to the given time after
            // converting it to UTC.
            return ((dt.ToUniversalTime().Ticks - 621355968000000000) / 10000000)
                .ToString();
        }

        /// <summary>
        /// 时间戳转换时间
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static string GetDateTime(int timeStamp)
        {
            // Zero and negative stamps yield an empty string instead of a date.
            if (timeStamp > 0)
            {
                // The base is 1970-01-01 converted through the current time zone, so the formatted
                // result is local time.
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // This overload reads seconds: for example, 60 becomes 600,000,000 ticks, one
                // minute past the base.
                long lTime = ((long)timeStamp * 10000000);
                TimeSpan toNow = new TimeSpan(lTime);
                return dtStart.Add(toNow).ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 时间戳转换时间整个10位前面加0指的是毫秒，13位的时间戳代表整个10位的时间戳，后面的0表示为毫秒
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static string GetDateTime(long timeStamp)
        {
            // Zero and negative values yield an empty string, as in the int overload.
            if (timeStamp > 0)
            {
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // Multiplying by 10,000 treats the value as milliseconds: for example, 1000
                // becomes 10,000,000 ticks, one second past the base.
                long lTime = ((long)timeStamp * 10000);
                TimeSpan toNow = new TimeSpan(lTime);
                return dtStart.Add(toNow).ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 获取签名值
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string GetSign(string content)
        {
            // The signature is just the uppercase MD5 of the sorted parameter string that OrderCmd
            // builds.
            string sign = GetMd5(content);
            return sign;
        }

        /// <summary>
        /// 获取MD5
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string GetMd5(string content)
        {
            MD5 md5Hasher = new MD5CryptoServiceProvider();

            // The string is hashed as UTF-8 bytes, so non-ASCII values must match the server's
            // encoding for signatures to agree.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(content);

            data = md5Hasher.ComputeHash(data);

            md5Hasher.Clear();

            string ret = "";

            for (int i = 0; i < data.Length; i++)
            {
                // Each byte becomes lowercase hex padded to two digits: for example, 0x0A gives
                // "0a". The 16 digest bytes give 32 characters.
                ret += System.Convert.ToString(data[i], 16)
                .PadLeft(2, '0');
            }
            // The digest is already 32 characters, so the result is 32 uppercase hex characters.
            return ret.PadLeft(32, '0').ToUpper();
        }


        /// <summary>
        /// 获取拼装参数
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string GetKeySortContent(IDictionary<string, string> parameters)
        {
            //第一步，把字典按Key的字母顺序排序
            IDictionary<string, string> sortedParams = new SortedDictionary<string, string>(parameters);
            // The sorted copy orders keys with the default string comparer, so the output order
            // does not depend on insertion order.
            IEnumerator<KeyValuePair<string, string>> dem = sortedParams.GetEnumerator();

            //第二步，把所有参数名和参数值串在一起
            StringBuilder query = new StringBuilder("");
            while (dem.MoveNext())
            {
                string key = dem.Current.Key;
                string value = dem.Current.Value;
                // Pairs with an empty or null key or value are left out entirely: for example,
                // {b:"2", a:"1", c:""} gives "a=1&b=2".
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    query.Append(key).Append("=").Append(value).Append("&");
                }
            }
            // This strips the single trailing '&' left by the loop.
            string content = query.ToString().Substring(0, query.Length - 1);

            return content;
        }

        /// <summary>
        /// 确认订单
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="appSecret"></param>
        /// <param name="accessToken"></param>
        /// <param name="ticket"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public static string OrderConfirm(string appID, string appSecret, string accessToken, string ticket, string orderId)
        {
            string resultStr = string.Empty;

            // Confirmation uses the same single-field order_id body as the other per-order
            // commands.
            string body = "{\"order_id\":\"" + orderId + "\"}";

            resultStr = OrderCmd(appID, appSecret, accessToken, ticket, "order.confirm", body);

            return resultStr;
        }
        /// <summary>
        /// 常规接口执行
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="appSecret"></param>
        /// <param name="accessToken"></param>
        /// <param name="ticket"></param>
        /// <param name="cmd"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static string OrderCmd(string appID, string appSecret, string accessToken, string ticket, string cmd, string body)
        {
            string resultStr = string.Empty;
            try
            {
                // The endpoint comes from the ELMUrl app setting, with a built-in default when
                // that setting is absent.
                string url = System.Configuration.ConfigurationManager.AppSettings["ELMUrl"] ?? "https://api-be.ele.me/";

                // The signature covers all nine pairs, including the secret, in sorted key order.
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("access_token", accessToken);
                parameters.Add("body", body);
                parameters.Add("cmd", cmd);
                parameters.Add("encrypt", "AES");
                parameters.Add("secret", appSecret);
                parameters.Add("source", appID);
                parameters.Add("ticket", ticket);
                // The timestamp is whole UTC seconds from GetTimeStamp, taken once so the signed
                // and posted values agree.
                parameters.Add("timestamp", GetTimeStamp());
                // "encrypt" is sent as a plain parameter value; this method does not transform the
                // body itself.
                parameters.Add("version", "3");

                // The first pass runs on raw, unencoded values, so the signature is computed over
                // the values before URL encoding.
                string content = GetKeySortContent(parameters);

                string sign = GetSign(content);

                // The secret only feeds the signature and must not travel; the query is rebuilt
                // without it so the posted string holds the same pairs minus "secret", each value
                // form-encoded, and "sign" goes last.
                parameters.Remove("secret");
                foreach (string name in parameters.Keys.ToList()) parameters[name] = WebUtility.UrlEncode(parameters[name]);
                // Rebuilding after encoding keeps the same sorted order as the signed string,
                // minus the secret.
                content = GetKeySortContent(parameters);

                string postDataStr = content + "&sign=" + sign;
                // The access token is masked before logging, in the encoded form it is posted in;
                // when it is empty there is nothing to replace, and Replace would throw on an empty
                // search string.
                string logDataStr = string.IsNullOrEmpty(accessToken) ? postDataStr : postDataStr.Replace(WebUtility.UrlEncode(accessToken), "***");

                // The request is logged before sending and the response after, both under the
                // caller's ticket, so a failing post leaves only the request entry.
                Utils.InsertServiceLog(((int)InterfaceLogType.In).ToString(), cmd, url + "|" + logDataStr, ticket);
                resultStr = PostUrl(url, postDataStr);

                Utils.InsertServiceLog(((int)InterfaceLogType.Out).ToString(), cmd, resultStr, ticket);
            }
            catch
            {
                // The bare throw passes the exception on with its original stack trace.
                throw;
            }
            return resultStr;
        }

        #endregion 工具

        #region 菜品/食物
        /// <summary>
        /// 批量修改菜品库存
        /// </summary>
        /// <returns></returns>
        public static string SkuStockUpdateBatch(string appID, string appSecret, string accessToken, string ticket, string body, string logPath = "ElmServiceLog")
        {
            string resultStr = string.Empty;
            try
            {
                // The body is the caller's JSON for the batch stock update. logPath is not used on
                // this path.
                resultStr = OrderCmd(appID, appSecret, accessToken, ticket, "sku.stock.update.batch", body);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            return resultStr;
        }


        /// <summary>
        /// 菜品列表
        /// </summary>
        /// <returns></returns>
        public static string SkuList(string appID, string appSecret, string accessToken, string ticket, string body)
        {
            string resultStr = string.Empty;
            try
            {
                // The body is forwarded unchanged as the filter for the item list command.
                resultStr = OrderCmd(appID, appSecret, accessToken, ticket, "sku.list", body);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return resultStr;
        }

        #endregion

        #region 订单拣货完成
        public static string OrderPickComplete(string appID, string appSecret, string accessToken, string ticket, string body)
        {
            string resultStr = string.Empty;
            try
            {
                // The caller supplies the full JSON body for the pick-complete command, and
                // failures are rewrapped with only their message.
                resultStr = OrderCmd(appID, appSecret, accessToken, ticket, "order.pickcomplete", body);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return resultStr;
        }
        #endregion


        #endregion 订单

        #region 授权接口
        /// <summary>
        /// 获取 access_token
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="appSecret"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetAccessToken(string appId, string appSecret, string code)
        {
            // Token requests go to a separate endpoint read from ELMOAuthUrl, with a default when
            // it is absent.
            string postUrl = System.Configuration.ConfigurationManager.AppSettings["ELMOAuthUrl"] ?? "https://open-auth.ele.me/oauth/token";
            // The values are concatenated without URL encoding, following the OAuth 2.0
            // authorization-code grant with a refresh token requested.
            string postDataStr = "grant_type=authorization_code&need_refresh_token=true&client_id=" + appId + "&client_secret=" + appSecret + "&code=" + code;

            // The logged copy masks only the client secret, so the app id and code appear in the
            // log.
            string szPostData = "grant_type=authorization_code&need_refresh_token=true&client_id=" + appId + "&client_secret=***&code=" + code;
            string method = "authorization_code";
            // A new uppercase GUID serves as the ticket that pairs this call's request and
            // response log entries.
            string ticket = Guid.NewGuid().ToString().ToUpper();
            Utils.InsertServiceLog(((int)InterfaceLogType.In).ToString(), method, postUrl + "|" + szPostData, ticket);

            // The raw response text, after unescaping, is returned for the caller to parse.
            string result = PostUrl(postUrl, postDataStr);

            Utils.InsertServiceLog(((int)InterfaceLogType.Out).ToString(), method, result, ticket);

            return result;
        }

        /// <summary>
        /// 刷新token
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="appSecret"></param>
        /// <param name="refreshToken"></param>
        /// <returns></returns>
        public static string RefreshAccessToken(string appId, string appSecret, string refreshToken)
        {
            string postUrl = System.Configuration.ConfigurationManager.AppSettings["ELMOAuthUrl"] ?? "https://open-auth.ele.me/oauth/token";
            // Uses the OAuth 2.0 refresh_token grant, again with unencoded values.
            string postDataStr = "grant_type=refresh_token&client_id=" + appId + "&client_secret=" + appSecret + "&refresh_token=" + refreshToken;

            // Both the client secret and the refresh token are masked in the logged copy.
            string szPostData = "grant_type=refresh_token&client_id=" + appId + "&client_secret=***&refresh_token=***";
            string method = "refresh_token";
            string ticket = Guid.NewGuid().ToString().ToUpper();
            Utils.InsertServiceLog(((int)InterfaceLogType.In).ToString(), method, postUrl + "|" + szPostData, ticket);

            string result = PostUrl(postUrl, postDataStr);

            Utils.InsertServiceLog(((int)InterfaceLogType.Out).ToString(), method, result, ticket);

            return result;
        }

        #endregion


        #region unicode编码
        /// <summary>
        /// 将字符串转换成Unicode编码
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string String2Unicode(string source)
        {
            // Encoding.Unicode is UTF-16 little-endian, so each character yields a low byte
            // followed by a high byte.
            var bytes = Encoding.Unicode.GetBytes(source);
            var stringBuilder = new StringBuilder();
            for (var i = 0; i < bytes.Length; i += 2)
            {
                stringBuilder.AppendFormat("\\u{0:x2}{1:x2}", bytes[i + 1], bytes[i]);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 将Unicode编码转换成字符串
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string Unicode2String(string source)
        {
            return new Regex(@"\\u([0-9A-F]{4})", RegexOptions.IgnoreCase | RegexOptions.Compiled).Replace(
                source, x => string.Empty + Convert.ToChar(Convert.ToUInt16(x.Result("$1"), 16)));
        }

        #endregion
    }
}
