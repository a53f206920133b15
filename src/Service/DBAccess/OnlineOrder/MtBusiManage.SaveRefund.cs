/*
 * Builds and saves a refund record for an online order. It creates a new master row copied from
 * the original order row, then writes the refund fields from the notification onto it. Detail rows
 * are copied from the original order's stored lines. With a JSON item list, the listed items that
 * match a stored line and have a positive count are copied. With no list and isPartRefund "0",
 * every stored line with a positive sale quantity is copied. Lines flagged IS_BARTERING get a
 * second, linked row copied from their child line. The master is saved, then the details, and the
 * saved rows are returned through the out parameters.
 */
using System;
using System.Data;
using System.Linq;
using TWays.Core;
using TWays.Data;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using Newtonsoft.Json.Linq;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 美团业务组件
    /// </summary>
    public partial class MtBusiManage
    {
        /// <summary>
        /// drOrder must hold the original order's master columns, and masterId selects that order's
        /// stored detail lines. method and guid are used only for the error log. An empty optional
        /// string leaves the matching master column as CopyOtMtorderMaster set it. With no detail
        /// list and isPartRefund other than "0", no detail rows are added and SHEET_AMT and
        /// SHEET_QTY are not set here.
        /// </summary>
        private static void SaveRefundOrder(IDataAccess ada, DataRow drOrder, string orderId, string refundId, string refundMasterId, string masterId, string refundOperStatusNew,
            string isPartRefund, string refundType, string notify_type, string res_type, string is_can_return_goods, string is_return_goods, 
            string return_goods_status, string refund_status, string ctime, string reason, string is_appeal, string op_user_type, string service_type, 
            string money, string pictures, string expressCompany, string expressNumber, string expressReason,
            string incmp_code,string incmp_modules, string detail, string log_desc, out DataRow drRefund, out DataRow[] refundDetail, string method, string guid)
        {
            SysDate sd = new SysDate(Db.Oracle);
            // This one timestamp is used for the master's create and update dates and is passed to
            // every BindOrderDetail call.
            string addDate = sd.Value;
            string sheetType = "10061112";
            string rdType = "0";
            // A fresh sheet code is generated for the refund sheet on each call.
            string sheetCode = BusiUtils.GetSheetCode(sheetType, "10000001");
            // The org fields are read from the original row before the copy and written back
            // explicitly further down.
            string orgId = Utils.ToString(drOrder[OtMtordernMaster.ORG_ID]);
            string orgCode = Utils.ToString(drOrder[OtMtordernMaster.ORG_CODE]);

            OtMtordernMaster master = new OtMtordernMaster();

            master.Add();

            // The copy must come first, because every assignment below overwrites a copied value.
            CopyOtMtorderMaster(master, drOrder);
            master.CurrentRow[OtMtordernMaster.NUM1] = drOrder[OtMtordernMaster.NUM1];
            master.CurrentRow[OtMtordernMaster.MASTER_ID] = refundMasterId;
            // VOUCHER_ID and VOUCHER_CODE point back to the original order's MASTER_ID and
            // SHEET_CODE. ORDER_ID becomes the refund id, and ORGI_ORDER_ID keeps the original
            // order id.
            master.CurrentRow[OtMtordernMaster.VOUCHER_ID] = drOrder[OtMtordernMaster.MASTER_ID];
            master.CurrentRow[OtMtordernMaster.VOUCHER_CODE] = drOrder[OtMtordernMaster.SHEET_CODE];
            master.CurrentRow[OtMtordernMaster.ORDER_ID] = refundId;
            master.CurrentRow[OtMtordernMaster.ORGI_ORDER_ID] = orderId;
            master.CurrentRow[OtMtordernMaster.SHEET_TYPE] = sheetType;
            master.CurrentRow[OtMtordernMaster.SHEET_CODE] = sheetCode;
            master.CurrentRow[OtMtordernMaster.MASTER_ID] = refundMasterId;

            // Optional fields are written only when non-empty, so the values copied from the
            // original order survive otherwise.
            if (!String.IsNullOrEmpty(isPartRefund))
                master.CurrentRow[OtMtordernMaster.IS_PART_REFUND] = isPartRefund;
            if (!String.IsNullOrEmpty(refundType))
                master.CurrentRow[OtMtordernMaster.REFUND_TYPE] = refundType;
            master.CurrentRow[OtMtordernMaster.OPER_STATUS] = refundOperStatusNew;
            master.CurrentRow[OtMtordernMaster.IO_TYPE] = rdType;
            master.CurrentRow[OtMtordernMaster.ORG_CODE] = orgCode;
            master.CurrentRow[OtMtordernMaster.ORG_ID] = orgId;
            master.CurrentRow[OtMtordernMaster.CREATE_BY] = "10000001";
            master.CurrentRow[OtMtordernMaster.CREATE_DATE] = addDate;
            master.CurrentRow[OtMtordernMaster.UPDATE_BY] = "10000001";
            master.CurrentRow[OtMtordernMaster.UPDATE_DATE] = addDate;

            if (!String.IsNullOrEmpty(ctime))
            {
                // ctime must parse as an int, or Convert.ToInt32 throws. The converted date is
                // stored only when MtHelper returns a non-empty string.
                string currdate = Soldafen.OnlineOrder.MtHelper.GetDateTime(Convert.ToInt32(ctime));
                if (!string.IsNullOrEmpty(currdate)) master.CurrentRow[OtMtordernMaster.CTIME] = currdate;
            }

            if (!String.IsNullOrEmpty(return_goods_status)) master.CurrentRow[OtMtordernMaster.RETURN_GOODS_STATUS] = return_goods_status;
            if (!String.IsNullOrEmpty(is_return_goods)) master.CurrentRow[OtMtordernMaster.IS_RETURN_GOODS] = is_return_goods;
            if (!String.IsNullOrEmpty(is_can_return_goods)) master.CurrentRow[OtMtordernMaster.IS_CAN_RETURN_GOODS] = is_can_return_goods;
            if (!String.IsNullOrEmpty(refund_status)) master.CurrentRow[OtMtordernMaster.REFUND_STATUS] = refund_status;
            if (!String.IsNullOrEmpty(notify_type)) master.CurrentRow[OtMtordernMaster.NOTIFY_TYPE] = notify_type;
            if (!String.IsNullOrEmpty(res_type)) master.CurrentRow[OtMtordernMaster.RES_TYPE] = res_type;
            if (!String.IsNullOrEmpty(reason)) master.CurrentRow[OtMtordernMaster.REASON] = reason;
            if (!String.IsNullOrEmpty(is_appeal)) master.CurrentRow[OtMtordernMaster.IS_APPEAL] = is_appeal;
            if (!String.IsNullOrEmpty(op_user_type)) master.CurrentRow[OtMtordernMaster.OP_USER_TYPE] = op_user_type;
            if (!String.IsNullOrEmpty(service_type)) master.CurrentRow[OtMtordernMaster.SERVICE_TYPE] = service_type;
            // Some inputs land in differently named columns: money goes to REFUND_FEE, pictures to
            // PHOTOS, and expressReason to REFUND_REMARKS.
            if (!String.IsNullOrEmpty(money)) master.CurrentRow[OtMtordernMaster.REFUND_FEE] = money;
            if (!String.IsNullOrEmpty(pictures)) master.CurrentRow[OtMtordernMaster.PHOTOS] = pictures;
            if (!String.IsNullOrEmpty(expressCompany)) master.CurrentRow[OtMtordernMaster.EXPRESSCOMPANY] = expressCompany;
            if (!String.IsNullOrEmpty(expressNumber)) master.CurrentRow[OtMtordernMaster.EXPRESSNUMBER] = expressNumber;
            if (!String.IsNullOrEmpty(expressReason)) master.CurrentRow[OtMtordernMaster.REFUND_REMARKS] = expressReason;
            if (!String.IsNullOrEmpty(incmp_code)) master.CurrentRow[OtMtordernMaster.INCMP_CODE] = incmp_code;
            if (!String.IsNullOrEmpty(incmp_modules)) master.CurrentRow[OtMtordernMaster.INCMP_MODULES] = incmp_modules;

            OtMtordernDetail detailNode = new OtMtordernDetail();

            #region 订单明细子集
            // Loads the original order's detail lines once. Both branches below search and copy
            // from table 0 of this result.
            DataSet ds = ada.Query(Soldafen.OnlineOrder.MtSqlText.selectMtOrderDetail.ToUpper(), new string[] { masterId });

            if (!string.IsNullOrEmpty(detail))
            {
                // Each array element must be a JSON object, because the foreach casts to JObject.
                JArray array = JArray.Parse(detail);
                decimal sale_qty, sheet_amt;
                // sale_qty and sheet_amt total the refund lines. map_id advances once per array
                // element, including unmatched and zero-count ones.
                sale_qty = sheet_amt = 0; int map_id = 0;
                foreach (JObject item in array)
                {
                    string app_spu_code = Utils.ToString(item["app_spu_code"]);
                    string sku_id = Utils.ToString(item["sku_id"]);
                    string plat_product_id = Utils.ToString(item["item_id"]);
                    string food_price = Utils.ToString(item["food_price"]);
                    decimal count = Utils.ConvertToDecimal(Utils.ToString(item["count"]));

                    // Matches on item code, sku and platform product id. Single quotes are doubled
                    // to suit DataTable filter syntax, and only the first match is used.
                    DataRow[] ary = ds.Tables[0].Select(OtMtordernDetail.ITEM_CODE + " = '" + (app_spu_code ?? "").Replace("'", "''") + "' AND " + OtMtordernDetail.SKU_ID + " = '" + (sku_id ?? "").Replace("'", "''") + "'  AND " + OtMtordernDetail.PLAT_PRODUCT_ID + " = '" + (plat_product_id ?? "").Replace("'", "''") + "'  ");

                    #region
                    // An item with no stored line is logged and skipped, leaving the totals
                    // unchanged.
                    if (ary.Length == 0)
                    {
                        string strfail = "订单[" + orderId + "]|退单[" + refundId + "]退单不存在商品【" + app_spu_code + "】！";
                        SaveMtOrderErrLog(method, strfail, orderId, guid);
                    }
                    else
                    {
                        // A count of zero or less adds no row and changes no total.
                        if (count > 0)
                        {
                            DataRow dr = ary[0];
                            decimal price = Utils.ConvertToDecimal(dr[OtMtordernDetail.VALID_PRICE]);
                            // The amount defaults to the stored valid price times count, e.g.
                            // 12.50 × 2 = 25.00. When food_price is given it is taken as the
                            // amount and the unit price is derived: food_price 30 with count 2
                            // gives price 15.
                            decimal sale_amt = price * count;
                            if (!string.IsNullOrEmpty(food_price))
                            {
                                sale_amt = Utils.ConvertToDecimal(food_price);
                                price = sale_amt / count;
                            }
                            detailNode.Add();
                            CopyOtMtorderDetail(detailNode, dr);

                            // The new FLOW_ID is kept in flow_id so that a bartering child row can
                            // point back to it.
                            string flow_id = seq["S_OT_MTORDERN_DETAIL"].NextValue;
                            detailNode.CurrentRow[OtMtordernDetail.FLOW_ID] = flow_id;
                            BindOrderDetail(detailNode, refundMasterId, addDate, sku_id, plat_product_id, price, map_id);

                            detailNode.CurrentRow[OtMtordernDetail.REAL_QTY] = count;
                            detailNode.CurrentRow[OtMtordernDetail.SALE_QTY] = count;
                            detailNode.CurrentRow[OtMtordernDetail.PAY_AMT] = sale_amt;
                            // For a bartering line, this parent row keeps REAL_QTY but gets zero
                            // sale quantity and zero pay. The stored child, found by
                            // PARENT_FLOW_ID equal to the stored parent's FLOW_ID, is copied into
                            // a second row that carries the sale quantity and amount and links to
                            // the new parent flow_id. drs[0] requires that child to exist.
                            if (Utils.ConvertToDecimal(dr[OtMtordernDetail.IS_BARTERING]) == 1)
                            {
                                DataRow[] drs = ds.Tables[0].Select("PARENT_FLOW_ID = " + dr[OtMtordernDetail.FLOW_ID]);
                                detailNode.CurrentRow[OtMtordernDetail.REAL_QTY] = count;
                                detailNode.CurrentRow[OtMtordernDetail.SALE_QTY] = 0;
                                detailNode.CurrentRow[OtMtordernDetail.PAY_AMT] = 0;
                                detailNode.Add();
                                CopyOtMtorderDetail(detailNode, drs[0]);
                                detailNode.CurrentRow[OtMtordernDetail.FLOW_ID] = seq["S_OT_MTORDERN_DETAIL"].NextValue;
                                detailNode.CurrentRow[OtMtordernDetail.REAL_QTY] = 0;
                                detailNode.CurrentRow[OtMtordernDetail.SALE_QTY] = count;
                                detailNode.CurrentRow[OtMtordernDetail.PAY_AMT] = sale_amt;
                                detailNode.CurrentRow[OtMtordernDetail.PARENT_FLOW_ID] = flow_id;
                                BindOrderDetail(detailNode, refundMasterId, addDate, sku_id, plat_product_id, price, map_id + 1);
                            }

                            // The totals grow once per item, so the extra child row does not
                            // double the count or amount.
                            sale_qty += count;
                            sheet_amt += sale_amt;
                        }
                    }

                    #endregion

                    map_id++;
                    // The master totals are rewritten after every element, so after the loop they
                    // hold the full sums.
                    master.CurrentRow[OtMtordernMaster.SHEET_AMT] = sheet_amt;
                    master.CurrentRow[OtMtordernMaster.SHEET_QTY] = sale_qty;
                }
            }
            else
            {
                // A full refund without an item list copies the stored lines as they are.
                if (isPartRefund == "0")
                {
                    decimal sale_qty, sheet_amt;//主表
                    sale_qty = sheet_amt = 0;
                    int map_id = 0;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        decimal qty = Utils.ConvertToDecimal(dr[OtMtordernDetail.SALE_QTY]);
                        decimal real_qty = Utils.ConvertToDecimal(dr[OtMtordernDetail.REAL_QTY]);
                        // Pricing here uses REAL_PRICE rather than VALID_PRICE: price 8.00 with
                        // qty 3 gives amt 24.00.
                        decimal price = Utils.ConvertToDecimal(dr[OtMtordernDetail.REAL_PRICE]);
                        string plat_product_id = Utils.ToString(dr[OtMtordernDetail.PLAT_PRODUCT_ID]);
                        string item_code = Utils.ToString(dr[OtMtordernDetail.ITEM_CODE]);
                        string sku_id = Utils.ToString(dr[OtMtordernDetail.SKU_ID]);
                        decimal madeins = Utils.ConvertToDecimal(dr[OtMtordernDetail.REAL_QTY]);
                        decimal amt = price * qty;//明细
                        if (qty > 0)
                        {
                            detailNode.Add();
                            CopyOtMtorderDetail(detailNode, dr);

                            string flow_id = seq["S_OT_MTORDERN_DETAIL"].NextValue;
                            detailNode.CurrentRow[OtMtordernDetail.FLOW_ID] = flow_id;
                            BindOrderDetail(detailNode, refundMasterId, addDate, sku_id, plat_product_id, price, map_id);

                            detailNode.CurrentRow[OtMtordernDetail.REAL_QTY] = real_qty;
                            detailNode.CurrentRow[OtMtordernDetail.SALE_QTY] = qty;
                            detailNode.CurrentRow[OtMtordernDetail.PAY_AMT] = amt;
                            // In this branch the bartering split uses the stored REAL_QTY
                            // (madeins) where the item branch uses count.
                            if (Utils.ConvertToDecimal(dr[OtMtordernDetail.IS_BARTERING]) == 1)
                            {
                                DataRow[] drs = ds.Tables[0].Select("PARENT_FLOW_ID = " + dr[OtMtordernDetail.FLOW_ID]);
                                detailNode.CurrentRow[OtMtordernDetail.REAL_QTY] = madeins;
                                detailNode.CurrentRow[OtMtordernDetail.SALE_QTY] = 0;
                                detailNode.CurrentRow[OtMtordernDetail.PAY_AMT] = 0;
                                detailNode.Add();
                                CopyOtMtorderDetail(detailNode, drs[0]);
                                detailNode.CurrentRow[OtMtordernDetail.FLOW_ID] = seq["S_OT_MTORDERN_DETAIL"].NextValue;
                                detailNode.CurrentRow[OtMtordernDetail.REAL_QTY] = 0;
                                detailNode.CurrentRow[OtMtordernDetail.SALE_QTY] = madeins;
                                detailNode.CurrentRow[OtMtordernDetail.PAY_AMT] = amt;
                                detailNode.CurrentRow[OtMtordernDetail.PARENT_FLOW_ID] = flow_id;
                                BindOrderDetail(detailNode, refundMasterId, addDate, sku_id, plat_product_id, price, map_id + 1);
                            }

                            sale_qty += qty;
                            sheet_amt += amt;
                            // Unlike the item branch, map_id advances only for lines that were
                            // copied.
                            map_id++;
                        }
                    }
                    // The totals are set once after the loop. If no line has a positive quantity,
                    // both are zero.
                    master.CurrentRow[OtMtordernMaster.SHEET_AMT] = sheet_amt;
                    master.CurrentRow[OtMtordernMaster.SHEET_QTY] = sale_qty;
                }
            }
            #endregion

            // The master is saved before its detail rows, both through ada.
            Entity entityMaster = new Entity(master.EntitySet);
            entityMaster.Save(ada);
            Entity entityMasterDetail = new Entity(detailNode.EntitySet);
            entityMasterDetail.Save(ada);

            // Rows[0] is the master row added above. refundDetail holds every detail row added,
            // and is empty when none were added.
            drRefund = master.EntitySet.Rows[0];
            refundDetail = detailNode.EntitySet.Select();

        }
    }
}
