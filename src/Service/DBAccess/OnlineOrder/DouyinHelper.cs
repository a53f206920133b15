/*
 * Calls a remote open-platform API for coupon certificates: prepare, verify and cancel each fetch
 * a fresh client access token, build a parameter dictionary, and pass it to a private GetUrl or
 * PostUrl overload. Those overloads turn the dictionary into a sorted key=value string, hash it
 * with the app secret through GetSign, log each step, and send the token, client key and signature
 * as headers. The POST path also adds the signature to the dictionary and writes the whole
 * dictionary out as a JSON body. GetObjectId resolves a short link from its redirect Location
 * header, and the remaining static helpers produce timestamps and hex digests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Security.Cryptography;
using System.Net;
using Soldafen.OnlineOrder;
using TWays.Data;
using System.Web;
using TWays.Core;
using System.Collections.Concurrent;
using RestSharp;
using Soldafen.Service.DBAccess;
namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public class DouyinHelper
    {
        /// <summary>
        /// 用HttpWebRequest提交请求获取HTML代码
        /// </summary>
        /// <param name="url">请求的链接</param>
        /// <param name="postData">提交的数据</param>
        /// <returns>HTML代码</returns>
        public static String PostUrl(string url, string postData, string appKey, string datasign, string accessToken)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            string strResult = string.Empty;

            // This is a process-wide setting on ServicePointManager, so every request method here
            // resets the same global limit before it opens a connection.
            ServicePointManager.DefaultConnectionLimit = 512;
            try
            {
                // The body is encoded as UTF-8 bytes before ContentLength is set, so the header
                // counts bytes and not characters.
                byte[] reqData = Encoding.UTF8.GetBytes(postData);
                request = WebRequest.Create(url) as HttpWebRequest;
                CookieContainer cookieContainer = new CookieContainer();
                request.CookieContainer = cookieContainer;
                request.AllowAutoRedirect = true;
                request.Method = "POST";
                request.ContentType = "application/json";
                request.ContentLength = reqData.Length;

                // The caller supplies the signature, which goes in the x-life-sign header; the
                // POST overload below also puts it inside the JSON body.
                request.Headers.Add("access-token", accessToken);
                request.Headers.Add("x-life-clientkey", appKey);
                request.Headers.Add("x-life-sign", datasign);

                Stream reqStream = request.GetRequestStream();
                reqStream.Write(reqData, 0, reqData.Length);
                reqStream.Close();

                response = request.GetResponse() as HttpWebResponse;

                Stream stream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);
                strResult = streamReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that keeps only the original message. A
                // WebException for an error status surfaces this way too, with its type and status
                // lost.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
                if (request != null)
                {
                    request.Abort();
                    request = null;
                }
            }
            return strResult;
        }

        /// <summary>
        /// Signs dicParam, logs the signed string, the URL and the JSON body under the same guid,
        /// posts the body, and logs the raw reply. The caller's dictionary is changed, because
        /// "sign" is added to it.
        /// </summary>
        private static string PostUrl(string url, Dictionary<string, string> dicParam, string appKey, string appSecret, string guid, string methodName, string accessToken)
        {
            string resultXml = string.Empty;
            try
            {
                // The signed text is key=value pairs sorted by key and joined with '&', such as
                // "client_key=k&poi_id=p&timestamp=1700000000000&...". GetSign prefixes the app
                // secret and takes SHA-256 of that string.
                string keySortContent = GetKeySortContent(dicParam);
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.In.ToString(), methodName, keySortContent, guid);
                string sign = GetSign(keySortContent, appSecret);
                // Dictionary.Add throws ArgumentException if dicParam already holds "sign", so one
                // dictionary cannot be sent through this method twice.
                dicParam.Add("sign", sign);
                // The body is built after the sign is added, so it carries the sign while the
                // signed string does not. Both use the same filter for empty values, so a
                // parameter that is left out of the signature is also left out of the body.
                string keySortContentNew = GetKeySortContentNew(dicParam);
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.In.ToString(), methodName, url, guid);
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.In.ToString(), methodName, keySortContentNew, guid);

                resultXml = PostUrl(url, keySortContentNew, appKey, sign, accessToken);
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.Out.ToString(), methodName, resultXml, guid);
            }
            catch
            {
                throw;
            }
            return resultXml;
        }

        /// <summary>
        /// Requests the short link with redirects turned off, so the redirect response itself is
        /// returned. Its Location query string is split into pairs, and the object_id value is
        /// returned, or an empty string if that key is absent.
        /// </summary>
        public static string GetObjectId(string shortLink)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            string objectId = string.Empty;

            ServicePointManager.DefaultConnectionLimit = 512;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(shortLink);

                request.Method = "GET";
                request.ContentType = "application/json";
                request.AllowAutoRedirect = false;

                response = (HttpWebResponse)request.GetResponse();


                // If the response has no Location header, location is null and the Substring call
                // below throws; that error reaches the caller through the catch as a plain
                // Exception.
                string location = response.Headers["Location"];

                Stream stream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(stream);

                // Keeps everything after the first '?'. With no '?', IndexOf gives -1, so the
                // start index is 0 and the whole Location is passed on.
                location = location.Substring(location.IndexOf('?') + 1);

                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.In.ToString(), "GetObjectId", shortLink, "");
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.Out.ToString(), "GetObjectId", location, "");

                Dictionary<string, string> dic = GetParam(location);
                if (dic.ContainsKey("object_id"))
                {
                    objectId = Utils.ToString(dic["object_id"]);
                }
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.Out.ToString(), "GetObjectId", objectId, "");

                streamReader.Close();
                stream.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
                if (request != null)
                {
                    request.Abort();
                    request = null;
                }
            }
            return objectId;
        }

        /// <summary>
        /// Appends the token path to the base url and posts grant_type, client_key and
        /// client_secret as multipart form data. It returns access_token when the reply's
        /// data.error_code is "0", throws with data.description for any other code, and returns an
        /// empty string if the reply or its data is empty.
        /// </summary>
        public static string GetClientToken(string url, string appKey, string appSecret, string guid)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            string accessToken = string.Empty;
            string strResult = string.Empty;

            ServicePointManager.DefaultConnectionLimit = 512;

            url = url + "/oauth/client_token/";
            Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.In.ToString(), "client_token", url, guid);
            try
            {

                // The boundary ends with the current tick count in hex, which makes it unlikely to
                // appear inside the form values.
                string boundary = "----MyAppBoundary" + DateTime.Now.Ticks.ToString("x");

                request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.Method = "POST";

                var postData = "--" + boundary + "\r\n"
                             + "Content-Disposition: form-data; name=\"grant_type\"\r\n"
                             + "\r\n"
                             + "client_credential" + "\r\n"
                             + "--" + boundary + "\r\n"
                             + "Content-Disposition: form-data; name=\"client_key\"\r\n"
                             + "\r\n"
                             + appKey + "\r\n"
                             + "--" + boundary + "\r\n"
                             + "Content-Disposition: form-data; name=\"client_secret\"\r\n"
                             + "\r\n"
                             + appSecret + "\r\n"
                             + "--" + boundary + "--\r\n";

                // Only the logged copy has the secret masked; the body that is actually sent keeps
                // it.
                string postDataLog = string.IsNullOrEmpty(appSecret) ? postData : postData.Replace(appSecret, "******");
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.In.ToString(), "client_token", postDataLog, guid);

                request.ContentLength = postData.Length;
                using (var ms = new MemoryStream())
                {
                    // UTF8Encoding built with no arguments writes no byte-order mark, so ms.Length
                    // equals the payload size exactly.
                    var writer = new StreamWriter(ms, new UTF8Encoding());
                    try
                    {
                        writer.Write(postData);
                        writer.Flush();
                        ms.Seek(0, SeekOrigin.Begin);
                        // This replaces the character count set above with the real byte count,
                        // which is larger when the key or secret has non-ASCII characters.
                        request.ContentLength = ms.Length;
                        using (var requestStream = request.GetRequestStream())
                        {
                            ms.WriteTo(requestStream);
                        }
                    }
                    finally { writer.Dispose(); }
                }


                response = request.GetResponse() as HttpWebResponse;

                Stream stream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);
                strResult = streamReader.ReadToEnd();

                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.Out.ToString(), "client_token", strResult, guid);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
                if (request != null)
                {
                    request.Abort();
                    request = null;
                }
            }

            if (!string.IsNullOrEmpty(strResult))
            {
                JObject ValidateErrors = (JObject)JsonConvert.DeserializeObject(strResult);
                // The data node is turned into a string and then parsed again as a JSON object, so
                // a data value that is not an object makes the cast throw.
                string data = Utils.ToStringNew(ValidateErrors["data"]);
                if (!string.IsNullOrEmpty(data))
                {
                    JObject dataObj = (JObject)JsonConvert.DeserializeObject(data);
                    string error_code = Utils.ToString(dataObj["error_code"]);
                    if (error_code == "0")
                    {
                        accessToken = Utils.ToString(dataObj["access_token"]);
                    }
                    else
                    {
                        string description = Utils.ToString(dataObj["description"]);
                        throw new Exception(description);
                    }
                }
            }
            return accessToken;

        }

        /// <summary>
        /// Sends a signed GET with the same three headers as the public PostUrl and returns the
        /// response body as text. Any error is rethrown as a plain Exception that carries only the
        /// message.
        /// </summary>
        public static string GetUrl(string url, string appKey, string datasign,string accessToken)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            string strResult = string.Empty;

            ServicePointManager.DefaultConnectionLimit = 512;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);

                request.Method = "GET";
                request.ContentType = "application/json";
                request.Headers.Add("access-token", accessToken);
                request.Headers.Add("x-life-clientkey", appKey);
                request.Headers.Add("x-life-sign", datasign);


                response = (HttpWebResponse)request.GetResponse();

                Stream stream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(stream);
                strResult = streamReader.ReadToEnd();

                streamReader.Close();
                stream.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
                if (request != null)
                {
                    request.Abort();
                    request = null;
                }
            }
            return strResult;
        }

        /// <summary>
        /// GET counterpart of the private PostUrl. The sign travels only in the x-life-sign header,
        /// and dicParam is left unchanged, so the parameters reach the server only if the caller
        /// has already put them in the URL.
        /// </summary>
        private static string GetUrl(string url, Dictionary<string, string> dicParam, string appKey, string appSecret, string guid, string methodName, string accessToken)
        {
            string resultXml = string.Empty;
            try
            {
                string keySortContent = GetKeySortContent(dicParam);
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.In.ToString(), methodName, keySortContent, guid);
                string sign = GetSign(keySortContent, appSecret);
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.In.ToString(), methodName, url, guid);
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.In.ToString(), methodName, keySortContent, guid);

                resultXml = GetUrl(url, appKey, sign, accessToken);
                Soldafen.OnlineOrder.Utils.InsertServiceLog(InterfaceLogType.Out.ToString(), methodName, resultXml, guid);
            }
            catch
            {
                throw;
            }
            return resultXml;
        }

        /// <summary>
        /// Gets a token, appends the prepare path with encrypted_data as a query value, and signs
        /// client_key, TimeStamp and encrypted_data before the GET.
        /// </summary>
        public  static string prepare(string url, string appKey, string appSecret, string guid, string encrypted_data)
        {

            string resultXml = string.Empty;
            try
            {
                // The token is requested while url still holds the base address. The next line
                // overwrites url with the endpoint, so these two steps must stay in this order.
                string accessToken = GetClientToken(url, appKey, appSecret, guid);

                url = url + "/goodlife/v1/fulfilment/certificate/prepare/?encrypted_data="+encrypted_data;

                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add("client_key",appKey);
                // GetTimeStampNew gives UTC milliseconds, such as a 13-digit value like
                // 1700000000000.
                dicParam.Add("TimeStamp", GetTimeStampNew());
                dicParam.Add("encrypted_data", encrypted_data);


                resultXml = GetUrl(url, dicParam, appKey, appSecret, guid, "prepare", accessToken);
            }
            catch
            {
                throw;
            }
            return resultXml;

        }

        /// <summary>
        /// Gets a token and posts a signed verify request. verify_token, the single encrypted code
        /// and poi_id go both into the signature and into the JSON body.
        /// </summary>
        public static string verify(string url, string appKey, string appSecret, string guid, string verify_token, string encrypted_codes,string poi_id)
        {
            string resultXml = string.Empty;
            try
            {
                string accessToken = GetClientToken(url, appKey, appSecret, guid);

                url = url + "/goodlife/v1/fulfilment/certificate/verify/";
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add("client_key", appKey);
                dicParam.Add("TimeStamp", GetTimeStampNew());
                dicParam.Add("verify_token", verify_token);
                // The code is wrapped as a one-element JSON array. For "abc" the value is ["abc"];
                // GetKeySortContentNew writes it without quotes, so the body holds
                // "encrypted_codes":["abc"], and the signed string holds the bracketed text.
                dicParam.Add("encrypted_codes", "[\"" + encrypted_codes + "\"]");
                dicParam.Add("poi_id", poi_id);



                resultXml = PostUrl(url, dicParam, appKey, appSecret, guid, "verify", accessToken);
            }
            catch
            {
                throw;
            }
            return resultXml;
        }


        /// <summary>
        /// Gets a token and posts a signed cancel request that carries verify_id and
        /// certificate_id.
        /// </summary>
        public static string cancel(string url, string appKey, string appSecret, string guid, string verify_id, string certificate_id)
        {
            string resultXml = string.Empty;
            try
            {
                string accessToken = GetClientToken(url, appKey, appSecret, guid);

                url = url + "/goodlife/v1/fulfilment/certificate/cancel/";
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add("client_key", appKey);
                dicParam.Add("TimeStamp", GetTimeStampNew());
                dicParam.Add("verify_id", verify_id);
                dicParam.Add("certificate_id", certificate_id);


                resultXml = PostUrl(url, dicParam, appKey, appSecret, guid, "cancel", accessToken);
            }
            catch
            {
                throw;
            }
            return resultXml;
        }


        /// <summary>
        /// Splits a query string on '&amp;' and then on '=', keeping the part before the first '='
        /// as the key and the part after it, up to the next '=', as the value. Values are not
        /// URL-decoded.
        /// </summary>
        private static Dictionary<string, string> GetParam(string postData)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Input without '&' gives an empty dictionary, so a single pair such as "object_id=7"
            // is not parsed.
            if (postData.Contains("&"))
            {
                string[] dataArray = postData.Split(new String[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < dataArray.Length; i++)
                {
                    string[] keys = dataArray[i].Split(new String[] { "=" }, StringSplitOptions.None);
                    if (keys.Length < 2)
                    {
                        continue;
                    }
                    // A repeated key makes Dictionary.Add throw ArgumentException.
                    dic.Add(keys[0], keys[1]);
                }
            }
            return dic;

        }

        /// <summary>
        /// Seconds since 1970 measured from local time, so in a UTC+8 zone the result is 28800
        /// larger than GetTimeStamp(DateTime) gives for the same moment.
        /// </summary>
        public static string GetTimeStamp()
        {
            TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64(ts.TotalSeconds).ToString();
        }

        public static string GetTimeStampNew()
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64(ts.TotalMilliseconds).ToString();
        }

        /// <summary>
        /// 621355968000000000 is the tick count of 1970-01-01, and dividing by 10000000 turns ticks
        /// into whole Unix seconds.
        /// </summary>
        public static string GetTimeStamp(DateTime dt)
        {
            return ((dt.ToUniversalTime().Ticks - 621355968000000000) / 10000000).ToString();
        }

        /// <summary>
        /// Turns Unix seconds into a local "yyyy-MM-dd HH:mm:ss" string; zero or negative input
        /// returns an empty string.
        /// </summary>
        public static string GetDateTime(int timeStamp)
        {
            if (timeStamp > 0)
            {
                DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // The long literal makes the multiplication 64-bit, so large int second counts do
                // not overflow before the TimeSpan is built.
                long lTime = timeStamp * 10000000L;
                System.TimeSpan toNow = new TimeSpan(lTime);
                return dt.Add(toNow).ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// With secret "s" and content "a=1", the digest is taken over "sa=1".
        /// </summary>
        private static string GetSign(string content, string appSecret)
        {
            return SHA256EncryptString( appSecret + content);
        }

        /// <summary>
        /// SHA256函数
        /// </summary>
        /// <param name="data">原始字符串</param>
        /// <returns>SHA256结果</returns>
        public static string SHA256EncryptString(string data)
        {
            byte[] bytes_sha256_in = System.Text.Encoding.UTF8.GetBytes(data);
            // Gives 32 bytes, written below as 64 lowercase hex characters.
            byte[] bytes_sha256_out = SHA256.Create().ComputeHash(bytes_sha256_in);
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < bytes_sha256_out.Length; i++)
            {
                builder.Append(bytes_sha256_out[i].ToString("x2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// HMAC-SHA1 keyed with the UTF-8 bytes of appSecret; the result is 40 lowercase hex
        /// characters.
        /// </summary>
        public static string HMACSHA1Text(string EncryptText, string appSecret)
        {
            HMACSHA1 hmacsha1 = new HMACSHA1();
            hmacsha1.Key = Encoding.UTF8.GetBytes(appSecret);
            byte[] dataBuffer = System.Text.Encoding.UTF8.GetBytes(EncryptText);

            byte[] hashBytes = hmacsha1.ComputeHash(dataBuffer);

            StringBuilder sign = new StringBuilder();
            foreach (var hashByte in hashBytes)
            {
                sign.AppendFormat("{0:x2}", hashByte);
            }

            return sign.ToString().ToLower();
        }

        /// <summary>
        /// Each byte is padded to two hex digits, so the 16-byte MD5 always yields 32 characters
        /// and the final PadLeft does not change the length.
        /// </summary>
        private static string GetMd5(string content)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] bytes_md5_in = Encoding.UTF8.GetBytes(content);
            byte[] bytes_md5_out = md5.ComputeHash(bytes_md5_in);
            md5.Clear();
            string str_md5_out = "";
            for (int i = 0; i < bytes_md5_out.Length; i++)
            {
                str_md5_out += Convert.ToString(bytes_md5_out[i], 16).PadLeft(2, '0');
            }
            return str_md5_out.PadLeft(32, '0').ToLower();
        }

        /// <summary>
        /// 拼装签名字符串
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static string GetKeySortContent(IDictionary<string, string> parameters)
        {
            // Keys are sorted by their original case with the default string comparer and
            // lowercased only when written out, so "TimeStamp" is signed as "timestamp".
            IDictionary<string, string> sortedParams = new SortedDictionary<string, string>(parameters);
            IEnumerator<KeyValuePair<string, string>> dem = sortedParams.GetEnumerator();
            StringBuilder query = new StringBuilder("");
            while (dem.MoveNext())
            {
                string key = dem.Current.Key;
                string value = dem.Current.Value;
                // Pairs with an empty or null value are dropped, so an empty poi_id is neither
                // signed nor sent.
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    query.Append(key.ToLower()).Append("=").Append(value).Append("&");
                }
            }
            // Removes the trailing '&'. If no pair survives the filter, the length passed to
            // Substring is -1, which throws ArgumentOutOfRangeException.
            string content = query.ToString().Substring(0, query.ToString().Length - 1);
            return content;
        }




        /// <summary>
        /// 拼装签名字符串
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static string GetKeySortContentNew(IDictionary<string, string> parameters)
        {
            // Writes the filtered, sorted parameters as a flat JSON object and keeps each key's
            // original case. Values are inserted as they are, with no escaping.
            IDictionary<string, string> sortedParams = new SortedDictionary<string, string>(parameters);
            IEnumerator<KeyValuePair<string, string>> dem = sortedParams.GetEnumerator();
            StringBuilder query = new StringBuilder("");
            while (dem.MoveNext())
            {
                string key = dem.Current.Key;
                string value = dem.Current.Value;
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    // These two values are written without quotes, so TimeStamp becomes a JSON
                    // number and encrypted_codes, which already holds bracketed text, becomes an
                    // array. Every other value is written as a quoted string.
                    if (key.Equals("TimeStamp") || key.Equals("encrypted_codes"))
                    {
                        query.Append("\"").Append(key).Append("\":").Append(value).Append(",");
                    }
                    else
                    {
                        query.Append("\"").Append(key).Append("\":\"").Append(value).Append("\",");
                    }
                }
            }
            // Removes the trailing comma and wraps the pairs in braces. As in GetKeySortContent,
            // an empty result makes Substring throw.
            string content =  "{" + query.ToString().Substring(0, query.ToString().Length - 1)+"}";
            return content;
        }

    }
}
