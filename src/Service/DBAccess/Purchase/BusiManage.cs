/*
 * Saves purchase documents from DataTables packed into a List<object>: acceptance sheets, orders,
 * returns, return distribution and return processing. Index 0 of the list is the master table, and
 * any later indexes hold detail or batch tables. Each public operation has a one-argument form
 * that passes the configured default database type and connection string to a three-argument form
 * that does the work. The working form opens one IDataAccess and stamps status, user and time
 * columns on the rows. It then assigns missing IDs and sheet codes, saves the tables through
 * Entity, and in most operations writes a sheet-status log row and calls BusiUtils follow-up steps
 * before calling Complete last. Methods named Save…, GenerateYD and BatchBuildRO return a sheet
 * code; every other method returns "1".
 */
using System;
using System.Collections.Generic;
using System.Data;

using TWays;
using TWays.Core;
using TWays.Data;

namespace Soldafen.Service.DBAccess.Purchase
{
    /// <summary>
    /// 采购管理 业务处理类
    /// </summary>
    public class BusiManage
    {
        #region 验收管理
        /// <summary>
        /// 验收管理 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string AuditYD(List<object> lsData)
        {
            // Passes the database type and connection string from Config to the three-argument
            // overload. Every one-argument method in this class works the same way, so callers
            // without their own connection settings always reach the configured default database.
            return AuditYD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 验收管理 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string AuditYD(List<object> lsData, string DbType, string DbConn)
        {
            // The using block disposes oda whether the method returns normally or throws, so a
            // failure anywhere before Complete leaves the method without reaching the Complete
            // call.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Only the first list item is read, and only its first row is stamped. An empty
                // table makes Rows[0] throw before Open is called.
                DataTable dt = (DataTable)lsData[0];
                DataRow row = dt.Rows[0];

                // The new status is 2, and the auditor and audit time are copied from the UPDATE
                // columns, so the caller must fill UPDATE_BY and UPDATE_DATE before calling.
                row["OPER_STATUS"] = "2";
                row["AUDIT_BY"] = row["UPDATE_BY"];
                row["AUDIT_DATE"] = row["UPDATE_DATE"];

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // The order matters: the stamped table is saved first, then the log row is
                // written, then DOYDAudit receives the same table and oda. All three run between
                // Open and Complete.
                en.Save(oda);
                // The acceptance-sheet log statement takes six values: a leading 0, the master ID,
                // the values 0 and 2 (the second matches the OPER_STATUS just set), and the
                // updating user twice.
                oda.Execute(SqlText.insertYdSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "2", row["UPDATE_BY"], row["UPDATE_BY"] });

                // The follow-up work for an audited acceptance sheet gets the same DataTable and
                // connection. Unlike the PO, PI, RA and RO audits, no Acct step follows it.
                BusiUtils.DOYDAudit(dt, oda);
                // Complete is reached only if Save, Execute and DOYDAudit all returned without
                // throwing.
                oda.Complete();
                // These assignments only drop local references and change nothing that was saved.
                en = null;
                dt = null;
            }
            // lsData is the method's own copy of the caller's reference, so setting it to null
            // does not clear the caller's list.
            lsData = null;
            return "1";
        }
        /// <summary>
        /// 验收管理 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveYD(List<object> lsData)
        {
            // Uses the Config defaults for the database. The result is the sheet code, not "1".
            return SaveYD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 验收管理 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string SaveYD(List<object> lsData, string DbType, string DbConn)
        {
            // shee_code ends up holding the value returned to the caller: either a newly generated
            // code or the code already on the master row.
            string shee_code = string.Empty;
            string sheetTypeId = string.Empty;
            string userId = string.Empty;
            string currDate = string.Empty;
            string masterId = string.Empty;

            // All writes of one save go through this single oda, from Open to Complete.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();
                // The master table at index 0 is required. The detail table at index 1 is
                // optional; without it dtDetail stays an empty table, so the detail loop runs zero
                // times and no detail save happens.
                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                // Only the first master row is stamped and used for the ID, the sheet code and the
                // user and time values.
                DataRow row = dtMaster.Rows[0];

                row["OPER_STATUS"] = "0";           // 操作状态, 保存
                row["SHEET_TYPE"] = "10061049";     // 单据类型
                row["SAVE_BY"] = row["UPDATE_BY"];      // 保存人
                row["SAVE_DATE"] = row["UPDATE_DATE"];  // 保存时间

                // The saving user and time are read once here and copied onto every new or changed
                // detail row below, so all rows of one save share the same stamp.
                userId = row["UPDATE_BY"].ToString();
                currDate = row["UPDATE_DATE"].ToString();

                /* 获取业务ID */
                if (row["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row["MASTER_ID"])))
                {
                    // A new master ID is drawn from S_PT_YD_MASTER only when the row has none. A
                    // row that already has an ID keeps it, so saving an existing sheet again
                    // updates the same identity.
                    Sequence sequence = new Sequence("S_PT_YD_MASTER");
                    row["MASTER_ID"] = sequence.NextValue;
                }

                /* 获取单据编号 */
                if (row["SHEET_CODE"] == null || string.IsNullOrEmpty(row["SHEET_CODE"].ToString()))
                {
                    // A missing code is generated from the sheet type written just above and the
                    // user ID. DBNull.ToString() returns an empty string, so a null code counts as
                    // missing. Both the sequence and the code lookup run before Open and without
                    // being given oda.
                    sheetTypeId = row["SHEET_TYPE"].ToString();
                    shee_code = DBAccess.BusiUtils.GetSheetCode(sheetTypeId, userId);
                    row["SHEET_CODE"] = shee_code;
                }
                else
                {
                    // When the master row already has a code, that code is kept and becomes the
                    // method's return value.
                    shee_code = row["SHEET_CODE"].ToString();
                }

                /* 保存主表 */
                oda.Open(true);
                // The master is saved before the detail loop; the detail rows then take MASTER_ID
                // from this same row.
                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(oda);

                // Read from the master row after its save, so an ID drawn above reaches the new
                // detail rows.
                masterId = row["MASTER_ID"].ToString();

                /* 保存明细表 */
                int orderId = 0;
                // Walks the detail rows in table order and renumbers ORDER_ID from 1 over the rows
                // that are not deleted. For example, rows that are unchanged, deleted and added
                // get ORDER_ID 1, none and 2.
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow row1 = dtDetail.Rows[i];

                    // In ADO.NET, reading a field of a Deleted DataRow throws, so deleted rows are
                    // skipped here and left in the table that is handed to Entity.
                    if (row1.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    // New rows are linked to the master and get both creation and update stamps.
                    // An Added row stays Added after these writes, so the Modified branch below
                    // does not run for it.
                    if (row1.RowState == DataRowState.Added)
                    {
                        row1["MASTER_ID"] = masterId;
                        row1["CREATE_BY"] = userId;
                        row1["CREATE_DATE"] = currDate;
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }
                    // Changed rows get only the update stamp and keep their original creator
                    // fields; Unchanged rows get neither stamp.
                    if (row1.RowState == DataRowState.Modified)
                    {
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }

                    // A row without a FLOW_ID gets one from S_PT_YD_DETAIL; a row that already has
                    // one keeps it.
                    if (row1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row1["FLOW_ID"])))
                    {
                        Sequence sequence = new Sequence("S_PT_YD_DETAIL");
                        row1["FLOW_ID"] = sequence.NextValue;
                    }

                    orderId++;
                    // Every row that is not deleted gets its position number, including Unchanged
                    // rows, so row order in the table decides ORDER_ID.
                    row1["ORDER_ID"] = orderId;
                }
                // An empty detail table, such as the placeholder created when lsData has only one
                // item, is not handed to Entity.
                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    // The details are saved after the master and before the log row, which records
                    // values 0 and 0 with the master ID and user.
                    enDetail.Save(oda);
                }

                /* 当前表单操作状态插入LOG表中 */
                oda.Execute(SqlText.insertYdSheetStatusLog.ToUpper(),
                        new object[] { 0, masterId, "0", "0", userId, userId });

                /* 提交事务 */
                oda.Complete();

                // These nulls only clear locals; the transaction work has already been handed to
                // Complete above.
                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            // Returns the generated or existing sheet code, e.g. a row that arrived without a code
            // returns the value from GetSheetCode.
            return shee_code;
        }
        /// <summary>
        /// 验收管理 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string DeleteYD(List<object> lsData)
        {
            // Sends the delete to the three-argument overload with the Config connection settings.
            return DeleteYD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 验收管理 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string DeleteYD(List<object> lsData, string DbType, string DbConn)
        {
            // Delete, like audit, touches only the master table passed at index 0.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                // Deletion here changes the status of the first master row and does not remove
                // table rows. OPER_STATUS becomes 1, and the deleter fields copy the UPDATE
                // columns.
                DataRow row = dt.Rows[0];

                row["OPER_STATUS"] = "1";                // 操作状态，删除
                row["DELETE_BY"] = row["UPDATE_BY"];     // 删除人
                row["DELETE_DATE"] = row["UPDATE_DATE"]; // 删除时间

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // Saving the stamped row comes before the log insert, and both run inside the same
                // Open and Complete.
                en.Save(oda);
                // Logs the values 0 and 1; the second matches the new OPER_STATUS. No BusiUtils
                // step follows an acceptance-sheet delete.
                oda.Execute(SqlText.insertYdSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "1", row["UPDATE_BY"], row["UPDATE_BY"] });

                // The call to Complete is the last database step and runs only after both writes
                // succeed.
                oda.Complete();
                en = null;
                dt = null;
            }
            // Returns the fixed "1" on success; any failure surfaces as an exception instead.
            lsData = null;
            return "1";
        }

        #endregion

        #region 验收单生成
        /// <summary>
        /// Passes the Config database type and connection to the three-argument GenerateYD.
        /// </summary>
        public static string GenerateYD(List<object> lsData)
        {
            return GenerateYD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Runs the same steps as SaveYD: same sheet type, sequences, stamps, ORDER_ID numbering
        /// and log values. It returns the sheet code the same way, so a change to one usually means
        /// the same change to the other.
        /// </summary>
        public static string GenerateYD(List<object> lsData, string DbType, string DbConn)
        {
            string shee_code = string.Empty;
            string sheetTypeId = string.Empty;
            string userId = string.Empty;
            string currDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();
                // Index 0 must be the master table; index 1, when present, holds the details.
                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                // The first master row provides the ID, the code and the stamp values for the
                // whole call.
                DataRow row = dtMaster.Rows[0];

                row["OPER_STATUS"] = "0";           // 操作状态, 保存
                row["SHEET_TYPE"] = "10061049";     // 单据类型
                row["SAVE_BY"] = row["UPDATE_BY"];      // 保存人
                row["SAVE_DATE"] = row["UPDATE_DATE"];  // 保存时间

                userId = row["UPDATE_BY"].ToString();
                currDate = row["UPDATE_DATE"].ToString();

                /* 获取业务ID */
                if (row["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row["MASTER_ID"])))
                {
                    Sequence sequence = new Sequence("S_PT_YD_MASTER");
                    // A master row that already has an ID keeps it; otherwise one is taken from
                    // S_PT_YD_MASTER.
                    row["MASTER_ID"] = sequence.NextValue;
                }

                /* 获取单据编号 */
                if (row["SHEET_CODE"] == null || string.IsNullOrEmpty(row["SHEET_CODE"].ToString()))
                {
                    sheetTypeId = row["SHEET_TYPE"].ToString();
                    // The code comes from the sheet type written above and the user ID, and is
                    // also returned.
                    shee_code = DBAccess.BusiUtils.GetSheetCode(sheetTypeId, userId);
                    row["SHEET_CODE"] = shee_code;
                }
                else
                {
                    shee_code = row["SHEET_CODE"].ToString();
                }

                /* 保存主表 */
                oda.Open(true);
                Entity enMaster = new Entity(dtMaster);
                // The master row must be saved before the details so their MASTER_ID refers to it.
                enMaster.Save(oda);

                masterId = row["MASTER_ID"].ToString();

                /* 保存明细表 */
                int orderId = 0;
                // Same rule as in SaveYD: deleted rows are skipped, and the remaining rows are
                // numbered 1, 2, 3 in table order.
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow row1 = dtDetail.Rows[i];

                    // Fields of deleted rows cannot be read, so these rows are passed to Entity
                    // untouched.
                    if (row1.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (row1.RowState == DataRowState.Added)
                    {
                        // Only Added rows are linked to the master and get creator fields;
                        // existing detail rows keep their own.
                        row1["MASTER_ID"] = masterId;
                        row1["CREATE_BY"] = userId;
                        row1["CREATE_DATE"] = currDate;
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }
                    if (row1.RowState == DataRowState.Modified)
                    {
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }

                    if (row1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row1["FLOW_ID"])))
                    {
                        Sequence sequence = new Sequence("S_PT_YD_DETAIL");
                        // Missing detail IDs come from S_PT_YD_DETAIL, the same sequence SaveYD
                        // uses.
                        row1["FLOW_ID"] = sequence.NextValue;
                    }

                    orderId++;
                    row1["ORDER_ID"] = orderId;
                }
                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    // Skipped when no detail table was passed, since dtDetail is then empty.
                    enDetail.Save(oda);
                }

                /* 当前表单操作状态插入LOG表中 */
                oda.Execute(SqlText.insertYdSheetStatusLog.ToUpper(),
                        new object[] { 0, masterId, "0", "0", userId, userId });

                /* 提交事务 */
                oda.Complete();

                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            // The caller gets back the sheet code assigned or kept above.
            return shee_code;
        }

        #endregion
        #region 订货管理

        #region 审核
        /// <summary>
        /// 订货管理 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string AuditPO(List<object> lsData)
        {
            // Sends an order audit to the three-argument overload with the Config defaults.
            return AuditPO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 订货管理 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string AuditPO(List<object> lsData, string DbType, string DbConn)
        {
            // The stamps, the master save, the log row and both BusiUtils calls share this one
            // oda.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow row = dt.Rows[0];

                // Status 2 with the auditor and time copied from UPDATE_BY and UPDATE_DATE, as for
                // the other audits.
                row["OPER_STATUS"] = "2";
                row["AUDIT_BY"] = row["UPDATE_BY"];
                row["AUDIT_DATE"] = row["UPDATE_DATE"];

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // The stamped master is saved before the log row and before the follow-up steps
                // that receive the same table.
                en.Save(oda);
                // The order log statement takes a seventh value, a note, left empty here. As in
                // the other audits, the values 0 and 2 follow the master ID.
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "2", row["UPDATE_BY"], row["UPDATE_BY"], "" });

                // DOPOAudit and then DOPOAcct both receive the saved table and the same oda after
                // the log row, in this order and before Complete.
                BusiUtils.DOPOAudit(dt, oda);
                BusiUtils.DOPOAcct(dt, oda);
                // Complete runs only after the save, the log row and both follow-up calls have
                // returned.
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            // Success always returns "1"; the sheet code is not returned by an audit.
            return "1";
        }

        #endregion

        #region 保存
        /// <summary>
        /// 订货管理 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SavePO(List<object> lsData)
        {
            // Sends an order save to the three-argument overload; the result is the order's sheet
            // code.
            return SavePO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 订货管理 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string SavePO(List<object> lsData, string DbType, string DbConn)
        {
            // Holds the code that is returned, whether newly generated or already on the row.
            string shee_code = string.Empty;
            string sheetTypeId = string.Empty;
            string userId = string.Empty;
            string currDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();
                // The master is required at index 0; without index 1, dtDetail stays empty and no
                // detail rows are processed.
                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow row = dtMaster.Rows[0];

                row["OPER_STATUS"] = "0";           // 操作状态, 保存
                // Unlike acceptance sheets, orders also set IO_TYPE to 1. They draw IDs from the
                // S_PT_SHEET sequences, which the PI, RA and RO saves also use.
                row["SHEET_TYPE"] = "10061001";     // 单据类型
                row["IO_TYPE"] = "1";               // 收发类型      0：收 1：发
                row["SAVE_BY"] = row["UPDATE_BY"];      // 保存人
                row["SAVE_DATE"] = row["UPDATE_DATE"];  // 保存时间

                // The user and time read here are copied to new and changed detail rows.
                userId = row["UPDATE_BY"].ToString();
                currDate = row["UPDATE_DATE"].ToString();

                /* 获取业务ID */
                if (row["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row["MASTER_ID"])))
                {
                    Sequence sequence = new Sequence("S_PT_SHEET_MASTER");
                    // A new master ID is drawn only when the row has none, so an existing order
                    // keeps its ID when saved again.
                    row["MASTER_ID"] = sequence.NextValue;
                }

                /* 获取单据编号 */
                if (row["SHEET_CODE"] == null || string.IsNullOrEmpty(row["SHEET_CODE"].ToString()))
                {
                    sheetTypeId = row["SHEET_TYPE"].ToString();
                    // The code is generated from type 10061001 and the user, before Open and
                    // without oda.
                    shee_code = DBAccess.BusiUtils.GetSheetCode(sheetTypeId, userId);
                    row["SHEET_CODE"] = shee_code;
                }
                else
                {
                    // A code already on the row is kept and returned unchanged.
                    shee_code = row["SHEET_CODE"].ToString();
                }

                /* 保存主表 */
                oda.Open(true);
                Entity enMaster = new Entity(dtMaster);
                // The master is saved first so that masterId below can be copied into new detail
                // rows.
                enMaster.Save(oda);

                masterId = row["MASTER_ID"].ToString();

                /* 保存明细表 */
                int orderId = 0;
                // ORDER_ID is renumbered over the rows that are not deleted, e.g. four rows with
                // the second deleted get 1, none, 2 and 3.
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow row1 = dtDetail.Rows[i];

                    // Deleted rows are skipped because their field values can no longer be read.
                    if (row1.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (row1.RowState == DataRowState.Added)
                    {
                        // Only rows added in this edit are tied to the order and get creation
                        // stamps.
                        row1["MASTER_ID"] = masterId;
                        row1["CREATE_BY"] = userId;
                        row1["CREATE_DATE"] = currDate;
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }
                    if (row1.RowState == DataRowState.Modified)
                    {
                        // Modified rows keep their creator fields and get only the new update
                        // stamp.
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }

                    if (row1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row1["FLOW_ID"])))
                    {
                        Sequence sequence = new Sequence("S_PT_SHEET_DETAIL");
                        // A detail row missing FLOW_ID gets one from S_PT_SHEET_DETAIL.
                        row1["FLOW_ID"] = sequence.NextValue;
                    }

                    orderId++;
                    row1["ORDER_ID"] = orderId;
                }
                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    // Details are saved after the master, and only when the table has rows. The
                    // log row that follows records values 0 and 0 with an empty note.
                    enDetail.Save(oda);
                }

                /* 当前表单操作状态插入LOG表中 */
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                        new object[] { 0, masterId, "0", "0", userId, userId, "" });

                /* 提交事务 */
                oda.Complete();

                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            // Returns the sheet code so the caller can show the number assigned to a new order.
            return shee_code;
        }

        #endregion

        #region 删除
        /// <summary>
        /// 订货管理 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string DeletePO(List<object> lsData)
        {
            // Sends an order delete to the three-argument overload with the Config connection.
            return DeletePO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 订货管理 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string DeletePO(List<object> lsData, string DbType, string DbConn)
        {
            // The whole delete is one status save plus one log row on this oda.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                // Only the first row of the table is stamped as deleted and logged.
                DataRow row = dt.Rows[0];

                row["OPER_STATUS"] = "1";           // 操作状态，删除
                row["DELETE_BY"] = row["UPDATE_BY"];     // 删除人
                row["DELETE_DATE"] = row["UPDATE_DATE"]; // 删除时间

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // The status row is saved first, then the log row with values 0 and 1 and an empty
                // note is written.
                en.Save(oda);
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "1", row["UPDATE_BY"], row["UPDATE_BY"], "" });

                // The order delete has no BusiUtils step; Complete follows the log insert
                // directly.
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #region 订单列表

        /// <summary>
        /// 订单列表 - 终止
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string TerminatePO(List<object> lsData)
        {
            // Sends an order termination to the three-argument overload with the default database
            // settings.
            return TerminatePO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 订单列表 - 终止
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string TerminatePO(List<object> lsData, string DbType, string DbConn)
        {
            // Unlike the single-sheet operations, termination works on every row of the passed
            // table.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Each row is one order, and IS_CHECK selects which of them are terminated.
                DataTable dt = (DataTable)lsData[0];

                Entity en = new Entity(dt);

                // Open is called before the loop because each checked row writes its log row at
                // once.
                oda.Open(true);

                foreach (DataRow row in dt.Rows)
                {
                    // Only rows whose IS_CHECK reads as 1 are terminated. With three rows checked
                    // 1, 0 and 1, the first and third get DELETE stamps and a log row each, and
                    // the second gets neither.
                    if (Utils.ToString(row["IS_CHECK"]) == "1")
                    {
                        // The DELETE columns take the values from the UPDATE columns, and the log
                        // row records the values 2 and 4 with the master ID and an empty note.
                        row["DELETE_BY"] = row["UPDATE_BY"];      // 作废人
                        row["DELETE_DATE"] = row["UPDATE_DATE"];  // 作废时间
                        /* 当前表单操作状态插入LOG表中 */
                        oda.Execute(SqlText.insertPtSheetStatusLog,
                            new object[] { 0, row["MASTER_ID"], "2", "4", row["UPDATE_BY"], row["UPDATE_BY"], "" });
                    }
                }

                // The whole table is saved once after the loop, including rows that were not
                // checked, so every log insert comes before this save.
                en.Save(oda);

                // Complete runs after all log rows and the table save.
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 订单列表 - 终止回退
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string ReturnPO(List<object> lsData)
        {
            // Sends the undo of a termination to the three-argument overload with the Config
            // defaults.
            return ReturnPO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 订单列表 - 终止回退
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string ReturnPO(List<object> lsData, string DbType, string DbConn)
        {
            // Works row by row like TerminatePO, on the same kind of table.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Each row is one order, and IS_CHECK selects the rows to restore.
                DataTable dt = (DataTable)lsData[0];

                Entity en = new Entity(dt);

                oda.Open(true);

                foreach (DataRow row in dt.Rows)
                {
                    // Only rows with IS_CHECK equal to 1 are restored; the other rows are saved as
                    // they arrived.
                    if (Utils.ToString(row["IS_CHECK"]) == "1")
                    {
                        // Reverses TerminatePO for checked rows. The DELETE fields are set to
                        // DBNull, and the log row uses 4 then 2, the reverse of the termination
                        // pair, with a fixed note text.
                        row["DELETE_BY"] = DBNull.Value;      // 作废人
                        row["DELETE_DATE"] = DBNull.Value;  // 作废时间
                        /* 当前表单操作状态插入LOG表中 */
                        oda.Execute(SqlText.insertPtSheetStatusLog,
                            new object[] { 0, row["MASTER_ID"], "4", "2", row["UPDATE_BY"], row["UPDATE_BY"], "终止订单回退" });
                    }
                }

                // A single save after the loop writes all cleared DELETE fields together.
                en.Save(oda);

                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            // Returns "1" whether or not any row was checked; a table with no checked rows still
            // goes through the save.
            return "1";
        }

        #endregion

        #region 订单初审

        /// <summary>
        /// 订单初审 - 初审
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string InitAuditPO(List<object> lsData)
        {
            // Sends an initial review to the three-argument overload with the Config defaults.
            return InitAuditPO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 订单初审 - 初审
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string InitAuditPO(List<object> lsData, string DbType, string DbConn)
        {
            // Opens its own connection, even though the only database step is one save.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // The table is saved exactly as the caller edited it; this method changes no
                // column.
                DataTable dt = (DataTable)lsData[0];

                Entity en = new Entity(dt);

                oda.Open(true);

                // No status stamp, no log row and no BusiUtils step: whatever the caller set on
                // the rows is all that is written.
                en.Save(oda);
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 订单初审 - 初审确认
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string ConfirmPO(List<object> lsData)
        {
            // Sends a review confirmation to the three-argument overload with the Config defaults.
            return ConfirmPO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 订单初审 - 初审确认
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string ConfirmPO(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Like InitAuditPO, the caller is expected to have set every changed column
                // already.
                DataTable dt = (DataTable)lsData[0];

                Entity en = new Entity(dt);

                oda.Open(true);

                // Same steps as InitAuditPO: the caller's edits are saved unchanged and nothing is
                // logged.
                en.Save(oda);
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 订单初审 - 初审回退
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string RecoverPO(List<object> lsData)
        {
            // Sends a rollback of the initial review to the three-argument overload with the
            // Config defaults.
            return RecoverPO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 订单初审 - 初审回退
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string RecoverPO(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                // Only the first row supplies the master ID and user for the log entry, though the
                // whole table is saved.
                DataRow row = dt.Rows[0];

                Entity en = new Entity(dt);

                oda.Open(true);

                // Unlike InitAuditPO and ConfirmPO, the rollback writes a log row after the save,
                // using values 1 and 0 and a fixed note.
                en.Save(oda);

                /* 当前表单操作状态插入LOG表中 */
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "1", "0", row["UPDATE_BY"], row["UPDATE_BY"], "初审回退，记初审回退状态" });

                // Complete comes after both the save and the log insert.
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        #endregion
        #region 预付款
        /// <summary>
        /// 订货管理 - 订单预付款
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string AdvancePayPO(List<object> lsData)
        {
            // Sends an advance payment to the three-argument overload with the default database
            // settings.
            return AdvancePayPO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 订货管理 - 订单预付款
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string AdvancePayPO(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // The caller's rows are saved as passed; no status or stamp columns are set here.
                DataTable dt = (DataTable)lsData[0];
                Entity en = new Entity(dt);

                oda.Open(true);

                // The table is saved first, and DOPOAdvancePay then receives the same table and
                // oda.
                en.Save(oda);

                // No log row is written for an advance payment; the follow-up step is the only
                // work after the save.
                BusiUtils.DOPOAdvancePay(dt, oda);

                // Complete runs after the save and the advance-payment step, so both sit in the
                // same Open and Complete span.
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }
        #endregion 
        #region 订单生成验收单
        /// <summary>
        /// 订货管理 - 订单生成验收单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string GeneratePO(List<object> lsData)
        {
            // Sends the creation of receiving records from orders to the three-argument overload
            // with the Config defaults.
            return GeneratePO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 订货管理 - 订单生成验收单
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string GeneratePO(List<object> lsData, string DbType, string DbConn)
        {
            // There is no sheet code here, so the method returns "1" instead of a code.
            string userId = string.Empty;
            string currDate = string.Empty;
            string masterId = string.Empty;

            // All new rows and the follow-up step share this oda.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = new DataTable();
                // The single table at index 0 holds all the records; there is no separate master
                // table.
                dt = (DataTable)lsData[0];

                // The user and time come from the first row, which must exist, and are then
                // stamped on the other rows.
                DataRow row = dt.Rows[0];

                userId = row["UPDATE_BY"].ToString();
                currDate = row["UPDATE_DATE"].ToString();

                /* 获取业务ID */
                Sequence sequence = new Sequence("S_PT_SHEET_BATCH_RECMST_ID");
                // One new master ID is drawn on each call and shared by every added row of the
                // batch, e.g. three added rows all get the same MASTER_ID. Rows that are only
                // modified keep their own.
                masterId = sequence.NextValue;

                /* 保存验收单数据 */
                oda.Open(true);

                // Unlike the sheet saves, these rows get no ORDER_ID. Deleted rows are skipped
                // because their fields cannot be read.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row1 = dt.Rows[i];

                    if (row1.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    // Added rows are tied to this call's batch ID and get creation and update
                    // stamps.
                    if (row1.RowState == DataRowState.Added)
                    {
                        row1["MASTER_ID"] = masterId;
                        row1["CREATE_BY"] = userId;
                        row1["CREATE_DATE"] = currDate;
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }
                    // Modified rows keep their creator fields and get only the update stamp.
                    if (row1.RowState == DataRowState.Modified)
                    {
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }

                    // Each row without a FLOW_ID takes one from S_PT_SHEET_BATCH_RECORD.
                    if (row1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row1["FLOW_ID"])))
                    {
                        Sequence sequence1 = new Sequence("S_PT_SHEET_BATCH_RECORD");
                        row1["FLOW_ID"] = sequence1.NextValue;
                    }
                }

                // Saved without a Count check; an empty table has already thrown at Rows[0] above.
                Entity enDetail = new Entity(dt);
                enDetail.Save(oda);

                // DOGeneratePO runs after the save, with the same table and oda, and no log row is
                // written.
                BusiUtils.DOGeneratePO(dt, oda);

                /* 提交事务 */
                oda.Complete();

                enDetail = null;
                dt = null;
            }
            lsData = null;
            // Success returns "1"; the generated batch ID is not returned to the caller.
            return "1";
        }
        #endregion

        #endregion

        #region 退货管理

        #region 审核
        /// <summary>
        /// 退货管理 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string AuditPI(List<object> lsData)
        {
            // Sends a purchase-return audit to the three-argument overload with the Config
            // defaults.
            return AuditPI(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 退货管理 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string AuditPI(List<object> lsData, string DbType, string DbConn)
        {
            // All the audit writes for the return share this oda.
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow row = dt.Rows[0];

                // Same status 2 and audit stamps as the order audit, taken from the UPDATE
                // columns.
                row["OPER_STATUS"] = "2";
                row["AUDIT_BY"] = row["UPDATE_BY"];
                row["AUDIT_DATE"] = row["UPDATE_DATE"];

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // The status row is saved first, then the log row with values 0 and 2 and an empty
                // note.
                en.Save(oda);
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "2", row["UPDATE_BY"], row["UPDATE_BY"], "" });

                // DOPIAudit then DOPIAcct get the same table and oda, in that order, before
                // Complete.
                BusiUtils.DOPIAudit(dt, oda);
                BusiUtils.DOPIAcct(dt, oda);
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #region 保存
        /// <summary>
        /// 退货管理 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SavePI(List<object> lsData)
        {
            // Sends a purchase-return save to the three-argument overload; the return value is the
            // sheet code.
            return SavePI(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 退货管理 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string SavePI(List<object> lsData, string DbType, string DbConn)
        {
            // Holds the generated or existing code returned at the end.
            string shee_code = string.Empty;
            string sheetTypeId = string.Empty;
            string userId = string.Empty;
            string currDate = string.Empty;
            string masterId = string.Empty;

            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();
                // Index 0 is the master; index 1, if present, holds the detail rows.
                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow row = dtMaster.Rows[0];

                row["OPER_STATUS"] = "0";           // 操作状态, 保存
                // Returns use type 10061002 and the same IO_TYPE 1 as orders, and share the
                // S_PT_SHEET sequences with them.
                row["SHEET_TYPE"] = "10061002";     // 单据类型
                row["IO_TYPE"] = "1";               // 收发类型      0：收 1：发
                row["SAVE_BY"] = row["UPDATE_BY"];      // 保存人
                row["SAVE_DATE"] = row["UPDATE_DATE"];  // 保存时间

                // These stamps are reused for every new or changed detail row.
                userId = row["UPDATE_BY"].ToString();
                currDate = row["UPDATE_DATE"].ToString();

                /* 获取业务ID */
                if (row["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row["MASTER_ID"])))
                {
                    Sequence sequence = new Sequence("S_PT_SHEET_MASTER");
                    // An ID is drawn only for a master row that has none.
                    row["MASTER_ID"] = sequence.NextValue;
                }

                /* 获取单据编号 */
                if (row["SHEET_CODE"] == null || string.IsNullOrEmpty(row["SHEET_CODE"].ToString()))
                {
                    sheetTypeId = row["SHEET_TYPE"].ToString();
                    // The code comes from type 10061002 and the user and is returned to the
                    // caller.
                    shee_code = DBAccess.BusiUtils.GetSheetCode(sheetTypeId, userId);
                    row["SHEET_CODE"] = shee_code;
                }
                else
                {
                    shee_code = row["SHEET_CODE"].ToString();
                }

                /* 保存主表 */
                oda.Open(true);
                Entity enMaster = new Entity(dtMaster);
                // The master is saved before the details so masterId below can be copied onto new
                // detail rows.
                enMaster.Save(oda);

                masterId = row["MASTER_ID"].ToString();

                /* 保存明细表 */
                int orderId = 0;
                // Rows that are not deleted are renumbered from 1 in table order.
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow row1 = dtDetail.Rows[i];

                    // Deleted rows stay in the table for Entity, but their fields are not read.
                    if (row1.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (row1.RowState == DataRowState.Added)
                    {
                        // Added rows are linked to this return's master ID.
                        row1["MASTER_ID"] = masterId;
                        row1["CREATE_BY"] = userId;
                        row1["CREATE_DATE"] = currDate;
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }
                    if (row1.RowState == DataRowState.Modified)
                    {
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }

                    if (row1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row1["FLOW_ID"])))
                    {
                        Sequence sequence = new Sequence("S_PT_SHEET_DETAIL");
                        // Missing detail IDs come from S_PT_SHEET_DETAIL.
                        row1["FLOW_ID"] = sequence.NextValue;
                    }

                    orderId++;
                    row1["ORDER_ID"] = orderId;
                }
                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    // Details are saved only when the table has rows. The log row that follows
                    // records values 0 and 0.
                    enDetail.Save(oda);
                }

                /* 当前表单操作状态插入LOG表中 */
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                        new object[] { 0, masterId, "0", "0", userId, userId, "" });

                /* 提交事务 */
                oda.Complete();

                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            // Returns the sheet code of the return that was saved.
            return shee_code;
        }

        #endregion

        #region 删除
        /// <summary>
        /// 退货管理 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string DeletePI(List<object> lsData)
        {
            // Sends a purchase-return delete to the three-argument overload with the Config
            // defaults.
            return DeletePI(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 退货管理 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string DeletePI(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                // Only the first row is stamped and logged.
                DataRow row = dt.Rows[0];

                // Status 1, with the deleter fields copied from the UPDATE columns.
                row["OPER_STATUS"] = "1";                // 操作状态，删除
                row["DELETE_BY"] = row["UPDATE_BY"];     // 删除人
                row["DELETE_DATE"] = row["UPDATE_DATE"]; // 删除时间

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // Saved before the log row with values 0 and 1.
                en.Save(oda);
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "1", row["UPDATE_BY"], row["UPDATE_BY"], "" });

                // There is no BusiUtils step for this delete, so Complete follows the log insert.
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #endregion

        #region 退货分发

        /// <summary>
        /// 退货分发 - 终止
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string TerminateRA(List<object> lsData)
        {
            // Sends a return-distribution termination to the three-argument overload with the
            // Config defaults.
            return TerminateRA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 退货分发 - 终止
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string TerminateRA(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Each row of this table is terminated; no column selects a subset.
                DataTable dt = (DataTable)lsData[0];

                Entity en = new Entity(dt);

                // Open comes before the loop because each row writes its log row inside it.
                oda.Open(true);

                // Unlike TerminatePO, there is no IS_CHECK filter: every row in the table gets
                // DELETE stamps and a log row with values 2 and 4.
                foreach (DataRow row in dt.Rows)
                {
                    row["DELETE_BY"] = row["UPDATE_BY"];      // 作废人
                    row["DELETE_DATE"] = row["UPDATE_DATE"];  // 作废时间
                    /* 当前表单操作状态插入LOG表中 */
                    oda.Execute(SqlText.insertPtSheetStatusLog,
                        new object[] { 0, row["MASTER_ID"], "2", "4", row["UPDATE_BY"], row["UPDATE_BY"], "" });
                }

                // The table is saved once after all the log rows.
                en.Save(oda);

                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #region 退货分发

        #region 审核
        /// <summary>
        /// 退货分发 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string AuditRA(List<object> lsData)
        {
            // Sends a return-distribution audit to the three-argument overload with the Config
            // defaults.
            return AuditRA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 退货分发 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string AuditRA(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                // Only the first row is stamped, logged and passed on through the table.
                DataRow row = dt.Rows[0];

                // Status 2 and audit stamps copied from the UPDATE columns, the same stamps
                // BatchBuildRO sets on its first sheet.
                row["OPER_STATUS"] = "2";
                row["AUDIT_BY"] = row["UPDATE_BY"];
                row["AUDIT_DATE"] = row["UPDATE_DATE"];

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // Saved before the log row, which records values 0 and 2 and an empty note.
                en.Save(oda);
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "2", row["UPDATE_BY"], row["UPDATE_BY"], "" });

                // DORAAudit then DORAAcct run with the same table and oda. BatchBuildRO makes
                // these same two calls, in this order, for the return distribution it creates.
                BusiUtils.DORAAudit(dt, oda);
                BusiUtils.DORAAcct(dt, oda);
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #region 保存
        /// <summary>
        /// 退货分发 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveRA(List<object> lsData)
        {
            // Sends a return-distribution save to the three-argument overload; the result is the
            // sheet code.
            return SaveRA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 退货分发 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string SaveRA(List<object> lsData, string DbType, string DbConn)
        {
            string shee_code = string.Empty;
            string sheetTypeId = string.Empty;
            string userId = string.Empty;
            string currDate = string.Empty;
            string masterId = string.Empty;
            bool flag = true;

            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();
                // Index 0 is the master; the detail table at index 1 is optional.
                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }

                DataRow row = dtMaster.Rows[0];

                row["OPER_STATUS"] = "0";           // 操作状态, 保存
                // Return distribution sheets use type 10061042 with IO_TYPE 0, the same two values
                // BatchBuildRO writes on its first sheet.
                row["SHEET_TYPE"] = "10061042";     // 单据类型
                row["IO_TYPE"] = "0";               // 收发类型      0：收 1：发
                row["SAVE_BY"] = row["UPDATE_BY"];      // 保存人
                row["SAVE_DATE"] = row["UPDATE_DATE"];  // 保存时间

                // These stamps are copied onto the new and changed detail rows below.
                userId = row["UPDATE_BY"].ToString();
                currDate = row["UPDATE_DATE"].ToString();

                /* 获取业务ID */
                if (row["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row["MASTER_ID"])))
                {
                    Sequence sequence = new Sequence("S_PT_SHEET_MASTER");
                    // An ID is drawn from S_PT_SHEET_MASTER only when the master row has none.
                    row["MASTER_ID"] = sequence.NextValue;
                }

                /* 获取单据编号 */
                if (row["SHEET_CODE"] == null || string.IsNullOrEmpty(row["SHEET_CODE"].ToString()))
                {
                    sheetTypeId = row["SHEET_TYPE"].ToString();
                    // The code is generated from type 10061042 and the user when the row has none.
                    shee_code = DBAccess.BusiUtils.GetSheetCode(sheetTypeId, userId);
                    row["SHEET_CODE"] = shee_code;
                }
                else
                {
                    shee_code = row["SHEET_CODE"].ToString();
                    flag = false;
                }

                /* 保存主表 */
                oda.Open(true);
                Entity enMaster = new Entity(dtMaster);
                // The master must be saved first so that its ID can be copied into the detail
                // rows.
                enMaster.Save(oda);

                masterId = row["MASTER_ID"].ToString();

                /* 保存明细表 */
                int orderId = 0;
                // Same detail rules as the other saves: deleted rows are skipped, Added rows are
                // linked and stamped, and ORDER_ID runs 1, 2, 3 over the rows that are not
                // deleted.
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow row1 = dtDetail.Rows[i];

                    if (row1.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (row1.RowState == DataRowState.Added)
                    {
                        row1["MASTER_ID"] = masterId;
                        row1["CREATE_BY"] = userId;
                        row1["CREATE_DATE"] = currDate;
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }
                    if (row1.RowState == DataRowState.Modified)
                    {
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }

                    if (row1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row1["FLOW_ID"])))
                    {
                        Sequence sequence = new Sequence("S_PT_SHEET_DETAIL");
                        // Missing detail IDs come from S_PT_SHEET_DETAIL.
                        row1["FLOW_ID"] = sequence.NextValue;
                    }

                    orderId++;
                    row1["ORDER_ID"] = orderId;
                }
                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    // Details are saved only when rows exist. The log row that follows records
                    // values 0 and 0.
                    enDetail.Save(oda);
                }

                /* 当前表单操作状态插入LOG表中 */
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                        new object[] { 0, masterId, "0", "0", userId, userId, "" });

                /* 提交事务 */
                oda.Complete();

                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            // Returns the generated or existing sheet code.
            return shee_code;
        }

        #endregion

        #region 删除
        /// <summary>
        /// 退货分发 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string DeleteRA(List<object> lsData)
        {
            // Sends a return-distribution delete to the three-argument overload with the Config
            // defaults.
            return DeleteRA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 退货分发 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string DeleteRA(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                // The first row carries the status change and supplies the values for the log row.
                DataRow row = dt.Rows[0];

                // Status 1 with deleter fields copied from the UPDATE columns; the row itself is
                // not removed.
                row["OPER_STATUS"] = "1";           // 操作状态，删除
                row["DELETE_BY"] = row["UPDATE_BY"];     // 删除人
                row["DELETE_DATE"] = row["UPDATE_DATE"]; // 删除时间

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // Saved before the log row with values 0 and 1; no BusiUtils step follows.
                en.Save(oda);
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "1", row["UPDATE_BY"], row["UPDATE_BY"], "" });

                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #endregion

        #region 退货处理

        #region 审核
        /// <summary>
        /// 退货处理 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string AuditRO(List<object> lsData)
        {
            // Sends a return-processing audit to the three-argument overload with the Config
            // defaults.
            return AuditRO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 退货处理 - 审核
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string AuditRO(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                // Only the first row is stamped and logged.
                DataRow row = dt.Rows[0];

                // Status 2 and audit stamps from the UPDATE columns.
                row["OPER_STATUS"] = "2";
                row["AUDIT_BY"] = row["UPDATE_BY"];
                row["AUDIT_DATE"] = row["UPDATE_DATE"];

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // Saved first, then logged with values 0 and 2.
                en.Save(oda);
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "2", row["UPDATE_BY"], row["UPDATE_BY"], "" });

                // DOROAudit then DOROAcct receive the same table and oda before Complete.
                BusiUtils.DOROAudit(dt, oda);
                BusiUtils.DOROAcct(dt, oda);
                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #region 保存
        /// <summary>
        /// 退货处理 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveRO(List<object> lsData)
        {
            // Sends a return-processing save to the three-argument overload; the result is the
            // sheet code.
            return SaveRO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 退货处理 - 保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string SaveRO(List<object> lsData, string DbType, string DbConn)
        {
            // Holds the code that is returned, either generated below or read from the master row.
            string shee_code = string.Empty;
            string sheetTypeId = string.Empty;
            string userId = string.Empty;
            string currDate = string.Empty;
            string masterId = string.Empty;
            // Starts as true and becomes false only when the master row already has a sheet code.
            // DOROSave receives it at the end.
            bool flag = true;

            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDetail = new DataTable();
                // A third table of batch rows may follow the detail table; without it this stays
                // empty and no batch rows are processed or saved.
                DataTable dtDetail1 = new DataTable();
                dtMaster = (DataTable)lsData[0];

                if (lsData.Count > 1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                if (lsData.Count > 2)
                {
                    dtDetail1 = (DataTable)lsData[2];
                }

                // The first master row supplies the ID, the code and the stamps for all three
                // tables.
                DataRow row = dtMaster.Rows[0];

                row["OPER_STATUS"] = "0";           // 操作状态, 保存
                // Return processing uses type 10061004 with IO_TYPE 0, the same values
                // BatchBuildRO writes on its second sheet.
                row["SHEET_TYPE"] = "10061004";     // 单据类型
                row["IO_TYPE"] = "0";               // 收发类型      0：收 1：发
                row["SAVE_BY"] = row["UPDATE_BY"];      // 保存人
                row["SAVE_DATE"] = row["UPDATE_DATE"];  // 保存时间

                userId = row["UPDATE_BY"].ToString();
                currDate = row["UPDATE_DATE"].ToString();

                /* 获取业务ID */
                if (row["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row["MASTER_ID"])))
                {
                    Sequence sequence = new Sequence("S_PT_SHEET_MASTER");
                    // An ID is drawn only when the master row has none.
                    row["MASTER_ID"] = sequence.NextValue;
                }

                /* 获取单据编号 */
                if (row["SHEET_CODE"] == null || string.IsNullOrEmpty(row["SHEET_CODE"].ToString()))
                {
                    sheetTypeId = row["SHEET_TYPE"].ToString();
                    // A newly generated code leaves flag true, which DOROSave receives at the end.
                    shee_code = DBAccess.BusiUtils.GetSheetCode(sheetTypeId, userId);
                    row["SHEET_CODE"] = shee_code;
                }
                else
                {
                    shee_code = row["SHEET_CODE"].ToString();
                    // An existing code sets flag to false, so DOROSave can tell this call from one
                    // that created the code.
                    flag = false;
                }

                /* 保存主表 */
                oda.Open(true);
                Entity enMaster = new Entity(dtMaster);
                // The master is saved before the details and the batch rows, which both take
                // masterId from it.
                enMaster.Save(oda);

                masterId = row["MASTER_ID"].ToString();

                /* 保存明细表 */
                int orderId = 0;
                // The detail loop must run before the batch loop, because new batch rows copy the
                // FLOW_ID that this loop assigns.
                for (int i = 0; i < dtDetail.Rows.Count; i++)
                {
                    DataRow row1 = dtDetail.Rows[i];

                    if (row1.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (row1.RowState == DataRowState.Added)
                    {
                        row1["MASTER_ID"] = masterId;
                        row1["CREATE_BY"] = userId;
                        row1["CREATE_DATE"] = currDate;
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }
                    if (row1.RowState == DataRowState.Modified)
                    {
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }

                    if (row1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row1["FLOW_ID"])))
                    {
                        Sequence sequence = new Sequence("S_PT_SHEET_DETAIL");
                        // A detail row without an ID gets one here, before any batch row looks it
                        // up by ITEM_ID.
                        row1["FLOW_ID"] = sequence.NextValue;
                    }

                    orderId++;
                    row1["ORDER_ID"] = orderId;
                }
                if (dtDetail.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetail);
                    // Detail rows are saved only when the detail table has rows.
                    enDetail.Save(oda);
                }

                /* 保存批次表 */
                DataTable dt = dtDetail1.Columns.Contains("ITEM_ID") ? dtDetail1.DefaultView.ToTable(true, new string[] { "ITEM_ID" }) : new DataTable();
                // dt holds each ITEM_ID once, because ToTable(true, …) keeps only distinct values
                // of that column. A batch table without an ITEM_ID column gives an empty table, so
                // the grouping is skipped.
                DataRow[] dr = dt.Select();

                // With no items, no batch row is stamped, but any rows in the batch table are
                // still saved below.
                if (dr.Length > 0)
                {
                    for (int i = 0; i < dr.Length; i++)
                    {
                        // Batch rows are handled one item at a time so that each item's rows can
                        // find their parent detail row.
                        string itemId = dr[i]["ITEM_ID"].ToString();

                        // The item ID is put unquoted into the filter text, e.g. 1005 becomes
                        // ITEM_ID=1005, so it must be a literal that the DataTable filter syntax
                        // accepts for that column.
                        DataRow[] dr1 = dtDetail.Select("ITEM_ID=" + itemId);
                        // A detail row with the same ITEM_ID must exist, or dr1[0] throws. The
                        // FLOW_ID of the first match becomes the parent link for new batch rows.
                        string detailFlowId = dr1[0]["FLOW_ID"].ToString();

                        // Selects every batch row for this item from the batch table.
                        DataRow[] drBatch = dtDetail1.Select("ITEM_ID=" + itemId);
                        // ORDER_ID restarts for each item: two batch rows of item A get 1 and 2,
                        // and the one row of item B gets 1.
                        orderId = 0;
                        for (int j = 0; j < drBatch.Length; j++)
                        {
                            DataRow row2 = drBatch[j];

                            // Deleted batch rows are skipped because their fields cannot be read.
                            if (row2.RowState == DataRowState.Deleted)
                            {
                                continue;
                            }
                            if (row2.RowState == DataRowState.Added)
                            {
                                // New batch rows are tied to both the master and their item's
                                // detail row, and get creation stamps.
                                row2["MASTER_ID"] = masterId;
                                row2["DETAIL_FLOW_ID"] = detailFlowId;
                                row2["CREATE_BY"] = userId;
                                row2["CREATE_DATE"] = currDate;
                                row2["UPDATE_BY"] = userId;
                                row2["UPDATE_DATE"] = currDate;
                            }
                            if (row2.RowState == DataRowState.Modified)
                            {
                                // Changed batch rows get only the update stamp.
                                row2["UPDATE_BY"] = userId;
                                row2["UPDATE_DATE"] = currDate;
                            }

                            if (row2["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row2["FLOW_ID"])))
                            {
                                Sequence sequence = new Sequence("S_PT_SHEET_BAT_DETAIL");
                                // Missing batch IDs come from S_PT_SHEET_BAT_DETAIL.
                                row2["FLOW_ID"] = sequence.NextValue;
                            }

                            orderId++;
                            row2["ORDER_ID"] = orderId;
                        }
                    }

                }

                // The batch table is saved only when it has rows, after the master and the
                // details.
                if (dtDetail1.Rows.Count > 0)
                {
                    Entity enDetail1 = new Entity(dtDetail1);
                    enDetail1.Save(oda);
                }

                /* 当前表单操作状态插入LOG表中 */
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                        new object[] { 0, masterId, "0", "0", userId, userId, "" });

                // After the log row with values 0 and 0, DOROSave receives flag with the master
                // table and oda, all before Complete.
                BusiUtils.DOROSave(flag, dtMaster, oda);

                /* 提交事务 */
                oda.Complete();

                enMaster = null;
                dtMaster = null;
                dtDetail = null;
            }
            lsData = null;
            // Returns the code of the return-processing sheet.
            return shee_code;
        }

        #endregion

        #region 删除
        /// <summary>
        /// 退货处理 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string DeleteRO(List<object> lsData)
        {
            // Sends a return-processing delete to the three-argument overload with the Config
            // defaults.
            return DeleteRO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 退货处理 - 删除
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string DeleteRO(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                // Only the first row is stamped and logged.
                DataRow row = dt.Rows[0];

                // Status 1 with deleter fields copied from the UPDATE columns.
                row["OPER_STATUS"] = "1";           // 操作状态，删除
                row["DELETE_BY"] = row["UPDATE_BY"];     // 删除人
                row["DELETE_DATE"] = row["UPDATE_DATE"]; // 删除时间

                /* 保存主表 */
                Entity en = new Entity(dt);

                /* 当前表单操作状态插入LOG表中 */
                oda.Open(true);

                // The status row is saved first, then a log row with values 0 and 1 is written.
                en.Save(oda);
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                    new object[] { 0, row["MASTER_ID"], "0", "1", row["UPDATE_BY"], row["UPDATE_BY"], "" });

                // DORODelete receives the table and oda after the status save and the log row. It
                // is the only delete in this class with a BusiUtils step.
                BusiUtils.DORODelete(dt, oda);

                oda.Complete();
                en = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        #endregion

        #region 批量生成处理
        /// <summary>
        /// 退货处理 - 批量生成处理
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string BatchBuildRO(List<object> lsData)
        {
            // Sends the batch build to the three-argument overload with the Config defaults; the
            // result is the code of the second sheet created.
            return BatchBuildRO(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 退货处理 - 批量生成处理
        /// </summary>
        /// <param name="lsData"></param>
        /// <param name="DbType"></param>
        /// <param name="DbConn"></param>
        /// <returns></returns>
        public static string BatchBuildRO(List<object> lsData, string DbType, string DbConn)
        {
            // shee_code first holds the return-distribution code and is later replaced by the
            // return-processing code.
            string shee_code = string.Empty;
            string sheetTypeId = string.Empty;
            string userId = string.Empty;
            string currDate = string.Empty;
            string masterId = string.Empty;
            // flag starts as true and nothing in this method changes it.
            bool flag = true;

            using (IDataAccess oda = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMasterA = new DataTable();
                DataTable dtDetailA = new DataTable();
                DataTable dtMasterB = new DataTable();
                DataTable dtDetailB = new DataTable();
                // All four tables are required and there are no Count checks. Indexes 0 and 1 are
                // the return-distribution master and details, and 2 and 3 the return-processing
                // master and details; fewer than four items makes the indexer throw.
                dtMasterA = (DataTable)lsData[0];
                dtDetailA = (DataTable)lsData[1];
                dtMasterB = (DataTable)lsData[2];
                dtDetailB = (DataTable)lsData[3];

                // var is DataRow here, and the same variable is later reused for the second master
                // row.
                var row = dtMasterA.Rows[0];

                /* 处理退货分发 */

                row["OPER_STATUS"] = "2";           // 操作状态, 审核
                // The first sheet gets the RA type and IO_TYPE 0 but is written straight in status
                // 2 with audit stamps, so it is created already audited without a separate save
                // and audit.
                row["SHEET_TYPE"] = "10061042";     // 单据类型
                row["IO_TYPE"] = "0";               // 收发类型      0：收 1：发
                row["SAVE_BY"] = row["UPDATE_BY"];      // 保存人
                row["SAVE_DATE"] = row["UPDATE_DATE"];  // 保存时间

                // The stamps from the first master row are applied to the first sheet's details.
                userId = row["UPDATE_BY"].ToString();
                currDate = row["UPDATE_DATE"].ToString();

                // The audit fields copy the same UPDATE values as the save fields, so save and
                // audit share one user and time.
                row["AUDIT_BY"] = row["UPDATE_BY"];      // 审核人
                row["AUDIT_DATE"] = row["UPDATE_DATE"];  // 审核时间

                /* 获取业务ID */
                if (row["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row["MASTER_ID"])))
                {
                    Sequence sequence = new Sequence("S_PT_SHEET_MASTER");
                    // The return-distribution master gets an ID only when it has none.
                    row["MASTER_ID"] = sequence.NextValue;
                }

                /* 获取单据编号 */
                if (row["SHEET_CODE"] == null || string.IsNullOrEmpty(row["SHEET_CODE"].ToString()))
                {
                    sheetTypeId = row["SHEET_TYPE"].ToString();
                    // The first sheet's code is generated here when missing and is later copied
                    // into the second sheet.
                    shee_code = DBAccess.BusiUtils.GetSheetCode(sheetTypeId, userId);
                    row["SHEET_CODE"] = shee_code;
                }
                else
                {
                    shee_code = row["SHEET_CODE"].ToString();
                }

                /* 保存主表 */
                oda.Open(true);
                Entity enMaster = new Entity(dtMasterA);
                // Saved first so that masterId can be copied into the first sheet's new details.
                enMaster.Save(oda);

                masterId = row["MASTER_ID"].ToString();

                /* 保存明细表 */
                int orderId = 0;
                // Same detail rules as SaveRA: deleted rows are skipped, Added rows are linked and
                // stamped, and ORDER_ID runs 1, 2, 3.
                for (int i = 0; i < dtDetailA.Rows.Count; i++)
                {
                    DataRow row1 = dtDetailA.Rows[i];

                    if (row1.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (row1.RowState == DataRowState.Added)
                    {
                        row1["MASTER_ID"] = masterId;
                        row1["CREATE_BY"] = userId;
                        row1["CREATE_DATE"] = currDate;
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }
                    if (row1.RowState == DataRowState.Modified)
                    {
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }

                    if (row1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row1["FLOW_ID"])))
                    {
                        Sequence sequence = new Sequence("S_PT_SHEET_DETAIL");
                        // Missing detail IDs come from S_PT_SHEET_DETAIL.
                        row1["FLOW_ID"] = sequence.NextValue;
                    }

                    orderId++;
                    row1["ORDER_ID"] = orderId;
                }
                if (dtDetailA.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetailA);
                    // The first sheet's details are saved only when rows exist. The log row after
                    // them records values 0 and 2 because the sheet is created audited.
                    enDetail.Save(oda);
                }

                /* 当前表单操作状态插入LOG表中 */
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                        new object[] { 0, masterId, "0", "2", userId, userId, "" });

                /* 审核对库存和进销项表的影响 */
                BusiUtils.DORAAudit(dtMasterA, oda);
                // The audit follow-ups run on the first master table, matching AuditRA, before the
                // second sheet is touched.
                BusiUtils.DORAAcct(dtMasterA, oda);

                /* 保存退货处理档 */
                row = dtMasterB.Rows[0];

                row["OPER_STATUS"] = "0";           // 操作状态, 保存
                // The second sheet gets the RO type and stays in status 0, as in SaveRO.
                row["SHEET_TYPE"] = "10061004";     // 单据类型
                row["IO_TYPE"] = "0";               // 收发类型      0：收 1：发
                // At this point shee_code still holds the first sheet's code; it has to be copied
                // before the lookup below overwrites shee_code with the second sheet's code.
                row["VOUCHER_CODE"] = shee_code;           // 来源单据编号
                row["SAVE_BY"] = row["UPDATE_BY"];      // 保存人
                row["SAVE_DATE"] = row["UPDATE_DATE"];  // 保存时间

                // User and time are read again from the second master row, so the two sheets carry
                // different stamps if the caller filled them differently.
                userId = row["UPDATE_BY"].ToString();
                currDate = row["UPDATE_DATE"].ToString();

                /* 获取业务ID */
                if (row["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row["MASTER_ID"])))
                {
                    Sequence sequence = new Sequence("S_PT_SHEET_MASTER");
                    // The second master gets its own ID from the same S_PT_SHEET_MASTER sequence
                    // when it has none.
                    row["MASTER_ID"] = sequence.NextValue;
                }

                /* 获取单据编号 */
                if (row["SHEET_CODE"] == null || string.IsNullOrEmpty(row["SHEET_CODE"].ToString()))
                {
                    sheetTypeId = row["SHEET_TYPE"].ToString();
                    // The return-processing code replaces the return-distribution code in
                    // shee_code.
                    shee_code = DBAccess.BusiUtils.GetSheetCode(sheetTypeId, userId);
                    row["SHEET_CODE"] = shee_code;
                }
                else
                {
                    shee_code = row["SHEET_CODE"].ToString();
                }

                /* 保存主表 */
                Entity enMasterB = new Entity(dtMasterB);
                // The second master is saved on the same oda, inside the same Open and Complete
                // span as the first sheet.
                enMasterB.Save(oda);

                // masterId now refers to the second sheet and is copied into its new detail rows.
                masterId = row["MASTER_ID"].ToString();

                /* 保存明细表 */
                orderId = 0;
                // orderId was reset just above, so the second sheet's details are numbered from 1
                // again.
                for (int i = 0; i < dtDetailB.Rows.Count; i++)
                {
                    DataRow row1 = dtDetailB.Rows[i];

                    if (row1.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (row1.RowState == DataRowState.Added)
                    {
                        row1["MASTER_ID"] = masterId;
                        row1["CREATE_BY"] = userId;
                        row1["CREATE_DATE"] = currDate;
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }
                    if (row1.RowState == DataRowState.Modified)
                    {
                        row1["UPDATE_BY"] = userId;
                        row1["UPDATE_DATE"] = currDate;
                    }

                    if (row1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(row1["FLOW_ID"])))
                    {
                        Sequence sequence = new Sequence("S_PT_SHEET_DETAIL");
                        // Missing detail IDs come from S_PT_SHEET_DETAIL, the sequence the first
                        // sheet's details also use.
                        row1["FLOW_ID"] = sequence.NextValue;
                    }

                    orderId++;
                    row1["ORDER_ID"] = orderId;
                }
                if (dtDetailB.Rows.Count > 0)
                {
                    Entity enDetail = new Entity(dtDetailB);
                    // The second sheet's details are saved only when rows exist. The log row after
                    // them records values 0 and 0.
                    enDetail.Save(oda);
                }

                /* 当前表单操作状态插入LOG表中 */
                oda.Execute(SqlText.insertPtSheetStatusLog.ToUpper(),
                        new object[] { 0, masterId, "0", "0", userId, userId, "" });

                // flag is never changed in this method, so DOROSave always receives true here,
                // even when dtMasterB arrived with a sheet code.
                BusiUtils.DOROSave(flag, dtMasterB, oda);

                /* 提交事务 */
                oda.Complete();

                // These nulls only drop local references after Complete.
                enMaster = null;
                dtMasterA = null;
                dtDetailA = null;
                enMasterB = null;
                dtMasterB = null;
                dtDetailB = null;
            }
            lsData = null;
            // Returns the second sheet's code; the first sheet's code survives only in the
            // VOUCHER_CODE column.
            return shee_code;
        }
        #endregion

        #endregion
    }
}
