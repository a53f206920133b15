/*
 * Turns one order push from the delivery platform, given as a JObject, into ERP order rows and
 * returns the response string for the platform. Control passes through a chain of checks. An order
 * already in the old table is skipped. A store code with no organization fails. An order already
 * in the new table only has its status advanced. Otherwise a master row, its cost fields and its
 * detail rows are built in memory, each stage gated by the shared result flag, and written between
 * dba.Open(true) and dba.Complete(). Checks that fail, and caught exceptions, are logged through
 * SaveMtOrderErrLog with the request guid, and their message becomes the response; success returns
 * the "ok" response.
 */
using System;
using System.Linq;
using System.Data;
using TWays.Core;
using TWays.Data;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 美团订单
    /// </summary>
    public partial class MtBusiManage
    {
        /// <summary>
        /// 保存美团外卖订单
        /// </summary>
        /// <param name="method">接口类型：订单推送-method、订单拒单-method-reject</param>
        /// <param name="data">请求参数</param>
        /// <param name="guid">请求GUID</param>
        /// <returns>响应</returns>
        private static string SaveOrder(string method, JObject data, string guid)
        {
            // Holds the reply sent back to the platform; every path below sets it before
            // returning, either to the "ok" result or to an error message wrapped by
            // MtResponseResult.
            string response = string.Empty;
            // Gate flag shared by all later stages: once a stage sets it to false, every following
            // "if (result)" block is skipped, so nothing is written to the database.
            bool result = true;
            string results = string.Empty;
            // Declared outside the try so the catch block can still name the order in its log
            // message when parsing fails part way.
            string order_id = string.Empty;
            string org_id = string.Empty;
            string oper_status = string.Empty;

            try
            {
                order_id = Utils.ToString(data["order_id"]);
                string wm_order_id_view = Utils.ToString(data["wm_order_id_view"]);
                string app_poi_code = Utils.ToString(data["app_poi_code"]);
                string wm_poi_id = Utils.ToString(data["wm_poi_id"]);
                string timestamp = Utils.ToString(data["timestamp"]);
                // kk is the platform's own order status code. It is stored as STATUS, mapped to an
                // ERP operational status, and tested below to decide whether pick data is created.
                string kk = Utils.ToString(data["status"]);
                // ss is the note written into every status log row for this request, built as
                // method, order id and the GetOrderStatus text joined by "|", for example
                // "method|12345|" followed by that text.
                string ss = method + "|" + order_id + "|" + GetOrderStatus(kk);

                // The connection is disposed when the using block ends, including on the early
                // return for existing orders.
                using (IDataAccess dba = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // An order found in the old master table is logged and acknowledged with "ok"
                    // without writing anything, so a repeated push of a migrated order does not
                    // create a second copy.
                    var oldDataSetMaster = dba.Query(MtSqlText.selectMtOrderMasterOld, order_id);
                    if (oldDataSetMaster.Tables[0].Rows.Count > 0)
                    {
                        results = "订单[" + order_id + "]在旧表已存在，跳过";
                        SaveMtOrderErrLog(method, results, order_id, guid);
                        response = MtConstant.MtResponseResult("ok");
                    }
                    else
                    {
                        if (result)
                        {
                            // Maps the store code (app_poi_code) to an organization id. If no row
                            // matches, the order fails with an error response, because org_id is
                            // stored on the master and is used for the Redis key later.
                            org_id = dba.QueryScalar(MtSqlText.selectOrgIdByOrgCode.ToUpper(), app_poi_code);
                            if (string.IsNullOrEmpty(org_id))
                            {
                                results = "订单[" + order_id + "]的组织【" + app_poi_code + "】不存在！";
                                SaveMtOrderErrLog(method, results, order_id, guid);
                                response = MtConstant.MtResponseResult(results);
                                result = false;
                            }
                        }

                        if (result)
                        {
                            #region 美团订单状态和ERP订单状态转换

                            // Converts the platform status to the ERP operational status. Later
                            // branches treat "30161004" as completed, and "30161001" and
                            // "30161002" as statuses that reset the Redis key.
                            oper_status = OrderOperStatus(kk);

                            #endregion

                            #region 数据过滤 (该订单是否已存在)

                            // If the order is already stored, this branch only moves its status
                            // forward and then returns "ok". The new-order assembly below is never
                            // reached for a known order id.
                            var orderM = dba.Query(MtSqlText.selectMtOrderMaster, order_id);
                            if (orderM.Tables[0].Rows.Count > 0)
                            {
                                var orderMRow = orderM.Tables[0].Rows[0];
                                string order_master_id = Utils.ToString(orderMRow[OtMtordernMaster.MASTER_ID]);
                                string old_oper_status = Utils.ToString(orderMRow[OtMtordernMaster.OPER_STATUS]);
                                string old_orderStatus = Utils.ToString(orderMRow[OtMtordernMaster.STATUS]);

                                //已完成｜全部关闭
                                if (old_oper_status == "30161004" || old_orderStatus == "8")
                                {
                                    results = "订单[" + order_id + "]已完成！";
                                    SaveMtOrderErrLog(method, results, order_id, guid);
                                }
                                else
                                {
                                    // Writes happen only when the mapped operational status
                                    // differs from the stored one. A new platform status that maps
                                    // to the same operational status writes nothing, including the
                                    // STATUS column.
                                    if (old_oper_status != oper_status)
                                    {
                                        // The sale flow, operational status update, platform
                                        // status update and status log are issued between
                                        // Open(true) and Complete(). If any of them throws,
                                        // Complete is skipped and control goes to the outer catch.
                                        dba.Open(true);

                                        //变成已完成状态：生成销售流水
                                        if (oper_status == "30161004")
                                            BuildSaleFlow(dba, orderMRow, method);

                                        //修改状态
                                        UpdateOperStatus(dba, order_id, order_master_id, old_oper_status, oper_status, ss);
                                        // Stores the new platform status after the operational
                                        // status, and then logs the old and new platform status
                                        // with the plat-order log type.
                                        dba.Execute(MtSqlText.updateMtOrderStatus, kk, order_master_id);
                                        dba.Execute(MtSqlText.insertOtMtOrderStatusLog, order_master_id, old_orderStatus, kk, MtConstant.LOG_TYPE_PLAT_ORDER, ss);

                                        dba.Complete();
                                    }
                                }
                                // Both outcomes of the existing-order branch answer "ok", so the
                                // platform sees success even when the order was frozen and nothing
                                // changed.
                                result = false;
                                response = MtConstant.MtResponseResult("ok");
                                return response;
                            }

                            #endregion

                            string master_id = string.Empty;
                            // The timestamp comes from the cloud database rather than the local
                            // clock, and is reused for the create and update dates on the master
                            // and every detail row.
                            string current_date = (new SysDate(Db.Cloud)).Value; //读取云数据库系统时间

                            //订单主表
                            OtMtordernMaster dE_TIP_MT_ORDERN_MASTER = new OtMtordernMaster();
                            //订单明细表
                            OtMtordernDetail dE_TIP_MT_ORDERN_DETAIL = new OtMtordernDetail();
                            OtMtordernStatusLog set_ot_mtordern_status_log = new OtMtordernStatusLog();

                            // Add() creates the single master row that all the following
                            // CurrentRow assignments fill in. Detail rows get their own Add() per
                            // line item in the loop below.
                            dE_TIP_MT_ORDERN_MASTER.Add();


                            #region 订单数据组装 

                            if (result)
                            {
                                string poi_name = Utils.ToString(data["wm_poi_name"]);
                                string poi_address = Utils.ToString(data["wm_poi_address"]);
                                string vm_poi_phone = Utils.ToString(data["vm_poi_phone"]);
                                string recipient_phone = Utils.ToString(data["recipient_phone"]);
                                string recipient_address = Utils.ToString(data["recipient_address"]);
                                string recipient_name = Utils.ToString(data["recipient_name"]);
                                string backup_recipient_phone = Utils.ToString(data["backup_recipient_phone"]);
                                string shipping_fee = Utils.ToString(data["shipping_fee"]);
                                string total = Utils.ToString(data["total"]);
                                string original_price = Utils.ToString(data["original_price"]);
                                string caution = Utils.ToString(data["caution"]);
                                string comment = Utils.ToString(data["comment"]);
                                string wish = Utils.ToString(data["wish"]);
                                string shipper_phone = Utils.ToString(data["shipper_phone"]);
                                string has_invoiced = Utils.ToString(data["has_invoiced"]);
                                string invoice_title = Utils.ToString(data["invoice_title"]);
                                string taxpayer_id = Utils.ToString(data["taxpayer_id"]);
                                string utime = Utils.ToString(data["utime"]);
                                string delivery_time = Utils.ToString(data["delivery_time"]);
                                string pay_type = Utils.ToString(data["pay_type"]);
                                string day_seq = Utils.ToString(data["day_seq"]);
                                string order_send_time = Utils.ToString(data["order_send_time"]);
                                string order_receive_time = Utils.ToString(data["order_receive_time"]);
                                string order_confirm_time = Utils.ToString(data["order_confirm_time"]);
                                string order_cancel_time = Utils.ToString(data["order_cancel_time"]);
                                string order_completed_time = Utils.ToString(data["order_completed_time"]);
                                string estimate_arrival_time = Utils.ToString(data["estimate_arrival_time"]);
                                string package_bag_money_yuan = Utils.ToString(data["package_bag_money_yuan"]);
                                string total_weight = Utils.ToString(data["total_weight"]);
                                string ctime = Utils.ToString(data["ctime"]);

                                // Both the wish and the comment text are appended to caution
                                // behind the same label. For example, caution "少辣" with wish
                                // "生日快乐" becomes "少辣用户卡片寄语:生日快乐".
                                if (!string.IsNullOrEmpty(wish))
                                    caution = caution + "用户卡片寄语:" + wish;

                                if (!string.IsNullOrEmpty(comment))
                                    caution = caution + "用户卡片寄语:" + comment;

                                // The fixed out-of-stock phrase is removed before truncation, so
                                // it never uses up part of the 500-byte limit applied on the next
                                // line.
                                caution = caution.Replace("【如遇缺货】：缺货时电话与我沟通", "");  //如遇缺货:1缺货时电话沟通
                                caution = Utils.CutStringByte(caution, 500);

                                // master_id comes from a sequence and links the master, every
                                // detail row, and the status log rows written at save time.
                                master_id = seq["S_OT_MTORDERN_MASTER"].NextValue;
                                string sheet_type = "10061105";  //销售单
                                string io_type = "1";            //出库
                                // The sheet type "10061105" (sale sheet) and the creator code are
                                // passed in to obtain the document number stored as SHEET_CODE.
                                string sheet_code = BusiUtils.GetSheetCode(sheet_type, "10000001");

                                string formatCtime = string.Empty;
                                // Each platform time field is converted only when it is present. A
                                // value that is not an integer, or that exceeds Int32 range, makes
                                // Convert.ToInt32 throw; the outer catch then reports it and
                                // nothing is saved.
                                if (!string.IsNullOrEmpty(ctime))
                                {
                                    formatCtime = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(ctime));
                                }
                                string formatUtime = string.Empty;
                                if (!string.IsNullOrEmpty(utime))
                                {
                                    formatUtime = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(utime));
                                }
                                string formatDelivery = string.Empty;
                                if (!string.IsNullOrEmpty(delivery_time))
                                {
                                    formatDelivery = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(delivery_time));
                                }
                                string formatOsendTime = string.Empty;
                                if (!string.IsNullOrEmpty(order_send_time))
                                {
                                    formatOsendTime = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(order_send_time));
                                }
                                string formatOreceiveTime = string.Empty;
                                if (!string.IsNullOrEmpty(order_receive_time))
                                {
                                    formatOreceiveTime = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(order_receive_time));
                                }
                                string formatOconfirmTime = string.Empty;
                                if (!string.IsNullOrEmpty(order_confirm_time))
                                {
                                    formatOconfirmTime = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(order_confirm_time));
                                }
                                string formatOcancelTime = string.Empty;
                                if (!string.IsNullOrEmpty(order_cancel_time))
                                {
                                    formatOcancelTime = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(order_cancel_time));
                                }
                                string formatOcompletedTime = string.Empty;
                                if (!string.IsNullOrEmpty(order_completed_time))
                                {
                                    formatOcompletedTime = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(order_completed_time));
                                }
                                string formatEatTime = string.Empty;
                                if (!string.IsNullOrEmpty(estimate_arrival_time))
                                {
                                    formatEatTime = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(estimate_arrival_time));
                                }

                                // Truncated by bytes rather than characters, so multi-byte text is
                                // cut according to its encoded length.
                                poi_address = Utils.CutStringByte(poi_address, 200);  //200

                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ORDER_ID] = order_id;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ORG_ID] = org_id;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ORG_CODE] = app_poi_code;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.VM_ORDER_ID_VIEW] = wm_order_id_view;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.APP_POI_CODE] = app_poi_code;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.VM_POI_NAME] = poi_name;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.VM_POI_ADDRESS] = poi_address;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.VM_POI_PHONE] = vm_poi_phone;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.RECIPIENT_PHONE] = recipient_phone;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.RECIPIENT_NAME] = recipient_name;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.RECIPIENT_ADDRESS] = recipient_address;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.BACKUP_RECIPIENT_PHONE] = backup_recipient_phone;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.SHIPPING_FEE] = shipping_fee;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.TOTAL] = total;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ORIGINAL_PRICE] = original_price;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.CAUTION] = caution;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.SHIPPER_PHONE] = shipper_phone;
                                // STATUS keeps the raw platform status, while OPER_STATUS below
                                // keeps the mapped ERP status. The existing-order branch reads
                                // both back.
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.STATUS] = kk;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.HAS_INVOICED] = has_invoiced;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.INVOICE_TITLE] = invoice_title;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.TAXPAYER_ID] = taxpayer_id;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.MASTER_ID] = master_id;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.SHEET_TYPE] = sheet_type;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.SHEET_CODE] = sheet_code;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.IO_TYPE] = io_type;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.OPER_STATUS] = oper_status;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.CREATE_BY] = "10000001";
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.CREATE_DATE] = current_date;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.UPDATE_BY] = "10000001";
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.UPDATE_DATE] = current_date;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.PAY_TYPE] = pay_type;
                                dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.DAY_SEQ] = day_seq;

                                //到店自取标志
                                if (recipient_address == "到店自取")
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.NUM3] = 2;
                                }
                                else
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.NUM3] = 1;
                                }
                                // Time columns whose source field was missing are left unassigned
                                // instead of being set to an empty string.
                                if (!string.IsNullOrEmpty(formatCtime))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.CTIME] = formatCtime;
                                }
                                if (!string.IsNullOrEmpty(formatUtime))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.UTIME] = formatUtime;
                                }
                                if (!string.IsNullOrEmpty(formatDelivery))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.DELIVERY_TIME] = formatDelivery;
                                }
                                if (!string.IsNullOrEmpty(formatOsendTime))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ORDER_SEND_TIME] = formatOsendTime;
                                }
                                if (!string.IsNullOrEmpty(formatOreceiveTime))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ORDER_RECEIVE_TIME] = formatOreceiveTime;
                                }
                                if (!string.IsNullOrEmpty(formatOconfirmTime))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ORDER_CONFIRM_TIME] = formatOconfirmTime;
                                }
                                if (!string.IsNullOrEmpty(formatOcancelTime))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ORDER_CANCEL_TIME] = formatOcancelTime;
                                }
                                if (!string.IsNullOrEmpty(formatOcompletedTime))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ORDER_COMPLETED_TIME] = formatOcompletedTime;
                                }
                                if (!string.IsNullOrEmpty(formatEatTime))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.ESTIMATE_ARRIVAL_TIME] = formatEatTime;
                                }
                                if (!string.IsNullOrEmpty(package_bag_money_yuan))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.PACKAGE_BAG_MONEY_YUAN] = package_bag_money_yuan;
                                }
                                if (!string.IsNullOrEmpty(total_weight))
                                {
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.TOTAL_WEIGHT] = total_weight;
                                }
                            }
                            #endregion

                            #region 订单成本数据组装

                            if (result)
                            {
                                // The cost breakdown is required. If it is absent or empty, the
                                // order fails with an error response and nothing is saved.
                                string poi_receive_detail_yuan = Utils.ToStringNew(data["poi_receive_detail_yuan"]);
                                if (string.IsNullOrEmpty(poi_receive_detail_yuan))
                                {
                                    results = "美团推送接口返回空[poi_receive_detail_yuan]";
                                    SaveMtOrderErrLog(method, results, order_id, guid);
                                    response = MtConstant.MtResponseResult(results);
                                    result = false;
                                }
                                else
                                {
                                    // The field holds JSON text inside the payload, so it is
                                    // parsed a second time. A value that is not a JSON object
                                    // makes the cast throw and lands in the outer catch.
                                    JObject poiReceiveJson = (JObject)JsonConvert.DeserializeObject(poi_receive_detail_yuan);

                                    string actOrderChargeByMt = Utils.ToStringNew(poiReceiveJson["actOrderChargeByMt"]);//美团承担活动
                                    if (!string.IsNullOrEmpty(actOrderChargeByMt))
                                    {
                                        // Each element must be an object with a "money" field. The
                                        // amounts are summed, so two activities of 3 and 2.5 give
                                        // an MT_CHARGE of 5.5. If the key is missing, the column
                                        // is left unset.
                                        JArray actList = JArray.Parse(actOrderChargeByMt);
                                        decimal mtChargeMoney = 0;
                                        foreach (JObject actItem in actList)
                                        {
                                            mtChargeMoney += Utils.ConvertToDecimal(Utils.ToString(actItem["money"]));//美团承担金额（元）
                                        }
                                        dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.MT_CHARGE] = mtChargeMoney;
                                    }

                                    string actOrderChargeByPoi = Utils.ToStringNew(poiReceiveJson["actOrderChargeByPoi"]);//商家活动
                                    if (!string.IsNullOrEmpty(actOrderChargeByPoi))
                                    {
                                        // The same summing is applied to the store-funded
                                        // activities. For example, entries of 1 and 4 give a
                                        // POI_CHARGE of 5.
                                        JArray actList = JArray.Parse(actOrderChargeByPoi);
                                        decimal poiChargeMoney = 0;
                                        foreach (JObject actItem in actList)
                                        {
                                            poiChargeMoney += Utils.ConvertToDecimal(Utils.ToString(actItem["money"]));//商家承担（元）
                                        }
                                        dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.POI_CHARGE] = poiChargeMoney;
                                    }

                                    // The share fee starts as the store-borne product share and
                                    // may be increased by the performance service fee below. For
                                    // example, 1.20 plus 3.50 stores a POI_SHARE_FEE of 4.70.
                                    decimal poiShareFee = 0;
                                    string foodShareFeeChargeByPoi = Utils.ToString(poiReceiveJson["foodShareFeeChargeByPoi"]);//商家承担商品分成
                                    decimal foodShareFeeChargeByPoiMoney = Utils.ConvertToDecimal(foodShareFeeChargeByPoi);
                                    poiShareFee = foodShareFeeChargeByPoiMoney;

                                    decimal logisticsFeeMoney = Utils.ConvertToDecimal(Utils.ToString(poiReceiveJson["logisticsFee"]));//配送总费用
                                    decimal poiReceiveMoney = Utils.ConvertToDecimal(Utils.ToString(poiReceiveJson["poiReceive"]));//门店实收


                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.LOGISTICS_FEE] = logisticsFeeMoney;
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.POI_RECEIVE] = poiReceiveMoney;

                                    // reconciliationExtras is also nested JSON text. It is parsed
                                    // only when present, and only its performanceServiceFee
                                    // property, when it exists, affects the stored share fee.
                                    var reconciliationExtrasDetail = Utils.ToStringNew(poiReceiveJson["reconciliationExtras"]);  //美团扣点
                                    if (!string.IsNullOrEmpty(reconciliationExtrasDetail))
                                    {
                                        JObject reconciliationExtras = (JObject)JsonConvert.DeserializeObject(reconciliationExtrasDetail);
                                        if (reconciliationExtras.Property("performanceServiceFee") != null)
                                        {
                                            var performanceServiceFee = Utils.ConvertToDecimal(Utils.ToString(reconciliationExtras["performanceServiceFee"]));
                                            poiShareFee = poiShareFee + performanceServiceFee;
                                        }
                                    }

                                    //分成费用
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.POI_SHARE_FEE] = poiShareFee;
                                }
                            }
                            #endregion

                            #region 订单明细数据组装

                            if (result)
                            {

                                // An empty or "[]" detail list skips line assembly entirely. The
                                // master is then saved with no detail rows, and SHEET_AMT and
                                // SHEET_QTY are left unset.
                                string detail = Utils.ToStringNew(data["detail"]);

                                if (!string.IsNullOrEmpty(detail) && !detail.Equals("[]"))
                                {
                                    JArray types = JArray.Parse(detail);
                                    decimal totalMoney = 0; //单据总金额
                                    decimal totalQty = 0; //单据总数量

                                    // i numbers the saved lines from 1 for the detail ORDER_ID
                                    // column. It advances only after a line is accepted, because
                                    // any rejection breaks out of the loop.
                                    int i = 0;
                                    foreach (JObject item in types)
                                    {
                                        // The product code for the ERP lookup comes from
                                        // app_spu_code, while the platform sku_id is kept
                                        // separately as SKU_ID.
                                        string sku_id = Utils.ToString(item["app_spu_code"]); //商品编码
                                        string food_name = Utils.ToString(item["food_name"]); //商品名称
                                        string flow_id = Utils.ToString(item["sku_id"]); //商品SKU_Id 该ID 是流水ID
                                        decimal quantity = Utils.ConvertToDecimal(Utils.ToString(item["quantity"])); //购买数量
                                        decimal price = Utils.ConvertToDecimal(Utils.ToString(item["price"])); // 价格
                                        decimal valide_price = Utils.ConvertToDecimal(Utils.ToString(item["actual_price"])); //实际价格
                                        string item_id = Utils.ToString(item["item_id"]); //商品id

                                        // A line with a blank product code aborts the whole order.
                                        // The break stops the loop, result becomes false, and the
                                        // save block is skipped, so no partial order is written.
                                        if (string.IsNullOrEmpty(sku_id.Trim()))
                                        {
                                            results = "订单[" + order_id + "]的商品【" + food_name + "】货号为空！";
                                            SaveMtOrderErrLog(method, results, order_id, guid);
                                            response = MtConstant.MtResponseResult(results);
                                            result = false;
                                            break;
                                        }

                                        // The product must exist in the ERP item table. Its first
                                        // matching row supplies ITEM_ID and SPEC.
                                        var itemInfo = dba.Query(MtSqlText.selectItemInfo, sku_id);
                                        if (itemInfo.Tables[0].Rows.Count > 0)
                                        {
                                            dE_TIP_MT_ORDERN_DETAIL.Add();

                                            string order_detail_id = seq["S_OT_MTORDERN_DETAIL"].NextValue;

                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.SKU_ID] = flow_id;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.ITEM_CODE] = sku_id;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.REAL_QTY] = quantity;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.SALE_QTY] = quantity;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.REAL_PRICE] = price;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.VALID_PRICE] = valide_price;
                                            // PAY_AMT uses the list price, not actual_price. For
                                            // example, quantity 2 at price 9.5 gives 19.
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.PAY_AMT] = price * quantity;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.IS_GIFT] = 0;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.FLOW_ID] = order_detail_id;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.MASTER_ID] = master_id;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.ORDER_ID] = (i + 1).ToString();
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.PLAT_PRODUCT_ID] = item_id.ToString();
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.CREATE_BY] = "10000001";
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.CREATE_DATE] = current_date;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.UPDATE_BY] = "10000001";
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.UPDATE_DATE] = current_date;
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.ITEM_ID] = Utils.ToString(itemInfo.Tables[0].Rows[0]["ITEM_ID"]);

                                            decimal specDetail = Utils.ConvertToDecimal(itemInfo.Tables[0].Rows[0]["SPEC"]);
                                            // A SPEC of zero is replaced by 1 so the large-unit
                                            // division below cannot divide by zero. The large-unit
                                            // values then equal the plain quantity and price.
                                            if (specDetail == 0M) specDetail = 1M;
                                            // The large-unit quantity and price are the line's
                                            // quantity and valid price divided by SPEC and rounded
                                            // to 2 places.
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.LARGE_REAL_QTY] = Math.Round(quantity / specDetail, 2).ToString();
                                            // For example, quantity 3 with SPEC 12 gives a large
                                            // quantity of 0.25, and a valid price of 24 with SPEC
                                            // 12 gives a large valid price of 2.
                                            dE_TIP_MT_ORDERN_DETAIL.CurrentRow[OtMtordernDetail.LARGE_VALID_PRICE] = Math.Round(valide_price / specDetail, 2).ToString();

                                            totalQty = totalQty + quantity;
                                            totalMoney = totalMoney + Utils.ConvertToDecimal((object)quantity) * price;
                                        }
                                        else
                                        {
                                            // A product code with no ERP item aborts the whole
                                            // order in the same way as a blank code.
                                            results = "订单[" + order_id + "]的商品【" + sku_id + "】不存在！";
                                            SaveMtOrderErrLog(method, results, order_id, guid);
                                            response = MtConstant.MtResponseResult(results);
                                            result = false;
                                            break;
                                        }
                                        i++;
                                    }

                                    // The totals are written even after a break, but the master is
                                    // not saved in that case, because result is false.
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.SHEET_AMT] = totalMoney;
                                    dE_TIP_MT_ORDERN_MASTER.CurrentRow[OtMtordernMaster.SHEET_QTY] = totalQty;

                                }
                            }

                            #endregion

                            if (result)
                            {
                                // Everything from here to Complete() is issued on the connection
                                // opened with Open(true). An exception before Complete() skips it
                                // and goes to the outer catch, which returns the error message
                                // instead of "ok".
                                dba.Open(true);

                                // The master entity set is saved before the detail set, and both
                                // before the status log that references master_id.
                                Entity masterItem = new Entity(dE_TIP_MT_ORDERN_MASTER.EntitySet);
                                masterItem.Save(dba);

                                Entity detailItem = new Entity(dE_TIP_MT_ORDERN_DETAIL.EntitySet);
                                detailItem.Save(dba);

                                // The first log row records the ERP operational status with the
                                // ERP log type. The platform status is logged separately further
                                // down.
                                dba.Execute(MtSqlText.insertOtMtOrderStatusLog, master_id, oper_status, oper_status, MtConstant.LOG_TYPE_ERP, ss);

                                //已完成状态：生成销售流水
                                if (oper_status == "30161004")
                                {
                                    // The sale flow is built from the in-memory rows just saved,
                                    // not re-read from the database, using the overload that also
                                    // takes the detail rows.
                                    DataRow masterRow = dE_TIP_MT_ORDERN_MASTER.EntitySet.Rows[0];
                                    DataRow[] detailRows = dE_TIP_MT_ORDERN_DETAIL.EntitySet.Select();
                                    BuildSaleFlow(dba, masterRow, detailRows, method);
                                }

                                dba.Execute(MtSqlText.insertOtMtOrderStatusLog, master_id, kk, kk, MtConstant.LOG_TYPE_PLAT_ORDER, ss);

                                //如果订单为新订单 或推送成功 生成拣货数据
                                //订单状态：1:下单成功,2:确认订单,3:原单取消,4:暂停,5:美团开启,6:门店开启,7:申请退单,8:全部关闭,9:订单撤销,10:订单失效,11:餐厅品控审核通过,12:餐厅品控审核不通过
                                if (kk == "1" || kk == "2" || kk == "4")
                                {
                                    string pick_id = seq["S_OT_MTORDERN_PICK"].NextValue;
                                    string confirm_status = "0";
                                    string pick_status = "0";
                                    if (kk == "4") confirm_status = "2";
                                    
                                    // The pick row is keyed by its own sequence id and the
                                    // platform order_id, not master_id. Both of its status logs
                                    // use pick_id as their key.
                                    dba.Execute(MtSqlText.insertOtMtOrderPickConfirm, pick_id, order_id, pick_status, confirm_status);
                                    dba.Execute(MtSqlText.insertOtMtOrderStatusLog, pick_id, confirm_status, confirm_status, MtConstant.LOG_TYPE_CONFIRM, ss);
                                    dba.Execute(MtSqlText.insertOtMtOrderStatusLog, pick_id, pick_status, pick_status, MtConstant.LOG_TYPE_PICK, ss);
                                }

                                dba.Complete();
                                //清除状态占用 redis varchar key MTD_org_id
                                if (oper_status == "30161001" || oper_status == "30161002")
                                {
                                    // The Redis reset runs after Complete(), so it happens only
                                    // once the order rows are written.
                                    string redis_key = "MTD_" + org_id;
                                    try
                                    {
                                        Redis.SetRedisValue(redis_key, "0");
                                    }
                                    catch (Exception ex)
                                    {
                                        // A Redis failure is only logged under the method name
                                        // "Redis". It does not change result or the "ok" response.
                                        SaveMtOrderErrLog("Redis", "SetRedisValue-" + redis_key + "-" + ex.Message, order_id, guid);
                                    }
                                }
                                response = MtConstant.MtResponseResult("ok");
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the try, including JSON, conversion and database errors, is
                // logged and returned as the response text instead of propagating to the caller.
                results = "订单[" + order_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, results, order_id, guid);
                response = MtConstant.MtResponseResult(results);
            }
            return response;
        }

    }
}
