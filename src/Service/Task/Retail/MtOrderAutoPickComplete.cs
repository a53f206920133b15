/*
 * Marks queued platform orders as picked automatically and records each outcome in ERP tables.
 * Process loads app credentials with MtBusiManage.GetMtAcct and selects waiting orders through
 * selectMtOrderPick with a minutes setting. For each order it calls MtHelper.OrderPickupComplete
 * with the first credential row and a fresh request id. The JSON reply decides whether the pick
 * queue row becomes 2 or stays 1, and an order newly marked picked also has its ERP status moved
 * and logged. Per-order writes share one handle iDB, completed after each order, while DB serves
 * the reads and is disposed in finally.
 */
using System;
using System.Data;
using System.Configuration;
using Soldafen.Api.Task;
using Soldafen.Service.DBAccess;
using Soldafen.Service.DBAccess.OnlineOrder;
using Soldafen.OnlineOrder;
using TWays.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Soldafen.Service.Task.Retail
{
    public class MtOrderAutoPickComplete : IApi
    {
        /// <summary>
        /// A plain field so that GetMtAcct can write to it by reference.
        /// </summary>
        string _Result;
        public MtOrderAutoPickComplete()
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
                return "ApiServiceLog\\MtOrderAutoPickComplete";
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
                return "MtOrderAutoPickComplete" + DateTime.Now.ToString("yyyy-MM-dd");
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
                return "ErrMtOrderAutoPickComplete" + DateTime.Now.ToString("yyyy-MM-dd");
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
            string eDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            IDataAccess DB = null;
            try
            {
                Utils.SaveLog(LogDir, LogFileName, "美团订单自动接单开始......");

                DB = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);

                //获取美团应用的APPID和APPSECRET
                DataSet dsMtAcct = new DataSet();
                // _Result is filled by reference. On failure the lines below overwrite Result with
                // a 2000 response carrying the still-empty local result.
                if (!MtBusiManage.GetMtAcct(DB, ref dsMtAcct, LogDir, LogFileName, ErrLogFileName, ref _Result))
                {
                    iResult = false;
                    Result = BusiManage.ResponseResult(iResult ? "0000" : "2000", result);
                    return iResult;
                }
                //美团应用
                string appID = string.Empty;
                string secretKey = string.Empty;
                string token = string.Empty;

                string orderId = string.Empty;
                string guidNum = string.Empty;
                string sResult = String.Empty;
                string isPickupComplete = string.Empty;

                //批次ID
                int iNum = 0;
                //待拣货完成的订单
                DataSet dsOrder = new DataSet();
                // Read from MtOrderAutoPickCompleteMins and passed unchanged as the sole parameter
                // of selectMtOrderPick, with no default applied here.
                string listMins = System.Web.Configuration.WebConfigurationManager.AppSettings["MtOrderAutoPickCompleteMins"];
                // The upper-casing covers the entire statement text, literals included.
                dsOrder = DB.Query(MtSqlText.selectMtOrderPick.ToUpper(), listMins);
                Utils.SaveLog(LogDir, LogFileName, "ERP查询美团订单待自动拣货订单成功");
                //判断是否需要进行处理
                if (dsOrder.Tables[0].Rows.Count == 0)
                {
                    // No waiting orders counts as success with code 0000, and iDB is never opened.
                    iResult = true;
                    result = "没有查到待自动接单的美团订单";
                    Utils.SaveLog(LogDir, LogFileName, result);
                    Result = BusiManage.ResponseResult(iResult ? "0000" : "2000", result);
                    return iResult;
                }
                Utils.SaveLog(LogDir, LogFileName, "ERP共有" + dsOrder.Tables[0].Rows.Count.ToString() + "个美团订单待自动接单");
                // A single handle covers every order. Any exception inside the loop, such as a
                // reply that is not a JSON object, ends the run in the outer catch with code 1009
                // and skips the remaining orders.
                using (IDataAccess iDB = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    result = "";
                    foreach (DataRow drOrder in dsOrder.Tables[0].Rows)
                    {
                        orderId = Utils.ToString(drOrder["ORDER_ID"]);
                        string pick_status = Utils.ToString(drOrder["PICK_STATUS"]);
                        string flow_id = Utils.ToString(drOrder["FLOW_ID"]);
                        string oper_status = Utils.ToString(drOrder["OPER_STATUS"]);
                        string master_id = Utils.ToString(drOrder["MASTER_ID"]);
                        // With no credential row, each order logs the not-found message with appID
                        // still empty.
                        if (dsMtAcct.Tables[0].Rows.Count > 0)
                        {
                            appID = Utils.ToString(dsMtAcct.Tables[0].Rows[0]["APP_ID"]);
                            secretKey = Utils.ToString(dsMtAcct.Tables[0].Rows[0]["APP_SECRET"]);
                            guidNum = System.Guid.NewGuid().ToString().ToUpper();
                            // Each call gets its own upper-case GUID alongside the order id.
                            sResult = MtHelper.OrderPickupComplete(appID, secretKey, guidNum, orderId);
                            // 1 stays in place unless the reply below shows the pick was
                            // completed.
                            isPickupComplete = "1";

                            Utils.SaveLog(LogDir, LogFileName, orderId + "->" + sResult);
                            if (!string.IsNullOrEmpty(sResult))
                            {
                                // The reply must be a JSON object, otherwise the cast throws into
                                // the outer catch.
                                JObject joResult = (JObject)JsonConvert.DeserializeObject(sResult);
                                //成功
                                string data = Utils.ToString(joResult["data"]);
                                bool bAlreadyPickup = false;
                                //失败
                                if (!string.IsNullOrEmpty(Utils.ToString(joResult["error"])))
                                {
                                    // Only msg inside error is examined. Both fragments must
                                    // appear, 商家已完成 (merchant already completed) and 不能重复 (cannot
                                    // repeat), and a message with only one of them counts as an
                                    // ordinary failure.
                                    string msg = Utils.ToString(joResult["error"]["msg"]);
                                    if (msg.Contains("商家已完成") && msg.Contains("不能重复") )//已拣货完成，不能重复操作
                                        bAlreadyPickup = true;
                                }

                                // Example: data ok sets 2 and later moves the ERP order. An
                                // already-completed error sets 2 but skips the ERP update. Any
                                // other reply keeps 1, which the queue update and log insert below
                                // still record.
                                if (data == "ok" | bAlreadyPickup)
                                {
                                    isPickupComplete = "2";
                                }
                                //更新待拣货队列表状态
                                iDB.Execute(MtSqlText.updateOtMtOrderPick, isPickupComplete, flow_id);
                                //更新待拣货队列LOG表状态
                                iDB.Execute(MtSqlText.insertOtMtOrderStatusLog, flow_id, pick_status, isPickupComplete, MtConstant.LOG_TYPE_PICK, orderId + "|ERP计划任务自动拣货完成");

                                //判断是否已经拣货完成过
                                if (isPickupComplete == "2" && !bAlreadyPickup)
                                {
                                    //拣货完成,更新ERP订单表状态
                                    string iUpdOperStatus = "30161003";//已拣货完成
                                    // Runs only for a fresh pick completion. The log insert below
                                    // follows only when at least one row was changed.
                                    int iUpdResult = iDB.Execute(MtSqlText.updateMtOrderOperStatus, iUpdOperStatus, orderId, oper_status);
                                    if (iUpdResult > 0)
                                    {
                                        //插入ERP订单操作log表
                                        iDB.Execute(MtSqlText.insertOtMtOrderStatusLog, master_id, oper_status, iUpdOperStatus, MtConstant.LOG_TYPE_ERP, orderId + "|ERP计划任务自动拣货完成");
                                    }

                                }

                                //提交
                                iDB.Complete();
                                // Incremented for every non-empty reply, including orders left at
                                // 1, so 成功 counts answered calls rather than completed picks.
                                iNum++;
                            }
                            else
                            {
                                // Overwritten after the loop, where iNum against the row count
                                // decides the final value.
                                iResult = false;
                                // Only the last such message survives into the summary text.
                                result = "[" + orderId + "]" + "调用美团自动接单完成接口返回为空！";
                                Utils.SaveLog(LogDir, LogFileName, result);
                                Utils.SaveLog(LogDir, ErrLogFileName, result);
                            }
                        }
                        else
                        {
                            iResult = false;
                            result = "[" + appID + "]" + "美团应用未找到！";
                            Utils.SaveLog(LogDir, LogFileName, result);
                            Utils.SaveLog(LogDir, ErrLogFileName, result);
                        }
                    }
                }
                // Example: 4 orders with one empty reply gives [4] and 成功[3] plus that order's
                // message, and code 2000.
                result = eDate + "，您已成功自动接单[" + dsOrder.Tables[0].Rows.Count.ToString() + "]个美团订单，成功[" + iNum.ToString() + "]条。" + result;
                if (iNum == dsOrder.Tables[0].Rows.Count)
                    iResult = true;
                else
                    iResult = false;
                Utils.SaveLog(LogDir, LogFileName, result);
                Result = BusiManage.ResponseResult(iResult ? "0000" : "2000", result);
            }
            catch (Exception ex)
            {
                // Orders handled before the exception have already been completed on iDB and stay
                // written.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }
            finally
            {
                if (DB != null)
                    DB.Dispose();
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
