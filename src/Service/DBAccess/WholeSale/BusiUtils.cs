/*
 * Applies the stock, price, ledger and payment effects of wholesale sheet saves, audits and voids,
 * using the first row of the master table the caller has just saved. Each method runs SqlText
 * statements on the access object the caller already opened. They therefore share the caller's
 * unit of work and must run after the master rows, and for saves the detail rows, are written. A
 * save keeps a copy of the sheet's detail lines in wt_sheet_record; the next save diffs against
 * it, and outbound audits and voids delete it.
 */
using System;
using System.Data;
using TWays.Data;
using TWays.Core;

namespace Soldafen.Service.DBAccess.WholeSale
{
    using Utils = TWays.Utils;

    /// <summary>
    /// Arguments to each Execute follow the order of the statement's :n placeholders, so a value
    /// used twice in the SQL, such as targetId or storageId, is passed twice.
    /// </summary>
    public class BusiUtils
    {
        /// <summary>
        /// 整售退货审核
        /// </summary>
        public static void DORIAudit(DataTable dtMaster, IDataAccess ada)
        {
            //merge目标BT_ITEM_SUPCUST表
            decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal targetId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            decimal sheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal storageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            string voucherid = Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string sheetCode = Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            decimal operUserId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            string orgId = Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);

            // The price merge runs first and the stock merge second. The cost copies and it_flow
            // rows that follow then see the it_stock rows this sheet created or updated.
            ada.Execute(SqlText.mergeBrItemSupCust, masterId, targetId, operUserId, targetId, operUserId, operUserId);
            //merge IT_STOCK表
            ada.Execute(SqlText.mergeStorageForWtIn, masterId, storageId, operUserId, storageId, operUserId, operUserId);
            //IT_STOCK表的商品均价保存到WT_SHEET_DETAIL表中用于记录日志{更新后库存的成本值}
            ada.Execute(SqlText.updateSheetCostPriceForWtSheet, operUserId, storageId, storageId, masterId);
            // The ledger rows come next: it_flow, then a payment row whose ACCT_TYPE bind is "0"
            // here and "1" in DOSOAudit. The VOUCHER_CODE column, held in sheetCode, fills the
            // payment row's VOUCHER_CODE.
            ada.Execute(SqlText.updateSheetVoucherCostPriceForWtSheet, storageId, storageId, masterId);
            //保存库存流水账
            ada.Execute(SqlText.insertItFlowWtSheet, operUserId, operUserId, masterId, storageId);
            //增加一条资金流水账记录
            ada.Execute(SqlText.insertPayFlowForWholeSale.ToUpper(), sheetCode ?? string.Empty, "0", masterId, masterId, orgId, operUserId, operUserId, masterId);

            // The voucher updates run only when VOUCHER_ID is non-empty; otherwise the method ends
            // after the payment row.
            if (!string.IsNullOrEmpty(voucherid))
            {
                // order_qty is raised before the status update, because the status counts voucher
                // lines whose real_qty still exceeds order_qty. For example, a line with real_qty
                // 10 and order_qty 6 keeps the count at 1.
                ada.Execute(SqlText.updateVoucherWtOrderQty, masterId, voucherid, operUserId);
                ada.Execute(SqlText.updateVoucherWtSheetStatus, voucherid, operUserId, voucherid);
            }
        }


        /// <summary>
        /// 整售出库审核
        /// </summary>
        public static void DOSOAudit(DataTable dtMaster, IDataAccess ada)
        {
            //merge目标BT_ITEM_SUPCUST表
            decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal targetId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            decimal sheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            decimal storageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            string voucherid = Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            string sheetCode = Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
            decimal operUserId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            string orgId = Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);

            // The order matches DORIAudit, except that the stock merge lowers stock_qty and the
            // wt_sheet_record snapshot is deleted before the ledger rows are written.
            ada.Execute(SqlText.mergeBrItemSupCust, masterId, targetId, operUserId, targetId, operUserId, operUserId);
            //merge目标IT_STOCK表
            ada.Execute(SqlText.mergeStorageForWtOut, masterId, storageId, operUserId, storageId, operUserId, operUserId);
            //IT_STOCK表的商品均价保存到WT_SHEET_DETAIL表中用于记录日志{更新后库存的成本值}
            ada.Execute(SqlText.updateSheetCostPriceForWtSheet, operUserId, storageId, storageId, masterId);
            ada.Execute(SqlText.updateSheetVoucherCostPriceForWtSheet, storageId, storageId, masterId);

            // 删除单据临时表
            ada.Execute(SqlText.deleteWholeSheetRecord, masterId);

            //保存库存流水账
            ada.Execute(SqlText.insertItFlowWtSheet, operUserId, operUserId, masterId, storageId);

            //增加一条资金流水账记录
            ada.Execute(SqlText.insertPayFlowForWholeSale.ToUpper(), sheetCode ?? string.Empty, "1", masterId, masterId, orgId, operUserId, operUserId, masterId);
        }


        /// <summary>
        /// 整售单据保存
        /// </summary>
        /// <param name="dtMaster">整售单主数据</param>
        public static void DOSOSave(Boolean boolIsNew, DataTable dtMaster, IDataAccess ada)
        {
            decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal storageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal operUserId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);

            // A new sheet subtracts each item's full summed quantity from route_qty; an edited
            // sheet applies only the change since the last save, measured against wt_sheet_record.
            if (boolIsNew)
            {
                ada.Execute(SqlText.mergeDeliveryInsertRouteStock, masterId, storageId, operUserId, storageId, operUserId, operUserId);
            }
            else
            {
                // The three decimals are written into the SQL text by string.Format rather than
                // bound. The delete and insert after this call replace the snapshot with the
                // current lines, so the next save diffs against this one.
                ada.Execute(string.Format(SqlText.mergeDeliveryUpdateRouteStock, masterId, storageId, operUserId));
            }

            // 删除单据临时表
            ada.Execute(SqlText.deleteWholeSheetRecord, masterId);

            //新增单据临时表记录
            ada.Execute(SqlText.insertWholeSheetRecord, operUserId, operUserId, masterId);
        }


        /// <summary>
        /// 整售单据作废
        /// </summary>
        /// <param name="dtMaster">整售单主数据</param>
        public static void DOSODelete(DataTable dtMaster, IDataAccess ada)
        {
            decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal storageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            decimal operUserId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);

            // Each item's summed detail quantity is added back to route_qty before the snapshot is
            // dropped.
            ada.Execute(SqlText.mergeDeliveryDelAddRouteStock, masterId, storageId, operUserId, storageId, operUserId, operUserId);

            // 删除单据临时表
            ada.Execute(SqlText.deleteWholeSheetRecord, masterId);
        }

    }
}
