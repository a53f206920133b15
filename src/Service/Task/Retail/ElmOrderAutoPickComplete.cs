/*
 * Marks Elm orders as pick-complete automatically. The code loads the Elm app accounts and the
 * orders waiting for pick completion, then calls ElmHelper.OrderPickComplete for each order with a
 * small JSON payload carrying the order ID and the matching account's secret and token. Each
 * non-empty reply is checked for errno, and the result is written back as a pick status (2 on
 * errno "0", otherwise 1) plus a status-log row; on success the order's operation status is also
 * advanced and logged. Reads go through db and writes through a second connection opened for the
 * loop. The outcome is 0000 when nothing is pending or every order got a non-empty reply, 2000
 * otherwise, and 1009 on any exception.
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
    public class ElmOrderAutoPickComplete : IApi, IDisposable
    {
        private string _Result;
        public string Result { get { return _Result; } set { _Result = value; } }
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;

        public ElmOrderAutoPickComplete()
        {
            Result = "";
        }

        public string LogDir
        {
            get { return "ApiServiceLog\\ElmOrderAutoPickComplete"; }
            set { this._LogDir = value; }
        }
        public string LogFileName
        {
            // The date suffix is recomputed on each read, giving the prefix plus today's
            // yyyy-MM-dd, so lines written after midnight go to the next day's file.
            get { return "ElmOrderAutoPickComplete" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._LogFileName = value; }
        }
        public string ErrLogFileName
        {
            get { return "ErrElmOrderAutoPickComplete" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._ErrLogFileName = value; }
        }
        public string LogLevel { get; set; }
        public string ErrLogLevel { get; set; }

        /// <summary>
        /// Logs unless LogLevel is exactly "0", so a null level still logs. Process writes through
        /// Utils.SaveLog directly and is not gated by either level.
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
        /// 饿了么订单自动拣货完成 所有饿了么门店的订单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool Process(object param)
        {
            string taskCode = Utils.GetParamTaskCode(param);
            bool bResult = false;
            string operMessage = string.Empty;
            // Captured once, so the final summary carries the start time of the run.
            string s_curTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            IDataAccess db = null;
            try
            {
                Utils.SaveLog(LogDir, LogFileName, "饿了么订单自动拣货完成开始......");

                //获取ERP数据库连接
                db = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);

                //取饿了么应用设置
                DataSet acctDs = new DataSet();
                // GetElmAcct fills acctDs with the account rows searched per order below. On
                // failure the run stops with code 2000 and an empty message, before any order is
                // queried.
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

                //查待自动拣货的饿了么订单
                DataSet orderDs = new DataSet();
                // Taken from web.config appSettings; an absent key yields null, which goes into
                // the query as is.
                string cfgPickMins = WebConfigurationManager.AppSettings["ElmOrderAutoPickCompleteMins"];
                orderDs = db.Query(ElmSqlText.selectElmOrderPick.ToUpper(), cfgPickMins);
                Utils.SaveLog(LogDir, LogFileName, "ERP查询饿了么订单待自动拣货订单成功");
                // An empty result counts as success (0000) and returns before the write connection
                // is opened.
                if (orderDs.Tables[0].Rows.Count == 0)
                {
                    bResult = true;
                    operMessage = "没有查到待自动拣货完成的饿了么订单";
                    Utils.SaveLog(LogDir, LogFileName, operMessage);
                    Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);
                    return bResult;
                }
                Utils.SaveLog(LogDir, LogFileName, "ERP共有" + orderDs.Tables[0].Rows.Count.ToString() + "个饿了么订单待自动拣货完成");

                // A separate connection for all writes in the loop, disposed when the loop ends;
                // the read connection db is disposed in finally.
                using (IDataAccess dbMut = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Reset so that the summary appends only per-order errors. Each error replaces
                    // the previous one, so only the last error is kept.
                    operMessage = "";

                    foreach (DataRow orderDr in orderDs.Tables[0].Rows)
                    {
                        s_appId = Utils.ToString(orderDr["APP_ID"]);
                        orderID = Utils.ToString(orderDr["ORDER_ID"]);
                        string s_pickStatus = Utils.ToString(orderDr["PICK_STATUS"]);
                        string lid = Utils.ToString(orderDr["FLOW_ID"]);
                        string oid = Utils.ToString(orderDr["OPER_STATUS"]);
                        string mid = Utils.ToString(orderDr["MASTER_ID"]);

                        // Only the first matching account row is used. With no match the order
                        // gets no API call, is logged to both logs and is left out of updNum.
                        DataRow[] acctDrs = acctDs.Tables[0].Select("APP_ID = " + s_appId);
                        if (acctDrs.Length > 0)
                        {
                            s_appSecret = Utils.ToString(acctDrs[0]["APP_SECRET"]);
                            s_accessToken = Utils.ToString(acctDrs[0]["ACCESS_TOKEN"]);

                            nonce_str = System.Guid.NewGuid().ToString().ToUpper();
                            // Builds the request payload by hand: order ID 123 gives
                            // {"order_id":"123"}. The variable is named sign but holds this JSON
                            // text.
                            sign = "{\"order_id\":\"" + orderID + "\"}";
                            response = ElmHelper.OrderPickComplete(s_appId, s_appSecret, s_accessToken, nonce_str, sign);

                            // Stays 1 unless the inner errno is exactly "0". An absent errno or a
                            // null inner object is therefore recorded as 1.
                            string s_pickUpdate = "1";
                            Utils.SaveLog(LogDir, LogFileName, orderID + "->" + response);
                            if (!string.IsNullOrEmpty(response))
                            {
                                // The reply is parsed in two stages: the outer object's body field
                                // is a JSON string that itself holds errno. A reply that is not a
                                // JSON object makes the parse or the cast throw, which ends the
                                // whole loop through the outer catch with code 1009.
                                JObject jsonFirst = (JObject)JsonConvert.DeserializeObject(response);
                                string body = Utils.ToStringNew(jsonFirst["body"]);
                                JObject jsonSecond = (JObject)JsonConvert.DeserializeObject(body);
                                string errno = jsonSecond != null ? Utils.ToString(jsonSecond["errno"]) : string.Empty;
                                if (errno == "0")
                                {
                                    s_pickUpdate = "2"; //成功
                                }

                                //修改饿了么外卖拣货完成流水表
                                dbMut.Execute(ElmSqlText.updateOtElmOrderPick, new object[] { s_pickUpdate, lid });

                                //插入饿了么外卖订单流水状态日志表
                                dbMut.Execute(ElmSqlText.insertOtElmPlatStatusLog, new object[] { lid, s_pickStatus, s_pickUpdate, ElmConstant.LOG_TYPE_PICK, orderID + "|ERP计划任务自动拣货完成" });

                                //更新作业状态
                                if (s_pickUpdate == "2")
                                {
                                    //完成拣货
                                    string operStatus = "30141003"; 
                                    // Passes the order ID and the status read from the row (oid).
                                    // The ERP status-log row follows only if at least one row was
                                    // updated.
                                    int updOrderNum = dbMut.Execute(ElmSqlText.updateElmOrderOperStatus, new object[] { operStatus, orderID, oid });
                                    if (updOrderNum > 0)
                                    {
                                        dbMut.Execute(ElmSqlText.insertOtElmPlatStatusLog, new object[] { mid, oid, operStatus, ElmConstant.LOG_TYPE_ERP, orderID + "|ERP计划任务自动拣货完成" });
                                    }
                                }

                                // Reached for every non-empty reply whatever its errno, so updNum
                                // counts answered orders rather than completed picks.
                                dbMut.Complete();
                                updNum += 1;
                            }
                            else
                            {
                                operMessage = "[" + orderID + "]调用饿了么自动拣货完成接口返回为空！";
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

                // For example, 3 pending orders with 2 non-empty replies and 1 empty reply give
                // updNum 2. The message reports [3] and [2], ends with the empty-reply error, and
                // the result is 2000.
                operMessage = s_curTime + "，您已成功自动拣货完成[" + orderDs.Tables[0].Rows.Count.ToString() + "]个饿了么订单，成功[" + updNum.ToString() + "]条。" + operMessage;
                if (updNum == orderDs.Tables[0].Rows.Count)
                    bResult = true;
                else
                    bResult = false;

                Utils.SaveLog(LogDir, LogFileName, operMessage);
                Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);
            }
            catch (Exception ex)
            {
                // Any exception, even one thrown midway through the orders, sets code 1009 and
                // leaves bResult false.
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
        /// Holds no resources itself; connections are disposed within Process.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
