/*
 * Returns organization data as JSON. Process checks only that the request carries a non-empty
 * payload, then runs SqlText.selectOrgInfo through TWays.Core.DBAccess.DataAdapter. The resulting
 * DataSet is serialized under a DATA_LIST key and wrapped by BusiManage.ResponseResult into
 * Result. The payload's content is not read, so the query is the same for every non-empty request.
 * Success is not logged; failures go to both log files.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Collections;
using System.Transactions;

using TWays;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Soldafen.Api;
using Soldafen.Api.Task;
using System.Net.Configuration;

namespace Soldafen.Service.Task.Sys
{
    public class QueryOrgInfo:IApi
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


        public QueryOrgInfo()
        {
            _Result = "";
        }

        private string _LogDir;
        public string LogDir
        {
            get
            {
                return "ApiServiceLog\\QueryOrgInfo";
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
                // The local date as yyyy-MM-dd is appended so each day writes its own file; the
                // error file name uses an Err prefix.
                return "QueryOrgInfo" + DateTime.Now.ToString("yyyy-MM-dd");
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
                return "ErrQueryOrgInfo" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _ErrLogFileName = value;
            }
        }

        private string _LogLevel;

        public string LogLevel
        {
            get { return _LogLevel; }
            set { _LogLevel = value; }
        }

        private string _ErrLogLevel;

        public string ErrLogLevel
        {
            get { return _ErrLogLevel; }
            set { _ErrLogLevel = value; }
        }

        public void SaveLog(string message)
        {
            // A null LogLevel is not "0", so logging stays on until the level is set to exactly
            // "0".
            if (_LogLevel != "0")//启用接口日志
            {
                Soldafen.Service.Utils.SaveLog(LogDir, LogFileName, message);
            }
        }

        public void SaveErrLog(string message)
        {
            if (_ErrLogLevel != "0")//启用接口错误日志
            {
                Soldafen.Service.Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        public bool Process(object param)
        {
            bool ifok = false;
            string strData = string.Empty;

            try
            {
                bool isPara = true;

                string data = string.Empty;

                Hashtable htPara = new Hashtable();
                // Only an exact Hashtable is read through DATA; other types go through ToString,
                // and a null param throws into the catch block with 1009.
                if (param.GetType() == htPara.GetType())
                {
                    htPara = param as Hashtable;
                    // A Hashtable without DATA throws here and is reported as 1009.
                    data = htPara["DATA"].ToString();
                }
                else
                {
                    data = param.ToString();
                }

                if (string.IsNullOrEmpty(data))
                {
                    // An empty payload returns false with code 1001 and runs no query.
                    _Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");

                    isPara = false;
                    return isPara;
                }

                if (isPara)
                {
                    if (isPara)
                    {
                        // The query text is fixed and takes no values from the request.
                        DataSet dsResult = TWays.Core.DBAccess.DataAdapter.Query(SqlText.selectOrgInfo);
                        // Rows are listed under the DATA_LIST key of the JSON that becomes the
                        // reply's data.
                        string strOrgData = BaseUtils.ToJson(dsResult, "DATA_LIST", true);
                        _Result = BusiManage.ResponseResult("0000", "成功", strOrgData, false);

                        ifok = true;
                    }
                }
            }
            catch (Exception e1)
            {
                // Both log files receive the failure reply regardless of LogLevel and ErrLogLevel,
                // and Process returns false.
                _Result = BusiManage.ResponseResult("1009", "系统级别异常:" + e1.Message);

                Soldafen.Service.Utils.SaveLog(LogDir, LogFileName, _Result);
                Soldafen.Service.Utils.SaveLog(LogDir, ErrLogFileName, _Result);
            }

            return ifok;
        }

        public void Dispose()
        {
            // Only string fields are held, so Dispose just suppresses finalization.
            GC.SuppressFinalize(this);
        }
    }
}
