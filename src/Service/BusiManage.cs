/*
 * Validates signed JSON API requests, dispatches them to task classes and builds the JSON envelope
 * every reply uses. CallApi hands the raw post body to CheckParam, which flattens it into a string
 * dictionary, looks up the caller's key and version in the database, checks the request time
 * window and compares the posted sign with an MD5 over the key-sorted parameters plus the stored
 * secret. When the request is valid, the service type and config id select a task class name,
 * TaskFactory builds the IApi, and the task's Result string becomes the reply. That reply is then
 * parsed back by GetResInfo to drive error and task logging. CallApiGetSign reuses CheckParam to
 * return the computed sign instead of enforcing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using TWays.Data;
using System.Data;
using Newtonsoft.Json.Linq;
using Soldafen.Service.DBAccess;
using System.Globalization;
using Soldafen.Api.Task;
using System.Security.Cryptography;
using System.Text;
using System.Web.Configuration;
using Newtonsoft.Json;

namespace Soldafen.Service
{
    /// <summary>
    /// Every member except StortJson is static and keeps no state between calls, so each call works
    /// only from its arguments, configuration and the database.
    /// </summary>
    public class BusiManage
    {
        /// <summary>
        /// 返回API接口结果
        /// </summary>
        /// <param name="resCode"></param>
        /// <param name="resValue"></param>
        /// <returns></returns>
        public static string ResponseResult(string resCode, string resValue)
        {
            // Passes an empty string as data, which the default serializing path wraps in a
            // ResultValue object rather than writing the text raw.
            return ResponseResult(resCode, resValue, "");
        }

        public static string ResponseResult(string resCode, string resValue, string resData)
        {
            return ResponseResult(resCode, resValue, resData, true);
        }

        public static string ResponseResult(string resCode, string resValue, string resData, bool isSerialize)
        {
            return ResponseResult(resCode, resValue, resData, "", isSerialize);
        }

        /// <summary>
        /// Builds the envelope as text. The serialized Result with status and message loses its
        /// closing brace, then members are appended and the brace is restored. A non-empty total is
        /// appended unquoted, so it must already be valid JSON such as a number. For example, total
        /// "5" and raw data "[1,2]" with isSerialize false give a tail of ,"total":5,"data":[1,2]}.
        /// </summary>
        public static string ResponseResult(string resCode, string resValue, object resData, string total, bool isSerialize)
        {
            string strData = string.Empty;
            string resultStr = string.Empty;
            Result result = new Result();
            result.status = resCode;
            result.message = resValue;
            strData = JsonConvert.SerializeObject(result);
            // Removes the final '}' so the extra members can be appended inside the same object;
            // the brace is added back just before returning.
            strData = strData.Substring(0, strData.Length - 1);

            if (!string.IsNullOrEmpty(total))
            {
                strData = strData + ",\"total\":" + total;
            }

            // With isSerialize true, data is always a serialized ResultValue object holding
            // resData, never the bare value.
            if (isSerialize)
            {
                ResultValue resultVal = new ResultValue();
                resultVal.value = resData;
                resultStr = JsonConvert.SerializeObject(resultVal);

                //只能返回字符串
                strData = strData + ",\"data\":" + resultStr;
            }
            else
            {
                // With isSerialize false, the text is inserted verbatim, so callers must pass
                // ready-made JSON. A null becomes the literal null so the output still parses.
                if (resData == null)
                {
                    resData = "null";
                }

                // For a string, concatenation and ToString give the same text, so either branch
                // inserts the value's string form unchanged.
                Type dataType = resData.GetType();
                if (dataType == typeof(string))
                {
                    strData = strData + ",\"data\":" + resData;
                }
                else
                {
                    strData = strData + ",\"data\":" + resData.ToString();
                }
            }

            strData += "}";

            return strData;
        }

        public static string ResponseResult(string resCode, string resValue, object resData, bool isSerialize)
        {
            return ResponseResult(resCode, resValue, resData, "", isSerialize);
        }

        /// <summary>
        /// Reads back any envelope of this shape, as produced here or by a task, and returns status
        /// and message through the refs. Non-empty data text is appended to the message after '|',
        /// so message "ok" with data {"a":1} gives "ok|" followed by that JSON. A parse failure or
        /// a missing member (its null token makes ToString throw) is reported as one exception
        /// describing the expected shape, and the refs may already have been overwritten by then.
        /// </summary>
        public static void GetResInfo(string responseResult, ref string resCode, ref string resValue)
        {
            try
            {
                JObject jobject = JObject.Parse(responseResult);
                //返回的RESULT状态
                resCode = jobject["status"].ToString();
                //返回的RESULT信息
                resValue = jobject["message"].ToString();
                string resData = jobject["data"].ToString();
                if(!string.IsNullOrEmpty(resData))
                {
                    resValue += "|" + resData;
                }
            }
            catch (Exception)
            {
                throw new Exception("返回的数据格式不正确，正确的格式应为:{\"status\":\"\",\"message\":\"\",\"data\":\"\"}");
            }
        }

        /// <summary>
        /// Looks up task rows by service type alone, on its own connection opened with Open(true)
        /// and finished with Complete before disposal.
        /// </summary>
        private static DataSet GetTaskClassName(string serviceType)
        {            
            DataSet ds = null ;
            using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {
                ada.Open(true);
                ds  = ada.Query(DBAccess.SqlText.selectApiTaskFromCode, serviceType);
                ada.Complete();
            }
            return ds;
        }

        /// <summary>
        /// The variant CallApi uses. The query receives the config id first and the service type
        /// second, so task mapping depends on the caller's API configuration.
        /// </summary>
        private static DataSet GetTaskClassName(string serviceType,string configId)
        {
            DataSet ds = null;
            using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {
                ada.Open(true);
                ds = ada.Query(DBAccess.SqlText.selectApiTaskFromConfigCode, configId, serviceType);
                ada.Complete(); 
            }
            return ds;
        }

        /// <summary>
        /// Flattens the top-level members of the posted JSON into strings. Nested objects are
        /// re-serialized compactly so that data keeps exact JSON text for signing; scalars use
        /// JToken.ToString, which gives a string's content without quotes and an empty string for
        /// JSON null. Arrays are not JObject, so ToString formats them indented.
        /// </summary>
        public static Dictionary<string, string> GetParam(string postData)
        {
            JObject jobject = JObject.Parse(postData);
            Dictionary<string, string> dicParam = new Dictionary<string, string>();
            foreach (var item in ((Newtonsoft.Json.Linq.JObject)(jobject)).Children())
            {
                JProperty jp = (JProperty)item;
                string key =   TWays.Utils.ToString(jp.Name);
                string value = string.Empty;
                if (jp.Value.GetType() == typeof(JObject))
                    value = JsonConvert.SerializeObject(jp.Value, Formatting.None);
                else
                    value = jp.Value.ToString();
                dicParam.Add(key, value);
            }
            return dicParam;
        }

        /// <summary>
        /// Returns false with result holding an error envelope: 9001 for missing fields, 9003 for
        /// an unknown key and version, 9006 for a time outside the window, 9004 for a sign
        /// mismatch. On true, dicParam holds all posted members plus configId, and secret, sign and
        /// newsign when signing ran. checkGetSign lets a missing sign pass and forces the signature
        /// to be computed.
        /// </summary>
        public static bool CheckParam(string postData, ref Dictionary<string, string> dicParam, ref string result, bool checkTime = true, bool checkGetSign = false)
        {
            if (string.IsNullOrEmpty(postData))
            {
                result = BusiManage.ResponseResult("9001", MessageText.MSG_PARAM_INCOMPLETE);
                return false;
            }

            dicParam = GetParam(postData);
            // Adds absent required names as empty strings so the reads below cannot throw; the
            // emptiness test then rejects them with 9001.
            foreach (string name in new[] { "key", "requestTime", "version", "serviceType", "data" })
                if (!dicParam.ContainsKey(name))
                    dicParam[name] = "";

            //取得请求地址KEY
            string key = TWays.Utils.ToString(dicParam["key"]);
            //获取请求时间
            string requestTime = TWays.Utils.ToString(dicParam["requestTime"]);
            //版本号
            string version = TWays.Utils.ToString(dicParam["version"]);
            //请求接口类型
            string reqServiceType = TWays.Utils.ToString(dicParam["serviceType"]);
            //内容
            string reqData = dicParam["data"].ToString();
            //签名
            string reqSign = "";
            if (dicParam.ContainsKey("sign"))
                reqSign = TWays.Utils.ToString(dicParam["sign"]);
            // sign is required only outside sign-retrieval mode (checkGetSign false).
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(requestTime) ||
                string.IsNullOrEmpty(version) || string.IsNullOrEmpty(reqServiceType) ||
                string.IsNullOrEmpty(reqData) || (!checkGetSign && string.IsNullOrEmpty(reqSign)))
            {
                result = BusiManage.ResponseResult("9001", MessageText.MSG_PARAM_INCOMPLETE);
                return false;
            }

            //签名的秘钥
            string configSecret = string.Empty;
            //能够接受的错误时间范围
            double errorRange = 0;
            string configId = string.Empty;

            bool isSign = true;

            DataSet ds = null;
            using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {
                ada.Open();
                ds = ada.Query(DBAccess.SqlText.selectApiConfigFromKey, key, version);
            }
            // The first matching row supplies the secret, the allowed clock error in minutes, the
            // config id and whether signing is enforced (IS_SIGN equal to 1).
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                configSecret = TWays.Utils.ToString(ds.Tables[0].Rows[0]["SECRET"]);
                errorRange = Convert.ToDouble(ds.Tables[0].Rows[0]["ERROR_RANGE"]);
                configId = TWays.Utils.ToString(ds.Tables[0].Rows[0]["CONFIG_ID"]);
                isSign = (Convert.ToInt32(ds.Tables[0].Rows[0]["IS_SIGN"]) == 1 ? true : false);
            }
            else
            {
                result = BusiManage.ResponseResult("9003", "无效KEY");
                return false;
            }

            //判断是否需要判断时间
            if (checkTime)
            {
                //时间判断(允许误差范围)
                DateTime reqDateTime = DateTime.Now;
                // With ERROR_RANGE 5 and a server time of 12:00:00, requests stamped from 11:55:00
                // through 12:05:00 pass. requestTime must match yyyyMMddHHmmss exactly, otherwise
                // ParseExact throws to the caller.
                DateTime startDateTime = reqDateTime.AddMinutes(-errorRange);
                DateTime endDateTime = reqDateTime.AddMinutes(errorRange);
                DateTime reqParseTime = DateTime.ParseExact(requestTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

                //比较时间
                if (reqParseTime < startDateTime || reqParseTime > endDateTime)
                {
                    result = BusiManage.ResponseResult("9006", "API服务端当前时间为:" + reqDateTime.ToString("yyyy-MM-dd HH:mm:ss") + ",允许客户端请求时间误差为" + errorRange.ToString() + "分钟");
                    return false;
                }
            }

            //验证签名是否正确
            if (checkGetSign || isSign)
            {
                // The hash covers every posted member except sign, plus the stored secret under
                // the name secret, which overrides any posted one, rendered by GetKeySortJson.
                // sign and newsign are added only after hashing so they stay out of the hash.
                // newsign is stored before the comparison so CallApiGetSign can read it even when
                // the comparison fails.
                if (dicParam.ContainsKey("sign"))
                    dicParam.Remove("sign");
                if(!dicParam.ContainsKey("secret"))
                    dicParam.Add("secret", configSecret);
                else
                    dicParam["secret"] = configSecret;
                string sortContent = GetKeySortJson(dicParam);
                string sign = GetSign(sortContent);
                dicParam.Add("sign", reqSign);
                dicParam.Add("newsign", sign);
                // An ordinal, case-sensitive comparison; GetMd5 yields lowercase hex, so an
                // uppercase sign does not match.
                if (!reqSign.Equals(sign))
                {
                    result = BusiManage.ResponseResult("9004", "无效签名");
                    return false;
                }
            }

            // configId is added only on success, and CallApi reads it to pick the task mapping.
            dicParam.Add("configId", configId);


            return true;
        }

        /// <summary>
        /// 具体接口实现方法
        /// </summary>
        /// <param name="postData">{key:"",requestTime:"",version:"",serviceType:"",data:"",sign:""}</param>
        /// <param name="transId">事物ID，用于记录日志</param>
        /// <returns></returns>
        public static string CallApi(string postData, string transId)
        {
            string result = string.Empty;

            // One outer try turns any exception not handled inside, including a failed
            // configuration or dictionary read, into a 1009 envelope carrying the exception
            // message.
            try
            {
                // The REC_DB_LOG value "1" turns on request and response logging through
                // DataUtils; if the setting is absent, ToString throws and the call returns 1009.
                string RECORD_API_LOG = WebConfigurationManager.AppSettings["REC_DB_LOG"].ToString();
                //记录了日志
                string recTaskLog = string.Empty;
                //开始处理时间
                string startDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                // The incoming request is logged before checkResult is acted on, so rejected
                // requests are logged too, and result already holds the rejection envelope.
                bool checkResult = BusiManage.CheckParam(postData, ref dicParam, ref result);

                //取得请求地址KEY
                string key = TWays.Utils.ToString(dicParam["key"]);
                //请求接口类型
                string reqServiceType = TWays.Utils.ToString(dicParam["serviceType"]);
                //判断是否需要记录日志
                if (RECORD_API_LOG == "1")
                {
                    DataUtils.InsertApiServiceLog(Convert.ToInt32(InterfaceLogType.In).ToString(), reqServiceType, reqServiceType, postData, transId, "", key);  
                }

                //验证通过后处理其他逻辑
                if (checkResult)
                {
                    //内容
                    string reqData = dicParam["data"].ToString();

                    //配置ID
                    string configId = TWays.Utils.ToString(dicParam["configId"]);

                    //根据访问类型确定需要调用任务的名称
                    DataSet ds = GetTaskClassName(reqServiceType, configId);

                    // No task mapping for this service type under this config gives 9005.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        result = BusiManage.ResponseResult("9005", "不支持的接口请求");
                    }
                    else
                    {
                        string className = ds.Tables[0].Rows[0]["CLASS_NAME"].ToString();

                        //是否插入日志
                        recTaskLog = TWays.Utils.ToString(ds.Tables[0].Rows[0]["IS_REC_LOG"]);

                        //根据Task名称生成Api
                        using (IApi api = TaskFactory.GetApi(className))
                        {
                            // The task receives its input under fixed upper-case names, and the
                            // transaction id is passed as GUID_CODE.
                            Hashtable reqParam = new Hashtable();
                            reqParam.Clear();
                            reqParam.Add("KEY", key);
                            reqParam.Add("DATA", reqData);
                            reqParam.Add("GUID_CODE", transId);
                            reqParam.Add("SERVICE_TYPE", reqServiceType);
                            // isSuccess is not consulted; the task's Result string is returned as
                            // is and must follow the envelope shape for the logging below.
                            bool isSuccess = api.Process(reqParam);
                            result = api.Result;
                        }
                    }
                }

                //为了记录错误日志
                string resCode = "";
                string resValue = "";
                // Whichever path produced result, it is parsed back, and any status other than
                // 0000 goes to the error log with the message cut to 2000 characters. A parse
                // failure is only written to a local log file and leaves resCode empty.
                try
                {
                    GetResInfo(result, ref resCode, ref resValue);
                    if (resCode != "0000")
                    {
                        DataUtils.InsertApiServiceErrLog(Convert.ToInt32(InterfaceLogType.Out).ToString(), reqServiceType, reqServiceType, resValue.Length > 2000 ? resValue.Substring(0, 2000) : resValue, transId, resCode, key, postData, result);
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        Utils.SaveLog("ApiServiceLog", "CallApi" + DateTime.Now.ToString("yyyy-MM-dd"), "解析responseResult出错:" + ex.Message);
                    }
                    catch
                    { }
                }

                try
                {
                    // The task log runs only when the mapping row's IS_REC_LOG is 1. It records
                    // start and end times, code and truncated message; a failure is logged locally
                    // and leaves the reply unchanged.
                    if (recTaskLog == "1")
                    {
                        using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                        {
                            ada.Open(true);
                            //记录日志
                            ada.Execute(DBAccess.SqlText.insertApiTaskLog.ToUpper(), startDateTime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), transId, key, resCode, resValue.Length > 2000 ? resValue.Substring(0, 2000) : resValue, reqServiceType);
                            ada.Complete();
                        }
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        Utils.SaveLog("ApiServiceLog", "CallApi" + DateTime.Now.ToString("yyyy-MM-dd"), "InsertApiTaskLog出错:" + ex.Message);
                    }
                    catch
                    { }
                }
                
                if (RECORD_API_LOG == "1")
                {
                    //记录POS响应日志
                    DataUtils.InsertApiServiceLog(Convert.ToInt32(InterfaceLogType.Out).ToString(), reqServiceType, reqServiceType, result, transId, resCode, key);  
                }
            }
            catch (Exception ex)
            {
                result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取POST数据的签名信息
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string CallApiGetSign(string postData)
        {
            // Runs CheckParam with the time check off and signing forced. For a known key and
            // version, it returns {"sign":...} as raw data even if the posted sign is missing or
            // wrong; earlier failures return CheckParam's error envelope.
            string result = "";

            Dictionary<string, string> dicParam = new Dictionary<string, string>();
            bool checkResult = BusiManage.CheckParam(postData, ref dicParam, ref result, false, true);

            if (dicParam.ContainsKey("newsign"))
            {
                return ResponseResult("0000", "成功", "{\"sign\":\"" + TWays.Utils.ToString(dicParam["newsign"]) + "\"}", false);
            }
            else
            {
                return result;
            }
        }
        #region Private Method



        /// <summary>
        /// 对内容进行md5加密后形成签名值
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private static string GetSign(string content)
        {
            // The sign is the MD5 hex digest of the sorted JSON content.
            string sign = GetMd5(content);
            return sign;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes and writes each byte as two lowercase hex digits, so byte 10
        /// becomes "0a" after PadLeft. The 16 bytes give 32 characters, so the final padding leaves
        /// the string unchanged.
        /// </summary>
        private static string GetMd5(string content)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] md5Bt = Encoding.UTF8.GetBytes(content);
            md5Bt = md5.ComputeHash(md5Bt);
            md5.Clear();
            string md5Str = "";
            for (int i = 0; i < md5Bt.Length; i++)
            {
                md5Str = md5Str + Convert.ToString(md5Bt[i], 16).PadLeft(2, '0');
            }

            //放回结果
            return md5Str.PadLeft(32, '0').ToLower();
        }
        /// <summary>
        /// 根据KEY进行排序
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public string StortJson(string json)
        {
            // Deserializes a JSON object, orders its pairs by key descending and serializes them
            // again in that insertion order, so {"a":1,"b":2} comes out as {"b":2,"a":1}.
            SortedDictionary<string, object> newJson = JsonConvert.DeserializeObject<SortedDictionary<string, object>>(json);
            SortedDictionary<string, object> sortWith = new SortedDictionary<string, object>(newJson);
            IOrderedEnumerable<KeyValuePair<string, object>> sortedSections = sortWith.OrderByDescending(m => m.Key);
            Dictionary<string, object> map = sortedSections.ToDictionary(x => x.Key, x => x.Value);
            return JsonConvert.SerializeObject(map);
        }

        /// <summary>
        /// 根据字典参数拼接成A=A Value&B=B Value 如：a=123&b=456&c=qwe的格式
        /// </summary>
        /// <param name="parameters">键值对</param>
        /// <returns></returns>
        private static string GetKeySortContent(IDictionary<string, string> parameters)
        {
            //对key进行升序排序
            IDictionary<string, string> sortWith = new SortedDictionary<string, string>(parameters);
            // Joins pairs in ascending key order and skips any with an empty key or value, then
            // drops the trailing '&'. For example, b=2, a=1 and c="" give "a=1&b=2".
            IEnumerator<KeyValuePair<string, string>> dem = sortWith.GetEnumerator();
            //把所有参数名和参数值串在一起
            StringBuilder query = new StringBuilder("");
            while (dem.MoveNext())
            {
                string key = dem.Current.Key;
                string value = dem.Current.Value;
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    query.Append(key).Append("=").Append(value).Append("&");
                }
            }

            string content = query.ToString().Substring(0, query.Length - 1);
            return content;
        }
        /// <summary>
        /// 根据字典参数按KEY升序拼接成JSON格式
        /// </summary>
        /// <param name="parameters">键值对</param>
        /// <returns></returns>
        private static string GetKeySortJson(IDictionary<string, string> parameters)
        {
            //对key进行升序排序
            IDictionary<string, string> sortWith = new SortedDictionary<string, string>(parameters);
            //把所有参数名和参数值串在一起
            System.Text.StringBuilder query = new System.Text.StringBuilder();
            // Keys are ordered by SortedDictionary's default string comparer, for example data,
            // key, requestTime, secret. The value of "data", matched case-insensitively, is
            // written unquoted because it is already JSON text; all other values go between quotes
            // unchanged. Clients must reproduce this text exactly for their MD5 to match.
            foreach (KeyValuePair<string, string> keyValuePair in sortWith)
            {
                if (keyValuePair.Key.ToLower().Equals("data"))
                {
                    query.Append("\"" + keyValuePair.Key + "\":" + keyValuePair.Value + ",");
                }
                else
                {
                    query.Append("\"" + keyValuePair.Key + "\":\"" + keyValuePair.Value + "\",");
                }
            }

            string content = query.ToString();
            // Drops the trailing comma before wrapping the pairs in braces.
            content = content.Substring(0, query.Length - 1);
            content = "{" + content + "}";
            return content;
        }
        #endregion
    }
}
