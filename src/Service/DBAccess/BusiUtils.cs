/*
 * Static helpers for sheet database work. A few methods call stored procedures by packing the
 * procedure name and its parameters into a one-row DataTable. The rest run SqlText statements that
 * batch-audit and settle stock sheets. BatchAudit and BatchAcct read the first row of a master
 * table, pick a handler by sheet type and pass it the ids from that row. The audit handlers for
 * outgoing stock share one allocation scheme: batch rows already recorded are booked first, the
 * remainder is drawn from stock lots in USE_ORDER then BAT_ID order, and any shortfall throws. The
 * class has no fields, so calls share nothing but the database.
 */
using System;
using System.Collections;
using System.Data;
using TWays.Data;
using TWays.Core.DBAccess;
namespace Soldafen.Service.DBAccess
{
	/// <summary>
	/// 商品相关函数
	/// </summary>
	public class BusiUtils
	{
		/// <summary>
		/// 调用存储过程按单据调整商品价格
		/// </summary>
		public static void ChangeItemPrice(string strSheetCode, IDataAccess ada)
		{
			//定义参数列表
			ArrayList arrModel = new ArrayList();
			// ArraryToDataSet turns the one-element entry into the table name, and each
			// two-element entry into a column plus its value in the single row.
			arrModel.Add(new string[] { Constant.PR_ADJUST_PRICE_BY_SHEET});
			arrModel.Add(new string[] { Constant.PR_ADJUST_PRICE_BY_SHEET__IN_PARAMS_1, strSheetCode });
			DataSet ds0 = ArraryToDataSet(arrModel);
			// Runs through the ada passed in, unlike the sheet-code methods below, which use the
			// static DataAdapter. Nothing is read back from the call.
			ada.SpExecute(ds0);
		}
		/// <summary>
		/// 调用存储过程自动构建赠品编码
		/// </summary>
		/// <returns>赠品编码</returns>
		public static string GetGiftCode(string buildType, string buildLength, string buildPrefix, string buildName, IDataAccess ada)
		{
			//定义参数列表
			ArrayList arrModel = new ArrayList();
			// Columns built from these entries have DataColumn's default string type, so the
			// length is passed as text like every other parameter.
			arrModel.Add(new string[] { Constant.PR_AUTO_BUILD_GIFT_CODE});
			arrModel.Add(new string[] { Constant.PR_AUTO_BUILD_GIFT_CODE__IN_PARAMS_1, buildType });
			arrModel.Add(new string[] { Constant.PR_AUTO_BUILD_GIFT_CODE__IN_PARAMS_2, buildLength });
			arrModel.Add(new string[] { Constant.PR_AUTO_BUILD_GIFT_CODE__IN_PARAMS_3, buildPrefix });
			arrModel.Add(new string[] { Constant.PR_AUTO_BUILD_GIFT_CODE__IN_PARAMS_4, buildName});
			// A three-element entry marks the column with the OUT direction. Its value starts as
			// null, and the column is read again once the call returns.
			arrModel.Add(new string[] { Constant.PR_AUTO_BUILD_GIFT_CODE__OUT_PARAMS, null, "OUT" });
			DataSet ds0 = ArraryToDataSet(arrModel);
			ada.SpExecute(ds0);
			// The result is read from the same DataSet that was sent, so this relies on SpExecute
			// writing the output back into row 0 of table 0, under the output parameter's column
			// name.
			string sheetCode = TWays.Utils.ToString(ds0.Tables[0].Rows[0][Constant.PR_AUTO_BUILD_GIFT_CODE__OUT_PARAMS]);
			return sheetCode;
		}

		/// <summary>
		/// 单据编码算法改造后的getsheetcode函数
		/// </summary>
		/// <param name="posId">售点ID</param>
		/// <param name="userId">用户ID</param> 
		/// <returns>单据编码</returns>
		public static string GetPosSheetCode(string posId, string userId)
		{
			//定义参数列表
			ArrayList arrModel = new ArrayList();
			// The order of these entries fixes the column order, and so the order of the values in
			// the row.
			arrModel.Add(new string[] { Constant.PR_GET_POS_SHEET_CODE });
			arrModel.Add(new string[] { Constant.PR_GET_POS_SHEET_CODE__IN_PARAMS_1, posId });
			arrModel.Add(new string[] { Constant.PR_GET_POS_SHEET_CODE__IN_PARAMS_2, userId });
			arrModel.Add(new string[] { Constant.PR_GET_POS_SHEET_CODE__OUT_PARAMS, null, "OUT" });
			DataSet ds0 = ArraryToDataSet(arrModel);
			// Goes through the static DataAdapter with ds0 passed by ref, not through an
			// IDataAccess argument. Because of the ref, the next line reads whatever DataSet the
			// call leaves in the variable.
			DataAdapter.SpExecute(ref ds0);
			// The output is trimmed before the check, so surrounding spaces neither defeat the
			// comparison nor reach the caller.
			string sheetCode = TWays.Utils.ToString(ds0.Tables[0].Rows[0][Constant.PR_GET_POS_SHEET_CODE__OUT_PARAMS]).Trim();
			// ToUpper makes the check ignore case, so error, Error and ERROR are all treated as
			// the failure marker.
			if (sheetCode.ToUpper() == "ERROR")
			{
				// A plain Exception with a user-facing message is raised, and no code is returned.
				throw new Exception("生成单号失败,请联系系统管理员处理");
			}
			return sheetCode;
		}

		/// <summary>
		/// 取得加密后的单据编码
		/// </summary>
		/// <param name="sheetCode">单据编码</param>
		/// <returns>加密后的单据编码</returns>
		public static string GetPosEncryptCode(string sheetCode)
		{
			string strValue="";
			// A new Password instance is created on every call. The empty initial value never
			// reaches the caller because it is replaced before the return.
			Password pass = new Password();
			strValue = pass.GetEncryptValue(sheetCode);
			return strValue;
		}

