/*
 * Turns a stored online order (a master row plus its detail rows) into point-of-sale sale or
 * return records, and maps the platform's order, refund and return status codes to internal
 * operation codes and readable text. BuildSaleFlow totals the detail rows and looks up the store's
 * first POS, its last-login user and two pay-way codes. It fills one sale-flow row per detail and
 * one or two pay-flow rows, saves both entities through the same data-access object and writes a
 * log entry. It then calls UpdateOrderSaleSheetCode to record the order-to-sheet relation and
 * stamp the sheet code back on the order. The other methods are stateless string mappers: the
 * refund mappers that take a fallback code return it unchanged when no case matches, while the
 * description helpers return an empty string for unknown codes.
 */
using System;
using System.Data;
using System.Transactions;

using TWays.Core;
using TWays.Data;

using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.Common;
using Soldafen.Service.DBAccess.OnlineOrder.DE;

using Newtonsoft.Json.Linq;


namespace Soldafen.Service.DBAccess.OnlineOrder
{
	public partial class MtBusiManage
	{

        #region 生成销售单
        /// <summary>
        /// 生成销售单或退货单
        /// </summary>
        private static void BuildSaleFlow(IDataAccess ada, DataRow drCurrent, DataRow[] dataRows, string method)
        {
            // Passed to SaveMtOrderLog as the source name of the log entry written at the end of
            // this method.
            var methodName = "BuildSaleFlow";

            //查询附属数据
            var saleId = Utils.ToString(drCurrent[OtMtordernMaster.SALE_ID]);
            var masterId = Utils.ToString(drCurrent[OtMtordernMaster.MASTER_ID]);
            var orgId = Utils.ToString(drCurrent[OtMtordernMaster.ORG_ID]); //门店
            var orderId = Utils.ToString(drCurrent[OtMtordernMaster.ORDER_ID]); //订单
            var sheetType = Utils.ToString(drCurrent[OtMtordernMaster.SHEET_TYPE]); //单据类型
            // totalAmt accumulates REAL_PRICE × SALE_QTY over the detail rows; tatalQty and
            // itemPrice are overwritten per row, so after the loops they hold only the last row's
            // values, not totals.
            var totalAmt = 0.0000M; //小票总金额
            var tatalQty = 0.0000M; //小票总数量
            var itemPrice = 0.0000M; //单品价格

            // The timestamp is read once and reused for every create, update and flow date below,
            // so all rows of one ticket carry the same time.
            var dbSysDate = new SysDate(Db.Oracle);
            var strNow = dbSysDate.Value;

            //单据类型
            var isSale = false;//是否销售
            // Only sheet type "10061105" counts as a sale; any other value, including an empty
            // one, takes the return branch.
            if (sheetType == "10061105") isSale = true;

            var saleWay = string.Empty;  //销售类型
            var memo = string.Empty; //备注

            decimal sumPayAmt = 0; //付款金额
            // Sale branch: the pay amount is POI_RECEIVE minus REFUND_FEE; for example, receive 50
            // and refund 5 give sumPayAmt 45, and details 2 × 30 give totalAmt 60.
            if (isSale)
            {
                saleWay = "10211001"; //销售
                memo = MtConstant.MSG_MT_BUILD_SALE_PAY_MEMO; //备注

                sumPayAmt = Utils.ConvertToDecimal(drCurrent[OtMtordernMaster.POI_RECEIVE])
                                            - Utils.ConvertToDecimal(drCurrent[OtMtordernMaster.REFUND_FEE]); //付款金额：商家入账-退货款

                foreach (var row in dataRows)
                {

                    tatalQty = Utils.ConvertToDecimal(row[OtMtordernDetail.SALE_QTY]);//销售数量
                    itemPrice = Utils.ConvertToDecimal(row[OtMtordernDetail.REAL_PRICE]); //单品价格

                    totalAmt += (itemPrice * tatalQty); //小票总金额
                }
            } //销售单
            else
            {
                saleWay = "10211002"; //退货
                memo = MtConstant.MSG_MT_BUILD_RETURN_PAY_MEMO; //备注
                // Return branch: the pay amount is the whole REFUND_FEE, while totalAmt is still
                // summed from the detail prices.
                sumPayAmt = Utils.ConvertToDecimal(drCurrent[OtMtordernMaster.REFUND_FEE]); //付款金额-退货总金额

                foreach (var row in dataRows)
                {
                    tatalQty = Utils.ConvertToDecimal(row[OtMtordernDetail.SALE_QTY]);//销售数量
                    itemPrice = Utils.ConvertToDecimal(row[OtMtordernDetail.REAL_PRICE]); //单品价格
                    totalAmt += (itemPrice * tatalQty); //小票总金额
                }

                // When the details sum to zero (no detail rows or zero prices), the ticket total
                // takes the refund fee, so dj later comes out zero and no discount pay row is
                // added.
                if (totalAmt == decimal.Zero)
                    totalAmt = sumPayAmt;
            } //退货单

            // This user id is stamped as creator, updater and flow operator on every row and also
            // feeds the sheet code.
            var saleBy = BusiUtils.GetOrgLastLoginUserId(ada, orgId);
            var posId = string.Empty;
            var storageId = string.Empty;
            var payWayCash = 0.0000M;
            var payWayDiscount = 0.0000M;

            // Only the first returned row is used; if the store has no POS row, posId and
            // storageId stay empty strings, are written to every row and still go into the sheet
            // code.
            var ds = ada.Query(MtSqlText.selectOrgFirstPos, new[] { orgId });
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                posId = Utils.ToString(ds.Tables[0].Rows[0]["POS_ID"]);
                storageId = Utils.ToString(ds.Tables[0].Rows[0]["STORAGE_ID"]);
            }
            //支付方式
            var ds2 = ada.Query(MtSqlText.selectPayWayByCode.ToUpper(), new[] { "1006", "9012" });//微信支付
            if(ds2!= null && ds2.Tables[0].Rows.Count>0)
            {
                payWayCash = Utils.ConvertToDecimal(ds2.Tables[0].Rows[0][BmBaseCode.CODE_ID]);
            }
            // Same lookup with a second code pair; the result is used only as the pay way of the
            // discount pay row.
            var ds3 = ada.Query(MtSqlText.selectPayWayByCode.ToUpper(), new[] { "1006", "9000" });//买满减
            if (ds3 != null && ds3.Tables[0].Rows.Count > 0)
            {
                payWayDiscount = Utils.ConvertToDecimal(ds3.Tables[0].Rows[0][BmBaseCode.CODE_ID]);
            }
            // The sheet code (and the encrypt code derived from it) is shared by every sale and
            // pay row written below, which is what ties them together as one ticket.
            var sheetCode = BusiUtils.GetPosSheetCode(posId, saleBy);
            var encryptCode = BusiUtils.GetPosEncryptCode(sheetCode);

