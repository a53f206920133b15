/*
 * Runs the database side of delivery documents: saving, deleting, auditing, terminating and
 * generating sheets. Each routine reads header values from row 0 of a master DataTable and sends a
 * fixed sequence of SqlText statements through the caller's IDataAccess. Some statements bind
 * values as positional parameters; others have the values merged into upper-cased text with
 * string.Format. The save and generate routines check available stock per item and throw an
 * Exception when it is short, stopping part-way through the sequence. DODmGenerate builds outbound
 * sheets from a prepare document, then runs DODOSave and DODoAudit on each one and may call
 * DODmGeneratePo. Nothing here opens or commits a transaction, so earlier statements are undone
 * only if the caller's data access does so.
 */
using System;
using System.Data;
using TWays.Data;
using Soldafen.Service.DE;
using TWays.Core;

namespace Soldafen.Service.DBAccess.Delivery
{
    /// <summary>
    /// Every member is static and the class has no fields, so each call depends only on its
    /// arguments and the current database contents.
    /// </summary>
    public class BusiUtils
    {
        #region 配送单审核处理（入库）
        /// <summary>
        /// 配送入库单审核处理
        /// </summary>
        /// <param name="dtMaster">入库单主表记录</param>
        /// <param name="ada">DataAccess</param>
        public static void DODiAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Only row 0 of dtMaster is read: an empty table throws on Rows[0], and any further
            // rows are ignored. The same holds for every method below.
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            string strVocherId = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string strVocherCode = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            string strOrgId = TWays.Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);
            // The argument arrays are positional. Their order and repeats, such as strVocherId
            // twice here or decStorageId and decUserId twice on the next lines, must match the
            // placeholders of the SqlText statement exactly.
            ada.Execute(SqlText.updateSheetVCostPriceByValidPrice, new object[] { decMasterId });
            ada.Execute(SqlText.updateSheetVCostPriceForDtSheet, new object[] { strVocherId, strVocherId, decMasterId });
            // Stock for the receiving storage is merged only after the sheet's prices are set by
            // the two statements above. Cost prices are then written back to the sheet on the next
            // line, with the storage id given twice.
            ada.Execute(SqlText.mergeStorageForDtIn, new object[] { decMasterId, decStorageId, decUserId, decStorageId, decUserId, decUserId });
            // This statement, with this argument order, is also run by DOSDAudit, DOSYAudit and
            // DODSAudit. A change to its placeholders affects all four audits.
            ada.Execute(SqlText.updateSheetCostPriceForDtSheet,new object[]{decUserId,decStorageId,decStorageId, decMasterId});
            // The transaction record for the organisation is merged before the flow rows that
            // follow are inserted for the same master and sheet type.
            ada.Execute(SqlText.mergeItTransOrgForDI, new object[] { decMasterId, decSheetType, strOrgId, decUserId, decUserId, decUserId });
            // This is passed as the last value of the flow insert. Audits pass "2", and
            // DODSTerminate passes "4".
            string strHdQXDType = "2";
            // This is an ordinal, case-sensitive prefix test on the source voucher code, so "sr"
            // does not match. An empty VOUCHER_CODE matches neither SR nor SD and takes the else
            // branch.
            if (strVocherCode.StartsWith("SR", StringComparison.Ordinal))
            {//门店收货
                // Inbound audits pass "0" as the first flow value, while DOSDAudit and DODSAudit
                // pass "1". Only the description text differs between the two branches here.
                ada.Execute(SqlText.insertItTransFlowOrgForDI, new object[] { "0", "门店退货直调收货单审核", decUserId, decUserId, decMasterId, decSheetType, strHdQXDType });
            }
            else
            {
                ada.Execute(SqlText.insertItTransFlowOrgForDI, new object[] { "0", "直调收货单审核", decUserId, decUserId, decMasterId, decSheetType, strHdQXDType });
            }
            // The detail flow rows are written against the receiving storage, after the stock
            // merge has already run for it.
            ada.Execute(SqlText.insertItFlowDtSheetForIn, new object[] { decUserId, decUserId, decMasterId, decStorageId });
            //5、如果是配送出库单审核时，回写出库单的出库状态；
            if (strVocherCode.StartsWith("SD", StringComparison.Ordinal))
            {//配送出库单
                // Here the template is upper-cased first and the values are then merged into the
                // text with string.Format. The embedded values are not upper-cased, and they are
                // not bound as parameters.
                ada.Execute(string.Format(SqlText.UpdateVoucherDcSheetStatus.ToUpper(), decMasterId, decUserId));
            }
            //6、门店直配(總及門店配送)时，如果生成原单ID有值时，回写原订单的相关累计配送数量(不管直配或配送都回写原单数量)、原单状态
            if (!string.IsNullOrEmpty(strVocherId))
            {
                // This runs only when VOUCHER_ID is non-empty. It updates the source order's
                // accumulated quantity, then the source sheet status through the SR-specific or
                // general statement.
                ada.Execute(string.Format(SqlText.updateVoucherDtOrderQty.ToUpper(), decMasterId, strVocherId, decUserId));
                if (strVocherCode.StartsWith("SR", StringComparison.Ordinal))
                {
                    // The SR variant of the status update takes the same two values as the general
                    // one in the else branch.
                    ada.Execute(string.Format(SqlText.updateVoucherDtInSheetStatusForSr.ToUpper(), strVocherId, decUserId));
                }
                else
                {
                    // This branch covers every non-SR voucher code, including SD and an empty
                    // code.
                    ada.Execute(string.Format(SqlText.updateVoucherDtInSheetStatus.ToUpper(), strVocherId, decUserId));
                }

            }
            //进项差异单
            if (strVocherCode.StartsWith("SR", StringComparison.Ordinal))
            {
                // GenerateDiff re-reads its values from the same dtMaster row. It creates a
                // difference sheet only when VOUCHER_ID is set and its count query finds rows.
                GenerateDiff(dtMaster, ada);
            }
            //15.暂估处理
            ada.Execute(string.Format(SqlText.insertFtPayOrgFlow, new object[] { "0", decMasterId, strOrgId, decUserId }));


        }
        #endregion


        /// <summary>
        /// 配送差异单审核处理（直配入库）
        /// </summary>
        /// <param name="dtMaster">入库单主表记录</param>
        /// <param name="ada">DataAccess</param>
        public static void DODdAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Both sides of the difference are read: STORAGE_ID and ORG_ID for one side,
            // D_STORAGE_ID and D_ORG_ID for the other. No step in this method is conditional.
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decInStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decOutStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["D_STORAGE_ID"]);
            decimal decInOrgId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["ORG_ID"]);
            decimal decOutOrgId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["D_ORG_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            string strVocherId = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string strVocherCode = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            //差异单直配出库，进项调整单 OUT IN 
            //配送机构库存 
            ada.Execute(SqlText.mergeStorageForDiffOutInOrg, new object[] { decMasterId, decInStorageId, decUserId, decInStorageId, decUserId, decUserId });
            //目标机构库存
            ada.Execute(SqlText.mergeStorageForDiffInInOrg, new object[] { decMasterId, decInStorageId, decUserId, decInStorageId, decUserId, decUserId });
            //差异单直配出库，配送调出单   OUT  OUT
            ada.Execute(SqlText.mergeStorageForDiffOutOutOrg, new object[] { decMasterId, decOutStorageId, decUserId, decOutStorageId, decUserId, decUserId });
            //目标机构库存
            ada.Execute(SqlText.mergeStorageForDiffInOutOrg, new object[] { decMasterId, decOutStorageId, decUserId, decOutStorageId, decUserId, decUserId });
            //回写差异单中各明细行的最新成本价
            ada.Execute(SqlText.updateSheetCostPriceForDiffSheet, new object[] { decInStorageId, decInStorageId, decMasterId, decInOrgId });
            // This is the same cost-price statement as the previous one, run again for the other
            // storage and organisation. The pair together updates both sides of each
            // difference-sheet line.
            ada.Execute(SqlText.updateSheetCostPriceForDiffSheet, new object[] { decOutStorageId, decOutStorageId, decMasterId, decOutOrgId });
            // The transaction record is keyed to the STORAGE_ID side's organisation (decInOrgId),
            // not the D_ORG_ID side.
            ada.Execute(SqlText.mergeItTransOrgForDD, new object[] { decMasterId, decSheetType, decInOrgId, decUserId, decUserId, decUserId });
            string strHdQXDType = "2";
            // The type value "2" matches the audit routines. The first value "0" matches
            // DODiAudit's flow insert.
            ada.Execute(SqlText.insertItTransFlowOrgForDD, new object[] { "0", "直调差异单审核", decUserId, decUserId, decMasterId, decSheetType, strHdQXDType });
            // Flow detail rows are written once for the inbound storage and once, on the next
            // line, for the outbound storage, with identical argument layouts.
            ada.Execute(SqlText.insertItFlowDiffSheetInOrg, new object[] { decUserId, decUserId, decMasterId, decInStorageId });
            // This completes the stock-flow writes. The payment-flow statements after it use
            // string.Format instead of bound parameters.
            ada.Execute(SqlText.insertItFlowDiffSheetOutOrg, new object[] { decUserId, decUserId, decMasterId, decOutStorageId });
            //总部负责执行付款类型
            ada.Execute(string.Format(SqlText.insertFtPayOrgFlowDiffHDPay, "0", decMasterId, decUserId));
            //门店负责执行付款类型
            ada.Execute(string.Format(SqlText.insertFtPayOrgFlowDiffShopPay, "0", decMasterId, decUserId));
        }

        #region 生成进项差异单
        /// <summary>
        /// 生成进项差异单
        /// </summary>
        /// <param name="dtMaster">入库单主表记录</param>
        /// <param name="ada">DataAccess</param>
        public static void GenerateDiff(DataTable dtMaster, IDataAccess ada)
        {
            // This is called by DODiAudit only for SR voucher codes, but it is public and repeats
            // its own VOUCHER_ID check.
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            string strSheetCode = TWays.Utils.ToString(dtMaster.Rows[0]["SHEET_CODE"]);
            string strVocherId = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string strVocherCode = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            // A sheet code is requested with a fixed sheet-type code before it is known whether a
            // difference sheet will be created. GetSheetCode therefore runs even when the count
            // below is zero.
            string strCodeDi = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode("10061051", decUserId.ToString());
            if (!string.IsNullOrEmpty(strVocherId))
            {
                // The count query takes the voucher id twice plus the master id. Rows[0][0]
                // requires at least one result row, and Convert.ToDecimal throws on DBNull.
                DataSet ds = ada.Query(SqlText.selectDiffCount, new object[] { strVocherId, strVocherId, decMasterId });
                decimal decDiffCount = Convert.ToDecimal(ds.Tables[0].Rows[0][0]);
                // Any positive count triggers creation. A count of 0 skips everything, and the
                // sheet code obtained above is not used.
                if (decDiffCount > 0)
                {
                    // A new difference master id is fetched with no parameters. It is used for the
                    // master, the detail rows, the status log and the totals.
                    DataSet dsDiffMasterId = ada.Query(SqlText.selectDtDiffMasterID, null);
                    decimal decDiffMasterId = Convert.ToDecimal(dsDiffMasterId.Tables[0].Rows[0][0]);
                    // The master is inserted first, with the new code, the fixed type code and the
                    // inbound sheet's id and code. The detail rows on the next line reference it
                    // by decDiffMasterId.
                    ada.Execute(SqlText.convertDiToDiffMaster, new object[] { decDiffMasterId, strCodeDi, "10061051", decMasterId, strSheetCode, decUserId, decUserId, decMasterId });
                    ada.Execute(SqlText.convertDiToDiffDetail, new object[] { decDiffMasterId, decMasterId, decUserId, decUserId, strVocherId, strVocherId, decMasterId });
                    // The status log records a move from "0" to "0", so the new difference sheet
                    // starts unaudited.
                    ada.Execute(SqlText.insertDdSheetStatusLog.ToUpper(), new object[] { decDiffMasterId, "0", "0", decUserId, decUserId });
                    // The totals update runs last, after the detail rows exist, and receives only
                    // the new master id.
                    ada.Execute(SqlText.updateDiffSheetQtyAmt.ToUpper(), new object[] { decDiffMasterId});
                }
            }
        }
        #endregion

        #region 配送单审核处理（配送出库）
        /// <summary>
        /// 生成配送出库单
        /// </summary>
        /// <param name="dtMaster">出库单主表记录</param>
        /// <param name="ada">DataAccess</param>
        public static void DOSDGenerate(DataTable dtMaster, IDataAccess ada)
        {
            // This only rewrites status, amount and record rows for the generated sheet. It moves
            // no stock and performs no stock check.
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            string strVocherId = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string strVocherCode = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            string strVoucherType = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_TYPE"]);
            string strDocCode = TWays.Utils.ToString(dtMaster.Rows[0]["SHEET_CODE"].ToString());

            //1、门店直配(總及門店配送)时，回写原订单的相关累计配送数量(不管直配或配送都回写原单数量)
            ada.Execute(SqlText.updateDeliveryOutVoucherStatus.ToUpper(), new object[] { decUserId, decMasterId });
            //2、回写配送单的单据金额
            ada.Execute(SqlText.updateDeliverySheetAmt.ToUpper(), new object[] { decMasterId});
            //3、原单据为直配收货单时，刪除原记录，重写成生成配送单状态
            ada.Execute(SqlText.deleteVoucherDeliverySheetRecord, new object[] { decMasterId });
            //4、原单据不为直配收货单时，记录生成配送单状态
            ada.Execute(SqlText.deleteDeliverySheetRecord, new object[] { decMasterId });
            // This insert follows deleteDeliverySheetRecord for the same decMasterId. DOSDSave and
            // DODOSave use the same delete-then-insert pair.
            ada.Execute(SqlText.insertDeliverySheetRecord, new object[] { decUserId, decUserId, decMasterId });        
        }


        /// <summary>
        /// Audits an outbound delivery sheet. It moves stock out of STORAGE_ID, writes cost prices
        /// to the sheet and its voucher, clears the delivery record and writes transaction and flow
        /// rows with first value "1". It also records the last record, the estimated payment flow
        /// and each item's last outbound date.
        /// </summary>
        public static void DOSDAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Several values read here (decIoType, strVocherId, strVocherCode, strVoucherType,
            // strDocCode) feed none of the statements below.
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            string strVocherId = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string strVocherCode = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            string strVoucherType = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_TYPE"]);
            string strDocCode = TWays.Utils.ToString(dtMaster.Rows[0]["SHEET_CODE"].ToString());
            decimal decInStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["D_STORAGE_ID"]);
            string strOrgId = TWays.Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);
            // The stock merge for the source storage runs before the cost-price write-back, so the
            // cost statements see the stock as it stands after this merge.
            ada.Execute(SqlText.mergeStorageForDtOut, new object[] { decMasterId, decStorageId, decUserId, decStorageId, decUserId, decUserId });
            // This is the same statement and argument order as in DODiAudit, DOSYAudit and
            // DODSAudit.
            ada.Execute(SqlText.updateSheetCostPriceForDtSheet, new object[] { decUserId, decStorageId, decStorageId, decMasterId });
            // This writes the cost price onto the voucher side of the sheet and takes the storage
            // id twice plus the master id.
            ada.Execute(SqlText.updateSheetVoucherCostPriceForDtSheet, new object[]{decStorageId,decStorageId,decMasterId});
            // The delivery record is removed here without being re-inserted. This is unlike
            // DOSDGenerate and the save routines, which insert it again straight away.
            ada.Execute(SqlText.deleteDeliverySheetRecord, new object[] { decMasterId });
            // D_STORAGE_ID is passed in the slot where DODiAudit passes ORG_ID.
            ada.Execute(SqlText.mergeItTransOrg, new object[] { decMasterId, decSheetType, decInStorageId, decUserId, decUserId, decUserId });
            string strHdQXDType = "2";
            // The flow insert uses "1" as its first value. Inbound audits and DODSTerminate use
            // "0".
            ada.Execute(SqlText.insertItTransFlowOrg, new object[] { "1", "出库单审核", decUserId, decUserId, decMasterId, decSheetType, strHdQXDType });
            // Flow detail rows are tied to the source STORAGE_ID.
            ada.Execute(SqlText.insertItFlowDtSheet, new object[] { decUserId, decUserId, decMasterId, decStorageId });
            //10、回写出库单审核耗时状态状态
            ada.Execute(SqlText.mergeDtSheetLastRec, new object[] { decMasterId, decUserId, decUserId, decUserId });
            //15.暂估处理
            ada.Execute(string.Format(SqlText.insertFtPayOrgFlow, new object[] { "1", decMasterId, strOrgId, decUserId }));
            //16、记录该批商品的最后销售时间,供自动提价，过季转促销用
            ada.Execute(SqlText.mergeBmItemInfoForLastOutDate, new object[] { decMasterId });
        }
        #endregion


        #region 配送单审核处理（配送调出单）
        /// <summary>
        /// 生成配送出库单
        /// </summary>
        /// <param name="dtMaster">出库单主表记录</param>
        /// <param name="ada">DataAccess</param>
        public static void DOSYAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Only the two cost-price write-backs shared with DOSDAudit run here. Stock, flow,
            // status and payment rows are left untouched, and most of the values read from the row
            // are not used.
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            string strVocherId = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string strVocherCode = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            string strVoucherType = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_TYPE"]);
            string strDocCode = TWays.Utils.ToString(dtMaster.Rows[0]["SHEET_CODE"].ToString());
            decimal decInStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["D_STORAGE_ID"]);
            // The argument order matches DOSDAudit, so both routines write the same cost prices
            // for a given master and storage.
            ada.Execute(SqlText.updateSheetCostPriceForDtSheet, new object[] { decUserId, decStorageId, decStorageId, decMasterId });
            ada.Execute(SqlText.updateSheetVoucherCostPriceForDtSheet, new object[] { decStorageId, decStorageId, decMasterId });
        }

        #endregion

        #region 配送出库单保存处理
        /// <summary>
        /// 生成配送出库单
        /// </summary>
        /// <param name="dtMaster">出库单主表记录</param>
        /// <param name="ada">DataAccess</param>
        public static void DOSDSave(bool boolIsNew, DataTable dtMaster, IDataAccess ada)
        {
            // Shared by new and edited sheets. For each detail row it verifies stock and reserves
            // it, then refreshes the delivery record and, unless IS_REPLACE is "1", runs
            // updateBeforeModifyQty.
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decTargetId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            // This is compared with the string "1" at the end of the method. Any other value,
            // including empty, counts as not "1".
            string strIsReplace = TWays.Utils.ToString(dtMaster.Rows[0]["IS_REPLACE"]);   //是否代配

            string itemID = string.Empty;
            string itemCode = string.Empty;
            decimal sheetQty = 0;
            decimal itemQty = 0;
            DataSet dsDetail = null;
            // A new sheet reads its detail quantities through a bound parameter. An edited sheet
            // reads them through a different statement with the master id formatted into the text.
            if (boolIsNew)
            {
                dsDetail = ada.Query(SqlText.selectDtSheetDetailQtyForNew.ToUpper(), new object[] { decMasterId });
            }
            else
            {
                dsDetail = ada.Query(string.Format(SqlText.selectDtSheetDetailQtyForUpdate.ToUpper(), decMasterId));
            }
            // Rows are processed one at a time, each with its own stock query. An Exception on a
            // later row is thrown after the stock statements for earlier rows have already
            // executed.
            foreach (DataRow row in dsDetail.Tables[0].Rows)
            {
                itemID = TWays.Utils.ToString(row["ITEM_ID"]);
                itemCode = TWays.Utils.ToString(row["ITEM_CODE"]);
                sheetQty = TWays.Utils.ToDecimal(row["REAL_QTY"]);
                // Stock is looked up in the sheet's STORAGE_ID for this item. Only the first
                // returned row is used.
                DataSet dsItStock = ada.Query(SqlText.selectItStock.ToUpper(), new object[] { decStorageId, itemID });
                if (dsItStock != null && dsItStock.Tables[0].Rows.Count > 0)
                {
                    itemQty = TWays.Utils.ToDecimal(dsItStock.Tables[0].Rows[0]["ROUTE_QTY"]);
                    // The comparison is strict, so a quantity equal to ROUTE_QTY passes. For
                    // example, REAL_QTY 5 against ROUTE_QTY 3 throws, while 3 against 3 continues.
                    if (sheetQty > itemQty) {
                        throw new Exception("商品[" + itemCode + "]出库数量不能大于可用库存数量");
                    }
                    if (boolIsNew)
                    {
                        // For a new sheet the reservation is a merge per item. It is given the
                        // master id, the item id and the storage and user ids, the last two each
                        // repeated.
                        ada.Execute(SqlText.mergeDeliveryInsertItemRouteStock, new object[] { decMasterId, itemID, decStorageId, decUserId, decStorageId, decUserId, decUserId });
                    }
                    else
                    {
                        // For an edited sheet the row's REAL_QTY is merged into the SQL text by
                        // string.Format. The user, storage and item ids are bound.
                        ada.Execute(string.Format(SqlText.updateItStock,sheetQty), new object[] { decUserId, decStorageId, itemID});
                    }
                }
                else
                {
                    // This is thrown when the stock query returns null or no row for the item, so
                    // an item with no stock record in this storage blocks the save.
                    throw new Exception("商品["+itemCode+"]库存不存在"); 
                }

            }
            // The delivery record is replaced only after every detail row has passed its check.
            ada.Execute(SqlText.deleteDeliverySheetRecord, new object[] { decMasterId });
            ada.Execute(SqlText.insertDeliverySheetRecord, new object[] { decUserId, decUserId, decMasterId });

            //配送单标记移库
            if (strIsReplace != "1")
            {
                // This runs whenever IS_REPLACE is anything other than "1", including empty.
                ada.Execute(SqlText.updateBeforeModifyQty, new object[] { decMasterId });
            }

        }
        #endregion


        /// <summary>
        /// Reverses a saved outbound sheet with one merge over its route stock, then removes its
        /// delivery record. The stock statement comes first and the record delete second, as in
        /// DODODelete.
        /// </summary>
        public static void DOSDDelete(DataTable dtMaster, IDataAccess ada)
        {
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decTargetId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            ada.Execute(SqlText.mergeDeliveryDelAddRouteStock, new object[] { decMasterId, decStorageId, decUserId, decStorageId, decUserId, decUserId });
            ada.Execute(SqlText.deleteDeliverySheetRecord, new object[] { decMasterId });
        }

        //销售预配完成售订单
        public static void DODoAudit(DataTable dtMaster, IDataAccess ada)
        {
            // This does nothing unless VOUCHER_ID is non-empty and VOUCHER_TYPE is one of the two
            // codes tested below. DODmGenerate calls it with a master row whose VOUCHER_ID it does
            // not assign.
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            string strVocherId = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string strVocherCode = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            string strVoucherType = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_TYPE"]);
            //门店直配(總及門店配送)时，如果生成原单ID有值时，回写原订单的相关累计配送数量(不管直配或配送都回写原单数量)
            if (!string.IsNullOrEmpty(strVocherId))
            {
                // String.Equals is an exact ordinal comparison, so a type code with surrounding
                // spaces would not match.
                if (strVoucherType.Equals("10061024") || strVoucherType.Equals("10061025"))
                {
                    // The object[] fills the params argument of string.Format, so its three values
                    // become {0}, {1} and {2} in the upper-cased template.
                    ada.Execute(string.Format(SqlText.updateVoucherDtOrderQty.ToUpper(), new object[] { decMasterId, strVocherId, decUserId }));
                    ada.Execute(string.Format(SqlText.updateVoucherDtSheetStatus.ToUpper(), new object[] { strVocherId, decUserId }));
                }
            }
        }
        /// <summary>
        /// Terminates an inter-store transfer using the Termianl statement variants. The flow
        /// insert here uses first value "0" and type "4", where DODSAudit uses "1" and "2". No
        /// voucher or payment rows are touched.
        /// </summary>
        public static void DODSTerminate(DataTable dtMaster, IDataAccess ada)
        {
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            string strVocherId = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string strVocherCode = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            string strVoucherType = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_TYPE"]);
            string strDocCode = TWays.Utils.ToString(dtMaster.Rows[0]["SHEET_CODE"].ToString());
            decimal decInStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["D_STORAGE_ID"]);
            string strOrgId = TWays.Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);
            // Stock is merged for the source storage first. The transaction record, keyed on
            // D_STORAGE_ID, follows.
            ada.Execute(SqlText.mergeStorageForDtDSByTermianl, new object[] { decMasterId, decStorageId, decUserId, decStorageId, decUserId, decUserId });
            ada.Execute(SqlText.mergeItTransOrgByDSTermianl, new object[] { decMasterId, decSheetType, decInStorageId, decUserId, decUserId, decUserId });
            string strHdQXDType = "4";
            ada.Execute(SqlText.insertItTransFlowOrg, new object[] { "0", "店间调货单终止", decUserId, decUserId, decMasterId, decSheetType, strHdQXDType });
            ada.Execute(SqlText.insertItFlowDtSheetByDSTerminal, new object[] { decUserId, decUserId, decMasterId, decStorageId });
        }
    
        /// <summary>
        /// Audits a store return or an inter-store transfer. The return limit is checked before any
        /// statement runs, so the exception leaves nothing written by this method.
        /// </summary>
        public static void DODSAudit(DataTable dtMaster, IDataAccess ada)
        {
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            string strVocherId = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string strVocherCode = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            string strVoucherType = TWays.Utils.ToString(dtMaster.Rows[0]["VOUCHER_TYPE"]);
            string strDocCode = TWays.Utils.ToString(dtMaster.Rows[0]["SHEET_CODE"].ToString());
            decimal decInStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["D_STORAGE_ID"]);
            string strOrgId = TWays.Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);
            //退货限制，退货只能退一次
            if (!string.IsNullOrEmpty(strVocherId))
            {
                // The limit applies only when VOUCHER_ID is set and VOUCHER_TYPE equals this code.
                if (strVoucherType.Equals("10061085"))
                {
                    DataSet dsStatus = ada.Query(SqlText.selectDtSheetMasterWorkStatus.ToUpper(),new object[]{strVocherId});
                    // When the source sheet is not found, the check passes. Only a WORK_STATUS of
                    // exactly "2" stops the audit.
                    if (dsStatus != null && dsStatus.Tables[0].Rows.Count > 0)
                    {
                        string strWorkstatus = TWays.Utils.ToString(dsStatus.Tables[0].Rows[0]["WORK_STATUS"]);
                        if (strWorkstatus == "2") {
                            throw new Exception("原单["+strVocherCode+"]已全部退货，不能多次退货！");
                        }
                    }
                }
            }
            // From here the sequence matches DOSDAudit, except that there is no delivery-record
            // delete, last-record merge or last-outbound-date update.
            ada.Execute(SqlText.mergeStorageForDtDS, new object[] { decMasterId, decStorageId, decUserId, decStorageId, decUserId, decUserId });
            ada.Execute(SqlText.updateSheetCostPriceForDtSheet, new object[] { decUserId, decStorageId, decStorageId, decMasterId });
            ada.Execute(SqlText.updateSheetVoucherCostPriceForDtSheet, new object[] { decStorageId, decStorageId, decMasterId });
            ada.Execute(SqlText.mergeItTransOrg, new object[] { decMasterId, decSheetType, decInStorageId, decUserId, decUserId, decUserId });
            string strHdQXDType = "2";
            // Unlike the StartsWith tests in DODiAudit, this checks the sheet's own code rather
            // than the voucher code. Substring throws if SHEET_CODE has fewer than two characters.
            if (strDocCode.Substring(0, 2).Equals("SR"))
            {//门店退货
                ada.Execute(SqlText.insertItTransFlowOrg, new object[] { "1", "门店退货单审核", decUserId, decUserId, decMasterId, decSheetType, strHdQXDType });
            }
            else
            {
                ada.Execute(SqlText.insertItTransFlowOrg, new object[] { "1", "店间调货单审核", decUserId, decUserId, decMasterId, decSheetType, strHdQXDType });
            }
            ada.Execute(SqlText.insertItFlowDtSheet, new object[] { decUserId, decUserId, decMasterId, decStorageId });
            //门店直配(總及門店配送)时，如果生成原单ID有值时，回写原订单的相关累计配送数量(不管直配或配送都回写原单数量)、原单状态
            if (!string.IsNullOrEmpty(strVocherId))
            {
                // This branch and the one below run the same two write-backs and cannot both
                // match, so either listed type triggers one quantity and one status update.
                if (strVoucherType.Equals("10061024") || strVoucherType.Equals("10061025"))
                {
                    ada.Execute(string.Format(SqlText.updateVoucherDtOrderQty.ToUpper(), new object[] { decMasterId, strVocherId, decUserId }));
                    ada.Execute(string.Format(SqlText.updateVoucherDtSheetStatus.ToUpper(), new object[] { strVocherId, decUserId }));
                }
                // A return with this type, having passed the limit check above, also writes back
                // the returned quantity and the source sheet status.
                if (strVoucherType.Equals("10061085"))
                {
                    ada.Execute(string.Format(SqlText.updateVoucherDtOrderQty.ToUpper(), new object[] { decMasterId, strVocherId, decUserId }));
                    ada.Execute(string.Format(SqlText.updateVoucherDtSheetStatus.ToUpper(), new object[] { strVocherId, decUserId }));
                }
            }
            //15.暂估处理
            ada.Execute(string.Format(SqlText.insertFtPayOrgFlow, new object[] { "1", decMasterId, strOrgId, decUserId }));
        }

        #region 直配出库单保存处理
        /// <summary>
        /// 生成直配出库单
        /// </summary>
        /// <param name="dtMaster">出库单主表记录</param>
        /// <param name="ada">DataAccess</param>
        public static void DODOSave(bool boolIsNew, DataTable dtMaster, IDataAccess ada)
        {
            // This is the same stock check and reservation as DOSDSave, but without the IS_REPLACE
            // step. DODmGenerate calls it with boolIsNew true for each sheet it has just saved.
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decTargetId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别

            string itemID = string.Empty;
            string itemCode = string.Empty;
            decimal sheetQty = 0;
            decimal itemQty = 0;
            DataSet dsDetail = null;
            // The detail rows are read back from the database, so for new sheets the detail must
            // already be saved before this call.
            if (boolIsNew)
            {
                dsDetail = ada.Query(SqlText.selectDtSheetDetailQtyForNew.ToUpper(), new object[] { decMasterId });
            }
            else
            {
                dsDetail = ada.Query(string.Format(SqlText.selectDtSheetDetailQtyForUpdate.ToUpper(), decMasterId));
            }
            // Each detail row triggers its own stock query. A failure throws after the earlier
            // rows' stock statements have run.
            foreach (DataRow row in dsDetail.Tables[0].Rows)
            {
                itemID = TWays.Utils.ToString(row["ITEM_ID"]);
                itemCode = TWays.Utils.ToString(row["ITEM_CODE"]);
                sheetQty = TWays.Utils.ToDecimal(row["REAL_QTY"]);
                DataSet dsItStock = ada.Query(SqlText.selectItStock.ToUpper(), new object[] { decStorageId, itemID });
                if (dsItStock != null && dsItStock.Tables[0].Rows.Count > 0)
                {
                    itemQty = TWays.Utils.ToDecimal(dsItStock.Tables[0].Rows[0]["ROUTE_QTY"]);
                    // A quantity equal to ROUTE_QTY passes; only a larger quantity throws.
                    if (sheetQty > itemQty)
                    {
                        throw new Exception("商品[" + itemCode + "]出库数量不能大于可用库存数量");
                    }
                    if (boolIsNew)
                    {
                        // This is the same per-item reservation merge that DOSDSave uses for new
                        // sheets.
                        ada.Execute(SqlText.mergeDeliveryInsertItemRouteStock, new object[] { decMasterId, itemID, decStorageId, decUserId, decStorageId, decUserId, decUserId });
                    }
                    else
                    {
                        // REAL_QTY is formatted into the SQL text. The remaining values are bound
                        // in the order user, storage, item.
                        ada.Execute(string.Format(SqlText.updateItStock, sheetQty), new object[] { decUserId, decStorageId, itemID });
                    }
                }
                else
                {
                    // This is thrown when there is no stock row for the item in this storage, or
                    // when the query returns null.
                    throw new Exception("商品[" + itemCode + "]库存不存在");
                }

            }
            // Both saves finish by replacing the delivery record with the same two statements.
            ada.Execute(SqlText.deleteDeliverySheetRecord, new object[] { decMasterId });
            ada.Execute(SqlText.insertDeliverySheetRecord, new object[] { decUserId, decUserId, decMasterId });
            
        }
        #endregion
        /// <summary>
        /// Identical in effect to DOSDDelete: route stock is merged back for the sheet, then its
        /// delivery record is removed.
        /// </summary>
        public static void DODODelete(DataTable dtMaster, IDataAccess ada)
        {
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decTargetId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            decimal decSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);   //出入类别
            ada.Execute(SqlText.mergeDeliveryDelAddRouteStock, new object[] { decMasterId, decStorageId, decUserId, decStorageId, decUserId, decUserId });
            ada.Execute(SqlText.deleteDeliverySheetRecord, new object[] { decMasterId });
        }


  
        #region 库存盘点单保存
        /// <summary>
        /// VOUCHER_ID is read as a decimal here, where the delivery routines read it as a string.
        /// All three statements format their values into the text.
        /// </summary>
        public static void DODCSave(DataTable dtMaster, IDataAccess ada)
        {
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);

            decimal decVoucherId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["VOUCHER_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);


            // The sheet's quantity and amount are refreshed first, then the check quantity on the
            // voucher, then the voucher's check status, so the status is computed after both
            // updates.
            ada.Execute(string.Format(SqlText.updateDtSheetQtyAndAmt.ToUpper(), decMasterId));
            ada.Execute(string.Format(SqlText.updateDtSheetCheckQty.ToUpper(), new object[] { decVoucherId, decMasterId, decUserId }));
            ada.Execute(string.Format(SqlText.updateDtSheetCheckStatus.ToUpper(), decVoucherId, decUserId));
        }
        #endregion

        #region 库存盘点单保存
        /// <summary>
        /// This differs from DODCSave only in the check-quantity statement (the Blank variant) and
        /// in skipping the quantity and amount refresh. It ends with the same status update.
        /// </summary>
        public static void DODCBlank(DataTable dtMaster, IDataAccess ada)
        {
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decVoucherId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["VOUCHER_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            ada.Execute(string.Format(SqlText.updateDtSheetCheckQtyForBlank.ToUpper(), decVoucherId, decMasterId, decUserId));
            ada.Execute(string.Format(SqlText.updateDtSheetCheckStatus.ToUpper(), decVoucherId, decUserId));
        }
        #endregion

        #region 备货单审核
        /// <summary>
        /// For each distinct organisation in the prepare detail, this inserts an outbound sheet and
        /// its lines priced by GetValidPrice and writes the sheet totals. It then checks and
        /// deducts stock per line and adds the delivery record and a 0-to-2 status log.
        /// </summary>
        public static void DODmAudit(DataTable dtMaster, IDataAccess ada)
        {
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            //配送中心ID
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decInOrgId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["CREATE_ORG"]);  //店铺
            string strMemo = TWays.Utils.ToString(dtMaster.Rows[0]["MEMO"]);
            // When no detail rows come back, the method returns without writing anything.
            DataSet dsDetail = ada.Query(SqlText.selectDtPrepareDetail.ToUpper(), new object[] { decMasterId });
            if (dsDetail != null && dsDetail.Tables[0].Rows.Count > 0)
            { 
                // Each call to NextValue on this named sequence yields the id for one new sheet
                // master.
                Sequence se = new Sequence("S_DT_SHEET_MASTER");
                // The distinct rows cover all three columns. If an organisation appears with two
                // RATE or LEVEL_CODE values it yields two rows, and the loop creates a sheet for
                // each, each selecting all of that organisation's lines.
                DataTable dtFiter = dsDetail.Tables[0].DefaultView.ToTable(true, new string[] { "ORG_ID", "RATE", "LEVEL_CODE" });

                string strMasterId = string.Empty;
                string strNextDocId = "10061027";
                string strIoType = "0";
                string strDocCode = string.Empty;
                string strOrgId = string.Empty;
                decimal decPrice = 0;

                foreach (DataRow dr in dtFiter.Rows)
                {
                    // An id and a sheet code are drawn for every distinct row, before any line is
                    // known.
                    strMasterId = se.NextValue;
                    strDocCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(strNextDocId, decUserId.ToString("f0"));
                    strOrgId = TWays.Utils.ToString(dr["ORG_ID"]);
                    decimal decSheetQty = 0;
                    decimal decSheetAmt = 0;
                    
                    //新建出库单主表
                    ada.Execute(SqlText.insertDtSheetMaster, new object[] { strMasterId, strDocCode, strNextDocId, 
                    strIoType, decStorageId,strOrgId, decStorageId, decInOrgId, decUserId, decUserId, "2",strMemo,decUserId });
                    // The filter expression is built by concatenation, so ORG_ID must be non-empty
                    // and usable as an unquoted literal, or Select throws.
                    DataRow[] selDetails = dsDetail.Tables[0].Select("ORG_ID = " + strOrgId);
                    if (selDetails.Length > 0)
                    {                     
                        // Line numbers start at 1 (i+1). Each price comes from GetValidPrice using
                        // the distinct row's LEVEL_CODE and RATE.
                        for (int i = 0; i < selDetails.Length; i++)
                        {
                            //获取调入经销商的配送价
                            decPrice = GetValidPrice(selDetails[i], TWays.Utils.ToString(dr["LEVEL_CODE"]), TWays.Utils.ToDecimal(dr["RATE"]));
                            //插入出库单明细表
                            ada.Execute(SqlText.insertDtSheetDetail, new object[] { i+1, strMasterId, TWays.Utils.ToDecimal(selDetails[i]["ITEM_ID"])
                                ,TWays.Utils.ToDecimal(selDetails[i]["REAL_QTY"]),decPrice,decPrice,TWays.Utils.ToDecimal(selDetails[i]["SALE_PRICE"]),TWays.Utils.ToDecimal(selDetails[i]["TRANS_PRICE"]),TWays.Utils.ToDecimal(selDetails[i]["SPEC"])
                            ,decUserId,decUserId});
                            // For example, REAL_QTY 3 at price 12.5 adds 3 to the quantity and
                            // 37.5 to the amount.
                            decSheetQty += TWays.Utils.ToDecimal(selDetails[i]["REAL_QTY"]);
                            decSheetAmt += TWays.Utils.ToDecimal(selDetails[i]["REAL_QTY"]) * decPrice;

 
                        }
                    }
                    //更新出库单主表头信息
                    ada.Execute(SqlText.updateDtSheetMasterForSheetQty, new object[] { decSheetQty,decSheetAmt,strMasterId });

                    // Stock is checked in a second pass, after the master, its lines and its
                    // totals are already inserted. A shortage throws after those inserts.
                    if (selDetails.Length > 0)
                    {
                        string itemId = string.Empty;
                        decimal itemQty = 0;
                        decimal itemStockQty = 0;
                        for (int i = 0; i < selDetails.Length; i++)
                        {
                            itemId = TWays.Utils.ToString(selDetails[i]["ITEM_ID"]);
                            itemQty = TWays.Utils.ToDecimal(selDetails[i]["REAL_QTY"]);

                            DataSet dsItStock = ada.Query(SqlText.selectItStock.ToUpper(), new object[] { decStorageId, itemId });
                            if (dsItStock != null && dsItStock.Tables[0].Rows.Count > 0)
                            {
                                itemStockQty = TWays.Utils.ToDecimal(dsItStock.Tables[0].Rows[0]["ROUTE_QTY"]);
                                // The message here names the item id, where the save routines use
                                // ITEM_CODE.
                                if (itemQty > itemStockQty)
                                {
                                    throw new Exception("商品[" + itemId + "]出库数量不能大于可用库存数量");
                                }
                                // The deducted quantity is formatted into the SQL text, as in
                                // DOSDSave's update path.
                                ada.Execute(string.Format(SqlText.updateItStock, itemQty), new object[] { decUserId, decStorageId, itemId });
                            }
                            else
                            {
                                throw new Exception("商品[" + itemId + "]库存不存在");
                            }

                        }
                    }
                    // No delete runs first, because the master id was drawn from the sequence in
                    // this call.
                    ada.Execute(SqlText.insertDeliverySheetRecord, new object[] { decUserId, decUserId, strMasterId });
                    //增加出库单状态记录
                    ada.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new object[] { strMasterId, "0", "2", decUserId, decUserId });
                }
            }
        }
        #endregion

        /**
    * 根据预配单生成备货单
    */
        public static bool DODmGenerate(DataTable dtMaster, DataTable dtDetail, IDataAccess ada)
        {
            // Becomes true once any outbound sheet is saved, or once DODmGeneratePo reports
            // success.
            bool flag = false;
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            //配送中心ID
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            string strSheetCode = TWays.Utils.ToString(dtMaster.Rows[0]["SHEET_CODE"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decInOrgId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["CREATE_ORG"]);  //店铺
            string strMemo = TWays.Utils.ToString(dtMaster.Rows[0]["MEMO"]);
            string strIsAutoBuild = TWays.Utils.ToString(dtMaster.Rows[0]["IS_AUTO_BUILD_PUR"]);
            foreach (DataRow dr in dtDetail.Rows)
            {
                // Every dtDetail row whose NUM1 is "1" is marked by its FLOW_ID. The mark is
                // cleared again after the generation loop.
                if (TWays.Utils.ToString(dr["NUM1"]) == "1")
                {
                    ada.Execute(string.Format(SqlText.updateDtPrepareDetailForNum1.ToUpper(), TWays.Utils.ToString(dr["FLOW_ID"])));
                }
            }
            // dspre provides the stock available per item; dsDetail provides the prepare lines.
            // Both are read once, before any sheet is created.
            DataSet dspre = ada.Query(SqlText.selectDtPrepareDetailOfStock.ToUpper(), new object[] { decMasterId });
            DataSet dsDetail = ada.Query(SqlText.selectDtPrepareDetail.ToUpper(), new object[] { decMasterId });

            if (dsDetail != null && dsDetail.Tables[0].Rows.Count > 0)
            {
                // This entity is not saved. It acts as a running tally of quantity already
                // allocated per item across all organisations in this call, so later organisations
                // only get what earlier ones left.
                DtPrepareDetail dtEnDetail = new DtPrepareDetail();
                // The distinct rows cover ORG_ID, RATE and LEVEL_CODE, as in DODmAudit.
                DataTable dtFiter = dsDetail.Tables[0].DefaultView.ToTable(true, new string[] { "ORG_ID", "RATE", "LEVEL_CODE" });
                // A Sequence is created without a name and indexed by sequence name for each kind
                // of id it draws.
                Sequence se = new Sequence();
                string strOrgId = string.Empty;
                // The index i also becomes ORDER_ID on the link record, so organisations that get
                // no lines leave gaps in that numbering.
                for (int i = 0; i < dtFiter.Rows.Count; i++)
                {
                    strOrgId = TWays.Utils.ToString(dtFiter.Rows[i]["ORG_ID"]);
                    // The filter is built from ORG_ID by concatenation, as in DODmAudit.
                    DataRow[] selDetails = dsDetail.Tables[0].Select("ORG_ID = " + strOrgId);

                    // New entity objects are created per organisation, so each Save below writes
                    // only that organisation's rows.
                    DtSheetMaster dtMasterEn = new DtSheetMaster();
                    DtSheetDetail dtDetailEn = new DtSheetDetail();
                    DtSheetStatusLog dtLogEn = new DtSheetStatusLog();
                    DtPrepareDoRec dtPreDoEn = new DtPrepareDoRec();

                    // One date string is reused for every create, update and audit date on this
                    // organisation's rows.
                    string strToday = TWays.Utils.SysDate;
                    // The master id is drawn before it is known whether any line qualifies. If
                    // none do, it is never used.
                    string strDoutMasterId = se["S_DT_SHEET_MASTER"].NextValue;
                    int dtlOrderId = 0;
                    decimal decTotalSheetQty = 0;
                    decimal decTotalSheetAmt = 0;
                    for (int j = 0; j < selDetails.Length; j++)
                    {
                        DataRow dtLine = selDetails[j];
                        string strItemId = TWays.Utils.ToString(dtLine["ITEM_ID"]);
                        // The outstanding quantity is REAL_QTY minus TRANS_QTY, clamped at zero.
                        // For example, 10 and 4 leave 6, while 4 and 10 leave 0 and the line is
                        // skipped.
                        decimal decCount = TWays.Utils.ToDecimal(dtLine["REAL_QTY"]) - TWays.Utils.ToDecimal(dtLine["TRANS_QTY"]);
                        if (decCount < 0)
                            decCount = 0;
                        if (decCount > 0)
                        {
                            decimal itemStockQty = 0;
                            // An item with no row in dspre keeps a stock of 0 and is therefore
                            // skipped below.
                            DataRow[] strItem = dspre.Tables[0].Select("ITEM_ID = " + strItemId);
                            if (strItem.Length != 0)
                            {
                                itemStockQty = TWays.Utils.ToDecimal(strItem[0]["ROUTE_QTY"]);
                            }
                            //实际配送数量
                            decimal transQty = TWays.Utils.ToDecimal(dtEnDetail.EntitySet.Compute("MAX(TRANS_QTY)", "ITEM_ID = " + strItemId));

                            // The line is capped at the stock not yet allocated. For example,
                            // stock 8 with 5 already given to earlier organisations and 6
                            // outstanding yields a line of 3. Stock 8 with 8 allocated yields no
                            // line.
                            if (itemStockQty - transQty > 0)
                            {
                                decimal dectySheetAvail = itemStockQty - transQty;
                                if(dectySheetAvail<decCount){
                                    decCount=dectySheetAvail;
                                }
                                // The line counter increases only for lines actually written, so
                                // detail ORDER_ID values run 1, 2, 3 without gaps.
                                dtlOrderId++;
                                //获取调入经销商的配送价
                                decimal decPrice = GetValidPrice(dtLine, TWays.Utils.ToString(dtFiter.Rows[i]["LEVEL_CODE"]), TWays.Utils.ToDecimal(dtFiter.Rows[i]["RATE"]));

                                dtDetailEn.Add();
                                dtDetailEn.CurrentRow[DtSheetDetail.FLOW_ID] = se["S_DT_SHEET_DETAIL"].NextValue;
                                dtDetailEn.CurrentRow[DtSheetDetail.ORDER_ID] = dtlOrderId;
                                dtDetailEn.CurrentRow[DtSheetDetail.MASTER_ID] = strDoutMasterId;
                                dtDetailEn.CurrentRow[DtSheetDetail.ITEM_ID] = strItemId;
                                dtDetailEn.CurrentRow[DtSheetDetail.REAL_QTY] = decCount;
                                dtDetailEn.CurrentRow[DtSheetDetail.ORGI_PRICE] = decPrice;
                                dtDetailEn.CurrentRow[DtSheetDetail.VALID_PRICE] = decPrice;
                                dtDetailEn.CurrentRow[DtSheetDetail.SALE_PRICE] = dtLine[DtSheetDetail.SALE_PRICE];
                                dtDetailEn.CurrentRow[DtSheetDetail.TRANS_PRICE] = dtLine[DtSheetDetail.TRANS_PRICE];
                                dtDetailEn.CurrentRow[DtSheetDetail.SPEC] = dtLine[DtSheetDetail.SPEC];
                                dtDetailEn.CurrentRow[DtSheetDetail.MEMO] = dtLine[DtSheetDetail.MEMO];
                                dtDetailEn.CurrentRow[DtSheetDetail.CREATE_BY] = decUserId;
                                dtDetailEn.CurrentRow[DtSheetDetail.CREATE_DATE] = strToday;
                                dtDetailEn.CurrentRow[DtSheetDetail.UPDATE_BY] = decUserId;
                                dtDetailEn.CurrentRow[DtSheetDetail.UPDATE_DATE] = strToday;
                                dtDetailEn.CurrentRow[DtSheetDetail.OTHER1] = "预配单自动生成";
                                // NUM2 keeps the prepare line's FLOW_ID, linking each generated
                                // line back to its source.
                                dtDetailEn.CurrentRow[DtSheetDetail.NUM2] = dtLine[DtPrepareDetail.FLOW_ID];

                                // Totals use the capped quantity. For example, 3 at price 12 adds
                                // 3 and 36.
                                decTotalSheetQty += decCount;
                                decTotalSheetAmt += decCount * decPrice;
                                // The tally is updated after the line is written: a new item gets
                                // a row holding this quantity, and an existing row is increased by
                                // it.
                                DataRow[] selItems = dtEnDetail.Select(DtSheetDetail.ITEM_ID + "=" + strItemId);
                                if (selItems.Length == 0)
                                {
                                    dtEnDetail.Add();
                                    dtEnDetail.CurrentRow[DtPrepareDetail.ITEM_ID] = strItemId;
                                    dtEnDetail.CurrentRow[DtPrepareDetail.TRANS_QTY] = decCount;
                                }
                                else
                                {
                                    selItems[0][DtPrepareDetail.TRANS_QTY] = TWays.Utils.ToDecimal(selItems[0][DtPrepareDetail.TRANS_QTY]) + decCount;
                                }
                            }

                        }
                    }
                    // A sheet, log and link record are created only if this organisation received
                    // at least one line. Otherwise nothing is saved for it.
                    if (dtDetailEn.Count > 0)
                    {
                        string docId = "10061027";
                        // The sheet code is requested only here, after a line is known to exist,
                        // unlike the master id.
                        string strDoutCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(docId, decUserId.ToString("f0"));
                        dtMasterEn.Add();
                        dtMasterEn.CurrentRow[DtSheetMaster.MASTER_ID] = strDoutMasterId;
                        dtMasterEn.CurrentRow[DtSheetMaster.SHEET_CODE] = strDoutCode;
                        dtMasterEn.CurrentRow[DtSheetMaster.SHEET_TYPE] = docId;
                        dtMasterEn.CurrentRow[DtSheetMaster.IO_TYPE] = "0";
                        dtMasterEn.CurrentRow[DtSheetMaster.STORAGE_ID] = decStorageId;
                        // Both D_STORAGE_ID and TARGET_ID receive the organisation id from the
                        // prepare detail.
                        dtMasterEn.CurrentRow[DtSheetMaster.D_STORAGE_ID] = strOrgId;
                        dtMasterEn.CurrentRow[DtSheetMaster.TARGET_ID] = strOrgId;
                        // The sheet is created already at status "2" with audit user and date set.
                        // The status log below records the move from "0" to "2".
                        dtMasterEn.CurrentRow[DtSheetMaster.OPER_STATUS] = "2";
                        dtMasterEn.CurrentRow[DtSheetMaster.CREATE_ORG] = decInOrgId;
                        dtMasterEn.CurrentRow[DtSheetMaster.CREATE_BY] = decUserId;
                        dtMasterEn.CurrentRow[DtSheetMaster.CREATE_DATE] = strToday;
                        dtMasterEn.CurrentRow[DtSheetMaster.UPDATE_BY] = decUserId;
                        dtMasterEn.CurrentRow[DtSheetMaster.UPDATE_DATE] = strToday;
                        dtMasterEn.CurrentRow[DtSheetMaster.AUDIT_BY] = decUserId;
                        dtMasterEn.CurrentRow[DtSheetMaster.AUDIT_DATE] = strToday;
                        dtMasterEn.CurrentRow[DtSheetMaster.SHEET_QTY] = decTotalSheetQty;
                        dtMasterEn.CurrentRow[DtSheetMaster.SHEET_AMT] = decTotalSheetAmt;
                        dtMasterEn.CurrentRow[DtSheetMaster.OTHER1] = "预配单自动生成";

                        dtLogEn.Add();
                        dtLogEn.CurrentRow[DtSheetStatusLog.LOG_ID] = se["S_DT_SHEET_STATUS_LOG"].NextValue;
                        dtLogEn.CurrentRow[DtSheetStatusLog.MASTER_ID] = strDoutMasterId;
                        dtLogEn.CurrentRow[DtSheetStatusLog.START_OPER_STATUS] = "0";
                        dtLogEn.CurrentRow[DtSheetStatusLog.END_OPER_STATUS] = "2";
                        dtLogEn.CurrentRow[DtSheetStatusLog.CREATE_BY] = decUserId;
                        dtLogEn.CurrentRow[DtSheetStatusLog.CREATE_DATE] = strToday;
                        dtLogEn.CurrentRow[DtSheetStatusLog.UPDATE_BY] = decUserId;
                        dtLogEn.CurrentRow[DtSheetStatusLog.UPDATE_DATE] = strToday;

                        dtPreDoEn.Add();
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.FLOW_ID] = se["S_DT_PREPARE_DO_REC"].NextValue;
                        // ORDER_ID is the organisation's position in dtFiter plus one, not a count
                        // of the sheets created.
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.ORDER_ID] = i+1;
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.MASTER_ID] = decMasterId;
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.SHEET_CODE] = strSheetCode;
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.DO_MASTER_ID] = strDoutMasterId;
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.DO_SHEET_CODE] = strDoutCode;
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.CREATE_BY] = decUserId;
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.CREATE_DATE] = strToday;
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.UPDATE_BY] = decUserId;
                        dtPreDoEn.CurrentRow[DtPrepareDoRec.UPDATE_DATE] = strToday;

                        // The save order is master, lines, status log, then the link record.
                        Entity es = new Entity(dtMasterEn.EntitySet);
                        es.Save(ada);

                        Entity esD = new Entity(dtDetailEn.EntitySet);
                        esD.Save(ada);

                        Entity esL = new Entity(dtLogEn.EntitySet);
                        esL.Save(ada);

                        Entity esP = new Entity(dtPreDoEn.EntitySet);
                        esP.Save(ada);
                        // DODOSave then re-reads the saved lines, checks and reserves stock per
                        // item, and may throw. DODoAudit follows; with no VOUCHER_ID assigned on
                        // this master it writes nothing.
                        DODOSave(true, dtMasterEn.EntitySet, ada);
                        DODoAudit(dtMasterEn.EntitySet, ada);
                        //更新预配单已配货数量
                        ada.Execute(string.Format(SqlText.updateDtPrepareDetailTransQty.ToUpper(),strDoutMasterId,decMasterId,decUserId));
                        //更新预配货单的配单状态及单据状态

                        ada.Execute(string.Format(SqlText.updateDtPrepareMasterTransStatus.ToUpper(), decMasterId, decUserId));

                        flag = true;
                    }
                    

                }
                // The NUM1 marks are cleared after all organisations are processed. This step is
                // reached only when dsDetail had rows; otherwise the method returns at the end
                // without it.
                ada.Execute(string.Format(SqlText.updateDtPrepareDetailForNum1Null.ToUpper(), decMasterId));
                //总店根据采购计划自动生成采购单
                if (strIsAutoBuild == "1")
                {
                    // Purchase generation runs only when IS_AUTO_BUILD_PUR is "1", and its result
                    // can only turn flag on, never off.
                    if (DODmGeneratePo(dtMaster, ada)) flag = true;
                }
                return flag;
            }
            return flag;
        }

        #region 备货单生成采购单
        /// <summary>
        /// Creates one purchase sheet per supplier from the prepare master's purchase lines, priced
        /// by GetPIValidPrice. It returns false when IS_BUILD_PUR on the stored master is already
        /// "1" or when there are no purchase lines.
        /// </summary>
        public static bool DODmGeneratePo(DataTable dtMaster, IDataAccess ada)
        {
            decimal decMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            //配送中心ID
            decimal decStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            string strSheetCode = TWays.Utils.ToString(dtMaster.Rows[0]["SHEET_CODE"]);
            decimal decUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal decInOrgId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["CREATE_ORG"]);  //总部
            // The master is re-read from the database instead of relying on dtMaster, so this
            // check sees the stored IS_BUILD_PUR value.
            DataSet dsDtMaster = ada.Query(SqlText.selectDtPrepareMaster.ToUpper(),new object[]{decMasterId});
            string strIsAutoBuild = "";
            if (dsDtMaster != null && dsDtMaster.Tables[0].Rows.Count > 0) {
                strIsAutoBuild = TWays.Utils.ToString(dsDtMaster.Tables[0].Rows[0]["IS_BUILD_PUR"]);
            }
            // When IS_BUILD_PUR is already "1", nothing is created.
            if (strIsAutoBuild == "1") return false;
            DataSet dsDetail = ada.Query(SqlText.selectDtPrepareDetailOfPur.ToUpper(), new object[] { decMasterId });
            if (dsDetail != null && dsDetail.Tables[0].Rows.Count > 0)
            {
                // One purchase sheet is built for each distinct SUP_ID.
                DataTable dtFiter = dsDetail.Tables[0].DefaultView.ToTable(true, new string[] { "SUP_ID" });

                foreach (DataRow drFiter in dtFiter.Rows)
                {
                    string strSupId = TWays.Utils.ToString(drFiter["SUP_ID"]);
                    // Rows[0] requires the supplier to exist. The RANK_CODE read here selects the
                    // pricing rule in GetPIValidPrice.
                    DataSet dsBmSup = ada.Query(SqlText.selectBmSupplier.ToUpper(), new object[] { strSupId });
                    string strLevelCode = TWays.Utils.ToString(dsBmSup.Tables[0].Rows[0]["RANK_CODE"]);
                    PtSheetMaster dtEnDetail = new PtSheetMaster();
                    PtSheetDetail dtEnDetailDetail = new PtSheetDetail();
                    PtSheetStatusLog dtEnLog = new PtSheetStatusLog();
                    // A fresh Sequence is used per supplier, indexed by name for the master,
                    // detail and log ids.
                    Sequence se = new Sequence();
                    string strMasterId = se["S_PT_SHEET_MASTER"].NextValue;
                    string today = TWays.Utils.SysDate;
                    string docId = "10061001";
                    string docCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(docId, decUserId.ToString("f0")); ;
                    dtEnDetail.Add();
                    dtEnDetail.CurrentRow[PtSheetMaster.MASTER_ID] = strMasterId;
                    dtEnDetail.CurrentRow[PtSheetMaster.SHEET_CODE] = docCode;
                    dtEnDetail.CurrentRow[PtSheetMaster.SHEET_TYPE] = docId;
                    dtEnDetail.CurrentRow[PtSheetMaster.IO_TYPE] = "1";
                    dtEnDetail.CurrentRow[PtSheetMaster.STORAGE_ID] = decStorageId;
                    dtEnDetail.CurrentRow[PtSheetMaster.TARGET_ID] = strSupId;
                    dtEnDetail.CurrentRow[PtSheetMaster.OPER_STATUS] = "0";
                    dtEnDetail.CurrentRow[PtSheetMaster.CREATE_ORG] = decInOrgId;
                    dtEnDetail.CurrentRow[PtSheetMaster.CREATE_BY] = decUserId;
                    dtEnDetail.CurrentRow[PtSheetMaster.CREATE_DATE] = today;
                    dtEnDetail.CurrentRow[PtSheetMaster.UPDATE_BY] = decUserId;
                    dtEnDetail.CurrentRow[PtSheetMaster.UPDATE_DATE] = today;
                    dtEnDetail.CurrentRow[PtSheetMaster.SAVE_BY] = decUserId;
                    dtEnDetail.CurrentRow[PtSheetMaster.SAVE_DATE] = today;
                    // The valid date is today's SysDate value parsed by Convert.ToDateTime plus 14
                    // days, written back as yyyy-MM-dd.
                    dtEnDetail.CurrentRow[PtSheetMaster.VALID_DATE] = Convert.ToDateTime(today).AddDays(14).ToString("yyyy-MM-dd");
                    dtEnDetail.CurrentRow[PtSheetMaster.MEMO] = "预配单转采自动生成";
                    dtEnDetail.CurrentRow[PtSheetMaster.OTHER1] = "预配单转采自动生成";
                    dtEnDetail.CurrentRow[PtSheetMaster.OTHER2] = strSheetCode;
                    // NUM1 and OTHER2 store the prepare master's id and code, linking the purchase
                    // sheet back to it.
                    dtEnDetail.CurrentRow[PtSheetMaster.NUM1] = decMasterId;

                    // The filter is built by concatenating SUP_ID, which must therefore form a
                    // valid literal in the expression.
                    DataRow[] drSupDetails = dsDetail.Tables[0].Select("SUP_ID = " + strSupId);
                    int i = 0;
                    decimal decPoMasterQty = 0;
                    decimal decPoMasterAmt = 0;
                    // i runs as j+1, so purchase lines are numbered from 1 in the order Select
                    // returns them.
                    for (int j = 0; j < drSupDetails.Length; j++)
                    {
                        i++;
                        DataRow drDetail = drSupDetails[j];
                        //供应商配货进价
                        decimal decItemValidPrice = GetPIValidPrice(strSupId, TWays.Utils.ToString(drDetail[PtSheetDetail.ITEM_ID]), strLevelCode, drDetail, ada);
                        dtEnDetailDetail.Add();
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.FLOW_ID] = se["S_PT_SHEET_DETAIL"].NextValue;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.ORDER_ID] = i;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.MASTER_ID] = strMasterId;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.ITEM_ID] = drDetail[PtSheetDetail.ITEM_ID];
                        // The quantity is copied unchanged from the prepare line. Unlike outbound
                        // lines, it is not capped by stock.
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.REAL_QTY] = drDetail[PtSheetDetail.REAL_QTY];
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.SALE_PRICE] = drDetail[PtSheetDetail.SALE_PRICE];
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.SPEC] = drDetail[PtSheetDetail.SPEC];
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.SUP_ID] = strSupId;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.ORGI_PRICE] = decItemValidPrice;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.VALID_PRICE] = decItemValidPrice;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.CREATE_BY] = decUserId;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.CREATE_DATE] = today;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.UPDATE_BY] = decUserId;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.UPDATE_DATE] = today;
                        dtEnDetailDetail.CurrentRow[PtSheetDetail.OTHER1] = "预配单转采自动生成";
                        // For example, a line with quantity 4 at price 2.5 adds 4 to the quantity
                        // and 10 to the amount.
                        decPoMasterQty += TWays.Utils.ToDecimal(drDetail[PtSheetDetail.REAL_QTY]);
                        decPoMasterAmt += (TWays.Utils.ToDecimal(drDetail[PtSheetDetail.REAL_QTY]) * decItemValidPrice);
                    }
                    // Totals are set on the master row only after every line has been added, and
                    // before the Save calls below.
                    dtEnDetail.CurrentRow[PtSheetMaster.SHEET_QTY] = decPoMasterQty;
                    dtEnDetail.CurrentRow[PtSheetMaster.SHEET_AMT] = decPoMasterAmt;
                    // The status log goes from "0" to "0", since the purchase sheet is created
                    // unaudited.
                    dtEnLog.Add();
                    dtEnLog.CurrentRow[PtSheetStatusLog.LOG_ID] = se["S_PT_SHEET_STATUS_LOG"].NextValue;
                    dtEnLog.CurrentRow[PtSheetStatusLog.MASTER_ID] = strMasterId;
                    dtEnLog.CurrentRow[PtSheetStatusLog.START_OPER_STATUS] = "0";
                    dtEnLog.CurrentRow[PtSheetStatusLog.END_OPER_STATUS] = "0";
                    dtEnLog.CurrentRow[PtSheetStatusLog.CREATE_BY] = decUserId;
                    dtEnLog.CurrentRow[PtSheetStatusLog.CREATE_DATE] = today;
                    dtEnLog.CurrentRow[PtSheetStatusLog.UPDATE_BY] = decUserId;
                    dtEnLog.CurrentRow[PtSheetStatusLog.UPDATE_DATE] = today;


                    // The save order is master, lines, then log, the same pattern DODmGenerate
                    // uses.
                    Entity es = new Entity(dtEnDetail.EntitySet);
                    es.Save(ada);

                    Entity esD = new Entity(dtEnDetailDetail.EntitySet);
                    esD.Save(ada);

                    Entity esL = new Entity(dtEnLog.EntitySet);
                    esL.Save(ada);

                    //更新预配单采购状态
                    ada.Execute(string.Format(SqlText.updateDtPrepareMasterPurchaseStatus.ToUpper(), decMasterId, decUserId));
                }
                // Reached once every supplier is processed. A throw on any supplier, for example
                // an unknown supplier at Rows[0], prevents this return.
                return true;
            }
            return false;
        }
        #endregion

        #region 配送生成采购单
        //采购单-供应商配货价
        public static decimal GetPIValidPrice(string strSupId, string itemId, string strLevelCode, DataRow dr, IDataAccess ada)
        {
            // The price stays 0 unless the level is one of the two codes handled below.
            decimal itemPrice = 0;
            //最近一次采购价,被动供应商不需要
            decimal decLastPrice = 0;
            //查询最近一次采购进货单审核界定供应商的进价(进价为操作当天价格)
            DataSet dsLastPrice = ada.Query(string.Format(SqlText.selectItemLastPrice.ToUpper(), strSupId, itemId, "10061002"));
            // The last-price query uses the supplier, the item and a fixed sheet-type code. Only
            // the first row's LAST_PRICE is used.
            if (dsLastPrice.Tables[0].Rows.Count > 0)
            {
                decLastPrice = TWays.Utils.ToDecimal(dsLastPrice.Tables[0].Rows[0]["LAST_PRICE"], 6);
            }
            // For level "1006", the last purchase price is used when positive; otherwise the
            // line's IN_PRICE is used. For example, a last price of 0 with IN_PRICE 8 gives 8.
            if (strLevelCode == "1006")
            {
                if (decLastPrice > 0)
                {
                    itemPrice = decLastPrice;
                }
                else
                {
                    itemPrice = TWays.Utils.ToDecimal(TWays.Utils.ToDecimal(dr["IN_PRICE"]), 6);
                }
            }
            else if (strLevelCode == "1001")
            {
                // Level "1001" ignores the last price and uses IN_PRICE directly.
                itemPrice = TWays.Utils.ToDecimal(TWays.Utils.ToDecimal(dr["IN_PRICE"]), 6);
            }
            // Any other level returns 0, which makes the purchase line price and its amount 0.
            return itemPrice;
        }

        #region 计算商品价格
        /// <summary>
        /// Picks the price column by level code and multiplies it by the rate. For example, level
        /// "1002" with BASE_PRICE 20 and rate 0.85 gives 17.
        /// </summary>
        private static decimal GetValidPrice(DataRow dr, string strLevelCode, decimal decRate)
        {
            decimal itemPrice = 0;
            // Every branch passes 6 as the second argument to ToDecimal, the same as
            // GetPIValidPrice.
            if (strLevelCode == "1001")
            {
                itemPrice = TWays.Utils.ToDecimal(TWays.Utils.ToDecimal(dr["IN_PRICE"]) * decRate, 6);
            }
            else if (strLevelCode == "1002")
            {
                itemPrice = TWays.Utils.ToDecimal(TWays.Utils.ToDecimal(dr["BASE_PRICE"])  * decRate, 6);
            }
            else if (strLevelCode == "1005")
            {
                itemPrice = TWays.Utils.ToDecimal(TWays.Utils.ToDecimal(dr["TRANS_PRICE"])  * decRate, 6);
            }
            else if (strLevelCode == "1003")
            {
                itemPrice = TWays.Utils.ToDecimal(TWays.Utils.ToDecimal(dr["SALE_PRICE"])  * decRate, 6);
            }
            else if (strLevelCode == "1004")
            {
                itemPrice = TWays.Utils.ToDecimal(TWays.Utils.ToDecimal(dr["VIP_PRICE"])  * decRate, 6);
            }
            else
            {
                // An unlisted level falls back to IN_PRICE times the rate, which is the same
                // result as "1001".
                itemPrice = TWays.Utils.ToDecimal(TWays.Utils.ToDecimal(dr["IN_PRICE"])  * decRate, 6);
            }
            return itemPrice;
        }
        #endregion
        #endregion 
    }
}
