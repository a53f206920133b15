/*
 * Pushes stock changes to the remote platform as a scheduled task by delegating to
 * MtBusiManage.TransMtStockChange. Process derives a store filter from the task parameter with
 * Utils.GetOrgWhereCondition and hands it over together with this task's log names and the flag
 * true. It then reports the callee's boolean and message as a coded response in Result. An
 * exception that escapes becomes code 1009 and is written to both the normal and the error log.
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
    public class WriteMtStockChange : IApi
    {
        string _Result;
        public WriteMtStockChange()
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
                return "ApiServiceLog\\WriteMtStockChange";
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
                // The day suffix is evaluated on each access, so logging switches to a new file
                // after midnight even within one run.
                return "WriteMtStockChange" + DateTime.Now.ToString("yyyy-MM-dd");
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
                return "ErrWriteMtStockChange" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _ErrLogFileName = value;
            }
        }

        public string LogLevel { get; set; }

        public string ErrLogLevel { get; set; }

        /// <summary>
        /// Gated by LogLevel "0", but Process bypasses this method and logs through Utils.SaveLog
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
            string eDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {

                //获取门店条件
                string condition = Utils.GetOrgWhereCondition(param);
                //推送美团库存变化数据
                iResult = MtBusiManage.TransMtStockChange(LogDir, LogFileName, ErrLogFileName, true, ref result, condition);
                // result holds whatever TransMtStockChange wrote through ref. It is sent with 0000
                // when the callee returned true and 2000 otherwise.
                Result = BusiManage.ResponseResult(iResult ? "0000" : "2000", result);
            }
            catch (Exception ex)
            {
                // Covers exceptions from both the filter helper and TransMtStockChange, leaving
                // iResult false.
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
