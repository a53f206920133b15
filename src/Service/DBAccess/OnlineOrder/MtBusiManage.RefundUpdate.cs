/*
 * Applies refund notifications to stored order data. UpdateRefundOrder writes the changed refund
 * header fields, then either adjusts refund lines from a detail JSON array or, for a whole refund
 * with no lines yet, copies the original order's lines. The two BuildSaleOrUpdateOrder variants
 * then settle amounts and either call BuildSaleFlow or lower sale quantities on the original
 * order's lines. The partial variant takes the refund detail JSON from its argument or fetches it
 * through GetOrderRefundDetail, and reads the settled amount with GetOrderSettleAmount. Most
 * failures are reported through the ref err and result strings and SaveMtOrderErrLog rather than
 * through return values.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using Soldafen.OnlineOrder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TWays;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using TWays.Core;
using TWays.Data;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class MtBusiManage
    {
        /// <summary>
        /// Updates one refund sheet. Only the non-empty optional arguments become SET columns in a
        /// single UPDATE keyed by refundId. When detail JSON is given, each listed item's matching
        /// refund line is updated and the sheet totals are rewritten. When detail is empty and the
        /// refund is whole, detail rows are built from masterId's lines, but only if refundMasterId
        /// has none yet. orderId, method and guid are not read here.
        /// </summary>
        private static void UpdateRefundOrder(IDataAccess ada, string orderId, string refundId, string refundMasterId, string masterId, string isPartRefund, string refundType, string money,
           string notify_type, string res_type, string refund_status, string is_can_return_goods, string is_return_goods, string return_goods_status,string ctime, string utime, string reason,
           string is_appeal, string op_user_type, string service_type, string pictures, string expressCompany, string expressNumber, string expressReason, string incmp_code, string incmp_modules,
           string detail, string method, string guid)
        {
            // Column name to new value; columns whose argument is null or empty are left out, so
            // their stored values stay as they are.
            Hashtable htMaster = new Hashtable();

            if (!string.IsNullOrEmpty(isPartRefund))
                htMaster.Add("IS_PART_REFUND", isPartRefund);
            if (!string.IsNullOrEmpty(refundType))
                htMaster.Add("REFUND_TYPE", refundType);
            // One refund amount string is written to three columns at once.
            if (!string.IsNullOrEmpty(money))
            {
                htMaster.Add("ORIGINAL_PRICE", money);
                htMaster.Add("TOTAL", money);
                htMaster.Add("REFUND_FEE", money);
            }
            if (!string.IsNullOrEmpty(notify_type))
                htMaster.Add("NOTIFY_TYPE", notify_type);
            if (!string.IsNullOrEmpty(res_type))
                htMaster.Add("RES_TYPE", res_type);
            if (!string.IsNullOrEmpty(refund_status))
                htMaster.Add("REFUND_STATUS", refund_status);
            if (!string.IsNullOrEmpty(return_goods_status))
                htMaster.Add("RETURN_GOODS_STATUS", return_goods_status);
            if (!string.IsNullOrEmpty(is_can_return_goods))
                htMaster.Add("IS_CAN_RETURN_GOODS", is_can_return_goods);
            if (!string.IsNullOrEmpty(is_return_goods))
                htMaster.Add("IS_RETURN_GOODS", is_return_goods);
            if (!string.IsNullOrEmpty(reason))
                htMaster.Add("REASON", reason);
            if (!string.IsNullOrEmpty(is_appeal))
                htMaster.Add("IS_APPEAL", is_appeal);
            if (!string.IsNullOrEmpty(op_user_type))
                htMaster.Add("OP_USER_TYPE", op_user_type);
            if (!string.IsNullOrEmpty(service_type))
                htMaster.Add("SERVICE_TYPE", service_type);
            if (!string.IsNullOrEmpty(pictures))
                htMaster.Add("PHOTOS", pictures);
            if (!string.IsNullOrEmpty(expressCompany))
                htMaster.Add("EXPRESSCOMPANY", expressCompany);
            if (!string.IsNullOrEmpty(expressNumber))
                htMaster.Add("EXPRESSNUMBER", expressNumber);
            if (!string.IsNullOrEmpty(expressReason))
                htMaster.Add("REFUND_REMARKS", expressReason);
            if (!string.IsNullOrEmpty(incmp_code))
                htMaster.Add("INCMP_CODE", incmp_code);
            if (!string.IsNullOrEmpty(incmp_modules))
                htMaster.Add("INCMP_MODULES", incmp_modules);
            // Convert.ToInt32 throws FormatException on non-numeric text, and that exception
            // leaves this method before any UPDATE runs.
            if (!string.IsNullOrEmpty(ctime))
            {
                // MtHelper.GetDateTime turns the integer into a date string; an empty result
                // leaves CTIME out of the update.
                string ctimeNew = MtHelper.GetDateTime(Convert.ToInt32(ctime));
                if(!string.IsNullOrEmpty(ctimeNew))
                   htMaster.Add("CTIME", ctimeNew);
            }
            if (!string.IsNullOrEmpty(utime))
            {
                string utimeNew = MtHelper.GetDateTime(Convert.ToInt32(utime));
                if (!string.IsNullOrEmpty(utimeNew))
                    htMaster.Add("UTIME", utimeNew);
            }
        
            // Builds the SET fragment and its positional values from the same enumeration pass.
            // The :n placeholders therefore always line up with valuesMaster even though Hashtable
            // order is unpredictable. Example: REASON and CTIME give "REASON = :1,CTIME =
            // to_date(:2,'yyyy-mm-dd hh24:mi:ss')," in whichever order the table yields them.
            string strMaster = string.Empty;
            string[] valuesMaster = new string[htMaster.Count];
            int no_m = 1;

            IDictionaryEnumerator myEnumeratorMaster = htMaster.GetEnumerator();
            while (myEnumeratorMaster.MoveNext())
            {
                // Time columns hold formatted strings, so they are wrapped in to_date to store a
                // date rather than text.
                if(myEnumeratorMaster.Key.ToString()== "CTIME" || myEnumeratorMaster.Key.ToString()== "UTIME")
                  strMaster += string.Format("{0} = to_date(:{1},'yyyy-mm-dd hh24:mi:ss'),", myEnumeratorMaster.Key, no_m.ToString());
                else
                  strMaster += string.Format("{0} = :{1},", myEnumeratorMaster.Key, no_m.ToString());
                valuesMaster[no_m - 1] = myEnumeratorMaster.Value.ToString();
                no_m = no_m + 1;
            }
            // refundId is formatted into the statement text, while the column values are bound as
            // parameters. If no optional argument was set, the statement still runs, with an empty
            // fragment and no values.
            ada.Execute(string.Format(MtSqlText.updateMtRefundOrderMaster, strMaster, refundId), valuesMaster);

            if (!string.IsNullOrEmpty(detail))
            {
                // Each array element is one refunded item, carrying its product code, SKU,
                // platform item id, count and an optional food_price.
                JArray jaDetail = JArray.Parse(detail);
                decimal refundQty = 0;
                decimal refundAmount = 0;
                // Lines already stored for this refund sheet; JSON items are matched against them
                // in memory rather than queried one by one.
                DataSet dsDetail = ada.Query(MtSqlText.selectMtOrderDetail.ToUpper(), refundMasterId);
                int flow_id = 0;
                foreach (JObject jo in jaDetail)
                {
                    string app_spu_code = Utils.ToString(jo["app_spu_code"]);
                    string sku_id = Utils.ToString(jo["sku_id"]);
                    string item_id = Utils.ToString(jo["item_id"]);
                    string food_price = Utils.ToString(jo["food_price"]);
                    decimal count = Utils.ConvertToDecimal(Utils.ToString(jo["count"]));
                    // All three keys must match, and only the first matching row is used. Items
                    // with no match, or with a count of zero or less, add nothing to the totals.
                    DataRow[] drR = dsDetail.Tables[0].Select(OtMtordernDetail.ITEM_CODE + " = '" + EscapeFilterLiteral(app_spu_code) + "' AND " + OtMtordernDetail.SKU_ID + " = '" + EscapeFilterLiteral(sku_id) + "'  AND " + OtMtordernDetail.PLAT_PRODUCT_ID + " = '" + EscapeFilterLiteral(item_id) + "'  ");
                    if (drR.Length > 0)
                    {
                        DataRow dr = drR[0];
                        if (count > 0)
                        {
                            string FLOW_ID = Utils.ToString(dr[OtMtordernDetail.FLOW_ID]);
                            decimal VALID_PRICE = Utils.ConvertToDecimal(dr[OtMtordernDetail.VALID_PRICE]);
                            // Example: VALID_PRICE 5 and count 2 give sub_amount 10.
                            decimal sub_amount = VALID_PRICE * count;
                            // A food_price in the JSON replaces the computed line amount. For
                            // example, "8" makes sub_amount 8 whatever the stored price is.
                            if (!string.IsNullOrEmpty(food_price))
                            {
                                sub_amount = Utils.ConvertToDecimal(food_price);
                                if (count > 0)
                                    VALID_PRICE = sub_amount/count;  
                            }
                            // Bartering lines get two updates: the first passes "0" where a normal
                            // line passes the amount, and the second carries the amount with "0"
                            // in its middle argument. Other lines pass amount, count, count in one
                            // statement.
                            if (Utils.ConvertToDecimal(dr[OtMtordernDetail.IS_BARTERING]) == 1)
                            {
                                ada.Execute(MtSqlText.updateOtMtOrderPartBySubOrderIdNew, "0", count.ToString(), "0", FLOW_ID);
                                ada.Execute(MtSqlText.updateOtMtOrderPartBySubOrderIdByP, sub_amount.ToString(), "0", count.ToString(), FLOW_ID);
                            }
                            else
                                ada.Execute(MtSqlText.updateOtMtOrderPartBySubOrderIdNew, sub_amount.ToString(), count.ToString(), count.ToString(), FLOW_ID);
                            refundQty = refundQty + count;
                            refundAmount = refundAmount + sub_amount;
                            flow_id++;
                        }
                    }
                }
                // Sheet totals are written only when the summed amount is positive, so a detail
                // array that matches nothing leaves them unchanged.
                if (refundAmount > 0)
                    ada.Execute(MtSqlText.updateOtMtRefundSheetInfoByOrderId, refundAmount.ToString(), refundQty.ToString(), refundId);
            }
            else
            {
                //创建退款明细
                DataSet dsR = ada.Query(MtSqlText.selectMtOrderDetail.ToUpper(), refundMasterId);
                // The date is read once, so every detail row built below carries the same sale
                // date.
                SysDate rq_time = new SysDate(Db.Local);
                string saleDate = rq_time.Value;
                // Runs only for a whole refund (isPartRefund "0") whose sheet has no detail rows
                // yet. A repeated notification therefore does not copy the lines a second time.
                if (isPartRefund == "0" && dsR.Tables[0].Rows.Count == 0)
                {
                    // Holds every new row in memory until the single save after the loop.
                    OtMtordernDetail otMtorderDetail = new OtMtordernDetail();
                    //查原单退款明细
                    DataSet ds = ada.Query(MtSqlText.selectMtOrderDetail.ToUpper(), masterId);
                    decimal totalQty = 0;
                    decimal totalAmount = 0;
                    int flow_id = 0;
                    //组装退款单明细
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        decimal sale_qty = Utils.ConvertToDecimal(row[OtMtordernDetail.SALE_QTY]);
                        decimal real_qty = Utils.ConvertToDecimal(row[OtMtordernDetail.REAL_QTY]);
                        decimal real_price = Utils.ConvertToDecimal(row[OtMtordernDetail.REAL_PRICE]);
                        string plat_product_id = Utils.ToString(row[OtMtordernDetail.PLAT_PRODUCT_ID]);
                        string item_code = Utils.ToString(row[OtMtordernDetail.ITEM_CODE]);
                        string sku_id = Utils.ToString(row[OtMtordernDetail.SKU_ID]);
                        decimal orgin_real_qty = Utils.ConvertToDecimal(row[OtMtordernDetail.REAL_QTY]);
                        // Example: real_price 4.5 and sale_qty 2 give pay_amt 9. Lines with
                        // sale_qty 0 or less are skipped entirely.
                        decimal pay_amt = real_price * sale_qty;
                        if (sale_qty > 0)
                        {
                            otMtorderDetail.Add();
                            CopyOtMtorderDetail(otMtorderDetail, row);
                            // Each copied row gets a fresh sequence value as FLOW_ID, so it does
                            // not reuse the original line's key.
                            string NEXTVAL_FLOW_ID = seq["S_OT_MTORDERN_DETAIL"].NextValue;
                            otMtorderDetail.CurrentRow[OtMtordernDetail.FLOW_ID] = NEXTVAL_FLOW_ID;
                            BindOrderDetail(otMtorderDetail, refundMasterId, saleDate, sku_id, plat_product_id, real_price, flow_id);
                            // Quantities and amount are set after BindOrderDetail, so these values
                            // are the ones that get saved.
                            otMtorderDetail.CurrentRow[OtMtordernDetail.REAL_QTY] = orgin_real_qty;
                            otMtorderDetail.CurrentRow[OtMtordernDetail.SALE_QTY] = sale_qty;
                            otMtorderDetail.CurrentRow[OtMtordernDetail.PAY_AMT] = pay_amt;
                            if (Utils.ConvertToDecimal(row[OtMtordernDetail.IS_BARTERING]) == 1)
                            {
                                // Bartering parents are split: the parent keeps real_qty with zero
                                // sale quantity and amount. The first child row whose
                                // PARENT_FLOW_ID equals the original FLOW_ID is copied, takes the
                                // sale quantity and pay_amt, and is linked to the parent's new
                                // FLOW_ID.
                                DataRow[] drs = ds.Tables[0].Select("PARENT_FLOW_ID = " + row[OtMtordernDetail.FLOW_ID]?.ToString());
                                otMtorderDetail.CurrentRow[OtMtordernDetail.REAL_QTY] = real_qty;
                                otMtorderDetail.CurrentRow[OtMtordernDetail.SALE_QTY] = 0;
                                otMtorderDetail.CurrentRow[OtMtordernDetail.PAY_AMT] = 0;
                                otMtorderDetail.Add();
                                CopyOtMtorderDetail(otMtorderDetail, drs[0]);
                                otMtorderDetail.CurrentRow[OtMtordernDetail.FLOW_ID] = seq["S_OT_MTORDERN_DETAIL"].NextValue;
                                otMtorderDetail.CurrentRow[OtMtordernDetail.REAL_QTY] = 0;
                                otMtorderDetail.CurrentRow[OtMtordernDetail.SALE_QTY] = real_qty;
                                otMtorderDetail.CurrentRow[OtMtordernDetail.PAY_AMT] = pay_amt;
                                otMtorderDetail.CurrentRow[OtMtordernDetail.PARENT_FLOW_ID] = NEXTVAL_FLOW_ID;
                                BindOrderDetail(otMtorderDetail, refundMasterId, saleDate, sku_id, plat_product_id, real_price, flow_id+1);
                            }
                            // Totals count the parent line only, so a bartering pair adds its
                            // pay_amt once.
                            totalQty += sale_qty;
                            totalAmount += pay_amt;
                            flow_id++;
                        }
                    }
                    // All built rows are written by one Entity save. Nothing from this branch
                    // reaches the database before this point.
                    Entity en = new Entity(otMtorderDetail.EntitySet);
                    en.Save(ada);
                    if (totalAmount > 0)
                        ada.Execute(MtSqlText.updateOtMtRefundSheetInfoByOrderId, totalAmount.ToString(), totalQty.ToString(), refundId);
                }
            }
        }

        /// <summary>
        /// Settles a refund whose amount comes from stored order values. Example: POI_RECEIVE 30
        /// and REFUND_FEE 10 store -30 as the refund's POI_RECEIVE and 20 as its REFUND_FEE, and
        /// write 30 (10 + 20) through the order-part refund fee update. With the status code tested
        /// below, a positive amount goes to BuildSaleFlow. Otherwise every refund line's matching
        /// order line gets sale quantity 0. appID is not read.
        /// </summary>
        private static void BuildSaleOrUpdateOrder(IDataAccess ada, DataRow drOrder, DataRow drRefund, DataRow[] refundDetail, string orderId, string refundId, string orderOperStatusOld, string appID,string method, string guid,ref string err, ref string result)
        {
            decimal amountNew = 0;
                decimal poi_receive = Utils.ConvertToDecimal(drOrder[OtMtordernMaster.POI_RECEIVE]);
                decimal refund_fee = Utils.ConvertToDecimal(drOrder[OtMtordernMaster.REFUND_FEE]);
                ada.Execute(MtSqlText.updateOtMtOrderMasterPoiReceive, (-poi_receive).ToString(), refundId);
                amountNew = poi_receive - refund_fee;
                // The in-memory refund row is updated as well, so BuildSaleFlow receives the new
                // fee and not the stored one.
                drRefund[OtMtordernMaster.REFUND_FEE] = amountNew;
                ada.Execute(MtSqlText.updateOtMtOrderMasterRefundFee, amountNew.ToString(), refundId);
                ada.Execute(MtSqlText.updateOtMtOrderPartRefundFee, (refund_fee + amountNew).ToString(), orderId);
                    
                if (orderOperStatusOld == "30161004")
                {
                    // A zero amount is logged and returned as the result instead of building a
                    // sale flow.
                    if (amountNew == 0)
                    {
                        //退单结算金额拉取不到
                        err = "订单[" + orderId + "]|退单[" + refundId + "]金额RefundFee为" + amountNew.ToString() + "！";
                        SaveMtOrderErrLog(method, err, refundId, guid);
                        result = MtConstant.MtResponseResult(err);
                    }
                    else
                    {
                        BuildSaleFlow(ada, drRefund, refundDetail, method);
                    }
                }
                else
                {
                    // Each refund line is handled on its own. A missing original line is logged,
                    // and err and result are overwritten, so after the loop they hold only the
                    // last failure.
                    foreach (DataRow p in refundDetail)
                    {
                        string itemID = Utils.ToString(p[OtMtordernDetail.ITEM_ID]);
                        string itemCode = Utils.ToString(p[OtMtordernDetail.ITEM_CODE]);

                        DataSet ds = ada.Query(MtSqlText.selectMtOrderDetailByOrderItem.ToUpper(), orderId, itemID);
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string curQtyID = Utils.ToString(ds.Tables[0].Rows[0][OtMtordernDetail.FLOW_ID]);
                            decimal NewQty = 0;
                            // Whole refund: the matched original line's sale quantity is set to
                            // zero rather than reduced.
                            ada.Execute(MtSqlText.updateOtMtOrderPartSaleQty, NewQty.ToString(), curQtyID);
                        }
                        else
                        {
                            //原单必须存在退款明细，存在商品对照而退款单商品拉取不到则疑似退款单商品拉取失败，需要手工处理退货商品
                            err = "订单[" + orderId + "]|退单[" + refundId + "]原单不存在商品【" + itemCode + "】！";
                            SaveMtOrderErrLog(method, err, refundId, guid);
                            result = MtConstant.MtResponseResult(err);
                        }
                    }
                }
        }

        /// <summary>
        /// Partial-refund counterpart of BuildSaleOrUpdateOrder. The refund amount comes from the
        /// settle_amount in the refund detail JSON rather than from stored order values, and
        /// original line quantities are reduced by each refund line's SALE_QTY instead of being
        /// zeroed.
        /// </summary>
        private static void BuildSaleOrUpdateOrderPart(IDataAccess ada, DataRow drOrder, DataRow drRefund, DataRow[] refundDetail, string orderId, string refundId,string detail, string orderOperStatusOld, string appID,string method, string guid,ref string err, ref string result)
        {
            bool getDetailInfo = false;
            decimal refundAmount = 0;
            decimal amountNew = 0;
            // With no detail passed in, it is fetched by orderId and refundId. If the fetch fails,
            // detail stays empty, GetOrderSettleAmount returns false, and the failure branch below
            // overwrites err and result.
            if (string.IsNullOrEmpty(detail))
            {
                if (!GetOrderRefundDetail(orderId, refundId, appID, guid,ref detail,ref err))
                {
                    result = MtConstant.MtResponseResult(err);
                    getDetailInfo = false;
                }
            }

            getDetailInfo = GetOrderSettleAmount(detail, out amountNew);
            
            if (getDetailInfo)
            {
                    // The settle amount is stored as the refund's POI_RECEIVE, and its negation
                    // becomes REFUND_FEE. Example: settle 12.5 with stored REFUND_FEE 10 gives a
                    // refund fee of -12.5 and an order-part value of -2.5.
                    ada.Execute(MtSqlText.updateOtMtOrderMasterPoiReceive, amountNew.ToString(), refundId);
                    decimal poi_receive = Utils.ConvertToDecimal(drOrder[OtMtordernMaster.POI_RECEIVE]);
                    decimal refund_fee = Utils.ConvertToDecimal(drOrder[OtMtordernMaster.REFUND_FEE]);
                    refundAmount = -amountNew;
                    drRefund[OtMtordernMaster.REFUND_FEE] = refundAmount;
                    ada.Execute(MtSqlText.updateOtMtOrderMasterRefundFee, refundAmount.ToString(), refundId);
                    ada.Execute(MtSqlText.updateOtMtOrderPartRefundFee, (refund_fee + refundAmount).ToString(), orderId);

                    if (orderOperStatusOld == "30161004")
                    {
                        if (refundAmount == 0)
                        {
                            //退单结算金额拉取不到
                            err = "订单[" + orderId + "]|退单[" + refundId + "]金额RefundFee为" + refundAmount.ToString() + "！";
                            SaveMtOrderErrLog(method, err, refundId, guid);
                            result = MtConstant.MtResponseResult(err);
                        }
                        else
                        {
                            BuildSaleFlow(ada, drRefund, refundDetail, method);
                        }
                    }
                    else
                    {
                        foreach (DataRow p in refundDetail)
                        {
                            string itemID = Utils.ToString(p[OtMtordernDetail.ITEM_ID]);
                            string itemCode = Utils.ToString(p[OtMtordernDetail.ITEM_CODE]);
                            decimal decreaseQty = Utils.ConvertToDecimal(p[OtMtordernDetail.SALE_QTY]);

                            DataSet ds = ada.Query(MtSqlText.selectMtOrderDetailByOrderItemNew.ToUpper(), orderId, itemID);
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                string curQtyID = Utils.ToString(ds.Tables[0].Rows[0][OtMtordernDetail.FLOW_ID]);
                                // REAL_QTY_NEW comes from the ...New query. Example: 3 minus a
                                // refunded 1 gives 2; minus 5 is clamped to 0, so quantities never
                                // go negative.
                                decimal RealQty = Utils.ConvertToDecimal(ds.Tables[0].Rows[0]["REAL_QTY_NEW"]);
                                decimal NewQty = RealQty - decreaseQty;
                                if (NewQty <= 0)
                                    NewQty = 0;
                                ada.Execute(MtSqlText.updateOtMtOrderPartSaleQty, NewQty.ToString(), curQtyID);
                            }
                            else
                            {
                                //原单必须存在退款明细，存在商品对照而退款单商品拉取不到则疑似退款单商品拉取失败，需要手工处理退货商品
                                err = "订单[" + orderId + "]|退单[" + refundId + "]原单不存在商品【" + itemCode + "】！";
                                SaveMtOrderErrLog(method, err, refundId, guid);
                                result = MtConstant.MtResponseResult(err);
                            }
                        }
                    }
            }
            else
            {
                // When the amount cannot be read, the error is logged and returned. For the tested
                // status code it is also thrown, so the caller's flow stops instead of continuing
                // without an amount.
                err = "订单[" + orderId + "]退单[" + refundId + "]获取结算金额失败！";
                SaveMtOrderErrLog(method, err, refundId, guid);
                result = MtConstant.MtResponseResult(err);
                if (orderOperStatusOld == "30161004")
                {
                    throw new Exception(err);
                }
            }
        }

        /// <summary>
        /// Returns true only when res_type is one of the four listed codes and the nested estimate
        /// holds a non-empty settle_amount. settleAmountNew is then that value; otherwise it stays
        /// 0. The nested estimate is itself a JSON string and is parsed a second time. Parse errors
        /// are not caught here and reach the caller.
        /// </summary>
        private static bool GetOrderSettleAmount(string refundDetail, out decimal settleAmountNew)
        {
            bool success = false;
            settleAmountNew = 0;
            string settleAmount = string.Empty;
            if (string.IsNullOrEmpty(refundDetail))
                return success;
            JObject orderReturnJoRefund = (JObject)JsonConvert.DeserializeObject(refundDetail);
            string res_type = Utils.ToString(orderReturnJoRefund["res_type"]);
            if (res_type.Equals("2") || res_type.Equals("4") || res_type.Equals("5") || res_type.Equals("6"))
            {
                //“res_type”:”2”- 商家无权处理，转用户处理；“res_type”:”4”-系统同意退款；“res_type”:”5”-系统驳回退款；“res_type”:”6”-退款超时；此时返回预计退款明细
                string refund_partial_estimate_charge = Utils.ToStringNew(orderReturnJoRefund["refund_partial_estimate_charge"]);
                if (!string.IsNullOrEmpty(refund_partial_estimate_charge))
                {
                    JObject jaPartialEstimate = (JObject)JsonConvert.DeserializeObject(refund_partial_estimate_charge);
                    string str_settle_amount = Utils.ToString(jaPartialEstimate["settle_amount"]);
                    if (!string.IsNullOrEmpty(str_settle_amount))
                    {
                        settleAmountNew = Utils.ConvertToDecimal(str_settle_amount);
                        return true;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Fetches the refund list for orderId with the app secret for appID, and copies into
        /// refundDetail the JSON of the element whose refund_id equals refundId. It returns false
        /// when the secret is missing, the response is empty, an error object or an empty data
        /// array comes back, or no element matches. Exceptions are caught, logged and turned into
        /// false.
        /// </summary>
        private static bool GetOrderRefundDetail(string orderId, string refundId, string appID, string guid, ref string refundDetail, ref string err)
        {
            bool success = false;
            // Used only as the method key and text in error log entries; the request itself is
            // made by MtHelper.GetOrderRefundDetail.
            string method = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/getOrderRefundDetail";
            try
            {
                string appSecret = GetAppSecret(appID);
                if (!string.IsNullOrEmpty(appSecret))
                {
                    // Each call gets a new upper-case GUID, separate from the guid used for
                    // logging.
                    string mtGetResponseGuid = Guid.NewGuid().ToString().ToUpper();
                    string detail = MtHelper.GetOrderRefundDetail(appID, appSecret, mtGetResponseGuid, orderId);
                    if (!string.IsNullOrEmpty(detail))
                    {
                        JObject orderReturnJo = (JObject)JsonConvert.DeserializeObject(detail);
                        string error = Utils.ToStringNew(orderReturnJo["error"]);
                        // An empty error field counts as success; otherwise the error value is
                        // parsed as an object for its code and msg.
                        if (string.IsNullOrEmpty(error))
                        {
                            string data = Utils.ToStringNew(orderReturnJo["data"]);
                            // An empty array is detected by its exact text "[]"; any other data is
                            // parsed as an array of refunds.
                            if (!data.Equals("[]"))
                            {
                                JArray jadata = JArray.Parse(data);
                                foreach (JObject joData in jadata)
                                {
                                    string refund_id = Utils.ToString(joData["refund_id"]);
                                    if (refund_id.Equals(refundId))
                                    {
                                        refundDetail = joData.ToString();
                                        success = true;
                                        return success;
                                    }
                                    else
                                    {
                                        // Each non-matching refund sets err and logs it. A later
                                        // match still returns true, but err keeps the last
                                        // mismatch message.
                                        err = "订单[" + orderId + "]调用美团接口" + method + "拉取的退单ID不包退单[" + refundId + "]";
                                        SaveMtOrderErrLog(method, err, orderId, guid);
                                    }
                                }
                            }
                            else
                            {
                                err = "订单[" + orderId + "]调用美团接口" + method + "data返回数据为空";
                                SaveMtOrderErrLog(method, err, orderId, guid);
                            }
                        }
                        else
                        {
                            JObject jaError = (JObject)JsonConvert.DeserializeObject(error);
                            string code = Utils.ToString(jaError["code"]);
                            string msg = Utils.ToString(jaError["msg"]);
                            err = "调用美团接口" + method + "返回错误:" + code + "|" + msg;
                            SaveMtOrderErrLog(method, err, orderId, guid);
                        }
                    }
                    else
                    {
                        err = "订单[" + orderId + "]调用美团接口" + method + method + "返回数据为空";
                        SaveMtOrderErrLog(method, err, orderId, guid);
                    }
                }
                else
                {
                    err = "订单[" + orderId + "]美团应用信息未设置";
                    SaveMtOrderErrLog(method, err, orderId, guid);
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = "订单[" + orderId + "]|退单[" + refundId + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, err, orderId, guid);
            }
            return success;
        }

        /// <summary>
        /// Does nothing when the status is unchanged, so no log row is written for a notification
        /// that does not move the status. Otherwise it writes the new status by orderId and then a
        /// log row keyed by masterId.
        /// </summary>
        private static void UpdateOperStatus(IDataAccess ada, string orderId, string masterId, string operStatusOld, string operStatusNew, string log_desc)
        {
            if (operStatusOld != operStatusNew)
            {
                //更新订单状态
                ada.Execute(MtSqlText.updateMtOrderOperStatus, operStatusNew, orderId);
                //写订单状态变更日志
                ada.Execute(MtSqlText.insertOtMtOrderStatusLog, masterId, operStatusOld, operStatusNew, MtConstant.LOG_TYPE_ERP, log_desc);
            }
        }

        /// <summary>
        /// Makes text usable inside a single-quoted DataTable.Select filter literal by doubling
        /// each quote; null becomes an empty literal. Example: a'b becomes a''b.
        /// </summary>
        private static string EscapeFilterLiteral(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }
    }
}
