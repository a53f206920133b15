/*
 * Holds two stock-sync tasks, WriteElmStockAllSyncRead and WriteElmStockAllSyncWrite. Each builds
 * an organisation filter from its task parameter and delegates to
 * ElmBusiManage.TransElmStockSyncRead or TransElmStockSyncWrite respectively, mapping the boolean
 * result to 0000 or 2000 and any exception to 1009. Both classes report the same log folder and
 * file names, so their entries land in one shared daily log and one shared error log.
 */
using System;
using Soldafen.Api;
using Soldafen.Api.Task;
using Soldafen.Service.DBAccess.OnlineOrder;
using TWays.Data;

namespace Soldafen.Service.Task.Retail
{
    /// <summary>
    /// 所有门店库存 每天同步库存量
    /// </summary>
    public class WriteElmStockAllSyncRead : IApi, IDisposable
    {
        public string Result { get; set; }
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;

        public WriteElmStockAllSyncRead()
        {
            Result = "";
        }

        /// <summary>
        /// Identical to the Write class's folder and names, so both tasks append to the same daily
        /// files (prefix plus today's yyyy-MM-dd).
        /// </summary>
        public string LogDir
        {
            get { return "ApiServiceLog\\WriteElmStockAllSync"; }
            set { this._LogDir = value; }
        }
        public string LogFileName
        {
            get { return "WriteElmStockAllSync" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._LogFileName = value; }
        }
        public string ErrLogFileName
        {
            get { return "ErrWriteElmStockAllSync" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._ErrLogFileName = value; }
        }
        public string LogLevel { get; set; }
        public string ErrLogLevel { get; set; }

        /// <summary>
        /// Logs unless LogLevel is exactly "0"; a null level still logs.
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
            bool bResult = false;
            string operMessage = string.Empty;
            try
            {
                //获取指定机构
                string wcOrg = Utils.GetOrgWhereCondition(param);

                // operMessage comes back by ref and becomes the message in Result.
                bResult = ElmBusiManage.TransElmStockSyncRead(LogDir, LogFileName, ErrLogFileName, true, ref operMessage, wcOrg);

                Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);
            }
            catch (Exception ex)
            {
                // An exception leaves bResult false and writes the 1009 response to both logs.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }

            return bResult;
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// 所有门店库存 每天同步库存量
    /// </summary>
    public class WriteElmStockAllSyncWrite : IApi, IDisposable
    {
        public string Result { get; set; }
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;

        public WriteElmStockAllSyncWrite()
        {
            Result = "";
        }

        public string LogDir
        {
            // Shares its folder and daily file names with WriteElmStockAllSyncRead, so the two
            // tasks interleave in the same log files.
            get { return "ApiServiceLog\\WriteElmStockAllSync"; }
            set { this._LogDir = value; }
        }
        public string LogFileName
        {
            get { return "WriteElmStockAllSync" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._LogFileName = value; }
        }
        public string ErrLogFileName
        {
            get { return "ErrWriteElmStockAllSync" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._ErrLogFileName = value; }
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
        /// <summary>
        /// Writes to the error log unless ErrLogLevel is exactly "0"; Process does not go through
        /// this method.
        /// </summary>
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
            bool bResult = false;
            string operMessage = string.Empty;
            try
            {
                //获取指定机构
                string wcOrg = Utils.GetOrgWhereCondition(param);

                // Delegates the write step with the same filter shape as the read task; the
                // returned flag alone decides between 0000 and 2000.
                bResult = ElmBusiManage.TransElmStockSyncWrite(LogDir, LogFileName, ErrLogFileName, true, ref operMessage, wcOrg);

                Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);
            }
            catch (Exception ex)
            {
                // On exception bResult stays false and both logs receive the 1009 response.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }

            return bResult;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
