/*
 * Splits a full stock synchronisation into two scheduled tasks. WriteMtStockAllSyncRead calls
 * MtBusiManage.TransMtStockSyncRead, and WriteMtStockAllSyncWrite calls
 * MtBusiManage.TransMtStockSyncWrite. Both build a store filter from the task parameter with the
 * same helper and wrap the callee's outcome and message as a coded response. They share identical
 * log folder and file names, so both tasks write into one pair of daily files.
 */
using System;
using System.Web.Configuration;
using Soldafen.Api.Task;
using Soldafen.Service.DBAccess;
using Soldafen.Service.DBAccess.OnlineOrder;
using Soldafen.OnlineOrder;
using TWays.Data;
using Newtonsoft.Json;

namespace Soldafen.Service.Task.Retail
{
    /// <summary>
    /// Read half of the sync, which fetches stock data through the callee using the store filter.
    /// </summary>
    public class WriteMtStockAllSyncRead : IApi
    {
        string _Result;
        public WriteMtStockAllSyncRead()
        {
            _Result = "";
        }
        #region IApi 成员

        public string Result { get { return _Result; } set { _Result = value; } }
        string _LogDir;
        public string LogDir
        {
            get
            {
                // Same folder as the write task below, so entries from both halves sit side by
                // side.
                return "ApiServiceLog\\WriteMtStockAllSync";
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
                // The current day in yyyy-MM-dd form is appended on every read, giving one file
                // per day.
                return "WriteMtStockAllSync" + DateTime.Now.ToString("yyyy-MM-dd");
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
                return "ErrWriteMtStockAllSync" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _ErrLogFileName = value;
            }
        }

        public string LogLevel { get; set; }

        public string ErrLogLevel { get; set; }

        /// <summary>
        /// The LogLevel gate applies only here, because Process and its catch call Utils.SaveLog
        /// directly.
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
                //获取门店条件
                string condition = Utils.GetOrgWhereCondition(param);

                //读取美团库存数据
                iResult = MtBusiManage.TransMtStockSyncRead(LogDir, LogFileName, ErrLogFileName, true, ref result, condition);
                // result comes back from TransMtStockSyncRead by ref. A true return maps to 0000
                // and a false one to 2000.
                Result = BusiManage.ResponseResult(iResult ? "0000" : "2000", result);
            }
            catch (Exception ex)
            {
                // Errors are logged to both daily files shared with the write task.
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

    /// <summary>
    /// Write half of the sync, which pushes stock through TransMtStockSyncWrite. Its log lines land
    /// in the same files as the read half and interleave by time.
    /// </summary>
    public class WriteMtStockAllSyncWrite : IApi
    {
        string _Result;
        public WriteMtStockAllSyncWrite()
        {
            _Result = "";
        }
        #region IApi 成员

        public string Result { get { return _Result; } set { _Result = value; } }
        string _LogDir;
        public string LogDir
        {
            get
            {
                return "ApiServiceLog\\WriteMtStockAllSync";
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
                // Identical to the read task's name, so both tasks append to the same daily file.
                return "WriteMtStockAllSync" + DateTime.Now.ToString("yyyy-MM-dd");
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
                return "ErrWriteMtStockAllSync" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _ErrLogFileName = value;
            }
        }

        public string LogLevel { get; set; }

        public string ErrLogLevel { get; set; }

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
                //获取门店条件
                string condition = Utils.GetOrgWhereCondition(param);

                //推送美团库存数据
                iResult = MtBusiManage.TransMtStockSyncWrite(LogDir, LogFileName, ErrLogFileName, true, ref result, condition);
                // The message written by TransMtStockSyncWrite through ref becomes the response
                // text, with 0000 or 2000 following its return value.
                Result = BusiManage.ResponseResult(iResult ? "0000" : "2000", result);
            }
            catch (Exception ex)
            {
                // Any exception from the filter helper or the callee ends here with code 1009, and
                // false is returned.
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