		/// <summary>
		/// 单据编码算法改造后的getsheetcode函数
		/// </summary>
		/// <param name="sheetType">单据类型</param>
		/// <param name="userId">用户ID</param> 
		/// <returns>单据编码</returns>
        public static string GetSheetCode(string sheetType, string userId)
        {
            //定义参数列表
            ArrayList arrModel = new ArrayList();
            // Has the same call shape as GetPosSheetCode, but is keyed by sheet type instead of
            // point of sale and uses its own procedure and parameter constants.
            arrModel.Add(new string[] { Constant.PR_GET_SHEET_CODE});
            arrModel.Add(new string[] { Constant.PR_GET_SHEET_CODE__IN_PARAMS_1, sheetType });
            arrModel.Add(new string[] { Constant.PR_GET_SHEET_CODE__IN_PARAMS_2, userId });
            arrModel.Add(new string[] { Constant.PR_GET_SHEET_CODE__OUT_PARAMS, null, "OUT" });
            DataSet ds0 = ArraryToDataSet(arrModel);
            DataAdapter.SpExecute(ref ds0);
            string sheetCode = TWays.Utils.ToString(ds0.Tables[0].Rows[0][Constant.PR_GET_SHEET_CODE__OUT_PARAMS]).Trim();
            // Same failure rule as GetPosSheetCode: a trimmed output equal to ERROR, in any case,
            // becomes an exception instead of a sheet code.
            if (sheetCode.ToUpper() == "ERROR") 
            {
                throw new Exception("生成单号失败,请联系系统管理员处理");
            } 
            return sheetCode;
        }

        /// <summary>
        /// 把对象集合转换成数据集
        /// </summary>
        private static DataSet ArraryToDataSet(ArrayList arr)
        {
            // The result always holds exactly one table with exactly one row, whatever entries are
            // passed.
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            // Values are queued in the same order their columns are added, which is what lets
            // ItemArray match them by position at the end.
            ArrayList list = new ArrayList();
            // Entries that are not string arrays are skipped without error.
            foreach (object obj in arr)
            {
                if (obj is string[])
                {
                    string[] str = (string[])obj;
                    // The array length decides the role of an entry. Only the relative order of
                    // parameter entries matters; the name entry can appear anywhere.
                    switch (str.Length)
                    {
                        case 1: //表名
                            // If several one-element entries appear, the last one wins, because
                            // each assignment replaces the name.
                            dt.TableName = str[0];
                            break;
                        case 2: //列名, 对应的值
                            // DataColumnCollection.Add rejects a second column with the same name,
                            // so a repeated parameter name throws here.
                            DataColumn dcIn = new DataColumn(str[0]);
                            dt.Columns.Add(dcIn);
                            list.Add(str[1]);
                            break;
                        case 3: //列名, 对应的值, 存储过程的输出类型 OUT
                            DataColumn dcOut = new DataColumn(str[0]);
                            // The direction flag sits in ExtendedProperties under the key DIRCTION
                            // with the value OUT. Input columns carry no entry at all.
                            dcOut.ExtendedProperties.Add("DIRCTION", "OUT");
                            dt.Columns.Add(dcOut);
                            list.Add(str[1]);
                            break;
                        // Arrays of length zero or longer than three add neither a column nor a
                        // value, so columns and values stay in step.
                        default:
                            break;
                    }
                }
            }
            // The row is created only after every column exists, so it has a slot for each one.
            DataRow dr = dt.NewRow();
            // ItemArray fills columns by position, and the list holds one value per added column,
            // so the counts match. For GetGiftCode that is six columns and six values, the last of
            // them null. With no parameter entries, both are empty.
            dr.ItemArray = list.ToArray();
            dt.Rows.Add(dr);
            // The table is added once its row is in place, and callers always find it at
            // Tables[0].
            ds.Tables.Add(dt);
            return ds;
        }

