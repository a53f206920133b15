/*
 * Triggers a remote read endpoint over HTTP as a scheduled task and logs the reply. Process
 * appends /api/MtCallAPIRead to the MtServiceUrl app setting, fetches it with ElmMtHelper.GetUrl,
 * writes the response body to the daily log and returns it inside Result with code 0000.
 */
using System;
using System.Configuration;
using Soldafen.Api.Task;
using Soldafen.Service.DBAccess;
using Soldafen.OnlineOrder;
using TWays.Data;
using Newtonsoft.Json;

namespace Soldafen.Service.Task.Retail
{
    public class MtCallAPIRead : IApi
    {
        public MtCallAPIRead()
        {
            Result = "";
        }
        #region IApi 成员

        public string Result { get; set; }
        string _LogDir;
        public string LogDir
        {
            get
            {
                return "ApiServiceLog\\MtCallAPIRead";
            }
            set
            {
                _LogDir = value;
            }
        }
        string _LogFileName;
        public string LogFileName
        {
            get
            {
                return "MtCallAPIRead" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _LogFileName = value;
            }
        }
        string _ErrLogFileName;
        public string ErrLogFileName
        {
            get
            {
                return "ErrMtCallAPIRead" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _ErrLogFileName = value;
            }
        }

        public string LogLevel { get; set; }

        public string ErrLogLevel { get; set; }

        /// <summary>
        /// The level check applies only to callers of SaveLog, because Process writes through
        /// Utils.SaveLog directly.
        /// </summary>
        public void SaveLog(string message)
        {
            if (LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }

        public void SaveErrLog(string message)
        {
            if (ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        public bool Process(object param)
        {
            string taskCode = Utils.GetParamTaskCode(param);
            bool iResult = false;
            string result = string.Empty;
            try
            {
                // If the key is absent the value is null, and the concatenation below yields just
                // the relative path, since C# treats a null string operand as empty.
                string url = ConfigurationManager.AppSettings["MtServiceUrl"];
                url += "/api/MtCallAPIRead";
                // The reply text is not inspected, so any body that arrives without an exception
                // counts as success.
                result = ElmMtHelper.GetUrl(url);

                Utils.SaveLog(LogDir, LogFileName, result);
                // Only an exception from the config read or the HTTP call leads to false, through
                // the catch with code 1009.
                iResult = true;
                Result = BusiManage.ResponseResult(iResult ? "0000" : "2000", result);
            }
            catch (Exception ex)
            {
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }
            return iResult;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
