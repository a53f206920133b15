/*
 * Static helpers that carry out purchase document workflow steps (audit, account closing, advance
 * payment, save, delete and order generation) against the database through the IDataAccess the
 * caller passes in. Every method reads its identifiers, such as MASTER_ID and UPDATE_BY, from the
 * first row of the given DataTable, so an empty table fails at Rows[0]. Each method then runs a
 * fixed sequence of SqlText statements: some are filled in by string.Format, and others are passed
 * with their values as extra Execute arguments. No state is kept between calls, and any
 * transaction scope belongs to the supplied ada. Audit methods refresh detail lines from item data
 * and recompute account prices. The matching account methods total the master, set its account
 * status to 1 and write a status log row.
 */
using System;
using System.Data;
using TWays;
using TWays.Core;
using TWays.Data;

namespace Soldafen.Service.DBAccess.Purchase
{
	public class BusiUtils
	{
		/// <summary>
		/// 采购预订单审核
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DOYDAudit(DataTable dtMaster, IDataAccess ada)
		{
			// The new order's master id is taken from the first cell of this query's result before
			// any insert, because the master, the detail rows and the log below all refer to it.
			DataSet masterDs = ada.Query(SqlText.selectPtSheetMasterID);
			decimal orderMasterId = Convert.ToDecimal(masterDs.Tables[0].Rows[0][0]);
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			// The sheet code comes from the BusiUtils in the parent namespace, using the sheet
			// type and the employee id as a string.
			string sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode("10061001", empId.ToString());
			// The master row is converted first and the detail rows second, both keyed by
			// orderMasterId, so that the details attach to the order created here rather than to
			// the source masterId.
			ada.Execute(SqlText.convertYdToOrderMaster, orderMasterId, sheetCode ,"10061001", masterId);
			ada.Execute(SqlText.convertYdToOrderDetail, orderMasterId, masterId);
			// The log row is written for the new order id and not for the source sheet. Its values
			// are passed as Execute arguments rather than formatted into the text.
			ada.Execute(SqlText.insertPtSheetStatusLog.ToUpper(), 0, orderMasterId, "0", "2", empId, empId, "采购预订单生成");
		}

		/// <summary>
		/// 驳回订单审核
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DORAAudit(DataTable dtMaster, IDataAccess ada)
		{	
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			string storageId = Utils.ToString(dtMaster.Rows[0]["STORAGE_ID"]);

			// ToUpper applies only to the template, before Format, so the ids put into the SQL
			// keep their own text. These same two statements run in this order in DOPOAudit,
			// DOPIAudit, DOROAudit and DOGeneratePO.
			ada.Execute(string.Format(SqlText.updatePtSheetDetaiInfoFromItem.ToUpper(), masterId, storageId, empId));
			ada.Execute(string.Format(SqlText.updatePtSheetDetailAcctPrice.ToUpper(), masterId, empId));
			return;
		}

		/// <summary>
		/// 驳回订单结账
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DORAAcct(DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);		
			// The master's quantity and amount are totalled before the status is set to 1 and the
			// log row with flag 1 is written. DOPOAcct uses the same three steps.
			ada.Execute(string.Format(SqlText.updatePtSheetMasterSheetQtyAmt.ToUpper(), masterId));
			ada.Execute(string.Format(SqlText.updatePtSheetMasterAcctStatus.ToUpper(), masterId, empId, 1));
			ada.Execute(SqlText.insertPtSheetStatusLog.ToUpper(), 1, masterId, "0", "1", empId, empId, "结账状态");
			return;
		}

		/// <summary>
		/// 采购订单审核
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DOPOAudit(DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			string storageId = Utils.ToString(dtMaster.Rows[0]["STORAGE_ID"]);
			// The body is identical to DORAAudit: detail info is refreshed from the item table for
			// this storage, then account prices are recomputed.
			ada.Execute(string.Format(SqlText.updatePtSheetDetaiInfoFromItem.ToUpper(), masterId, storageId, empId));
			ada.Execute(string.Format(SqlText.updatePtSheetDetailAcctPrice.ToUpper(), masterId, empId));
			return;
		}

