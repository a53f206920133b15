/*
 * Writes Elm shop stock. The code builds an organisation filter from the task parameter, hands it
 * to ElmBusiManage.TransElmStock together with this class's log folder and daily file names, and
 * maps the boolean outcome to code 0000 (true) or 2000 (false). If the call throws, Result becomes
 * 1009 with the exception text and false is returned. All database and platform work happens
 * inside TransElmStock.
 */
using System;
using Soldafen.Api;
using Soldafen.Api.Task;
using Soldafen.Service.DBAccess.OnlineOrder;
using TWays.Data;

namespace Soldafen.Service.Task.Retail
{
    public class WriteElmStock : IApi, IDisposable
    {
        public string Result { get; set; }
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;

        public WriteElmStock()
        {
            Result = "";
        }

        public string LogDir
        {
            get { return "ApiServiceLog\\WriteElmStock"; }
            set { this._LogDir = value; }
        }
        public string LogFileName
        {
            // Recomputed on each read, so the name always carries today's yyyy-MM-dd.
            get { return "WriteElmStock" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._LogFileName = value; }
        }
        public string ErrLogFileName
        {
            get { return "ErrWriteElmStock" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._ErrLogFileName = value; }
        }
        public string LogLevel { get; set; }
        public string ErrLogLevel { get; set; }

        /// <summary>
        /// Logs unless LogLevel is exactly "0"; Process writes only through TransElmStock and its
        /// own catch.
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
        /// 所有总部饿了么信息下分别写饿了么门店库存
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

                // operMessage is passed by ref, so Result carries whatever message TransElmStock
                // left in it.
                bResult = ElmBusiManage.TransElmStock(LogDir, LogFileName, ErrLogFileName, true, ref operMessage,wcOrg);

                Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);
            }
            catch (Exception ex)
            {
                // bResult keeps its initial false when the call throws.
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
