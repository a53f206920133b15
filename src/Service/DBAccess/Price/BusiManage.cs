/*
 * Stores three kinds of price sheets and moves each one between states. The three sheet families
 * are PX, PS and PE, each with Save, Delete and Audit, and PE also has Terminate. Every method
 * takes a list of DataTables (row 0 of table 0 is the master) and opens one IDataAccess from
 * DbFactory. It changes the master row, saves tables through Entity, appends a row to
 * JT_PRICE_STATUS_LOG and then calls Complete. Saves assign sequence ids, a sheet code and line
 * order before writing. Audits can then push the new prices out through the merge statements in
 * BusiUtils, using the same access object.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TWays;
using TWays.Core;
using TWays.Data;

namespace Soldafen.Service.DBAccess.Price
{
    /// <summary>
    /// Stateless holder of static operations; each short overload falls back to
    /// Config._DefaultDbType and Config._DefaultDbConn.
    /// </summary>
    public class BusiManage
    {
        public BusiManage()
        { }

        public static string AuditPX(List<object> lsData)
        {
            return AuditPX(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// lsData[0] must be a DataTable with at least one row, or the indexing below throws before
        /// anything is written; only that first row is read or changed.
        /// </summary>
        public static string AuditPX(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];

                DataRow drMaster = dtMaster.Rows[0];

                // OPER_STATUS becomes "2", and the audit fields copy the caller's
                // UPDATE_BY/UPDATE_DATE, so the caller must fill those before calling.
                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];
                string strSHEET_CODE = Utils.ToString(drMaster["SHEET_CODE"]); 

                // Both the database date and VALID_DATE are cut to "yyyy-MM-dd", so the time of
                // day is ignored and only the calendar day is compared.
                TWays.Core.SysDate sysdate = new TWays.Core.SysDate(TWays.Core.Db.Oracle);
                string struavlidDate = (DateTime.Parse(sysdate.Value)).ToString("yyyy-MM-dd");
                string struserDate = Utils.ToString(drMaster["VALID_DATE"]);

                //单据表
                Entity enMaster = new Entity(dtMaster);
                ada.Open(true);
                   
                // An empty VALID_DATE stays "", which never equals the formatted date, so IS_VALID
                // is left alone and the price push below is skipped.
                if (!string.IsNullOrEmpty(struserDate))
                {
                    struserDate = Convert.ToDateTime(struserDate).ToString("yyyy-MM-dd");
                }

                // IS_VALID must be set before enMaster.Save so it is written along with the other
                // master changes.
                if (struserDate == struavlidDate)
                {
                    drMaster["IS_VALID"] = Constant.CST_VALID_IS_VALID;//生效状态为"是"
                }         
                // The master is saved before DOPxAudit runs because mergeJtOrgPrice reads audit_by
                // back from jt_price_master for this MASTER_ID.
                enMaster.Save(ada);
                           

                //插入审核记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { drMaster["MASTER_ID"], 
                    "0", "2", drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // The same date test gates the price push, so a sheet audited before its valid day
                // is only marked audited here.
                if (struserDate == struavlidDate)
                {
                    //执行日清单品牌 与 销售价变动
                    BusiUtils.DOPxAudit(dtMaster, ada);
                }

                // All writes above share this access object between Open(true) and Complete; an
                // exception skips Complete, and the using block still disposes the access object.
                ada.Complete();

                enMaster = null;
                dtMaster = null;
            }
            lsData = null;
            
            return "1";
        }

        public static string SavePX(List<object> lsData)
        {
            return SavePX(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Expects lsData[0] master, lsData[1] detail lines and lsData[2] organisation lines, all
        /// DataTables; returns the sheet code (new or existing) so the caller can show it.
        /// </summary>
        public static string SavePX(List<object> lsData, string DbType, string DbConn)
        {
            string strSheetCode = string.Empty;
            string strSheetType = string.Empty;
            string strCreateBy = string.Empty;
            string strCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDtl1 = new DataTable();
                DataTable dtDtl2 = new DataTable();

                dtMaster = (DataTable)lsData[0];
                dtDtl1 = (DataTable)lsData[1];
                dtDtl2 = (DataTable)lsData[2];

                DataRow drMaster = dtMaster.Rows[0];

                // A save always resets OPER_STATUS to "0" and forces the fixed sheet type for this
                // family, whatever the caller sent.
                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061012";
                // The saver and save time are copied from UPDATE_BY/UPDATE_DATE and reused as
                // CREATE/UPDATE stamps on every added or modified detail row below.
                strCreateBy = drMaster["UPDATE_BY"].ToString();
                strCreateDate = drMaster["UPDATE_DATE"].ToString();
                drMaster["SAVE_BY"] = drMaster["UPDATE_BY"];
                drMaster["SAVE_DATE"] = drMaster["UPDATE_DATE"];

                // A DataRow indexer yields DBNull rather than null for an empty cell;
                // Utils.ToString turns it into an empty string, so a blank id gets the next value
                // of S_JT_PRICE_MASTER.
                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    TWays.Core.Sequence masterSequence = new TWays.Core.Sequence("S_JT_PRICE_MASTER");
                    drMaster["MASTER_ID"] = masterSequence.NextValue;
                }

                // A new code comes from the parent-namespace BusiUtils.GetSheetCode, not the class
                // of that name in this namespace; a sheet that already has a code keeps it, so
                // saving again never renumbers it.
                if (drMaster["SHEET_CODE"] == null || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    strSheetType = drMaster["SHEET_TYPE"].ToString();
                    strSheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(strSheetType, strCreateBy);
                    drMaster["SHEET_CODE"] = strSheetCode;
                }
                else
                {
                    strSheetCode = drMaster["SHEET_CODE"].ToString();
                }

                // Ids and the sheet code are settled before the connection opens, so the master
                // and all detail rows are written with final keys.
                ada.Open(true);

                //单据表
                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);
                // Detail rows take their MASTER_ID from this string, so a master id just drawn
                // from the sequence reaches new lines too.
                strMasterId = drMaster["MASTER_ID"].ToString();

                // Running line number shared by the loop below; deleted rows do not advance it, so
                // ORDER_ID stays gap-free.
                int iLindId = 0;

                //单据明细1
                for (int i = 0; i < dtDtl1.Rows.Count; i++)
                {

                    DataRow drDtl1 = dtDtl1.Rows[i];

                    //删除标记
                    if (drDtl1.RowState == DataRowState.Deleted)
                    {
                        // Reading columns of a Deleted row throws in ADO.NET, so deleted rows get
                        // no stamps, ids or order number; they stay in the table handed to Entity.
                        continue;
                    }

                    //新增行
                    if (drDtl1.RowState == DataRowState.Added)
                    {

                        drDtl1["MASTER_ID"] = strMasterId;
                        drDtl1["CREATE_BY"] = strCreateBy;
                        drDtl1["CREATE_DATE"] = strCreateDate;
                        drDtl1["UPDATE_BY"] = strCreateBy;
                        drDtl1["UPDATE_DATE"] = strCreateDate;
                    }

                    //修改行
                    if (drDtl1.RowState == DataRowState.Modified)
                    {

                        drDtl1["UPDATE_BY"] = strCreateBy;
                        drDtl1["UPDATE_DATE"] = strCreateDate;
                    }

                    // A FLOW_ID is drawn only for rows without one, so existing lines keep their
                    // key; unchanged rows are not skipped and still get a renumbered ORDER_ID.
                    if (drDtl1["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drDtl1["FLOW_ID"])))
                    {
                        TWays.Core.Sequence detailSequence = new TWays.Core.Sequence("S_JT_PRICE_DETAIL");
                        drDtl1["FLOW_ID"] = detailSequence.NextValue;
                    }
                    // Example: rows Added, Deleted, Modified get ORDER_ID 1, none, 2.
                    iLindId += 1;
                    drDtl1["ORDER_ID"] = iLindId;
                }

                // Rows.Count includes deleted rows, so a table whose only rows are deleted still
                // goes to Entity.Save; a table with no rows at all is not saved.
                if (dtDtl1.Rows.Count > 0)
                {
                    Entity enDtl1 = new Entity(dtDtl1);
                    enDtl1.Save(ada);
                    enDtl1 = null;
                }

                //单据明细2
                for (int i = 0; i < dtDtl2.Rows.Count; i++)
                {

                    // Same stamping as the first detail table, but these organisation rows take
                    // FLOW_ID from S_JT_PRICE_ORG and get no ORDER_ID.
                    DataRow drDtl2 = dtDtl2.Rows[i];

                    //删除标记
                    if (drDtl2.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    //新增行
                    if (drDtl2.RowState == DataRowState.Added)
                    {

                        drDtl2["MASTER_ID"] = strMasterId;
                        drDtl2["CREATE_BY"] = strCreateBy;
                        drDtl2["CREATE_DATE"] = strCreateDate;
                        drDtl2["UPDATE_BY"] = strCreateBy;
                        drDtl2["UPDATE_DATE"] = strCreateDate;
                    }

                    //修改行
                    if (drDtl2.RowState == DataRowState.Modified)
                    {

                        drDtl2["UPDATE_BY"] = strCreateBy;
                        drDtl2["UPDATE_DATE"] = strCreateDate;
                    }

                    if (drDtl2["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drDtl2["FLOW_ID"])))
                    {
                        TWays.Core.Sequence detailSequence = new TWays.Core.Sequence("S_JT_PRICE_ORG");
                        drDtl2["FLOW_ID"] = detailSequence.NextValue;
                    }
                }

                if (dtDtl2.Rows.Count > 0)
                {
                    Entity enDtl2 = new Entity(dtDtl2);
                    enDtl2.Save(ada);
                    enDtl2 = null;
                }


                //插入保存记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { strMasterId, 
                    "0", "0", strCreateBy, strCreateBy});

                // The status log insert above records a change from "0" to "0" for a save;
                // Complete follows all three table saves.
                ada.Complete();

                enMaster = null;
                dtMaster = null;
                dtDtl1 = null;
                dtDtl2 = null;
            }
            lsData = null;

            return strSheetCode;
        }

        /// <summary>
        /// Marks a sheet deleted instead of removing rows: OPER_STATUS "1" plus
        /// DELETE_BY/DELETE_DATE taken from the update fields.
        /// </summary>
        public static string DeletePX(List<object> lsData)
        {
            return DeletePX(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        public static string DeletePX(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];

                DataRow drMaster = dtMaster.Rows[0];

                drMaster["OPER_STATUS"] = "1";
                drMaster["DELETE_BY"] = drMaster["UPDATE_BY"];
                drMaster["DELETE_DATE"] = drMaster["UPDATE_DATE"];

                //单据表
                Entity enMaster = new Entity(dtMaster);
                ada.Open(true);
                // Only the master table is saved; detail and organisation rows are left as they
                // are.
                enMaster.Save(ada);

                //插入删除记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { drMaster["MASTER_ID"], 
                    "0", "1", drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                // The log row for a delete records "0" to "1".
                ada.Complete();

                enMaster = null;
				dtMaster = null;
            }
            lsData = null;

            return "1";
        }

        //销售-销售价格调整单-审核
        public static string AuditPS(List<object> lsData)
        {
            return AuditPS(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Unlike AuditPX there is no valid-date check: once the master is saved and logged,
        /// DOPsAudit always rewrites item prices from the sheet's detail lines.
        /// </summary>
        public static string AuditPS(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];

                DataRow drMaster = dtMaster.Rows[0];

                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];

                //单据表
                Entity enMaster = new Entity(dtMaster);
                // The master save must come before DOPsAudit, since mergeBmItemPrice looks up this
                // MASTER_ID in jt_price_master.
                ada.Open(true);
                enMaster.Save(ada);

                //插入审核记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { drMaster["MASTER_ID"], 
                    "0", "2", drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                //执行日清单品牌 与 销售价变动
                BusiUtils.DOPsAudit(dtMaster, ada);

                ada.Complete();

                enMaster = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";
        }
        //销售-销售价格调整单-保存
        public static string SavePS(List<object> lsData)
        {
            return SavePS(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same flow as SavePX but with one detail table (lsData[1]) and no organisation table; the
        /// detail FLOW_ID comes from S_JT_PRICE_DETAIL as in SavePX.
        /// </summary>
        public static string SavePS(List<object> lsData, string DbType, string DbConn)
        {
            string strSheetCode = string.Empty;
            string strSheetType = string.Empty;
            string strCreateBy = string.Empty;
            string strCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDtl = new DataTable();

                dtMaster = (DataTable)lsData[0];
                dtDtl = (DataTable)lsData[1];

                DataRow drMaster = dtMaster.Rows[0];

                drMaster["OPER_STATUS"] = "0";
                // The sheet type forced here tells this family apart from SavePX and SavePE when
                // GetSheetCode builds a new code.
                drMaster["SHEET_TYPE"] = "10061050";
                strCreateBy = drMaster["UPDATE_BY"].ToString();
                strCreateDate = drMaster["UPDATE_DATE"].ToString();
                drMaster["SAVE_BY"] = drMaster["UPDATE_BY"];
                drMaster["SAVE_DATE"] = drMaster["UPDATE_DATE"];

                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    TWays.Core.Sequence masterSequence = new TWays.Core.Sequence("S_JT_PRICE_MASTER");
                    drMaster["MASTER_ID"] = masterSequence.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    strSheetType = drMaster["SHEET_TYPE"].ToString();
                    strSheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(strSheetType, strCreateBy);
                    drMaster["SHEET_CODE"] = strSheetCode;
                }
                else
                {
                    strSheetCode = drMaster["SHEET_CODE"].ToString();
                }

                ada.Open(true);

                //单据表
                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);
                strMasterId = drMaster["MASTER_ID"].ToString();

                int iLindId = 0;

                //单据明细
                for (int i = 0; i < dtDtl.Rows.Count; i++)
                {

                    // Deleted rows are skipped before any column access; the others are stamped,
                    // given a FLOW_ID if blank and numbered from 1.
                    DataRow drDtl = dtDtl.Rows[i];

                    //删除标记
                    if (drDtl.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    //新增行
                    if (drDtl.RowState == DataRowState.Added)
                    {

                        drDtl["MASTER_ID"] = strMasterId;
                        drDtl["CREATE_BY"] = strCreateBy;
                        drDtl["CREATE_DATE"] = strCreateDate;
                        drDtl["UPDATE_BY"] = strCreateBy;
                        drDtl["UPDATE_DATE"] = strCreateDate;
                    }

                    //修改行
                    if (drDtl.RowState == DataRowState.Modified)
                    {

                        drDtl["UPDATE_BY"] = strCreateBy;
                        drDtl["UPDATE_DATE"] = strCreateDate;
                    }

                    if (drDtl["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drDtl["FLOW_ID"])))
                    {
                        TWays.Core.Sequence detailSequence = new TWays.Core.Sequence("S_JT_PRICE_DETAIL");
                        drDtl["FLOW_ID"] = detailSequence.NextValue;
                    }
                    iLindId += 1;
                    drDtl["ORDER_ID"] = iLindId;
                }

                if (dtDtl.Rows.Count > 0)
                {
                    Entity enDtl = new Entity(dtDtl);
                    enDtl.Save(ada);
                    enDtl = null;
                }

                //插入保存记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { strMasterId, 
                    "0", "0", strCreateBy, strCreateBy});

                ada.Complete();

                enMaster = null;
                dtMaster = null;
                dtDtl = null;
            }
            lsData = null;

            return strSheetCode;
        }
        //销售-销售价格调整单-删除
        public static string DeletePS(List<object> lsData)
        {
            return DeletePS(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same soft delete as DeletePX, status "1"; only the master row is written.
        /// </summary>
        public static string DeletePS(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];

                DataRow drMaster = dtMaster.Rows[0];

                drMaster["OPER_STATUS"] = "1";
                drMaster["DELETE_BY"] = drMaster["UPDATE_BY"];
                drMaster["DELETE_DATE"] = drMaster["UPDATE_DATE"];

                //单据表
                Entity enMaster = new Entity(dtMaster);
                ada.Open(true);
                enMaster.Save(ada);

                //插入删除记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { drMaster["MASTER_ID"], 
                    "0", "1", drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                ada.Complete();

                enMaster = null;
				dtMaster = null;
            }
            lsData = null;

            return "1";
        }

        //销售-定价单-审核
        public static string AuditPE(List<object> lsData)
        {
            return AuditPE(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Its code matches AuditPS, with the same DOPsAudit call: the master is saved, the audit
        /// is logged and bm_item_info is updated from the sheet's detail prices.
        /// </summary>
        public static string AuditPE(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];

                DataRow drMaster = dtMaster.Rows[0];

                drMaster["OPER_STATUS"] = "2";
                drMaster["AUDIT_BY"] = drMaster["UPDATE_BY"];
                drMaster["AUDIT_DATE"] = drMaster["UPDATE_DATE"];

                //单据表
                Entity enMaster = new Entity(dtMaster);
                ada.Open(true);
                enMaster.Save(ada);

                //插入审核记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { drMaster["MASTER_ID"], 
                    "0", "2", drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                //执行日清单品牌 与 销售价变动
                BusiUtils.DOPsAudit(dtMaster, ada);

                ada.Complete();

                enMaster = null;
                dtMaster = null;
            }
            lsData = null;

            return "1";
        }

        //销售-定价单-保存
        public static string SavePE(List<object> lsData)
        {
            return SavePE(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Same as SavePS except for the sheet type written to the master row.
        /// </summary>
        public static string SavePE(List<object> lsData, string DbType, string DbConn)
        {
            string strSheetCode = string.Empty;
            string strSheetType = string.Empty;
            string strCreateBy = string.Empty;
            string strCreateDate = string.Empty;
            string strMasterId = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = new DataTable();
                DataTable dtDtl = new DataTable();

                dtMaster = (DataTable)lsData[0];
                dtDtl = (DataTable)lsData[1];

                DataRow drMaster = dtMaster.Rows[0];

                drMaster["OPER_STATUS"] = "0";
                drMaster["SHEET_TYPE"] = "10061075";
                strCreateBy = drMaster["UPDATE_BY"].ToString();
                strCreateDate = drMaster["UPDATE_DATE"].ToString();
                drMaster["SAVE_BY"] = drMaster["UPDATE_BY"];
                drMaster["SAVE_DATE"] = drMaster["UPDATE_DATE"];

                if (drMaster["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drMaster["MASTER_ID"])))
                {
                    TWays.Core.Sequence masterSequence = new TWays.Core.Sequence("S_JT_PRICE_MASTER");
                    drMaster["MASTER_ID"] = masterSequence.NextValue;
                }

                if (drMaster["SHEET_CODE"] == null || string.IsNullOrEmpty(drMaster["SHEET_CODE"].ToString()))
                {
                    strSheetType = drMaster["SHEET_TYPE"].ToString();
                    strSheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(strSheetType, strCreateBy);
                    drMaster["SHEET_CODE"] = strSheetCode;
                }
                else
                {
                    strSheetCode = drMaster["SHEET_CODE"].ToString();
                }

                ada.Open(true);

                //单据表
                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);
                strMasterId = drMaster["MASTER_ID"].ToString();

                int iLindId = 0;

                //单据明细
                for (int i = 0; i < dtDtl.Rows.Count; i++)
                {

                    DataRow drDtl = dtDtl.Rows[i];

                    //删除标记
                    if (drDtl.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    //新增行
                    if (drDtl.RowState == DataRowState.Added)
                    {

                        drDtl["MASTER_ID"] = strMasterId;
                        drDtl["CREATE_BY"] = strCreateBy;
                        drDtl["CREATE_DATE"] = strCreateDate;
                        drDtl["UPDATE_BY"] = strCreateBy;
                        drDtl["UPDATE_DATE"] = strCreateDate;
                    }

                    //修改行
                    if (drDtl.RowState == DataRowState.Modified)
                    {

                        drDtl["UPDATE_BY"] = strCreateBy;
                        drDtl["UPDATE_DATE"] = strCreateDate;
                    }

                    if (drDtl["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drDtl["FLOW_ID"])))
                    {
                        TWays.Core.Sequence detailSequence = new TWays.Core.Sequence("S_JT_PRICE_DETAIL");
                        drDtl["FLOW_ID"] = detailSequence.NextValue;
                    }
                    iLindId += 1;
                    drDtl["ORDER_ID"] = iLindId;
                }

                if (dtDtl.Rows.Count > 0)
                {
                    Entity enDtl = new Entity(dtDtl);
                    enDtl.Save(ada);
                    enDtl = null;
                }

                //插入保存记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { strMasterId, 
                    "0", "0", strCreateBy, strCreateBy});

                ada.Complete();

                enMaster = null;
                dtMaster = null;
                dtDtl = null;
            }
            lsData = null;

            return strSheetCode;
        }
        //销售-定价单-删除
        public static string DeletePE(List<object> lsData)
        {
            return DeletePE(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Soft delete with OPER_STATUS "1", the same as the other Delete methods.
        /// </summary>
        public static string DeletePE(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];

                DataRow drMaster = dtMaster.Rows[0];

                drMaster["OPER_STATUS"] = "1";
                drMaster["DELETE_BY"] = drMaster["UPDATE_BY"];
                drMaster["DELETE_DATE"] = drMaster["UPDATE_DATE"];

                //单据表
                Entity enMaster = new Entity(dtMaster);
                ada.Open(true);
                enMaster.Save(ada);

                //插入删除记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { drMaster["MASTER_ID"], 
                    "0", "1", drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                ada.Complete();

                enMaster = null;
				dtMaster = null;
            }
            lsData = null;

            return "1";
        }

        //销售-定价单-终止
        public static string TerminatePE(List<object> lsData)
        {
            return TerminatePE(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// Ends a sheet with OPER_STATUS "4"; the terminating user and time go into the
        /// DELETE_BY/DELETE_DATE columns, and no prices are changed.
        /// </summary>
        public static string TerminatePE(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];

                DataRow drMaster = dtMaster.Rows[0];

                // The log row records "0" to "4".
                drMaster["OPER_STATUS"] = "4";
                drMaster["DELETE_BY"] = drMaster["UPDATE_BY"];
                drMaster["DELETE_DATE"] = drMaster["UPDATE_DATE"];

                //单据表
                Entity enMaster = new Entity(dtMaster);
                ada.Open(true);
                enMaster.Save(ada);

                //插入终止记录
                ada.Execute(SqlText.insertJtPriceStatusLog.ToUpper(), new object[] { drMaster["MASTER_ID"], 
                    "0", "4", drMaster["UPDATE_BY"], drMaster["UPDATE_BY"]});

                ada.Complete();

                enMaster = null;
				dtMaster = null;
            }
            lsData = null;

            // Returns "1" when the writes are done; failures come out as exceptions, not as a
            // different return value.
            return "1";
        }

    }
}
