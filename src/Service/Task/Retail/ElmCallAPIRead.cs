//******************************************************
//* 功能：定时读入饿了么api请求报文
//* 建立时间：2019-02-27	 
//* 最后修改于：2019-02-27	
//******************************************************
using System;
using Soldafen.Service.DBAccess;
using Soldafen.Service.DBAccess.OnlineOrder;
using TWays;
using TWays.Core;
using TWays.Data;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Xml.XPath;
using System.Configuration;
using Oracle.DataAccess.Client;
using Soldafen.OnlineOrder;

namespace Soldafen.Service.Task.Retail
{
    /// <summary>
    /// Triggers the remote read endpoint with one HTTP GET per run and reports its reply; this
    /// class reads nothing from the database itself.
    /// </summary>
    public class ElmCallAPIRead : Soldafen.Api.Task.IApi, IDisposable
    {
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;

        public ElmCallAPIRead() //构造函数
        {
            Result = "";
        }

        public string Result { get; set; }

        //日志目录
        public string LogDir
        {
            get { return "ApiServiceLog\\ElmCallAPIRead"; }
            set { _LogDir = value; }
        }
        //日志文件名
        public string LogFileName
        {
            get { return "ElmCallAPIRead" + System.DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _LogFileName = value; }
        }
        //错误日志文件名
        public string ErrLogFileName
        {
            get { return "ErrElmCallAPIRead" + System.DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _ErrLogFileName = value; }
        }
        //服务日志记录级别 0：不写日志；1：写日志
        public string LogLevel { get; set; }
        //服务错误日志记录级别 0：不写日志；1：写日志
        public string ErrLogLevel { get; set; }
        //保存日志方法
        public void SaveLog(string message)
        {
            // A LogLevel that was never set (null) is not "0", so logging stays on by default.
            if (LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }
        //保存错误日志方法
        public void SaveErrLog(string message)
        {
            if (ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        //Web Api 任务接口执行入口 
        public bool Process(Object param)
        {
            //参数为任务代码
            string code = Utils.GetParamTaskCode(param);
            //返回值
            bool blnReturn = false;
            string strReturn = string.Empty;

            try
            {
                // The endpoint is the ElmServiceUrl setting with a fixed path appended. The
                // setting should be a base address without a trailing slash, or the path gets a
                // double slash.
                string Url = ConfigurationManager.AppSettings["ElmServiceUrl"];
                Url = Url + "/api/ElmCallAPIRead";
                // Blocks until the remote call returns. Its body is logged whatever LogLevel holds
                // and becomes the message of the response.
                strReturn = ElmMtHelper.GetUrl(Url);
                Utils.SaveLog(LogDir, LogFileName, strReturn);
                // Any reply, even an empty body, counts as success, so Result on this path always
                // carries 0000; only an exception leads to failure.
                blnReturn = true;

                Result = BusiManage.ResponseResult(blnReturn ? "0000" : "2000", strReturn);


            }
            catch (Exception ex)
            {
                // Configuration, request and network errors all land here as 1009 and are written
                // to both logs.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);

            }

            return blnReturn;
        }


        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
