/*
 * Saves records for one request. Process pulls a JSON payload from a Hashtable's DATA entry or
 * from the parameter's string form, and walks the array under EXEC_DATA. Each element is turned
 * into a DataSet and passed to WebHelper.Save on one shared IDataAccess connection, and the row
 * counts are added up. SERVICE_TYPE, GUID_CODE and KEY are set on the WebHelper once, before the
 * loop. The reply is left in Result, and Process returns true only after all elements are saved.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Collections;
using System.Transactions;

using TWays;
using TWays.Data;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Soldafen.Api;
using Soldafen.Api.Task;
using System.Net.Configuration;
using Soldafen.Service.DBAccess;

namespace Soldafen.Service.Task.Sys.Gener
{
    /// <summary>
    /// 新增修改数据
    /// </summary>
    public class SaveData : IApi
    {
        private string _Result;

        public string Result
        {
            get
            {
                return _Result;
            }
            set
            {
                _Result = value;
            }
        }

        public SaveData()
        {
            _Result = "";
        }

        private string _LogDir;

        public string LogDir
        {
            get
            {
                return "ApiServiceLog\\SaveData";
            }
            set
            {
                _LogDir = value;
            }
        }

        private string _LogFileName;

        public string LogFileName
        {
            get
            {
                // Appending the local date as yyyy-MM-dd starts a new file each day;
                // ErrLogFileName prefixes Err in the same way.
                return "SaveData" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _LogFileName = value;
            }
        }

        private string _ErrLogFileName;

        public string ErrLogFileName
        {
            get
            {
                return "ErrSaveData" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _ErrLogFileName = value;
            }
        }

        private string _LogLevel;

        /// <summary>
        /// 日志级别（0：不记日志 1：记录一般日志 2：记录详细日志）
        /// </summary>
        public string LogLevel
        {
            get { return _LogLevel; }
            set { _LogLevel = value; }
        }

        private string _ErrLogLevel;

        /// <summary>
        /// 错误日志级别（0：不记日志 1：记录一般日志 2：记录详细日志）
        /// </summary>
        public string ErrLogLevel
        {
            get { return _ErrLogLevel; }
            set { _ErrLogLevel = value; }
        }

        /// <summary>
        /// 保存日志
        /// </summary>
        public void SaveLog(string message)
        {
            // Logging is off only for the exact string "0"; an unset, null level still logs.
            if (_LogLevel != "0")//启用接口日志
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }

        /// <summary>
        /// 保存错误日志
        /// </summary>
        public void SaveErrLog(string message)
        {
            if (_ErrLogLevel != "0")//启用接口错误日志
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        public bool Process(object param)
        {
            bool ifok = false;
            string strData = string.Empty;

            try
            {
                bool isPara = true;

                //获取参数//////////////////////////////////////

                string data = string.Empty;

                Hashtable htPara = new Hashtable();
                // The comparison is on the exact type, so a Hashtable subclass falls to ToString;
                // a null param throws and becomes code 1009.
                if (param.GetType() == htPara.GetType())
                {
                    htPara = param as Hashtable;
                    // A missing DATA entry throws here and is also reported as 1009.
                    data = htPara["DATA"].ToString();
                }
                else
                {
                    data = param.ToString();
                }

                if (string.IsNullOrEmpty(data))
                {
                    // Empty input stops with code 1001 and false before the connection is opened.
                    _Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");

                    isPara = false;
                    return isPara;
                }

                // For non-Hashtable input these read the fresh empty table, so all three come out
                // as empty strings.
                string strApiServiceType = Convert.ToString((htPara as Hashtable)["SERVICE_TYPE"]);
                string strGuidCode = Convert.ToString((htPara as Hashtable)["GUID_CODE"]);
                string strApiKey = Convert.ToString((htPara as Hashtable)["KEY"]);

                //输出结果
                int totQty = 0;

                //组合参数
                JObject jData = JObject.Parse(data);

                string strData2 = TWays.Utils.ToString(Utils.GetJsonValue(jData, "EXEC_DATA", true));
                // Text that is not a JSON array leaves jParams null, so the foreach throws and the
                // request ends as 1009.
                JArray jParams = JsonConvert.DeserializeObject(strData2) as JArray;

                using (IDataAccess dbTran = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    dbTran.Open(true);

                    using (WebHelper webHelper = new WebHelper())
                    {
                        webHelper.ApiServiceType = strApiServiceType;
                        webHelper.ApiKey = strApiKey;
                        webHelper.ApiGuidCode = strGuidCode;

                        //循环操作/////////////////////////
                        foreach (JObject jParam in jParams)
                        {
                            // Each element has to be a JSON object mapping table names to row
                            // arrays for Newtonsoft's DataSet converter.
                            DataSet dsParam = JsonConvert.DeserializeObject<DataSet>(jParam.ToString());
                            // The helper is reset with each element's data but keeps the API
                            // values set before the loop.
                            webHelper.SetDataSource(dsParam, false);
                            totQty += webHelper.Save(dbTran);
                        }
                    }

                    // Only reached when no Save threw; on an exception the using block exits
                    // without Complete.
                    dbTran.Complete();
                }

                // Saving 4 rows from one element and 1 from another gives totQty 5, so the message
                // becomes 成功|影响5行 (success, 5 rows affected) with data "5".
                _Result = BusiManage.ResponseResult("0000", "成功|影响" + totQty.ToString() + "行", totQty.ToString(), true);
                SaveLog(_Result);

                ifok = true;
            }
            catch (Exception e1)
            {
                // Both log files receive the failure reply directly, regardless of the configured
                // levels, and false is returned.
                _Result = BusiManage.ResponseResult("1009", "系统级别异常:" + e1.Message);

                Utils.SaveLog(LogDir, LogFileName, _Result);
                Utils.SaveLog(LogDir, ErrLogFileName, _Result);
            }

            return ifok;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
