/*
 * Saves, voids and audits master-and-detail sheets in several categories, plus an organisation
 * account save and a rule save. Each method takes a list of DataTables whose first element holds
 * the master row. Every public method has a short overload that passes Config._DefaultDbType and
 * Config._DefaultDbConn to the full overload. The full overload opens one IDataAccess in a using
 * block and makes all of its writes between a.Open(true) and a.Complete(). Saves set OPER_STATUS
 * "0", voids set "1" and audits set "2", and each writes that status to the category's status-log
 * statement; audits then pass the master table to a BusiUtils routine on the same access. Each
 * category has its own sequences, log statement and audit routine, except that the VA methods
 * reuse those of OP.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Net.NetworkInformation;
using TWays.Core;
using TWays.Data;
using Newtonsoft.Json;
using Oracle.DataAccess.Client;
using Soldafen.Service.DBAccess;

namespace Soldafen.Service.DBAccess.Payment
{
    /// <summary>
    /// All members are static and the class holds no fields, so calls share no state: each one
    /// works only on its own lsData list and the access object it opens.
    /// </summary>
    public class BusiManage
    {
        #region 跟贷类审核方法
        /// <summary>
        /// Uses the configured default database type and connection; the steps are in the overload
        /// below.
        /// </summary>
        public static string AuditFG(List<object> lsData)
        {
            return AuditFG(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// lsData[0] must be a DataTable with at least one row. A null element makes dtMaster.Rows
        /// throw NullReferenceException, and an empty table makes Rows[0] throw
        /// IndexOutOfRangeException, both before the access is opened. Returns "1" once every step
        /// has run; an exception from Save, Execute or DOFGAudit propagates with Complete never
        /// called.
        /// </summary>
        public static string AuditFG(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                // Only the first master row is edited, though the whole table goes to Entity
                // below. Status "2" here pairs with "0" from SaveFG and "1" from DeleteFG.
                drM["OPER_STATUS"] = "2";
                // The auditor and audit time are copied from UPDATE_BY and UPDATE_DATE, so the
                // caller must fill those columns with the acting user and time before calling.
                drM["AUDIT_BY"] = drM["UPDATE_BY"];
                drM["AUDIT_DATE"] = drM["UPDATE_DATE"];


                Entity entM = new Entity(dtMaster);
                // The in-memory edits come first and the access is opened just before the first
                // write, so the save, the log insert and the audit routine all run between
                // Open(true) and Complete().
                a.Open(true);
                entM.Save(a);
                // The SQL text is upper-cased before it runs. The arguments are the master id,
                // "0", the new status "2", then UPDATE_BY twice, the same order every log call in
                // this class uses.
                a.Execute(SqlText.insertFtChargeGxStatusLog.ToUpper(), drM["MASTER_ID"], "0", "2", drM["UPDATE_BY"], drM["UPDATE_BY"]);

                // Runs after the master row is saved and logged, and receives the same master
                // table and the same open access, before Complete.
                BusiUtils.DOFGAudit(dtMaster, a);
                a.Complete();

                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";
        }
        #endregion

        #region 跟贷类保存方法
        /// <summary>
        /// Forwards to the full SaveFG with the configured default database.
        /// </summary>
        public static string SaveFG(List<object> lsData)
        {
            return SaveFG(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Saves a new or edited sheet. lsData[0] is the master table and the optional lsData[1]
        /// holds detail rows. Returns the sheet code, either the one already on the row or a newly
        /// generated one.
        /// </summary>
        public static string SaveFG(List<object> lsData, string DbType, string DbConn)
        {
            // These locals are filled from the first master row and then shared by the master
            // save, the detail loop and the status log.
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string sheetCreateUser = string.Empty;
            string sheetCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();

                // The empty DataTable made above is replaced by the caller's master table. A
                // non-DataTable element throws InvalidCastException here.
                dtMaster = (DataTable)lsData[0];

                // With only one list element, dtDetail stays the empty table made above, so the
                // detail loop does nothing and the detail save is skipped.
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drM = dtMaster.Rows[0];

                // Every save resets OPER_STATUS to "0" and forces SHEET_TYPE to this category's
                // fixed code, whatever the caller sent, so re-saving an audited or voided sheet
                // puts it back to "0".
                drM["OPER_STATUS"] = "0";
                drM["SHEET_TYPE"] = "10061016";

                // The updater and update time are captured once as strings. They are reused as
                // create and update stamps on detail rows and as both user arguments of the status
                // log.
                sheetCreateUser = drM["UPDATE_BY"].ToString();
                sheetCreateDate = drM["UPDATE_DATE"].ToString();

                Entity entM;
                int order;

                // A new MASTER_ID is drawn from S_FT_CHARGE_GX_MASTER only when the column is
                // empty; an id already on the row is kept as it is.
                if (drM["MASTER_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drM["MASTER_ID"])))
                {
                    Sequence seqM = new Sequence("S_FT_CHARGE_GX_MASTER");
                    drM["MASTER_ID"] = seqM.NextValue;
                }

                // DBNull.ToString() returns an empty string, so an unset SHEET_CODE also takes
                // this branch. The code is then built from the forced sheet type and the captured
                // updater. Either way sheetCode becomes the return value.
                if (drM["SHEET_CODE"] == null || string.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    sheetType = drM["SHEET_TYPE"].ToString();
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, sheetCreateUser);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                }

                // The access is opened only after the id and sheet code are in the master row, so
                // the row is saved with both already set.
                a.Open(true);

                entM = new Entity(dtMaster);
                entM.Save(a);
                // The master id is read back after the save and written into each newly added
                // detail row below.
                strMasterId = drM["MASTER_ID"].ToString();


                // ORDER_ID is renumbered from 1 over non-deleted detail rows in table order. For
                // rows Added, Deleted, Modified, the Added row gets 1, the Modified row gets 2,
                // and the Deleted row is not touched.
                order = 0;
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow drD = dtDetail.Rows[i];

                    // Reading the values of a row in Deleted state throws
                    // DeletedRowInaccessibleException, so such rows are skipped. They stay in the
                    // table and still go to Save with the others.
                    if (drD.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    // Only new rows are linked to this master and given create and update stamps;
                    // rows already in the table keep their MASTER_ID and CREATE_ fields.
                    if (drD.RowState == DataRowState.Added)
                    {
                        drD["MASTER_ID"] = strMasterId;
                        drD["CREATE_BY"] = sheetCreateUser;
                        drD["CREATE_DATE"] = sheetCreateDate;
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    // Modified rows get fresh update stamps only. Unchanged rows get no stamps
                    // here, but the ORDER_ID write below changes their RowState to Modified.
                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    // Each row without a FLOW_ID draws its own value from a new Sequence on
                    // S_FT_CHARGE_GX_DETAIL; rows that already have one keep it.
                    if (drD["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_FT_CHARGE_GX_DETAIL");
                        drD["FLOW_ID"] = seq.NextValue;
                    }

                    order++;
                    drD["ORDER_ID"] = order;
                }

                // Rows.Count also counts rows in Deleted state, so a table holding only deletions
                // still goes to Save. An empty or missing detail table skips it.
                if (dtDetail.Rows.Count > 0)
                {
                    entM = new Entity(dtDetail);
                    entM.Save(a);
                }

                // The status log records status "0" after the master and details are written, with
                // the captured updater as both user arguments.
                a.Execute(SqlText.insertFtChargeGxStatusLog.ToUpper(), strMasterId, "0", "0", sheetCreateUser, sheetCreateUser);
                // Complete is the final step; if anything before it throws, the using block
                // disposes the access without reaching it.
                a.Complete();

                entM = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;

            return sheetCode;

        }
        #endregion

        #region 跟贷类作废方法

        /// <summary>
        /// Forwards to the full DeleteFG with the configured default database.
        /// </summary>
        public static string DeleteFG(List<object> lsData)
        {
            return DeleteFG(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// Voids a sheet by setting OPER_STATUS "1" on the first master row, saving it and logging
        /// the change; detail rows are never read. Returns "1". An empty master table throws at
        /// Rows[0] before the access is opened.
        /// </summary>
        public static string DeleteFG(List<object> lsData, string DbType, string DbConn)
        {

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "1";

                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                // Both user arguments of the log come from UPDATE_BY, so the caller must set it to
                // the acting user; the master row itself is not re-stamped here.
                a.Execute(SqlText.insertFtChargeGxStatusLog.ToUpper(), drM["MASTER_ID"], "0", "1", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                a.Complete();



                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";


        }

        #endregion

        #region 机构户开户、变更
        /// <summary>
        ///  机构户开户、变更
        /// </summary>
        public static string SaveOrgAcctManage(List<object> lsData)
        {
            // Forwards to the full overload with the configured default database.
            return SaveOrgAcctManage(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Saves two or three tables as they arrive, in order. It sets no status, ids, stamps or
        /// sheet code and writes no status log, so the caller must supply complete rows. Returns
        /// "1".
        /// </summary>
        public static string SaveOrgAcctManage(List<object> lsData, string DbType, string DbConn)
        {


            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                // Unlike the other methods, the access is opened before any cast, so a bad lsData
                // element fails after Open(true) and Complete is never called.
                a.Open(true);

                DataTable dtMaster = (DataTable)lsData[0];

                Entity entM = new Entity(dtMaster);
                entM.Save(a);
                // A list with fewer than two elements throws ArgumentOutOfRangeException here,
                // after the master table has already been saved on this access.
                Entity entD = new Entity((DataTable)lsData[1]);
                entD.Save(a);

                // The third table is optional and, when present, is saved last, after the master
                // and the second table.
                if (lsData.Count > 2)
                {
                    Entity entL = new Entity((DataTable)lsData[2]);
                    entL.Save(a);
                }

                a.Complete();

                entM = null;
                entD = null;

            }
            lsData = null;

            return "1";
        }
        #endregion

        #region 对私类审核方法
        /// <summary>
        /// Forwards to the full AuditCP with the configured default database.
        /// </summary>
        public static string AuditCP(List<object> lsData)
        {
            return AuditCP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same order of steps as AuditFG: stamp the first master row with status "2" and the
        /// auditor, save, log, then run the audit routine, all before Complete. Returns "1".
        /// </summary>
        public static string AuditCP(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "2";
                drM["AUDIT_BY"] = drM["UPDATE_BY"];
                drM["AUDIT_DATE"] = drM["UPDATE_DATE"];


                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                // Uses insertFtPayGxStatusLog, the same statement as SaveCP and DeleteCP, so every
                // status change of this category goes through one log.
                a.Execute(SqlText.insertFtPayGxStatusLog.ToUpper(), drM["MASTER_ID"], "0", "2", drM["UPDATE_BY"], drM["UPDATE_BY"]);

                // BusiUtils.DOCPAudit gets the master table and the open access after the status
                // row is written.
                BusiUtils.DOCPAudit(dtMaster, a);
                a.Complete();

                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";
        }
        #endregion

        #region 对私类保存方法
        /// <summary>
        /// Forwards to the full SaveCP with the configured default database.
        /// </summary>
        public static string SaveCP(List<object> lsData)
        {
            return SaveCP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same flow as SaveFG, with this category's own values: the fixed sheet type below, the
        /// S_FT_PAY_GX_MASTER and S_FT_PAY_GX_DETAIL sequences and the insertFtPayGxStatusLog
        /// statement. Returns the sheet code.
        /// </summary>
        public static string SaveCP(List<object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string sheetCreateUser = string.Empty;
            string sheetCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();

                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drM = dtMaster.Rows[0];

                drM["OPER_STATUS"] = "0";
                // The sheet type is forced here before the SHEET_CODE test, because GetSheetCode
                // reads it back from this column.
                drM["SHEET_TYPE"] = "10061015";


                sheetCreateUser = drM["UPDATE_BY"].ToString();
                sheetCreateDate = drM["UPDATE_DATE"].ToString();

                Entity entM;
                int order;

                // The master id is kept when present and drawn from S_FT_PAY_GX_MASTER only when
                // the column is empty.
                if (drM["MASTER_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drM["MASTER_ID"])))
                {
                    Sequence seqM = new Sequence("S_FT_PAY_GX_MASTER");
                    drM["MASTER_ID"] = seqM.NextValue;
                }

                if (drM["SHEET_CODE"] == null || string.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    sheetType = drM["SHEET_TYPE"].ToString();
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, sheetCreateUser);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                }

                a.Open(true);

                entM = new Entity(dtMaster);
                entM.Save(a);
                // Read after the master save; newly added detail rows take this value as their
                // MASTER_ID.
                strMasterId = drM["MASTER_ID"].ToString();


                // order counts only rows not in Deleted state, so ORDER_ID values stay 1, 2, 3
                // with no gaps even when deleted rows sit between them.
                order = 0;
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow drD = dtDetail.Rows[i];

                    // Deleted rows cannot have their values read, so they are skipped. They remain
                    // in the table that Save receives.
                    if (drD.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (drD.RowState == DataRowState.Added)
                    {
                        drD["MASTER_ID"] = strMasterId;
                        drD["CREATE_BY"] = sheetCreateUser;
                        drD["CREATE_DATE"] = sheetCreateDate;
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    // Each row still without a FLOW_ID draws a separate value from
                    // S_FT_PAY_GX_DETAIL.
                    if (drD["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_FT_PAY_GX_DETAIL");
                        drD["FLOW_ID"] = seq.NextValue;
                    }

                    order++;
                    drD["ORDER_ID"] = order;
                }

                // A table of only deleted rows still counts here, so those deletions reach Save.
                if (dtDetail.Rows.Count > 0)
                {
                    entM = new Entity(dtDetail);
                    entM.Save(a);
                }

                // Logs status "0" for this save only after the master and detail writes have both
                // succeeded.
                a.Execute(SqlText.insertFtPayGxStatusLog.ToUpper(), strMasterId, "0", "0", sheetCreateUser, sheetCreateUser);
                a.Complete();

                entM = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;

            return sheetCode;

        }
        #endregion

        #region 对私类作废方法

        /// <summary>
        /// Forwards to the full DeleteCP with the configured default database.
        /// </summary>
        public static string DeleteCP(List<object> lsData)
        {
            return DeleteCP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// Voids the sheet: sets status "1" on the first master row, saves only the master table
        /// and logs through insertFtPayGxStatusLog. Returns "1".
        /// </summary>
        public static string DeleteCP(List<object> lsData, string DbType, string DbConn)
        {

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "1";

                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                a.Execute(SqlText.insertFtPayGxStatusLog.ToUpper(), drM["MASTER_ID"], "0", "1", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                a.Complete();



                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";


        }

        #endregion

        #region 非对公类审核方法
        /// <summary>
        /// Forwards to the full AuditFC with the configured default database.
        /// </summary>
        public static string AuditFC(List<object> lsData)
        {
            return AuditFC(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same flow as AuditFG, using insertFtChargePfStatusLog for the log and
        /// BusiUtils.DOFCAudit as the audit routine. Returns "1".
        /// </summary>
        public static string AuditFC(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "2";
                // AUDIT_BY and AUDIT_DATE mirror the update columns, so an empty UPDATE_BY leaves
                // the auditor empty as well.
                drM["AUDIT_BY"] = drM["UPDATE_BY"];
                drM["AUDIT_DATE"] = drM["UPDATE_DATE"];


                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                a.Execute(SqlText.insertFtChargePfStatusLog.ToUpper(), drM["MASTER_ID"], "0", "2", drM["UPDATE_BY"], drM["UPDATE_BY"]);

                // Runs after the save and the log insert, on the same open access, before
                // Complete.
                BusiUtils.DOFCAudit(dtMaster, a);
                a.Complete();

                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";
        }
        #endregion

        #region 非对公类保存方法
        /// <summary>
        /// Forwards to the full SaveFC with the configured default database.
        /// </summary>
        public static string SaveFC(List<object> lsData)
        {
            return SaveFC(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same flow as SaveFG, with its own sheet type, the S_FT_CHARGE_PF_MASTER and
        /// S_FT_CHARGE_PF_DETAIL sequences and insertFtChargePfStatusLog. Returns the existing or
        /// new sheet code.
        /// </summary>
        public static string SaveFC(List<object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string sheetCreateUser = string.Empty;
            string sheetCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();

                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drM = dtMaster.Rows[0];

                drM["OPER_STATUS"] = "0";
                drM["SHEET_TYPE"] = "10061018";


                sheetCreateUser = drM["UPDATE_BY"].ToString();
                sheetCreateDate = drM["UPDATE_DATE"].ToString();

                Entity entM;
                int order;

                // An existing MASTER_ID is kept; only an empty one is replaced from
                // S_FT_CHARGE_PF_MASTER.
                if (drM["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drM["MASTER_ID"])))
                {
                    Sequence seqM = new Sequence("S_FT_CHARGE_PF_MASTER");
                    drM["MASTER_ID"] = seqM.NextValue;
                }

                // A blank SHEET_CODE gets a new code built from the forced sheet type and the
                // captured updater; otherwise the caller's code is returned unchanged.
                if (drM["SHEET_CODE"] == null || string.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    sheetType = drM["SHEET_TYPE"].ToString();
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, sheetCreateUser);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                }

                a.Open(true);

                entM = new Entity(dtMaster);
                entM.Save(a);
                strMasterId = drM["MASTER_ID"].ToString();


                order = 0;
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow drD = dtDetail.Rows[i];

                    if (drD.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    // New rows take the master id saved above plus create and update stamps from
                    // the master row's updater and update time.
                    if (drD.RowState == DataRowState.Added)
                    {
                        drD["MASTER_ID"] = strMasterId;
                        drD["CREATE_BY"] = sheetCreateUser;
                        drD["CREATE_DATE"] = sheetCreateDate;
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    // Every row without a FLOW_ID takes its own value from S_FT_CHARGE_PF_DETAIL.
                    if (drD["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_FT_CHARGE_PF_DETAIL");
                        drD["FLOW_ID"] = seq.NextValue;
                    }

                    order++;
                    drD["ORDER_ID"] = order;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    entM = new Entity(dtDetail);
                    entM.Save(a);
                }

                // Status "0" is logged once per save, after all rows are written.
                a.Execute(SqlText.insertFtChargePfStatusLog.ToUpper(), strMasterId, "0", "0", sheetCreateUser, sheetCreateUser);
                a.Complete();

                entM = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;

            return sheetCode;

        }
        #endregion

        #region 非对公类作废方法

        /// <summary>
        /// Forwards to the full DeleteFC with the configured default database.
        /// </summary>
        public static string DeleteFC(List<object> lsData)
        {
            return DeleteFC(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// Marks the first master row with status "1", saves the master table and logs through
        /// insertFtChargePfStatusLog. Returns "1".
        /// </summary>
        public static string DeleteFC(List<object> lsData, string DbType, string DbConn)
        {

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "1";

                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                a.Execute(SqlText.insertFtChargePfStatusLog.ToUpper(), drM["MASTER_ID"], "0", "1", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                a.Complete();



                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";


        }

        #endregion

        #region 临柜类审核方法
        /// <summary>
        /// Forwards to the full AuditRP with the configured default database.
        /// </summary>
        public static string AuditRP(List<object> lsData)
        {
            return AuditRP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same flow as AuditFG, with insertFtPayPfStatusLog and BusiUtils.DORPAudit. Returns "1".
        /// </summary>
        public static string AuditRP(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "2";
                drM["AUDIT_BY"] = drM["UPDATE_BY"];
                drM["AUDIT_DATE"] = drM["UPDATE_DATE"];


                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                a.Execute(SqlText.insertFtPayPfStatusLog.ToUpper(), drM["MASTER_ID"], "0", "2", drM["UPDATE_BY"], drM["UPDATE_BY"]);

                // Receives the master table after it was saved with status "2" and logged.
                BusiUtils.DORPAudit(dtMaster, a);
                a.Complete();

                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";
        }
        #endregion

        #region 临柜类保存方法
        /// <summary>
        /// Forwards to the full SaveRP with the configured default database.
        /// </summary>
        public static string SaveRP(List<object> lsData)
        {
            return SaveRP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same flow as SaveFG, with its own sheet type, the S_FT_PAY_PF_MASTER and
        /// S_FT_PAY_PF_DETAIL sequences and insertFtPayPfStatusLog. Returns the sheet code.
        /// </summary>
        public static string SaveRP(List<object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string sheetCreateUser = string.Empty;
            string sheetCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();

                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drM = dtMaster.Rows[0];

                drM["OPER_STATUS"] = "0";
                drM["SHEET_TYPE"] = "10061017";

                sheetCreateUser = drM["UPDATE_BY"].ToString();
                sheetCreateDate = drM["UPDATE_DATE"].ToString();

                Entity entM;
                int order;

                // The master id is drawn from S_FT_PAY_PF_MASTER only when the row has none.
                if (drM["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drM["MASTER_ID"])))
                {
                    Sequence seqM = new Sequence("S_FT_PAY_PF_MASTER");
                    drM["MASTER_ID"] = seqM.NextValue;
                }

                if (drM["SHEET_CODE"] == null || string.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    sheetType = drM["SHEET_TYPE"].ToString();
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, sheetCreateUser);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                }

                a.Open(true);

                entM = new Entity(dtMaster);
                entM.Save(a);
                strMasterId = drM["MASTER_ID"].ToString();


                order = 0;
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow drD = dtDetail.Rows[i];

                    // Rows in Deleted state are skipped here because their values can't be read,
                    // but they still go to Save.
                    if (drD.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (drD.RowState == DataRowState.Added)
                    {
                        drD["MASTER_ID"] = strMasterId;
                        drD["CREATE_BY"] = sheetCreateUser;
                        drD["CREATE_DATE"] = sheetCreateDate;
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    // Each row still lacking a FLOW_ID draws its own value from
                    // S_FT_PAY_PF_DETAIL.
                    if (drD["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_FT_PAY_PF_DETAIL");
                        drD["FLOW_ID"] = seq.NextValue;
                    }

                    // Only rows not in Deleted state advance the counter; for a table of Deleted,
                    // Added, Added the two added rows get ORDER_ID 1 and 2.
                    order++;
                    drD["ORDER_ID"] = order;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    entM = new Entity(dtDetail);
                    entM.Save(a);
                }

                // Logs status "0" after the master and any detail rows are written.
                a.Execute(SqlText.insertFtPayPfStatusLog.ToUpper(), strMasterId, "0", "0", sheetCreateUser, sheetCreateUser);
                a.Complete();

                entM = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;

            return sheetCode;

        }
        #endregion

        #region 临柜类作废方法

        /// <summary>
        /// Forwards to the full DeleteRP with the configured default database.
        /// </summary>
        public static string DeleteRP(List<object> lsData)
        {
            return DeleteRP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// Sets status "1" on the first master row, saves the master table and logs through
        /// insertFtPayPfStatusLog. Returns "1".
        /// </summary>
        public static string DeleteRP(List<object> lsData, string DbType, string DbConn)
        {

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "1";

                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                a.Execute(SqlText.insertFtPayPfStatusLog.ToUpper(), drM["MASTER_ID"], "0", "1", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                a.Complete();

                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";


        }

        #endregion

        #region 对公类审核方法
        /// <summary>
        /// Forwards to the full AuditFO with the configured default database.
        /// </summary>
        public static string AuditFO(List<object> lsData)
        {
            return AuditFO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same flow as AuditFG, with insertFtChargeOrgStatusLog and BusiUtils.DOFOAudit. Returns
        /// "1".
        /// </summary>
        public static string AuditFO(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "2";
                drM["AUDIT_BY"] = drM["UPDATE_BY"];
                drM["AUDIT_DATE"] = drM["UPDATE_DATE"];


                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                a.Execute(SqlText.insertFtChargeOrgStatusLog.ToUpper(), drM["MASTER_ID"], "0", "2", drM["UPDATE_BY"], drM["UPDATE_BY"]);

                // Runs on the same access after the audit row is saved and logged.
                BusiUtils.DOFOAudit(dtMaster, a);
                a.Complete();

                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";
        }
        #endregion

        #region 对公类保存方法
        /// <summary>
        /// Forwards to the full SaveFO with the configured default database.
        /// </summary>
        public static string SaveFO(List<object> lsData)
        {
            return SaveFO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same flow as SaveFG, with its own sheet type, the S_FT_CHARGE_ORG_MASTER and
        /// S_FT_CHARGE_ORG_DETAIL sequences and insertFtChargeOrgStatusLog. Returns the sheet code.
        /// </summary>
        public static string SaveFO(List<object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string sheetCreateUser = string.Empty;
            string sheetCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();

                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drM = dtMaster.Rows[0];

                drM["OPER_STATUS"] = "0";
                drM["SHEET_TYPE"] = "10061031";


                sheetCreateUser = drM["UPDATE_BY"].ToString();
                sheetCreateDate = drM["UPDATE_DATE"].ToString();

                Entity entM;
                int order;

                // A missing master id comes from S_FT_CHARGE_ORG_MASTER; a present one is left
                // unchanged.
                if (drM["MASTER_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drM["MASTER_ID"])))
                {
                    Sequence seqM = new Sequence("S_FT_CHARGE_ORG_MASTER");
                    drM["MASTER_ID"] = seqM.NextValue;
                }

                if (drM["SHEET_CODE"] == null || string.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    sheetType = drM["SHEET_TYPE"].ToString();
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, sheetCreateUser);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                }

                a.Open(true);

                entM = new Entity(dtMaster);
                entM.Save(a);
                strMasterId = drM["MASTER_ID"].ToString();


                order = 0;
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow drD = dtDetail.Rows[i];

                    if (drD.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (drD.RowState == DataRowState.Added)
                    {
                        drD["MASTER_ID"] = strMasterId;
                        drD["CREATE_BY"] = sheetCreateUser;
                        drD["CREATE_DATE"] = sheetCreateDate;
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    // Rows without a FLOW_ID each get a new value from S_FT_CHARGE_ORG_DETAIL.
                    if (drD["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_FT_CHARGE_ORG_DETAIL");
                        drD["FLOW_ID"] = seq.NextValue;
                    }

                    order++;
                    drD["ORDER_ID"] = order;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    entM = new Entity(dtDetail);
                    entM.Save(a);
                }

                // Status "0" is logged after both tables are saved.
                a.Execute(SqlText.insertFtChargeOrgStatusLog.ToUpper(), strMasterId, "0", "0", sheetCreateUser, sheetCreateUser);
                a.Complete();

                entM = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;

            return sheetCode;

        }
        #endregion

        #region 对公类作废方法

        /// <summary>
        /// Forwards to the full DeleteFO with the configured default database.
        /// </summary>
        public static string DeleteFO(List<object> lsData)
        {
            return DeleteFO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// Sets status "1" on the first master row, saves the master table and logs through
        /// insertFtChargeOrgStatusLog. Returns "1".
        /// </summary>
        public static string DeleteFO(List<object> lsData, string DbType, string DbConn)
        {

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "1";

                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                a.Execute(SqlText.insertFtChargeOrgStatusLog.ToUpper(), drM["MASTER_ID"], "0", "1", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                a.Complete();



                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";


        }

        #endregion

        #region 代付使用方式审核方法
        /// <summary>
        /// Forwards to the full AuditOP with the configured default database.
        /// </summary>
        public static string AuditOP(List<object> lsData)
        {
            return AuditOP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Needs exactly three list elements: the master table, a second table saved as it arrives,
        /// and flow rows. A shorter list throws ArgumentOutOfRangeException at lsData[1] or
        /// lsData[2] before the access is opened. Returns "1".
        /// </summary>
        public static string AuditOP(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtM = (DataTable)lsData[0];
                DataTable dtA = (DataTable)lsData[1];
                DataTable dtFlow = (DataTable)lsData[2];
                DataRow drM = dtM.Rows[0];
                // As in the other audits, only the first master row is set to "2" and given the
                // updater as auditor.
                drM["OPER_STATUS"] = "2";
                drM["AUDIT_BY"] = drM["UPDATE_BY"];
                drM["AUDIT_DATE"] = drM["UPDATE_DATE"];

                Entity entM = new Entity(dtM);
                Entity entA = new Entity(dtA);

                DataRow drFlow;

                a.Open(true);
                // The master and the second table are written before any flow row gets an id, so a
                // failure in the loop comes after those writes and before Complete.
                entM.Save(a);
                entA.Save(a);

                // Flow rows get only missing FLOW_IDs; unlike detail rows in the saves, they get
                // no MASTER_ID, stamps or ORDER_ID here.
                for (int i = 0; i < dtFlow.Rows.Count; i++)
                {
                    drFlow = dtFlow.Rows[i];

                    // Values of a row in Deleted state cannot be read, so it is skipped; it still
                    // goes to Save below.
                    if (drFlow.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    // Each row without a FLOW_ID draws its own value from S_FT_ACCT_ORG_FLOW.
                    if (drFlow["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drFlow["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_FT_ACCT_ORG_FLOW");
                        drFlow["FLOW_ID"] = seq.NextValue;
                    }
                }

                // A flow table holding only deleted rows still counts here and is passed to Save.
                if (dtFlow.Rows.Count > 0)
                {
                    Entity entF = new Entity(dtFlow);
                    entF.Save(a);
                    entF = null;
                }

                // The audit status "2" is logged only after all three tables are written.
                a.Execute(SqlText.insertFtPayOrgStatusLog.ToUpper(), drM["MASTER_ID"], "0", "2", drM["UPDATE_BY"], drM["UPDATE_BY"]);

                // DOOPAudit receives the master table and the same open access after the log
                // insert.
                BusiUtils.DOOPAudit(dtM, a);
                a.Complete();

                entM = null;
                dtM = null;
                entA = null;
                dtA = null;

            }
            lsData = null;

            return "1";
        }
        #endregion

        #region 代付使用方式保存方法
        /// <summary>
        /// Forwards to the full SaveOP with the configured default database.
        /// </summary>
        public static string SaveOP(List<object> lsData)
        {
            return SaveOP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same flow as SaveFG, with its own sheet type, the S_FT_PAY_ORG_MASTER and
        /// S_FT_PAY_ORG_DETAIL sequences and insertFtPayOrgStatusLog. Returns the sheet code.
        /// </summary>
        public static string SaveOP(List<object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string sheetCreateUser = string.Empty;
            string sheetCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();

                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drM = dtMaster.Rows[0];

                drM["OPER_STATUS"] = "0";
                drM["SHEET_TYPE"] = "10061030";


                sheetCreateUser = drM["UPDATE_BY"].ToString();
                sheetCreateDate = drM["UPDATE_DATE"].ToString();

                Entity entM;
                int order;

                // A new master id is taken from S_FT_PAY_ORG_MASTER only when the column is empty.
                if (drM["MASTER_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drM["MASTER_ID"])))
                {
                    Sequence seqM = new Sequence("S_FT_PAY_ORG_MASTER");
                    drM["MASTER_ID"] = seqM.NextValue;
                }

                if (drM["SHEET_CODE"] == null || string.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    sheetType = drM["SHEET_TYPE"].ToString();
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, sheetCreateUser);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                }

                a.Open(true);

                entM = new Entity(dtMaster);
                entM.Save(a);
                strMasterId = drM["MASTER_ID"].ToString();


                order = 0;
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow drD = dtDetail.Rows[i];

                    if (drD.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    // Only newly added rows are linked to this master; existing rows keep the
                    // MASTER_ID they were loaded with.
                    if (drD.RowState == DataRowState.Added)
                    {
                        drD["MASTER_ID"] = strMasterId;
                        drD["CREATE_BY"] = sheetCreateUser;
                        drD["CREATE_DATE"] = sheetCreateDate;
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    // Each row still without a FLOW_ID takes its own value from
                    // S_FT_PAY_ORG_DETAIL.
                    if (drD["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_FT_PAY_ORG_DETAIL");
                        drD["FLOW_ID"] = seq.NextValue;
                    }

                    order++;
                    drD["ORDER_ID"] = order;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    entM = new Entity(dtDetail);
                    entM.Save(a);
                }

                // Logs status "0" after the master and detail writes.
                a.Execute(SqlText.insertFtPayOrgStatusLog.ToUpper(), strMasterId, "0", "0", sheetCreateUser, sheetCreateUser);
                a.Complete();

                entM = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;

            return sheetCode;

        }
        #endregion

        #region 代付使用方式作废方法

        /// <summary>
        /// Forwards to the full DeleteOP with the configured default database.
        /// </summary>
        public static string DeleteOP(List<object> lsData)
        {
            return DeleteOP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// Sets status "1" on the first master row, saves only the master table and logs through
        /// insertFtPayOrgStatusLog. Returns "1".
        /// </summary>
        public static string DeleteOP(List<object> lsData, string DbType, string DbConn)
        {

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "1";

                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                a.Execute(SqlText.insertFtPayOrgStatusLog.ToUpper(), drM["MASTER_ID"], "0", "1", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                a.Complete();



                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";
        }
        #endregion

        #region 规则类
        /// <summary>
        /// 预付规则类保存
        /// </summary>
        public static string SaveVPGS(List<object> lsData)
        {
            // Forwards to the full SaveVPGS with the configured default database.
            return SaveVPGS(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Saves a rule sheet of up to three tables and runs BusiUtils.DOVPGSAudit in the same
        /// pass. OPER_STATUS, SHEET_TYPE, MASTER_ID and detail keys are left as the caller sent
        /// them, and no status log is written. Returns the sheet code.
        /// </summary>
        public static string SaveVPGS(List<object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            // sheetCreateUser is never assigned in this method, so GetSheetCode below receives
            // string.Empty as its user argument.
            string sheetCreateUser = string.Empty;
            
            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();
                DataTable dtFlow = new DataTable();

                dtMaster = (DataTable)lsData[0];

                // Missing second or third elements leave empty tables, which the row-count checks
                // below skip.
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                if (lsData.Count > 2)
                {
                    dtFlow = (DataTable)lsData[2];
                }
                DataRow drM = dtMaster.Rows[0];
                
                if (drM["SHEET_CODE"] == null || String.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    // The sheet type is read from the incoming master row instead of a fixed code,
                    // so the caller must set SHEET_TYPE before a new sheet is saved.
                    sheetType = drM["SHEET_TYPE"].ToString();
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, sheetCreateUser);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                }
                a.Open(true);
                Entity entM = new Entity(dtMaster);
                entM.Save(a);

                // Detail rows, then flow rows, are saved only when their tables hold rows, and
                // always after the master.
                if(dtDetail.Rows.Count >0)
                {
                    Entity entD = new Entity(dtDetail);
                    entD.Save(a);
                    entD = null;
                }
                if(dtFlow.Rows.Count >0)
                {
                    Entity entF = new Entity(dtFlow);
                    entF.Save(a);
                    entF = null;
                }

                // The audit routine runs right after the writes, on the same access and before
                // Complete.
                BusiUtils.DOVPGSAudit(dtMaster, a);

                a.Complete();

                entM = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;

            return sheetCode;

        }

        #endregion

        #region 预付协议账户审核
        /// <summary>
        /// Forwards to the full AuditVA with the configured default database.
        /// </summary>
        public static string AuditVA(List<object> lsData)
        {
            return AuditVA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Runs the same steps as AuditOP and shares its S_FT_ACCT_ORG_FLOW sequence, its
        /// insertFtPayOrgStatusLog statement and its DOOPAudit routine. Needs three list elements
        /// and returns "1".
        /// </summary>
        public static string AuditVA(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtM = (DataTable)lsData[0];
                DataTable dtA = (DataTable)lsData[1];
                DataTable dtFlow = (DataTable)lsData[2];
                DataRow drM = dtM.Rows[0];
                drM["OPER_STATUS"] = "2";
                drM["AUDIT_BY"] = drM["UPDATE_BY"];
                drM["AUDIT_DATE"] = drM["UPDATE_DATE"];

                Entity entM = new Entity(dtM);
                Entity entA = new Entity(dtA);

                DataRow drFlow;

                a.Open(true);
                entM.Save(a);
                entA.Save(a);

                for (int i = 0; i < dtFlow.Rows.Count; i++)
                {
                    drFlow = dtFlow.Rows[i];

                    if (drFlow.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    // Flow rows without a FLOW_ID draw from the same sequence that AuditOP uses.
                    if (drFlow["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drFlow["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_FT_ACCT_ORG_FLOW");
                        drFlow["FLOW_ID"] = seq.NextValue;
                    }
                }

                if (dtFlow.Rows.Count > 0)
                {
                    Entity entF = new Entity(dtFlow);
                    entF.Save(a);
                    entF = null;
                }

                a.Execute(SqlText.insertFtPayOrgStatusLog.ToUpper(), drM["MASTER_ID"], "0", "2", drM["UPDATE_BY"], drM["UPDATE_BY"]);

                // Uses the same audit routine as AuditOP, which receives the master table and the
                // open access.
                BusiUtils.DOOPAudit(dtM, a);
                a.Complete();

                entM = null;
                dtM = null;
                entA = null;
                dtA = null;

            }
            lsData = null;

            return "1";
        }
        #endregion

        #region 预付协议账户保存方法
        /// <summary>
        /// Forwards to the full SaveVA with the configured default database.
        /// </summary>
        public static string SaveVA(List<object> lsData)
        {
            return SaveVA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Matches SaveOP step for step and uses the same S_FT_PAY_ORG_MASTER and
        /// S_FT_PAY_ORG_DETAIL sequences and the same log statement, so VA and OP sheets take ids
        /// from the same sequences. Only the fixed sheet type differs. Returns the sheet code.
        /// </summary>
        public static string SaveVA(List<object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string sheetCreateUser = string.Empty;
            string sheetCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();

                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drM = dtMaster.Rows[0];

                drM["OPER_STATUS"] = "0";
                // This fixed sheet type is what sets a VA sheet's generated code apart from one
                // made by SaveOP.
                drM["SHEET_TYPE"] = "10061091";


                sheetCreateUser = drM["UPDATE_BY"].ToString();
                sheetCreateDate = drM["UPDATE_DATE"].ToString();

                Entity entM;
                int order;

                if (drM["MASTER_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drM["MASTER_ID"])))
                {
                    Sequence seqM = new Sequence("S_FT_PAY_ORG_MASTER");
                    drM["MASTER_ID"] = seqM.NextValue;
                }

                if (drM["SHEET_CODE"] == null || string.IsNullOrEmpty(drM["SHEET_CODE"].ToString()))
                {
                    sheetType = drM["SHEET_TYPE"].ToString();
                    sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(sheetType, sheetCreateUser);
                    drM["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drM["SHEET_CODE"].ToString();
                }

                a.Open(true);

                entM = new Entity(dtMaster);
                entM.Save(a);
                strMasterId = drM["MASTER_ID"].ToString();


                order = 0;
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow drD = dtDetail.Rows[i];

                    if (drD.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (drD.RowState == DataRowState.Added)
                    {
                        drD["MASTER_ID"] = strMasterId;
                        drD["CREATE_BY"] = sheetCreateUser;
                        drD["CREATE_DATE"] = sheetCreateDate;
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = sheetCreateUser;
                        drD["UPDATE_DATE"] = sheetCreateDate;
                    }

                    // Each row without a FLOW_ID draws from S_FT_PAY_ORG_DETAIL, the same sequence
                    // SaveOP uses.
                    if (drD["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_FT_PAY_ORG_DETAIL");
                        drD["FLOW_ID"] = seq.NextValue;
                    }

                    order++;
                    drD["ORDER_ID"] = order;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    entM = new Entity(dtDetail);
                    entM.Save(a);
                }

                // Logs status "0" through the same statement SaveOP uses.
                a.Execute(SqlText.insertFtPayOrgStatusLog.ToUpper(), strMasterId, "0", "0", sheetCreateUser, sheetCreateUser);
                a.Complete();

                entM = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;

            return sheetCode;

        }
        #endregion

        #region  预付协议账户作废方法

        /// <summary>
        /// Forwards to the full DeleteVA with the configured default database.
        /// </summary>
        public static string DeleteVA(List<object> lsData)
        {
            return DeleteVA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// Sets status "1" on the first master row, saves the master table and logs through
        /// insertFtPayOrgStatusLog, as DeleteOP does. Returns "1".
        /// </summary>
        public static string DeleteVA(List<object> lsData, string DbType, string DbConn)
        {

            using (IDataAccess a = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drM = dtMaster.Rows[0];
                drM["OPER_STATUS"] = "1";

                Entity entM = new Entity(dtMaster);
                a.Open(true);
                entM.Save(a);
                a.Execute(SqlText.insertFtPayOrgStatusLog.ToUpper(), drM["MASTER_ID"], "0", "1", drM["UPDATE_BY"], drM["UPDATE_BY"]);
                a.Complete();



                entM = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";
        }

        #endregion
    }
}
