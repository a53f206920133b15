/*
 * Helper steps for platform order processing: writing a partial refund's fields onto its refund
 * order row, moving an order's operating status with a log entry, copying master and detail
 * columns into new entities, filling a refund detail line, and starting the sale flow for a
 * document. UpdatePartRefundOrder builds its SET clause only from the inputs that are present, so
 * absent values leave existing columns untouched. UpdateOperStatus writes nothing when the status
 * is unchanged. BuildSaleFlow loads the document's detail lines and keeps only those with a
 * positive sale quantity before handing them to its overload.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using TWays.Core;
using TWays.Data;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using System.Web;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class ElmBusiManage
    {

        /// <summary>
        /// 更新部分退单
        /// </summary>
        private static void UpdatePartRefundOrder(IDataAccess ada, string refundMasterId, string refundOrderId, string photos, decimal refund_user_type,
            string fund_calculate_type, string return_goods_status, string status,
            string package_fee, string delivery_fee, string reason, string addition_reason,
            string reason_type, string refund_price, string is_refund_all, string is_return_goods, string return_goods_info,
            string products, string cmd, string guid)
        {
            // Collects column-name to value pairs; only columns added here end up in the UPDATE.
            // Hashtable.Add throws on a repeated key, and every key added below is distinct, so
            // each column appears at most once.
            Hashtable htTemp = new Hashtable();
            //退款方类型（10.用户余额支付 20.平台赔付 30.客服赔付 40.商家赔付）
            htTemp.Add("REFUND_USER_TYPE", refund_user_type);
            // Null or empty inputs are skipped rather than written as blanks, so the stored value
            // of that column is kept.
            if (!string.IsNullOrEmpty(status)) //部分退单状态
                htTemp.Add("PARTREFUND_STATUS", status);
            if (!string.IsNullOrEmpty(return_goods_status)) //退单状态
                htTemp.Add("REFUND_STATUS", return_goods_status);
            if (!string.IsNullOrEmpty(reason_type))  //退单原因类型 （1.门店缺货 2.商品下架 3.客户退货）
                htTemp.Add("REFUND_REASON_TYPE", reason_type);
            if (!string.IsNullOrEmpty(fund_calculate_type)) //金额计算方式（1.按百分比计算 2.固定金额）
                htTemp.Add("REFUND_WAY", fund_calculate_type);
            if (!string.IsNullOrEmpty(photos)) //用户图片
                htTemp.Add("PHOTOS", photos);
            if (!string.IsNullOrEmpty(package_fee))//餐盒费
                htTemp.Add("PACKAGE_FEE", package_fee);

            if (!string.IsNullOrEmpty(delivery_fee))//配送费
            {
                // delivery_fee must be a JSON object, or the cast fails. SHOP_DELIVERY_FEE
                // receives the sum of shop_rate and user_rate divided by 100. For example,
                // user_rate 300 and shop_rate 200 give (200 + 300) / 100 = "5".
                JObject jDeliver = (JObject)JsonConvert.DeserializeObject(delivery_fee);
                String userRate = (Utils.ConvertToDecimal(Utils.ToString(jDeliver["user_rate"])) / 100).ToString();
                String shopRate = (Utils.ConvertToDecimal(Utils.ToString(jDeliver["shop_rate"])) / 100).ToString();
                String totalRate = ((Utils.ConvertToDecimal(Utils.ToString(jDeliver["shop_rate"])) + Utils.ConvertToDecimal(Utils.ToString(jDeliver["user_rate"]))) / 100).ToString();
                htTemp.Add("SHOP_DELIVERY_FEE", totalRate);
            }

            if (!string.IsNullOrEmpty(reason))//商家退单原因
                htTemp.Add("CANCEL_REASON", reason);
            if (!string.IsNullOrEmpty(addition_reason))//退单原因补充
                htTemp.Add("ADDITION_REASON", addition_reason);
            if (!string.IsNullOrEmpty(is_return_goods))//需要退货（用户申请退单必须是需要退货）
                htTemp.Add("IS_RETURN_GOODS", is_return_goods);
            if (!string.IsNullOrEmpty(is_refund_all))//是否整单退（退的商品=订单内商品）
                htTemp.Add("IS_REFUND_ALL", is_refund_all);
            if (!string.IsNullOrEmpty(return_goods_info))
            {
                //退货信息
                JObject jReturnGoods = (JObject)JsonConvert.DeserializeObject(return_goods_info);
                // Every field is read from return_goods_info, and each one is added only if
                // non-empty, so a partly filled object updates only the columns it carries.
                string return_goods_type = Utils.ToString(jReturnGoods["return_goods_type"]);  //退单物流类型（1.到仓库 2.上门取件）
                string send_time = Utils.ToString(jReturnGoods["expect_pick_up_start_time"]);  //最早上门取件时间
                string latest_send_time = Utils.ToString(jReturnGoods["expect_pick_up_end_time"]);  //最晚上门取件时间
                string user_addr = Utils.ToString(jReturnGoods["pick_up_address"]);    //退单人地址
                string user_name = Utils.ToString(jReturnGoods["contact_name"]);     //退单人联系人 
                string user_phone = Utils.ToString(jReturnGoods["contact_phone"]);  //退单人联系电话
                string user_phone_secret = Utils.ToString(jReturnGoods["privacy_contact_phone"]);  //退单人联系电话加密字段
                if (!string.IsNullOrEmpty(user_name))//退单人姓名
                    htTemp.Add("USER_NAME", user_name);
                // The plain and privacy phone values are stored together as "plain|privacy"
                // whenever either one is present. For example, a plain value "A" with no privacy
                // value is stored as "A|".
                if (!string.IsNullOrEmpty(user_phone) || !string.IsNullOrEmpty(user_phone_secret))//退单人联系电话
                    htTemp.Add("USER_PHONE", user_phone + "|" + user_phone_secret);
                if (!string.IsNullOrEmpty(user_addr))//退单人地址
                    htTemp.Add("USER_ADDRESS", user_addr);

                if (!string.IsNullOrEmpty(send_time))
                {
                    // Convert.ToInt64 throws on non-numeric text, which aborts the whole update.
                    // SEND_TIME is set only when ElmHelper.GetDateTime returns a non-empty string.
                    string dateTime = ElmHelper.GetDateTime(Convert.ToInt64(send_time));
                    if (!string.IsNullOrEmpty(dateTime))
                        htTemp.Add("SEND_TIME", dateTime);  //最早上门取件时间
                }
                if (!string.IsNullOrEmpty(latest_send_time))
                {
                    string dateTime = ElmHelper.GetDateTime(Convert.ToInt64(latest_send_time));
                    if (!string.IsNullOrEmpty(dateTime))
                        htTemp.Add("LATEST_SEND_TIME", dateTime);  //最晚上门取件时间
                }
            }

            // Builds "COLUMN = :n," fragments and the matching value array in one pass. Hashtable
            // enumeration order is not defined, but placeholder :n and paramArray[n - 1] come from
            // the same entry, so they always match. For example, two entries give
            // "REFUND_USER_TYPE = :1,PHOTOS = :2," with values in slots 0 and 1.
            string updateString = string.Empty;
            String[] paramArray = new string[htTemp.Count];
            int n = 1;
            IDictionaryEnumerator etr = htTemp.GetEnumerator();
            while (etr.MoveNext())
            {
                // The two pickup-time columns hold text produced by GetDateTime, so they are
                // wrapped in to_date with the matching format to be stored as dates. All other
                // columns bind their value directly.
                if (etr.Key.ToString() == "LATEST_SEND_TIME" || etr.Key.ToString() == "SEND_TIME")
                    updateString += string.Format("{0} = to_date(:{1},'yyyy-mm-dd hh24:mi:ss'),", etr.Key, n.ToString());
                else
                    updateString += string.Format("{0} = :{1},", etr.Key, n.ToString());
                // Every value is bound as a string, including the decimal refund_user_type.
                paramArray[n - 1] = etr.Value.ToString();
                n = n + 1;
            }
            // The SET clause fills placeholder {0} of the SQL template and refundOrderId fills
            // {1}; refundOrderId is formatted into the text itself rather than bound.
            ada.Execute(string.Format(ElmSqlText.updateElmRefundOrderPartrefund, updateString, refundOrderId), paramArray);
        }

        /// <summary>
        /// 更新平台及ERP系统的运营状态
        /// </summary>
        private static void UpdateOperStatus(IDataAccess ada, string orderId, string masterId, string OperStatusOld, string OperStatusNew, string log_desc)
        {
            // Skipping equal statuses avoids an order update and a log row that would record no
            // change.
            if (OperStatusOld != OperStatusNew)
            {
                // The order status is updated first, then a log row records the old and new status
                // under the ERP log type with log_desc.
                ada.Execute(ElmSqlText.updateElmOrderOperStatus, OperStatusNew, orderId);
                ada.Execute(ElmSqlText.insertOtElmPlatStatusLog, masterId, OperStatusOld,
                    OperStatusNew, ElmConstant.LOG_TYPE_ERP, log_desc);
            }
        }

        /// <summary>
        /// 复制饿了么订单主表
        /// </summary>
        /// <param name="enOtElmorderMaster">Entity</param>
        /// <param name="dr">DataRow</param>
        private static void CopyOtElmorderMaster(OtElmordernMaster enOtElmorderMaster, DataRow dr)
        {
            // Copies organisation, order, sale, source, shop and customer columns from an existing
            // master row onto the new entity, using the same column names on both sides. dr must
            // contain every one of these columns.
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.ORG_ID] = dr[OtElmordernMaster.ORG_ID];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.ORG_CODE] = dr[OtElmordernMaster.ORG_CODE];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.ORDER_ID] = dr[OtElmordernMaster.ORDER_ID];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.SALE_ID] = dr[OtElmordernMaster.SALE_ID];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.SALE_CODE] = dr[OtElmordernMaster.SALE_CODE];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.COMMISSION] = dr[OtElmordernMaster.COMMISSION];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.ORDER_FROM] = dr[OtElmordernMaster.ORDER_FROM];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.BUSINESS_TYPE] = dr[OtElmordernMaster.BUSINESS_TYPE];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.BAIDU_SHOP_ID] = dr[OtElmordernMaster.BAIDU_SHOP_ID];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.ORDER_FROM] = dr[OtElmordernMaster.ORDER_FROM];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.USER_NAME] = dr[OtElmordernMaster.USER_NAME];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.USER_GENDER] = dr[OtElmordernMaster.USER_GENDER];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.USER_PHONE] = dr[OtElmordernMaster.USER_PHONE];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.USER_PROVINCE] = dr[OtElmordernMaster.USER_PROVINCE];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.USER_CITY] = dr[OtElmordernMaster.USER_CITY];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.USER_DISTRICT] = dr[OtElmordernMaster.USER_DISTRICT];
            enOtElmorderMaster.CurrentRow[OtElmordernMaster.USER_ADDRESS] = dr[OtElmordernMaster.USER_ADDRESS];
        }

        /// <summary>
        /// 复制饿了么订单详情
        /// </summary>
        /// <param name="OtElmorderDetail">Entity</param>
        /// <param name="dr">DataRow</param>
        private static void CopyOtElmorderDetail(OtElmordernDetail OtElmorderDetail, System.Data.DataRow dr)
        {
            // Carries the product, sub-order, item, gift, memo and bartering columns of an
            // existing detail row onto the new entity. Price, quantity and owner columns are left
            // for the caller to set.
            OtElmorderDetail.CurrentRow[OtElmordernDetail.BAIDU_PRODUCT_ID] = dr[OtElmordernDetail.BAIDU_PRODUCT_ID];
            OtElmorderDetail.CurrentRow[OtElmordernDetail.SUB_BIZ_ORDER_ID] = dr[OtElmordernDetail.SUB_BIZ_ORDER_ID];
            OtElmorderDetail.CurrentRow[OtElmordernDetail.ITEM_ID] = dr[OtElmordernDetail.ITEM_ID];
            OtElmorderDetail.CurrentRow[OtElmordernDetail.ITEM_CODE] = dr[OtElmordernDetail.ITEM_CODE];
            OtElmorderDetail.CurrentRow[OtElmordernDetail.ORDER_ID] = dr[OtElmordernDetail.ORDER_ID];
            OtElmorderDetail.CurrentRow[OtElmordernDetail.IS_GIFT] = dr[OtElmordernDetail.IS_GIFT];
            OtElmorderDetail.CurrentRow[OtElmordernDetail.MEMO] = dr[OtElmordernDetail.MEMO];
            OtElmorderDetail.CurrentRow[OtElmordernDetail.IS_BARTERING] = dr[OtElmordernDetail.IS_BARTERING];
        }

        /// <summary>
        /// 绑定售退详情
        /// </summary>
        /// <param name="enOtElmorderDetailEdit">entity</param>
        /// <param name="refundMasterId">refundMasterId</param>
        /// <param name="sysDate">sysDate</param>
        private static void BindOrderDetail(OtElmordernDetail enOtElmorderDetailEdit,
            string refundMasterId, string sysDate, String sku_id, String sub_biz_order_id, Decimal validPrice, Int32 j)
        {
            // Fills a refund detail line. ORDER_ID receives the caller's sequence number j, and
            // MASTER_ID links the line to the refund master.
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.BAIDU_PRODUCT_ID] = sku_id;
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.SUB_BIZ_ORDER_ID] = sub_biz_order_id;
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.ORDER_ID] = j.ToString();
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.MASTER_ID] = refundMasterId;
            // VALID_PRICE and REAL_PRICE both receive validPrice, so the refund line carries a
            // single price.
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.VALID_PRICE] = validPrice;
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.REAL_PRICE] = validPrice;
            // sysDate is used for the apply, create and update times, so all three match on the
            // new line.
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.APPLY_TIME] = sysDate;
            // Create and update users are set to the fixed code "10000001".
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.CREATE_BY] = "10000001";
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.CREATE_DATE] = sysDate;
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.UPDATE_BY] = "10000001";
            enOtElmorderDetailEdit.CurrentRow[OtElmordernDetail.UPDATE_DATE] = sysDate;
        }

        /// <summary>
        /// 销售流图
        /// </summary>
        /// <param name="drCurrent">当前单据</param>
        /// <param name="method">method</param>
        private static void BuildSaleFlow(IDataAccess ada, DataRow drCurrent, string method)
        {
            string sheet_type = Utils.ToString(drCurrent[OtElmordernMaster.SHEET_TYPE]);
            string masterId = Utils.ToString(drCurrent[OtElmordernMaster.MASTER_ID]);

            // Loads all detail lines of this master, passing masterId to the upper-cased detail
            // query.
            DataSet dsAllDetail = ada.Query(ElmSqlText.selectElmOrderDetail.ToUpper(), masterId);
            // The filter "SALE_QTY>0" drops lines with zero or negative quantity. If no line
            // qualifies, an empty array is passed to the overload.
            DataRow[] drr = dsAllDetail.Tables[0].Select("SALE_QTY" + ">" + 0);
            BuildSaleFlow(ada, drCurrent, drr, method);
        }
    }
}
