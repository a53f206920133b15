/*
 * Persists after-sale refund orders reported for a forward order and keeps them in step with later
 * status pushes. SaveReverseRefundOrder builds one refund master row from the forward order row
 * and one or more detail rows per returned item, and it saves both through the shared IDataAccess.
 * The wider UpdateReverseRefundOrder overload patches the master row, rewrites matching detail
 * rows and then refreshes the sheet totals. The narrow overload touches only the master row. The
 * small Get* helpers turn status and role codes into readable labels.
 */
#region

using System;
using System.Data;
using System.Collections;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using TWays.Core;
using TWays.Data;

#endregion

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class ElmBusiManage
    {
        /// <summary>
        /// 保存一个反向退款单
        /// 此方法只适应于按单品退，不符合整单退
        /// </summary>
        /// <param name="ada">数据库连接</param>
        /// <param name="drOrder">正向订单对象</param>
        /// <param name="refundId">退单号</param>
        /// <param name="refund_status">退单状态 10 申请 20 拒绝 30 仲裁 40 关闭 50 成功 60 失败</param>
        /// <param name="return_goods_info">退货信息JSON：return_goods_type, expect_pick_up_start_time, expect_pick_up_end_time, pick_up_address, contact_name, contact_phone, privacy_contact_phone, send_off_time, logistics_order_id, self_return_type</param>
        private static void SaveReverseRefundOrder(IDataAccess ada, DataRow drOrder, string orderId, string refundId, string refundMasterId, string masterId, string photos, decimal refund_user_type, 
           string operator_role, string refund_status, string return_goods_status, string reason_code, string refund_reason_desc, string reason_content, 
           string is_refund_all, string is_return_goods, string scene, string apply_refund_user_amount, string refund_user_amount, 
           string apply_time, string last_node_timeout_time, string fast_refund_type, string sub_reverse_order_list, string return_goods_info, string log_desc, 
           out DataRow drRefund, out DataRow[] refundDetail, string cmd, string guid)
        {
            // Timestamps come from the database clock (SysDate over Db.Oracle), not the local
            // machine. The single value is reused for CREATE_TIME, CREATE_DATE, UPDATE_DATE and
            // every detail row, so all of them match exactly.
            SysDate crrentTime = new SysDate(Db.Oracle);
            string currentDateTime = crrentTime.Value;
            //退款且退货
            string sheetTypeId = "10061111";

            string ioType = "0";   //退货0入库 其它出库即销售

            // A fresh sheet code is drawn for the refund sheet type on every save, so calling this
            // twice for the same refundId produces two codes.
            string sheetCode = BusiUtils.GetSheetCode(sheetTypeId, "10000001");
            //根据客户取得机构和角色信息
          
            string orgId = Utils.ToString(drOrder[OtElmordernMaster.ORG_ID]);
            string orgCode = Utils.ToString(drOrder[OtElmordernMaster.ORG_CODE]);
            OtElmordernMaster refundOrderInfo = new OtElmordernMaster();
            refundOrderInfo.Add();
            // The new row is seeded from drOrder by CopyOtElmorderMaster. Every assignment after
            // this call runs later, so it wins over anything the copy set.
            CopyOtElmorderMaster(refundOrderInfo, drOrder);
            refundOrderInfo.CurrentRow[OtElmordernMaster.NUM1] = drOrder[OtElmordernMaster.NUM1];
            refundOrderInfo.CurrentRow[OtElmordernMaster.NUM2] = "1";    //标识为售后单
            refundOrderInfo.CurrentRow[OtElmordernMaster.MASTER_ID] = refundMasterId;
            // VOUCHER_ID and VOUCHER_CODE point back to the forward order's MASTER_ID and
            // SHEET_CODE. This is the link from the refund sheet to its source order.
            refundOrderInfo.CurrentRow[OtElmordernMaster.VOUCHER_ID] = drOrder[OtElmordernMaster.MASTER_ID];
            refundOrderInfo.CurrentRow[OtElmordernMaster.VOUCHER_CODE] = drOrder[OtElmordernMaster.SHEET_CODE];
            //订单号为退单号
            refundOrderInfo.CurrentRow[OtElmordernMaster.ORDER_ID] = refundId;
            // ORGI_ORDER_ID keeps the forward order id, since ORDER_ID on this row now holds
            // refundId.
            refundOrderInfo.CurrentRow[OtElmordernMaster.ORGI_ORDER_ID] = orderId;

            //退单 单据类型
            refundOrderInfo.CurrentRow[OtElmordernMaster.SHEET_TYPE] = sheetTypeId;

            refundOrderInfo.CurrentRow[OtElmordernMaster.SHEET_CODE] = sheetCode;
            refundOrderInfo.CurrentRow[OtElmordernMaster.MASTER_ID] = refundMasterId;
            refundOrderInfo.CurrentRow[OtElmordernMaster.CREATE_TIME] = currentDateTime;

            // The presence of return_goods_status chooses the refund type. Any non-empty value
            // means a goods return; an empty or null value means a partial refund without goods.
            if (!string.IsNullOrEmpty(return_goods_status))
                refundOrderInfo.CurrentRow[OtElmordernMaster.REFUND_TYPE] = ElmConstant.REFUND_TYPE_RETURNGOODS;
            else
                refundOrderInfo.CurrentRow[OtElmordernMaster.REFUND_TYPE] = ElmConstant.REFUND_TYPE_PARTREFUND;

            // refund_user_type is stored as given. The update overloads write the same column on
            // every call.
            refundOrderInfo.CurrentRow[OtElmordernMaster.REFUND_USER_TYPE] = refund_user_type;
           
            refundOrderInfo.CurrentRow[OtElmordernMaster.IO_TYPE] = ioType;

            // Each optional field below is written only when non-empty. An empty input leaves
            // whatever value the copied row carried.
            if (!string.IsNullOrEmpty(reason_code))
                refundOrderInfo.CurrentRow[OtElmordernMaster.REFUND_REASON_TYPE] = reason_code;
            if (!string.IsNullOrEmpty(photos))
                refundOrderInfo.CurrentRow[OtElmordernMaster.PHOTOS] = photos;
            if (!string.IsNullOrEmpty(reason_content))
                refundOrderInfo.CurrentRow[OtElmordernMaster.ADDITION_REASON] = reason_content;

            // REFUND_STATUS comes only from the goods-return status. PARTREFUND_STATUS on the next
            // line is always written from refund_status, even when that value is empty.
            if (!string.IsNullOrEmpty(return_goods_status))
                refundOrderInfo.CurrentRow[OtElmordernMaster.REFUND_STATUS] = return_goods_status;

            refundOrderInfo.CurrentRow[OtElmordernMaster.PARTREFUND_STATUS] = refund_status;
            // OPER_STATUS is derived from the operator role together with both statuses by
            // GetRefundReverseOperStatus.
            refundOrderInfo.CurrentRow[OtElmordernMaster.OPER_STATUS] = GetRefundReverseOperStatus(operator_role, refund_status, return_goods_status);

            if (!string.IsNullOrEmpty(is_return_goods))
                refundOrderInfo.CurrentRow[OtElmordernMaster.IS_RETURN_GOODS] = is_return_goods;
            if (!string.IsNullOrEmpty(is_refund_all))
                refundOrderInfo.CurrentRow[OtElmordernMaster.IS_REFUND_ALL] = is_refund_all;
            if (!string.IsNullOrEmpty(scene))
                refundOrderInfo.CurrentRow[OtElmordernMaster.CANCEL_TYPE] = scene;

            // Amounts arrive in cents. While the refund is not yet at status "50" the applied-for
            // amount is used; once it is "50" the final refunded amount replaces it.
            string refundAmout = apply_refund_user_amount;
            if (refund_status == "50")
            {
                refundAmout = refund_user_amount;
            }

            // Cents are converted to currency units here. For example, "1250" becomes 12.5. A
            // non-numeric amount depends on how Utils.ConvertToDecimal handles bad input.
            if (!string.IsNullOrEmpty(refundAmout))
                refundOrderInfo.CurrentRow[OtElmordernMaster.USER_FEE] = (Utils.ConvertToDecimal(refundAmout) / 100m).ToString();
            if (!string.IsNullOrEmpty(apply_time))
            {
                // The timestamp string must be numeric, because Convert.ToInt64 throws
                // FormatException otherwise. The column is set only when ElmHelper.GetDateTime
                // returns a non-empty string.
                string rapply_time = ElmHelper.GetDateTime(Convert.ToInt64(apply_time));
                if (!string.IsNullOrEmpty(rapply_time))
                    refundOrderInfo.CurrentRow[OtElmordernMaster.APPLY_TIME] = rapply_time;
            }
            // The last node's timeout time is stored as FINISHED_TIME.
            if (!string.IsNullOrEmpty(last_node_timeout_time))
            {
                string rfinished_time = ElmHelper.GetDateTime(Convert.ToInt64(last_node_timeout_time));
                if (!string.IsNullOrEmpty(rfinished_time))
                    refundOrderInfo.CurrentRow[OtElmordernMaster.FINISHED_TIME] = rfinished_time;
            }
            if (!string.IsNullOrEmpty(return_goods_info))
            {
                // The cast requires the JSON to be an object. A JSON array would throw
                // InvalidCastException here.
                JObject returnGoodsInfoJson = (JObject) JsonConvert.DeserializeObject(return_goods_info);
                //0 用户联系配送员 1 配送员联系用户
                string return_goods_type = Utils.ToString(returnGoodsInfoJson["return_goods_type"]); ; //退货类型
                // Both pick-up window bounds are numeric timestamps. Further down they are
                // converted the same way as apply_time.
                string expect_pick_up_start_time = Utils.ToString(returnGoodsInfoJson["expect_pick_up_start_time"]); ;  //预计取件开始时间
                string expect_pick_up_end_time = Utils.ToString(returnGoodsInfoJson["expect_pick_up_end_time"]);   //预计取件结束时间
                // The pick-up address later becomes USER_ADDRESS.
                string pick_up_address = Utils.ToString(returnGoodsInfoJson["pick_up_address"]);     //取件地址
                // The contact name later becomes USER_NAME.
                string contact_name = Utils.ToString(returnGoodsInfoJson["contact_name"]);      //联系人
                // The contact phone is later joined with the privacy number into USER_PHONE.
                string contact_phone = Utils.ToString(returnGoodsInfoJson["contact_phone"]);     //联系电话
                // The privacy number is the second half of USER_PHONE.
                string privacy_contact_phone = Utils.ToString(returnGoodsInfoJson["privacy_contact_phone"]);     //联系人虚拟号码
                // The seller ship time becomes CONFIRM_TIME.
                string send_off_time = Utils.ToString(returnGoodsInfoJson["send_off_time"]);   //卖家发货时间
                //logistics_order_id	String	卖家物流单号

                string logistics_order_id = Utils.ToString(returnGoodsInfoJson["logistics_order_id"]);
                //符合条件自配送退货方式，0=仅退款，不用退货；1.用户向配送员退货；2.配送向门店退货；3.取平台标准值；4. 取该门店标准值；5.退商家已自配的物流订单
                //普通退货，值为NULL。 退款且退货，不能传递 仅退款，不用退货类型标准值3.平台(1元及以下单量小以及账户余额不足的门店)
                string self_return_type = Utils.ToString(returnGoodsInfoJson["self_return_type"]);

              
                if (!string.IsNullOrEmpty(contact_name))
                    refundOrderInfo.CurrentRow[OtElmordernMaster.USER_NAME] = contact_name;
                // Both phones are kept in one column, joined by "|". The separator is written even
                // when one side is empty: contact "A" with no privacy number gives "A|", and the
                // reverse gives "|B".
                if (!string.IsNullOrEmpty(contact_phone) || !string.IsNullOrEmpty(privacy_contact_phone))
                    refundOrderInfo.CurrentRow[OtElmordernMaster.USER_PHONE] = contact_phone + "|" + privacy_contact_phone;
                if (!string.IsNullOrEmpty(pick_up_address))
                    refundOrderInfo.CurrentRow[OtElmordernMaster.USER_ADDRESS] = pick_up_address;
                // The pick-up window start maps to SEND_TIME and the end maps to LATEST_SEND_TIME,
                // reusing the delivery-time columns of the order row.
                if (!string.IsNullOrEmpty(expect_pick_up_start_time))
                {
                    string sendtime = ElmHelper.GetDateTime(Convert.ToInt64(expect_pick_up_start_time));
                    if (!string.IsNullOrEmpty(sendtime))
                        refundOrderInfo.CurrentRow[OtElmordernMaster.SEND_TIME] = sendtime;
                }
                if (!string.IsNullOrEmpty(expect_pick_up_end_time))
                {
                    string latest_sendtime = ElmHelper.GetDateTime(Convert.ToInt64(expect_pick_up_end_time));
                    if (!string.IsNullOrEmpty(latest_sendtime))
                        refundOrderInfo.CurrentRow[OtElmordernMaster.LATEST_SEND_TIME] = latest_sendtime;
                }
                // The seller ship time is converted from its numeric timestamp like the others and
                // stored as CONFIRM_TIME.
                if (!string.IsNullOrEmpty(send_off_time))
                {
                    string confirm_time = ElmHelper.GetDateTime(Convert.ToInt64(send_off_time));
                    if (!string.IsNullOrEmpty(confirm_time))
                        refundOrderInfo.CurrentRow[OtElmordernMaster.CONFIRM_TIME] = confirm_time;
                }
                // The logistics order id is stored in OTHER2 and self_return_type in NUM3. Both
                // are written only when present.
                if (!string.IsNullOrEmpty(logistics_order_id))
                    refundOrderInfo.CurrentRow[OtElmordernMaster.OTHER2] = logistics_order_id;

                if (!string.IsNullOrEmpty(self_return_type))
                    refundOrderInfo.CurrentRow[OtElmordernMaster.NUM3] = self_return_type;
            }

            refundOrderInfo.CurrentRow[OtElmordernMaster.IO_TYPE] = ioType;
            // Audit columns use the same fixed operator id that is passed to GetSheetCode.
            refundOrderInfo.CurrentRow[OtElmordernMaster.CREATE_BY] = "10000001";
            refundOrderInfo.CurrentRow[OtElmordernMaster.CREATE_DATE] = currentDateTime;
            refundOrderInfo.CurrentRow[OtElmordernMaster.UPDATE_BY] = "10000001";
            refundOrderInfo.CurrentRow[OtElmordernMaster.UPDATE_DATE] = currentDateTime;
            // ORG_CODE and ORG_ID are taken from the forward order, so the refund belongs to the
            // same organisation.
            refundOrderInfo.CurrentRow[OtElmordernMaster.ORG_CODE] = orgCode;
            refundOrderInfo.CurrentRow[OtElmordernMaster.ORG_ID] = orgId;

            // The detail table starts empty. Rows are added only for items that match a forward
            // detail and have a positive quantity, so it can be saved with no rows.
            var refundOrderDetailTable = new OtElmordernDetail();

            //根据已经保存的订单子订单
            DataSet ds = ada.Query(ElmSqlText.selectElmOrderDetail.ToUpper(), new string[] {masterId});
            if (!string.IsNullOrEmpty(sub_reverse_order_list))
            {
                // Each array element must be a JSON object. The foreach cast throws
                // InvalidCastException on any other token.
                JArray sub_reverse_order_array = JArray.Parse(sub_reverse_order_list);
                // detailSaleQty sums quantities and detailPayQty sums currency amounts. Both feed
                // the master row's SHEET_QTY and SHEET_AMT.
                decimal detailSaleQty = 0;
                decimal detailPayQty = 0;
                int subDetailSeq = 0;
                foreach (JObject subReverseDetail in sub_reverse_order_array)
                {
                    // upc is the key used to find the forward detail by ITEM_CODE.
                    string upc = Utils.ToString(subReverseDetail["upc"]);//商户商品编码
                    string custom_sku_id = Utils.ToString(subReverseDetail["custom_sku_id"]);//商家ID
                    // sub_biz_order_id is written into the new detail row through BindOrderDetail.
                    string sub_biz_order_id = Utils.ToString(subReverseDetail["sub_biz_order_id"]);//子订单ID
                    string platform_sku_id = Utils.ToString(subReverseDetail["platform_sku_id"]);//京东商品编码

                    string fund_calculate_type = Utils.ToString(subReverseDetail["fund_calculate_type"]);
                    // Quantities are parsed as decimals so that fractional values pass through.
                    decimal apply_quantity = Utils.ConvertToDecimal(Utils.ToString(subReverseDetail["apply_quantity"]));//申请退款数量
                    decimal refund_quantity = Utils.ConvertToDecimal(Utils.ToString(subReverseDetail["refund_quantity"]));//退款数量
                    // Both item amounts are in cents and are divided by 100 when used.
                    string subApply_refund_user_amount = Utils.ToString(subReverseDetail["apply_refund_user_amount"]);//申请退款金额，单位：分.申请退款金额
                    string subRefund_user_amount = Utils.ToString(subReverseDetail["refund_user_amount"]);//退款金额，单位：分.退款金额
                    // When the key is absent the indexer returns null, and Convert.ToBoolean(null)
                    // yields false.
                    bool free_gift = Convert.ToBoolean(subReverseDetail["free_gift"]);//是否是赠送品
                    // The item's own status is compared against "50" just below, the same code the
                    // master uses for success.
                    string subReund_status = Utils.ToString(subReverseDetail["refund_status"]);//子子退单状态:1：待审核 2：同意 3：拒绝

                    // By default the applied-for amount and quantity are used. Status "50"
                    // replaces them with the refunded ones.
                    string refund_user_amount_str = subApply_refund_user_amount;
                    decimal refund_quantity_str = Utils.ConvertToDecimal(apply_quantity);

                    if (subReund_status == "50")
                    {
                        refund_user_amount_str = subRefund_user_amount;
                        // The refunded quantity is rounded to a whole number by Convert.ToInt32
                        // before it is stored back in a decimal. For example, 2.0 stays 2.
                        refund_quantity_str = Convert.ToInt32(refund_quantity);
                    }

                    // Only the exact value "1" is routed to the error log below. Every other
                    // value, including an empty one, is processed as a quantity refund.
                    if (fund_calculate_type != "1") //exclude_fee	1 否	Int	资金计算方式，1表示按数量，2表示按比例，3表示按金额.
                    {
                        // The upc is trimmed and any single quote is doubled so it fits inside the
                        // DataTable.Select string literal. Only the first matching row is used.
                        DataRow[] details = ds.Tables[0].Select("ITEM_CODE = '" + upc.Trim().Replace("'", "''") + "' ");
                        if (details.Length > 0)
                        {



                            // A zero or negative quantity skips the item silently, with no row and
                            // no log, but the loop still advances subDetailSeq.
                            if (refund_quantity_str > 0)
                            {
                                //根据商品查询原订单的明细
                                DataRow detail = details[0];

                                // Trace of the price: when the amount string is empty, totalamt =
                                // VALID_PRICE × quantity. With amount "1500" and quantity 3,
                                // totalamt = 15 and itemprice = 5. If the amount converts to 0,
                                // itemprice keeps VALID_PRICE while totalamt is 0.
                                decimal itemprice = Utils.ConvertToDecimal(detail[OtElmordernDetail.VALID_PRICE]);
                                decimal totalamt = itemprice * refund_quantity_str;
                                if (!string.IsNullOrEmpty(refund_user_amount_str))
                                {
                                    totalamt = Utils.ConvertToDecimal(refund_user_amount_str) / 100m;
                                    if (totalamt > 0) itemprice = totalamt / refund_quantity_str;
                                }

                                // Add makes a new row current, and CopyOtElmorderDetail seeds it
                                // from the forward detail before the refund-specific values
                                // overwrite it.
                                refundOrderDetailTable.Add();
                                CopyOtElmorderDetail(refundOrderDetailTable, detail);
                                // flow_id is kept in a local because a barter child row, added
                                // below, points back to it through PARENT_FLOW_ID.
                                string flow_id = seq["S_OT_ELMORDERN_DETAIL"].NextValue;
                                refundOrderDetailTable.CurrentRow[OtElmordernDetail.FLOW_ID] = flow_id;    //主动生成的ID

                                // BindOrderDetail receives the refund master id, the shared
                                // timestamp, the item ids, the derived unit price and the position
                                // in the item list.
                                BindOrderDetail(refundOrderDetailTable, refundMasterId, currentDateTime, custom_sku_id, sub_biz_order_id, itemprice, subDetailSeq);
                                refundOrderDetailTable.CurrentRow[OtElmordernDetail.REAL_QTY] = refund_quantity_str;
                                refundOrderDetailTable.CurrentRow[OtElmordernDetail.SALE_QTY] = refund_quantity_str;

                                // PAY_AMT holds the item's total refund, not the unit price.
                                refundOrderDetailTable.CurrentRow[OtElmordernDetail.PAY_AMT] = totalamt;

                                //退单 赚差价商品体现两行
                                if (Utils.ConvertToDecimal(detail[OtElmordernDetail.IS_BARTERING]) == 1)
                                {
                                    // Barter items are stored as a parent row plus a child row
                                    // whose PARENT_FLOW_ID equals the parent's FLOW_ID. The child
                                    // is looked up among the forward details, and the first match
                                    // is used.
                                    DataRow[] details1 = ds.Tables[0].Select("PARENT_FLOW_ID = " + detail[OtElmordernDetail.FLOW_ID]?.ToString());
                                    // The parent row just added keeps the quantity as REAL_QTY.
                                    // SALE_QTY and PAY_AMT move to the child, so this row shows
                                    // zero for both.
                                    refundOrderDetailTable.CurrentRow[OtElmordernDetail.REAL_QTY] = refund_quantity_str;
                                    refundOrderDetailTable.CurrentRow[OtElmordernDetail.SALE_QTY] = 0;
                                    refundOrderDetailTable.CurrentRow[OtElmordernDetail.PAY_AMT] = 0;
                                    // After this Add the current row is the child, so every
                                    // assignment below applies to it and not to the parent.
                                    refundOrderDetailTable.Add();
                                    // The child row copies the forward child detail, but it is
                                    // linked to the new parent's flow_id rather than the forward
                                    // one.
                                    CopyOtElmorderDetail(refundOrderDetailTable, details1[0]);
                                    refundOrderDetailTable.CurrentRow[OtElmordernDetail.FLOW_ID] = seq["S_OT_ELMORDERN_DETAIL"].NextValue;    //主动生成的ID
                                    refundOrderDetailTable.CurrentRow[OtElmordernDetail.REAL_QTY] = 0;
                                    refundOrderDetailTable.CurrentRow[OtElmordernDetail.SALE_QTY] = refund_quantity_str;

                                    refundOrderDetailTable.CurrentRow[OtElmordernDetail.PAY_AMT] = totalamt;
                                    refundOrderDetailTable.CurrentRow[OtElmordernDetail.PARENT_FLOW_ID] = flow_id;

                                    // The child gets the position subDetailSeq + 1, while
                                    // subDetailSeq itself still advances by one per item at the
                                    // end of the loop.
                                    BindOrderDetail(refundOrderDetailTable, refundMasterId, currentDateTime, custom_sku_id, sub_biz_order_id, itemprice, subDetailSeq + 1);
                                }


                                // Each barter pair counts once in the totals: totalamt and the
                                // quantity are added a single time per item.
                                detailPayQty = detailPayQty + totalamt;
                                detailSaleQty = detailSaleQty + refund_quantity_str;
                            }
                        }
                        else
                        {
                            //京东退单商品不存在
                            string log_perfix0 = "订单[" + orderId + "]|退单[" + refundId + "]退单不存在商品【" + upc + "】！";
                            // An item with no matching ITEM_CODE is logged under orderId and
                            // skipped. The rest of the list is still processed.
                            SaveElmOrderErrLog(cmd, log_perfix0, orderId, guid);
                        }
                    }
                    else
                    {
                        //erp暂时不支持按金额退
                        string log_perfix = "订单[" + orderId + "]|退单[" + refundId + "]erp暂不支持按金额退！";
                        // Items with fund_calculate_type "1" produce only this log entry and no
                        // detail row.
                        SaveElmOrderErrLog(cmd, log_perfix, orderId, guid);
                    }

                    subDetailSeq++;
                    // The master totals are rewritten on every pass, so after the last item they
                    // hold the full sums. With no item list they are never set here.
                    refundOrderInfo.CurrentRow[OtElmordernMaster.SHEET_AMT] = detailPayQty;
                    refundOrderInfo.CurrentRow[OtElmordernMaster.SHEET_QTY] = detailSaleQty;
                }
            }
            //保存数据并返回结果
            var entitySet1 = new Entity(refundOrderInfo.EntitySet);
            // The master row is saved before the details, and both go through the same ada.
            entitySet1.Save(ada);
            var entitySet3 = new Entity(refundOrderDetailTable.EntitySet);
            entitySet3.Save(ada);
            // Only one row was ever added to the master table, so Rows[0] is the refund master.
            // refundDetail receives every detail row, including barter children.
            drRefund = refundOrderInfo.EntitySet.Rows[0];
            refundDetail = refundOrderDetailTable.EntitySet.Select();
        }

        /// <summary>
        /// 更新反向退款申请(按正向订单的单品退)
        /// </summary>
        /// <param name="ada">数据库连接</param>
        /// <param name="refundId">退款ID，原始退单ID</param>
        /// <param name="orderId">原始订单id</param>
        private static void UpdateReverseRefundOrder(IDataAccess ada,string refundId, string orderId, string refundMasterId, string masterId, string photos, decimal refund_user_type,
            string operator_role, string refund_status, string return_goods_status, string reason_code, string refund_reason_desc, string reason_content, string log_desc, string cmd, string guid)
        {
            // Only columns placed in this table end up in the SET list. NUM2 and REFUND_USER_TYPE
            // are always written; every other column is left unchanged when its input is empty.
            Hashtable ht = new Hashtable();
            ht.Add("NUM2", "1");
            ht.Add("REFUND_USER_TYPE", refund_user_type);

            //需要增加判断，字段为空不进行更新。
            // 更新准确状态 退单状态 10 申请 20 拒绝 30 仲裁 40 关闭 50 成功 60 失败
            if (!string.IsNullOrEmpty(refund_status))
                ht.Add("PARTREFUND_STATUS", refund_status);

            // 更新退货状态 退单状态 10 申请 20 拒绝 30 仲裁 40 关闭 50 成功 60 失败
            if (!string.IsNullOrEmpty(return_goods_status))
                ht.Add("REFUND_STATUS", return_goods_status);
            //根据退单原因改变退款的原因 
            if (!string.IsNullOrEmpty(reason_code))
                ht.Add("REFUND_REASON_TYPE", reason_code);
            //退单原因更新 退单原因描述
            if (!string.IsNullOrEmpty(reason_content))
                ht.Add("ADDITION_REASON", reason_content);
            // Photos replace the stored value only when a non-empty string is passed.
            if (!string.IsNullOrEmpty(photos))
                ht.Add("PHOTOS", photos);
            //拼接更新语句
            string sql_params = string.Empty;
            // The placeholders are numbered :1, :2 and so on in the same loop that fills the
            // values. Although Hashtable order is unspecified, each name therefore stays paired
            // with its value.
            string[] parameters = new string[ht.Count];
            int i = 1;
            foreach (var key in ht.Keys)
                    {
                // Each pass appends one "COLUMN = :n," fragment. For example, two entries give
                // "NUM2 = :1,REFUND_USER_TYPE = :2,".
                sql_params += string.Format("{0} = :{1},", key, i.ToString());
                // Values are passed as strings via ToString, so the decimal refund_user_type goes
                // through its default string form.
                parameters[i - 1] = ht[key].ToString();
                        i++;
                    }
            // The format call puts the assignment list and refundId into the shared update
            // template, and the collected values are passed as positional parameters.
            ada.Execute(string.Format(ElmSqlText.updateElmRefundOrderPartrefund, sql_params, refundId),
                parameters);
        }

        /// <summary>
        /// 更新反向退款申请
        /// </summary>
        /// <param name="ada">数据库连接</param>
        /// <param name="refundId">退款ID，原始退单ID</param>
        /// <param name="orderId">原始订单id</param>
        private static void UpdateReverseRefundOrder(IDataAccess ada, DataRow drOrder, string orderId, string refundId, string refundMasterId, string masterId, string photos, decimal refund_user_type,
             string operator_role, string refund_status, string return_goods_status, string reason_code, string refund_reason_desc, string reason_content, 
             string is_refund_all,string is_return_goods, string scene,string apply_refund_user_amount,string refund_user_amount,
             string apply_time,string last_node_timeout_time,string fast_refund_type, string sub_reverse_order_list,string return_goods_info,
             string log_desc,string cmd, string guid)
        {

            // The master patch follows the same rules as the narrow overload, and adds
            // IS_RETURN_GOODS, CANCEL_TYPE and USER_FEE.
            Hashtable ht = new Hashtable();
            ht.Add("NUM2", "1");
            ht.Add("REFUND_USER_TYPE", refund_user_type);

            //需要增加判断，字段为空不进行更新。
            // 更新准确状态 退单状态 10 申请 20 拒绝 30 仲裁 40 关闭 50 成功 60 失败
            if (!string.IsNullOrEmpty(refund_status))
                ht.Add("PARTREFUND_STATUS", refund_status);

            // 更新退货状态 退单状态 10 申请 20 拒绝 30 仲裁 40 关闭 50 成功 60 失败
            if (!string.IsNullOrEmpty(return_goods_status))
                ht.Add("REFUND_STATUS", return_goods_status);
            //根据退单原因改变退款的原因 
            if (!string.IsNullOrEmpty(reason_code))
                ht.Add("REFUND_REASON_TYPE", reason_code);
            //退单原因更新 退单原因描述
            if (!string.IsNullOrEmpty(reason_content))
                ht.Add("ADDITION_REASON", reason_content);
            // Empty photos, is_return_goods or scene keep the stored values.
            if (!string.IsNullOrEmpty(photos))
                ht.Add("PHOTOS", photos);
            // IS_RETURN_GOODS is updated only when the new value is non-empty.
            if (!string.IsNullOrEmpty(is_return_goods))
                ht.Add("IS_RETURN_GOODS", is_return_goods);
            // scene lands in CANCEL_TYPE, the same column SaveReverseRefundOrder fills from it.
            if (!string.IsNullOrEmpty(scene))
                ht.Add("CANCEL_TYPE", scene);
           
            // The amount is chosen as in SaveReverseRefundOrder: the applied amount, or the
            // refunded amount once refund_status is "50". For example, "1250" cents is stored as
            // 12.5.
            string userFee = apply_refund_user_amount;
            if (refund_status == "50")
            {
                userFee = refund_user_amount;
            }
            if (!string.IsNullOrEmpty(userFee))
                ht.Add("USER_FEE", Utils.ConvertToDecimal(userFee) / 100m);


            //拼接更新语句
            string sql_params = string.Empty;
            // The SET list is assembled exactly as in the narrow overload.
            string[] parameters = new string[ht.Count];
            int i = 1;
            // Each key is turned into a numbered placeholder, and its value is stored in the same
            // position of parameters.
            foreach (var key in ht.Keys)
            {
                sql_params += string.Format("{0} = :{1},", key, i.ToString());
                parameters[i - 1] = ht[key].ToString();
                i++;
            }
            // The master update runs before any detail work, so it still applies even if a later
            // item throws.
            ada.Execute(string.Format(ElmSqlText.updateElmRefundOrderPartrefund, sql_params, refundId),
                parameters);


            //JD上面不会返回按照商品SKU维度的退货数量回来
            //处理京东退单商品明细更新,请求里面返回的订单商品
            //先处理所有商品的状态
            decimal refundPayQty = 0, refundPayAmt = 0;
            //根据已经保存的订单子订单
            DataSet dsTemp = ada.Query(ElmSqlText.selectElmOrderDetail.ToUpper(), new string[] { refundMasterId });
            // With no item list only the master update takes effect, and the sheet totals below
            // stay untouched because refundPayAmt remains 0.
            if (!string.IsNullOrEmpty(sub_reverse_order_list))
            {
                // Each element must again be a JSON object for the foreach cast to succeed.
                JArray sub_reverse_order_array = JArray.Parse(sub_reverse_order_list);
                int subDetailSeq = 0;
                foreach (JObject subReverseDetail in sub_reverse_order_array)
                {
                    // upc and sub_biz_order_id together identify the stored row to update.
                    string upc = Utils.ToString(subReverseDetail["upc"]);//商户商品编码
                    string custom_sku_id = Utils.ToString(subReverseDetail["custom_sku_id"]);//商家ID
                    string sub_biz_order_id = Utils.ToString(subReverseDetail["sub_biz_order_id"]);//子订单ID
                    string platform_sku_id = Utils.ToString(subReverseDetail["platform_sku_id"]);//京东商品编码

                    // As in the save path, only the exact value "1" takes the log-only branch.
                    string fund_calculate_type = Utils.ToString(subReverseDetail["fund_calculate_type"]);
                    decimal apply_quantity = Utils.ConvertToDecimal(Utils.ToString(subReverseDetail["apply_quantity"]));//申请退款数量
                    decimal refund_quantity = Utils.ConvertToDecimal(Utils.ToString(subReverseDetail["refund_quantity"]));//退款数量
                    string subApply_refund_user_amount = Utils.ToString(subReverseDetail["apply_refund_user_amount"]);//申请退款金额，单位：分.申请退款金额
                    string subRefund_user_amount = Utils.ToString(subReverseDetail["refund_user_amount"]);//退款金额，单位：分.退款金额
                    bool free_gift = Convert.ToBoolean(subReverseDetail["free_gift"]);//是否是赠送品
                    string subReund_status = Utils.ToString(subReverseDetail["refund_status"]);//子子退单状态:1：待审核 2：同意 3：拒绝

                    // The amount and quantity are chosen as in the save path, except that the "50"
                    // check happens only inside the processed branch.
                    string refund_user_amount_str = subApply_refund_user_amount;
                    decimal refund_quantity_str = Utils.ConvertToDecimal(apply_quantity);

                    if (fund_calculate_type != "1")
                    {
                        if (subReund_status == "50")
                        {
                            refund_user_amount_str = subRefund_user_amount;
                            // Convert.ToInt32 rounds the refunded quantity to a whole number.
                            refund_quantity_str = Convert.ToInt32(refund_quantity);
                        }

                        //只要修改正向订单的可退数量
                        //大于0，排除已经为0的退款

                        DataRow[] forwordDetails = Array.FindAll(dsTemp.Tables[0].Select("ITEM_CODE = '" + upc.Trim().Replace("'", "''") + "' "),
                            r => Utils.ToString(r[OtElmordernDetail.SUB_BIZ_ORDER_ID]).Equals(sub_biz_order_id));
                        // The filter matched both the trimmed ITEM_CODE and the exact
                        // SUB_BIZ_ORDER_ID. When nothing matches, the item is logged and skipped.
                        if (forwordDetails.Length > 0)
                        {
                            // Items with no positive quantity cause no update and no log.
                            if (refund_quantity_str > 0)
                            {

                                //同一商品编码 
                                var forwardDetail = forwordDetails[0];
                                    // This check repeats the filter conditions against the first
                                    // match before its flow id is used.
                                    if (Utils.ToString(forwardDetail[OtElmordernDetail.SUB_BIZ_ORDER_ID]).Equals(sub_biz_order_id)
                                         && Utils.ToString(forwardDetail[OtElmordernDetail.ITEM_CODE]).Equals(upc))
                                    {
                                        // flow_id is the key for every detail update below.
                                        string flow_id = Utils.ToString(forwardDetail[OtElmordernDetail.FLOW_ID]);

                                        // Detail rows change only when an amount string is
                                        // present. Without one the item adds nothing to the totals
                                        // either.
                                        if (!string.IsNullOrEmpty(refund_user_amount_str))
                                        {
                                            decimal amtt = Utils.ConvertToDecimal(refund_user_amount_str) / 100m;
                                            // For a barter row, the first statement writes zero
                                            // amounts and the quantity against flow_id, and the
                                            // ByP statement writes the amount. This follows the
                                            // parent and child split used when the rows were
                                            // created.
                                            if (Utils.ConvertToDecimal(forwardDetail[OtElmordernDetail.IS_BARTERING]) == 1)
                                            {
                                                ada.Execute(ElmSqlText.updateOtElmOrderPartBySubOrderIdNew, new string[] { "0", refund_quantity_str.ToString(), "0",flow_id });
                                                ada.Execute(ElmSqlText.updateOtElmOrderPartBySubOrderIdByP, new string[] { amtt.ToString(), "0", refund_quantity_str.ToString(), flow_id });
                                            }
                                            else
                                            {
                                                // A plain row receives its amount and quantity in a
                                                // single statement.
                                                ada.Execute(ElmSqlText.updateOtElmOrderPartBySubOrderIdNew, new string[] { amtt.ToString(), refund_quantity_str.ToString(), refund_quantity_str.ToString(), flow_id });
                                            }
                                              
                                            
                                            // Only updated items feed the totals. For example, two
                                            // items of 12.5 and 3 give refundPayAmt = 15.5.
                                            refundPayAmt += amtt;
                                            refundPayQty += refund_quantity_str;
                                        }
                                        subDetailSeq++;
                                }
                            }

                        }
                        else
                        {
                            //京东退单商品不存在
                            string log_perfix0 = "订单[" + orderId + "]|退单[" + refundId + "]的子订单ID[" + sub_biz_order_id + "]与商品【" + upc + "】与原有数据不匹配,明细更新失败！";
                            // A mismatch is logged under refundId, whereas the other logs in this
                            // file use orderId.
                            SaveElmOrderErrLog(cmd, log_perfix0, refundId, guid);
                        }
                    }
                    else
                    {
                        //erp暂不支持按金额退！
                        string log_perfix0 = "订单[" + orderId + "]|退单[" + refundId + "]erp暂不支持按金额退！";
                        // This is the same log-only outcome as in the save path.
                        SaveElmOrderErrLog(cmd, log_perfix0, orderId, guid);
                    }
                }
            }

            // The sheet totals are refreshed only when some positive amount was applied. A pass
            // where every amount is zero or missing leaves them as they were.
            if (refundPayAmt > 0)
                ada.Execute(ElmSqlText.updateOtElmRefundSheetInfoByOrderId, new string[] { refundPayAmt.ToString(), refundPayQty.ToString(), refundId });
        }


        /// <summary>
        /// Only "100" and "200" have labels here. Any other value, null included, returns an empty
        /// string rather than "未知".
        /// </summary>
        private static string GetScene(string scene)
        {
            // The default stays empty unless one of the two codes matches.
            string sceneInfo = string.Empty;
            if (scene == "100")
                sceneInfo = "100 售中";
            else if (scene == "200")
                sceneInfo = "200 售后";
            // The returned label keeps the numeric code as its prefix.
            return sceneInfo;
        }

        /// <summary>
        /// Any role code outside the five listed, including null or empty, maps to "未知".
        /// </summary>
        private static string GetOperatorRole(string operator_role)
        {
            // Exactly one branch assigns the label, so the initial empty value is always replaced.
            string operatorInfo = string.Empty;

            if (operator_role == "10")
                operatorInfo = "10-用户";
            else if (operator_role == "20")
                operatorInfo = "20-商户";
            else if (operator_role == "30")
                operatorInfo = "30-客服";
            else if (operator_role == "25")
                operatorInfo = "25-API商家代客发起";
            else if (operator_role == "40")
                operatorInfo = "40-系统";
            else
                operatorInfo = "未知";

            // The returned label begins with the numeric code.
            return operatorInfo;
        }

        /// <summary>
        /// Covers "0" plus the steps 10 to 60 named in the status comments above. Anything else
        /// maps to "未知".
        /// </summary>
        private static string GetRefundStatus(string refund_status)
        {
            // Every branch, including the fallback, overwrites this value.
            string refundStatus = string.Empty;
            if (refund_status == "0")
                refundStatus = "0-初始化";
            else if (refund_status == "10")
                refundStatus = "10-申请";
            else if (refund_status == "20")
                refundStatus = "20-拒绝";
            else if (refund_status == "30")
                refundStatus = "30-仲裁";
            else if (refund_status == "40")
                refundStatus = "40-关闭";
            else if (refund_status == "50")
                refundStatus = "50-成功";
            else if (refund_status == "60")
                refundStatus = "60-失败";
            else
                refundStatus = "未知";

            // The label keeps its numeric prefix, so the original code can still be read from it.
            return refundStatus;
        }

        /// <summary>
        /// Uses a separate code range from GetRefundStatus: "0" and "1001" to "1008". Anything else
        /// maps to "未知".
        /// </summary>
        private static string GetReturnGoodsStatusNew(string return_goods_status)
        {
            // The initial empty value is always overwritten by a branch or by the fallback.
            string refundStatus = string.Empty;
            if (return_goods_status == "0")
                refundStatus = "0-无效状态";
            else if (return_goods_status == "1001")
                refundStatus = "1001-买家已申请退货，等待审批处理";
            else if (return_goods_status == "1002")
                refundStatus = "1002-商家拒绝退货申请";
            else if (return_goods_status == "1003")
                refundStatus = "1003-退货仲裁已发起，客服介入中";
            else if (return_goods_status == "1004")
                refundStatus = "1004-已同意退货，等待发货";
            else if (return_goods_status == "1005")
                refundStatus = "1005-已发货，等待卖家确认收货";
            else if (return_goods_status == "1006")
                refundStatus = "1006-已收到货，并同意退款";
            else if (return_goods_status == "1007")
                refundStatus = "1007-未收到货，不同意退款";
            else if (return_goods_status == "1008")
                refundStatus = "1008-退货关闭";
            else
                refundStatus = "未知";

            // Like the other helpers, it returns the code followed by its description.
            return refundStatus;
        }
    }
}
