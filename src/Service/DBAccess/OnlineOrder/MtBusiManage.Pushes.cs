/*
 * Handles push notifications for online orders: refunds, compensation review, delivery exceptions,
 * rider changes, self-delivery logistics status and order reminders. Each handler reads fields
 * from the pushed JObject, opens a data access object from DbFactory with the default
 * configuration, and reads or writes order master rows keyed by order id. Every handler returns
 * the string built by MtConstant.MtResponseResult, which is "ok" on success or the error text
 * otherwise, and logs errors through SaveMtOrderErrLog with the method name and guid. The refund
 * handler does the most work. It looks up the original order, looks up or creates a refund row
 * with the same master query, logs status changes, builds sale records when its status reaches
 * "30171004", writes the original order's status back, calls da.Complete, and then may reset a
 * Redis flag.
 */
using System.Collections.Concurrent;
using TWays.Data;
using System;
using System.Data;
using Oracle.DataAccess.Types;
using TWays.Core;
using Soldafen.OnlineOrder;
using TWays.Redis;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class MtBusiManage
    {
        /// <summary>
        /// 退款推送
        /// </summary>
        private static string RefundPush(string method, JObject data, string guid, string isPartRefund, bool isPull = false)
        {
            // These are declared outside the try block so the catch at the end can put order_id
            // and refund_id into the logged error even when the failure happens partway through
            // parsing.
            string error = string.Empty;
            string result = string.Empty;
            string order_id = string.Empty;
            string refund_id = string.Empty;
            string key = string.Empty;
            try
            {
                // refund_type and time_modified are filled only on the non-pull path below, so
                // when isPull is true refund_type can come only from the isPartRefund fallback and
                // time_modified stays empty.
                string refund_type = string.Empty;
                string time_modified = string.Empty;
                string app_id = Utils.ToString(data["app_id"]);
                order_id = Utils.ToString(data["order_id"]);
                refund_id = Utils.ToString(data["refund_id"]);
                string ctime = Utils.ToString(data["ctime"]);
                string reason = Utils.ToString(data["reason"]);
                string notify_type = Utils.ToString(data["notify_type"]);
                string res_type = Utils.ToString(data["res_type"]);
                string status = Utils.ToString(data["status"]);
                string apply_op_user_type = Utils.ToString(data["apply_op_user_type"]);
                string is_appeal = Utils.ToString(data["is_appeal"]);
                string service_type = Utils.ToString(data["service_type"]);
                string pictures = Utils.ToString(data["pictures"]);
                // logistics_info is nested JSON text. When it is non-empty it is parsed into the
                // express company, the express number and a separate logistics reason, and all
                // three stay empty otherwise.
                string logistics_info = Utils.ToStringNew(data["logistics_info"]);
                string expressCompany = string.Empty;
                string expressNumber = string.Empty;
                string logreason = string.Empty;
                if (!string.IsNullOrEmpty(logistics_info))
                {
                    // The cast throws if the text is not a JSON object, and the outer catch then
                    // reports it as a system-level error for this order and refund.
                    JObject logistics_info2 = (JObject)JsonConvert.DeserializeObject(logistics_info);
                    expressCompany = Utils.ToString(logistics_info2["expressCompany"]);
                    expressNumber = Utils.ToString(logistics_info2["expressNumber"]);
                    logreason = Utils.ToString(logistics_info2["reason"]);
                }

                string wmPoiId = Utils.ToString(data["incmp_code"]);
                string source = Utils.ToString(data["incmp_modules"]);
                string payload = Utils.ToString(data["user_refund_goods_shipping_fee"]);
                string amount = Utils.ToString(data["money"]);
                // The item JSON in the push takes priority. The refund-detail item list is passed
                // to UpdateRefundOrder or SaveRefundOrder only when this value is empty.
                string foodjson = Utils.ToStringNew(data["food"]);
                string returngoodsway = Utils.ToString(data["return_goods_way"]);
                string iscanreturngoods = Utils.ToString(data["is_can_return_goods"]);
                string isreturngoods = Utils.ToString(data["is_return_goods"]);
                // The log message joins the method, order id, refund id and the readable texts
                // from the Get... helpers with "|", for example "method|123|456|...". Later steps
                // append to it, and it is written into every status log and oper-status update
                // below.
                string logmsg = method + "|" + order_id + "|" + refund_id + "|" + GetApplyOpUserType(apply_op_user_type) + "|" + GetNotifyTypeResType(notify_type, res_type) + "|"
                        + GetReturnGoodsStatus(status);

                string refund_detail = string.Empty;
                string refundfoodjson = string.Empty;
                // On a normal push the refund detail is fetched first. If that fails, the error
                // response is returned before any database access, so nothing is written.
                if (!isPull)
                {
                    if (!GetOrderRefundDetail(order_id, refund_id, app_id, guid, ref refund_detail, ref error))
                    {
                        result = MtConstant.MtResponseResult(error);
                        return result;
                    }
                    // The detail JSON must be an object. Its part-refund item list is used only as
                    // a fallback for the food JSON.
                    JObject refund_detail2 = (JObject)JsonConvert.DeserializeObject(refund_detail);
                    refundfoodjson = Utils.ToStringNew(refund_detail2["wmAppRetailForOrderPartRefundList"]);        //部分退款菜品


                    // Fields are read again from the push. Note that reason now comes from
                    // "apply_reason" instead of "reason", and refund_type and utime are read only
                    // here.
                    apply_op_user_type = Utils.ToString(data["apply_op_user_type"]);
                    wmPoiId = Utils.ToString(data["incmp_code"]);    //门店编号
                    ctime = Utils.ToString(data["ctime"]);

                    refund_type = Utils.ToString(data["refund_type"]);
                    time_modified = Utils.ToString(data["utime"]);
                    refund_id = Utils.ToString(data["refund_id"]);
                    isreturngoods = Utils.ToString(data["is_return_goods"]);
                    res_type = Utils.ToString(data["res_type"]);
                    service_type = Utils.ToString(data["service_type"]);
                    reason = Utils.ToString(data["apply_reason"]);
                    amount = Utils.ToString(data["money"]);   //退款金额
                    source = Utils.ToString(data["incmp_modules"]);
                    order_id = Utils.ToString(data["order_id"]);
                    status = Utils.ToString(data["status"]);
                }

                // Text is cut by byte length (200 for reasons, 500 for pictures) before it is
                // stored.
                reason = Utils.CutStringByte(reason, 200);
                logreason = Utils.CutStringByte(logreason, 200);
                pictures = Utils.CutStringByte(pictures, 500);

                // The refund operation status is derived from the return-goods flag, the status,
                // the notify and result types and the appeal flag. It may be recomputed below
                // against the stored refund row.
                string oper_status_text = RefundOperStatus(isreturngoods, status, notify_type, res_type, is_appeal);
                // Fallback used when the push gave no refund_type: isPartRefund "1" gives "2", any
                // other non-empty value gives "1", and an empty isPartRefund leaves refund_type
                // empty.
                if (string.IsNullOrEmpty(refund_type))
                    if (!string.IsNullOrEmpty(isPartRefund))
                    {
                        if (isPartRefund == "1")
                            refund_type = "2";
                        else
                            refund_type = "1";
                    }


                // These are filled in either the existing-refund branch or the new-refund branch
                // and are read after both. dr2 and detailDrs can come back from SaveRefundOrder
                // through out parameters.
                string master_id = string.Empty;
                string oper_status_org = string.Empty;
                DataRow dr2 = null;
                DataRow[] detailDrs = null;

                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // The original order is looked up by order_id. If it is missing, the else
                    // branch logs "the original order does not exist" under the refund id and
                    // returns that error.
                    DataSet ds = da.Query(MtSqlText.selectMtOrderMaster, order_id);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Open is called only after the original order is found. The writes that
                        // follow are finalized by da.Complete further down.
                        da.Open(true);
                        DataRow dr1 = ds.Tables[0].Rows[0];
                        string master_id_org = Utils.ToString(dr1[DE.OtMtordernMaster.MASTER_ID]);
                        string oper_status = Utils.ToString(dr1[DE.OtMtordernMaster.OPER_STATUS]);
                        string org_id = Utils.ToString(dr1[DE.OtMtordernMaster.ORG_ID]);
                        string org_code = Utils.ToString(dr1[DE.OtMtordernMaster.ORG_CODE]);

                        // The same master query is run with refund_id, so a refund is kept as its
                        // own master row found by the refund id.
                        DataSet ds2 = da.Query(MtSqlText.selectMtOrderMaster, refund_id);
                        if (ds2.Tables[0].Rows.Count > 0)
                        {
                            dr2 = ds2.Tables[0].Rows[0];
                            master_id = Utils.ToString(dr2[DE.OtMtordernMaster.MASTER_ID]);
                            string refund_status = Utils.ToString(dr2[DE.OtMtordernMaster.REFUND_STATUS]);
                            oper_status_org = Utils.ToString(dr2[DE.OtMtordernMaster.OPER_STATUS]);
                            string res_type_org = Utils.ToString(dr2[DE.OtMtordernMaster.RES_TYPE]);
                            string status_org = Utils.ToString(dr2[DE.OtMtordernMaster.RETURN_GOODS_STATUS]);
                            string refund_type_org = Utils.ToString(dr2[DE.OtMtordernMaster.REFUND_TYPE]);
                            string notify_type_org = Utils.ToString(dr2[DE.OtMtordernMaster.NOTIFY_TYPE]);

                            key = master_id;

                            string refund_status_for_old = string.Empty;
                            // When both the notify type and the result type were pushed, the
                            // status is recomputed against the stored result and notify types of
                            // the refund row.
                            if (!string.IsNullOrEmpty(notify_type)
                                && !string.IsNullOrEmpty(res_type))
                            {
                                oper_status_text = GetShopRefundStatus(oper_status_text, notify_type, res_type, res_type_org, notify_type_org);
                            }

                            // If the stored status is "30171004" or "30171005" and the new one
                            // differs, the push is logged but still answered "ok", and no row is
                            // changed. For example, stored 30171005 with a computed 30171001
                            // returns here.
                            if (oper_status_org != oper_status_text)
                            {
                                if (oper_status_org == "30171004"
                                || oper_status_org == "30171005")
                                {
                                    error = "订单[" + order_id + "]|退单[" + refund_id + "]已" + GetRefundOperStatusText(oper_status_org) + "！";
                                    SaveMtOrderErrLog(method, error, refund_id, guid);
                                    result = MtConstant.MtResponseResult("ok");
                                    return result;
                                }
                            }

                            // Updates the existing refund row with the pushed fields. The item
                            // JSON falls back to the refund-detail list when the push had none.
                            UpdateRefundOrder(da, order_id, refund_id, master_id, master_id_org, isPartRefund, refund_type, amount, notify_type, res_type, refund_status_for_old,
                                               iscanreturngoods, isreturngoods, status, ctime, time_modified, reason, is_appeal, apply_op_user_type, service_type,
                                                pictures, expressCompany, expressNumber, logreason, wmPoiId, source, string.IsNullOrEmpty(foodjson) ? refundfoodjson : foodjson, method, guid);


                            // Records the move from the stored operation status to the computed
                            // one, using logmsg as the reason.
                            UpdateOperStatus(da, refund_id, master_id, oper_status_org, oper_status_text, logmsg);

                            // A return-goods status log row is written only when a status was
                            // pushed and it differs from the stored one. For example, a stored "1"
                            // and a pushed "2" log "1" to "2".
                            if (!string.IsNullOrEmpty(status))
                            {
                                if (status_org != status)
                                {
                                    da.Execute(MtSqlText.insertOtMtOrderStatusLog, master_id, status_org, status, MtConstant.LOG_TYPE_PLAT_REFUND_RETURN_GOODS, logmsg);
                                }
                            }
                            // The same rule applies to the result type, which is logged under its
                            // own log type.
                            if (!string.IsNullOrEmpty(res_type))
                            {
                                if (res_type_org != res_type)
                                {
                                    da.Execute(MtSqlText.insertOtMtOrderStatusLog, master_id, res_type_org, res_type, MtConstant.LOG_TYPE_PLAT_REFUND_RES_TYPE, logmsg);
                                }
                            }

                        }
                        else
                        {
                            // A refund not seen before gets a new master id from the
                            // S_OT_MTORDERN_MASTER sequence through seq.
                            master_id = seq["S_OT_MTORDERN_MASTER"].NextValue;

                            // Inserts the refund row based on the original order row dr1. It
                            // returns the new master row and its detail rows through out
                            // parameters, so the build step below does not have to query them
                            // again.
                            SaveRefundOrder(da, dr1, order_id, refund_id, master_id, master_id_org, oper_status_text, isPartRefund, refund_type,
                                            notify_type, res_type, iscanreturngoods, isreturngoods, status, "", ctime, reason, is_appeal, apply_op_user_type, service_type,
                                            amount, pictures, expressCompany, expressNumber, logreason, wmPoiId, source, string.IsNullOrEmpty(foodjson) ? refundfoodjson : foodjson,
                                            logmsg, out dr2, out detailDrs, method, guid);

                            // The first log entry records the same value as both the old and the
                            // new status. It uses the return-goods status when one was pushed and
                            // the result type otherwise.
                            if (!string.IsNullOrEmpty(status))
                            {
                                da.Execute(MtSqlText.insertOtMtOrderStatusLog, master_id, status, status, MtConstant.LOG_TYPE_PLAT_REFUND_RETURN_GOODS, logmsg);
                            }
                            else
                            {
                                da.Execute(MtSqlText.insertOtMtOrderStatusLog, master_id, res_type, res_type, MtConstant.LOG_TYPE_PLAT_REFUND_RES_TYPE, logmsg);
                            }


                            // Old and new are both the computed status because the row was just
                            // created.
                            UpdateOperStatus(da, refund_id, master_id, oper_status_text, oper_status_text, logmsg);
                        }

                        // For a newly created refund oper_status_org is still empty, so this block
                        // runs unless the computed status is empty too.
                        if (oper_status_org != oper_status_text)
                        {
                            if (oper_status_text == "30171004")
                            {
                                // Detail rows are queried only when SaveRefundOrder did not supply
                                // them. The filter string becomes "SALE_QTY>0", so only rows with
                                // a positive sale quantity are passed on.
                                if (detailDrs == null)
                                {
                                    DataSet ds7 = da.Query(MtSqlText.selectMtOrderDetail.ToUpper(), master_id);
                                    detailDrs = ds7.Tables[0].Select("SALE_QTY>" + 0.ToString());
                                }

                                // isPartRefund "0" builds from the whole order. Any other value,
                                // including empty, takes the partial path with the refund detail
                                // JSON.
                                if (isPartRefund == "0")
                                {
                                    BuildSaleOrUpdateOrder(da, dr1, dr2, detailDrs, order_id, refund_id, oper_status, app_id, method, guid, ref error, ref result);
                                    // A non-empty result other than "ok" from the whole-order
                                    // build is returned at once, without reaching da.Complete.
                                    if (!string.IsNullOrEmpty(result) && result != MtConstant.MtResponseResult("ok"))
                                    {
                                        return result;
                                    }
                                }
                                else
                                    BuildSaleOrUpdateOrderPart(da, dr1, dr2, detailDrs, order_id, refund_id, refund_detail, oper_status, app_id, method, guid, ref error, ref result);
                            }

                            //反写外卖订单操作状态
                            if (oper_status != "30161004")
                            {
                                // The original order's status is written back unless it is
                                // "30161004". When both types were pushed it is first adjusted by
                                // RefundOrgiOperStatus.
                                string oper_status1 = oper_status;
                                if (!string.IsNullOrEmpty(notify_type)
                                    && !string.IsNullOrEmpty(res_type))
                                {
                                    oper_status1 = RefundOrgiOperStatus(isPartRefund, notify_type, res_type, oper_status1);
                                }
                                DataSet ds6 = da.Query(MtSqlText.selectMtOrderSaleQtyByOrderId.ToUpper(), order_id);
                                if (ds6.Tables[0].Rows.Count > 0)
                                {
                                    // If the original order's sale-quantity count is 0 and its new
                                    // status is not already "30161005", it is forced to
                                    // "30161005". A note is added to the log saying that the sale
                                    // quantity of a non-completed order reached 0 after the return
                                    // and the whole order was cancelled.
                                    if (Utils.ConvertToDecimal(ds6.Tables[0].Rows[0]["COUNT"]) == 0 && oper_status1 != "30161005")
                                    {
                                        oper_status1 = "30161005";
                                        logmsg += "|非已完成订单退货后销售数量为0，订单整单取消";
                                    }
                                }
                                // The update is keyed by the original order's id and master id,
                                // from its previous status to the adjusted one.
                                UpdateOperStatus(da, order_id, master_id_org, oper_status, oper_status1, logmsg);
                            }

                        }
                        // Complete runs after every database write, so the Redis step below
                        // happens only after the writes are finalized.
                        da.Complete();
                        // ds2 holds the lookup made before the insert, so this means the refund
                        // was new in this call. Only a new refund whose status is "30171001"
                        // resets the "MTR_" plus org_id key to "0".
                        if (ds2.Tables[0].Rows.Count == 0
                            && oper_status_text == "30171001")
                        {
                            string hashMemberKey = "MTR_" + org_id;
                            try
                            {
                                // A Redis failure is only logged under the order id, and the
                                // response below is still "ok".
                                Redis.SetRedisValue(hashMemberKey, "0");
                            }
                            catch (Exception ex)
                            {
                                SaveMtOrderErrLog("Redis", "SetRedisValue-" + hashMemberKey + "-" + ex.Message, order_id, guid);
                            }
                        }
                        result = MtConstant.MtResponseResult("ok");
                    }
                    else
                    {
                        // Missing original order: this is logged under the refund id, and the
                        // error text is the response.
                        error = "订单[" + order_id + "]|退单[" + refund_id + "]原单不存在！";
                        SaveMtOrderErrLog(method, error, refund_id, guid);
                        result = MtConstant.MtResponseResult(error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including JSON casts, number conversions and database errors,
                // ends up here and is logged under the refund id with the order and refund ids in
                // the message.
                error = "订单[" + order_id + "]|退单[" + refund_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, error, refund_id, guid);
                result = MtConstant.MtResponseResult(error);
            }
            return result;
        }

        /// <summary>
        /// 赔偿审核推送
        /// </summary>
        private static string OrderCompensation(string method, JObject data, string guid)
        {
            string error = string.Empty;
            string result = string.Empty;
            string order_id = string.Empty;
            try
            {
                order_id = Utils.ToString(data["order_id"]);
                string amount = Utils.ToString(data["amount"]);
                string reason = Utils.ToString(data["reason"]);
                string pictures = Utils.ToString(data["pictures"]);
                // The "time" field is converted with Convert.ToInt32, so a non-integer value
                // throws into the catch. It is then formatted by MtHelper.GetDateTime, and an
                // empty value stays empty.
                string password_agree_time = Utils.ToString(data["time"]);
                pictures = Utils.CutStringByte(pictures, 500);
                reason = Utils.CutStringByte(reason, 200);
                string password_agree_time_text = string.Empty;
                if (!string.IsNullOrEmpty(password_agree_time))
                {
                    password_agree_time_text = MtHelper.GetDateTime(Convert.ToInt32(password_agree_time));
                }
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Here Open comes before the lookup, unlike the refund handler.
                    da.Open(true);
                    DataSet ds = da.Query(MtSqlText.selectMtOrderMaster, order_id);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr1 = ds.Tables[0].Rows[0];
                        string master_id_org = Utils.ToString(dr1[DE.OtMtordernMaster.MASTER_ID]);
                        // Writes the amount, reason, pictures and formatted time onto the order
                        // row matched by order_id.
                        da.Execute(MtSqlText.updateMtOrderCompensation, amount, reason, pictures, password_agree_time_text, order_id);
                        result = MtConstant.MtResponseResult("ok");
                    }
                    else
                    {
                        // A missing order is logged and returned before da.Complete is reached.
                        error = "订单[" + order_id + "]不存在！";
                        SaveMtOrderErrLog(method, error, order_id, guid);
                        result = MtConstant.MtResponseResult(error);
                        return result;
                    }
                    da.Complete();
                    result = MtConstant.MtResponseResult("ok");
                }
            }
            catch (Exception ex)
            {
                error = "订单[" + order_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, error, order_id, guid);
                result = MtConstant.MtResponseResult(error);
            }
            return result;
        }

        /// <summary>
        /// 订单配送异常上报
        /// </summary>
        private static string OrderDeliveryException(string method, JObject data, string guid)
        {
            string error = string.Empty;
            string result = string.Empty;
            string order_id = string.Empty;
            try
            {
                // In this push the order id is taken from "order_view_id".
                order_id = Utils.ToString(data["order_view_id"]);
                string exception_reason = Utils.ToString(data["exception_reason"]);
                string ctime = Utils.ToString(data["ctime"]);
                string utime = Utils.ToString(data["utime"]);
                string ctime_text = string.Empty;
                // ctime and utime go through the same Int32 conversion and MtHelper.GetDateTime
                // formatting. Empty values stay empty, and unparsable values throw into the catch.
                if (!string.IsNullOrEmpty(ctime))
                {
                    ctime_text = MtHelper.GetDateTime(Convert.ToInt32(ctime));
                }
                string utime_text = string.Empty;
                if (!string.IsNullOrEmpty(utime))
                {
                    utime_text = MtHelper.GetDateTime(Convert.ToInt32(utime));
                }
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    da.Open(true);
                    DataSet ds = da.Query(MtSqlText.selectMtOrderMaster, order_id);
                    // The lookup decides the response: an existing order gives "ok", and a missing
                    // one is logged and returned as an error before da.Complete.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr1 = ds.Tables[0].Rows[0];
                        string master_id_org = Utils.ToString(dr1[DE.OtMtordernMaster.MASTER_ID]);
                    }
                    else
                    {
                        error = "订单[" + order_id + "]不存在！";
                        SaveMtOrderErrLog(method, error, order_id, guid);
                        result = MtConstant.MtResponseResult(error);
                        return result;
                    }
                    da.Complete();
                    result = MtConstant.MtResponseResult("ok");
                }
            }
            catch (Exception ex)
            {
                error = "订单[" + order_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, error, order_id, guid);
                result = MtConstant.MtResponseResult(error);
            }
            return result;
        }

        /// <summary>
        /// 订单配送人员变更
        /// </summary>
        private static string OrderLogisticsUpdate(string method, JObject data, string guid)
        {
            string error = string.Empty;
            string result = string.Empty;
            string order_id = string.Empty;
            try
            {
                // transfer_data is nested JSON text. If it does not parse to an object, order_id
                // is still empty in the logged error.
                string transfer_data = Utils.ToString(data["transfer_data"]);
                JObject transfer_data2 = (JObject)JsonConvert.DeserializeObject(transfer_data);
                // The order id comes from "wm_order_id_view" inside the nested object, not from
                // the top level.
                order_id = Utils.ToString(transfer_data2["wm_order_id_view"]);
                string rider_phone = Utils.ToString(transfer_data2["rider_phone"]);
                string rider_name = Utils.ToString(transfer_data2["rider_name"]);
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    da.Open(true);
                    // Rider phone and name are written by order_id without checking first that the
                    // order exists.
                    da.Execute(MtSqlText.updateMtOrderDeliveryStatus2, rider_phone, rider_name, order_id);
                    da.Complete();
                    result = MtConstant.MtResponseResult("ok");
                }
            }
            catch (Exception ex)
            {
                error = "订单[" + order_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, error, order_id, guid);
                result = MtConstant.MtResponseResult(error);
            }
            return result;
        }

        /// <summary>
        /// 自配送物流状态
        /// </summary>
        private static string OrderSelfDeliveryStatus(string method, JObject data, string guid)
        {
            string error = string.Empty;
            string result = string.Empty;
            string order_id = string.Empty;
            try
            {
                // The order id comes from "order_view_id", and the operate time is converted with
                // the same Int32-to-date formatting.
                order_id = Utils.ToString(data["order_view_id"]);
                string logistics_status = Utils.ToString(data["logistics_status"]);
                string operate_time = Utils.ToString(data["operate_time"]);
                string operate_time_text = string.Empty;
                if (!string.IsNullOrEmpty(operate_time))
                {
                    operate_time_text = MtHelper.GetDateTime(Convert.ToInt32(operate_time));
                }
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Writes the logistics status and the formatted operate time onto the row
                    // matched by order_id.
                    da.Execute(MtSqlText.updateMtOrderDeliveryStatus1, logistics_status, operate_time_text, order_id);
                    da.Complete();
                    result = MtConstant.MtResponseResult("ok");
                }
            }
            catch (Exception ex)
            {
                error = "订单[" + order_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, error, order_id, guid);
                result = MtConstant.MtResponseResult(error);
            }
            return result;
        }

        /// <summary>
        /// 订单催单
        /// </summary>
        private static string OrderRemind(string method, JObject data, string guid)
        {
            string error = string.Empty;
            string result = string.Empty;
            string order_id = string.Empty;
            try
            {
                // An empty remind_time stores an empty text. A value that is not an Int32 throws
                // and is reported through the catch.
                order_id = Utils.ToString(data["order_id"]);
                string remind_time = Utils.ToString(data["remind_time"]);
                string remind_time_text = string.Empty;
                if (!string.IsNullOrEmpty(remind_time))
                {
                    remind_time_text = MtHelper.GetDateTime(Convert.ToInt32(remind_time));
                }
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Writes the formatted remind time onto the order matched by order_id and
                    // answers "ok".
                    da.Execute(MtSqlText.updateMtRemindStatus, remind_time_text, order_id);
                    result = MtConstant.MtResponseResult("ok");
                }
            }
            catch (Exception ex)
            {
                error = "订单[" + order_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, error, order_id, guid);
                result = MtConstant.MtResponseResult(error);
            }
            return result;
        }
    }
}