        /// <summary>
        /// 执行售点自动提分
        /// </summary>
        /// <param name="strCardId">会员卡号</param>
        /// <param name="strUserId">用户ID</param>
        /// <param name="ada">数据库操作类</param>
        public static void ExecPointAutoup(string strCardId, string strUserId, IDataAccess ada)
        {
        }
        #region ConvertDO
        /// <summary>
        /// Runs the PR_CONVERT_DO procedure with the four ids as input columns in this order and no
        /// output column, through the static DataAdapter, so no data access object is involved and
        /// nothing is returned.
        /// </summary>
        public static void ConvertDO(string masterId,string stoargeId,string orgId,string userId)
        {
            ArrayList arrModel = new ArrayList();
            arrModel.Add(new string[] { Constant.PR_CONVERT_DO});
            arrModel.Add(new string[] { Constant.PR_CONVERT_DO__IN_PARAMS_1, masterId });
            arrModel.Add(new string[] { Constant.PR_CONVERT_DO__IN_PARAMS_2, stoargeId });
            arrModel.Add(new string[] { Constant.PR_CONVERT_DO__IN_PARAMS_3, orgId });
            arrModel.Add(new string[] { Constant.PR_CONVERT_DO__IN_PARAMS_4, userId });
            DataSet ds0 = ArraryToDataSet(arrModel);
            DataAdapter.SpExecute(ref ds0);
        }
        #endregion
        #region 批量审核/取消批量审核
        /// <summary>
        /// 批量审核/取消批量审核
        /// </summary>
        /// <param name="dtMaster">dtMaster</param>
        /// <param name="ada">操作对象</param>
        public static void BatchAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Passing an empty sheet type makes the three-argument overload take the type from the
            // SHEET_TYPE column of the first row.
            BatchAudit(dtMaster, "", ada);
        }
        /// <summary>
        /// 批量审核/取消批量审核
        /// </summary>
        /// <param name="dtMaster">dtMaster</param>
        /// <param name="strSheetType">单据类型</param>
        /// <param name="ada">操作对象</param>
        public static void BatchAudit(DataTable dtMaster, string strSheetType, IDataAccess ada)
        {
            // Only dtMaster.Rows[0] is read, so a table with several rows is handled as its first
            // row alone, and an empty table fails at Rows[0] before any database call.
            decimal deMasterId;
            //审核人
            decimal deUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            decimal deSheetType;
            // An explicit sheet type overrides the row's SHEET_TYPE. Null and empty both fall back
            // to the row.
            if (string.IsNullOrEmpty(strSheetType))
            {
                deSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            }
            else
            {
                deSheetType = TWays.Utils.ToDecimal(strSheetType);
            }
            decimal deStorageId;
            decimal deDStorageId;
            // Each branch reads its own id column: this branch and the third use MASTER_ID, and
            // the middle one uses CHECK_ID. A sheet type that matches no branch returns without
            // doing anything.
            if (deSheetType == TWays.Utils.ToDecimal("10061014"))
            {//出入库单
                deMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
                deStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
                decimal deIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);
                // IO_TYPE is forwarded so BatchAuditOo can choose between lot allocation (IO type
                // 0) and its other path.
                BatchAuditOo(deSheetType, deMasterId, deUserId, deStorageId, deIoType, ada);
            }
            else if (deSheetType == TWays.Utils.ToDecimal("10061010"))
            {//盘点单
                deMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["CHECK_ID"]);
                deStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
                // The count branch passes no sheet type, because BatchAuditPd writes the literal
                // 10061010 into its own statements.
                BatchAuditPd(deMasterId, deUserId, deStorageId, ada);
            }
            else if (deSheetType == TWays.Utils.ToDecimal("10061013"))
            {//调拨单
                deMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
                deStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
                // Only this branch reads D_STORAGE_ID, the storage that BatchAuditIo later inserts
                // stock into.
                deDStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["D_STORAGE_ID"]);
                BatchAuditIo(deSheetType, deMasterId, deUserId, deStorageId, deDStorageId, ada);
            }
        }
        #endregion

        #region 批量结账
        /// <summary>
        /// 批量结账
        /// </summary>
        /// <param name="dtMaster">dtMaster</param>
        /// <param name="ada">操作对象</param>
        public static void BatchAcct(DataTable dtMaster, IDataAccess ada)
        {
            // As with BatchAudit, the empty sheet type defers to the first row's SHEET_TYPE.
            BatchAcct(dtMaster, "", ada);
        }

        /// <summary>
        /// 批量结账
        /// </summary>
        /// <param name="dtMaster">dtMaster</param>
        /// <param name="strSheetType">单据类型</param>
        /// <param name="ada">操作对象</param>
        public static void BatchAcct(DataTable dtMaster, string strSheetType, IDataAccess ada)
        {
            decimal deMasterId;
            decimal deSheetType;
            if (string.IsNullOrEmpty(strSheetType))
            {
                deSheetType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            }
            else
            {
                deSheetType = TWays.Utils.ToDecimal(strSheetType);
            }
            decimal deStorageId;
            // The first row's UPDATE_BY becomes the user id for every statement the chosen handler
            // runs.
            decimal deUserId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            // Settling this type needs no storage id: BatchAcctOo receives only the sheet id, the
            // user and IO_TYPE.
            if (deSheetType.ToString() == "10061014")
            {//出入库单
                deMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
                decimal deIoType = TWays.Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);
                BatchAcctOo(deSheetType, deMasterId, deUserId, deIoType, ada);
            }
            else if (deSheetType == TWays.Utils.ToDecimal("10061010"))
            {//盘点单
                deMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["CHECK_ID"]);
                deStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
                // The count-sheet settle receives the storage id along with CHECK_ID and the user.
                BatchAcctPd(deMasterId, deUserId, deStorageId, ada);
            }
            else if (deSheetType == TWays.Utils.ToDecimal("10061013"))
            {//调拨单
                deMasterId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
                deStorageId = TWays.Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
                // BatchAcctIo is called with only the type, the sheet id and the user.
                BatchAcctIo(deSheetType, deMasterId, deUserId, ada);
            }
        }
        #endregion

        #region 出入库单批量审核/取消审核
        /// <summary>
        /// 出入库单批量审核/取消审核
        /// </summary>
        /// <param name="sheetType">单据类型</param>
        /// <param name="masterId">单据ID</param>
        /// <param name="userId">用户ID</param>
        /// <param name="storageId">出库仓库ID</param>
        /// <param name="ioType">单据IO类型</param>
        /// <param name="ada">数据库操作</param>
        public static void BatchAuditOo(decimal sheetType, decimal masterId, decimal userId, decimal storageId, decimal ioType, IDataAccess ada)
        {
            // Runs before the IO-type split, so both paths get this update. It is also the first
            // statement BatchAuditIo runs.
            ada.Execute(string.Format(SqlText.updateItSheetDetailAcctPriceOOIn.ToUpper(),
                                     masterId,
                                     userId
                                     ));
            // IO type 0 takes the allocation path, which draws stock from existing lots. Any other
            // value, 1 included, takes the else path, which creates lot items and stock for the
            // sheet.
            if (ioType == TWays.Utils.ToDecimal("0"))
            {
                decimal deItemId, deQty;
                //查询单据明细批次信息
                DataSet ds0 = ada.Query(string.Format(SqlText.selectItSheetDetailInfo.ToUpper(),
                                                     masterId));
                // With no detail rows, the lot queries and the loop are skipped, but the batch
                // detail update and the flow insert after this block still run.
                if (ds0.Tables[0].Rows.Count > 0)
                {
                    //查询当前仓库有效批次库存商品信息
                    DataSet ds1 = ada.Query(string.Format(SqlText.selectBatStockForStorage.ToUpper(),
                                                         storageId,
                                                         masterId));
                    //查询单据商品批次信息
                    DataSet dsBatDetail = ada.Query(string.Format(SqlText.selectItSheetBatDetailInfo.ToUpper(),
                                                                    masterId));

                    // i numbers the batch rows inserted for one detail line and is reset for each
                    // line, so numbering restarts per line.
                    int i = 0;
                    // Detail lines are processed in query order and share ds1, so an earlier line
                    // for an item takes lot room before a later one.
                    foreach (DataRow dr in ds0.Tables[0].Rows)
                    {
                        i = 0;
                        deItemId = Convert.ToDecimal(dr["ITEM_ID"]);
                        deQty = Convert.ToDecimal(dr["REAL_QTY"]);//单据的数量从调度的实数取，因为做过调度的不取出库量会判断为没有做过调度
                        decimal deFlowId = Convert.ToDecimal(dr["FLOW_ID"]);
                        string strItemCode = TWays.Utils.ToString(dr["ITEM_CODE"]);
                        string strItemName = TWays.Utils.ToString(dr["ITEM_NAME"]);
                        // Batch rows already recorded for this item are booked before any new lot
                        // is drawn.
                        DataRow[] drsBatDetail = dsBatDetail.Tables[0].Select("ITEM_ID=" + deItemId);
                        if (drsBatDetail.Length > 0)
                        {
                            // Compute sums REAL_QTY over the item's recorded batch rows, and a sum
                            // above the line's quantity aborts the audit. Example: line quantity
                            // 10 with rows of 6 and 5 sums to 11 and throws; rows of 6 and 4 sum
                            // to 10 and pass.
                            decimal deDetailQty = Convert.ToDecimal(dsBatDetail.Tables[0].Compute("SUM(REAL_QTY)", "ITEM_ID=" + deItemId));
                            if (deDetailQty > deQty)
                            {
                                throw new Exception(string.Format(MessageText.MSG_BAT_DETAIL_QTY_GREATER, strItemCode));
                            }
                            foreach (DataRow drDetail in drsBatDetail)
                            {
                                decimal deBatStockId = Convert.ToDecimal(drDetail["BAT_STOCK_ID"]);
                                decimal deRealQty = Convert.ToDecimal(drDetail["REAL_QTY"]);
                                decimal deDiffQty = deRealQty;
                                // i also counts these recorded rows, so newly inserted rows for
                                // the item are numbered after them: with two recorded rows, the
                                // first new row gets 3.
                                i++;
                                //更新库存数量
                                ada.Execute(string.Format(SqlText.updateBatStock.ToUpper(),
                                                             deBatStockId,
                                                             deDiffQty,
                                                             deDiffQty,
                                                             userId));//更新批次库存
                                // Each recorded quantity is taken off the remainder. With 10
                                // ordered and rows of 6 and 4, nothing remains and no lot is
                                // searched.
                                deQty = deQty - deDiffQty;
                            }
                        }
                        // Only a positive remainder reaches the lot search.
                        if (deQty > 0)
                        {
                            // Candidate lots are filtered to the item and sorted by USE_ORDER then
                            // BAT_ID, so the lowest USE_ORDER is used up first and BAT_ID breaks
                            // ties.
                            DataRow[] drsBatStock = ds1.Tables[0].Select("ITEM_ID=" + deItemId, "USE_ORDER ASC, BAT_ID ASC");
                            foreach (DataRow dr1 in drsBatStock)
                            {
                                decimal deBatStockId = Convert.ToDecimal(dr1["BAT_STOCK_ID"]);
                                decimal deBatId = Convert.ToDecimal(dr1["BAT_ID"]);
                                string strBatCode = TWays.Utils.ToString(dr1["BAT_CODE"]);
                                decimal deRealRouteQty = Convert.ToDecimal(dr1["REAL_ROUTE_QTY"]);
                                decimal deUseRouteQty = Convert.ToDecimal(dr1["USE_ROUTE_QTY"]);
                                // Room is the lot's schedulable quantity minus what is already
                                // used. ds1 is read once before the loop, and each allocation below
                                // adds to the row's used quantity, so later detail rows for the
                                // same item see the reduced room.
                                decimal deRoomQty = deRealRouteQty - deUseRouteQty;//批次可调度数量
                                // Lots with no room are passed over, so a draw is never zero or
                                // negative.
                                if (deRoomQty <= 0)
                                {
                                    continue;
                                }
                                decimal deDiffQty;
                                // The draw is the smaller of the remainder and the lot's room.
                                // Example: 6 remaining against room 4 draws 4 and leaves 2; then 2
                                // remaining against room 10 draws 2.
                                if (deQty <= deRoomQty)
                                {
                                    deDiffQty = deQty;
                                }
                                else
                                {
                                    deDiffQty = deRoomQty;
                                }
                                dr1["USE_ROUTE_QTY"] = deUseRouteQty + deDiffQty;
                                // The increment comes before the insert, so the first new row of a
                                // line with no recorded rows is numbered 1.
                                i++;
                                // The placeholders receive the draw, the line's VALID_PRICE and
                                // ACCT_PRICE, and the lot's ids, code and USE_ORDER. Only the
                                // template is upper-cased, so inserted values such as the lot code
                                // keep their case.
                                ada.Execute(string.Format(SqlText.insertItSheetBatDetailValue.ToUpper(),
                                                            0,
                                                            i,
                                                            masterId,
                                                            deFlowId, //dr["FLOW_ID"]
                                                            deItemId,  //dr["ITEM_ID"]
                                                            deDiffQty,
                                                            dr["VALID_PRICE"],
                                                            dr["ACCT_PRICE"],
                                                            deBatStockId,
                                                            deBatId,
                                                            strBatCode,
                                                            dr1["USE_ORDER"],
                                                            1,
                                                            userId));
                                //更新库存数量
                                ada.Execute(string.Format(SqlText.updateBatStock.ToUpper(),
                                                             deBatStockId,
                                                             deDiffQty,
                                                             deDiffQty,
                                                             userId));
                                // Each draw is subtracted from the remainder. An exact fit reaches
                                // zero and ends the lot scan.
                                deQty = deQty - deDiffQty;
                                if (deQty <= 0)
                                {
                                    break;
                                }
                            }
                        }
                        // A remainder left after every lot is tried means the storage lacks enough
                        // stock for the item. The exception stops the audit after earlier
                        // statements have already run through ada, so whether they are undone
                        // depends on how ada handles the failure.
                        if (deQty > 0)
                        {
                            throw new Exception(string.Format(MessageText.MSG_BAT_STOCK_LESS, strItemCode));
                        }
                    }
                }
                //定订单单明细检查完成，对单据明细批次检查时，如未通过时回滚后返回
                ada.Execute(string.Format(SqlText.updateItSheetBatDetailInfo.ToUpper(),
                                                             masterId,
                                                             userId));
            }
            else
            {//虚入库
                //插入单据明细明细批次记录
                ada.Execute(string.Format(SqlText.insertItSheetBatDetailOOIn.ToUpper(),
                                                             masterId,
                                                             userId,
                                                             2,
                                                             1,
                                                             0)); 
                //插入虚实批次商品
                ada.Execute(string.Format(SqlText.insertItBatItemForStorage.ToUpper(),
                                                             masterId,
                                                             userId,
                                                             storageId));
                //单据明细批次更新批次
                ada.Execute(string.Format(SqlText.updateItSheetBatDetailBat.ToUpper(),
                                                             sheetType,
                                                             masterId,
                                                             userId));
                //插入虚实批次库存
                ada.Execute(string.Format(SqlText.insertItBatStockForStorage.ToUpper(),
                                                             masterId,
                                                             userId,
                                                             storageId));
                //单据明细批次更新批次库存ID
                ada.Execute(string.Format(SqlText.updateItSheetBatDetailBatStockId.ToUpper(),
                                                             sheetType,
                                                             masterId,
                                                             userId));
            }
            //插入流水
            ada.Execute(string.Format(SqlText.insertItBatFlowForStorage.ToUpper(),
                                                             masterId,
                                                             userId));
        }
        #endregion

        #region 出入库单批量结账
        /// <summary>
        /// 出入库单批量结账
        /// </summary>
        /// <param name="sheetType">单据类型</param>
        /// <param name="masterId">单据ID</param>
        /// <param name="userId">用户ID</param>
        /// <param name="ioType">单据IO类型</param>
        /// <param name="ada">数据库操作</param>
        public static void BatchAcctOo(decimal sheetType, decimal masterId, decimal userId, decimal ioType, IDataAccess ada)
        {
            //插入单据状态日志表
            //更新零售单据汇总金额
            ada.Execute(string.Format(SqlText.updateItSheetMasterSheetQtyAmt.ToUpper(),
                                         masterId
                                         ));
            //检查批次库存是否充足///检查批次库存是否充足在上一步

            //更改出入库单是验收状态   
            ada.Execute(string.Format(SqlText.updateItSheetMasterAcctStatus.ToUpper(),
                                         masterId,
                                        userId,
                                        1
                                        ));
            // Unlike the neighbouring calls, this one hands its values to an Execute overload as
            // an object array instead of formatting them into the SQL text. The values include the
            // strings 0 and 1 and the label 结账状态.
            ada.Execute(SqlText.insertItSheetStatusLog.ToUpper(), new object[] {
                                        1,
                                        masterId,
                                        "0",
                                        "1",
                                        userId,
                                        userId,
                                        "结账状态"
                                        });
            //更新单据明细只是结账状态
            ada.Execute(string.Format(SqlText.updateItSheetBatDetailInfo.ToUpper(),
                                         masterId,
                                        userId));

            // Only IO type 1 runs this update. Every IO type still reaches the flow update below.
            if (ioType == TWays.Utils.ToDecimal("1"))
            {//正常入库
                //更新批次商品信息的第一次入库时间
                ada.Execute(string.Format(SqlText.updateItBatItemAcctForStorage.ToUpper(),
                                                 masterId,
                                                 userId
                                                 ));
            }
            //更新单据批次流水为已结账
            ada.Execute(string.Format(SqlText.updateItBatFlowAcctForStorage.ToUpper(),
                                                 masterId,
                                                 userId
                                                 ));
        }
        #endregion

        #region 盘点单批量审核/取消批量审核
        /// <summary>
        /// 盘点单批量审核/取消审核
        /// </summary>
        /// <param name="checkId">盘点单ID</param>
        /// <param name="userId">用户ID</param>
        /// <param name="storageId">仓库ID</param>
        /// <param name="ada">数据库操作</param>
        public static void BatchAuditPd(decimal checkId, decimal userId, decimal storageId, IDataAccess ada)
        {
            // Applies the allocation scheme of BatchAuditOo to count losses. The quantity to draw
            // is the size of a negative DIFFER_QTY, and rows go to the check batch statements
            // instead of the sheet ones.
            decimal deItemId, deQty;
            // Loads the count summary. With no rows, the method does nothing at all.
            DataSet ds0 = ada.Query(string.Format(SqlText.selectItCheckSumInfo.ToUpper(),
                                                 checkId));
            if (ds0.Tables[0].Rows.Count > 0)
            {//盘亏
                // Rows with a negative difference are the losses handled here. A row with zero
                // difference matches neither this filter nor the gain filter below.
                DataRow[] drsLoss = ds0.Tables[0].Select("DIFFER_QTY < 0");
                if (drsLoss.Length > 0)
                {
                    //查询当前仓库有效批次库存商品信息
                    DataSet ds1 = ada.Query(string.Format(SqlText.selectBatStockForCheck.ToUpper(),
                                                         storageId,
                                                         checkId));
                    //查询单据商品批次信息
                    DataSet dsBatDetail = ada.Query(string.Format(SqlText.selectItCheckSumBatInfo.ToUpper(),
                                                                    checkId));

                    int i = 0;
                    foreach (DataRow dr in drsLoss)
                    {
                        i = 0;
                        deItemId = Convert.ToDecimal(dr["ITEM_ID"]);
                        deQty = Convert.ToDecimal(dr["DIFFER_QTY"]);
                        // Turns the loss into a positive quantity to draw: DIFFER_QTY -7 becomes
                        // 7.
                        if (deQty < 0) deQty = deQty * -1;
                        decimal deFlowId = Convert.ToDecimal(dr["FLOW_ID"]);
                        string strItemCode = TWays.Utils.ToString(dr["ITEM_CODE"]);
                        string strItemName = TWays.Utils.ToString(dr["ITEM_NAME"]);
                        // Check batch rows already recorded for the item are booked first, as in
                        // the sheet audit.
                        DataRow[] drsBatDetail = dsBatDetail.Tables[0].Select("ITEM_ID=" + deItemId);
                        if (drsBatDetail.Length > 0)
                        {
                            // A recorded sum above the loss throws the SUM_GREATER message, not
                            // the sheet audit's message. Example: a loss of 7 with rows of 5 and 3
                            // sums to 8 and throws.
                            decimal deDetailQty = Convert.ToDecimal(dsBatDetail.Tables[0].Compute("SUM(REAL_QTY)", "ITEM_ID=" + deItemId));
                            if (deDetailQty > deQty)
                            {
                                throw new Exception(string.Format(MessageText.MSG_BAT_DETAIL_QTY_SUM_GREATER, strItemCode));
                            }
                            foreach (DataRow drDetail in drsBatDetail)
                            {
                                decimal deBatStockId = Convert.ToDecimal(drDetail["BAT_STOCK_ID"]);
                                decimal deRealQty = Convert.ToDecimal(drDetail["REAL_QTY"]);
                                decimal deDiffQty = deRealQty;
                                i++;
                                //更新库存数量
                                ada.Execute(string.Format(SqlText.updateBatStock.ToUpper(),
                                                             deBatStockId,
                                                             deDiffQty,
                                                             deDiffQty,
                                                             userId));
                                deQty = deQty - deDiffQty;
                            }
                        }
                        if (deQty > 0)
                        {
                            // Lots come from ds1, loaded for this storage and check, in USE_ORDER
                            // then BAT_ID order.
                            DataRow[] drsBatStock = ds1.Tables[0].Select("ITEM_ID=" + deItemId, "USE_ORDER ASC, BAT_ID ASC");
                            foreach (DataRow dr1 in drsBatStock)
                            {
                                decimal deBatStockId = Convert.ToDecimal(dr1["BAT_STOCK_ID"]);
                                decimal deBatId = Convert.ToDecimal(dr1["BAT_ID"]);
                                string strBatCode = TWays.Utils.ToString(dr1["BAT_CODE"]);
                                decimal deRealRouteQty = Convert.ToDecimal(dr1["REAL_ROUTE_QTY"]);
                                decimal deUseRouteQty = Convert.ToDecimal(dr1["USE_ROUTE_QTY"]);
                                decimal deRoomQty = deRealRouteQty - deUseRouteQty;//批次可调度数量
                                decimal deDiffQty;
                                // Takes the smaller of remainder and room: 7 remaining against
                                // room 5 draws 5 and leaves 2 for the next lot.
                                if (deQty <= deRoomQty)
                                {
                                    deDiffQty = deQty;
                                }
                                else
                                {
                                    deDiffQty = deRoomQty;
                                }
                                i++;
                                // Both price placeholders receive IN_PRICE from the summary row,
                                // where the sheet audit passes VALID_PRICE and ACCT_PRICE.
                                ada.Execute(string.Format(SqlText.insertItCheckBatSumValue.ToUpper(),
                                                            0,
                                                            i,
                                                            checkId,
                                                            deFlowId, //dr["FLOW_ID"]
                                                            deItemId,  //dr["ITEM_ID"]
                                                            deDiffQty,
                                                            dr["IN_PRICE"],
                                                            dr["IN_PRICE"],
                                                            deBatStockId,
                                                            deBatId,
                                                            strBatCode,
                                                            dr1["USE_ORDER"],
                                                            1,
                                                            userId));
                                //更新库存数量
                                ada.Execute(string.Format(SqlText.updateBatStock.ToUpper(),
                                                             deBatStockId,
                                                             deDiffQty,
                                                             deDiffQty,
                                                             userId));
                                deQty = deQty - deDiffQty;
                                // The lot scan ends as soon as the loss is fully covered.
                                if (deQty <= 0)
                                {
                                    break;
                                }
                            }
                        }
                        // An uncovered remainder throws the same stock-shortage message as the
                        // sheet audit.
                        if (deQty > 0)
                        {
                            throw new Exception(string.Format(MessageText.MSG_BAT_STOCK_LESS, strItemCode));
                        }
                    }
                    //更新批次误差中虚实批次ID
                    ada.Execute(string.Format(SqlText.updateItCheckBatSumInfo.ToUpper(),
                                                            checkId,
                                                            userId));
                    // Writes the loss flow once, after every loss row is processed, with the
                    // literal type 10061010 and IO type 0.
                    ada.Execute(string.Format(SqlText.insertItBatFlowForPd.ToUpper(),
                                                            checkId,
                                                            userId,
                                                            "10061010", //单据类型
                                                            "0" //IO类型为盘亏
                                                            ));
                }
                //盘亏插入结束
                //盘盈
                //插入误差明细批次 
                DataRow[] drsOver = ds0.Tables[0].Select("DIFFER_QTY > 0");
                // Gains are handled as one set: every statement below is keyed by the check id,
                // not by the rows in drsOver, and the flow insert passes IO type 1.
                if (drsOver.Length > 0)
                {
                    // The comments on the updates below say they take ids from the rows inserted
                    // just before them, so each insert has to run before its matching update.
                    ada.Execute(string.Format(SqlText.insertItCheckBatSumIn.ToUpper(),
                                                             checkId,
                                                             userId,
                                                             2,
                                                             1,
                                                             0));
                    //插入虚实批次商品
                    ada.Execute(string.Format(SqlText.insertItBatItemForPdIn.ToUpper(),
                                                                 checkId,
                                                                 userId,
                                                                 storageId,
                                                                 "10061010"));
                    //单据明细批次更新批次
                    ada.Execute(string.Format(SqlText.updateItCheckSumBat.ToUpper(),
                                                                 "10061010",
                                                                 checkId,
                                                                 userId));//根据虚实商品批次ID为该单据更新批次ID
                    //插入虚实批次库存
                    ada.Execute(string.Format(SqlText.insertItBatStockForPd.ToUpper(),
                                                                 checkId,
                                                                 userId,
                                                                 storageId,
                                                                 "10061010"));
                    //单据明细批次更新批次库存ID
                    ada.Execute(string.Format(SqlText.updateItCheckSumBatStockId.ToUpper(),
                                                                 "10061010",
                                                                 checkId,
                                                                 userId));//根据虚实商品批次库存ID为该单据更新批次库存ID 

                    //插入流水
                    ada.Execute(string.Format(SqlText.insertItBatFlowForPd.ToUpper(),
                                                                 checkId,
                                                                 userId,
                                                                 "10061010",
                                                                 "1"));
                }
            }
        }
        #endregion

        #region 盘点单批量结账
        /// <summary>
        /// 盘点单批量结账
        /// </summary>
        /// <param name="checkId">盘点单ID</param>
        /// <param name="userId">用户ID</param>
        /// <param name="storageId">仓库ID</param>
        /// <param name="ada">数据库操作</param>
        public static void BatchAcctPd(decimal checkId, decimal userId, decimal storageId, IDataAccess ada)
        {
            //更改盘点单为已结账状态   
            ada.Execute(string.Format(SqlText.updateItCheckInitAcctStatus.ToUpper(),
                                        checkId,
                                        userId,
                                        1
                                        ));
            //插入订单状态日志
            ada.Execute(SqlText.insertItCheckInitStatusLog.ToUpper(), new object[] {
                                        1,
                                        checkId,
                                        "0",
                                        "2",
                                        userId,
                                        userId,
                                        "结账状态"
                                        });
            //更新零售单据汇总信息中的单据批次信息
            ada.Execute(string.Format(SqlText.updateItCheckBatSumInfo.ToUpper(),
                                         checkId,
                                        userId));
            //更新批次商品信息的第一次盘点时间
            ada.Execute(string.Format(SqlText.updateItBatItemAcctForPd.ToUpper(),
                                                 checkId,
                                                 userId));
            //更新单据批次流水为已结账
            ada.Execute(string.Format(SqlText.updateItBatFlowAcctForPd.ToUpper(),
                                                 checkId,
                                                 userId));
        }
        #endregion

        #region 调拨单批量审核
        /// <summary>
        /// 调拨单批量审核
        /// </summary>
        /// <param name="sheetType">单据类型</param>
        /// <param name="masterId">单据ID</param>
        /// <param name="userId">用户ID</param>
        /// <param name="storageId">出库仓库ID</param>
        /// <param name="d_storage_id">入库仓库ID</param>
        /// <param name="ada">数据库操作</param>
        public static void BatchAuditIo(decimal sheetType, decimal masterId, decimal userId, decimal storageId, decimal d_storage_id, IDataAccess ada)
        {
            // Transfers begin with the same price update as BatchAuditOo, but there is no IO-type
            // split: the outgoing side always goes through lot allocation.
            ada.Execute(string.Format(SqlText.updateItSheetDetailAcctPriceOOIn.ToUpper(),
                                     masterId,
                                     userId
                                     ));

            decimal deItemId, deQty;
            //查询单据明细批次信息
            DataSet ds0 = ada.Query(string.Format(SqlText.selectItSheetDetailInfo.ToUpper(),
                                                 masterId));
            // When the sheet has no detail rows, only the price update has run; no batch rows,
            // stock or flow are written.
            if (ds0.Tables[0].Rows.Count > 0)
            {
                //查询当前仓库有效批次库存商品信息
                DataSet ds1 = ada.Query(string.Format(SqlText.selectBatStockForStorage.ToUpper(),
                                                     storageId,
                                                     masterId));
                //查询单据商品批次信息
                DataSet dsBatDetail = ada.Query(string.Format(SqlText.selectItSheetBatDetailInfo.ToUpper(),
                                                                masterId));

                // As in BatchAuditOo, i restarts for each detail line and continues after the
                // item's recorded batch rows.
                int i = 0;
                foreach (DataRow dr in ds0.Tables[0].Rows)
                {
                    i = 0;
                    deItemId = Convert.ToDecimal(dr["ITEM_ID"]);
                    deQty = Convert.ToDecimal(dr["REAL_QTY"]);//单据的数量从调度的实数取，因为做过调度的不取出库量会判断为没有做过调度
                    decimal deFlowId = Convert.ToDecimal(dr["FLOW_ID"]);
                    string strItemCode = TWays.Utils.ToString(dr["ITEM_CODE"]);
                    string strItemName = TWays.Utils.ToString(dr["ITEM_NAME"]);
                    DataRow[] drsBatDetail = dsBatDetail.Tables[0].Select("ITEM_ID=" + deItemId);
                    if (drsBatDetail.Length > 0)
                    {
                        // The summed check mirrors BatchAuditOo and throws with the same message.
                        decimal deDetailQty = Convert.ToDecimal(dsBatDetail.Tables[0].Compute("SUM(REAL_QTY)", "ITEM_ID=" + deItemId));
                        if (deDetailQty > deQty)
                        {
                            throw new Exception(string.Format(MessageText.MSG_BAT_DETAIL_QTY_GREATER, strItemCode));
                        }
                        foreach (DataRow drDetail in drsBatDetail)
                        {
                            decimal deBatStockId = Convert.ToDecimal(drDetail["BAT_STOCK_ID"]);
                            decimal deRealQty = Convert.ToDecimal(drDetail["REAL_QTY"]);
                            decimal deDiffQty = deRealQty;
                            i++;
                            //更新库存数量
                            ada.Execute(string.Format(SqlText.updateBatStock.ToUpper(),
                                                         deBatStockId,
                                                         deDiffQty,
                                                         deDiffQty,
                                                         userId));//更新批次库存
                            deQty = deQty - deDiffQty;
                        }
                    }
                    if (deQty > 0)
                    {
                        // ds1 was loaded for storageId, the outgoing storage, so lots are drawn
                        // only from there.
                        DataRow[] drsBatStock = ds1.Tables[0].Select("ITEM_ID=" + deItemId, "USE_ORDER ASC, BAT_ID ASC");
                        foreach (DataRow dr1 in drsBatStock)
                        {
                            decimal deBatStockId = Convert.ToDecimal(dr1["BAT_STOCK_ID"]);
                            decimal deBatId = Convert.ToDecimal(dr1["BAT_ID"]);
                            string strBatCode = TWays.Utils.ToString(dr1["BAT_CODE"]);
                            decimal deRealRouteQty = Convert.ToDecimal(dr1["REAL_ROUTE_QTY"]);
                            decimal deUseRouteQty = Convert.ToDecimal(dr1["USE_ROUTE_QTY"]);
                            decimal deRoomQty = deRealRouteQty - deUseRouteQty;//批次可调度数量
                            // Zero-room lots are skipped, and the in-memory used quantity is
                            // raised below, exactly as in BatchAuditOo.
                            if (deRoomQty <= 0)
                            {
                                continue;
                            }
                            decimal deDiffQty;
                            // Example: 9 remaining against lots with room 3 and then 10 draws 3,
                            // then 6.
                            if (deQty <= deRoomQty)
                            {
                                deDiffQty = deQty;
                            }
                            else
                            {
                                deDiffQty = deRoomQty;
                            }
                            dr1["USE_ROUTE_QTY"] = deUseRouteQty + deDiffQty;
                            i++;
                            // Uses the same sheet batch insert, with the same placeholder order,
                            // as BatchAuditOo.
                            ada.Execute(string.Format(SqlText.insertItSheetBatDetailValue.ToUpper(),
                                                        0,
                                                        i,
                                                        masterId,
                                                        deFlowId, //dr["FLOW_ID"]
                                                        deItemId,  //dr["ITEM_ID"]
                                                        deDiffQty,
                                                        dr["VALID_PRICE"],
                                                        dr["ACCT_PRICE"],
                                                        deBatStockId,
                                                        deBatId,
                                                        strBatCode,
                                                        dr1["USE_ORDER"],
                                                        1,
                                                        userId));
                            //更新库存数量
                            ada.Execute(string.Format(SqlText.updateBatStock.ToUpper(),
                                                         deBatStockId,
                                                         deDiffQty,
                                                         deDiffQty,
                                                         userId));
                            deQty = deQty - deDiffQty;
                            if (deQty <= 0)
                            {
                                break;
                            }
                        }
                    }
                    // A shortage on any line aborts before the flow and receiving-side steps below
                    // run.
                    if (deQty > 0)
                    {
                        throw new Exception(string.Format(MessageText.MSG_BAT_STOCK_LESS, strItemCode));
                    }
                }
                //定订单单明细检查完成，对单据明细批次检查时，如未通过时回滚后返回
                ada.Execute(string.Format(SqlText.updateItSheetBatDetailInfo.ToUpper(),
                                                             masterId,
                                                             userId));
                //插入流水
                ada.Execute(string.Format(SqlText.insertItBatFlowForIo.ToUpper(),
                                                             masterId,
                                                             userId,
                                                             0//出库
                                                             ));
                // After the outgoing flow with IO type 0, this insert builds batch rows for the
                // receiving side, passing the constants 2, 1 and 0.
                ada.Execute(string.Format(SqlText.insertItSheetBatDetailIoIn.ToUpper(),
                                                             masterId,
                                                             userId,
                                                             2,
                                                             1,
                                                             0));
                //插入虚实批次库存
                ada.Execute(string.Format(SqlText.insertItBatStockForIo.ToUpper(),
                                                             masterId,
                                                             userId,
                                                             d_storage_id,
                                                             1));

                // Writes the receiving-side flow with IO type 1, after stock has been inserted for
                // d_storage_id.
                ada.Execute(string.Format(SqlText.insertItBatFlowForIo.ToUpper(),
                                                             masterId,
                                                             userId,
                                                             1
                                                             ));
            }
        }
        #endregion

        #region 调拨单批量结账
        /// <summary>
        /// 调拨单批量结账
        /// </summary>
        /// <param name="sheetType">单据类型</param>
        /// <param name="masterId">单据ID</param>
        /// <param name="userId">用户ID</param>
        /// <param name="ada">数据库操作</param>
        public static void BatchAcctIo(decimal sheetType, decimal masterId, decimal userId, IDataAccess ada)
        {
            //插入单据状态日志表
            //更新零售单据汇总金额
            ada.Execute(string.Format(SqlText.updateItSheetMasterSheetQtyAmt.ToUpper(),
                                         masterId
                                         ));
            //检查批次库存是否充足///检查批次库存是否充足在上一步

            //更改出入库单是验收状态   
            ada.Execute(string.Format(SqlText.updateItSheetMasterAcctStatus.ToUpper(),
                                         masterId,
                                        userId,
                                        1
                                        ));
            // Same status log call as BatchAcctOo. This method runs the same steps as BatchAcctOo
            // except the IO-type-dependent update of lot item times.
            ada.Execute(SqlText.insertItSheetStatusLog.ToUpper(), new object[] {
                                        1,
                                        masterId,
                                        "0",
                                        "1",
                                        userId,
                                        userId,
                                        "结账状态"
                                        });
            //更新单据明细只是结账状态
            ada.Execute(string.Format(SqlText.updateItSheetBatDetailInfo.ToUpper(),
                                         masterId,
                                        userId));

            //更新单据批次流水为已结账
            ada.Execute(string.Format(SqlText.updateItBatFlowAcctForStorage.ToUpper(),
                                                 masterId,
                                                 userId
                                                 ));
        }
        #endregion

        #region 根据登录账号取得该账号最后一次登录用户
        /// <summary>
        /// 根据登录账号取得该账号最后一次登录用户
        /// </summary>
        /// <param name="ada">数据库操作类</param>
        /// <param name="orgId">登录账号</param>
        /// <returns>最后一次登录用户</returns>
        public static string GetOrgLastLoginUserId(IDataAccess ada, string orgId)
        {
            // Stays empty when the query returns no row, so an unknown account yields an empty
            // string rather than null.
            string strLastLoginUserId = string.Empty;
            // Doubles each single quote before the value is formatted into the SQL text, so a'b
            // becomes a''b. A null account stays null.
            string strOrgId = orgId == null ? null : orgId.Replace("'", "''");
            // This template is not upper-cased, unlike the batch statements, so the account text
            // keeps its case. string.Format renders a null argument as empty text.
            DataSet ds0 = ada.Query(string.Format(SqlText.selectOrgLastLoginUserId, strOrgId));
            if (ds0.Tables[0].Rows.Count > 0)
            {
                // Takes the first column of the first row and ignores any further rows.
                strLastLoginUserId = Utils.ToString(ds0.Tables[0].Rows[0][0]);
            }
            return strLastLoginUserId;
        }
        #endregion
    }
}