            // Both costs stay zero and are written unchanged to every sale-flow row.
            var avgCost = 0.0000M; //平均成本价
            var dynaCost = 0.0000M; //动态进价成本

            //构建流水记录
            var udtPosSaleFlow = new LtPosSaleFlow();
            var udtPosPayFlow = new LtPosPayFlow();

            //构建消费金额
            var costTotalAmt = 0.0000M;

            //单品明细
            for (int ii = 0; ii < dataRows.Length; ii++)
            {
                // Each detail row becomes one sale-flow row, and ORDER_ID is its 1-based line
                // number (ii + 1).
                var rowOrderDetail = dataRows[ii];

                // Both branches read the same SALE_QTY column, so returns store the quantity
                // exactly as it appears in the detail row.
                if (isSale)
                    tatalQty = Utils.ConvertToDecimal(rowOrderDetail[OtMtordernDetail.SALE_QTY]);//销售数量
                else
                    tatalQty = Utils.ConvertToDecimal(rowOrderDetail[OtMtordernDetail.SALE_QTY]);//销售数量

                //销售流水
                udtPosSaleFlow.Add();
                // Every sale-flow row takes its own key from the named sequence, so a ticket with
                // 3 details consumes 3 values.
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.FLOW_ID] = seq["SEQ_LT_POS_SALE_FLOW"].NextValue;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.SHEET_CODE] = sheetCode;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.ENCRYPT_CODE] = encryptCode;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.ORDER_ID] = ii + 1;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.ITEM_ID] = rowOrderDetail[OtMtordernDetail.ITEM_ID]; //商品编码
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.AVG_COST] = avgCost; //平均成本
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.SPEC] = rowOrderDetail[OtMtordernDetail.SPEC]; //批次
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.TAX] = rowOrderDetail[OtMtordernDetail.SALES_TAX]; //税率
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.RETURN_RATE] = rowOrderDetail[OtMtordernDetail.RETURN_RATE]; // 退货率
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.POS_ID] = posId;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.STORAGE_ID] = storageId;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.ORGI_PRICE] = rowOrderDetail[OtMtordernDetail.REAL_PRICE]; //美团确认的原价
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.VALID_PRICE] = rowOrderDetail[OtMtordernDetail.VALID_PRICE]; //_有效价格(美团确认价格)
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.DYNA_COST] = dynaCost; //动态进价成本
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.REAL_QTY] = tatalQty;                   // 数量销售数量
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.IS_SEND] = 0; //未同步
                // SALE_ID is set only when the master row carries one; otherwise the column keeps
                // the row's default.
                if (!string.IsNullOrEmpty(saleId))
                    udtPosSaleFlow.CurrentRow[LtPosSaleFlow.SALE_ID] = saleId;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.CREATE_BY] = saleBy;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.UPDATE_BY] = saleBy;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.FLOW_BY] = saleBy;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.CREATE_DATE] = strNow;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.UPDATE_DATE] = strNow;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.FLOW_DATE] = strNow;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.SALE_WAY] = saleWay;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.NUM3] = MtConstant.CST_MT_ORDER_DEFAULT_VALID;
                udtPosSaleFlow.CurrentRow[LtPosSaleFlow.MEMO] = memo;
                // costTotalAmt uses VALID_PRICE, unlike totalAmt, which uses REAL_PRICE; it
                // becomes SALE_AMT on the pay rows, while totalAmt drives the discount amount.
                costTotalAmt += tatalQty * Utils.ConvertToDecimal(rowOrderDetail[OtMtordernDetail.VALID_PRICE]);
            } //流水明细

            //订单支付信息
            udtPosPayFlow.Add();
            udtPosPayFlow.CurrentRow[LtPosPayFlow.FLOW_ID] = seq["SEQ_LT_POS_PAY_FLOW"].NextValue;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.SHEET_CODE] = sheetCode;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.ENCRYPT_CODE] = encryptCode;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.ORDER_ID] = 1;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.POS_ID] = posId;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.STORAGE_ID] = storageId;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.PAY_WAY] = payWayCash; //支付方式
            udtPosPayFlow.CurrentRow[LtPosPayFlow.SALE_WAY] = saleWay; //销售方式
            udtPosPayFlow.CurrentRow[LtPosPayFlow.SALE_AMT] = costTotalAmt; //美团原售价=折后的有效价*数量
            udtPosPayFlow.CurrentRow[LtPosPayFlow.PAY_AMT] = sumPayAmt; //实付款
            udtPosPayFlow.CurrentRow[LtPosPayFlow.SHOW_PAY_AMT] = sumPayAmt; //应付款
            udtPosPayFlow.CurrentRow[LtPosPayFlow.PAY_CODE] = orderId; //第三方支付流水号
            udtPosPayFlow.CurrentRow[LtPosPayFlow.IS_POINT] = 0;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.SALE_POINT] = 0;
            if (!string.IsNullOrEmpty(saleId))
                udtPosPayFlow.CurrentRow[LtPosPayFlow.SALE_ID] = saleId;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.CREATE_BY] = saleBy;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.CREATE_DATE] = strNow;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.UPDATE_BY] = saleBy;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.UPDATE_DATE] = strNow;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.FLOW_BY] = saleBy;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.FLOW_DATE] = strNow;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.MEMO] = memo;
            udtPosPayFlow.CurrentRow[LtPosPayFlow.NUM3] = MtConstant.CST_MT_ORDER_DEFAULT_VALID;
            // dj is the part of the ticket total not covered by payment; in the example, 60 − 45 =
            // 15 adds a second pay row of 15. Any non-zero value, including a negative one, adds
            // that row.
            var dj = totalAmt - sumPayAmt;//非实付的钱 格式： 单据金额=付款金额+优惠金额
            if (dj != decimal.Zero) //加返点付款金额
            {

                udtPosPayFlow.Add(); //买满减
                udtPosPayFlow.CurrentRow[LtPosPayFlow.FLOW_ID] = seq["SEQ_LT_POS_PAY_FLOW"].NextValue;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.SHEET_CODE] = sheetCode;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.ENCRYPT_CODE] = encryptCode;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.ORDER_ID] = 2;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.POS_ID] = posId;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.STORAGE_ID] = storageId;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.PAY_WAY] = payWayDiscount; //支付方式
                udtPosPayFlow.CurrentRow[LtPosPayFlow.SALE_WAY] = saleWay; //销售方式
                udtPosPayFlow.CurrentRow[LtPosPayFlow.SALE_AMT] = costTotalAmt; //美团原售价
                udtPosPayFlow.CurrentRow[LtPosPayFlow.PAY_AMT] = dj; //实付款
                udtPosPayFlow.CurrentRow[LtPosPayFlow.SHOW_PAY_AMT] = dj; //应付款
                udtPosPayFlow.CurrentRow[LtPosPayFlow.PAY_CODE] = orderId; //第三方支付流水号
                udtPosPayFlow.CurrentRow[LtPosPayFlow.IS_POINT] = 0;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.SALE_POINT] = 0;
                if (!string.IsNullOrEmpty(saleId))
                    udtPosPayFlow.CurrentRow[LtPosPayFlow.SALE_ID] = saleId;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.CREATE_BY] = saleBy;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.CREATE_DATE] = strNow;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.UPDATE_BY] = saleBy;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.UPDATE_DATE] = strNow;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.FLOW_BY] = saleBy;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.FLOW_DATE] = strNow;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.MEMO] = memo;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.NUM3] = MtConstant.CST_MT_ORDER_DEFAULT_VALID;
                udtPosPayFlow.CurrentRow[LtPosPayFlow.NUM4] = "1";
            }

            //订单流水表（只落一张表）
            var dsSaleFlow = new Entity(udtPosSaleFlow.EntitySet);
            // The sale-flow entity is saved first and the pay-flow entity second, both through
            // ada, followed by the log and relation updates in that order.
            dsSaleFlow.Save(ada);
            //订单付款表
            var dsPayFlow = new Entity(udtPosPayFlow.EntitySet);
            dsPayFlow.Save(ada);
            //外卖订单美团日志表(订单表记录的可单据号及对应的金额)
            SaveMtOrderLog(methodName, method + "[" + orderId + "]生成" + (isSale ? "销售单" : "退货单") +
                " 单号:" + sheetCode + "|单据金额：" + totalAmt.ToString() + "|付款金额：" + sumPayAmt.ToString() + "|买满减：" + dj.ToString(),
                orderId);
            //更新关联的销售单据到外卖订单接口平台
            UpdateOrderSaleSheetCode(ada, orderId, sheetCode, sumPayAmt, dj, saleWay);
        }

        /// <summary>
        /// 更新关联的销售单据到外卖订单接口平台
        /// </summary>
        private static void  UpdateOrderSaleSheetCode(IDataAccess ada, string orderId, string strSheetCode,
                                                                                decimal payAmt, decimal discountAmt, string saleWay)
        {
            // The literal "0" is passed in the key position of the insert; how the stored key is
            // actually assigned depends on the insertOrderSaleRelate SQL.
            string id = "0";
            // The parameter order must match the SQL placeholders; the amounts are turned into
            // strings with decimal.ToString, which formats them by the current culture.
            ada.Execute(MtSqlText.insertOrderSaleRelate, new string[]{
                id, //主键
                orderId,  //美团的外卖平台订单编码
                strSheetCode, //关联的单据号
                payAmt.ToString(),//付款金额
                discountAmt.ToString(),//买满减
                saleWay, //是销售单还是退货单
                "美团线上订单生成"//描述
            });

            // After the relation row is inserted, the order itself is updated with the new sheet
            // code, keyed by the platform order id.
            ada.Execute(MtSqlText.updateMtOrderSaleSheetCode, new string[]
			{
				strSheetCode,//关联的单据号
				orderId//美团的外卖平台订单编码
			});
        }
        #endregion



		#region 处理订单动作转换码

		/// <summary>
		/// 处理订单动作转换码
		/// </summary>
		private static string OrderOperStatus(string statusNew)
		{
			// The checks are separate ifs on distinct values, so at most one matches; "1" and "2"
			// both map to the same code, and any other status (such as "3") returns an empty
			// string.
			var orderOperStatus = string.Empty;
			//全额退款不需要调用发货，直接使用改状态。

			if (statusNew == "1")
			{
				//用户下单了，客户配货
				orderOperStatus = "30161001"; //下单中
			}
			if (statusNew == "2")
			{
				//推送配货商品
				orderOperStatus = "30161001"; //下单中
			}
			if (statusNew == "4")
			{
				//商家已确认
				orderOperStatus = "30161002"; //商户确认
			}
			if (statusNew == "8")
			{
				//用户确认到店取货，直接发送取货完成
				orderOperStatus = "30161004"; //用户确认到店取货
			}
			if (statusNew == "9")
			{
				//订单取消作废
				orderOperStatus = "30161005"; //订单已取消
			}

			return orderOperStatus;
		}


        #endregion

        #region 处理订单退款动作转换码
		/// <summary>
		/// 处理订单退款动作转换码
		/// </summary>
		private static string RefundOrgiOperStatus(string isPartRefund, string notify_type, string res_type, string orderOperStatusNew)
		{
			// orderOperStatusNew acts as the fallback: when no flag, notify type and result
			// combination matches, the caller's value is returned unchanged. For example, "0",
			// "apply", "0" gives 30161007.
			if (isPartRefund == "0")
			{
				//全部退款
				if (notify_type == "apply" && res_type == "0")
				{
					//用户发起全部退款 等待商家同意或者驳回或者超时自动处理，退款此时被冻结
					orderOperStatusNew = "30161007"; //商户冻结
				}
				else if (notify_type == "reject" && (res_type == "1" || res_type == "3"))
				{
					//用户的退款被商家或者客服驳回 用户可在此步骤发起退款申诉，若用户未在规定时间内发起退款申诉，退款发起人默认为商家或客服
					orderOperStatusNew = "30161009"; //商家驳回
				}
				else if (notify_type == "agree" && (res_type == "2" || res_type == "4" || res_type == "5" || res_type == "6"))
				{
					//1）用户发起退款后，商家同意退款
					//2）用户退款被商家驳回，发起申述后，客服同意退款
					//3）商家超时未处理，系统默认同意退款
					//4）未验证码核销，追单发生后，系统默认同意退款
					orderOperStatusNew = "30161005"; //订单已取消
				}
			}
			else if (isPartRefund == "1")
			{
				//是部分退款
				if (notify_type == "part" && res_type == "0")
				{
					//用户发起部分退款 等待商家同意或者驳回或者超时自动处理，状态：发起退款，退款此时被冻结
					orderOperStatusNew = "30161008"; //商户部分冻结
				}
				else if (notify_type == "reject" && (res_type == "1" || res_type == "3"))
				{
					//用户的部分退款被商家或者客服驳回 用户可在此步骤发起退款申诉，若用户未在规定时间内发起退款申诉，退款发起人默认为商家或客服
					orderOperStatusNew = "30161009";//商家驳回
				}
				else if (notify_type == "agree" && (res_type == "2" || res_type == "4" || res_type == "5" || res_type == "6"))
				{
					//1）用户发起退款后，商家同意退款
					//2）用户退款被商家驳回，发起申述后，客服同意退款
					//3）商家超时未处理，系统默认同意退款
					//4）未验证码核销，追单发生后，系统默认同意退款
					orderOperStatusNew = "30161006"; //同意部分退款
				}
			}

			// Full and partial refunds share the reject code 30161009 but differ on agree: a full
			// refund maps to cancelled (30161005), a partial one to 30161006.
			return orderOperStatusNew;
		}
		/// <summary>
		/// 处理订单退款动作的转码(refund_status字段)
		/// </summary>
		private static string RefundOrgiOperStatus(string refund_status, string orderOperStatusNew)
		{
			// Only refund_status values 3, 4, 13 and 14 override the passed-in code; 4 and 14 both
			// map to the same reject code.
			if (refund_status == "3")
			{
				orderOperStatusNew = "30161005"; //订单已取消
			}
			else if (refund_status == "4")
			{
				orderOperStatusNew = "30161009";//商家驳回
			}
			else if (refund_status == "13")
			{
				orderOperStatusNew = "30161006"; //同意部分退款
			}
			else if (refund_status == "14")
			{
				orderOperStatusNew = "30161009";//商家驳回
			}

			return orderOperStatusNew;
		}
		/// <summary>
		/// 处理订单的退款转换码（退款进程以订单为准）
		/// </summary>
		private static string RefundOperStatusByRefundStatus(string refund_status)
		{
			//{"3-全部退款退款成功"},{"4-全部退款失败"
			var orderRefundOperStatus = string.Empty;//订单的退款操作记录(退款进程以订单为准)
			// Success statuses 3 and 13 map to the agree code, failure statuses 4 and 14 to the
			// reject code, and anything else to an empty string.
			if (refund_status == "3" || refund_status == "13")
			{
				orderRefundOperStatus = "30171004"; //订单的退款操作记录(退款进程以订单为准)：订单操作声明退款：同意
			}
			else if (refund_status == "4" || refund_status == "14")
			{
				orderRefundOperStatus = "30171006"; //订单的退款操作记录(退款进程以订单为准)：订单操作声明退款：驳回
			}

			return orderRefundOperStatus;
		}
		/// <summary>
		/// 处理复核时退款的转换码
		/// </summary>
		private static string GetShopRefundStatus(string refundOperStatusNew,
                                                           string notify_type, string res_type, string res_type_old, string notify_type_old)
		{
			//{ "agree", "part", "2-商家同意退款" }, { "part", "agree", "2-商家同意退款" }

			if ((notify_type_old == "part" && res_type_old == "2" && notify_type == "agree" && res_type == "2")
				|| (notify_type == "part" && res_type == "2" && notify_type_old == "agree" && res_type_old == "2"))
				refundOperStatusNew = "30171004";

			// Only an old/new pair of "part"/"2" with "agree"/"2", in either order, overrides the
			// input with 30171004; every other combination returns refundOperStatusNew unchanged.
			return refundOperStatusNew;
		}
        #endregion



        /// <summary>
		/// 处理退款动作号（退货处理步骤）
		/// 对应DOC:退款退货流程字段
		/// </summary>
		private static string RefundOperStatus(string is_return_goods, string return_goods_status
            , string notify_type, string res_type, string is_appeal)
        {
            // Three tiers are checked in order: return-goods status first, then notify type with
            // result, then result alone; anything still unresolved defaults to 30171001.
            var refundOperStatus = string.Empty;

            // This tier applies only when is_return_goods is "1" and a return status is present;
            // an unlisted status leaves the code empty, so it ends up as the default.
            if (is_return_goods == "1"
                && !string.IsNullOrEmpty(return_goods_status))
            {
                //以退货类型为主,以退货状态为判断进程量表
                if (return_goods_status == "1") //已申请
                {
                    refundOperStatus = "30171001";
                }
                else if (return_goods_status == "10" || return_goods_status == "17" || return_goods_status == "20") //初审已同意或初审申诉已同意或终审已发起
                {
                    refundOperStatus = "30171002";
                }
                else if (return_goods_status == "11" || return_goods_status == "18") //初审已驳回或初审申诉已驳回
                {
                    refundOperStatus = "30171003";
                }
                else if (return_goods_status == "16" || return_goods_status == "26") //初审已申诉或终审已申诉
                {
                    refundOperStatus = "30171007";
                }
                else if (return_goods_status == "21" || return_goods_status == "27") //终审已同意或终审申诉已同意
                {
                    refundOperStatus = "30171004";
                }
                else if (return_goods_status == "22" || return_goods_status == "28") //终审已驳回或终审申诉已驳回
                {
                    refundOperStatus = "30171006";
                }
                else if (return_goods_status == "30") //已取消
                {
                    refundOperStatus = "30171005";
                }
            } //end is_return_goods = 1 and return_goods_status
            else if (!string.IsNullOrEmpty(notify_type) && !string.IsNullOrEmpty(res_type))
            {
                //用户发起全额退款，未申诉
                if (notify_type == "apply" && res_type == "0" && is_appeal == "0")
                {
                    // With "apply"/"0", is_appeal picks between 30171001 and 30171007; any other
                    // is_appeal value falls to the final else of this tier and yields 30171002.
                    refundOperStatus = "30171001";
                }
                else if (notify_type == "apply" && res_type == "0" && is_appeal == "1")
                {
                    refundOperStatus = "30171007";
                }
                else if (notify_type == "part" && res_type == "0")//用户发起部分退款
                {
                    refundOperStatus = "30171001";
                }
                else if (notify_type == "agree" && (res_type == "2" || res_type == "4")) //商家同意退款或客服帮商家同意退款
                    refundOperStatus = "30171004";
                else if (notify_type == "reject" && (res_type == "1" || res_type == "3")) //商家或客服驳回退款请求
                    refundOperStatus = "30171006";
                else if (notify_type == "agree" && res_type == "5")//商家超时未处理，系统默认同意退款
                    refundOperStatus = "30171004";
                else if (notify_type == "agree" && res_type == "6")//未验证码核销，追单发生后，系统默认同意退款
                    refundOperStatus = "30171004";
                else if (notify_type == "cancelRefund" && res_type == "7") //用户取消退款申请
                    refundOperStatus = "30171005";
                else
                    refundOperStatus = "30171002";

            } //end notify_type not null and res_type not null
            else if (string.IsNullOrEmpty(notify_type) && !string.IsNullOrEmpty(res_type))
            {
                // Reached only when notify_type is empty but res_type is not; here res_type alone
                // decides, and unlisted values leave the code empty for the default below.
                if (res_type == "0") //进行中
                {
                    refundOperStatus = "30171001";
                }
                else if (res_type == "1" || res_type == "3")  //商家驳回退款请求 客服驳回退款请求
                    refundOperStatus = "30171006";
                else if (res_type == "2" || res_type == "4" || res_type == "5" || res_type == "6") //商家同意退款 客服帮商家同意退款 超时未处理系统自动同意 未验证码核销，追单发生后，系统默认同意退款
                    refundOperStatus = "30171004";
                else if (res_type == "7" || res_type == "8") //用户取消退款申请： 用户取消退款申诉：
                    refundOperStatus = "30171005";
            }

            // Ensures a non-empty result; when both notify_type and res_type are empty, this
            // default is the only source of the code.
            if (string.IsNullOrEmpty(refundOperStatus))
                refundOperStatus = "30171001";

            return refundOperStatus;
        }



        #region 处理美团订单的提示文字
		/// <summary>
		/// 订单状态描述
		/// </summary>
		private static string GetOrderStatus(string status)
		{
			// Each description helper appends a "code - text" string to an empty string, so the
			// result is either one description or empty for an unknown code.
			var statusDesc = string.Empty;

			if (status == "1")
				statusDesc += "1 - 用户已提交订单";
			else if (status == "2")
				statusDesc += "2 - 向商家推送订单";
			else if (status == "4")
				statusDesc += "4 - 商家已确认";
			else if (status == "8")
				statusDesc += "8 - 订单已完成";
			else if (status == "9")
				statusDesc += "9 - 订单已取消";

			return statusDesc;
		}
		/// <summary>
		/// 退款状态描述
		/// </summary>
		private static string GetRefundStatus(string refund_status)
		{
			var refundStatusDesc = string.Empty;

			if (refund_status == "3")
				refundStatusDesc += "3 - 全部退款退款成功";
			else if (refund_status == "4")
				refundStatusDesc += "4 - 全部退款失败";
			else if (refund_status == "13")
				refundStatusDesc += "13 - 部分退款退款成功";
			else if (refund_status == "14")
				refundStatusDesc += "14 - 部款退款失败";

			return refundStatusDesc;
		}
		/// <summary>
		/// 退货状态描述
		/// </summary>
		private static string GetReturnGoodsStatus(string status)
		{
			var returnGoodsStatus = string.Empty;

			if (status == "1")
				returnGoodsStatus += "1 - 已申请";
			else if (status == "10")
				returnGoodsStatus += "10 - 初审已同意";
			else if (status == "11")
				returnGoodsStatus += "11 - 初审已驳回";
			else if (status == "16")
				returnGoodsStatus += "16 - 初审已申诉";
			else if (status == "17")
				returnGoodsStatus += "17 - 初审申诉已同意";
			else if (status == "18")
				returnGoodsStatus += "18 - 初审申诉已驳回";
			else if (status == "20")
				returnGoodsStatus += "20 - 终审已发起（用户已发货）";
			else if (status == "21")
				returnGoodsStatus += "21 - 终审已同意";
			else if (status == "22")
				returnGoodsStatus += "22 - 终审已驳回";
			else if (status == "26")
				returnGoodsStatus += "26 - 终审已申诉";
			else if (status == "27")
				returnGoodsStatus += "27 - 终审申诉已同意";
			else if (status == "28")
				returnGoodsStatus += "28 - 终审申诉已驳回";
			else if (status == "30")
				returnGoodsStatus += "30 - 已取消";

			return returnGoodsStatus;
		}
		/// <summary>
		/// 操作人类型描述
		/// </summary>
		private static string GetApplyOpUserType(string op_user_type)
		{
			var opUserTypeDesc = string.Empty;

			if (op_user_type == "1")
				opUserTypeDesc += "1 - 用户";
			else if (op_user_type == "2")
				opUserTypeDesc += "2 - 商家";
			else if (op_user_type == "3")
				opUserTypeDesc += "3 - 客服";
			else if (op_user_type == "4")
				opUserTypeDesc += "4 - BD";
			else if (op_user_type == "5")
				opUserTypeDesc += "5 - 系统";
			else if (op_user_type == "6")
				opUserTypeDesc += "6 - 开放平台";

			return opUserTypeDesc;
		}
		/// <summary>
		/// 退款通知类型及处理结果描述
		/// </summary>
		private static string GetNotifyTypeResType(string notify_type, string res_type)
		{
			// The notify-type and result descriptions are joined with no separator; for example,
			// "apply" with "0" yields both texts run together, and if neither code is known the
			// result is empty.
			var notifyResDesc = string.Empty;

			if (notify_type == "apply")
				notifyResDesc += "apply - 发起全额退款";
			else if (notify_type == "part")
				notifyResDesc += "part - 发起部分退款";
			else if (notify_type == "agree")
				notifyResDesc += "agree - 确认退款";
			else if (notify_type == "reject")
				notifyResDesc += "reject - 驳回退款";
			else if (notify_type == "cancelRefund")
				notifyResDesc += "cancelRefund - 用户取消退款申请";
			else if (notify_type == "cancelRefundComplaint")
				notifyResDesc += "cancelRefundComplaint - 用户取消退款申诉";

			if (res_type == "0")
				notifyResDesc += "0 - 等待处理中";
			else if (res_type == "1")
				notifyResDesc += "1 - 商家驳回退款请求";
			else if (res_type == "2")
				notifyResDesc += "2 - 商家同意退款";
			else if (res_type == "3")
				notifyResDesc += "3 - 客服驳回退款请求";
			else if (res_type == "4")
				notifyResDesc += "4 - 客服帮商家同意退款";
			else if (res_type == "5")
				notifyResDesc += "5 - 超时未处理系统自动同意";
			else if (res_type == "6")
				notifyResDesc += "6 - 系统自动确认";
			else if (res_type == "7")
				notifyResDesc += "7 - 用户取消退款申请";
			else if (res_type == "8")
				notifyResDesc += "8 - 用户取消退款申诉";

			return notifyResDesc;
		}
		/// <summary>
		/// 配送状态描述
		/// </summary>
		private static string GetLogisticsStatus(string logistics_status)
		{
			// Only the listed logistics codes (0, 5, 10, 15, 20, 40, 100) produce text; any other
			// value returns an empty string.
			var logisticsStatusDesc = string.Empty;

			if (logistics_status == "0")
				logisticsStatusDesc += "0 - 配送单发往配送";
			else if (logistics_status == "5")
				logisticsStatusDesc += "5 - 配送侧压单";
			else if (logistics_status == "10")
				logisticsStatusDesc += "10 - 配送单已确认";
			else if (logistics_status == "15")
				logisticsStatusDesc += "15 - 骑手已到店";
			else if (logistics_status == "20")
				logisticsStatusDesc += "20 - 骑手已取货";
			else if (logistics_status == "40")
				logisticsStatusDesc += "40 - 骑手已送达";
			else if (logistics_status == "100")
				logisticsStatusDesc += "100 - 配送单已取消";

			return logisticsStatusDesc;
		}
		#endregion



	}
}
