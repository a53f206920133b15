/*
 * Handles two Ele.me order events against the default database. RemindPush takes a pushed reminder
 * message, writes a value derived from its create_time against the order's row, and returns a
 * success or failure response string. GetOrder looks up the app credentials for a source, fetches
 * the order through ElmHelper.OrderGet, then saves and archives it. Both methods catch every
 * exception and record it through SaveElmOrderErrLog instead of rethrowing.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TWays.Data;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class ElmBusiManage
    {
        /// <summary>
        /// 骑手催单推送
        /// </summary>
        /// <param name="jo"></param>
        /// <returns></returns>
        private static string RemindPush(string cmd, JObject jo, string guid)
        {
            string errmsg = string.Empty;
            string reStr = string.Empty;
            string updateStatus = Soldafen.Service.DBAccess.OnlineOrder.ElmSqlText.updateElmRemindStatus;
            string orderId = string.Empty;
            try
            {
                orderId = Utils.ToString(jo["order_id"]);
                // create_time must parse as an Int32; a missing or non-numeric value throws here
                // and leads to the failure response below, with no update done.
                string userPhone = ElmHelper.GetDateTime(Convert.ToInt32(TWays.Utils.ToString(jo["create_time"])));
                using (IDataAccess da = DbFactory.GetDbAccess(Soldafen.Service.DBAccess.Config._DefaultDbType,
                    Soldafen.Service.DBAccess.Config._DefaultDbConn))
                {
                    // Arguments bind by position, so their order must match the placeholders in
                    // updateElmRemindStatus.
                    da.Execute(updateStatus, userPhone, orderId);
                }
               
                reStr = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");

            }
            catch (Exception ex)
            {
                errmsg = "订单[" + orderId + "]系统级别异常:" + ex.Message;
                SaveElmOrderErrLog(cmd, errmsg, orderId,guid);
                 
                // The caller always gets a response string; on error it carries the same message
                // that was logged.
                reStr = ElmConstant.ElmResponseResult(ElmResultCode.Faild, errmsg);
            }
            return reStr;

        }

        /// <summary>
        /// 获取订单详情 
        /// </summary>
        /// <param name="orderId">订单号</param>
        /// <param name="source">饿了么应用ID</param>
        private static void GetOrder(string orderId, string source, string guid)
        {
            string errmsg = string.Empty;
            string cmd = "order.get";

            
            try
            {
                using (IDataAccess da = DbFactory.GetDbAccess(Soldafen.Service.DBAccess.Config._DefaultDbType,
                    Soldafen.Service.DBAccess.Config._DefaultDbConn))
                { 
                    var dss = da.Query(ElmSqlText.selectElmAcctByAppId, source);
                   
                    // With no account row for source there are no credentials, so the order is
                    // logged as failed and nothing is fetched; with several rows only the first is
                    // used.
                    if (dss.Tables[0].Rows.Count <= 0)
                    {
                        errmsg = "订单[" + orderId + "]饿了么应用信息未设置";
                        SaveElmOrderErrLog(cmd, errmsg, orderId, guid);
                        return;
                    }

                    string appId = Utils.ToString(dss.Tables[0].Rows[0][GmElmAcct.APP_ID]);
                    string appSecret = Utils.ToString(dss.Tables[0].Rows[0][GmElmAcct.APP_SECRET]);
                    string accessToken = Utils.ToString(dss.Tables[0].Rows[0][GmElmAcct.ACCESS_TOKEN]);
                    // Each call sends a fresh uppercase GUID as the trace id.
                    string traceId = Guid.NewGuid().ToString().ToUpper();
                    string orderEntity = ElmHelper.OrderGet(appId, appSecret, accessToken, traceId, orderId);
                    
                    if (!string.IsNullOrEmpty(orderEntity))
                    { 
                        bool flag=  SaveOrder(orderId, orderEntity, guid);

                        // The archive entry is tagged "order.create" whatever cmd is, and flag
                        // records whether SaveOrder succeeded.
                        Utils.ArchiveDataFile("ElmServiceData", orderId, "order.create", guid, flag);
                    }
                    else
                    {
                        errmsg = "订单[" + orderId + "]调用饿了么接口返回数据为空";
                        SaveElmOrderErrLog(cmd, errmsg, orderId, guid);
                        return;
                    }

                }
             
            }
            catch (Exception ex)
            {
                errmsg = "订单[" + orderId + "]系统级别异常:" + ex.Message;
                SaveElmOrderErrLog(cmd, errmsg, orderId, guid);
                // Only the exception path also writes a local database log with status "0"; the
                // earlier failure returns write only the order error log.
                SaveLocalDbLog(orderId, guid, cmd, errmsg,"0","异常");
            } 
        }
    }
}