		/// <summary>
		/// 采购订单结账
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DOPOAcct(DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			// The quantity and amount totals are written before the account status changes, and
			// the status log row records the change.
			ada.Execute(string.Format(SqlText.updatePtSheetMasterSheetQtyAmt.ToUpper(), masterId));
			ada.Execute(string.Format(SqlText.updatePtSheetMasterAcctStatus.ToUpper(), masterId, empId, 1));
			ada.Execute(SqlText.insertPtSheetStatusLog.ToUpper(), 1, masterId, "0", "1", empId, empId, "结账状态");
			return;
		}
		
		/// <summary>
		/// 采购订单预付款
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DOPOAdvancePay(DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			decimal orgId = Utils.ToDecimal(dtMaster.Rows[0]["ORG_ID"]);
			// The charge masters below use the sum of these two amounts. For example, CURR_PAY_AMT
			// 300 and CURR_DELIV_AMT 50 give a charge total of 350, while the pay record stores
			// both amounts separately.
			decimal currPayAmt=Utils.ToDecimal(dtMaster.Rows[0]["CURR_PAY_AMT"]);
			decimal currDeliverAmt=Utils.ToDecimal(dtMaster.Rows[0]["CURR_DELIV_AMT"]);

			//插入供销互转收费单主档
			Sequence ftChargeMasterSeq = new Sequence("S_FT_CHARGE_GX_MASTER");
			// Each NextValue supplies the id of one new charge master. That id then keys its
			// detail, status log and pay flow rows.
			string masterIdForCharge=ftChargeMasterSeq.NextValue;
			string sheetTypeForCharge="10061016";
			string sheetCodeForCharge = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetTypeForCharge, empId.ToString());
			// The pay record is tied to the purchase order through masterId and to the new charge
			// sheet through masterIdForCharge and sheetCodeForCharge.
			ada.Execute(string.Format(SqlText.insertPtSheetPayRecord.ToUpper(), currPayAmt, masterIdForCharge, sheetCodeForCharge, empId, currDeliverAmt, masterId));
			ada.Execute(string.Format(SqlText.insertFtChargeMaster.ToUpper(), masterIdForCharge, sheetCodeForCharge, sheetTypeForCharge, orgId, currPayAmt + currDeliverAmt, empId, masterId));
			ada.Execute(string.Format(SqlText.insertFtChargeDetail.ToUpper(), empId, masterIdForCharge));
			ada.Execute(SqlText.insertFtChargeGxStatusLog.ToUpper(), masterIdForCharge, "0", "2", empId, empId);
			// This template is formatted without ToUpper, unlike the other inserts in this block.
			ada.Execute(string.Format(SqlText.insertPayFlowForSupCharge, masterIdForCharge));

