/*
 * Pushes stock figures to the remote platform as a scheduled task by handing the work to
 * MtBusiManage.TransMtStock. Process turns the task parameter into a store filter with
 * Utils.GetOrgWhereCondition and passes it with this task's log names and the flag true. It then
 * wraps the boolean outcome, and the message the callee writes into result, as a coded response.
 * Exceptions that escape the callee become code 1009 and are logged to both files.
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
    public class WriteMtStock : IApi
    {
        string _Result;
        public WriteMtStock()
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
                return "ApiServiceLog\\WriteMtStock";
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
                // The date suffix is taken from DateTime.Now on each read, so a new file starts
                // each calendar day.
                return "WriteMtStock" + DateTime.Now.ToString("yyyy-MM-dd");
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
                return "ErrWriteMtStock" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _ErrLogFileName = value;
            }
        }

        public string LogLevel { get; set; }

        public string ErrLogLevel { get; set; }

        /// <summary>
        /// Only callers of SaveLog are gated by LogLevel, because the catch in Process writes
        /// through Utils.SaveLog directly.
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
                //推送美团库存数据
                iResult = MtBusiManage.TransMtStock(LogDir, LogFileName, ErrLogFileName, true, ref result, condition);
                // result was filled by TransMtStock through ref and becomes the response text.
                // 0000 follows a true return and 2000 a false one, and this method adds no log
                // line on that path.
                Result = BusiManage.ResponseResult(iResult ? "0000" : "2000", result);
            }
            catch (Exception ex)
            {
                // Reached only when the filter helper or TransMtStock throws, and iResult then
                // stays false.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }
            return iResult;
        }
        /// <summary>
        /// Nothing to release, because this class holds no handles of its own.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
