//******************************************************
//* 功能：饿了么APP授权回调接口
//* 建立时间：2019-02-21	 
//* 最后修改于：2019-02-21	
//******************************************************
using System;
using System.Data;
using Soldafen.Service.DBAccess;
using Soldafen.Service.DBAccess.OnlineOrder;
using TWays;
using TWays.Core;
using TWays.Data;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Xml.XPath;
using System.Collections;
using Newtonsoft.Json;

namespace Soldafen.Service.Task.Retail
{
    /// <summary>
    /// Handles the authorization callback for one brand. It takes JSON carrying auth_code and
    /// brandId and looks up that brand's app credentials. It exchanges the code for tokens through
    /// ElmHelper.GetAccessToken and writes the token set back with updateElmAppInfo. The outcome is
    /// reported through Result as a code/message response and through the bool return value.
    /// </summary>
    public class ElmAuthBackProcess : Soldafen.Api.Task.IApi, IDisposable
    {
        /// <summary>
        /// Backing field for Result; Process passes it by ref to BusiUtils.CheckIsNullInput so a
        /// validation message written there becomes the response.
        /// </summary>
        private string _Result;
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        private string _LogLevel;
        private string _ErrLogLevel;

        public ElmAuthBackProcess() //构造函数
        {
            _Result = "";
        }

        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        //日志目录
        public string LogDir
        {
            get { return "ApiServiceLog\\ElmAuthBackProcess"; }
            set { _LogDir = value; }
        }
        //日志文件名
        public string LogFileName
        {
            // The date suffix is computed on every read, so messages written after midnight go to
            // the next day's file.
            get { return "ElmAuthBackProcess" + System.DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _LogFileName = value; }
        }
        //错误日志文件名
        public string ErrLogFileName
        {
            get { return "ErrElmAuthBackProcess" + System.DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _ErrLogFileName = value; }
        }
        //服务日志记录级别 0：不写日志；1：写日志
        public string LogLevel
        {
            get { return _LogLevel; }
            set { _LogLevel = value; }
        }
        //服务错误日志记录级别 0：不写日志；1：写日志
        public string ErrLogLevel
        {
            get { return _ErrLogLevel; }
            set { _ErrLogLevel = value; }
        }
        //保存日志方法
        public void SaveLog(string message)
        {
            // Any value other than "0", including a level that was never set (null), writes the
            // log.
            if (_LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }
        //保存错误日志方法
        public void SaveErrLog(string message)
        {
            if (_ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        //转义SQL字符串中的单引号
        private static string EscapeSql(string value)
        {
            // Doubles single quotes so a value formatted into SQL text stays inside its quoted
            // literal, e.g. a'b becomes a''b; null passes through unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        //Web Api 任务接口执行入口 
        public bool Process(Object param)
        {
            //返回值
            bool blnReturn = false;

            bool isRun = true;
            String data = String.Empty;

            try
            {
                //转换传入的参数
                Hashtable _params = new Hashtable();
                // The caller may pass either a Hashtable whose "DATA" entry holds the JSON text or
                // the JSON text itself; a null param or a missing DATA entry throws and ends in
                // the 1009 branch.
                if (param.GetType() == _params.GetType())
                {
                    _params = param as Hashtable;
                    data = _params["DATA"].ToString();
                }
                else
                    data = param.ToString();

                // Empty input and invalid JSON return at once, without touching the database or
                // the logs.
                if (string.IsNullOrEmpty(data))
                {
                    Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");
                    blnReturn = false;
                    return blnReturn;
                }
                //转换成json对象
                JObject jObject = Utils.GetJsonObject(data);
                if (jObject == null)
                {
                    Result = BusiManage.ResponseResult("1002", "参数[data]的json格式不合法", "");
                    blnReturn = false;
                    return blnReturn;
                }

                // The connection is opened before auth_code and brandId are checked, and Complete
                // is reached only after the update has run.
                using (IDataAccess conn = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    conn.Open(true);
                    SysDate sysDate = new SysDate(Db.Oracle);
                    string strSysDate = sysDate.Value;
                    String authCode = Utils.GetJsonValue(jObject, "auth_code");
                    String appNo= Utils.GetJsonValue(jObject, "brandId");

                    // Each check runs only while isRun is still true, so only the first missing
                    // field's message is kept in Result; the method then returns false without
                    // logging.
                    if (isRun)
                    {
                        BusiUtils.CheckIsNullInput(authCode, "1001", "参数[授权码|auth_code]不能为空", ref _Result, ref isRun);
                    }
                    if (isRun)
                    {
                        BusiUtils.CheckIsNullInput(appNo, "1001", "参数[品牌|brandId]不能为空", ref _Result, ref isRun);
                    }
                    if (isRun)
                    {
                        // brandId selects the app record; with no matching row, Rows[0] throws and
                        // the request ends as 1009.
                        DataSet ds = conn.Query(string.Format(ElmSqlText.selectElmAppInfo, EscapeSql(appNo)));

                        string appId = Utils.ToString(ds.Tables[0].Rows[0]["APP_ID"]); //其他入驻以下信息
                        string AppSecret = Utils.ToString(ds.Tables[0].Rows[0]["APP_SECRET"]);//其他入驻以下信息
                        // The call returns the token response as raw JSON text; empty text means
                        // nothing came back and is answered with 2000.
                        string AccessTokenResult = Soldafen.OnlineOrder.ElmHelper.GetAccessToken(appId, AppSecret, authCode);

                        if (!string.IsNullOrEmpty(AccessTokenResult))
                        {
                            JObject accessTokenResult = (JObject)JsonConvert.DeserializeObject(AccessTokenResult);
                            string access_token = Utils.ToString(accessTokenResult["access_token"]);
                            string aliId = Utils.ToString(accessTokenResult["aliId"]);
                            string refresh_token = Utils.ToString(accessTokenResult["refresh_token"]);//refresh_token   用来调用refreToken获取accessToken的凭证
                            string resource_owner = Utils.ToString(accessTokenResult["resource_owner"]);
                            string expires_in = Utils.ToString(accessTokenResult["expires_in"]);//access_token有效期 单位s
                            string refresh_token_timeout = Utils.ToString(accessTokenResult["refresh_token_timeout"]);
                            // refresh_token_timeout must be a compact 14-digit yyyyMMddHHmmss
                            // value; it is cut into parts and rebuilt as yyyy-MM-dd HH:mm:ss. A
                            // shorter string makes Substring throw, ending in 1009.
                            string rt = refresh_token_timeout.Substring(0,4);
                            string ry = refresh_token_timeout.Substring(4, 2);
                            string rg = refresh_token_timeout.Substring(6, 2);
                            string rs = refresh_token_timeout.Substring(8, 2);
                            string rf = refresh_token_timeout.Substring(10, 2);
                            string rm = refresh_token_timeout.Substring(12, 2);
                            refresh_token_timeout = rt + "-" + ry + "-" + rg + " " + rs + ":" + rf + ":" + rm;
                            string refreshTokenTime = string.Empty;
                            // The stored expiry is local now plus expires_in seconds, e.g.
                            // expires_in 7200 gives a time two hours ahead; non-numeric or empty
                            // text throws FormatException.
                            DateTime dt = DateTime.Now.AddSeconds(Convert.ToInt32(expires_in));
                            refreshTokenTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
                            // Argument order must match placeholders {0} to {7} of
                            // updateElmAppInfo. aliId and resource_owner share one value joined by
                            // "|", and every value goes through EscapeSql first.
                            string updateSql = string.Format(ElmSqlText.updateElmAppInfo, EscapeSql(authCode), EscapeSql(access_token), EscapeSql(expires_in), EscapeSql(refresh_token), EscapeSql(refresh_token_timeout), EscapeSql(aliId + "|" + resource_owner), EscapeSql(refreshTokenTime), EscapeSql(appNo));

                            conn.Execute(updateSql);
                            conn.Complete();

                            // Success is written straight through Utils.SaveLog, so it is logged
                            // whatever LogLevel holds.
                            Result = BusiManage.ResponseResult("0000", "成功");
                            Utils.SaveLog(LogDir, LogFileName, Result);
                            blnReturn = true;
                        }
                        else
                        {
                            // No update runs on this path; isRun is cleared and the method returns
                            // false.
                            Result = BusiManage.ResponseResult("2000", "刷新饿了么AccessToken返回数据为空", ""); //生产失败的处理
                            isRun = false;
                        }
                    }

                }




            }
            catch (Exception ex)
            {
                // Any exception, including lookup, parsing and database failures, is reported as
                // 1009 with its message. It is written to both logs regardless of the level
                // settings, and the return value stays false.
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
