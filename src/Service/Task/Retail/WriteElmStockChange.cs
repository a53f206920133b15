/*
 * Pushes Elm shop stock changes. The code builds an organisation filter from the task parameter
 * and calls ElmBusiManage.TransElmStockChange with it and this class's log folder and daily file
 * names. The boolean outcome becomes 0000 or 2000, with the message the call returned by ref. An
 * exception becomes 1009 with its text and leaves the result false. The stock-change work itself
 * lives entirely in TransElmStockChange.
 */
using System;
using Soldafen.Api;
using Soldafen.Api.Task;
using Soldafen.Service.DBAccess.OnlineOrder;
using TWays.Data;

namespace Soldafen.Service.Task.Retail
{
    public class WriteElmStockChange : IApi, IDisposable
    {
        public string Result { get; set; }
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;

        public WriteElmStockChange()
        {
            Result = "";
        }

        public string LogDir
        {
            get { return "ApiServiceLog\\WriteElmStockChange"; }
            set { this._LogDir = value; }
        }
        public string LogFileName
        {
            // Rebuilt on each read as the prefix plus today's yyyy-MM-dd.
            get { return "WriteElmStockChange" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._LogFileName = value; }
        }
        public string ErrLogFileName
        {
            get { return "ErrWriteElmStockChange" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._ErrLogFileName = value; }
        }
        public string LogLevel { get; set; }
        public string ErrLogLevel { get; set; }

        /// <summary>
        /// Logs unless LogLevel is exactly "0"; Process does not route its logging through here.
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

        /// <summary>
        /// 所有总部饿了么信息下分别写饿了么门店商品库存更新
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool Process(object param)
        {
            string taskCode = Utils.GetParamTaskCode(param);
            bool bResult = false;
            string operMessage = string.Empty;
            string s_curTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                //获取指定机构
                string wcOrg = Utils.GetOrgWhereCondition(param);

                // operMessage is filled by ref, and Result reports exactly that text.
                bResult = ElmBusiManage.TransElmStockChange(LogDir, LogFileName, ErrLogFileName, true, ref operMessage,wcOrg);

                Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);
            }
            catch (Exception ex)
            {
                // On exception bResult stays false, and the 1009 response goes to both the normal
                // and the error log.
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
