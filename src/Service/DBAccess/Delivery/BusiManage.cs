/*
 * Writes sheet data to the database and moves each sheet's OPER_STATUS, logging every change; the
 * caller passes the sheet as DataTables packed into a List<Object>, with the master table in
 * lsData[0]. Each operation has a one-argument overload that forwards with Config's default DbType
 * and DbConn, and a full overload that creates one IDataAccess, calls Open(true), saves tables
 * through Entity, executes a status-log insert and finishes with Complete. Save-style methods fill
 * a blank MASTER_ID and SHEET_CODE, stamp and number detail rows, and mostly return the sheet
 * code. Status changes mostly return "1". Several operations end with a BusiUtils call that
 * receives the same Da, so that call's work falls inside the same Open/Complete bracket as the
 * saves before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TWays;
using TWays.Data;
using TWays.Core;

namespace Soldafen.Service.DBAccess.Delivery
{
    /// <summary>
    /// Static class with no fields: each call builds its own IDataAccess in a using block, so calls
    /// share no state, and the writes of one call all go through that one Da between Open(true) and
    /// Complete.
    /// </summary>
    public class BusiManage
    {
        /// <summary>
        /// 通知单/DA/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditDA(List<Object> lsData)
        {
            // Takes the connection settings from Config; the other one-argument overloads below
            // forward their list to the full overload in the same way.
            return AuditDA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 通知单/DA/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditDA(List<Object> lsData, string DbType, string DbConn)
        {
            // The using block disposes Da when the block ends, including when a call inside
            // throws; in that case Complete at the end of the block is never reached.
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Only the first row of the first table is read or changed. The caller must pass
                // at least one DataTable with at least one row; an empty list throws
                // ArgumentOutOfRangeException and an empty table throws IndexOutOfRangeException,
                // both before any database call.
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // The audit writes OPER_STATUS "2" and copies UPDATE_BY and UPDATE_DATE into
                // AUDIT_BY and AUDIT_DATE, so the recorded auditor and audit time are whatever the
                // caller put in the update columns.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                // All column writes happen before Open, so a missing column or a bad cast stops
                // the call before the connection is used.
                Da.Open(true);
                enMaster.Save(Da);

                // One log row is written for this MASTER_ID with the codes "0" and "2" and
                // UPDATE_BY passed twice; the second code matches the OPER_STATUS just saved. The
                // whole SQL text is upper-cased before it is run.
                Da.Execute(SqlText.insertDtAnnounceStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // Complete runs only after the master save and the log insert have both returned
                // without an exception.
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            // The result is the constant "1" whenever no call throws; a failure shows up as an
            // exception, never as another return value.
            return "1";
        }

        /// <summary>
        /// 通知单/DA/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDA(List<Object> lsData)
        {
            return SaveDA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 通知单/DA/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveDA(List<Object> lsData, string DbType, string DbConn)
        {
            // sheetCode is the return value: either the SHEET_CODE already on the master row or
            // the one GetSheetCode produces below.
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {

                // The empty DataTables created here are replaced at once by the cast. SaveDA has
                // no Count check, so it needs three entries in lsData (master, detail and a third
                // table); with fewer, the indexer throws ArgumentOutOfRangeException.
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                dtDetail = (DataTable)lsData[1];
                DataTable dtVoltDcr = new DataTable();
                dtVoltDcr = (DataTable)lsData[2];

                DataRow drMaster = dtMaster.Rows[0];
                // A save resets OPER_STATUS to "0" and forces this fixed SHEET_TYPE code, whatever
                // the caller sent, and GetSheetCode later receives that forced code. So a save of
                // a sheet that was already audited puts it back to "0".
                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061039";

                // The master's updater and update date, converted to strings, become the stamps
                // for every added or modified child row. A DBNull value converts to an empty
                // string.
                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                // A blank MASTER_ID means a new sheet. The next value of S_DT_ANNOUNCE_MASTER is
                // assigned before anything is saved, so the child rows below can copy it. An id
                // that is already set is kept, and a re-save then writes to the same sheet.
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    seq = new Sequence("S_DT_ANNOUNCE_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                // DBNull.ToString() returns an empty string, so a DBNull SHEET_CODE also takes the
                // generation branch. GetSheetCode receives the SHEET_TYPE forced above and the
                // updater name.
                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    // A code that is already present is returned unchanged and GetSheetCode is not
                    // called, so a re-save does not use up a new code.
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                }
                // Open comes only after the ids and the code are filled in. Neither the Sequence
                // calls nor GetSheetCode receive this Da.
                Da.Open(true);

                // The master table, with its MASTER_ID now filled in, is saved before any child
                // table.
                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                // Read after the master save, so every added child row copies the id that was set
                // or kept above, as a string.
                masterId = drMaster["MASTER_ID"].ToString();
                // i counts only rows that are not deleted and becomes the 1-based ORDER_ID. For
                // rows in the order Added, Deleted, Unchanged, Modified, the result is 1, skipped,
                // 2, 3.
                int i = 0;
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    // Deleted rows are skipped because reading their current values throws
                    // DeletedRowInaccessibleException. They stay in the table, so the table-wide
                    // save below still receives them.
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    // New rows take the parent id and both the create and the update stamps from
                    // the master row.
                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    // An Added row stays Added after the writes above, so this branch only sees
                    // rows that were Modified already. Unchanged rows receive no stamps.
                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    // Only rows with a blank FLOW_ID draw a new value from S_DT_ANNOUNCE_DETAIL,
                    // so a row that already has an id keeps it across saves.
                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_ANNOUNCE_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    // ORDER_ID is rewritten on every row that is not deleted, Unchanged ones
                    // included, so the numbering follows the current order of the table and closes
                    // any gaps left by deleted rows.
                    i++;
                    dr["ORDER_ID"] = i;
                }

                // An empty detail table is not passed to Entity at all.
                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // The third table gets the same skip and stamp rules but no ORDER_ID. A blank
                // FLOW_ID here is taken from S_DT_ANNOUNCE_ORG.
                for (int j = 0; j < dtVoltDcr.Rows.Count; j++)
                {
                    DataRow dr = dtVoltDcr.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_ANNOUNCE_ORG");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                }

                // Saved only when it has rows, after the detail table and before the status log.
                if (dtVoltDcr.Rows.Count > 0)
                {
                    Entity enDcr = new Entity(dtVoltDcr);
                    enDcr.Save(Da);
                    enDcr = null;
                }

                // Each save writes one log row with the codes "0" and "0", for new and re-saved
                // sheets alike, using the string form of MASTER_ID.
                Da.Execute(SqlText.insertDtAnnounceStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
                dtVoltDcr = null;
            }
            lsData = null;
            // Returns the sheet code, whether it was generated in this call or came in on the row.
            return sheetCode;
        }

        /// <summary>
        /// 通知单/DA/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string TerminateDA(List<Object> lsData)
        {
            return TerminateDA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 通知单/DA/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string TerminateDA(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Termination writes OPER_STATUS "4" and leaves the audit columns untouched. The
                // log pair is "2" then "4", the first code being the status that an audit writes.
                drMaster["OPER_STATUS"] = "4";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // Logs with the raw column values of MASTER_ID and UPDATE_BY, not their string
                // forms as the save methods do.
                Da.Execute(SqlText.insertDtAnnounceStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "2", "4",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 通知单/DA/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteDA(List<Object> lsData)
        {
            return DeleteDA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 通知单/DA/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteDA(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Delete sets OPER_STATUS "1" and saves the master row through Entity; the row
                // keeps its Modified state, and no child table is read.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // Logs the move from "0" to "1" with the updater as both user values.
                Da.Execute(SqlText.insertDtAnnounceStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 调拨单(入库)/DR/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditDR(List<Object> lsData)
        {
            return AuditDR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 调拨单(入库)/DR/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditDR(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Same audit steps as AuditDA; only the log statement differs.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // DR sheets log through insertDtSheetStatusLog, which the DY, DI, DO, DS, SY, SR,
                // SD and DC operations below also use.
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 调拨单(入库)/DR/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDR(List<Object> lsData)
        {
            return SaveDR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 调拨单(入库)/DR/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveDR(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                // Only the master table is required here. Without a second entry, dtDetail stays
                // an empty table: the loop runs zero times and no detail save happens.
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "0";
                // SHEET_TYPE is forced to this code before GetSheetCode uses it, so the code
                // format follows this value and not whatever the caller sent.
                drMaster["SHEET_TYPE"] = "10061025";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    // DR masters draw MASTER_ID from S_DT_SHEET_MASTER, which most save operations
                    // below also use, so their ids come from one shared sequence.
                    seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Same child pass as in SaveDA: deleted rows are skipped, added and modified rows
                // are stamped, a blank FLOW_ID is filled from S_DT_SHEET_DETAIL, and ORDER_ID is
                // renumbered from 1.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                // With no detail rows at all, the detail save is skipped and the master alone is
                // written.
                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // The "0" to "0" save log follows the detail save, so it is written only if both
                // the master and the detail saves succeed.
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            // Returns the code on the master row, generated or kept.
            return sheetCode;
        }

        /// <summary>
        /// 调拨单(入库)/DR/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteDR(List<Object> lsData)
        {
            return DeleteDR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 调拨单(入库)/DR/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteDR(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Only the status column changes, and the detail rows are left as they are.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 调拨单(入库)/DR/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string TerminateDR(List<Object> lsData)
        {
            return TerminateDR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 调拨单(入库)/DR/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string TerminateDR(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                // No column is changed here: the master table is saved exactly as the caller
                // filled it.
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // Loops over every master row, so one call can log several sheets, each with the
                // codes "2" and "4" and its own UPDATE_BY. With an empty table no log is written
                // and Complete still runs. This log SQL is run as stored, without ToUpper.
                foreach (DataRow dr in dtMaster.Rows)
                {
                    Da.Execute(SqlText.insertDtSheetStatusLog,
                    new Object[]{dr["MASTER_ID"], "2", "4",
                        dr["UPDATE_BY"], dr["UPDATE_BY"]});
                }
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }


        /// <summary>
        /// 调拨单(入库)/DR/核对
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AgreeDR(List<Object> lsData)
        {
            return AgreeDR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 调拨单(入库)/DR/核对
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AgreeDR(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                // As in TerminateDR, the table is saved as the caller filled it and no status
                // column is set here.
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // One log row per master row, with the codes "2" and "5".
                foreach (DataRow dr in dtMaster.Rows)
                {
                    Da.Execute(SqlText.insertDtSheetStatusLog,
                    new Object[]{dr["MASTER_ID"], "2", "5",
                        dr["UPDATE_BY"], dr["UPDATE_BY"]});
                }
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }


        /// <summary>
        /// 调拨单(出库)/DY/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditDY(List<Object> lsData)
        {
            return AuditDY(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 调拨单(出库)/DY/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditDY(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Audit steps as for DR; OPER_STATUS "2" with the audit columns copied from the
                // update columns.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 调拨单(出库)/DY/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDY(List<Object> lsData)
        {
            return SaveDY(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 调拨单(出库)/DY/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveDY(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                // Second entry optional, as in SaveDR.
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "0";
                // The only difference from SaveDR is this SHEET_TYPE code, so DR and DY sheets
                // share the master and detail sequences and the sheet status log.
                drMaster["SHEET_TYPE"] = "10061024";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    // A blank MASTER_ID draws from the shared S_DT_SHEET_MASTER sequence.
                    seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // The child pass has the same rules as SaveDR, with FLOW_ID from S_DT_SHEET_DETAIL
                // and ORDER_ID renumbered from 1.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // Save log "0" to "0" for the DY sheet.
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            return sheetCode;
        }

        /// <summary>
        /// 调拨单(出库)/DY/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteDY(List<Object> lsData)
        {
            return DeleteDY(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 调拨单(出库)/DY/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteDY(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Status "1" with a "0" to "1" log; no follow-up call.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 调拨单(出库)/DY/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string TerminateDY(List<Object> lsData)
        {
            return TerminateDY(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 调拨单(出库)/DY/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string TerminateDY(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // Logs every master row with "2" and "4", as TerminateDR does; the table itself is
                // saved unchanged.
                foreach (DataRow dr in dtMaster.Rows)
                {
                    Da.Execute(SqlText.insertDtSheetStatusLog,
                    new Object[]{dr["MASTER_ID"], "2", "4",
                        dr["UPDATE_BY"], dr["UPDATE_BY"]});
                }
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 到货单/DI/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditDI(List<Object> lsData)
        {
            return AuditDI(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 到货单/DI/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditDI(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Audit steps as for the other sheets, followed by the DI-specific call below.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // DODiAudit receives the audited master table and this Da after the save and the
                // log, so its work falls inside the same Open/Complete bracket; if it throws,
                // Complete is skipped.
                BusiUtils.DODiAudit(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 到货单/DI/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDI(List<Object> lsData)
        {
            return SaveDI(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 到货单/DI/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveDI(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataTable dtDcrDetail = new DataTable();
                // The third entry is optional as well; a missing one leaves an empty table, and
                // that table's save is skipped.
                if (lsData.Count > 2)
                {
                    dtDcrDetail = (DataTable)lsData[2];
                }

                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061026";
                // IO_TYPE is forced to "1" here, while the DO, DS, SY, SR and SD saves force "0".
                drMaster["IO_TYPE"] = "1";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // First child pass: FLOW_ID from S_DT_SHEET_DETAIL and ORDER_ID from 1.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // i is reset, so the third table numbers its own ORDER_ID from 1. Two detail rows
                // followed by three rows here give 1, 2 and then 1, 2, 3.
                i = 0;
                for (int j = 0; j < dtDcrDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDcrDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        // A blank FLOW_ID in this table is taken from S_DT_SHEET_DC_DTL, separate
                        // from the detail sequence.
                        seq = new Sequence("S_DT_SHEET_DC_DTL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                // Saved after the detail table and before the status log.
                if (dtDcrDetail.Rows.Count > 0)
                {
                    Entity enDcrDetail = new Entity(dtDcrDetail);
                    enDcrDetail.Save(Da);
                    enDcrDetail = null;
                }

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
                dtDcrDetail = null;
            }
            lsData = null;
            return sheetCode;
        }

        /// <summary>
        /// 到货单/DI/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteDI(List<Object> lsData)
        {
            return DeleteDI(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 到货单/DI/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteDI(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Delete of a DI sheet changes only the status; no BusiUtils call follows, unlike
                // the DI audit.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 到货单/DI/批量确认领用
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string BatchReceiptSR(List<Object> lsData)
        {
            return BatchReceiptSR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 到货单/DI/批量确认领用
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string BatchReceiptSR(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drMaster = dtMaster.Rows[0];
                // Creates or updates a DI-type sheet directly in the audited state: OPER_STATUS
                // "2", with the same SHEET_TYPE and IO_TYPE as SaveDI.
                drMaster["OPER_STATUS"] = "2";
                drMaster["SHEET_TYPE"] = "10061026";
                drMaster["IO_TYPE"] = "1";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();
                // AUDIT_BY and AUDIT_DATE are set from the strings read just above, so they carry
                // the same text as the update columns.
                drMaster["AUDIT_BY"] = userName;
                drMaster["AUDIT_DATE"] = createDate;

                Sequence seq;
                // A blank MASTER_ID takes the next S_DT_SHEET_MASTER value, as in SaveDI.
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass as in SaveDI's first loop; there is no third table here.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // One log row goes from "0" to "2"; no separate "0" to "0" save row is written.
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "2",
                        userName, userName});

                // DODiAudit runs last, after the master and the details are stored, in the same
                // position as in AuditDI.
                BusiUtils.DODiAudit(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            // Returns "1", not the sheet code, even when a code was generated in this call.
            return "1";
        }

        /// <summary>
        /// 发票单/DD/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditDD(List<Object> lsData)
        {
            return AuditDD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 发票单/DD/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditDD(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // DD sheets log through insertDdSheetStatusLog.
                Da.Execute(SqlText.insertDdSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // DODdAudit follows the log within the same Da.
                BusiUtils.DODdAudit(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 发票单/DD/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDD(List<Object> lsData)
        {
            return SaveDD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 发票单/DD/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveDD(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {

                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                // Second entry optional.
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061051";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    // DD sheets draw from S_DT_DIFF_MASTER, and their detail rows from
                    // S_DT_DIFF_DETAIL, not from the shared sheet sequences.
                    seq = new Sequence("S_DT_DIFF_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass as in the other saves, with FLOW_ID from S_DT_DIFF_DETAIL.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_DIFF_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // The save log also goes through the DD statement.
                Da.Execute(SqlText.insertDdSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            return sheetCode;
        }

        #region DO

        /// <summary>
        /// 出库单(领用单)/DO/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditDO(List<Object> lsData)
        {
            return AuditDO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 出库单(领用单)/DO/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditDO(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                // PAY_DATE takes only the date part of UPDATE_DATE, formatted as four-digit year,
                // month and day joined by hyphens. A DBNull UPDATE_DATE makes Convert.ToDateTime
                // throw InvalidCastException before Open is called.
                drMaster["PAY_DATE"] = Convert.ToDateTime(drMaster["UPDATE_DATE"]).ToString("yyyy-MM-dd");
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // Audit log "0" to "2", written before the two BusiUtils calls.
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // DODOSave receives true and the master table, then DODoAudit runs, both on this
                // Da after the master save and log; if either throws, Complete is skipped.
                BusiUtils.DODOSave(true, dtMaster, Da);
                BusiUtils.DODoAudit(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 出库单(领用单)/DO/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDO(List<Object> lsData)
        {
            return SaveDO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 出库单(领用单)/DO/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveDO(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            bool isNew = true;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataTable dtSave = new DataTable();
                // The third entry is optional; when present, its rows are stamped and numbered
                // like detail rows, and added rows also receive the sheet code.
                if (lsData.Count > 2)
                {
                    dtSave = (DataTable)lsData[2];
                }

                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061027";
                // IO_TYPE "0", together with this SHEET_TYPE code.
                drMaster["IO_TYPE"] = "0";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                    isNew = false;
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Detail pass with FLOW_ID from S_DT_SHEET_DETAIL.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // Numbering starts again at 1 for the third table.
                i = 0;
                for (int j = 0; j < dtSave.Rows.Count; j++)
                {
                    DataRow dr = dtSave.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        // Only added rows get SHEET_CODE. The value is the one returned by this
                        // call, so it is set both for a new code and for a code that already
                        // existed.
                        dr["SHEET_CODE"] = sheetCode;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        // A blank FLOW_ID in the third table is taken from S_DT_GENERATE_DO_LOG.
                        seq = new Sequence("S_DT_GENERATE_DO_LOG");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtSave.Rows.Count > 0)
                {
                    Entity enSave = new Entity(dtSave);
                    enSave.Save(Da);
                    enSave = null;
                }

                // One "0" to "0" log after all three tables are saved.
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
                dtSave = null;
            }
            lsData = null;
            return sheetCode;
        }

        /// <summary>
        /// 出库单(领用单)/DO/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteDO(List<Object> lsData)
        {
            return DeleteDO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 出库单(领用单)/DO/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteDO(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 出库单(领用单)/DO/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string TerminateDO(List<Object> lsData)
        {
            return TerminateDO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 出库单(领用单)/DO/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string TerminateDO(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Termination writes "4" with a "2" to "4" log.
                drMaster["OPER_STATUS"] = "4";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "2", "4",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // DODODelete then receives the master table and this Da inside the same bracket.
                BusiUtils.DODODelete(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #region DS

        /// <summary>
        /// 退料单(谢退料单)/DS/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string TerminateDS(List<Object> lsData)
        {
            return TerminateDS(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 退料单(谢退料单)/DS/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string TerminateDS(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // DS termination: "4" with a "2" to "4" log, then DODSTerminate.
                drMaster["OPER_STATUS"] = "4";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "2", "4",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});
                // DODSTerminate runs before Complete, after the master save and the log.
                BusiUtils.DODSTerminate(dtMaster, Da);

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 退料单(谢退料单)/DS/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditDS(List<Object> lsData)
        {
            return AuditDS(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 退料单(谢退料单)/DS/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditDS(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // DS audit: status "2" with the audit columns filled.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "2",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});
                // DODSAudit follows the log; AuditSR below makes the same call.
                BusiUtils.DODSAudit(dtMaster, Da);

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 退料单(谢退料单)/DS/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDS(List<Object> lsData)
        {
            return SaveDS(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 退料单(谢退料单)/DS/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveDS(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            bool isNew = true;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "0";
                // DS save forces this SHEET_TYPE and IO_TYPE "0"; the rest follows SaveSR.
                drMaster["SHEET_TYPE"] = "10061046";
                drMaster["IO_TYPE"] = "0";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                    isNew = false;
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass with FLOW_ID from S_DT_SHEET_DETAIL and ORDER_ID from 1.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            return sheetCode;
        }

        /// <summary>
        /// 退料单(谢退料单)/DS/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteDS(List<Object> lsData)
        {
            return DeleteDS(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 退料单(谢退料单)/DS/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteDS(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Status "1" with a "0" to "1" log and no follow-up call.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 退料单(谢退料单)/DS/备料
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string ProcessDS(List<Object> lsData)
        {
            return ProcessDS(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 退料单(谢退料单)/DS/备料
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string ProcessDS(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                // The master table is saved as the caller filled it; OPER_STATUS is not set here.
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // Each master row is logged through the extended statement, which takes a sixth
                // value, the row's DT_STATUS; both status codes are "2". The statement is run
                // without ToUpper.
                foreach (DataRow dr in dtMaster.Rows)
                {
                    Da.Execute(SqlText.insertDtSheetStatusLogEx,
                    new Object[]{dr["MASTER_ID"], "2", "2",
                        dr["UPDATE_BY"], dr["UPDATE_BY"], dr["DT_STATUS"]});
                }
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }
        #endregion

        #region SY
        /// <summary>
        /// 领料统计单/SY/备料
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string ProcessSY(List<Object> lsData)
        {
            return ProcessSY(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 领料统计单/SY/备料
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string ProcessSY(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Saves the first table as given, then logs its first row with that row's own
                // OPER_STATUS as the new code, since this method does not set one.
                DataTable dtMaster = (DataTable)lsData[0];
                Entity enMaster = new Entity(dtMaster);
                DataRow drMaster = dtMaster.Rows[0];
                Da.Open(true);
                enMaster.Save(Da);
                // Every value is passed through Utils.ToString, and this statement is not
                // upper-cased, unlike the second log call below.
                Da.Execute(SqlText.insertDtSheetStatusLog,
                new Object[]{Utils.ToString(drMaster["MASTER_ID"]), "2", Utils.ToString(drMaster["OPER_STATUS"]),
                        Utils.ToString(drMaster["UPDATE_BY"]), Utils.ToString(drMaster["UPDATE_BY"])});

                // With more than one entry, both lsData[1] and lsData[2] are read, so the caller
                // passes either one table or three; two entries throw ArgumentOutOfRangeException.
                if (lsData.Count > 1)
                {
                    DataTable dtData = new DataTable();
                    DataTable dtDetail = new DataTable();

                    dtData = (DataTable)lsData[1];
                    dtDetail = (DataTable)lsData[2];

                    DataRow drData = dtData.Rows[0];
                    // The second table becomes a new sheet at status "0", with the same SHEET_TYPE
                    // code and IO_TYPE as SaveSR.
                    drData["OPER_STATUS"] = "0";
                    drData["SHEET_TYPE"] = "10061047";
                    drData["IO_TYPE"] = "0";

                    // Stamps for the new sheet come from its own row, not from the first table.
                    userName = drData["UPDATE_BY"].ToString();
                    createDate = drData["UPDATE_DATE"].ToString();

                    Sequence seq;
                    if (drData["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drData["MASTER_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_MASTER");
                        drData["MASTER_ID"] = seq.NextValue;
                    }

                    if (drData["SHEET_CODE"] == null
                        || string.IsNullOrEmpty(drData["SHEET_CODE"].ToString()))
                    {
                        sheetType = drData["SHEET_TYPE"].ToString();
                        sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                        drData["SHEET_CODE"] = sheetCode;
                    }
                    else
                    {
                        sheetCode = drData["SHEET_CODE"].ToString();
                    }

                    Entity enData = new Entity(dtData);
                    enData.Save(Da);

                    masterId = drData["MASTER_ID"].ToString();
                    int i = 0;
                    // Child pass for the new sheet, with FLOW_ID from S_DT_SHEET_DETAIL.
                    for (int j = 0; j < dtDetail.Rows.Count; j++)
                    {
                        DataRow dr = dtDetail.Rows[j];
                        if (dr.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }

                        if (dr.RowState == DataRowState.Added)
                        {
                            dr["MASTER_ID"] = masterId;
                            dr["CREATE_BY"] = userName;
                            dr["CREATE_DATE"] = createDate;
                            dr["UPDATE_BY"] = userName;
                            dr["UPDATE_DATE"] = createDate;
                        }

                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr["UPDATE_BY"] = userName;
                            dr["UPDATE_DATE"] = createDate;
                        }

                        if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                        {
                            seq = new Sequence("S_DT_SHEET_DETAIL");
                            dr["FLOW_ID"] = seq.NextValue;
                        }
                        i++;
                        dr["ORDER_ID"] = i;
                    }

                    if (dtDetail.Rows.Count > 0)
                    {
                        Entity enDetail = new Entity(dtDetail);
                        enDetail.Save(Da);
                        enDetail = null;
                    }

                    // The new sheet gets its own "0" to "0" log after its details.
                    Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                        new Object[]{drData["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                    enData = null;
                    dtData = null;
                    dtDetail = null;
                }

                // A single Complete covers the first table, its log and, when present, the new
                // sheet.
                Da.Complete();
                enMaster = null;
                dtMaster = null;

            }
            lsData = null;
            // Returns "1"; the new sheet's code is not passed back.
            return "1";
        }

        /// <summary>
        /// 领料统计单/SY/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditSY(List<Object> lsData)
        {
            return AuditSY(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 领料统计单/SY/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditSY(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // SY audit: status "2", then DOSYAudit.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // DOSYAudit receives the audited table and this Da before Complete.
                BusiUtils.DOSYAudit(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 领料统计单/SY/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveSY(List<Object> lsData)
        {
            return SaveSY(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 领料统计单/SY/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveSY(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            bool isNew = true;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "0";
                // SY save forces this SHEET_TYPE code and IO_TYPE "0".
                drMaster["SHEET_TYPE"] = "10061085";
                drMaster["IO_TYPE"] = "0";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                    isNew = false;
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass with FLOW_ID from S_DT_SHEET_DETAIL.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            return sheetCode;
        }

        /// <summary>
        /// 领料统计单/SY/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteSY(List<Object> lsData)
        {
            return DeleteSR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 领料统计单/SY/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteSY(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Status "1" with a "0" to "1" log.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 领料统计单/SY/缺料挂起
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string BlankSY(List<Object> lsData)
        {
            return BlankSY(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 领料统计单/SY/缺料挂起
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string BlankSY(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Sets OPER_STATUS "3"; the log pair is "5" then "3".
                drMaster["OPER_STATUS"] = "3";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "5", "3",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #region SR
        /// <summary>
        /// 领料申请单/SR/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditSR(List<Object> lsData)
        {
            return AuditSR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 领料申请单/SR/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditSR(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // SR audit: status "2" and audit columns filled.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // Makes the same DODSAudit call as AuditDS.
                BusiUtils.DODSAudit(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 领料申请单/SR/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveSR(List<Object> lsData)
        {
            return SaveSR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 领料申请单/SR/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveSR(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            bool isNew = true;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "0";
                // This SHEET_TYPE code is the same one ProcessSY gives the sheet it generates.
                drMaster["SHEET_TYPE"] = "10061047";
                drMaster["IO_TYPE"] = "0";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                    isNew = false;
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass with FLOW_ID from S_DT_SHEET_DETAIL and ORDER_ID from 1.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            return sheetCode;
        }

        /// <summary>
        /// 领料申请单/SR/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteSR(List<Object> lsData)
        {
            return DeleteSR(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 领料申请单/SR/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteSR(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Status "1" with a "0" to "1" log.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #region SD
        /// <summary>
        /// 出库统计单/SD/通知结算
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string GenerateSD(List<Object> lsData)
        {
            return GenerateSD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 出库统计单/SD/通知结算
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string GenerateSD(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            bool isNew = true;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Both tables are required here; there is no Count check.
                DataTable dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = (DataTable)lsData[1];

                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061048";
                drMaster["IO_TYPE"] = "0";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    // A Sequence object is created inside each block where an id is needed.
                    Sequence seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                    isNew = false;
                }

                Da.Open(true);
                // masterId is read before the master save; by this point it is already set above.
                masterId = drMaster["MASTER_ID"].ToString();

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);
                int i = 0;
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    // This loop has no deleted or modified branch. Only added rows receive the
                    // parent id and stamps, while each row visited gets a FLOW_ID if blank and a
                    // running ORDER_ID.
                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        // Detail FLOW_IDs come from S_DT_SHEET_VOUCHER_DTL.
                        Sequence seqDtl = new Sequence("S_DT_SHEET_VOUCHER_DTL");
                        dr["FLOW_ID"] = seqDtl.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // After the details, insertSdDtlFlow runs with masterId, the user twice and
                // masterId again; then comes the "0" to "0" log, then DOSDGenerate, all on this
                // Da.
                Da.Execute(SqlText.insertSdDtlFlow.ToUpper(), new Object[]{masterId, userName, userName, masterId});
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{masterId, "0", "0",
                    userName, userName});
                BusiUtils.DOSDGenerate(dtMaster, Da);

                Da.Complete();
                dtMaster = null;
                dtDetail = null;
                enMaster = null;
            }

            lsData = null;
            // Returns the code of the sheet, generated or kept.
            return sheetCode;
        }

        /// <summary>
        /// 出库统计单/SD/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditSD(List<Object> lsData)
        {
            return AuditSD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 出库统计单/SD/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditSD(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // SD audit: status "2" with the audit columns filled.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // DOSDAudit follows the log inside the same bracket.
                BusiUtils.DOSDAudit(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 出库统计单/SD/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveSD(List<Object> lsData)
        {
            return SaveSD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 出库统计单/SD/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveSD(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            bool isNew = true;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                // Only the exact text "1" in IS_REPLACE counts. For any other value, including
                // empty, the status is reset to "0" and the save log is written; with "1", the
                // caller's OPER_STATUS is kept and no log row is added.
                string strIsReplace = Utils.ToString(dtMaster.Rows[0]["IS_REPLACE"]);
                DataRow drMaster = dtMaster.Rows[0];
                if (strIsReplace != "1")
                { 
                    drMaster["OPER_STATUS"] = "0";
                }
                // SHEET_TYPE and IO_TYPE are forced in both cases.
                drMaster["SHEET_TYPE"] = "10061048";
                drMaster["IO_TYPE"] = "0";

                userName = drMaster["UPDATE_BY"].ToString();
                createDate = drMaster["UPDATE_DATE"].ToString();

                Sequence seq;
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    seq = new Sequence("S_DT_SHEET_MASTER");
                    drMaster["MASTER_ID"] = seq.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                    isNew = false;
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass as in the other saves, with FLOW_ID from S_DT_SHEET_DETAIL.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        seq = new Sequence("S_DT_SHEET_DETAIL");
                        dr["FLOW_ID"] = seq.NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }
                if (strIsReplace != "1")
                {
                    Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                        new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});
                }
                
                // DOSDSave runs in both IS_REPLACE cases. It receives isNew, which is false only
                // when a SHEET_CODE came in on the row.
                BusiUtils.DOSDSave(isNew, dtMaster, Da);

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            return sheetCode;
        }

        /// <summary>
        /// 出库统计单/SD/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteSD(List<Object> lsData)
        {
            return DeleteSD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 出库统计单/SD/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteSD(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Status "1"; after the log, DOSDDelete receives the table.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});
                BusiUtils.DOSDDelete(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 出库统计单/SD/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string TerminateSD(List<Object> lsData)
        {
            return TerminateSD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 出库统计单/SD/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string TerminateSD(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "4";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // The terminate log goes from "0" to "4", and the same DOSDDelete call as in
                // DeleteSD follows.
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "4",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});
                BusiUtils.DOSDDelete(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }
        #endregion

        #region 资产处置单
        /// <summary>
        /// 资产处置单/审核SD
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditAssetSD(List<Object> lsData)
        {
            return AuditAssetSD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 资产处置单/审核SD
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditAssetSD(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            // One Sequence instance is used through its indexer for each named sequence.
            Sequence seq = new Sequence();

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Three entries are required: the sheet being audited, a new master table and its
                // detail table.
                DataTable dtMaster = (DataTable)lsData[0];

                //修改单据主表
                DataRow drMaster = dtMaster.Rows[0];

                //审核
                drMaster["OPER_STATUS"] = "2";
                // The first table is audited: status "2", audit columns taken from its update
                // columns.
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];

                DataTable dtNewMaster = (DataTable)lsData[1];
                DataRow drNewMaster = dtNewMaster.Rows[0];

                // The second table becomes a new sheet at status "0", with the same SHEET_TYPE
                // code that SaveDC forces.
                drNewMaster["OPER_STATUS"] = "0";
                drNewMaster["SHEET_TYPE"] = "10061052";

                // Stamps for the new sheet come from its own row, not from the audited one.
                userName = drNewMaster["UPDATE_BY"].ToString();
                createDate = drNewMaster["UPDATE_DATE"].ToString();

                if (drNewMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drNewMaster["MASTER_ID"])))
                {
                    drNewMaster["MASTER_ID"] = seq["S_DT_SHEET_MASTER"].NextValue;
                }

                if (drNewMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drNewMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drNewMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drNewMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drNewMaster["SHEET_CODE"].ToString();
                }
                Da.Open(true);

                // Order of writes: the audited master is saved and logged, then the new master,
                // its details and its log, then DOSDAudit on the audited table and DODCSave on the
                // new one.
                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Entity enNewMaster = new Entity(dtNewMaster);
                enNewMaster.Save(Da);

                DataTable dtNewDetail = (DataTable)lsData[2];

                masterId = drNewMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass for the new sheet, with FLOW_IDs drawn through the shared Sequence
                // indexer.
                for (int j = 0; j < dtNewDetail.Rows.Count; j++)
                {
                    DataRow dr = dtNewDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        dr["FLOW_ID"] = seq["S_DT_SHEET_DETAIL"].NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtNewDetail.Rows.Count > 0)
                {
                    Entity enNewDetail = new Entity(dtNewDetail);
                    enNewDetail.Save(Da);
                    enNewDetail = null;
                }

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                        new Object[]{drNewMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                // The two BusiUtils calls run after both sheets are stored, each on its own table.
                BusiUtils.DOSDAudit(dtMaster, Da);
                BusiUtils.DODCSave(dtNewMaster, Da);

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }

            lsData = null;
            // Returns "1"; the new sheet's code is not passed back.
            return "1";
        }
        #endregion

        #region 盘点明细单

        /// <summary>
        /// 盘点明细单/DC/初审
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string InitAuditSD(List<Object> lsData)
        {
            return InitAuditSD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 盘点明细单/DC/初审
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string InitAuditSD(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // First check step: OPER_STATUS "9", with INIT_AUDIY_BY and INIT_AUDIT_DATE copied
                // from the update columns.
                drMaster["OPER_STATUS"] = "9"; ;
                drMaster["INIT_AUDIY_BY"] = drMaster["UPDATE_BY"];
                drMaster["INIT_AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // Logs "0" to "9".
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "9", 
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }
        /// <summary>
        /// 盘点明细单/DC/复审
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string ReviewAuditSD(List<Object> lsData)
        {
            return ReviewAuditSD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 盘点明细单/DC/复审
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string ReviewAuditSD(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Second check step: OPER_STATUS "8", with REVIEW_AUDIY_BY and REVIEW_AUDIT_DATE
                // filled; the log pair "9" to "8" takes the first step's status as its starting
                // point.
                drMaster["OPER_STATUS"] = "8";
                drMaster["REVIEW_AUDIY_BY"] = drMaster["UPDATE_BY"];
                drMaster["REVIEW_AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "9", "8", 
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 盘点明细单/DC/复审反审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string ReverseAuditSD(List<Object> lsData)
        {
            return ReverseAuditSD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 盘点明细单/DC/复审反审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string ReverseAuditSD(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                string oldOperStatus = string.Empty;
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // The current status is captured before it is overwritten so the log can record
                // it. A row at "8" logs "8" then "0"; a DBNull status gives an empty string as the
                // first code.
                oldOperStatus = Utils.ToString(drMaster["OPER_STATUS"]);
                drMaster["OPER_STATUS"] = "0";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], oldOperStatus, "0", 
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }
        #endregion

        #region 盘点单

        /// <summary>
        /// 盘点单/DC/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDC(List<Object> lsData)
        {
            return SaveDC(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 盘点单/DC/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveDC(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            // One Sequence instance serves both the master and the detail ids through its indexer.
            Sequence seq = new Sequence();

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                // The detail table is required; there is no Count check.
                dtDetail = (DataTable)lsData[1];

                DataRow drMaster = dtMaster.Rows[0];

                //临时创建数据库时间
                SysDate sysdate = new SysDate();
                // createDate comes from SysDate, not from the row, and overwrites both CREATE_DATE
                // and UPDATE_DATE on the master, so each re-save also resets CREATE_DATE.
                createDate = sysdate.Value;

                userName = drMaster["UPDATE_BY"].ToString();

                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061052";
                drMaster["CREATE_DATE"] = createDate;
                drMaster["UPDATE_DATE"] = createDate;

                // isNew starts true and is cleared only in the branch that generates MASTER_ID, so
                // it stays true exactly when the row arrived with a MASTER_ID.
                bool isNew = true;

                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    drMaster["MASTER_ID"] = seq["S_DT_SHEET_MASTER"].NextValue;
                    isNew = false;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass: added and modified rows are stamped with the SysDate value, not the
                // row's UPDATE_DATE.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        dr["FLOW_ID"] = seq["S_DT_SHEET_DETAIL"].NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    //数量有变动时，提前记录
                    //记录数量调整 
                    if (isNew) //新建时没有该操作
                    {
                        // Built with string.Format from VOUCHER_ID, masterId and UPDATE_BY
                        // converted to decimals, then executed with a null parameter array. It
                        // runs only when detail rows exist and isNew is true, and before
                        // enDetail.Save, so it acts on the database as it stood before this save's
                        // detail changes.
                        decimal mainBillID = Utils.ToDecimal(dtMaster.Rows[0]["VOUCHER_ID"]);
                        decimal userId = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
                        decimal masterIdValue = Utils.ToDecimal(masterId);
                        Da.Execute(string.Format(SqlText.updateDtSheetCheckQtyModify.ToUpper(),
                            mainBillID, masterIdValue, userId), null);
                    }

                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // The "0" to "0" log is written, then DODCSave gets the master table.
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                BusiUtils.DODCSave(dtMaster, Da);

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }

            lsData = null;
            // Returns the code of the sheet.
            return sheetCode;
        }
        /// <summary>
        /// 盘点单/DC/挂起
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string BlankDC(List<Object> lsData)
        {
            return BlankDC(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 盘点单/DC/挂起
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string BlankDC(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            Sequence seq = new Sequence();

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];

                DataRow drMaster = dtMaster.Rows[0];

                //临时创建数据库时间
                SysDate sysdate = new SysDate();
                // UPDATE_DATE is set from SysDate; the user still comes from the row.
                createDate = sysdate.Value;

                userName = drMaster["UPDATE_BY"].ToString();

                // Only the master row is saved, with OPER_STATUS "3"; no detail table is read.
                drMaster["OPER_STATUS"] = "3";
                drMaster["UPDATE_DATE"] = createDate;

                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);
                masterId = drMaster["MASTER_ID"].ToString();

                // Logs "0" to "3" with the user from the row.
                Da.Execute(SqlText.insertDtSheetStatusLog.ToUpper(),
                    new Object[]{masterId, "0", "3",
                        userName, userName});

                // DODCBlank follows inside the same bracket.
                BusiUtils.DODCBlank(dtMaster, Da);

                Da.Complete();

                dtMaster = null;
                enMaster = null;
            }

            lsData = null;
            // Nothing in this method assigns sheetCode, so it returns the empty string.
            return sheetCode;
        }
        #endregion

        #region 实物领料单

        /// <summary>
        /// 实物领料单/DM/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditDM(List<Object> lsData)
        {
            return AuditDM(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 实物领料单/DM/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditDM(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                // DM sheets log through insertDtPrepareStatusLog.
                Da.Execute(SqlText.insertDtPrepareStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // DODmAudit runs after the log, before Complete.
                BusiUtils.DODmAudit(dtMaster, Da);
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 实物领料单/DM/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDM(List<Object> lsData)
        {
            return SaveDM(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 实物领料单/DM/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveDM(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            Sequence seq = new Sequence();

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                // The detail table is required here.
                dtDetail = (DataTable)lsData[1];

                DataRow drMaster = dtMaster.Rows[0];

                //临时创建数据库时间
                SysDate sysdate = new SysDate();
                // createDate from SysDate overwrites CREATE_DATE and UPDATE_DATE, as in SaveDC.
                createDate = sysdate.Value;

                userName = drMaster["UPDATE_BY"].ToString();
                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061077";
                drMaster["CREATE_DATE"] = createDate;
                drMaster["UPDATE_DATE"] = createDate;

                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    // DM masters draw from S_DT_PREPARE_MASTER, and their details from
                    // S_DT_PREPARE_DETAIL.
                    drMaster["MASTER_ID"] = seq["S_DT_PREPARE_MASTER"].NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass with prepare-detail FLOW_IDs and ORDER_ID from 1.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        dr["FLOW_ID"] = seq["S_DT_PREPARE_DETAIL"].NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }



                // Save log "0" to "0" through the prepare log statement.
                Da.Execute(SqlText.insertDtPrepareStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            return sheetCode;
        }

        /// <summary>
        /// 实物领料单/DM/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteDM(List<Object> lsData)
        {
            return DeleteDM(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 实物领料单/DM/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteDM(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Status "1", logged through the prepare log statement.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtPrepareStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }
        #endregion

        #region 物资下库单

        /// <summary>
        /// 实物下库单/DM/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string AuditDMNew(List<Object> lsData)
        {
            return AuditDMNew(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 实物下库单/DM/审核
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string AuditDMNew(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Same steps as AuditDM, but no BusiUtils call follows.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtPrepareStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"], "0", "2",
                        drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});
    
                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 实物下库单/DM/保存
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string SaveDMNew(List<Object> lsData)
        {
            return SaveDMNew(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 实物下库单/DM/保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string SaveDMNew(List<Object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userName = string.Empty;
            string createDate = string.Empty;
            string masterId = string.Empty;
            bool isNew = true;
            Sequence seq = new Sequence();

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = new DataTable();
                if (lsData.Count > 1)
                {
                    // Unlike SaveDM, the detail table here is optional.
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow drMaster = dtMaster.Rows[0];

                //临时创建数据库时间
                SysDate sysdate = new SysDate();
                createDate = sysdate.Value;

                userName = drMaster["UPDATE_BY"].ToString();
                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061077"; //类型无区分，复用领料类型
                // IO_TYPE "0" is forced here, which SaveDM does not do; the dates come from
                // SysDate as in SaveDM.
                drMaster["IO_TYPE"] = "0";
                drMaster["CREATE_DATE"] = createDate;
                drMaster["UPDATE_DATE"] = createDate;

                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    drMaster["MASTER_ID"] = seq["S_DT_PREPARE_MASTER"].NextValue;
                }

                if (drMaster["SHEET_CODE"] == null
                    || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    sheetType = drMaster["SHEET_TYPE"].ToString();
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userName);
                    drMaster["SHEET_CODE"] = sheetCode;
                }
                else
                {
                    sheetCode = drMaster["SHEET_CODE"].ToString();
                }
                Da.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(Da);

                masterId = drMaster["MASTER_ID"].ToString();
                int i = 0;
                // Child pass with FLOW_ID from S_DT_PREPARE_DETAIL.
                for (int j = 0; j < dtDetail.Rows.Count; j++)
                {
                    DataRow dr = dtDetail.Rows[j];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["MASTER_ID"] = masterId;
                        dr["CREATE_BY"] = userName;
                        dr["CREATE_DATE"] = createDate;
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_BY"] = userName;
                        dr["UPDATE_DATE"] = createDate;
                    }

                    if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["FLOW_ID"])))
                    {
                        dr["FLOW_ID"] = seq["S_DT_PREPARE_DETAIL"].NextValue;
                    }
                    i++;
                    dr["ORDER_ID"] = i;
                }

                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    enDetail.Save(Da);
                    enDetail = null;
                }

                // Save log through the prepare log statement.
                Da.Execute(SqlText.insertDtPrepareStatusLog.ToUpper(),
                    new Object[]{drMaster["MASTER_ID"].ToString(), "0", "0",
                        userName, userName});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            return sheetCode;
        }


        /// <summary>
        /// 实物下库单/DM/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string DeleteDMNew(List<Object> lsData)
        {
            return DeleteDMNew(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 实物下库单/DM/删除
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string DeleteDMNew(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Status "1" with a "0" to "1" log.
                drMaster["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtPrepareStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "0", "1",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 实物下库单/DM/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string TerminateDMNew(List<Object> lsData)
        {
            return TerminateDMNew(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 实物下库单/DM/终止
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string TerminateDMNew(List<Object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataRow drMaster = dtMaster.Rows[0];
                // Status "4" with a "2" to "4" log and no follow-up call.
                drMaster["OPER_STATUS"] = "4";
                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);
                enMaster.Save(Da);

                Da.Execute(SqlText.insertDtPrepareStatusLog.ToUpper(), new Object[]{drMaster["MASTER_ID"], "2", "4",
                    drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 实物下库单/DM/生成出库统计单
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <returns></returns>
        public static string GenerateDMNew(List<Object> lsData)
        {
            return GenerateDMNew(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 实物下库单/DM/生成出库统计单
        /// </summary>
        /// <param name="lsData">单据数据</param>
        /// <param name="DbType">数据库类型</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string GenerateDMNew(List<Object> lsData, string DbType, string DbConn)
        {
            string sResult = string.Empty;

            using (IDataAccess Da = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = (DataTable)lsData[1];

                Entity enMaster = new Entity(dtMaster);
                Da.Open(true);

                // DODmGenerate receives both tables and this Da; no table is saved by this method
                // itself. A true result becomes "1" and false becomes "9", and Complete runs in
                // both cases.
                bool ret = BusiUtils.DODmGenerate(dtMaster, dtDetail, Da);
                if (ret)
                {
                    sResult = "1";
                }
                else
                {
                    sResult = "9";
                }

                Da.Complete();
                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            // Returns "1" or "9" according to DODmGenerate's result.
            return sResult;
        }
        #endregion
    }
}
