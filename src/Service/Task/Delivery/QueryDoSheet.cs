/*
 * Returns the records that belong to one ORG_ID through the IApi entry point Process. Process
 * reads the request text from the DATA entry of a Hashtable, or from the param's ToString, and
 * requires non-empty, parseable JSON. It then reads ORG_ID and stops if that is empty. The
 * parameterized query result is converted to JSON under DATA_LIST and returned under code 0000.
 * Validation failures give false with a 1001 or 1002 response, and exceptions give false with
 * 1009, which is also logged.
 */
using System;
using System.Web.Services;
using System.Data;

using TWays.Core.DBAccess;
using TWays.Data;
using TWays.Redis;

using Soldafen.Api.Task;
using Soldafen.Service.DBAccess;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Soldafen.Service.Task.Delivery
{
    public class QueryDoSheet : IApi, IDisposable
    {
        /// <summary>
        /// Holds whatever response Process produced last. CheckIsNullInput also receives it by
        /// reference to store its error text.
        /// </summary>
        private string _Result;
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        /// <summary>
        /// Setting this to "0" silences SaveLog. Any other value, including null, keeps it writing.
        /// </summary>
        private string _LogLevel;
        private string _ErrLogLevel;

        public QueryDoSheet()
        {
            _Result = "";
        }

        /// <summary>
        /// Service调用的返回结果，用于可扩展调用
        /// </summary>
        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// 日志的目录(相对于站点根目录)
        /// </summary>
        public string LogDir
        {
            get { return "ApiServiceLog\\QueryDoSheet"; }
            set { _LogDir = value; }
        }

        /// <summary>
        /// 常规log文件名
        /// </summary>
        public string LogFileName
        {
            // The name is built from today's date on each read, so every day gets a new log file.
            get { return "QueryDoSheet" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _LogFileName = value; }
        }

        /// <summary>
        /// error级别log文件名
        /// </summary>
        public string ErrLogFileName
        {
            get { return "ErrQueryDoSheet" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _ErrLogFileName = value; }
        }

        /// <summary>
        /// 组件内部写入文件的级别
        /// </summary>
        public string LogLevel
        {
            get { return _LogLevel; }
            set { _LogLevel = value; }
        }

        /// <summary>
        /// 组件内部写入err文件的级别
        /// </summary>
        public string ErrLogLevel
        {
            get { return _ErrLogLevel; }
            set { _ErrLogLevel = value; }
        }

        /// <summary>
        /// 写常规log日志信息
        /// </summary>
        /// <param name="message">日志消息</param>
        public void SaveLog(string message)
        {
            if (_LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }

        /// <summary>
        /// 写错误log日志信息
        /// </summary>
        /// <param name="message">日志消息</param>
        public void SaveErrLog(string message)
        {
            if (_ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        /// <summary>
        /// 处理中心调用Service的入口函数
        /// </summary>
        /// <param name="param">对外API的相关信息</param>
        public bool Process(object param)
        {
            bool bEnd = false;
            string ts = string.Empty;
            try
            {
                //检查data是否为空
                //检查data格式是json
                bool IsCheck = true;
                string strData = string.Empty;
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                // The types must match exactly, so only a Hashtable supplies DATA. A missing key
                // makes ToString throw, and that surfaces as 1009.
                if (param.GetType() == ht.GetType())
                {
                    ht = param as System.Collections.Hashtable;
                    strData = ht["DATA"].ToString();
                }
                else
                {
                    strData = param.ToString();
                }

                #region 检查data是否为空
                if (string.IsNullOrEmpty(strData))
                {
                    Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");
                    IsCheck = false;
                    // IsCheck was just cleared, so this returns false with code 1001 in Result.
                    return IsCheck;
                }
                #endregion

                #region 检查data格式是json
                JObject joData = Utils.GetJsonObject(strData);
                // A null parse result means invalid JSON, answered with code 1002.
                if (joData == null)
                {
                    Result = BusiManage.ResponseResult("1002", "参数[data]的json格式不合法", "");
                    IsCheck = false;
                    return IsCheck;
                }
                #endregion

                #region 获取业务数据

                if (IsCheck)
                {
                    string OrgID = Utils.GetJsonValue(joData, "ORG_ID", true);
                    if (IsCheck)
                    {
                        // The query runs only while IsCheck remains true after this call. A
                        // missing or empty ORG_ID ends processing with the helper's response in
                        // _Result.
                        BusiUtils.CheckIsNullInput(OrgID, "1001", "参数[门店ID|ORG_ID]不能为空", ref _Result, ref IsCheck);
                    }
                    if (IsCheck)
                    {
                        // ORG_ID is the only filter, so different organizations see different rows
                        // from the same call.
                        DataSet dsQuery = DataAdapter.Query(SqlText.selectDoSheet,OrgID);
                        // The whole DataSet becomes the payload string under the DATA_LIST name.
                        // An empty result still produces a success response.
                        string strDataList = BaseUtils.ToJson(dsQuery, "DATA_LIST", true);
                        Result = BusiManage.ResponseResult("0000", "成功", strDataList, false);
                        // bEnd becomes true only after the query and conversion both succeed. An
                        // exception in either leaves it false.
                        bEnd = true;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // This writes to both log files directly, so LogLevel and ErrLogLevel do not
                // suppress exception entries.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }
            return bEnd;
        }

        /// <summary>
        /// This only suppresses finalization, because the instance holds no connection or other
        /// resource.
        /// </summary>
        public void Dispose() { GC.SuppressFinalize(this); }
    }


}
