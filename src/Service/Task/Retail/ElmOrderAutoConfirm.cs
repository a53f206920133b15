/*
 * Accepts Elm orders automatically. The code reads the Elm app accounts and the orders awaiting
 * confirmation from the ERP database, then calls ElmHelper.OrderConfirm for each order, using the
 * secret and access token of the account whose APP_ID matches. Each non-empty reply is parsed for
 * errno, and the result is written back as a confirm status (2 when errno is "0", otherwise 1)
 * together with a status-log row; on success the order's operation status is also advanced and
 * logged. Reads use one connection and writes use a second connection opened for the loop. The run
 * reports 0000 when there is nothing to confirm or every order got a non-empty reply, 2000
 * otherwise, and 1009 with the exception text if anything throws.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.Configuration;
using Soldafen.Api;
using Soldafen.Api.Task;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess;
using Soldafen.Service.DBAccess.OnlineOrder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TWays.Data;

namespace Soldafen.Service.Task.Retail
{
    public class ElmOrderAutoConfirm : IApi, IDisposable
    {
        private string _Result;
        public string Result { get { return _Result; } set { _Result = value; } }
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;

        public ElmOrderAutoConfirm()
        {
            Result = "";
        }

        public string LogDir
        {
            get { return "ApiServiceLog\\ElmOrderAutoConfirm"; }
            set { this._LogDir = value; }
        }
        public string LogFileName
        {
            // The date suffix is rebuilt on every read, so each call gets the prefix plus today's
            // yyyy-MM-dd, and a run that crosses midnight splits its lines across two files.
            get { return "ElmOrderAutoConfirm" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._LogFileName = value; }
        }
        public string ErrLogFileName
        {
            get { return "ErrElmOrderAutoConfirm" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._ErrLogFileName = value; }
        }
        public string LogLevel { get; set; }
        public string ErrLogLevel { get; set; }

        /// <summary>
        /// Writes unless LogLevel is exactly "0", so an unset (null) level still logs. Process
        /// calls Utils.SaveLog directly, so neither this level nor ErrLogLevel gates its output.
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
        /// 订单自动接单 所有饿了么门店的订单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool Process(object param)
        {
            string taskCode = Utils.GetParamTaskCode(param);
            bool bResult = false;
            string operMessage = string.Empty;
            // Captured once at the start, so the closing summary shows when the run began rather
            // than when it ended.
            string s_curTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            IDataAccess db = null;
            try
            {
                Utils.SaveLog(LogDir, LogFileName, "饿了么订单自动接单开始......");

                //获取ERP数据库连接
                db = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);

                //取饿了么应用设置
                DataSet acctDs = new DataSet();
                // GetElmAcct fills acctDs with the account rows that the per-order lookup below
                // searches. If it fails, the run stops here with code 2000 and an empty message,
                // before any order is read.
                if (!ElmBusiManage.GetElmAcct(db, ref acctDs, LogDir, LogFileName, ErrLogFileName, ref _Result))
                {
                    bResult = false;
                    Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);
                    return bResult;
                }

                string s_appId = string.Empty;
                string s_appSecret = string.Empty;
                string s_accessToken = string.Empty;
                string orderID = string.Empty;
                string nonce_str = string.Empty;
                string sign = string.Empty;
                string response = string.Empty;
                int updNum = 0;

                //查待自动接单的饿了么订单
                DataSet orderDs = new DataSet();
                // Read from web.config appSettings; if the key is absent this is null, and it is
                // passed to the query unchanged.
                string cfgConfirmMins = WebConfigurationManager.AppSettings["ElmOrderAutoConfirmMins"];
                orderDs = db.Query(ElmSqlText.selectElmOrderConfirm.ToUpper(), cfgConfirmMins);
                Utils.SaveLog(LogDir, LogFileName, "ERP查询饿了么订单待自动接单订单成功");
                // With no pending rows the run counts as a success (0000), and the write
                // connection is never opened.
                if (orderDs.Tables[0].Rows.Count == 0)
                {
                    bResult = true;
                    operMessage = "没有查到待自动接单的饿了么订单";
                    Utils.SaveLog(LogDir, LogFileName, operMessage);
                    Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);
                    return bResult;
                }
                Utils.SaveLog(LogDir, LogFileName, "ERP共有" + orderDs.Tables[0].Rows.Count.ToString() + "个饿了么订单待自动接单");

                // Writes go through this second connection while db only reads. It is disposed
                // when the loop ends, and db is disposed in finally.
                using (IDataAccess dbMut = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Cleared so that the summary carries only per-order errors. Each error
                    // overwrites the one before, so only the last error survives.
                    operMessage = "";

                    foreach (DataRow orderDr in orderDs.Tables[0].Rows)
                    {
                        s_appId = Utils.ToString(orderDr["APP_ID"]);
                        orderID = Utils.ToString(orderDr["ORDER_ID"]);
                        string s_confirmStatus = Utils.ToString(orderDr["CONFIRM_STATUS"]);
                        string lid = Utils.ToString(orderDr["FLOW_ID"]);
                        string oid = Utils.ToString(orderDr["OPER_STATUS"]);
                        string mid = Utils.ToString(orderDr["MASTER_ID"]);

                        // Only the first matching account row is used. When nothing matches, the
                        // order is logged as an error, gets no API call and is not counted in
                        // updNum.
                        DataRow[] acctDrs = acctDs.Tables[0].Select("APP_ID = " + s_appId);
                        if (acctDrs.Length > 0)
                        {
                            s_appSecret = Utils.ToString(acctDrs[0]["APP_SECRET"]);
                            s_accessToken = Utils.ToString(acctDrs[0]["ACCESS_TOKEN"]);

                            nonce_str = System.Guid.NewGuid().ToString().ToUpper();
                            response = ElmHelper.OrderConfirm(s_appId, s_appSecret, s_accessToken, nonce_str, orderID);

                            // Starts at 1 and becomes 2 only when the inner errno is exactly "0".
                            // Any other code, a missing errno or a null inner object is therefore
                            // recorded as 1.
                            string s_confirmUpdate = "1";
                            Utils.SaveLog(LogDir, LogFileName, orderID + "->" + response);
                            if (!string.IsNullOrEmpty(response))
                            {
                                // The reply nests JSON twice: the outer object's body field is
                                // itself a JSON string that holds errno. If the reply is not JSON,
                                // or its top level is not an object, the parse or the cast throws,
                                // and the outer catch ends the loop with code 1009.
                                JObject jsonFirst = (JObject)JsonConvert.DeserializeObject(response);
                                string body = Utils.ToStringNew(jsonFirst["body"]);
                                JObject jsonSecond = (JObject)JsonConvert.DeserializeObject(body);
                                string errno = jsonSecond != null ? Utils.ToString(jsonSecond["errno"]) : string.Empty;
                                if (errno == "0")
                                {
                                    s_confirmUpdate = "2"; //成功
                                }

                                //修改饿了么外卖接单流水表
                                dbMut.Execute(ElmSqlText.updateOtElmOrderConfirm, new object[] { s_confirmUpdate, lid });

                                //插入饿了么外卖订单流水状态日志表
                                dbMut.Execute(ElmSqlText.insertOtElmPlatStatusLog, new object[] { lid, s_confirmStatus, s_confirmUpdate, ElmConstant.LOG_TYPE_CONFIRM, orderID + "|ERP计划任务自动接单" });

                                //更新作业状态
                                if (s_confirmUpdate == "2")
                                {
                                    //已接单
                                    string operStatus = "30141002";
                                    // Passes the order ID together with the status read from the
                                    // row (oid). The second status-log row is written only if this
                                    // update touched at least one row.
                                    int updOrderNum = dbMut.Execute(ElmSqlText.updateElmOrderOperStatus, new object[] { operStatus, orderID, oid });
                                    if (updOrderNum > 0)
                                    {
                                        dbMut.Execute(ElmSqlText.insertOtElmPlatStatusLog, new object[] { mid, oid, operStatus, ElmConstant.LOG_TYPE_ERP, orderID + "|ERP计划任务自动接单" });
                                    }
                                }

                                // Reached for every non-empty reply, whether it succeeded or not,
                                // so updNum counts orders that were answered rather than orders
                                // that were accepted.
                                dbMut.Complete();
                                updNum += 1;
                            }
                            else
                            {
                                operMessage = "[" + orderID + "]调用饿了么自动接单完成接口返回为空！";
                                Utils.SaveLog(LogDir, LogFileName, operMessage);
                                Utils.SaveLog(LogDir, ErrLogFileName, operMessage);
                            }
                        }
                        else
                        {
                            operMessage = "[" + s_appId + "]饿了么应用未找到！";
                            Utils.SaveLog(LogDir, LogFileName, operMessage);
                            Utils.SaveLog(LogDir, ErrLogFileName, operMessage);
                        }
                    }
                }

                // For example, 5 pending orders where 4 get non-empty replies and 1 has an
                // unmatched app ID give updNum 4. The message reports [5] and [4], ends with that
                // app's error, and the result is 2000 because 4 ≠ 5.
                operMessage = s_curTime + "，您已成功自动接单[" + orderDs.Tables[0].Rows.Count.ToString() + "]个饿了么订单，成功[" + updNum.ToString() + "]条。" + operMessage;
                if (updNum == orderDs.Tables[0].Rows.Count)
                    bResult = true;
                else
                    bResult = false;

                Utils.SaveLog(LogDir, LogFileName, operMessage);
                Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown partway through the loop, replaces Result
                // with code 1009 and leaves bResult false.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }
            finally
            {
                if (db != null)
                    db.Dispose();
            }


            return bResult;
        }

        /// <summary>
        /// Releases nothing itself; both connections are disposed inside Process.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
