/*
 * Saves, audits and voids wholesale outbound (SO) and return (RI) sheets. Each one arrives as a
 * list whose first item is a DataTable holding the master row; saves may also carry a second
 * DataTable of detail lines. Every operation stamps status fields on the first master row, saves
 * it through Entity on one data-access object and writes a WT_SHEET_STATUS_LOG row. Most
 * operations then pass the same master table and access object to the WholeSale BusiUtils helpers
 * for stock, price and payment updates. Each one-argument overload forwards to the three-argument
 * one with Config's default database type and connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TWays.Data;
using TWays.Core;

namespace Soldafen.Service.DBAccess.WholeSale
{
   /// <summary>
   /// All members are static and keep no state between calls; each call gets its own access object
   /// from DbFactory, and the using block disposes it.
   /// </summary>
   public class BusiManage
    {
        #region 整售出库单

        /// <summary>
        /// 审核SO数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string AuditSO(List<object> lsData)
        {
            return AuditSO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }       

        /// <summary>
        /// 审核SO数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string AuditSO(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Only lsData[0] and its first row are read, so the list must start with a
                // DataTable holding at least one row; otherwise the cast or Rows[0] throws after
                // the access object is created but before it is opened.
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "2";
                // The auditor and audit time are copied from UPDATE_BY and UPDATE_DATE, so the
                // caller must fill those with the acting user and time before calling.
                drM["AUDIT_BY"] = drM["UPDATE_BY"];
                drM["AUDIT_DATE"] = drM["UPDATE_DATE"];

                Entity entMaster = new Entity(dtMaster);

                // The access object is opened only after the row edits. The save, the status log
                // and DOSOAudit all run on it, and Complete is reached only if none of them
                // throws; otherwise the using block disposes the object without Complete.
                ada.Open(true);
                entMaster.Save(ada);

                //增加一条日志
                ada.Execute(SqlText.insertWtSheetStatusLog.ToUpper(), "0", drM["MASTER_ID"], "0", "2", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                // The log row above records start status "0" and end status "2" (binds :3 and :4).
                // DOSOAudit then reads its ids, voucher, org and user values from this same first
                // row, so dtMaster must carry those columns.
                BusiUtils.DOSOAudit(dtMaster, ada);

                ada.Complete();
            }
            lsData = null;
            // Returns the constant "1" whenever nothing throws; failures surface only as
            // exceptions.
            return "1";
        }

        /// <summary>
        /// 保存SO数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveSO(List<object> lsData)
        {
            return SaveSO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存SO数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string SaveSO(List<object> lsData, string DbType, string DbConn)
        {
            // These locals carry values from the master row into the detail loop, the status log
            // and the return value.
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string creatBy = string.Empty;
            string updateDate = string.Empty;
            string masterId = string.Empty;
            // boolIsNew stays true only when the incoming row has no SHEET_CODE. An existing sheet
            // code, not MASTER_ID, marks the save as an edit and switches DOSOSave to its
            // difference path.
            bool boolIsNew = true;
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();
                dtMaster = (DataTable)lsData[0];
                // The detail table is optional. Without it dtDetail is an empty table, so the loop
                // and the detail save are skipped, but the master save, the log and DOSOSave still
                // run.
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drM = dtMaster.Rows[0];
                // Every save resets OPER_STATUS to "0" and overwrites SHEET_TYPE and IO_TYPE with
                // this method's fixed values, even when an existing sheet is saved again.
                drM["OPER_STATUS"] = "0";       //新状态为暂存
                drM["SHEET_TYPE"] = "10061006";
                drM["IO_TYPE"] = "0";

                // The master's UPDATE_BY and UPDATE_DATE are reused below as creator and timestamp
                // for the detail rows; creatBy is also passed to GetSheetCode.
                creatBy = drM["UPDATE_BY"].ToString();
                updateDate = drM["UPDATE_DATE"].ToString();      // updateDate赋值最后统一saveDate    

                // A MASTER_ID is drawn from S_WT_SHEET_MASTER only when the row has none, and this
                // happens before the access object is opened.
                if (drM["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drM["MASTER_ID"])))
                {
                    // 生成序列
                    Sequence seq = new Sequence("S_WT_SHEET_MASTER");
                    drM["MASTER_ID"] = seq.NextValue;
                }

                if (drM["SHEET_CODE"] == null || string.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    sheetType = drM["SHEET_TYPE"].ToString();
                    // The code comes from GetSheetCode in the parent namespace's BusiUtils, not
                    // from the WholeSale BusiUtils used elsewhere in this class.
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, creatBy);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                    boolIsNew = false;
                }

                ada.Open(true);
                Entity entMaster = new Entity(dtMaster);
                entMaster.Save(ada);
                // masterId is read after the master save; every Added detail row is linked to it.
                masterId = drM["MASTER_ID"].ToString();
                int orderid = 0;
                // Rows are walked in table order, and ORDER_ID is numbered from 1 across rows that
                // are not deleted. For example, rows [Added, Deleted, Unchanged] get 1, skipped,
                // 2.
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow drD = dtDetail.Rows[i];
                    // Deleted rows are skipped before any field is read, because ADO.NET throws on
                    // reading current values of a deleted row. They still reach the detail save
                    // below.
                    if (drD.RowState == DataRowState.Deleted) continue;
                    if (drD.RowState == DataRowState.Added)
                    {
                        drD["MASTER_ID"] = masterId;
                        drD["CREATE_BY"] = creatBy;
                        drD["CREATE_DATE"] = updateDate;
                        drD["UPDATE_BY"] = creatBy;
                        drD["UPDATE_DATE"] = updateDate;
                    }
                    // Rows that were Unchanged on entry get no UPDATE stamps here, even though
                    // ORDER_ID, and FLOW_ID when empty, are written to them below.
                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = creatBy;
                        drD["UPDATE_DATE"] = updateDate;
                    }

                    // FLOW_ID is drawn from S_WT_SHEET_DETAIL only when empty, so existing lines
                    // keep their ids; the wt_sheet_record snapshot copies this id as
                    // detail_flow_id.
                    if (drD["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_WT_SHEET_DETAIL");
                        drD["FLOW_ID"] = seq.NextValue;
                    }
                    orderid++;
                    drD["ORDER_ID"] = orderid;
                }
                // Rows.Count includes deleted rows, so a table whose rows were all deleted is
                // still saved.
                if (dtDetail.Rows.Count > 0)
                {
                    Entity entDetail = new Entity(dtDetail);
                    entDetail.Save(ada);
                }

                //增加一条状态日志
                ada.Execute(SqlText.insertWtSheetStatusLog.ToUpper(), "0", masterId, "0", "0", creatBy, creatBy);
                // DOSOSave must follow the detail save, because its SQL sums the saved
                // wt_sheet_detail rows and, on an edit, compares them with the snapshot left by
                // the previous save.
                BusiUtils.DOSOSave(boolIsNew, dtMaster, ada);
                ada.Complete();
            }
            lsData = null;
            // Returns either the sheet code generated above or the one the caller passed in.
            return sheetCode;
        }

        /// <summary>
        /// 作废整售出库单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string DeleteSO(List<object> lsData)
        {
            return DeleteSO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 作废整售出库单
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string DeleteSO(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                // Voiding sets OPER_STATUS to "1" and logs start "0", end "1"; AUDIT_BY and the
                // detail lines are not touched here.
                drM["OPER_STATUS"] = "1";

                Entity entMaster = new Entity(dtMaster);
                ada.Open(true);
                entMaster.Save(ada);

                //增加一条日志
                ada.Execute(SqlText.insertWtSheetStatusLog.ToUpper(), "0", drM["MASTER_ID"], "0", "1", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                // DOSODelete works from wt_sheet_detail as stored in the database, not from any
                // detail table of the caller.
                BusiUtils.DOSODelete(dtMaster, ada);
                ada.Complete();
            }
            lsData = null;
            return "1";
        }
        #endregion

        #region 整售退货单

        /// <summary>
        /// 审核RI数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string AuditRI(List<object> lsData)
        {
            return AuditRI(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 审核RI数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string AuditRI(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "2";
                drM["AUDIT_BY"] = drM["UPDATE_BY"];
                drM["AUDIT_DATE"] = drM["UPDATE_DATE"];

                Entity entMaster = new Entity(dtMaster);

                ada.Open(true);
                entMaster.Save(ada);

                //增加一条日志
                ada.Execute(SqlText.insertWtSheetStatusLog.ToUpper(), "0", drM["MASTER_ID"], "0", "2", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                // The steps match AuditSO, but DORIAudit raises stock instead of lowering it and
                // also updates the source voucher named in VOUCHER_ID.
                BusiUtils.DORIAudit(dtMaster, ada);

                ada.Complete();
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 保存RI数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveRI(List<object> lsData)
        {
            return SaveRI(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存RI数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string SaveRI(List<object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string creatBy = string.Empty;
            string updateDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();
                dtMaster = (DataTable)lsData[0];
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "0";       //新状态为暂存
                // SaveRI follows SaveSO step for step, using its own SHEET_TYPE and IO_TYPE "1";
                // it keeps no boolIsNew flag.
                drM["SHEET_TYPE"] = "10061008";
                drM["IO_TYPE"] = "1";

                creatBy = drM["UPDATE_BY"].ToString();
                updateDate = drM["UPDATE_DATE"].ToString();      // updateDate赋值最后统一save

                if (drM["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drM["MASTER_ID"])))
                {
                    // 生成序列
                    Sequence seq = new Sequence("S_WT_SHEET_MASTER");
                    drM["MASTER_ID"] = seq.NextValue;
                }


                if (drM["SHEET_CODE"] == null || string.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    sheetType = drM["SHEET_TYPE"].ToString();
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, creatBy);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                }

                ada.Open(true);
                Entity entMaster = new Entity(dtMaster);
                entMaster.Save(ada);

                masterId = drM["MASTER_ID"].ToString();
                int orderid = 0;
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow drD = dtDetail.Rows[i];
                    if (drD.RowState == DataRowState.Deleted) continue;
                    if (drD.RowState == DataRowState.Added)
                    {
                        drD["MASTER_ID"] = masterId;
                        drD["CREATE_BY"] = creatBy;
                        drD["CREATE_DATE"] = updateDate;
                        drD["UPDATE_BY"] = creatBy;
                        drD["UPDATE_DATE"] = updateDate;
                    }
                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = creatBy;
                        drD["UPDATE_DATE"] = updateDate;
                    }

                    if (drD["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_WT_SHEET_DETAIL");
                        drD["FLOW_ID"] = seq.NextValue;
                    }
                    orderid++;
                    drD["ORDER_ID"] = orderid;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity entDetail = new Entity(dtDetail);
                    entDetail.Save(ada);
                }

                //增加一条状态日志
                ada.Execute(SqlText.insertWtSheetStatusLog.ToUpper(), "0", masterId, "0", "0", creatBy, creatBy);
                // Only the master, the details and the status log are written for a return save.
                // Its stock_qty and route_qty change later, in DORIAudit's stock merge.
                ada.Complete();
            }
            lsData = null;
            return sheetCode;
            
        }

        /// <summary>
        /// 作废整售退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string DeleteRI(List<object> lsData)
        {
            return DeleteRI(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 作废整售退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string DeleteRI(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                // Voiding a return writes only OPER_STATUS and the status log; no stock or
                // snapshot table is touched.
                drM["OPER_STATUS"] = "1";

                Entity entMaster = new Entity(dtMaster);
                ada.Open(true);                
                entMaster.Save(ada);

                //增加一条日志            
                ada.Execute(SqlText.insertWtSheetStatusLog.ToUpper(), "0", drM["MASTER_ID"], "0", "1", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                ada.Complete();
            }
            lsData = null;
            return "1";
        }
        #endregion
    }
}
