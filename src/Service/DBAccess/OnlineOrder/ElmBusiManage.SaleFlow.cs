/*
 * Turns one Elm order (a master row plus its detail rows) into POS sheet records, maps the
 * platform's refund and return status codes to internal operation status codes and readable
 * labels, writes log lines, and fans batch order queries out over the stored app accounts.
 * BuildSaleFlow works out the amounts and fills sale-flow rows and one or two pay-flow rows under
 * a single new sheet code. It saves them through the caller's IDataAccess, logs the result, and
 * then calls UpdateOrderSaleSheetCode to record the relation and write the sheet code back to the
 * order. The status helpers are pure string lookups with no shared state. The batch methods read
 * credential rows and concatenate the result of a per-app overload for each row.
 */
using System;
using System.Data;
using Newtonsoft.Json;
using TWays.Core;
using TWays.Data;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 饿了么业务接口
    /// </summary>
    public partial class ElmBusiManage
    {
        #region 处理订单方法
        /// <summary>
        /// 生成后台销售单或退货单
        /// </summary> 
        /// <param name="ada">数据对象</param> 
        /// <param name="drCurrent">订单主表行</param>
        /// <param name="dataRows">订单明细行</param>
        /// <param name="method">消息名称</param>
        private static void BuildSaleFlow(IDataAccess ada,  DataRow drCurrent, DataRow[] dataRows,  string method)
        {
            // The master row supplies every identifier the sheet needs; Utils.ToString is used so
            // that a missing value becomes a string and is checked with IsNullOrEmpty later rather
            // than throwing here.
            string strSaleId = Utils.ToString(drCurrent[OtElmordernMaster.SALE_ID]);
            string strMasterId = Utils.ToString(drCurrent[OtElmordernMaster.MASTER_ID]);
            string strOrgId = Utils.ToString(drCurrent[OtElmordernMaster.ORG_ID]);
            string strOrderId = Utils.ToString(drCurrent[OtElmordernMaster.ORDER_ID]);
            string strSheetType = Utils.ToString(drCurrent[OtElmordernMaster.SHEET_TYPE]);

            // saleAmt is the sum of REAL_PRICE times SALE_QTY over the detail rows and is only
            // compared with payAmt to find the discount; it is not written to the pay rows.
            decimal saleAmt = 0;
            decimal skuQty = 0;
            decimal skuPrice = 0;

            // One date value from SysDate is taken up front, so every CREATE, UPDATE and FLOW date
            // on all rows of this sheet is identical.
            SysDate cSysDate = new SysDate(Db.Oracle);
            string strCurDate = cSysDate.Value;

            bool isSale = false;
            // Only sheet type 10061104 takes the sale branch; any other value, including an empty
            // one, is handled as a return.
            if (strSheetType == "10061104")
                isSale = true;

            // strSaleWay and strMemo are copied onto every sale and pay row, so all rows of one
            // sheet carry the same direction and memo.
            string strSaleWay = "";
            string strMemo = "";
            decimal payAmt = 0;
            if (isSale)//销售单
            {
                strSaleWay = "10211001";
                strMemo = ElmConstant.MSG_ELM_BUILD_SALE_PAY_MEMO;
                // For a sale, the amount actually paid is the shop fee minus any refund already
                // made. For example, SHOP_FEE 50 and REFUND_FEE 5 give payAmt 45.
                payAmt = Utils.ConvertToDecimal(drCurrent[OtElmordernMaster.SHOP_FEE]) - Utils.ConvertToDecimal(drCurrent[OtElmordernMaster.REFUND_FEE]);


                // Example: two lines, at 2 × 20 and 1 × 15, give saleAmt 55. With payAmt 45, the
                // later discount is 10.
                for (int i = 0; i < dataRows.Length; i++)
                {
                    DataRow dr = dataRows[i];

                    skuQty = Utils.ConvertToDecimal(dr[OtElmordernDetail.SALE_QTY]);
                    skuPrice = Utils.ConvertToDecimal(dr[OtElmordernDetail.REAL_PRICE]);

                    saleAmt = saleAmt + (skuPrice * skuQty);
                }
            }
            else//退货单
            {
                strSaleWay = "10211002";
                strMemo = ElmConstant.MSG_ELM_BUILD_RETURN_PAY_MEMO;
                // On a return, the amount paid back is the refund fee alone, not the shop fee.
                payAmt = Utils.ConvertToDecimal(drCurrent[OtElmordernMaster.REFUND_FEE]);

                for (int i = 0; i < dataRows.Length; i++)
                {
                    DataRow dr = dataRows[i];

                    skuQty = Utils.ConvertToDecimal(dr[OtElmordernDetail.SALE_QTY]);
                    skuPrice = Utils.ConvertToDecimal(dr[OtElmordernDetail.REAL_PRICE]);

                    saleAmt = saleAmt + (skuPrice * skuQty);
                }

                // If the detail rows add up to zero (for example, no rows, or zero quantities),
                // saleAmt is set to payAmt. discountAmt then becomes 0, and only the online pay
                // row is written.
                if (saleAmt == 0)
                    saleAmt = payAmt;
            }

            //取最近一级组织门店后台登录账号，pos_id,storage_id
            string strCreateByUserId = BusiUtils.GetOrgLastLoginUserId(ada, strOrgId);
            // These start empty or 0 and stay that way when the lookups below find nothing, so the
            // rows are still written, just with empty POS/storage ids or pay way 0.
            string strPosId = String.Empty;
            string strStorageId = String.Empty;
            decimal decPosPayId = 0;
            decimal decPosOffId = 0;
            // Both objects collect rows in memory; nothing reaches the database until the Entity
            // saves near the end of the method.
            LtPosSaleFlow ltPosSaleFlow = new LtPosSaleFlow();
            LtPosPayFlow ltPosPayFlowRj = new LtPosPayFlow();
            //门店配置获取posid  
            //门店仓库对应表获取storageId/
            //获取门店pos机sql
            #region 门店pos-storage
            DataSet dsQueryPos = ada.Query(ElmSqlText.selectOrgFirstPos, strOrgId);
            // Only the first row returned for the org is used. An empty result leaves strPosId
            // empty, and that empty value is then passed to GetPosSheetCode.
            if (dsQueryPos != null && dsQueryPos.Tables[0].Rows.Count > 0)
            {
                strPosId = Utils.ToString(dsQueryPos.Tables[0].Rows[0]["POS_ID"]);
                strStorageId = Utils.ToString(dsQueryPos.Tables[0].Rows[0]["STORAGE_ID"]);
            }
            #endregion

            #region 获取门店在线支付方式

            // The pay-way lookup takes the CODE_ID of the first matching base code; the same query
            // with a different second code is used below for the discount pay way.
            DataSet dsPosPayId = ada.Query(ElmSqlText.selectPayWayByCode.ToUpper(), new string[] { "1006", "9010" });
            if (dsPosPayId != null && dsPosPayId.Tables[0].Rows.Count > 0)
            {
                decPosPayId = Utils.ConvertToDecimal(dsPosPayId.Tables[0].Rows[0][BmBaseCode.CODE_ID]);
            }
            #endregion

            #region 获取门店饿了么红包支付方式

            // The same lookup with the second code swapped provides the pay way used for the
            // discount row; if nothing matches, that row gets pay way 0.
            DataSet dsPosOffId = ada.Query(ElmSqlText.selectPayWayByCode.ToUpper(), new string[] { "1006", "9000" });
            if (dsPosOffId != null && dsPosOffId.Tables[0].Rows.Count > 0)
            {
                decPosOffId = Utils.ConvertToDecimal(dsPosOffId.Tables[0].Rows[0][BmBaseCode.CODE_ID]);
            }
            #endregion

            //取新单据号
            string strSheetCode = BusiUtils.GetPosSheetCode(strPosId, strCreateByUserId);
            // The sheet code is built from the POS id and the user, and the encrypted code is
            // derived from it. Both are stamped on every sale and pay row so they group as one
            // sheet.
            string strEncryptCode = BusiUtils.GetPosEncryptCode(strSheetCode);
            decimal decItemCost = 0;
            decimal decDynaCost = 0;
            decimal validAmt = 0;
            for (int i = 0; i < dataRows.Length; i++)
            {
                DataRow dr = dataRows[i];
                if (isSale)
                    skuQty = Utils.ConvertToDecimal(dr[OtElmordernDetail.SALE_QTY]);
                else
                {
                    skuQty = Utils.ConvertToDecimal(dr[OtElmordernDetail.SALE_QTY]);
                }

                #region LT_POS_SALE_FLOW
                // Add appends a new row and makes it CurrentRow, so each assignment below fills
                // the row for detail i.
                ltPosSaleFlow.Add();
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.FLOW_ID] = seq["SEQ_LT_POS_SALE_FLOW"].NextValue;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.SHEET_CODE] = strSheetCode;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.ENCRYPT_CODE] = strEncryptCode;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.ORDER_ID] = i + 1;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.ITEM_ID] = dr[OtElmordernDetail.ITEM_ID];//item_id
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.AVG_COST] = decItemCost;//数据平台重新计算
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.SPEC] = dr[OtElmordernDetail.SPEC];
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.TAX] = dr[OtElmordernDetail.SALES_TAX];//税
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.RETURN_RATE] = dr[OtElmordernDetail.RETURN_RATE];

                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.POS_ID] = strPosId;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.STORAGE_ID] = strStorageId;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.ORGI_PRICE] = dr[OtElmordernDetail.REAL_PRICE];
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.VALID_PRICE] = dr[OtElmordernDetail.VALID_PRICE];
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.DYNA_COST] = decDynaCost;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.REAL_QTY] = skuQty;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.IS_SEND] = 0;
                // SALE_ID is assigned only when the master row has one; otherwise the column keeps
                // the row's default value.
                if (!String.IsNullOrEmpty(strSaleId))
                    ltPosSaleFlow.CurrentRow[LtPosSaleFlow.SALE_ID] = strSaleId;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.CREATE_BY] = strCreateByUserId;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.UPDATE_BY] = strCreateByUserId;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.FLOW_BY] = strCreateByUserId;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.CREATE_DATE] = strCurDate;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.UPDATE_DATE] = strCurDate;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.FLOW_DATE] = strCurDate;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.SALE_WAY] = strSaleWay;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.NUM3] = ElmConstant.CST_ELM_ORDER_DEFAULT_VALID;
                ltPosSaleFlow.CurrentRow[LtPosSaleFlow.MEMO] = strMemo;
                // validAmt totals quantity times VALID_PRICE, not REAL_PRICE. It becomes SALE_AMT
                // on the pay rows, while the discount uses the REAL_PRICE total.
                validAmt = validAmt + skuQty * Utils.ConvertToDecimal(dr[OtElmordernDetail.VALID_PRICE]);
                #endregion
            }
            #region LT_POS_PAY_FLOW
            ltPosPayFlowRj.Add();//在线支付
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.FLOW_ID] = seq["SEQ_LT_POS_PAY_FLOW"].NextValue;

            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.SHEET_CODE] = strSheetCode;//单据编号
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.ENCRYPT_CODE] = strEncryptCode;//单据加密
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.ORDER_ID] = 1;//序号
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.POS_ID] = strPosId;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.STORAGE_ID] = strStorageId;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.PAY_WAY] = decPosPayId;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.SALE_WAY] = strSaleWay;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.SALE_AMT] = validAmt;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.PAY_AMT] = payAmt;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.SHOW_PAY_AMT] = payAmt;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.PAY_CODE] = strOrderId;//付款号:订单ID
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.IS_POINT] = 0;//积分标识
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.SALE_POINT] = 0;//销售积分
            if (!String.IsNullOrEmpty(strSaleId))
                ltPosPayFlowRj.CurrentRow[LtPosPayFlow.SALE_ID] = strSaleId;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.CREATE_BY] = strCreateByUserId;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.CREATE_DATE] = strCurDate;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.UPDATE_BY] = strCreateByUserId;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.UPDATE_DATE] = strCurDate;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.FLOW_BY] = strCreateByUserId;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.FLOW_DATE] = strCurDate;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.MEMO] = strMemo;
            ltPosPayFlowRj.CurrentRow[LtPosPayFlow.NUM3] = ElmConstant.CST_ELM_ORDER_DEFAULT_VALID;

            // The discount is the gap between the priced lines and the paid amount: 55 − 45 gives
            // 10. A negative gap, where more was paid than the lines total, is also non-zero and
            // is written as a negative pay amount.
            decimal discountAmt = saleAmt - payAmt;
            if (discountAmt != 0)
            {

                LtPosPayFlow ltPosPayFlowPOS = ltPosPayFlowRj;//pos红包
                ltPosPayFlowPOS.Add();
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.FLOW_ID] = seq["SEQ_LT_POS_PAY_FLOW"].NextValue;

                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.SHEET_CODE] = strSheetCode;//单据编号
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.ENCRYPT_CODE] = strEncryptCode;//单据加密
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.ORDER_ID] = 2;//序号
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.POS_ID] = strPosId;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.STORAGE_ID] = strStorageId;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.PAY_WAY] = decPosOffId;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.SALE_WAY] = strSaleWay;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.SALE_AMT] = validAmt;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.PAY_AMT] = discountAmt;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.SHOW_PAY_AMT] = discountAmt;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.PAY_CODE] = strOrderId;//付款号:订单ID
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.IS_POINT] = 0;//积分标识
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.SALE_POINT] = 0;//销售积分
                if (!String.IsNullOrEmpty(strSaleId))
                    ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.SALE_ID] = strSaleId;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.CREATE_BY] = strCreateByUserId;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.CREATE_DATE] = strCurDate;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.UPDATE_BY] = strCreateByUserId;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.UPDATE_DATE] = strCurDate;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.FLOW_BY] = strCreateByUserId;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.FLOW_DATE] = strCurDate;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.MEMO] = strMemo;
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.NUM3] = ElmConstant.CST_ELM_ORDER_DEFAULT_VALID;
                // NUM4 "1" is set only on this second row, which tells it apart from the online
                // payment row of the same sheet.
                ltPosPayFlowPOS.CurrentRow[LtPosPayFlow.NUM4] = "1";
            }
            #endregion

            // Sale rows are saved first and pay rows second, both through the caller's ada. An
            // exception from either save propagates out before the log and write-back run.
            Entity entityPosSaleFlow = new Entity(ltPosSaleFlow.EntitySet);
            entityPosSaleFlow.Save(ada);

            Entity entityPosPayFlow = new Entity(ltPosPayFlowRj.EntitySet);
            entityPosPayFlow.Save(ada);

            // The log records the sheet code and the three amounts with the order id, so a sheet
            // can be traced back to its order and its discount split.
            SaveElmOrderLog("BuildSaleFlow", method + "[" + strOrderId + "]生成" + (isSale ? "销售单" : "退货单") + " 单号:" + strSheetCode
                        + "|单据金额：" + saleAmt.ToString()
                        + "|付款金额：" + payAmt.ToString() + "|买满减：" + discountAmt.ToString(), strOrderId);

            #region 更新付款表订单号和门店单据号
            // The write-back runs only after both saves have returned without throwing, so the
            // order gets a sheet code only once its rows were saved.
            UpdateOrderSaleSheetCode(ada, strOrderId, strSheetCode, payAmt, discountAmt, strSaleWay);
            #endregion
        }

        /// <summary>
        /// Inserts the relation row with status "1", the amounts as strings and the sale way, then
        /// writes the POS sheet code onto the order row by order id. These are two separate
        /// statements on the same ada.
        /// </summary>
        private static void UpdateOrderSaleSheetCode(IDataAccess ada, string orderId, string strSheetCode, decimal payAmt, decimal discountAmt, string saleWay)
        {
            //0-未生成 1-已生成 2-门店接收失败回写
            string saleSheetCodeStatus = "1";

            //生成单据无论成功与失败，都把信息记录到关系表中
            ada.Execute(ElmSqlText.insertOrderSaleRelate, saleSheetCodeStatus, orderId, strSheetCode, payAmt.ToString(), discountAmt.ToString(), saleWay,
                  "饿了么线上订单生成");

            //回写POS单号
            ada.Execute(ElmSqlText.updateElmOrderSaleSheetCode, strSheetCode, orderId);
        }

        #endregion


        #region 通用方法
        //售后业务状态
        private static string GetRefundOperStatus(string type)
        {
            // Maps an after-sale type to an internal status code; a type not handled below returns
            // an empty string.
            string strOperStatus = String.Empty;
            #region 售后业务类型
            //售后业务类型（10：商家发起退款、20：买家发起退款、30/70：退款成功，40：商户拒绝退款，50：退款撤销，60: 客服拒绝退款）
            if (type == "10")//商家发起退款
            {
                strOperStatus = "30151001";
            }
            else if (type == "20")//买家发起退款
            {
                strOperStatus = "30151007";
            }
            else if (type == "30" || type == "70")//退款成功
            {
                strOperStatus = "30151005";
            }
            else if (type == "50")//退款撤销
            {
                // Type 50 and types 30/70 map to the same code, so the result alone cannot tell
                // these cases apart.
                strOperStatus = "30151005";
            }

            // This check is a separate if after the chain, so types 40 and 60 take their code
            // here; since they match no branch above, nothing is overwritten.
            if (type == "40" || type == "60")//商户拒绝退款
            {
                strOperStatus = "30151004";
            }
            #endregion
            return strOperStatus;
        }

        /// <summary>
        /// Chooses the status from who started the refund and, for other starters, from whether
        /// goods are returned. is_return_goods "1" reads return_goods_status, "0" reads status, and
        /// any other value returns an empty string.
        /// </summary>
        private static string GetRefundOperStatus(decimal refund_user_type, string return_goods_status, string status, string is_return_goods)
        {
            string strOperStatus = String.Empty;

            // Any refund_user_type other than the shop constant goes into the buyer-side branches.
            // The shop type skips every other input and always yields 30151004.
            if (refund_user_type != ElmConstant.REFUND_USER_TYPE_SHOP)
            {
                if (is_return_goods == "1")
                {
                    //1-买家申请退货，等待卖家同意退货;2-商家拒绝买家退货申请;3-买家发起退货仲裁，等待客服介入;4-已同意退货，等待买家发出货物;5-买家已发货，等待卖家确认收货;
                    //6-卖家已收到货，并同意退款;7-卖家未收到货，不同意退款;8-退货关闭
                    if (return_goods_status == "1")
                    { //买家申请退货，等待卖家同意退货                       
                        strOperStatus = "30151001";
                    }
                    else if (return_goods_status == "2")//商家拒绝买家退货申请
                    {
                        strOperStatus = "30151003";
                    }
                    else if (return_goods_status == "3")//买家发起退货仲裁，等待客服介入
                    {
                        strOperStatus = "30151007";
                    }
                    else if ((return_goods_status == "4") || (return_goods_status == "5"))//已同意退货 买家已发货，等待卖家确认收货
                    {
                        strOperStatus = "30151002";
                    }
                    else if (return_goods_status == "6")//卖家已收到货，并同意退款
                    {
                        strOperStatus = "30151004";
                    }
                    else if (return_goods_status == "7")//卖家未收到货，不同意退款
                    {
                        strOperStatus = "30151006";
                    }
                    else if (return_goods_status == "8")//退货关闭
                    {
                        strOperStatus = "30151005";
                    }
                }
                else if (is_return_goods == "0")
                {
                    //10-买家发起仅退款申请,20-客服介入,30-商户同意退款,40-客服拒绝退款,50-商户拒绝退款 
                    if (status == "10")
                    {
                        // In the refund-only branch, a status outside 10–50 leaves the result
                        // empty.
                        strOperStatus = "30151001";
                    }
                    else if (status == "20")
                    {
                        strOperStatus = "30151007";
                    }
                    else if (status == "40")
                    {
                        strOperStatus = "30151006";
                    }
                    else if (status == "50")
                    {
                        strOperStatus = "30151003";
                    }
                    else if (status == "30")
                    {
                        strOperStatus = "30151004";
                    }

                }
            }
            else if (refund_user_type == ElmConstant.REFUND_USER_TYPE_SHOP)//商家退款
            {
                strOperStatus = "30151004";
            }
            return strOperStatus;
        }

        //1-买家申请退单（商家未确认退单）
        //2-商家或客服发起退单（有条件的退单规则）
        //3-买家申请退单，商家或客服拒绝
        //4-买家申请退单，商家或客服同意
        //6-商家已将退单标记申请不处理
        //7-商家已将新的退单重新申请不处理
        private static string GetRefundReverseOperStatus(string operator_role, string refund_status, string return_goods_status)
        {
            // The result starts at 30151001, so any pair that matches no rule below returns that
            // code rather than an empty string. For example, refund_status 40 with goods status
            // 1001 returns 30151001.
            string strOperStatus = "30151001";
            // A null or empty goods status is treated as "0", so plain refunds match the "0" rules
            // below.
            if (string.IsNullOrEmpty(return_goods_status))
                return_goods_status = "0";

            // Rules are checked in order and the first match wins. refund_status 30 matches
            // whatever the goods status is; 20 with 1007, for example, returns 30151006.
            if (refund_status == "10" && return_goods_status == "0")//买家申请退单（商家未确认退单）
                strOperStatus = "30151001";
            else if (refund_status == "20" && return_goods_status == "0")//商家或客服发起退单（有条件的退单规则）
                strOperStatus = "30151003";
            else if (refund_status == "30")//30-同意退款
                strOperStatus = "30151007";
            else if (refund_status == "40" && return_goods_status == "0")//买家申请退单，商家或客服拒绝
                strOperStatus = "30151005";
            else if (refund_status == "50" && return_goods_status == "0")//商家或客服发起退单（有条件的退单规则）用户撤销
                strOperStatus = "30151004";
            else if (refund_status == "60" && return_goods_status == "0")//商家已将退单标记申请不处理
                strOperStatus = "30151006";

            else if (refund_status == "10" && return_goods_status == "1001")//退货物申请
                strOperStatus = "30151001";
            else if (refund_status == "10" && return_goods_status == "1002")//退货物拒绝
                strOperStatus = "30151003";
            else if (refund_status == "10" && return_goods_status == "1003")//退货物申请关闭
                strOperStatus = "30151007";
            else if (refund_status == "10" && return_goods_status == "1004")//退货物同意
                strOperStatus = "30151002";
            else if (refund_status == "10" && return_goods_status == "1005")//退货待买家退货
                strOperStatus = "30151002";

            else if (refund_status == "40" && return_goods_status == "1008")//退货物拒绝
                strOperStatus = "30151005";
            else if (refund_status == "20" && return_goods_status == "1007")//系统或用户自主关闭
                strOperStatus = "30151006";

            else if (refund_status == "50" && return_goods_status == "1006")//商家撤销退货物
                strOperStatus = "30151004";
            else if (refund_status == "60" && return_goods_status == "1008")//订单退款申请，卖家拒绝退货
                strOperStatus = "30151005";
            else if (refund_status == "60" && return_goods_status == "1007")//系统或用户自主关闭
                strOperStatus = "30151006";
            // Only the two parameters refund_status and return_goods_status decide the result.
            return strOperStatus;
        }


        #endregion

        #region 生成状态文字
        /// <summary>
        /// 订单状态文字
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        private static string GetOrderStatus(string status)
        {
            // Turns an order status code into a label that keeps the code as a prefix; any other
            // code gives 未知.
            string orderStatus = string.Empty;
            if (status == "1")
                orderStatus = "1-待确认";
            else if (status == "5")
                orderStatus = "5-订单已确认";
            else if (status == "7")
                orderStatus = "7-骑士已接单开始取餐";
            else if (status == "8")
                orderStatus = "8-骑士已取餐正在配送";
            else if (status == "9")
                orderStatus = "9-订单完成";
            else if (status == "10")
                orderStatus = "10-订单取消";
            else
                orderStatus = "未知";
            return orderStatus;
        }
        /// <summary>
        /// 整单退状态文字
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string GetUserCancelStatus(string type, string cancel_type)
        {
            // Builds a label from two parts: cancel_type first, then type, joined with no
            // separator. ("30", "2") gives "2 订单完成后整单退款30-客服拒绝", and two unknown codes give an
            // empty string.
            string operStatus = string.Empty;
            if (cancel_type == "1")
                operStatus += "1 订单完成前整单取消";
            else if (cancel_type == "2")
                operStatus += "2 订单完成后整单退款";

            if (type == "10")
                operStatus += "10-发起申请";
            else if (type == "20")
                operStatus += "20-客服介入";
            else if (type == "30")
                operStatus += "30-客服拒绝";
            else if (type == "40")
                operStatus += "40-客服同意";
            else if (type == "50")
                operStatus += "50-商户拒绝";
            else if (type == "60")
                operStatus += "60-商户同意";
            else if (type == "70")
                operStatus += "70-申请失效";
            return operStatus;
        }

        /// <summary>
        /// 退货物文字
        /// </summary>
        /// <param name="return_goods_status"></param>
        /// <returns></returns>
        private static string GetReturnGoodsStatus(string return_goods_status)
        {
            // Labels return-goods codes 0–8, and anything else becomes 未知. Labels 0–7 end with a
            // full-width semicolon, so they can be joined one after another.
            string returnGoodStatus = string.Empty;
            if (return_goods_status == "0")
                returnGoodStatus = "0-无效；";
            else if (return_goods_status == "1")
                returnGoodStatus = "1-买家申请退货，等待卖家同意退货；";
            else if (return_goods_status == "2")
                returnGoodStatus = "2-商家拒绝买家退货申请；";
            else if (return_goods_status == "3")
                returnGoodStatus = "3-买家发起退货仲裁，等待客服介入；";
            else if (return_goods_status == "4")
                returnGoodStatus = "4-已同意退货，等待买家发出货物；";
            else if (return_goods_status == "5")
                returnGoodStatus = "5-买家已发货，等待卖家确认收货；";
            else if (return_goods_status == "6")
                returnGoodStatus = "6-卖家已收到货，并同意退款；";
            else if (return_goods_status == "7")
                returnGoodStatus = "7-卖家未收到货，不同意退款；";
            else if (return_goods_status == "8")
                returnGoodStatus = "8-退货关闭";
            else
                returnGoodStatus = "未知";
            return returnGoodStatus;
        }

        /// <summary>
        /// 部分退款文字
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        private static string GetPartRefundStatus(string status)
        {
            // Labels partial-refund codes 10–50, with 未知 for anything else. Labels 40 and 50 keep
            // a trailing space.
            string operStatus = string.Empty;
            if (status == "10")
                operStatus = "10-商家/用户发起部分退款申请";
            else if (status == "20")
                operStatus = "20-部分退款成功";
            else if (status == "30")
                operStatus = "30-用户申请仲裁,客服介入";
            else if (status == "40")
                operStatus = "40-部分退款失败 ";
            else if (status == "50")
                operStatus = "50-商家拒绝用户发起的部分退款申请 ";
            else
                operStatus = "未知";
            return operStatus;
        }

        /// <summary>
        /// Only the two final codes have text; any other code returns an empty string.
        /// </summary>
        private static string GetRefundOperStatusText(string refundOperStatusOld)
        {
            string operStatus = string.Empty;
            if (refundOperStatusOld == "30151004")
                operStatus = "退款成功";
            else if (refundOperStatusOld == "30151005")
                operStatus = "取消";

            return operStatus;
        }
        #endregion

        #region 写日志
        /// <summary>
        /// Log failures are swallowed so that logging never breaks order processing. The file name
        /// is method plus the current date, so each method writes one file per day.
        /// </summary>
        public static void SaveElmOrderErrLog(string method, string msg, string orderId, string guid)
        {
            try
            {
                // orderId and guid are joined with no separator inside the "[Err-" prefix.
                Utils.SaveLog("ElmServiceLog", method + DateTime.Now.ToString("yyyy-MM-dd"), "[Err-" + orderId + guid + "]" + msg);
            }
            catch { }
        }
        /// <summary>
        /// 业务错误日志
        /// </summary>
        /// <param name="method">方法名</param>
        /// <param name="msg">输入或返回数据</param>
        /// <param name="guid">订单号</param>
        public static void SaveElmOrderLog(string method, string msg, string guid)
        {
            // Uses the same daily file naming and the same "[Err-" prefix as the error log, with
            // only guid in the brackets; failures are swallowed the same way.
            try
            {
                Utils.SaveLog("ElmServiceLog", method + DateTime.Now.ToString("yyyy-MM-dd"), "[Err-" + guid + "]" + msg);

            }
            catch { }
        }
        #endregion

        #region 业务数据处理
        /// <summary>
        /// 批量获取订单
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="orgCodes"></param>
        /// <param name="orderStatus"></param>
        internal static string BatchGetOrderByTime(string startTime, string endTime, string orgCodes, string orderStatus)
        {
            //应用
            string sql = "SELECT ACCT.*  FROM GM_ELM_ACCT ACCT WHERE ACCT.STATUS = 1";
            // Only accounts with STATUS = 1 are read. The connection is opened for this query and
            // disposed before any per-app call is made.
            DataSet ds = null;

            using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {
                ds = ada.Query(sql, null);
            }

            // With one or more accounts, the per-app results are joined end to end with no
            // separator. With none, a single failure response is returned instead.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                string strRes = String.Empty;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string app_secret = Utils.ToString(ds.Tables[0].Rows[i]["APP_SECRET"]);
                    string access_token = Utils.ToString(ds.Tables[0].Rows[i]["ACCESS_TOKEN"]);
                    string app_id = Utils.ToString(ds.Tables[0].Rows[i]["APP_ID"]);
                    // This calls the seven-argument overload, which takes the app credentials
                    // followed by the time range, org codes and order status.
                    strRes = strRes + BatchGetOrderByTime(app_id, app_secret, access_token, startTime, endTime, orgCodes, orderStatus);
                }

                return strRes;
            }
            else
            {
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
            }
        }

        /// <summary>
        /// 按门店批量获取订单
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="orgCode"></param>
        /// <param name="orderStatus"></param>
        internal static string BatchGetOrderByShopAndTime(string startTime, string endTime, string orgCode, string orderStatus)
        {
            //应用
            DataSet ds = GetElmAppByOrgCode(orgCode);

            // The apps come from GetElmAppByOrgCode for this one org, and each matching row
            // queries that org with its own credentials.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                string strRes = String.Empty;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string app_secret = Utils.ToString(ds.Tables[0].Rows[i]["APP_SECRET"]);
                    string access_token = Utils.ToString(ds.Tables[0].Rows[i]["ACCESS_TOKEN"]);
                    string app_id = Utils.ToString(ds.Tables[0].Rows[i]["APP_ID"]);
                    // The results are joined without a separator, the same way as in the by-time
                    // batch method.
                    strRes = strRes + BatchGetOrderByShopAndTime(app_id, app_secret, access_token, startTime, endTime, orgCode, orderStatus);
                }

                return strRes;
            }
            else
            {
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
            }
        }

        /// <summary>
        /// Takes its accounts from GetElmApp and runs the reverse-order query for each one. It
        /// follows the same pattern: the results are joined, and an empty account list gives one
        /// failure response.
        /// </summary>
        internal static string BatchGetOrderReverseOrderByTime(string startTime, string endTime, string orgCodes)
        {
            //应用
            DataSet ds = GetElmApp();

            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                string strRes = String.Empty;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string app_secret = Utils.ToString(ds.Tables[0].Rows[i]["APP_SECRET"]);
                    string access_token = Utils.ToString(ds.Tables[0].Rows[i]["ACCESS_TOKEN"]);
                    string app_id = Utils.ToString(ds.Tables[0].Rows[i]["APP_ID"]);
                    strRes = strRes + BatchGetOrderReverseOrderByTime(app_id, app_secret, access_token, startTime, endTime, orgCodes);
                }

                return strRes;
            }
            else
            {
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
            }
        }
        #endregion
    }
}
