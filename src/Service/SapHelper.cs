/*
 * Posts an XML SOAP body with Basic authentication and a fixed SOAPAction header to a given URL,
 * and returns the HTTP status code and response body through out parameters. RequestSAP uses
 * HttpWebRequest directly. RequestSAP2 uses RestSharp and also sets Host from the URL through
 * GetIpFromServiceUrl, along with a fixed cookie. Both start with statusCode "400" and empty
 * content, and any caught exception leaves "400" with the exception message as content, so a local
 * failure looks like a server that answered 400.
 */
using RestSharp;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Soldafen.Service
{
	public static class SapHelper
	{
        /// <summary>
        /// 发送请求至SAP
        /// </summary>
        /// <param name="url">WebService接口URL</param>
        /// <param name="timeout">请求延时时间 单位秒</param>
        /// <param name="xmlData">请求的XML参数</param>
        /// <param name="userName">SAP WebService账户名</param>
        /// <param name="password">SAP WebService账户密码</param>        
        /// <param name="statusCode">返回值：400调用方法异常，200调用成功，其它值和http请求返回状态码一致</param>
        /// <param name="resultContent">返回值：发送请求后接收的结果字符串</param>
        public static void RequestSAP(string url, int timeout, string xmlData, string userName, string password, out string statusCode, out string resultContent)
        {
            statusCode = "400"; //400调用方法异常，200调用成功，其它值和http请求返回状态码一致
            resultContent = "";

            try
            {
                byte[] requestBytes = Encoding.UTF8.GetBytes(xmlData);

                // The credentials are joined as user:password and Base64 encoded, as the Basic
                // scheme requires.
                byte[] authBasicBytes = Encoding.Default.GetBytes(userName + ":" + password);//按照basicAuth规则将账号密码合并成特定格式的字符串然后用ASCII码转成byte数组
                string BasicAuth = Convert.ToBase64String(authBasicBytes);//再将byte数组转成Base64的string格式

                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "POST";
                // timeout is given in seconds and the Timeout property takes milliseconds, so 30
                // becomes 30000; ContentLength must match the UTF-8 byte count written below.
                request.Timeout = timeout * 1000;
                request.ContentType = "text/xml;charset=UTF-8";
                request.ContentLength = requestBytes.Length;
                request.Headers.Add("Authorization", "Basic " + BasicAuth);
                request.Headers.Add("SOAPAction", "urn:sap-com:document:sap:rfc:functions:ZPOS_SD_CREATE_VOUCHER:ZPOS_SD_CREATE_VOUCHERRequest");

                Stream requestStream = request.GetRequestStream();
                requestStream.Write(requestBytes, 0, requestBytes.Length);
                requestStream.Close();
                // HttpWebRequest throws a WebException for error statuses such as 404 or 500, so
                // those end in the catch with statusCode "400" rather than the server's code; only
                // responses that do not raise reach the status line below.
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;

                statusCode = ((int)response.StatusCode).ToString("d");
                Stream responseStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(responseStream, Encoding.UTF8);
                resultContent = reader.ReadToEnd();
                reader.Dispose();
                requestStream.Close();
                responseStream.Close();
                response.Close();
            }
            catch (Exception ex)
            {
                // An error response, when one came back, is closed to free the connection before
                // the status and message are set.
                WebException webEx = ex as WebException;
                if (webEx != null && webEx.Response != null)
                    webEx.Response.Close();
                statusCode = "400";
                resultContent = ex.Message;
            }
        }
        /// <summary>
        /// RestSharp方式请求SAP接口
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="timeout">请求延时时间 单位秒</param>
        /// <param name="xmlData">发送xml数据包</param>
        /// <param name="userName">账号</param>
        /// <param name="password">密码</param>
        /// <param name="statusCode">返回值：外站状态码</param>
        /// <param name="resultContent">返回值：发送请求后接收的结果字符串</param>
        public static void RequestSAP2(string url, int timeout, string xmlData, string userName, string password, out string statusCode, out string resultContent)
        {
            statusCode = "400"; //400调用方法异常，200调用成功，其它值和http请求返回状态码一致
            resultContent = "";
            try
            {
                var client = new RestClient(url);
                // Seconds are converted to milliseconds as in RequestSAP.
                client.Timeout = timeout * 1000;
                var request = new RestRequest(Method.POST);
                request.AddHeader("SOAPAction", "urn:sap-com:document:sap:rfc:functions:ZPOS_SD_CREATE_VOUCHER:ZPOS_SD_CREATE_VOUCHERRequest");
                client.UserAgent = "Apifox/1.0.0 (https://apifox.com)";
                request.AddHeader("Content-Type", "text/xml;charset=UTF-8");

                byte[] authBasicBytes = Encoding.Default.GetBytes(userName + ":" + password);//按照basicAuth规则将账号密码合并成特定格式的字符串然后用ASCII码转成byte数组
                string BasicAuth = Convert.ToBase64String(authBasicBytes);//再将byte数组转成Base64的string格式
                request.AddHeader("Authorization", "Basic " + BasicAuth);//加入BasicAuth信息给SAP WebService接口做验证

                request.AddHeader("Accept", "*/*");
                // The Host header is set to the host and port taken from the URL.
                string host = GetIpFromServiceUrl(url);
                request.AddHeader("Host", host);
                request.AddHeader("Cookie", "sap-usercontext=sap-client=500");

                request.AddParameter("text/xml;charset=UTF-8", xmlData, ParameterType.RequestBody);

                // RestSharp's Execute returns error statuses in the response instead of throwing,
                // so unlike RequestSAP the server's own code comes through.
                var response = client.Execute(request);
                statusCode = ((int)response.StatusCode).ToString("d"); //获取接收的http状态码
                resultContent = response.Content;

            }
            catch (Exception ex)
            {
                statusCode = "400";
                resultContent = ex.Message;
            }
        }
        private static string GetIpFromServiceUrl(string strServiceURL)
        {
            string strIP = string.Empty;
            int intStarIndex = strServiceURL.IndexOf("://") + 3;
            int intEndIndex = strServiceURL.IndexOf('/', intStarIndex);
            if (intEndIndex < 0) intEndIndex = strServiceURL.Length;
            strIP = strServiceURL.Substring(intStarIndex, intEndIndex - intStarIndex);
            return strIP;
        }
    }
}
