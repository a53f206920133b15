/*
 * Records the database side of point-of-sale activity. It checks whether an offline sheet code has
 * already been used, posts offline and online sheet payments row by row, and creates gift records
 * for qualifying promotion rows. It also credits referrer rebates and applies or removes
 * deposit-sheet records. Every method takes an IDataAccess and issues SqlText statements through
 * Query, QueryScalar and Execute, reading row values from DataTable or DataRow columns by name.
 * The table overload of DOSavePosPay handles each payment row by its PAY_WAY_CODE, then hands the
 * last non-deleted row to the row overload, which does the sheet-wide work once. The class keeps
 * no state of its own; everything passes through parameters and the database.
 */
using System;
using System.Collections;
using System.Web.Services;

using TWays;
using TWays.Data;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;

namespace Soldafen.Service.DBAccess.Pos
{
    /// <summary>
    /// All members are static and take the data-access object from the caller, so every statement
    /// goes through the caller's object and the class opens nothing itself.
    /// </summary>
    public class BusiUtils
    {
        /*
         * 是否已上传（离线号已使用）
         * @param string offlineCode 单号
         * @param IDataAccess ada 数据库操作类
         * @return bool 是否存在
         */
        public static bool IsExistUploadOffline(string offlineCode, IDataAccess ada)
        {
            //判断是否存在订单
            DataSet dsSheetInfo = ada.Query(SqlText.selectIsExistUploadOfflineCode, new object[] { offlineCode });
            // The query result must contain at least one table, or Tables[0] throws. If the table
            // has no rows, the method falls through to false.
            if (dsSheetInfo.Tables[0].Rows.Count > 0)
            {
                // Only the first cell of the first row counts: any nonzero value, such as 1 or 3,
                // means the offline code is taken, and 0 yields false. Convert.ToDecimal throws if
                // that cell is DBNull.
                if (Convert.ToDecimal(dsSheetInfo.Tables[0].Rows[0][0]) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static void DOSaveOfflinePosPay(DataTable dtPayFlow, IDataAccess ada)
        {
            // Only one row drives the offline post: the last one that is not deleted, since
            // reading a deleted row's columns throws. With 4 rows whose last two are deleted,
            // lastIndex goes 3, 2, 1 and row 1 is used. An empty table gives -1 and the indexer
            // throws.
            int lastIndex = dtPayFlow.Rows.Count - 1;
            while (lastIndex > 0 && dtPayFlow.Rows[lastIndex].RowState == DataRowState.Deleted)
                lastIndex--;
            DataRow dr = dtPayFlow.Rows[lastIndex];

            // The four values are converted with TWays.Utils.ToString. FLOW_BY fills every
            // operator slot in both statements below.
            string offlineCode = TWays.Utils.ToString(dr["OFFLINE_CODE"]);
            string sheetCode = TWays.Utils.ToString(dr["SHEET_CODE"]);
            string storageId = TWays.Utils.ToString(dr["STORAGE_ID"]);
            string vipIdSalesMan = TWays.Utils.ToString(dr["FLOW_BY"]);

            //更新订单
            ada.Execute(SqlText.updateLtOfflineSheetDetaiInfoFromItem.ToUpper(), new object[] { vipIdSalesMan, storageId, sheetCode, storageId, sheetCode, sheetCode });

            // Runs after the sheet-detail update, with the sheet code and offline code tying the
            // processing record to that sheet. Values repeat in the arrays because each array
            // supplies one value per placeholder, in statement order.
            ada.Execute(SqlText.insertLtPosOfflineProcRec.ToUpper(), new object[] { sheetCode, offlineCode, vipIdSalesMan, vipIdSalesMan });
        }

        public static void DOSavePosGift(DataTable dtPromFlow, IDataAccess ada)
        {
            // Only promotion rows whose PRE_WAY equals 4 produce gifts. If none match, the method
            // returns before any gift code or sequence value is drawn.
            DataRow[] drPromos = dtPromFlow.Select("PRE_WAY=4");
            if (drPromos.Length == 0) return;

            foreach (DataRow drPromo in drPromos)
            {
                // Each matching row yields REAL_QTY separate gifts, one per pass. REAL_QTY 3 runs
                // the body for i = 3, 2, 1, while 0 or a negative quantity runs it zero times.
                // Convert.ToInt32 throws on DBNull.
                for (int i = Convert.ToInt32(drPromo["REAL_QTY"]); i > 0; i--)
                {
                    // A fresh gift code is requested for every unit from the DBAccess-level
                    // BusiUtils helper, using the build settings held in Constant.
                    string giftCode = Soldafen.Service.DBAccess.BusiUtils.GetGiftCode(Constant.CST_GIFT_BUILD_TYPE,
                                                        Constant.CST_GIFT_BUILD_LENGTH,
                                                        Constant.CST_GIFT_BUILD_PREFIX,
                                                        Constant.CST_GIFT_BUILD_NAME, ada);

                    // These reads repeat on every pass but give the same values within one
                    // promotion row. By the variable names, NUM2, NUM3 and ITEM_ID carry the
                    // promotion code, promotion item and promotion id.
                    string strSheetCode = TWays.Utils.ToString(drPromo["SHEET_CODE"]);
                    string strPromCode = TWays.Utils.ToString(drPromo["NUM2"]);
                    string strPromItemId = TWays.Utils.ToString(drPromo["NUM3"]);
                    string strPromId = TWays.Utils.ToString(drPromo["ITEM_ID"]);
                    string strCreateBy = TWays.Utils.ToString(drPromo["CREATE_BY"]);
                    string strMemo = TWays.Utils.ToString(drPromo["MEMO"]);

                    // A code of ERROR, in any letter case because it is compared upper-cased,
                    // skips this unit without a write. No gift id is drawn, so fewer gifts than
                    // REAL_QTY can result.
                    if (giftCode.ToUpper() != "ERROR")
                    {
                        // The new gift id comes from the Oracle sequence s_lm_gift_info, one value
                        // per gift, and is the key shared by the two inserts below.
                        string giftId = ada.QueryScalar(string.Format("select {0}.nextval from dual",
                                                                      "s_lm_gift_info"), null);

                        ArrayList alSql = new ArrayList();
                            alSql.Add(SqlText.insertLmGiftInfoForPromo.ToUpper());
                            alSql.Add(SqlText.insertLmGiftLimitForCateLimit.ToUpper());
                        // The ArrayList only gathers the two statement texts into a string array
                        // for the batch overload of Execute.
                        string[] sqls =(string[]) alSql.ToArray(typeof (string));
                        // The two statements are passed together with one parameter array each,
                        // matched by index. The first gets nine values for the gift info row, the
                        // second four for the limit row, and both start with the same gift id.
                        ada.Execute(sqls, new object[][] {
                            new object[] { giftId, giftCode, strPromCode, strCreateBy, strCreateBy, strPromItemId, strSheetCode, strMemo, strPromId },
                            new object[] { giftId, strCreateBy, strCreateBy, strPromId } });
                    }
                }
            }

        }

        public static void DOSavePosPay(DataTable dtPayFlow, IDataAccess ada)
        {
            // These locals are declared outside the loop and overwritten per row. strPayCode,
            // strOperType, strOperDesc and strIoType are set only in some branches, so a branch
            // that reads them must set them itself or it would see an earlier row's value.
            decimal decPay = 0, decPoint = 0, decRebatePay = 0;
            string strPayWayCode = string.Empty, strSaleWay = string.Empty,
                    strSheetCode = string.Empty,
                    strOperType = string.Empty, strOperDesc = string.Empty,
                    strPosId = string.Empty, strStorageId = string.Empty,
                    strOperBy = string.Empty, strPayCardId = string.Empty,
                    strPayCardRank = string.Empty, strPayCardType = string.Empty,
                    strPayCode = string.Empty, strIoType = string.Empty;
            // Each payment row is handled on its own in one pass. Afterwards the last live row
            // goes once to the DataRow overload for the sheet-wide statements.
            for (int i = 0; i < dtPayFlow.Rows.Count; i++)
            {
                // Rows marked Deleted are skipped because their current values cannot be read.
                if (dtPayFlow.Rows[i].RowState == DataRowState.Deleted)
                    continue;
                // 初始化
                strPayWayCode = TWays.Utils.ToString(dtPayFlow.Rows[i]["PAY_WAY_CODE"]);     // 付款方式
                // Every branch below splits on SALE_WAY. The value 10211001 takes the path the
                // code marks as a normal sale, and any other value, including empty, takes the
                // return path.
                strSaleWay = TWays.Utils.ToString(dtPayFlow.Rows[i]["SALE_WAY"]);         // 消费方向
                strOperBy = TWays.Utils.ToString(dtPayFlow.Rows[i]["CREATE_BY"]);         //操作员
                strPosId = TWays.Utils.ToString(dtPayFlow.Rows[i]["POS_ID"]);             //POSID
                strPayCardId = TWays.Utils.ToString(dtPayFlow.Rows[i]["PAY_CARD_ID"]);    // 卡ID
                // A zero PAY_AMT or PAY_POINT later stops the card writes in the branches that
                // test it.
                decPay = TWays.Utils.ToDecimal(dtPayFlow.Rows[i]["PAY_AMT"]);             // 消费金额
                decPoint = TWays.Utils.ToDecimal(dtPayFlow.Rows[i]["PAY_POINT"]);         // 消费积分
                strPayCardRank = TWays.Utils.ToString(dtPayFlow.Rows[i]["PAY_CARD_RANK"]); // 卡级别
                strPayCardType = TWays.Utils.ToString(dtPayFlow.Rows[i]["PAY_CARD_TYPE"]);//卡类型
                strStorageId = TWays.Utils.ToString(dtPayFlow.Rows[i]["STORAGE_ID"]);//仓库ID
                // The operator's ORG_ID is then looked up once per row from GM_USER through the :1
                // bind and passed into the flow inserts.
                strSheetCode = TWays.Utils.ToString(dtPayFlow.Rows[i]["SHEET_CODE"]);//订单号
                //得到操作部门
                string operOrg = ada.QueryScalar("SELECT ORG_ID FROM GM_USER WHERE USER_ID = :1", new object[] { strOperBy });
                //储值卡积分、储值记入返利
                if (TWays.Utils.ToDecimal(dtPayFlow.Rows[i]["PAY_WAY_IS_REBATE"]) == 1)
                {
                    decRebatePay = decRebatePay + decPay;
                }

                //储值支付
                if (strPayWayCode == "1004")
                {
                    // For pay way 1004, a sale and a return call the same saving update with
                    // mirrored signs. With PAY_AMT 50, a sale passes -50 then 50 as the second and
                    // third values, and a return passes 50 then -50. The flow insert is flagged 0
                    // for the sale and 1 for the return.
                    if (strSaleWay == "10211001")
                    {
                        //正常消费
                        strOperType = Constant.CST_VIP_POINT_SAVING_TYPE_POS_SAVING_PAY;
                        strOperDesc = Constant.VipPointSavingTypeSavingPayDescOperDesc;
                        // Nothing is written without a card id or with a zero amount. The flow row
                        // is inserted before the balance update, and both use the same card,
                        // storage and operator.
                        if (!string.IsNullOrEmpty(strPayCardId) && decPay != 0)
                        {
                            // This call receives a string array, so amount and points are passed
                            // as their decimal ToString text rather than as numbers.
                            ada.Execute(SqlText.insertVtSavingFlowFromPosSale,
                                        new string[]
                                            {
                                                strPayCardId, strPayCardRank, strStorageId, "0", strOperType,
                                                 strSheetCode, decPay.ToString(),
                                                decPoint.ToString(), strOperDesc, strOperBy, strOperBy,  operOrg
                                                
                                            });
                            ada.Execute(SqlText.updateVipSavingFromSavingPay,
                                        new object[] { 0, decPay*-1, decPay, strStorageId, strStorageId, strOperBy, strPayCardId });
                        }
                    }
                    else
                    {
                        //退货
                        strOperType = Constant.CST_VIP_POINT_SAVING_TYPE_POS_SAVING_RETURN;
                        strOperDesc = Constant.VipPointSavingTypeSavingReturnDescOperDesc;
                        // Same guard as the sale side: an empty card id or a zero amount writes
                        // nothing.
                        if (!string.IsNullOrEmpty(strPayCardId) && decPay != 0)
                        {
                            ada.Execute(SqlText.insertVtSavingFlowFromPosSale,
                                        new string[]
                                            {
                                                strPayCardId, strPayCardRank, strStorageId, "1", strOperType,
                                                 strSheetCode, decPay.ToString(),
                                                decPoint.ToString(), strOperDesc, strOperBy, strOperBy, operOrg
                                            });
                            ada.Execute(SqlText.updateVipSavingFromSavingPay,
                                        new object[] { 0, decPay, decPay * -1, strStorageId, strStorageId, strOperBy, strPayCardId });
                        }
                    }
                }
                else if (strPayWayCode == "1005")
                {
                    //会员卡积分付款
                    if (strSaleWay == "10211001")
                    {
                        //正常消费
                        strOperType = Constant.CST_VIP_POINT_SAVING_TYPE_POS_POINT_PAY;
                        strOperDesc = Constant.VipPointSavingTypePointPayDecOperDesc;
                        // Point payments test points, not amount. PAY_POINT 200 writes a point
                        // flow flagged 0, then calls updateVipPoint with 0 and -200. The non-sale
                        // side of 1005 writes nothing.
                        if (!string.IsNullOrEmpty(strPayCardId) && decPoint != 0)
                        {
                            ada.Execute(SqlText.insertVtPointFlowFromPosSale,
                                        new string[]
                                            {
                                                strPayCardId, strPayCardRank, strStorageId, "0", strOperType,
                                                 strSheetCode, decPay.ToString(),
                                                decPoint.ToString(), strOperDesc, strOperBy, strOperBy, operOrg
                                            });
                            ada.Execute(SqlText.updateVipPoint,
                                        new object[] { 0, decPoint*-1, strStorageId, strStorageId, strOperBy, strPayCardId });
                        }
                    }
                    else
                    {
                        //退货，较少使用不在用update实现更新积分
                    }
                }
                else if (strPayWayCode == "9001")
                {
                    //礼券、抵值券付款，修改券状态

                    strPosId = TWays.Utils.ToString(dtPayFlow.Rows[i]["POS_ID"]);
                    // Pay ways 9001 and 9007 run the identical updateGiftStatus call. Each passes
                    // the fixed status value 2 and uses PAY_CODE as the coupon key, whatever
                    // SALE_WAY is and without checking the amount.
                    strPayCode = TWays.Utils.ToString(dtPayFlow.Rows[i]["PAY_CODE"]);
                    ada.Execute(SqlText.updateGiftStatus,
                                new object[]
                                    {
                                        strOperBy, strStorageId, strSheetCode, strPosId, "2",
                                        strOperBy, operOrg, strPayCode
                                    });
                }
                else if (strPayWayCode == "9007")
                {
                    //大钞钞票类,修改券状态
                    strPosId = TWays.Utils.ToString(dtPayFlow.Rows[i]["POS_ID"]);
                    strPayCode = TWays.Utils.ToString(dtPayFlow.Rows[i]["PAY_CODE"]);
                    ada.Execute(SqlText.updateGiftStatus,
                               new object[]
                                    {
                                        strOperBy, strStorageId, strSheetCode, strPosId, "2",
                                        strOperBy, operOrg, strPayCode
                                    });
                }

                // A second if chain starts here instead of continuing the one above. Every pay way
                // code is a distinct literal, so a row still enters at most one branch across both
                // chains.
                if (strPayWayCode == "9005")
                {
                    //储值卡返利支付
                    if (strSaleWay == "10211001")
                    {
                        //正常消费,储值卡返利余额减少
                        strOperType = Constant.CST_VIP_POINT_SAVING_TYPE_REBATE_RED;
                        strOperDesc = "前台消费返利扣减";
                        // Pay way 9005 uses its own rebate update. With PAY_AMT 30, a sale passes
                        // -30 after a flow row flagged 0, and a return passes 30 after a flow row
                        // flagged 1. Here the description is a literal rather than a Constant.
                        if (!string.IsNullOrEmpty(strPayCardId) && decPay != 0)
                        {
                            ada.Execute(SqlText.insertVtSavingFlowFromPosSale,
                                        new string[]
                                            {
                                                strPayCardId, strPayCardRank, strStorageId, "0", strOperType,
                                                 strSheetCode, decPay.ToString(),
                                                decPoint.ToString(), strOperDesc, strOperBy, strOperBy, operOrg
                                            });
                            ada.Execute(SqlText.updateVipSavingFromRebatePay,
                                        new object[] { 0, decPay*-1, strStorageId, strStorageId, strOperBy, strPayCardId });
                        }
                    }
                    else
                    {
                        //退货，储值卡返利余额增加
                        strOperType = Constant.CST_VIP_POINT_SAVING_TYPE_REBATE_ADD;
                        strOperDesc = "前台退货返利退款增加";
                        if (!string.IsNullOrEmpty(strPayCardId) && decPay != 0)
                        {
                            ada.Execute(SqlText.insertVtSavingFlowFromPosSale,
                                        new string[]
                                            {
                                                strPayCardId, strPayCardRank, strStorageId, "1", strOperType,
                                                 strSheetCode, decPay.ToString(),
                                                decPoint.ToString(), strOperDesc, strOperBy, strOperBy, operOrg
                                            });
                            ada.Execute(SqlText.updateVipSavingFromRebatePay,
                                        new object[] { 0, decPay, strStorageId, strStorageId, strOperBy, strPayCardId });
                        }
                    }
                }
                else if (strPayWayCode == "8004")
                {
                    //支付宝
                    string strRequestParams = TWays.Utils.ToString(dtPayFlow.Rows[i]["OTHER1"]);
                    string strResponseParams = TWays.Utils.ToString(dtPayFlow.Rows[i]["OTHER2"]);
                    string strArgs = TWays.Utils.ToString(dtPayFlow.Rows[i]["OTHER3"]);
                    string strErrAndPay = TWays.Utils.ToString(dtPayFlow.Rows[i]["MEMO"]);
                    string strCouponCardId = TWays.Utils.ToString(dtPayFlow.Rows[i]["PAY_CODE"]);
                    // MEMO must contain a |. The part before the first | becomes the error number
                    // and the rest the error text, so 0|OK gives 0 and OK, and a|b|c gives a and
                    // b|c. Without any |, IndexOf returns -1 and Substring(0, -1) throws
                    // ArgumentOutOfRangeException; the same holds for OTHER1 and OTHER2.
                    string strErrNo = strErrAndPay.Substring(0, strErrAndPay.IndexOf("|"));
                    string strErrText = strErrAndPay.Substring(strErrAndPay.IndexOf("|") + 1);
                    // OTHER1 splits at the first | into the seller and buyer values and OTHER2
                    // into bank type and trade number. OTHER3 is kept whole as the request body.
                    string strReqSellerEmail = strRequestParams.Substring(0, strRequestParams.IndexOf("|"));
                    string strReqBuyerEmail = strRequestParams.Substring(strRequestParams.IndexOf("|") + 1);
                    string strResBankType = strResponseParams.Substring(0, strResponseParams.IndexOf("|"));
                    string strResAlipayTradeNo = strResponseParams.Substring(strResponseParams.IndexOf("|") + 1);
                    string strReqBody = strArgs;
                    // NUM1 and NUM2 give the batch number and notification value. They are read,
                    // and the strings parsed, even when a zero amount means nothing is written.
                    decimal decBatchNo = TWays.Utils.ToDecimal(dtPayFlow.Rows[i]["NUM1"]);
                    decimal decReqNotification = TWays.Utils.ToDecimal(dtPayFlow.Rows[i]["NUM2"]);
                    // The io type is 1 on a sale and 0 otherwise, paired with the IN or OUT
                    // operation type and description from Constant.
                    if (strSaleWay == "10211001")
                    {
                        strOperType = Constant.CST_ALIPAY_OPER_TYPE_IN;
                        strOperDesc = Constant.AlipayOperTypeInOperDesc;
                        strIoType = "1";
                    }
                    else
                    {
                        strOperType = Constant.CST_ALIPAY_OPER_TYPE_OUT;
                        strOperDesc = Constant.AlipayOperTypeOutOperDesc;
                        strIoType = "0";
                    }
                    if (decPay != 0)
                    {
                        // The nineteen values follow the placeholder order of insertLtAlipayFlow.
                        // The storage id appears in both the second and the last position.
                        ada.Execute(SqlText.insertLtAlipayFlow,
                                    new object[] { decBatchNo, strStorageId, strIoType,
                                                    strOperType, decReqNotification, strSheetCode,
                                                    strCouponCardId, strErrNo, strErrText, strReqBody,
                                                    strReqBuyerEmail, strReqSellerEmail, strResAlipayTradeNo, strResBankType,
                                                    decPay, strOperDesc, strOperBy, strOperBy, strStorageId });
                    }
                }
                else if (strPayWayCode == "8005")
                {
                    //支付宝返回
                    if (strSaleWay == "10211001")
                    {
                        strOperType = Constant.CST_ALIPAY_OPER_TYPE_RE_IN;
                        strOperDesc = Constant.AlipayOperTypeReInOperDesc;
                        strIoType = "1";
                    }
                    else
                    {
                        strOperType = Constant.CST_ALIPAY_OPER_TYPE_RE_OUT;
                        strOperDesc = Constant.AlipayOperTypeReOutOperDesc;
                        strIoType = "0";
                    }
                    if (decPay != 0)
                    {
                        // Pay way 8005 reads no gateway columns, so batch 0, notification 2 and
                        // empty strings fill those slots, while amount, operator and storage are
                        // kept. The array keeps the same nineteen-slot shape as the 8004 call.
                        ada.Execute(SqlText.insertLtAlipayFlow,
                                    new object[] { 0, strStorageId, strIoType,
                                                    strOperType, 2, strSheetCode,
                                                    "", "", "", "",
                                                    "", "", "", "",
                                                    decPay, strOperDesc, strOperBy, strOperBy, strStorageId });
                    }
                }
                else if (strPayWayCode == "8007")
                {
                    //微信
                    string strArgs = TWays.Utils.ToString(dtPayFlow.Rows[i]["OTHER1"]);
                    string strRequestParams = TWays.Utils.ToString(dtPayFlow.Rows[i]["OTHER2"]);
                    string strResponseParams = TWays.Utils.ToString(dtPayFlow.Rows[i]["OTHER3"]);
                    string strCouponCardId = TWays.Utils.ToString(dtPayFlow.Rows[i]["PAY_CODE"]);
                    // Pay way 8007 lays its columns out differently from 8004. OTHER1 holds error
                    // number|error text, OTHER2 holds auth code|bank type, and OTHER3 is taken
                    // whole as the transaction id. Each split value needs a |, otherwise Substring
                    // throws.
                    string strErrNo = strArgs.Substring(0, strArgs.IndexOf("|"));
                    string strErrText = strArgs.Substring(strArgs.IndexOf("|") + 1);
                    string strOnlyAuthCode = strRequestParams.Substring(0, strRequestParams.IndexOf("|"));
                    string strBankType = strRequestParams.Substring(strRequestParams.IndexOf("|") + 1);
                    string strTransactionId = strResponseParams;
                    decimal decBatchNo = TWays.Utils.ToDecimal(dtPayFlow.Rows[i]["NUM1"]);
                    if (strSaleWay == "10211001")
                    {
                        strOperType = Constant.CST_WEIXINPAY_OPER_TYPE_IN;
                        strOperDesc = Constant.WeixinPayOperTypeInOperDesc;
                        strIoType = "1";
                    }
                    else
                    {
                        strOperType = Constant.CST_WEIXINPAY_OPER_TYPE_OUT;
                        strOperDesc = Constant.WeixinPayOperTypeOutOperDesc;
                        strIoType = "0";
                    }
                    if (decPay != 0)
                    {
                        // Fifteen values in statement order; the transaction id sits just before
                        // the closing storage id.
                        ada.Execute(SqlText.insertLtWeixinPayFlow,
                                    new object[] { decBatchNo, strStorageId, strIoType,
                                                    strOperType, strSheetCode, strCouponCardId,
                                                    strBankType, strErrText, strErrNo,
                                                    decPay, strOperDesc, strOperBy, strOperBy, strTransactionId, strStorageId });
                    }
                }
                else if (strPayWayCode == "9003")
                {
                    //一卡通
                    if (strSaleWay == "10211001")
                    {
                        //正常消费
                        strPayCode = TWays.Utils.ToString(dtPayFlow.Rows[i]["PAY_CODE"]);
                        // Pay way 9003 acts only on sales with a non-empty PAY_CODE; returns and
                        // empty codes write nothing.
                        if (!string.IsNullOrEmpty(strPayCode))
                        {
                            string returnOrSale = "";
                            // A hyphen anywhere in PAY_CODE sets the use flag to 0, otherwise to
                            // 1, so ABC-01 gives 0 and ABC01 gives 1. Only the 1 case goes on to
                            // change the coupon status below.
                            if (strPayCode.Contains("-"))
                            {
                                returnOrSale = "0";
                            }
                            else
                            {
                                returnOrSale = "1";
                            }
                            // NUM1 to NUM3, OTHER2 and OTHER3 are passed as the raw column
                            // objects, without conversion.
                            ada.Execute(SqlText.insertGcouponTotalUse,
                                new object[] { dtPayFlow.Rows[i]["NUM1"], dtPayFlow.Rows[i]["NUM2"],
                                              dtPayFlow.Rows[i]["NUM3"], returnOrSale, strSheetCode, strOperBy, strOperBy, strPayCode,
                                              dtPayFlow.Rows[i]["OTHER2"], dtPayFlow.Rows[i]["OTHER3"] });
                            string vipCardId = TWays.Utils.ToString(dtPayFlow.Rows[i]["SALE_CARD_ID"]);
                            // A member-use row is added only when the sale carries a SALE_CARD_ID.
                            // It gets the total-use values with that card id placed first.
                            if (!string.IsNullOrEmpty(vipCardId))
                            {
                                ada.Execute(SqlText.insertGcouponVipUse,
                                    new object[] { vipCardId, dtPayFlow.Rows[i]["NUM1"],
                                                  dtPayFlow.Rows[i]["NUM2"],
                                                  dtPayFlow.Rows[i]["NUM3"], returnOrSale, strSheetCode, strOperBy, strOperBy, strPayCode,
                                                  dtPayFlow.Rows[i]["OTHER2"], dtPayFlow.Rows[i]["OTHER3"] });
                            }
                            // updateOnlyCouponStatus gets status 2 and the POS_ID read at the top
                            // of this row's pass.
                            if (returnOrSale == "1")
                            {
                                //消费 更新劵的状态
                                ada.Execute(SqlText.updateOnlyCouponStatus,
                                            new object[]
                                                {
                                                    strOperBy, strStorageId, strSheetCode, strPosId, "2",
                                                    strOperBy, strPayCode
                                                });
                            }
                        }
                    }
                }
                //银联扫码
                else if (strPayWayCode == "8009")
                {
                    //银联二维码
                    string strArgs = Utils.ToString(dtPayFlow.Rows[i]["OTHER1"]);
                    string strRequestParams = Utils.ToString(dtPayFlow.Rows[i]["OTHER2"]);
                    string strResponseParams = Utils.ToString(dtPayFlow.Rows[i]["OTHER3"]);
                    string strCouponCardId = Utils.ToString(dtPayFlow.Rows[i]["PAY_CODE"]);
                    // Pay way 8009 splits OTHER1 into error number and text, and OTHER2 into
                    // transaction id and out trade id, each at the first |. OTHER3 goes in whole
                    // as the response. A value without | makes Substring throw.
                    string strErrNo = strArgs.Substring(0, strArgs.IndexOf("|"));
                    string strErrText = strArgs.Substring(strArgs.IndexOf("|") + 1);
                    string strTransactionId = strRequestParams.Substring(0, strRequestParams.IndexOf("|"));
                    string strOutTradeId = strRequestParams.Substring(strRequestParams.IndexOf("|") + 1);

                    // NUM1 is read with Utils.ConvertToDecimal here, unlike the ToDecimal calls in
                    // the other branches.
                    decimal decBatchNo = Utils.ConvertToDecimal(dtPayFlow.Rows[i]["NUM1"]);
                    string strBankType = Utils.ToString(dtPayFlow.Rows[i]["OTHER5"]); //微信或者是支付宝 或者 银联二维码       
                    string strUmsName = Utils.ToString(dtPayFlow.Rows[i]["OTHER6"]); // Nhpay Wxpay AlipayXMF
                    
                    if (strSaleWay == "10211001")
                    {
                        strOperType = Constant.CST_UMSPAY_OPER_TYPE_IN;
                        strOperDesc = Constant.UmsPayOperTypeInOperDesc;
                        strIoType = "1";
                    }
                    else
                    {
                        strOperType = Constant.CST_UMSPAY_OPER_TYPE_OUT;
                        strOperDesc = Constant.UmsPayOperTypeOutOperDesc;
                        strIoType = "0";
                    }
                    if (decPay != 0)
                    {
                        // Twenty values; two empty strings fill the slots before the closing
                        // storage id.
                        ada.Execute(SqlText.insertLtUmsPayFlow,
                                    new object[] { decBatchNo, strStorageId, strIoType,
                                                    strOperType, strSheetCode, strCouponCardId,
                                                    strResponseParams, strErrNo, strErrText,
                                                    decPay, strOperDesc, strOperBy, strOperBy, strOutTradeId, strTransactionId, strBankType, strUmsName, "", "", strStorageId });

                        // Both follow-up statements are keyed by PAY_CODE and run only when the
                        // amount is nonzero. The insertLtOnlineRecBak call is issued before
                        // deleteLtOnlineRec.
                        ada.Execute(SqlText.insertLtOnlineRecBak, new object[] { strOperBy, strCouponCardId });
                        ada.Execute(SqlText.deleteLtOnlineRec, new object[] { strCouponCardId });

                    }
                }
            }

            // The loop above has already written every payment row before this single call runs
            // the sheet-level statements. It uses the last row that is not deleted: with 3 rows
            // and the last deleted, lastIndex goes 2, 1. An empty table gives -1 and the indexer
            // throws.
            int lastIndex = dtPayFlow.Rows.Count - 1;
            while (lastIndex > 0 && dtPayFlow.Rows[lastIndex].RowState == DataRowState.Deleted)
                lastIndex--;
            DataRow rowPayFlow = dtPayFlow.Rows[lastIndex];
            // The DataRow argument selects the row overload, so this is not a recursive call.
            DOSavePosPay(rowPayFlow, ada);
        }

        // 更新储值会员积分、消费金额、销售
        public static void DOSavePosPay(DataRow drParams, IDataAccess ada)
        {
            // Does the per-sheet work for one row. It first updates the sheet detail from items,
            // then posts member points and merges stock by sale direction. It then refreshes sheet
            // prices, pay amounts, cost and supplier, and finally writes the IT flow and
            // processing records in that order.
            string strStorageId = TWays.Utils.ToString(drParams["STORAGE_ID"]);   // 仓库
            string strSheetCode = TWays.Utils.ToString(drParams["SHEET_CODE"]);   // 订单号
            string strPayCardId = TWays.Utils.ToString(drParams["SALE_CARD_ID"]); // 会员卡号
            string strOperBy = TWays.Utils.ToString(drParams["CREATE_BY"]);   //更新人
            string strPayCardRank = TWays.Utils.ToString(drParams["SALE_CARD_RANK"]);   //卡级别
            decimal decPoint = TWays.Utils.ToDecimal(drParams["SALE_POINT"]);   //消费积分
            string strSaleWay = TWays.Utils.ToString(drParams["SALE_WAY"]);   // 消费方向
            decimal decPaySum = TWays.Utils.ToDecimal(drParams["SALE_AMT"]);   //消费金额
            string strOperType = string.Empty;
            string strIoType = string.Empty;
            
            //消费或者退货中的消费积分
            string strOperType1 = Constant.CST_VIP_POINT_SAVING_TYPE_POS_SALE_POINT;
            //操作部门
            string operOrg = ada.QueryScalar("SELECT ORG_ID FROM GM_USER WHERE USER_ID = :1", new object[] { strOperBy });

            //在这里算日清库存    
            ada.Execute(SqlText.updateLtSheetDetaiInfoFromItem.ToUpper(), new object[] { strOperBy, strStorageId, strSheetCode, strStorageId, strSheetCode, strSheetCode });
            // A sale, SALE_WAY 10211001, gives the IT flow oper type 10061028 with io 0 and runs
            // mergeUpdateDecStock. Any other value gives 10061029 with io 1 and runs
            // mergeUpdateAddStock. Stock is merged even without a member card.
            if (strSaleWay == "10211001")
            {
                strOperType = "10061028";
                strIoType = "0";
                //正常消费订单
                if (!string.IsNullOrEmpty(strPayCardId) && decPoint != 0)
                {
                    // Points are posted only with a card and a nonzero SALE_POINT. For 120 points,
                    // a flow flagged 1 is inserted and 120 is passed as both of the first two
                    // values of updateVipPoint.
                    ada.Execute(SqlText.insertVtPointFlowFromPosSale,
                                new object[]
                                    {
                                        strPayCardId, strPayCardRank, strStorageId, "1", strOperType1,
                                        strSheetCode, decPaySum,
                                        decPoint, Constant.VipPointSavingTypeSalePointIncOperDesc, strOperBy, strOperBy, operOrg
                                    });
                    ada.Execute(SqlText.updateVipPoint,
                                new object[] { decPoint, decPoint, strStorageId, strStorageId, strOperBy, strPayCardId });
                }
                ada.Execute(SqlText.mergeUpdateDecStock,
                                new object[] 
                                {
                                    strSheetCode, strStorageId, strOperBy, strStorageId, strOperBy, strOperBy
                                });
            }
            else
            {
                //退货
                decimal decRetPoint = decPoint * -1;
                strOperType = "10061029";
                strIoType = "1";
                // A return with 120 points inserts a flow flagged 0 that still carries the
                // positive 120, then passes 0 and -120 to updateVipPoint.
                if (!string.IsNullOrEmpty(strPayCardId) && decPoint != 0)
                {
                    ada.Execute(SqlText.insertVtPointFlowFromPosSale,
                                new object[]
                                    {
                                        strPayCardId, strPayCardRank, strStorageId, "0",
                                      strOperType1,
                                        strSheetCode, decPaySum,
                                        decPoint, Constant.VipPointSavingTypeSalePointDecOperDesc, strOperBy, strOperBy, operOrg
                                    });
                    ada.Execute(SqlText.updateVipPoint,
                                new object[] { 0, decRetPoint, strStorageId, strStorageId, strOperBy, strPayCardId });
                }

                ada.Execute(SqlText.mergeUpdateAddStock,
                        new object[] 
                                {
                                    strSheetCode, strStorageId, strOperBy, strStorageId, strOperBy, strOperBy
                                });
            }
            
            //更新订单支付金额
            ada.Execute(SqlText.updatePosSheetRealPrice, new object[] { strSheetCode, strSheetCode, strSheetCode, strSheetCode, strSheetCode });
            // These sheet-level updates are keyed only by the sheet code, so they run on every
            // call whether or not a member card is present.
            ada.Execute(SqlText.updatePayFlowRealAmt, new object[] { strSheetCode, strSheetCode });			
            ada.Execute(SqlText.updateSheetCostPrice, 
                new object[]{ strStorageId, strStorageId, strSheetCode });

            ada.Execute(SqlText.updateSheetSupId,
                        new object[]
                                {
                                    strSheetCode
                                });

            //插入it记录表
            ada.Execute(SqlText.insertItFlow,
                    new object[]
                                {
                                    strOperType, strIoType, strOperBy, strStorageId, strSheetCode
                                }
                    );
            //插入pos订单成功处理表和未同步SAP口
            ada.Execute(SqlText.insertLtPosBatProcRec.ToUpper(),
                  new object[]
                                {
                                     "0"   //订单更新标识
                                    , strSheetCode
                                }
                                );
            // Only storages whose organisation type is 10011004 get the extra insertLtPosSyncSap
            // row, for sales and returns alike.
            string strOrgType = ada.QueryScalar(SqlText.selectOrgTypeByStorageId, new object[] { strStorageId });
            if (strOrgType == "10011004")
            {
                //是加盟零售发送给SAP，正常和退货都发送
                ada.Execute(SqlText.insertLtPosSyncSap.ToUpper(),new object[] { strSheetCode, strOperBy, strOperBy });
            }
        }

        // 会员返利
        public static void DOSavePosRebate(DataRow drParams, decimal decPayAmt, IDataAccess ada)
        {
            // Only a positive amount can earn a rebate; zero or negative returns before any query.
            // The operator organisation is fetched before the card check, so an empty SALE_CARD_ID
            // still runs that lookup first.
            if (decPayAmt <=0)
                return;
            string strStorageId = TWays.Utils.ToString(drParams["STORAGE_ID"]);   // 仓库
            string strSheetCode = TWays.Utils.ToString(drParams["SHEET_CODE"]);   // 订单号
            string strPayCardId = TWays.Utils.ToString(drParams["SALE_CARD_ID"]); // 会员卡号
            string strOperBy = TWays.Utils.ToString(drParams["CREATE_BY"]);   //更新人
            string strSaleWay = TWays.Utils.ToString(drParams["SALE_WAY"]);   // 消费方向
            string strOperOrgId = string.Empty;


            //得到操作人部门
            string operOrg = ada.QueryScalar("SELECT ORG_ID FROM GM_USER WHERE USER_ID = :1", new object[] { strOperBy });

            if (string.IsNullOrEmpty(strPayCardId))
                return;
            // Only sales earn rebates; any other SALE_WAY ends the method without writes.
            if (strSaleWay == "10211001")
            {
                // The first-level rate comes from config code 2003 and the second-level rate from
                // 2004. A missing config gives 0, and therefore no rebate.
                decimal decRebateRate1 = GetRebateRate("2003", ada);
                decimal decRebateRate2 = GetRebateRate("2004", ada);
                DataSet ds = ada.Query(SqlText.selectBmStorageForOrg.ToUpper(), new object[] { strStorageId });
                // The storage's ORG_ID becomes the storage value of the rebate flow rows. An empty
                // result makes Rows[0] throw.
                strOperOrgId = TWays.Utils.ToString(ds.Tables[0].Rows[0]["ORG_ID"]);

                DataSet dsCard = ada.Query(SqlText.selectVmCardInfoForRebateCard.ToUpper(), new object[] { strPayCardId });
                // A rebate needs a card row with a non-empty PARENT_CARD_ID; cards without one get
                // nothing.
                if (dsCard != null && dsCard.Tables[0].Rows.Count > 0 && !string.IsNullOrEmpty(TWays.Utils.ToString(dsCard.Tables[0].Rows[0]["PARENT_CARD_ID"])))
                {
                    string strCardType = TWays.Utils.ToString(dsCard.Tables[0].Rows[0]["PARENT_CARD_TYPE"]);
                    // Only a parent whose card type is 10401002 is credited. The grandparent is
                    // considered only inside this branch, after the parent's rebate is positive.
                    if (strCardType == "10401002")
                    {
                        //计算上级会员返利
                        decimal decRebate = decPayAmt * decRebateRate1;
                        string strParentVipId = TWays.Utils.ToString(dsCard.Tables[0].Rows[0]["PARENT_CARD_ID"]);
                        string strParentVipCardRank = TWays.Utils.ToString(dsCard.Tables[0].Rows[0]["PARENT_CARD_RANK"]);                        
                        if (decRebate > 0)
                        {
                            ada.Execute(SqlText.insertVtSavingFlowFromPosSale,
                                new object[]
                            {
                               strParentVipId, strParentVipCardRank, strOperOrgId, "1", Constant.CST_VIP_POINT_SAVING_TYPE_REBATE_ADD                                    
                                , strSheetCode, decRebate, 0, "前台消费一级推荐人返利增加", strOperBy, strOperBy, operOrg
                            });
                            ada.Execute(SqlText.updateVipSavingFromRebateForSale,
                            new object[] { decRebate,decRebate,strOperBy,strParentVipId });
                            string strGrandPaVipCardType = TWays.Utils.ToString(dsCard.Tables[0].Rows[0]["GRANDPA_CARD_TYPE"]);
                            // With a second-level rate of 0.02, the same 200 gives 4 for the
                            // grandparent. It is credited only if that card's type is 10401002 and
                            // the result is above 0.
                            if (strGrandPaVipCardType == "10401002")
                            {
                                //计算上上级会员返利
                                decimal decRebate2 = decPayAmt * decRebateRate2;
                                string strGrandPaVipCard = TWays.Utils.ToString(dsCard.Tables[0].Rows[0]["GRANDPA_CARD_ID"]);
                                string strGrandPaVipCardRank = TWays.Utils.ToString(dsCard.Tables[0].Rows[0]["GRANDPA_CARD_RANK"]);
                                if (decRebate2>0)
                                {
                                    ada.Execute(SqlText.insertVtSavingFlowFromPosSale,
                                        new object[]
                                {
                                    strGrandPaVipCard, strGrandPaVipCardRank, strOperOrgId, "1", Constant.CST_VIP_POINT_SAVING_TYPE_REBATE_ADD                                    
                                   , strSheetCode, decRebate2, 0, "前台消费二级推荐人返利增加", strOperBy, strOperBy, operOrg
                                });
                                    ada.Execute(SqlText.updateVipSavingFromRebateForSale,
                                new object[] { decRebate2,decRebate2,strOperBy,strGrandPaVipCard });
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns CONFIG_VALUE from the first row for the given config code, or 0 when the set is
        /// null or has no rows. A 0 rate makes every rebate computed from it 0, and the &gt; 0
        /// checks then skip it.
        /// </summary>
        private static decimal GetRebateRate(string strConfigCode, IDataAccess ada)
        {
            decimal decVal = 0;
            DataSet ds = ada.Query(SqlText.selectVmCardConfigForRebate.ToUpper(), new object[] { strConfigCode });
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                decVal = TWays.Utils.ToDecimal(ds.Tables[0].Rows[0]["CONFIG_VALUE"]);
            }
            return decVal;
        }

        /// <summary>
        /// 押金订单审核
        /// </summary>
        /// <param name="dtPayFlow"></param>
        /// <param name="ada"></param>
        public static void DOODAudit (DataTable dtPayFlow, IDataAccess ada)
        {
            // Only the first row is read, and an empty table throws. MASTER_ID serves as the
            // storage and TARGET_ID as the card. One merge statement writes the deposit flow, with
            // storage, card and operator repeated to fill its eleven placeholders.
            DataRow drParams = dtPayFlow.Rows[0];
            string strStorageId = TWays.Utils.ToString(drParams["MASTER_ID"]);   // 仓库
            string strPayCardId = TWays.Utils.ToString(drParams["TARGET_ID"]); // 会员卡号
            string strOperBy = TWays.Utils.ToString(drParams["CREATE_BY"]);   //更新人
            string strOrderType = TWays.Utils.ToString(drParams["SHEET_TYPE"]);   //订单状态
            string strOrderNo = TWays.Utils.ToString(drParams["SHEET_CODE"]);   //订单单号

            ada.Execute(SqlText.mergeUpdateDepositFlow, new object[] {
            strStorageId, strPayCardId, strStorageId, strOperBy, strStorageId, strOrderNo, strOrderType, strPayCardId, strStorageId, strOperBy, strOperBy });
        }

        /// <summary>
        /// 押金订单反审核
        /// </summary>
        /// <param name="dtPayFlow"></param>
        /// <param name="ada"></param>
        public static void DOODRetrun(DataTable dtPayFlow, IDataAccess ada)
        {
            // Deletes deposit flow rows matched by the card and storage taken from the first row.
            // No other column is read, and an empty table throws.
            DataRow drParams = dtPayFlow.Rows[0];
            string strStorageId = TWays.Utils.ToString(drParams["MASTER_ID"]);   // 仓库
            string strPayCardId = TWays.Utils.ToString(drParams["TARGET_ID"]); // 会员卡号
            ada.Execute(SqlText.deleteLtDepositFlow, new object[] { strPayCardId, strStorageId });
        }
    }
}
