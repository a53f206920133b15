/*
 * Re-fetches one platform order and decides whether to create it, save it, push a status change or
 * skip it, depending on which local tables already hold it. GetSaveOrder checks the old order
 * table first, calls ElmHelper.OrderGet, unwraps nested JSON (body, then data, then order and
 * shop), and branches on the plat-master and order-master rows. Every branch logs through
 * SaveElmOrderLog under one upper-case GUID. OrderReverse copies a sheet's pay and sale flow rows
 * into a new sheet with the sale way swapped. The GM_ELM_ACCT helpers return active app accounts,
 * and GetOrderDelivery looks one up by app id to fetch and store delivery details.
 */
using System;
using System.Net.Mail;
using System.Data;
using System.Data.Odbc;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TWays.Data;
using TWays.Core;
using RestSharp;
using Soldafen.OnlineOrder;
using TWays.Redis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 饿了么
    /// </summary>
    public partial class ElmBusiManage
    {
        #region  拉取
        /// <summary>
        /// 获取保存订单
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="appSecret"></param>
        /// <param name="accessToken"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public static string GetSaveOrder(string appID, string appSecret, string accessToken, string orderId)
        {
            // isSaveOrder sets the final result code. Only the create, save and push branches can
            // set it true, so every skip branch returns Faild even though its message is an
            // ordinary log text.
            bool isSaveOrder = false;
            string strErr = string.Empty;
            string rtnMsg = string.Empty;
            string apiname = "order.get";
            // One GUID is the request id passed to OrderGet and, through strSource, the last
            // argument of every log call in this method, so all entries from one fetch share it.
            string guid = Guid.NewGuid().ToString().ToUpper();
            string strSource = guid;
            try
            {
                using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // A row in the old master table ends the work at once with a skip message, and
                    // the platform API is never called in that case.
                    DataSet dataSet = ada.Query(ElmSqlText.selectElmOrderMasterOld, orderId);
                    if (dataSet.Tables[0].Rows.Count == 0)
                    {
                        string orderGet = ElmHelper.OrderGet(appID, appSecret, accessToken, guid, orderId);
                        if (!string.IsNullOrEmpty(orderGet))
                        {
                            // The response is JSON whose "body" field is itself a JSON string, so
                            // it is parsed a second time. An errno of "0" is the only value
                            // treated as success.
                            JObject priData = (JObject)JsonConvert.DeserializeObject(orderGet);
                            string body = Utils.ToStringNew(priData["body"]);
                            JObject body1 = (JObject)JsonConvert.DeserializeObject(body);
                            string errno = Utils.ToString(body1["errno"]);
                            if (errno == "0")
                            {
                                // The data field holds a further serialized object; both its order
                                // and shop parts must be non-empty, otherwise the call is logged
                                // as an error.
                                string data = Utils.ToStringNew(body1["data"]);
                                if (!string.IsNullOrEmpty(data))
                                {
                                    JObject data1 = (JObject)JsonConvert.DeserializeObject(data);
                                    string order = Utils.ToStringNew(data1["order"]);
                                    string shop = Utils.ToStringNew(data1["shop"]);
                                    if (!string.IsNullOrEmpty(order) && !string.IsNullOrEmpty(shop))
                                    {
                                        JObject shop1 = (JObject)JsonConvert.DeserializeObject(shop);
                                        // platformShopId only appears in log text, while
                                        // baidu_shop_id is the value the create payload sends as
                                        // platform_shop_id.
                                        string platformShopId = Utils.ToString(shop1["id"]);
                                        string iBaiduShopId = Utils.ToString(shop1["baidu_shop_id"]);
                                        JObject order1 = (JObject)JsonConvert.DeserializeObject(order);
                                        string status = Utils.ToString(order1["status"]);
                                        // The readable status text is used only in messages; the
                                        // raw status string is what the comparisons below use.
                                        var orderStatus = GetOrderStatus(status);
                                        // There are three outcomes. With no plat-master row, the
                                        // order goes through Create. With a plat-master row but no
                                        // order-master row, it goes through SaveOrder. With both,
                                        // it gets a status push or is skipped.
                                        DataSet dsPlatMaster = ada.Query(ElmSqlText.selectElmPlatMaster, orderId);
                                        if (dsPlatMaster.Tables[0].Rows.Count == 0)
                                        {
                                            JObject payload = new JObject();
                                            payload.Add("order_id", orderId);
                                            payload.Add("platform_shop_id", iBaiduShopId);
                                            // Create is fed an "order.create" name and payload
                                            // built here. Success means its return string equals
                                            // the exact success response from
                                            // ElmConstant.ElmResponseResult; any other string
                                            // counts as failure and is appended to the message.
                                            string strRes = ElmBusiManage.Create("order.create", payload, appID, strSource);
                                            isSaveOrder = (strRes == ElmConstant.ElmResponseResult(ElmResultCode.Success, "success"));
                                            rtnMsg = string.Format("店铺[{0}]订单[{1}]不存在，保存该订单{2}", platformShopId, orderId, isSaveOrder ? "成功" : "失败") + strRes;
                                            rtnMsg += "当前订单状态为:" + orderStatus;
                                            SaveElmOrderLog(apiname, rtnMsg, strSource);
                                        }
                                        else
                                        {
                                            // The status stored on the plat-master row is compared
                                            // with the freshly fetched status further down.
                                            string strOldPlatStatus = Utils.ToString(dsPlatMaster.Tables[0].Rows[0]["ORDER_STATUS"]);

                                            DataSet dsMaster = ada.Query(ElmSqlText.selectElmOrderMaster, orderId);
                                            if (dsMaster.Tables[0].Rows.Count == 0)
                                            {
                                                // SaveOrder receives the whole raw OrderGet response
                                                // string, not the extracted order object, and its
                                                // bool is the result directly.
                                                isSaveOrder = ElmBusiManage.SaveOrder(orderId, orderGet, strSource);
                                                rtnMsg = string.Format("店铺[{0}]订单[{1}][OT_ELMPLAT_MASTER]已存在,[OT_ELMORDERN_MASTER]不存在，保存该订单{2}", platformShopId, orderId, isSaveOrder ? "成功" : "失败");
                                                rtnMsg += "当前订单状态为:" + orderStatus;
                                                SaveElmOrderLog(apiname, rtnMsg, strSource);
                                            }
                                            else
                                            {
                                                DataRow dr = dsMaster.Tables[0].Rows[0];
                                                string strOperStatus = Utils.ToString(dr[DE.OtElmordernMaster.OPER_STATUS]);
                                                // ERP oper status codes 30141004 and 30141005 stop
                                                // all further updates for the order; any other value
                                                // goes on to the status comparison.
                                                if (strOperStatus != "30141004" && strOperStatus != "30141005")
                                                {
                                                    // Because && binds tighter than ||, this reads
                                                    // "status changed, or status unchanged and equal to
                                                    // 8, 9 or 10". Example: stored "4" and fetched "4"
                                                    // skips; stored "9" and fetched "9" pushes again;
                                                    // stored "4" and fetched "9" pushes.
                                                    if (status != strOldPlatStatus || status == strOldPlatStatus && (status == "8" || status == "9" || status == "10"))
                                                    {
                                                        JObject payload = new JObject();
                                                        payload.Add("order_id", orderId);
                                                        payload.Add("status", status);
                                                        // The push is built like an incoming platform
                                                        // message carrying only order_id and status. Its
                                                        // result string is judged the same way as Create's.
                                                        string strRes = ElmBusiManage.StatusPush("order.status.push", payload, appID, strSource, true);
                                                        isSaveOrder = (strRes == ElmConstant.ElmResponseResult(ElmResultCode.Success, "success"));
                                                        rtnMsg = string.Format("订单[{0}]已存在，且状态未完结，更新{1}", orderId, isSaveOrder ? "成功" : "失败") + strRes;
                                                        rtnMsg += "当前订单状态为:" + orderStatus;
                                                        SaveElmOrderLog(apiname, rtnMsg, strSource);
                                                    }
                                                    else
                                                    {
                                                        // The skip message records both the readable
                                                        // platform status and the raw ERP oper code, so the
                                                        // two can be compared from the log.
                                                        rtnMsg = string.Format("订单[{0}]已存在，且状态相同，跳过,平台状态为" + GetOrderStatus(status) + ",ERP状态为" + strOperStatus, orderId);
                                                        SaveElmOrderLog(apiname, rtnMsg, strSource);
                                                    }
                                                }
                                                else
                                                {
                                                    rtnMsg = string.Format("订单[{0}]已存在，且状态已完结，跳过", orderId);
                                                    SaveElmOrderLog(apiname, rtnMsg, strSource);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Each error branch writes to the error log (keyed by
                                        // orderId) and to the normal log, and returns Faild with
                                        // the same text.
                                        strErr = "订单[" + orderId + "]调用饿了么接口返回空[order]空[shop]";
                                        ElmBusiManage.SaveElmOrderErrLog(apiname, strErr, orderId, strSource);
                                        rtnMsg = strErr;
                                        SaveElmOrderLog(apiname, rtnMsg, strSource);
                                    }
                                }
                                else
                                {
                                    strErr = "订单[" + orderId + "]调用饿了么接口返回空[data]";
                                    ElmBusiManage.SaveElmOrderErrLog(apiname, strErr, orderId, strSource);
                                    rtnMsg = strErr;
                                    SaveElmOrderLog(apiname, rtnMsg, strSource);
                                }
                            }
                            else
                            {
                                // For a non-zero errno, the platform's "error" field becomes the
                                // message.
                                string error = Utils.ToString(body1["error"]);
                                strErr = "订单[" + orderId + "]调用饿了么接口返回异常:" + error;
                                ElmBusiManage.SaveElmOrderErrLog(apiname, strErr, orderId, strSource);
                                rtnMsg = strErr;
                                SaveElmOrderLog(apiname, rtnMsg, strSource);
                            }
                        }
                        else
                        {
                            // An empty response from OrderGet is treated like any other API error.
                            strErr = "订单[" + orderId + "]|拉取订单调用饿了么接口返回数据为空";
                            ElmBusiManage.SaveElmOrderErrLog(apiname, strErr, orderId, strSource);
                            rtnMsg = strErr;
                            SaveElmOrderLog(apiname, rtnMsg, strSource);
                        }
                    }
                    else
                    {
                        rtnMsg = string.Format("订单[{0}]在旧表已存在，跳过", orderId);
                        SaveElmOrderLog(apiname, rtnMsg, strSource);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception lands here, for example a JObject cast failing when a field is not
                // a JSON object, or a database error. Unlike the other error branches, this one
                // writes only the normal log, not SaveElmOrderErrLog.
                strErr = "订单[" + orderId + "]补拉 系统级别异常:" + ex.Message;
                rtnMsg = strErr;
                SaveElmOrderLog(apiname, rtnMsg, strSource);
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, strErr);
            }
            // The result code comes from isSaveOrder and the message is whichever rtnMsg the
            // chosen branch set last.
            return ElmConstant.ElmResponseResult(isSaveOrder ? ElmResultCode.Success : ElmResultCode.Faild, rtnMsg);
        }
        /// <summary>
        /// 订单退单
        /// </summary>
        /// <param name="sheetCode"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        private static bool OrderReverse(IDataAccess ada, string sheetCode, string reason,out string strSheetCode)
        {
            // Reverses a sheet by writing new pay and sale flow rows under a fresh sheet code.
            // strSheetCode stays empty unless that succeeds.
            string logCate = "OrderReverse";
            strSheetCode = string.Empty;
            bool isSuccess = false;
            // Single quotes are doubled because the sheet code is placed straight into SQL text; a
            // null sheet code becomes an empty string.
            string safeSheetCode = (sheetCode ?? string.Empty).Replace("'", "''");
            DataSet dsPayFlow = ada.Query(string.Format("SELECT * FROM LTD_POS_PAY_FLOW WHERE SHEET_CODE='{0}'", safeSheetCode));
            DataSet dsSaleFlow = ada.Query(string.Format("SELECT * FROM LTD_POS_SALE_FLOW WHERE SHEET_CODE='{0}'", safeSheetCode));
            // The LTD_ tables are searched first. Only when both come back empty are the LT_
            // tables queried. If just one LTD_ table has rows, there is no fallback and the check
            // below fails.
            if (dsPayFlow.Tables[0].Rows.Count == 0 && dsSaleFlow.Tables[0].Rows.Count == 0)
            {
                dsPayFlow = ada.Query(string.Format("SELECT * FROM LT_POS_PAY_FLOW WHERE SHEET_CODE='{0}'", safeSheetCode));
                dsSaleFlow = ada.Query(string.Format("SELECT * FROM LT_POS_SALE_FLOW WHERE SHEET_CODE='{0}'", safeSheetCode));
            }
            // Both pay rows and sale rows must exist. Otherwise an error is logged with both
            // counts and false is returned.
            if (dsPayFlow.Tables[0].Rows.Count > 0 && dsSaleFlow.Tables[0].Rows.Count > 0)
            {
                //创建销售流水和退货流水
                SysDate sysDate = new SysDate(TWays.Core.Db.MySql);
                // One timestamp string is stamped on every new row, so all rows of the reversal
                // share the same create, update and flow dates.
                string now = sysDate.Value;
                string posId = string.Empty;
                string strMemo = reason;

                // SALE_WAY is read from the first pay row only, and the two codes are swapped.
                // Example: 10211001 becomes 10211002. Any other value leaves posId empty, and the
                // new rows get an empty SALE_WAY.
                string usedType = Utils.ToString(dsPayFlow.Tables[0].Rows[0][LtPosPayFlow.SALE_WAY]);
                if (usedType == "10211001")
                {
                    posId = "10211002";
                }
                if (usedType == "10211002")
                {
                    posId = "10211001";
                }

                // The creator and POS id of the first pay row are reused for every new row and for
                // generating the new sheet code.
                string strCreateBy = Utils.ToString(dsPayFlow.Tables[0].Rows[0][LtPosPayFlow.CREATE_BY]);
                string strPosId = Utils.ToString(dsPayFlow.Tables[0].Rows[0][LtPosPayFlow.POS_ID]);
                LtPosSaleFlow sFlow = new LtPosSaleFlow();
                LtPosPayFlow pFlow = new LtPosPayFlow();
                // The new sheet code and its encrypt code are shared by every pay and sale row
                // written below.
                strSheetCode = BusiUtils.GetPosSheetCode(strPosId, strCreateBy);
                var encryptCode = BusiUtils.GetPosEncryptCode(strSheetCode);
                //退货单
                for (int i = 0; i < dsPayFlow.Tables[0].Rows.Count; i++)
                {
                    DataRow drPay = dsPayFlow.Tables[0].Rows[i];
                    // Add appends a row that becomes CurrentRow, and each assignment below fills
                    // that row.
                    pFlow.Add();
                    // Each new row draws its own FLOW_ID from the named sequence entry in seq.
                    pFlow.CurrentRow[LtPosPayFlow.FLOW_ID] = seq["SEQ_LT_POS_PAY_FLOW"].NextValue;
                    pFlow.CurrentRow[LtPosPayFlow.SHEET_CODE] = strSheetCode;
                    pFlow.CurrentRow[LtPosPayFlow.ENCRYPT_CODE] = encryptCode;
                    pFlow.CurrentRow[LtPosPayFlow.ORDER_ID] = drPay[LtPosPayFlow.ORDER_ID];
                    pFlow.CurrentRow[LtPosPayFlow.POS_ID] = drPay[LtPosPayFlow.POS_ID];
                    pFlow.CurrentRow[LtPosPayFlow.STORAGE_ID] = drPay[LtPosPayFlow.STORAGE_ID];
                    pFlow.CurrentRow[LtPosPayFlow.PAY_WAY] = drPay[LtPosPayFlow.PAY_WAY];
                    pFlow.CurrentRow[LtPosPayFlow.SALE_WAY] = posId;
                    // Amounts, points and quantities are copied as they are. Only sheet code, sale
                    // way, dates, creator and memo differ from the source row.
                    pFlow.CurrentRow[LtPosPayFlow.SALE_AMT] = drPay[LtPosPayFlow.SALE_AMT];//销售额
                    pFlow.CurrentRow[LtPosPayFlow.PAY_AMT] = drPay[LtPosPayFlow.PAY_AMT];
                    pFlow.CurrentRow[LtPosPayFlow.PAY_CODE] = drPay[LtPosPayFlow.PAY_CODE];
                    pFlow.CurrentRow[LtPosPayFlow.IS_POINT] = drPay[LtPosPayFlow.IS_POINT];
                    pFlow.CurrentRow[LtPosPayFlow.SALE_POINT] = drPay[LtPosPayFlow.SALE_POINT];
                    pFlow.CurrentRow[LtPosPayFlow.SALE_ID] = drPay[LtPosPayFlow.SALE_ID];
                    pFlow.CurrentRow[LtPosPayFlow.CREATE_BY] = strCreateBy;
                    pFlow.CurrentRow[LtPosPayFlow.CREATE_DATE] = now;
                    pFlow.CurrentRow[LtPosPayFlow.UPDATE_BY] = strCreateBy;
                    pFlow.CurrentRow[LtPosPayFlow.UPDATE_DATE] = now;
                    pFlow.CurrentRow[LtPosPayFlow.FLOW_BY] = strCreateBy;
                    pFlow.CurrentRow[LtPosPayFlow.FLOW_DATE] = now;
                    pFlow.CurrentRow[LtPosPayFlow.MEMO] = strMemo;
                    pFlow.CurrentRow[LtPosPayFlow.NUM3] = drPay[LtPosPayFlow.NUM3];
                    pFlow.CurrentRow[LtPosPayFlow.NUM4] = drPay[LtPosPayFlow.NUM4];
                    // VOUCHER_CODE keeps the original, unescaped sheet code, so each new pay row
                    // points back to the sheet it reverses.
                    pFlow.CurrentRow[LtPosPayFlow.VOUCHER_CODE] = sheetCode;//销售单编号
                }
                for (int j = 0; j < dsSaleFlow.Tables[0].Rows.Count; j++)
                {
                    DataRow drSale = dsSaleFlow.Tables[0].Rows[j];
                    sFlow.Add();
                    sFlow.CurrentRow[LtPosSaleFlow.FLOW_ID] = seq["SEQ_LT_POS_SALE_FLOW"].NextValue;
                    sFlow.CurrentRow[LtPosSaleFlow.SHEET_CODE] = strSheetCode;
                    sFlow.CurrentRow[LtPosSaleFlow.ENCRYPT_CODE] = encryptCode;
                    sFlow.CurrentRow[LtPosSaleFlow.ORDER_ID] = drSale[LtPosSaleFlow.ORDER_ID];
                    sFlow.CurrentRow[LtPosSaleFlow.ITEM_ID] = drSale[LtPosSaleFlow.ITEM_ID];
                    sFlow.CurrentRow[LtPosSaleFlow.AVG_COST] = drSale[LtPosSaleFlow.AVG_COST];
                    sFlow.CurrentRow[LtPosSaleFlow.SPEC] = drSale[LtPosSaleFlow.SPEC];
                    sFlow.CurrentRow[LtPosSaleFlow.TAX] = drSale[LtPosSaleFlow.TAX];
                    sFlow.CurrentRow[LtPosSaleFlow.RETURN_RATE] = drSale[LtPosSaleFlow.RETURN_RATE];
                    sFlow.CurrentRow[LtPosSaleFlow.POS_ID] = drSale[LtPosSaleFlow.POS_ID];
                    sFlow.CurrentRow[LtPosSaleFlow.STORAGE_ID] = drSale[LtPosSaleFlow.STORAGE_ID];
                    sFlow.CurrentRow[LtPosSaleFlow.ORGI_PRICE] = drSale[LtPosSaleFlow.ORGI_PRICE];
                    sFlow.CurrentRow[LtPosSaleFlow.VALID_PRICE] = drSale[LtPosSaleFlow.VALID_PRICE];
                    sFlow.CurrentRow[LtPosSaleFlow.DYNA_COST] = drSale[LtPosSaleFlow.DYNA_COST];
                    sFlow.CurrentRow[LtPosSaleFlow.REAL_QTY] = drSale[LtPosSaleFlow.REAL_QTY];
                    sFlow.CurrentRow[LtPosSaleFlow.CREATE_BY] = strCreateBy;
                    sFlow.CurrentRow[LtPosSaleFlow.UPDATE_BY] = strCreateBy;
                    sFlow.CurrentRow[LtPosSaleFlow.FLOW_BY] = strCreateBy;

                    sFlow.CurrentRow[LtPosSaleFlow.CREATE_DATE] = now;
                    sFlow.CurrentRow[LtPosSaleFlow.UPDATE_DATE] = now;
                    sFlow.CurrentRow[LtPosSaleFlow.FLOW_DATE] = now;
                    sFlow.CurrentRow[LtPosSaleFlow.SALE_WAY] = posId;
                    sFlow.CurrentRow[LtPosSaleFlow.NUM3] = drSale[LtPosSaleFlow.NUM3];
                    sFlow.CurrentRow[LtPosSaleFlow.MEMO] = strMemo;
                    // PARENT_FLOW_ID links each new sale row to the FLOW_ID of the source row it
                    // copies.
                    sFlow.CurrentRow[LtPosSaleFlow.PARENT_FLOW_ID] = drSale[LtPosSaleFlow.FLOW_ID];
                }

                // Sale rows are saved before pay rows, both on the caller's ada. No transaction is
                // opened here, and an exception from either save propagates to the caller.
                Entity pEntity = new Entity(sFlow.EntitySet);
                pEntity.Save(ada);
                Entity pentity = new Entity(pFlow.EntitySet);
                pentity.Save(ada);
                // The success log is keyed by the original sheet code and names the new one.
                SaveElmOrderLog(logCate, string.Format("[{0}]生成销售/退单:{1},{2}", sheetCode, strSheetCode, strMemo), sheetCode);
                isSuccess = true;
            }
            else
            {
                SaveElmOrderErrLog("OrderReverseErr", string.Format("[{0}]退单失败，付款流水条数:{1}销售流水条数：{2}", sheetCode, dsPayFlow.Tables[0].Rows.Count.ToString(), dsSaleFlow.Tables[0].Rows.Count.ToString()), sheetCode, sheetCode);
            }
            return isSuccess;
        }

        #endregion

        #region 饿了么公用
        /// <summary>
        /// 获取所有饿了么应用
        /// </summary>
        /// <returns></returns>
        private static DataSet GetElmApp()
        {
            // Only accounts with STATUS = 1 are returned. The DataSet is handed back after the
            // connection is disposed.
            string strSql = @"SELECT ACCT.*  FROM GM_ELM_ACCT ACCT WHERE ACCT.STATUS = 1";
            DataSet ds = null;
            using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {
                ds = ada.Query(strSql);
            }
            return ds;
        }
        /// <summary>
        /// 根据品牌获取应用
        /// </summary>
        /// <param name="brandId"></param>
        /// <returns></returns>
        private static DataSet GetElmAppByBrand(string brandId)
        {
            // Quotes in the brand id are doubled. A null brand id becomes an empty string and
            // matches only accounts whose BRAND_ID is empty.
            string strSql = @"SELECT ACCT.*  FROM GM_ELM_ACCT ACCT WHERE  ACCT.STATUS = 1 AND ACCT.BRAND_ID='" + (brandId ?? string.Empty).Replace("'", "''") + "'";
            using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {
                return ada.Query(strSql);
            }
        }

        /// <summary>
        /// 根据门店获取应用
        /// </summary>
        /// <param name="orgCode"></param>
        /// <returns></returns>
        private static DataSet GetElmAppByOrgCode(string orgCode)
        {
            // The account is found through the store's brand via the GM_ORG join, so stores of one
            // brand share its accounts. Several active accounts for one brand give several rows.
            string strSql = @"SELECT ACCT.*  FROM GM_ELM_ACCT ACCT, GM_ORG GOR WHERE ACCT.BRAND_ID = GOR.BRAND_ID AND ACCT.STATUS = 1 AND GOR.ORG_CODE ='" + (orgCode ?? string.Empty).Replace("'", "''") + "'";
            using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {
                return ada.Query(strSql);
            }
        }
        /// <summary>
        /// 获取饿了么物流
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="source"></param>
        private static void GetOrderDelivery(string orderId, string source, string guid)
        {
            // source is the app id used to find the account, and guid keys only the error logs. A
            // separate GUID is generated for the API request itself.
            string strErr = string.Empty;
            string apiname = "order.delivery.get";
            try
            {
                using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Only the first matching account row is used, even if several rows match the
                    // app id.
                    DataSet dsApp = ada.Query(ElmSqlText.selectElmAcctByAppId, source);
                    if (dsApp.Tables[0].Rows.Count > 0)
                    {
                        string appID = Utils.ToString(dsApp.Tables[0].Rows[0][GmElmAcct.APP_ID]);
                        string appSecret = Utils.ToString(dsApp.Tables[0].Rows[0][GmElmAcct.APP_SECRET]);
                        string accessToken = Utils.ToString(dsApp.Tables[0].Rows[0][GmElmAcct.ACCESS_TOKEN]);
                        string relGuid = Guid.NewGuid().ToString().ToUpper();
                        string orderDeliveryGet = ElmHelper.OrderDeliveryGet(appID, appSecret, accessToken, relGuid, orderId);
                        if (!string.IsNullOrEmpty(orderDeliveryGet))
                        {
                            try
                            {
                                // The same double parse as in GetSaveOrder applies: body is a JSON
                                // string holding errno and data.
                                JObject priData = (JObject)JsonConvert.DeserializeObject(orderDeliveryGet);
                                string body = Utils.ToString(priData["body"]);
                                JObject data = (JObject)JsonConvert.DeserializeObject(body);
                                string errno = Utils.ToString(data["errno"]);
                                if (errno == "0")
                                {
                                    string body1 = Utils.ToString(data["data"]);
                                    // A non-zero errno or an empty data field ends the method
                                    // silently, with no log entry.
                                    if (!string.IsNullOrEmpty(body1))
                                    {
                                        JObject delivery = (JObject)JsonConvert.DeserializeObject(body1);
                                        string strstatus = Utils.ToString(delivery["status"]);
                                        string strphone = Utils.ToString(delivery["phone"]);
                                        string strname = Utils.ToString(delivery["name"]);
                                        // The delivery status, courier phone and name are written
                                        // onto the order identified by orderId.
                                        ada.Execute(ElmSqlText.updateElmOrderDelivery, strstatus, strphone, strname, orderId);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                strErr = ex.Message;
                                SaveElmOrderErrLog(apiname, strErr, orderId, guid);
                            }
                        }
                        else
                        {
                            strErr = "订单[" + orderId + "]调用饿了么接口返回数据为空";
                            SaveElmOrderErrLog(apiname, strErr, orderId, guid);
                        }
                    }
                    else
                    {
                        strErr = "订单[" + orderId + "]饿了么应用信息未设置";
                        SaveElmOrderErrLog(apiname, strErr, orderId, guid);
                    }
                }
            }
            catch (Exception ex)
            {
                strErr = ex.Message;
                SaveElmOrderErrLog(apiname, strErr, orderId, guid);
            }
        }

        #endregion


    }
}
