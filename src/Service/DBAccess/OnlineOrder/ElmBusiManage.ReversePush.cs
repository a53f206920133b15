/*
 * Processes a pushed refund event for an online order. It parses the event, loads the original
 * order, and then either updates the existing refund record or creates one from the platform's
 * reverse-order query. It also writes platform status logs and operation statuses. When the refund
 * reaches status 30151004 it recalculates fees and adjusts the original order's quantities or sale
 * flow. ReversePush drives the flow: OrderReverseQuery fetches refund details from the platform
 * API when the caller supplied none, OrderReverseSave inserts or updates the refund record from
 * them, and RefundOrgiOperStatus chooses the original order's new status. All database work shares
 * one IDataAccess, opened with Open(true) and finished by Complete() only on the path that reaches
 * the end.
 */
using System;
using System.Data;
using System.Linq;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TWays.Core;
using TWays.Data;
using TWays;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class ElmBusiManage
    {
        /// <summary>
        /// Takes the raw push body in jo, with cmd, source and guid used for logging and the API
        /// lookup, and returns a response string built by ElmConstant.ElmResponseResult.
        /// joCurrReverse, shopFeeNow and baseLogisticsFee may be passed in already resolved. When
        /// joCurrReverse is null, a call to OrderReverseQuery replaces all three. This means that
        /// when the caller supplies joCurrReverse, the two fees stay at whatever the caller passed,
        /// which defaults to 0.
        /// </summary>
        private static string ReversePush(string cmd, JObject jo, string source, string guid, JObject joCurrReverse = null,decimal shopFeeNow = 0,decimal baseLogisticsFee = 0)
        {
            // These are declared outside the try so the catch block can still put the order and
            // refund ids into its error message.
            string result = string.Empty;
            string reValue = string.Empty;
            string refundId = string.Empty;
            string orderId = string.Empty;
            try
            {
                // Records whether OrderReverseQuery has already succeeded, so that the
                // refund-success branch does not query the platform a second time.
                bool isHaveQuery = false;
                orderId = Utils.ToString(jo["order_id"]);
                refundId = Utils.ToString(jo["refund_order_id"]);
                // cur_reverse_event holds a JSON string, so it is deserialized again into its own
                // object. If the key is missing, ToString() throws and the outer catch turns that
                // into a failure response. By that point orderId and refundId are already set, so
                // they appear in the message.
                string order_event_type = jo["cur_reverse_event"].ToString();
                JObject order_event_type_data = (JObject)JsonConvert.DeserializeObject(order_event_type);
                string operator_role = Utils.ToString(order_event_type_data["operator_role"]);
                string refund_status = Utils.ToString(order_event_type_data["refund_status"]);
                string return_goods_status = Utils.ToString(order_event_type_data["return_goods_status"]);
                string reason_code = Utils.ToString(order_event_type_data["reason_code"]);
                string refund_reason_desc = Utils.ToString(order_event_type_data["refund_reason_desc"]);
                string reason_content = Utils.ToString(order_event_type_data["reason_content"]);
                string image_list = Utils.ToString(order_event_type_data["image_list"]);
                // The image list is shortened with Utils.CutStringByte to a limit of 500 before it
                // is stored.
                image_list = Utils.CutStringByte(image_list, 500);
                decimal refund_user_type = GetRefundUserType(operator_role);
                string reason_desc = refund_reason_desc;
                // Builds a pipe-joined trace, such as cmd|orderId|refundId|role|status|goods
                // status|reason, with each code turned into text by its Get* helper. It is written
                // into every status log and status update below.
                string eventDetail = cmd + "|" + orderId + "|" + refundId + "|" + GetOperatorRole(operator_role) + "|" + GetRefundStatus(refund_status) + "|" + GetReturnGoodsStatusNew(return_goods_status) + "|" + GetReasonCode(reason_code);
                // The target operation status for the refund record is derived from the role and
                // the two incoming statuses. The branches below compare it against 30151004 and
                // 30151001.
                string refundOperStatusNew = GetRefundReverseOperStatus(operator_role, refund_status, return_goods_status);
                //写入退单数据
                using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // The original order is looked up by orderId. If no row is found, the method
                    // skips all writes and falls through to the failure response at the end of
                    // this block.
                    DataSet dsOrder = ada.Query(ElmSqlText.selectElmOrderMaster, orderId);
                    if (dsOrder.Tables[0].Rows.Count > 0)
                    {
                        // Open(true) is paired with ada.Complete() near the end. Every early
                        // return below leaves the block without reaching Complete(), and so does
                        // any exception.
                        ada.Open(true);

                        DataRow drOrder = dsOrder.Tables[0].Rows[0];
                        string orderMaserId = Utils.ToString(drOrder[OtElmordernMaster.MASTER_ID]);//原单MasterId
                        string orderOperStatus = Utils.ToString(drOrder[OtElmordernMaster.OPER_STATUS]);//原单Oper_status
                        // shopId is kept only to build the Redis key written after a new refund
                        // application.
                        string shopId = Utils.ToString(drOrder[OtElmordernMaster.ORG_ID]);//门店Id,处理Redis记录
                        string shopCode = Utils.ToString(drOrder[OtElmordernMaster.ORG_CODE]);//门店Code====psn_no


                        string refundMasterId = string.Empty;
                        DataRow drRefund = null;
                        DataRow[] refundDetail = null;
                        decimal is_refund_all = 0;
                        // Refunds are stored in the same master table as orders and found with the
                        // same query, keyed by refundId. A hit means this refund was pushed before
                        // and goes down the update path. A miss creates a new refund record.
                        DataSet dsRefund = ada.Query(ElmSqlText.selectElmOrderMaster, refundId);
                        if (dsRefund.Tables[0].Rows.Count > 0)
                        {
                            drRefund = dsRefund.Tables[0].Rows[0];
                            refundMasterId = Utils.ToString(drRefund[OtElmordernMaster.MASTER_ID]);
                            // refund_status_old and refund_status_new both read the stored
                            // REFUND_STATUS column, so they always hold the same value.
                            string refund_status_old = Utils.ToString(drRefund[OtElmordernMaster.REFUND_STATUS]);
                            string refundOperStatusOld = Utils.ToString(drRefund[OtElmordernMaster.OPER_STATUS]);
                            string refund_status_new = Utils.ToString(drRefund[OtElmordernMaster.REFUND_STATUS]);
                            string partrefund_status_new = Utils.ToString(drRefund[OtElmordernMaster.PARTREFUND_STATUS]);
                            //判断状态是否发生了更改
                            if (refundOperStatusOld == "30151004" || refundOperStatusOld == "30151005")
                            {
                                result = "订单[" + orderId + "]|退单[" + refundId + "]已" + GetRefundOperStatusText(refundOperStatusOld) + "！";
                                SaveElmOrderErrLog(cmd, result, refundId, guid);
                                reValue = ElmConstant.ElmResponseResult(ElmResultCode.Faild, result);
                                return reValue;
                            }

                            // This overload updates the existing refund row from the event fields
                            // alone. It does not use the platform query.
                            UpdateReverseRefundOrder(ada, refundId, orderId, refundMasterId, orderMaserId, image_list, refund_user_type, operator_role, refund_status, return_goods_status, reason_code, refund_reason_desc, reason_content, eventDetail, cmd, guid);
                            //平台状态发生变化时写真实日志
                            if (!string.IsNullOrEmpty(return_goods_status) && refund_status_new != return_goods_status)
                            {
                                ada.Execute(ElmSqlText.insertOtElmPlatStatusLog, orderMaserId, refund_status_new, return_goods_status, ElmConstant.LOG_TYPE_PLAT_REFUND_RETURN_GOODS, eventDetail);
                            }
                            // A partial-refund log row is written only when the incoming
                            // refund_status is non-empty and differs from the stored
                            // PARTREFUND_STATUS. Here the incoming value is passed before the
                            // stored one.
                            if (!string.IsNullOrEmpty(refund_status) && partrefund_status_new != refund_status)
                            {
                                ada.Execute(ElmSqlText.insertOtElmPlatStatusLog, orderMaserId, refund_status, partrefund_status_new, ElmConstant.LOG_TYPE_PLAT_REFUND_PARTREFUND_STATUS, eventDetail);
                            }
                            //更新状态
                            UpdateOperStatus(ada, refundId, refundMasterId, refundOperStatusOld, refundOperStatusNew, eventDetail);
                        }
                        else
                        {
                            // The new refund record's master id is taken from the sequence before
                            // the platform query runs.
                            refundMasterId = seq["S_OT_ELMORDERN_MASTER"].NextValue;//创建退单的记录
                            if (joCurrReverse == null)
                            {
                                // A new refund cannot be saved from the push alone, so its full
                                // details are pulled from the platform. Because the fees are out
                                // arguments, they overwrite the parameter values. If no matching
                                // refund is returned, the method stops before any insert.
                                isHaveQuery = OrderReverseQuery(ada, orderId, refundId, source, guid, ref joCurrReverse,out shopFeeNow,out baseLogisticsFee);
                                if (!isHaveQuery)
                                {
                                    result = "订单[" + orderId + "]|退单[" + refundId + "]拉取退单失败，不存在此退单！";
                                    SaveElmOrderErrLog(cmd, result, refundId, guid);
                                    reValue = ElmConstant.ElmResponseResult(ElmResultCode.Faild, result);
                                    return reValue;
                                }
                            }
                            if (joCurrReverse != null)
                            {
                                // The insert path of OrderReverseSave fills drRefund and
                                // refundDetail with the newly saved row and its details. It also
                                // sets is_refund_all from the queried data, and the fee formula
                                // and RefundOrgiOperStatus depend on that value later.
                                OrderReverseSave(ada, drOrder, orderId, refundId, refundMasterId, orderMaserId, ElmConstant.OPER_TYPE_INSERT, guid, joCurrReverse, cmd,ref drRefund,ref refundDetail,out is_refund_all);
                            }
                            //插入平台状态
                            if (!string.IsNullOrEmpty(return_goods_status))
                            {
                                // For a new refund there is no earlier value, so the same status
                                // is passed as both the old and the new status.
                                ada.Execute(ElmSqlText.insertOtElmPlatStatusLog, orderMaserId, return_goods_status, return_goods_status, ElmConstant.LOG_TYPE_PLAT_REFUND_RETURN_GOODS, eventDetail);
                            }
                            if (!string.IsNullOrEmpty(refund_status))
                            {
                                ada.Execute(ElmSqlText.insertOtElmPlatStatusLog, orderMaserId, refund_status, refund_status, ElmConstant.LOG_TYPE_PLAT_REFUND_PARTREFUND_STATUS, eventDetail);
                            }
                            //更新状态
                            UpdateOperStatus(ada, refundId, refundMasterId, refundOperStatusNew, refundOperStatusNew, eventDetail);
                        }
                        //更新原单数据(退款成功时才有)
                        if (refundOperStatusNew == "30151004")
                        {
                            //退款新单已经拉取了详细（申请退单信息为没有详情）
                            if (joCurrReverse == null && !isHaveQuery)
                            {
                                isHaveQuery = OrderReverseQuery(ada, orderId, refundId, source, guid, ref joCurrReverse,out shopFeeNow,out baseLogisticsFee);
                                if (!isHaveQuery)
                                {
                                    result = "订单[" + orderId + "]|退单[" + refundId + "]拉取退单失败，不存在此退单！";
                                    SaveElmOrderErrLog(cmd, result, refundId, guid);
                                    reValue = ElmConstant.ElmResponseResult(ElmResultCode.Faild, result);
                                    return reValue;
                                }
                            }
                            if (joCurrReverse != null)
                            {
                                decimal refundFee = 0;
                                // The update mode of OrderReverseSave does not assign drRefund or
                                // refundDetail. They keep the database row read earlier, or the
                                // values set by the insert, and only is_refund_all is refreshed.
                                OrderReverseSave(ada, drOrder, orderId, refundId, refundMasterId, orderMaserId, ElmConstant.OPER_TYPE_UPDATE, guid, joCurrReverse, cmd,ref drRefund,ref refundDetail,out is_refund_all);
                                //更新饿了么商家运费
                                ada.Execute(ElmSqlText.updateOtElmOrderMasterShopFee, shopFeeNow.ToString(),refundId);
                                decimal shopFeeOld = Utils.ConvertToDecimal(drOrder[OtElmordernMaster.SHOP_FEE]);
                                decimal refundFeeOld = Utils.ConvertToDecimal(drOrder[OtElmordernMaster.REFUND_FEE]);
                                // When the original order's status is 30141004 and is_refund_all
                                // is 1, the refund fee adds the base logistics fee back. Example:
                                // shopFeeOld 50, refundFeeOld 10 and baseLogisticsFee 5 give 45.
                                // Otherwise the current shop fee is subtracted, so 50 - 10 - 30
                                // gives 10.
                                if (orderOperStatus == "30141004" && is_refund_all == 1)
                                {
                                    refundFee = shopFeeOld - refundFeeOld + baseLogisticsFee;
                                }
                                else
                                {
                                    refundFee = shopFeeOld - refundFeeOld - shopFeeNow;
                                }
                                // The computed fee is also written into the in-memory refund row,
                                // because BuildSaleFlow below receives that row.
                                drRefund[OtElmordernMaster.REFUND_FEE] = refundFee;

                                ada.Execute(ElmSqlText.updateOtElmOrderMasterRefundFee, refundFee.ToString(), refundId);
                                // This update is keyed by the original orderId rather than
                                // refundId, so it applies to every row matched for that order.
                                ada.Execute(ElmSqlText.updateOtElmOrderPartRefundFee, refundFee.ToString(), orderId);//更新所有退单金额--可以识别多次
                                //处理原单数据
                                if (orderOperStatus == "30141004")//部分退，原单更新销售数量，插入销售流水
                                {
                                    // When the refund details were not loaded by an insert in this
                                    // call, they are read from the detail table. Rows whose
                                    // SALE_QTY is 0 are filtered out with DataTable.Select.
                                    if (refundDetail == null)
                                    {
                                        DataSet dsDetail = ada.Query(ElmSqlText.selectElmOrderDetail.ToUpper(), refundMasterId);
                                        refundDetail = dsDetail.Tables[0].Select("SALE_QTY>" + 0);//排除退单商品数量为0的
                                    }
                                    // A zero refund fee logs an error and sets a failure response
                                    // without returning. The sale flow is skipped, while the
                                    // status update and Complete() still run afterward.
                                    if (refundFee == 0)
                                    {
                                        result = "订单[" + orderId + "]|退单[" + refundId + "]金额RefundFee为" + refundFee + "！";
                                        SaveElmOrderErrLog(cmd, result, refundId, guid);
                                        reValue = ElmConstant.ElmResponseResult(ElmResultCode.Faild, result);
                                    }
                                    else
                                    {
                                        //插入销售流水
                                        BuildSaleFlow(ada, drRefund, refundDetail, cmd);
                                    }
                                }
                                else//直接去查原单的明细表 更新就可以
                                {
                                    //旧订单的明细
                                    DataSet dsDetailOld = ada.Query(ElmSqlText.selectElmOrderDetailByOrderId.ToUpper(), refundId);
                                    //新订单
                                    DataSet dsDetail = ada.Query(ElmSqlText.selectElmOrderDetailByOrderIdNew.ToUpper(), orderId);
                                    //用退单的明细和原单来匹配
                                    foreach (DataRow drOld in dsDetailOld.Tables[0].Rows)
                                    {
                                        // Each refund detail line is matched to the original
                                        // order's detail by ITEM_CODE. Only the first match has
                                        // its quantity reduced.
                                        string itemCode = Utils.ToString(drOld[OtElmordernDetail.ITEM_CODE]);
                                        decimal saleQty = Utils.ConvertToDecimal(drOld[OtElmordernDetail.SALE_QTY]);
                                        if (saleQty > 0)//跳过退单数量为0的，此次没有退款
                                        {
                                            DataRow[] drNew = dsDetail.Tables[0].Select("ITEM_CODE = '" + itemCode + "' ");
                                            if (drNew.Length > 0)
                                            {
                                                string flowIdNew = Utils.ToString(drNew[0][OtElmordernDetail.FLOW_ID]);
                                                decimal realQtyNewOld = Utils.ConvertToDecimal(drNew[0]["REAL_QTY_NEW"]);
                                                // Reduces the original line's REAL_QTY_NEW by the
                                                // refunded quantity, with 0 as the floor. For
                                                // example, 3 - 5 gives -2, which becomes 0.
                                                decimal realQtyNew = realQtyNewOld - saleQty;
                                                if (realQtyNew <= 0) realQtyNew = 0;
                                                //更新订单真是sale数量
                                                ada.Execute(ElmSqlText.updateOtElmOrderPartSaleQty, realQtyNew.ToString(), flowIdNew);

                                            }
                                            else
                                            {
                                                // If a refunded item is missing from the original
                                                // order, the method returns at once. Earlier
                                                // quantity updates in this loop are left without a
                                                // Complete() call.
                                                result = "订单[" + orderId + "]|退单[" + refundId + "]原单不存在商品【" + itemCode + "】！";
                                                SaveElmOrderErrLog(cmd, result, refundId, guid);
                                                reValue = ElmConstant.ElmResponseResult(ElmResultCode.Faild, result);
                                                return reValue;//跳出此循环和方法的外部循环
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //更新原单状态
                        if (orderOperStatus != "30141004")
                        {
                            string refundOperStatusCopy = orderOperStatus;
                            // Uses the incoming event's refund_status together with is_refund_all.
                            // is_refund_all stays 0 unless OrderReverseSave ran in this call.
                            refundOperStatusCopy = RefundOrgiOperStatus(refund_status, refundOperStatusNew, is_refund_all, refundOperStatusCopy);
                            UpdateOperStatus(ada, orderId, orderMaserId, orderOperStatus, refundOperStatusCopy, eventDetail);
                        }

                        reValue = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                        // Complete() runs only after every write above has succeeded. The Redis
                        // step below comes after it, so a Redis failure cannot affect the database
                        // changes.
                        ada.Complete();
                        //申请退单时往Redis添加数据记录
                        if (dsRefund.Tables[0].Rows.Count == 0 && refundOperStatusNew == "30151001")
                        {
                            string elmApply = "ELR_" + shopId;
                            try
                            {
                                // The key is "ELR_" followed by the shop id, and its value is "0".
                                // A Redis exception is logged under the "Redis" command and then
                                // swallowed, so the response stays success.
                                Redis.SetRedisValue(elmApply, "0");
                            }
                            catch (Exception exr)
                            {
                                SaveElmOrderErrLog("Redis", "SetRedisValue-" + elmApply + "-" + exr.Message, orderId, guid);
                            }
                        }

                        reValue = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                    }
                    else
                    {
                        result = "订单[" + orderId + "]|退单[" + refundId + "]原单不存在！";
                        SaveElmOrderErrLog(cmd, result, refundId, guid);
                        reValue = ElmConstant.ElmResponseResult(ElmResultCode.Faild, result);
                    }

                }
            }
            catch (Exception ex)
            {
                 // Any exception, whether from parsing, the database or the helpers, ends here as
                 // a failure response that carries the exception message. The using block still
                 // disposes the data access.
                 result = "订单[" + orderId + "]|退单[" + refundId + "]系统级别异常:" + ex.Message;
                 SaveElmOrderErrLog(cmd, result, refundId, guid);
                 reValue = ElmConstant.ElmResponseResult(ElmResultCode.Faild, result);
            }
            return reValue;
        }

        /// <summary>
        /// 退单根据订单退单类型确认原单退单状态
        /// </summary>
        /// <param name="refund_status">退单类型</param>
        /// <param name="refundOperStatusNew">退单当前状态</param>
        /// <param name="is_refund_all">所有退单计数</param>
        /// <param name="orderOperStatusNew">原单当前状态</param>
        /// <returns></returns>
        private static string RefundOrgiOperStatus(string refund_status, string refundOperStatusNew, decimal is_refund_all, string orderOperStatusNew)
        {
            // refund_status "10" always sets the original order to 30141008. refund_status "50"
            // changes the status only when the refund's new status is 30151004: is_refund_all 0
            // gives 30141006, and 1 gives 30141005. Every other combination returns the status
            // that was passed in.
            if (refund_status == "10")//仅退款
            {
                orderOperStatusNew = "30141008";
            }
            else if (refund_status == "50")//全额退款
            {
                if (refundOperStatusNew == "30151004" && is_refund_all == 0)
                {
                    orderOperStatusNew = "30141006";
                }
                else if (refundOperStatusNew == "30151004" && is_refund_all == 1)
                {
                    orderOperStatusNew = "30141005";
                }
            }
            return orderOperStatusNew;
        }

        #region  common function
        //获取退款发起人类型
        private static decimal GetRefundUserType(string operator_role)
        {
            // Maps the operator role code to a numeric user type from 1 to 7, such as "20" to 1
            // and "60" to 7. Any other code, including an empty one, returns -1.
            decimal refund_user_type = -1;
            if (operator_role == "20")//B 门店
                refund_user_type = ElmConstant.REFUND_USER_TYPE_SHOP = 1;
            else if (operator_role == "10")//C 顾客
                refund_user_type = ElmConstant.REFUND_USER_TYPE_USER = 2;
            else if (operator_role == "30")//客服
                refund_user_type = ElmConstant.REFUND_USER_TYPE_CS = 3;
            else if (operator_role == "25")//API
                refund_user_type = ElmConstant.REFUND_USER_TYPE_API = 4;
            else if (operator_role == "40")//系统
                refund_user_type = ElmConstant.REFUND_USER_TYPE_SYS = 5;
            else if (operator_role == "50")//物流
                refund_user_type = ElmConstant.REFUND_USER_TYPE_WL = 6;
            else if (operator_role == "60")//配送员
                refund_user_type = ElmConstant.REFUND_USER_TYPE_FK = 7;
            // The result is passed to UpdateReverseRefundOrder and SaveReverseRefundOrder as the
            // refund initiator type.
            return refund_user_type;
        }


        //反查退单
        private static bool OrderReverseQuery(IDataAccess ada, string orderId, string refundId, string source, string guid, ref JObject joCurrReverse,out decimal shopFeeNow,out decimal baseLogisticsFee)
        {
            bool isHaveQuery = false;
            shopFeeNow = 0;
            baseLogisticsFee = 0;//基础配送费
            string result = string.Empty;
            string orderOparType = "order.reverse.query";
            try
            {
                // The app id, secret and access token are looked up by the source value. Without a
                // matching account row, no API call is made.
                DataSet dsApp = ada.Query(ElmSqlText.selectElmAcctByAppId, source);
                if (dsApp.Tables[0].Rows.Count > 0)
                {
                    string app_id = Utils.ToString(dsApp.Tables[0].Rows[0][GmElmAcct.APP_ID]);
                    string app_secret = Utils.ToString(dsApp.Tables[0].Rows[0][GmElmAcct.APP_SECRET]);
                    string access_token = Utils.ToString(dsApp.Tables[0].Rows[0][GmElmAcct.ACCESS_TOKEN]);
                    // Each API call gets a fresh upper-case GUID as its request id.
                    string requstId = Guid.NewGuid().ToString().ToUpper();
                    string reverseData = ElmHelper.OrderReverseQuery(app_id, app_secret, access_token, requstId, orderId);
                    if (!string.IsNullOrEmpty(reverseData))
                    {
                        try
                        {
                            SysDate sqlSysdate = new SysDate(Db.SQLServer);
                            string sysdate = sqlSysdate.Value;

                            JObject msgInfo = (JObject)JsonConvert.DeserializeObject(reverseData);
                            // The response body is itself a JSON string, and so is its data field,
                            // so each level is deserialized separately. errno "0" is the only
                            // value treated as success.
                            string body = Utils.ToStringNew(msgInfo["body"]);
                            JObject body_jo = (JObject)JsonConvert.DeserializeObject(body);

                            string errno = Utils.ToString(body_jo["errno"]);
                            if (errno == "0")
                            {
                                string data = Utils.ToStringNew(body_jo["data"]);
                                if (!string.IsNullOrEmpty(data))
                                {
                                    JObject data_jo = (JObject)JsonConvert.DeserializeObject(data);
                                    string base_logistics_amount = Utils.ToString(data_jo["base_logistics_amount"]);                              
                                    string merchant_income= Utils.ToString(data_jo["merchant_income"]);                              
                                    // merchant_income and base_logistics_amount are divided by
                                    // 100, so 1250 becomes 12.5. These two values are set before
                                    // the refund list is searched, so they keep their values even
                                    // when no refund in the list matches.
                                    shopFeeNow = Utils.ConvertToDecimal(merchant_income)/100;
                                    baseLogisticsFee= Utils.ConvertToDecimal(base_logistics_amount) / 100;
                                    string reverse_order_list = Utils.ToStringNew(data_jo["reverse_order_list"]);
                                    if (!string.IsNullOrEmpty(reverse_order_list))
                                    {
                                        JArray reverse_order = JArray.Parse(reverse_order_list);
                                        //允许重复退单但是需要按申请时间升序查询拉下来
                                        //如果是同个退单id需要进行退单的覆盖，比如第一次进行全额退款的失败，,会再次进行全额退款，驳回成功后第二次全额退款才会成功
                                        foreach (JObject jo_reverse in reverse_order.Reverse())
                                        {
                                            string refund_order_id = Utils.ToString(jo_reverse["refund_order_id"]);
                                            // The refund matches only when both the refund id and
                                            // the order id agree. The loop walks the list from the
                                            // end and stops at the first match, so if the same
                                            // refund id appears more than once, the later entry in
                                            // the returned list wins.
                                            if (refundId == refund_order_id && (Utils.ToString(jo_reverse["order_id"])) == orderId)
                                            {
                                                joCurrReverse = jo_reverse;
                                                isHaveQuery = true;
                                                break;
                                            }
                                            else
                                            {
                                                // Each entry visited before a match writes its own
                                                // log line. A list with three entries and no match
                                                // therefore logs three times and returns false.
                                                result = "订单[" + orderId + "]|退单[" + refundId + "]出现异常,非实时拉取,当前拉取的退单为[" + refund_order_id + "]";
                                                SaveElmOrderErrLog(orderOparType, result, orderId, guid);
                                                isHaveQuery = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    result = "订单[" + orderId + "]|退单[" + refundId + "]调用饿了么接口返回空[data]";
                                    SaveElmOrderErrLog(orderOparType, result, orderId, guid);
                                    isHaveQuery = false;
                                }
                            }
                            else
                            {
                                result = "订单[" + orderId + "]|退单[" + refundId + "]调用饿了么接口返回异常:" + Utils.ToString(body_jo["error"]);
                                SaveElmOrderErrLog(orderOparType, result, orderId, guid);
                            }
                        }
                        catch (Exception jex)
                        {
                            result = "订单[" + orderId + "]|退单[" + refundId + "]系统级别异常:" + jex.Message;
                            SaveElmOrderErrLog(orderOparType, result, orderId, guid);
                        }
                    }
                    else
                    {
                        result = "订单[" + orderId + "]|退单[" + refundId + "]调用饿了么接口返回数据为空";
                        SaveElmOrderErrLog(orderOparType, result, orderId, guid);
                    }
                }
                else
                {
                    result = "订单[" + orderId + "]|退单[" + refundId + "]饿了么应用信息未设置";
                    SaveElmOrderErrLog(orderOparType, result, orderId, guid);
                }
            }
            catch (Exception dex)
            {
                result = "订单[" + orderId + "]|退单[" + refundId + "]系统级别异常:" + dex.Message;
                SaveElmOrderErrLog(orderOparType, result, orderId, guid);
            }
            return isHaveQuery;
        }

        private static void OrderReverseSave(IDataAccess ada, DataRow drOrder, string orderId, string refundId, string refundMasterId, string masterId, decimal operType, string guid, JObject joReverse, string cmd, ref DataRow drRefund, ref DataRow[] refundDetail,out decimal is_refund_all)
        {
            // Reads the main refund fields from one entry of the platform's reverse-order list.
            // The trace string built here also includes the scene text, unlike the one in
            // ReversePush.
            string return_goods_info = Utils.ToStringNew(joReverse["return_goods_info"]);
            string sub_reverse_order_list = Utils.ToStringNew(joReverse["sub_reverse_order_list"]);
            //主单信息
            string operator_role = Utils.ToString(joReverse["operator_role"]);//退款发起人角色
            string scene = Utils.ToString(joReverse["scene"]);//商家提供退款理由
            string refund_status = Utils.ToString(joReverse["refund_status"]);
            string whether_return_goods = Utils.ToString(joReverse["whether_return_goods"]);
            string return_goods_status = Utils.ToString(joReverse["return_goods_status"]);
            string apply_refund_user_amount = Utils.ToString(joReverse["apply_refund_user_amount"]);
            string refund_user_amount = Utils.ToString(joReverse["refund_user_amount"]);
            string refund_reason_code = Utils.ToString(joReverse["refund_reason_code"]);
            string refund_reason_code_desc = Utils.ToString(joReverse["refund_reason_code_desc"]);
            string refund_reason_content = Utils.ToString(joReverse["refund_reason_content"]);
            string image_list = Utils.ToString(joReverse["image_list"]);
            string apply_time = Utils.ToString(joReverse["apply_time"]);
            string update_time = Utils.ToString(joReverse["update_time"]);
            string last_node_timeout_time = Utils.ToString(joReverse["last_node_timeout_time"]);
            string fast_refund_type = Utils.ToString(joReverse["fast_refund_type"]);

            decimal refund_user_type = GetRefundUserType(operator_role);
            string eventDetail = cmd + "|" + orderId + "|" + refundId + "|" + GetOperatorRole(operator_role) + "|" + GetScene(scene) + "|" + GetRefundStatus(refund_status) + "|" + GetReturnGoodsStatusNew(return_goods_status) + "|" + GetReasonCode(refund_reason_code);
            // Set before the branch, so it is assigned for any operType. It is the platform's
            // is_refund_all value converted to decimal, and ReversePush uses it for the refund fee
            // formula and the original order's status.
            is_refund_all = Utils.ConvertToDecimal(joReverse["is_refund_all"]);//全部退款的计数|分开退订单退订单如果是0则部分退单全额退款
            //写入退单数据(判断是否存在这条退单数据)
            if (operType == ElmConstant.OPER_TYPE_INSERT)
            {
                // The insert path passes drRefund and refundDetail on as out arguments, so after
                // this call they refer to what SaveReverseRefundOrder produced.
                SaveReverseRefundOrder(ada, drOrder, orderId, refundId, refundMasterId, masterId, image_list, refund_user_type, operator_role, refund_status, return_goods_status, refund_reason_code, refund_reason_code_desc, refund_reason_content, is_refund_all.ToString(), whether_return_goods.ToString(),
                    scene, apply_refund_user_amount, refund_user_amount, apply_time, last_node_timeout_time, fast_refund_type, sub_reverse_order_list, return_goods_info, eventDetail,out drRefund,out refundDetail, cmd, guid);
            }
            else if (operType == ElmConstant.OPER_TYPE_UPDATE)
            {
                // The update path takes the same fields as the insert but has no row outputs. If
                // operType matches neither constant, no record is written.
                UpdateReverseRefundOrder(ada, drOrder, orderId, refundId, refundMasterId, masterId, image_list, refund_user_type, operator_role, refund_status, return_goods_status, refund_reason_code, refund_reason_code_desc, refund_reason_content, is_refund_all.ToString(), whether_return_goods.ToString(),
                    scene, apply_refund_user_amount, refund_user_amount, apply_time, last_node_timeout_time, fast_refund_type, sub_reverse_order_list, return_goods_info, eventDetail, cmd, guid);
            }

        }

        #endregion
    }
}