			//插入供销互转付款单主档
			Sequence ftPayMasterSeq = new Sequence("S_FT_PAY_GX_MASTER");
			string masterIdForPay=ftPayMasterSeq.NextValue;
			string sheetTypeForPay="10061015";
			string sheetCodeForPay = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetTypeForPay, empId.ToString());
			// The pay sheet points at the first charge sheet through masterIdForCharge and
			// sheetCodeForCharge. It must run before those variables are reused for the second
			// charge sheet further down.
			ada.Execute(string.Format(SqlText.insertFtPayGxMaster.ToUpper(), masterIdForPay, sheetCodeForPay, sheetTypeForPay, orgId, empId, masterIdForCharge));	
			ada.Execute(string.Format(SqlText.insertFtPayGxDetail.ToUpper(), masterIdForPay, empId, masterIdForCharge, sheetCodeForCharge));
			ada.Execute(SqlText.insertFtPayGxStatusLog.ToUpper(), masterIdForPay, "0", "2", empId, empId);
			ada.Execute(string.Format(SqlText.updatePayFlowForGxSupBal, masterIdForPay, empId));

			//插入供销互转收费单主档（针对Compensar）
			Sequence ftChargeMasterSeqComp = new Sequence("S_FT_CHARGE_GX_MASTER");
			// A second charge sheet is drawn from the same sequence and the variables are
			// overwritten. It differs from the first block only in using the Compensar master
			// insert.
			masterIdForCharge=ftChargeMasterSeqComp.NextValue;
			sheetTypeForCharge="10061016";
			sheetCodeForCharge = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetTypeForCharge, empId.ToString());
			ada.Execute(string.Format(SqlText.insertFtChargeMasterCompensar.ToUpper(), masterIdForCharge, sheetCodeForCharge, sheetTypeForCharge, orgId, currPayAmt + currDeliverAmt, empId, masterId));
			ada.Execute(string.Format(SqlText.insertFtChargeDetail.ToUpper(), empId, masterIdForCharge));
			ada.Execute(SqlText.insertFtChargeGxStatusLog.ToUpper(), masterIdForCharge, "0", "2", empId, empId);
			ada.Execute(string.Format(SqlText.insertPayFlowForSupCharge, masterIdForCharge));

		}

		/// <summary>
		/// 厂家订单生成
		/// </summary>
		/// <param name="dtRecord"></param>
		/// <param name="ada"></param>
		/// <createDate>2018-06-13</createDate>
		public static void DOGeneratePO(DataTable dtRecord, IDataAccess ada)
		{
			// 1.10厂商直发采购计划单表 PT_PRODUCT_PLAN 
			// 2.以上数据的原始数据 MB_LOG_REPORT_DAILY
			string sOnlyCode = string.Empty;
			string sNewCode = string.Empty;
			string sOperationID = string.Empty;
			string sOperationDate = string.Empty;
			int iSheetType;
			string sReportID = string.Empty; 
			string sStorageID = string.Empty;
			string sSupID = string.Empty;
			string sItemID = string.Empty;
			string sOrderQty = string.Empty;
			decimal dQty;
			decimal dPrice;
			string sMemo = string.Empty;
			int iLineNO = 0;

			// UPDATE_BY, UPDATE_DATE and NUM1 are read from the first row only and applied to
			// every sheet generated below.
			DataRow dr = dtRecord.Rows[0];
			sOperationID = dr["UPDATE_BY"].ToString();
			sOperationDate = dr["UPDATE_DATE"].ToString();
			sReportID = dr["NUM1"].ToString();

			// 厂家信息
			DataTable dtBrUseSup = dtRecord.DefaultView.ToTable(true, "STORAGE_ID", "SUP_ID");
			
			// 商品信息
			DataTable dtPtSheetDetail = dtRecord.DefaultView.ToTable(true, "STORAGE_ID", "SUP_ID", "ITEM_ID", "NUM2");
			// One Sequence instance serves the whole loop, so each storage and supplier pair
			// receives the next master id in turn.
			Sequence seq = new Sequence("S_PT_SHEET_MASTER");
			for (int i = 0; i < dtBrUseSup.Rows.Count; i++)
			{
				DataRow row = dtBrUseSup.Rows[i];
				sStorageID = Utils.ToString(row["STORAGE_ID"]);
				sSupID = Utils.ToString(row["SUP_ID"]);

				// The ids are inserted unquoted into the DataTable filter expression, so they are
				// compared as numeric literals. A pair with no matching rows is skipped.
				DataRow[] result = dtRecord.Select("STORAGE_ID = " + sStorageID + " AND SUP_ID = " + sSupID);
				if (result.Length == 0) continue;
				sMemo = string.Empty;
				// The memo of a sheet is taken from the first matching row whose MEMO is not null.
				// If there is none, it stays empty.
				DataRow[] result2 = dtRecord.Select("STORAGE_ID = " + sStorageID + " AND SUP_ID = " + sSupID + " AND MEMO IS NOT NULL");
				if(result2.Length != 0)
				{
					sMemo = result2[0]["MEMO"].ToString();
				}

				sNewCode = seq.NextValue;
				iSheetType = 10061001; // 采购预订单号
				sOnlyCode = DBAccess.BusiUtils.GetSheetCode(Utils.ToString(iSheetType), sOperationID);
				// The memo is placed inside a quoted SQL literal through string.Format, so its
				// single quotes are doubled.
				ada.Execute(new string[] { string.Format(SqlText.insertPtSheetMaster, sNewCode, sOnlyCode, iSheetType, sStorageID, sSupID, sReportID, sOperationID, sOperationDate, sMemo.Replace("'", "''")) });
				// Line numbers restart at 1 for each sheet and rise by one per detail row.
				iLineNO = 0;
				DataRow[] ptSheetDetail = dtPtSheetDetail.Select("STORAGE_ID = " + sStorageID + " AND SUP_ID = " + sSupID);
				foreach (DataRow dr2 in ptSheetDetail)
				{
					iLineNO++;
					sItemID = dr2["ITEM_ID"].ToString();
					sOrderQty = dr2["NUM2"].ToString();
					// Quantity is the sum of REAL_QTY and price is the minimum VALID_PRICE over
					// all rows for this storage, supplier and item. For example, rows with
					// quantities 4 and 6 and prices 12.5 and 11 give quantity 10 and price 11.
					dQty = Utils.ToDecimal(dtRecord.Compute("SUM(REAL_QTY)", "STORAGE_ID = " + sStorageID + " AND SUP_ID = " + sSupID + " AND ITEM_ID = " + sItemID));
					dPrice = Utils.ToDecimal(dtRecord.Compute("MIN(VALID_PRICE)", "STORAGE_ID = " + sStorageID + " AND SUP_ID = " + sSupID + " AND ITEM_ID = " + sItemID));
					// The same minimum price fills both price placeholders.
					ada.Execute(new string[] { string.Format(SqlText.insertPtSheetDetail, iLineNO, sNewCode, sItemID, dQty, dPrice, dPrice, sOperationID, sOperationDate, sOrderQty) });
				}

				// After the details are inserted, the sheet goes through the same steps as
				// DOPOAudit followed by DOPOAcct. A generated sheet therefore ends with account
				// status 1 in a single pass.
				ada.Execute(SqlText.insertPtSheetStatusLog.ToUpper(), 0, sNewCode, "0", "2", sOperationID, sOperationID, "厂家直发订单生成");
				ada.Execute(string.Format(SqlText.updatePtSheetDetaiInfoFromItem.ToUpper(), sNewCode, sStorageID, sOperationID));
				ada.Execute(string.Format(SqlText.updatePtSheetDetailAcctPrice.ToUpper(), sNewCode, sOperationID));
				ada.Execute(string.Format(SqlText.updatePtSheetMasterSheetQtyAmt.ToUpper(), sNewCode));
				ada.Execute(string.Format(SqlText.updatePtSheetMasterAcctStatus.ToUpper(), sNewCode, sOperationID, 1));
				ada.Execute(SqlText.insertPtSheetStatusLog.ToUpper(), 1, sNewCode, "0", "1", sOperationID, sOperationID, "结账状态");
			}
		}

		/// <summary>
		/// 采购入库审核
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DOPIAudit(DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal targetId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
			decimal sheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
			decimal storageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
			string voucherId = Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
			string voucherCode = Utils.ToString(dtMaster.Rows[0]["VOUCHER_CODE"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			string orgId = Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);
			string isUpdate = Utils.ToString(dtMaster.Rows[0]["IS_UPDATE"]);
			string isMAT = Utils.ToString(dtMaster.Rows[0]["IS_MAT"]);

			// This refreshes detail info from the item table before the supplier and item merge,
			// the stock merge and the cost price update that follow.
			ada.Execute(string.Format(SqlText.updatePtSheetDetaiInfoFromItem.ToUpper(),masterId, storageId, empId));
			// This statement comes from the SqlText of the parent namespace, not from the purchase
			// one. targetId and empId are each passed twice to fill separate placeholders.
			ada.Execute(Soldafen.Service.DBAccess.SqlText.mergeBrItemSupCust,masterId, targetId, empId,targetId, empId, empId);
			ada.Execute(SqlText.mergeAuditPIAddStock,masterId, storageId, empId, storageId, empId, empId);
			ada.Execute(SqlText.updatePtCostPriceForInStock, empId, storageId,storageId, masterId);
			// IS_MAT equal to "1" selects the alternative item flow insert. Any other value,
			// including empty, uses the standard one.
			if (isMAT.Equals("1"))
			{
				ada.Execute(SqlText.insertPtItFlowForPIMat, empId, empId, masterId, storageId);
			}
			else
			{
				ada.Execute(SqlText.insertPtItFlowForPI, empId, empId, masterId, storageId);
			}
			// The source voucher's ordered quantity and status are updated only when VOUCHER_ID is
			// non-empty. The quantity is updated before the status.
			if (!string.IsNullOrEmpty(voucherId))
			{
				ada.Execute(SqlText.updateVoucherPtOrderQty, masterId, voucherId, empId);
				ada.Execute(SqlText.updateVoucherPtSheetStatus, voucherId,empId,voucherId);
			}
			// The item's in-price is updated only when IS_UPDATE is exactly "1".
			if (!string.IsNullOrEmpty(isUpdate) && isUpdate == "1")
			{
				ada.Execute(SqlText.updateItemInPrice, masterId, empId);
			}
			ada.Execute(SqlText.updateItemLastSupId, masterId, empId);
			ada.Execute(SqlText.insertPtSheetItemRecord, empId, empId, masterId);			
			ada.Execute(string.Format(SqlText.updatePtSheetDetailAcctPrice.ToUpper(), masterId, empId));
			// 认定首次及最近一次进发货日期
			DataSet ds;
			// Each detail item is read together with its current first-in date. This query runs
			// after the updates above.
			ds = ada.Query(string.Format(SqlText.selectPtSheetDetailAndItemInDate.ToUpper(), masterId));
			string firstInDate = string.Empty;
			string itemId = string.Empty;
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				firstInDate = Utils.ToString(dr["FIRST_IN_DATE"]);
				itemId = Utils.ToString(dr["ITEM_ID"]);
				// The first-in date is set only while it is still empty, but the last-in date is
				// updated for every item. For example, an item received for the first time gets
				// both dates, while a repeat item gets only the last-in date.
				if (string.IsNullOrEmpty(firstInDate))
				{			
					ada.Execute(string.Format(SqlText.updateBmItemInfoForFirstInDate.ToUpper(), itemId));
				}				
				ada.Execute(string.Format(SqlText.updateBmItemInfoForLastInDate.ToUpper(), itemId));
			}
		}

		/// <summary>
		/// 采购入库结账
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DOPIAcct(DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			string orgId = Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);

			ada.Execute(string.Format(SqlText.updatePtSheetMasterSheetQtyAmt.ToUpper(), masterId));
			ada.Execute(string.Format(SqlText.updatePtSheetMasterAcctStatus.ToUpper(), masterId, empId, 1));
			ada.Execute(SqlText.insertPtSheetStatusLog.ToUpper(), 1, masterId, "0", "1", empId, empId, "结账状态");
			// After the same three closing steps as DOPOAcct, batch detail, batch item and batch
			// flow data are updated. A purchase pay flow is then inserted with the flag "0".
			ada.Execute(string.Format(SqlText.updatePtSheetBatDetailInfo.ToUpper(), masterId, empId));
			ada.Execute(string.Format(SqlText.updateItBatItemAcctForPurchase.ToUpper(),masterId, empId));
			ada.Execute(string.Format(SqlText.updateItBatFlowAcctForPurchase.ToUpper(),masterId, empId));
			ada.Execute(SqlText.insertPayFlowForPurchase,orgId, "0", empId, empId, masterId);
		}

		/// <summary>
		///  退货订单审核
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DOROAudit(DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal targetId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
			decimal sheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
			decimal storageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
			string voucherId = Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			string orgId = Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);
			string isUpdate = Utils.ToString(dtMaster.Rows[0]["IS_UPDATE"]);

			// This mirrors DOPIAudit, but stock is reduced and the out-stock cost price update is
			// used. There is no IS_MAT branch, and the item price, last supplier and in-date
			// updates are not run.
			ada.Execute(string.Format(SqlText.updatePtSheetDetaiInfoFromItem.ToUpper(), masterId, storageId, empId));
			ada.Execute(Soldafen.Service.DBAccess.SqlText.mergeBrItemSupCust, masterId, targetId, empId, targetId, empId, empId);
			
			ada.Execute(SqlText.mergeAuditROMinusStock, masterId, storageId, empId, storageId, empId, empId);
			ada.Execute(SqlText.updatePtCostPriceForOutStock, empId, storageId, storageId, masterId);
			ada.Execute(SqlText.insertPtItFlowForRO, empId, empId, masterId, storageId);
			// As in DOPIAudit, the source voucher is updated only when VOUCHER_ID is non-empty.
			if (!string.IsNullOrEmpty(voucherId))
			{
				ada.Execute(SqlText.updateVoucherPtOrderQty, masterId, voucherId, empId);
				ada.Execute(SqlText.updateVoucherPtSheetStatus, voucherId, empId, voucherId);
			}
			ada.Execute(string.Format(SqlText.updatePtSheetDetailAcctPrice.ToUpper(), masterId, empId));

			return;
		}

		/// <summary>
		/// 退货订单结账
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DOROAcct(DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			string orgId = Utils.ToString(dtMaster.Rows[0]["ORG_ID"]);

			ada.Execute(string.Format(SqlText.updatePtSheetMasterSheetQtyAmt.ToUpper(), masterId));
			ada.Execute(string.Format(SqlText.updatePtSheetMasterAcctStatus.ToUpper(), masterId, empId, 1));
			ada.Execute(SqlText.insertPtSheetStatusLog.ToUpper(), 1, masterId, "0", "1", empId, empId, "结账状态");
			// Unlike DOPIAcct, the batch item update is not run, and the pay flow is inserted with
			// the flag "1".
			ada.Execute(string.Format(SqlText.updatePtSheetBatDetailInfo.ToUpper(), masterId, empId));
			ada.Execute(string.Format(SqlText.updateItBatFlowAcctForPurchase.ToUpper(), masterId, empId));
			ada.Execute(SqlText.insertPayFlowForPurchase, orgId, "1", empId, empId, masterId);
		}

		/// <summary>
		/// 退货保存
		/// </summary>
		/// <param name="boolIsNew"></param>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DOROSave(bool boolIsNew, DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal targetId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
			decimal sheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
			decimal storageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			decimal ioType = Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);

			// A new sheet uses the insert merge for route stock, and an existing sheet uses the
			// update merge. The update merge takes masterId five times before the storage and
			// employee values.
			if (boolIsNew)
			{
				ada.Execute(SqlText.mergePurchaseInsertRouteStock,masterId, storageId, empId,storageId, empId, empId);
			}
			else
			{
                ada.Execute(SqlText.mergePurchaseUpdateRouteStock,masterId, masterId, masterId,masterId, masterId, storageId, empId,storageId, empId, empId);
			}
			// The sheet's record rows for masterId are deleted before they are inserted again, so
			// each save rebuilds them from the current sheet.
			ada.Execute(SqlText.deletePurchaseSheetRecord,masterId);
						
            ada.Execute(SqlText.insertPurchaseSheetRecord,empId, empId, masterId);
		}

		/// <summary>
		/// 退货删除
		/// </summary>
		/// <param name="dtMaster"></param>
		/// <param name="ada"></param>
		public static void DORODelete(DataTable dtMaster, IDataAccess ada)
		{
			decimal masterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
			decimal targetId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
			decimal sheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
			decimal storageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
			decimal empId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
			decimal ioType = Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);
            
			// The route stock is adjusted by the delete merge before the sheet's record rows are
			// removed. Unlike DOROSave, nothing is inserted again.
			ada.Execute(SqlText.mergePurchaseDelAddRouteStock,masterId, storageId, empId,storageId, empId, empId);
			
			ada.Execute(SqlText.deletePurchaseSheetRecord,masterId);
		}
	}
}
