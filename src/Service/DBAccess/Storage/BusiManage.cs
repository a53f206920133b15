/*
 * Saves, soft-deletes and audits stock and stocktaking documents. Each document is a master row
 * plus optional detail rows, passed in a List<object> of DataTables whose first table holds the
 * master at Rows[0]. The short overloads only supply Config's default database type and connection
 * to the three-argument workers. Each worker opens one IDataAccess, stamps the master and saves it
 * through Entity.Save, then numbers and stamps the detail rows and saves them, and then inserts a
 * status-log row. In most methods the last status code in that log row matches the OPER_STATUS
 * just written. Some document kinds then call a BusiUtils follow-up, and Complete runs last. Save
 * methods return the sheet or check code; delete and audit methods return the literal "1".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using TWays;
using TWays.Core;
using TWays.Data;

namespace Soldafen.Service.DBAccess.Storage
{
    /// <summary>
    /// Holds only static methods and no fields. Every call builds its own IDataAccess inside a
    /// using block, and all input arrives in the lsData list, whose element order is the contract
    /// between caller and method.
    /// </summary>
    public class BusiManage
    {
        ///<summary>删除入库单或者出库单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeleteOO(List<object> lsData){
            // Like the other short overloads in this class, it forwards to the three-argument
            // version with Config._DefaultDbType and Config._DefaultDbConn. The two entry points
            // differ only in which database they reach.
            return DeleteOO(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>审核入库单或者出库单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string AuditOO(List<object> lsData){
            return AuditOO(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>审核入库单或者出库单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string AuditStyleOO(List<object> lsData){
            return AuditStyleOO(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>保存入库单或者出库单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SaveOO(List<object> lsData){
            return SaveOO(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>删除入库单或者出库单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeleteOO(List<object> lsData,string DbType,string DbConn)
        {
            // Soft delete: the master row is not removed from the table. Its OPER_STATUS becomes
            // "1", and any other rows in dt are handed to Entity.Save exactly as the caller left
            // them.
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                // lsData[0] must be a DataTable with at least one row. A wrong type throws
                // InvalidCastException and an empty table throws IndexOutOfRangeException, both
                // before the connection is opened.
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "1";
                // DELETE_BY and DELETE_DATE copy the UPDATE_* values already on the incoming row,
                // so the caller must set UPDATE_BY and UPDATE_DATE to the deleting user and time
                // before calling.
                dr["DELETE_BY"] = dr["UPDATE_BY"];
                dr["DELETE_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                // The row edits above happen in memory before Open. Only the Save, the log insert
                // and Complete reach the database, in that order.
                IDA.Open(true);

                eDt.Save(IDA);
                // The sheet status log takes seven arguments: a leading 0, the master id, "0" then
                // "1" (the same pair of codes the OPER_STATUS change to "1" uses), the user twice,
                // and an empty string. The parameter order must stay in step with
                // SqlText.insertItSheetStatusLog.
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","1",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                // Complete is reached only if Save and Execute both return without throwing. An
                // exception leaves the using block early, and Dispose still runs on IDA.
                IDA.Complete();
                eDt = null;
                dt = null;
            }
            // Setting lsData, dt and eDt to null clears only these local references. The caller's
            // list and tables keep every value written above, such as the new OPER_STATUS and
            // DELETE_* fields.
            lsData = null;
            // The literal "1" is returned whenever no exception occurs; it is not a row count read
            // back from the database.
            return "1";
        }

        ///<summary>保存入库单或者出库单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SaveOO(List<object> lsData,string DbType,string DbConn)
        {
            // sheet_type stays empty unless a code must be generated. sheet_code ends up holding
            // either the caller's existing SHEET_CODE or the newly generated one, and it is the
            // method's return value.
            string sheet_code = string.Empty,sheet_type=string.Empty;
            string user_id = string.Empty,opr_date=string.Empty;
            string master_id = string.Empty;
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = new DataTable();
                DataTable dtDetail = new DataTable();
                // The two empty DataTables created above are replaced by the caller's tables. When
                // lsData holds only the master table, dtDetail stays an empty table, the detail
                // loop runs zero times and no detail Save happens.
                dt = (DataTable)lsData[0];
                if(lsData.Count>1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataRow dr = dt.Rows[0];
                // Every save resets OPER_STATUS to "0" and forces SHEET_TYPE to 10061014,
                // overwriting what the caller sent. GetSheetCode below therefore receives that
                // type whenever this method generates a code.
                dr["OPER_STATUS"] = "0";//保存:状态标记为10061014
                dr["SHEET_TYPE"] = "10061014";
                dr["SAVE_BY"] = dr["UPDATE_BY"];
                dr["SAVE_DATE"] = dr["UPDATE_DATE"];
                user_id = dr["UPDATE_BY"].ToString();
                opr_date = dr["UPDATE_DATE"].ToString();
                // A master id is drawn from S_IT_SHEET_MASTER only when the row has none. Saving
                // an existing sheet again keeps its MASTER_ID, and detail rows already pointing at
                // it stay valid.
                if(dr["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_SHEET_MASTER");
                    // A new Sequence object is created for this one value. NextValue is stored on
                    // the row before IDA.Open, so the id is fixed before any write happens.
                    dr["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(dr["SHEET_CODE"]==null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
                {
                    // Reached when SHEET_CODE is empty. DBNull.ToString() returns "", so a DBNull
                    // code lands here too. GetSheetCode receives the sheet type and the saving
                    // user's id, and its result is written to the row before the master is saved.
                    sheet_type = dr["SHEET_TYPE"].ToString();
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    dr["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = dr["SHEET_CODE"].ToString();
                }
                IDA.Open(true);

                Entity eDt = new Entity(dt);
                // The master is saved before any detail row, and master_id is read back from the
                // row afterwards. The loop copies that value only into Added rows, so existing
                // detail rows keep whatever MASTER_ID they already carry.
                eDt.Save(IDA);//对主表SAVE

                //子表
                master_id = dr["MASTER_ID"].ToString();
                int rowNo = 0;
                for(int i=0;i<dtDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtDetail.Rows[i];
                    // Deleted rows are skipped because ADO.NET throws
                    // DeletedRowInaccessibleException when a Deleted row's current values are read
                    // or written. The rows stay in the table and still reach Entity.Save below.
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    // A row without a FLOW_ID draws its own value from S_IT_SHEET_DETAIL through a
                    // fresh Sequence. Rows that already have one keep it, so re-saving does not
                    // change their ids, only their ORDER_ID.
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_SHEET_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    // ORDER_ID is rewritten on every non-deleted row, existing ones included, so
                    // removing a row closes the gap. With three rows numbered 1, 2, 3 and the
                    // second marked Deleted, the remaining rows are saved as 1 and 2.
                    drDetail["ORDER_ID"] = rowNo;
                }
                // Rows.Count includes rows marked Deleted, so a detail table whose only rows are
                // Deleted still goes to Entity.Save. Only a table with no rows at all is skipped.
                if(dtDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }

                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,master_id,"0","0",user_id,user_id,"");
                // The status log above is written after both tables are saved. It uses "0","0",
                // matching the OPER_STATUS written on the master, and the master_id string read
                // back from the row. A generated id and a supplied one are therefore logged the
                // same way.
                IDA.Complete();

                eDt = null;
                dt = null;
                dtDetail = null;
            }
            lsData = null;
            // Returns the sheet code whether it was generated in this call or supplied by the
            // caller. A caller saving a new sheet learns the sheet's code only from this value.
            return sheet_code;
        }

        ///<summary>审核入库单或者出库单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string AuditOO(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                // Only the master row at Rows[0] is edited: its status becomes "2" and the audit
                // stamps are filled. Any detail rows are not read or saved by this method itself.
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "2";
                // AUDIT_BY and AUDIT_DATE come from the UPDATE_* values on the incoming row, so
                // the caller must set those to the auditing user and time before calling.
                dr["AUDIT_BY"] = dr["UPDATE_BY"];
                dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                // After this save the log insert records "0","2". The first code is the literal
                // "0" rather than the sheet's previous OPER_STATUS read from the row.
                eDt.Save(IDA);
                //审核成功日志
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","2",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                //保存数据到 物品批次表 主表数据
                BusiUtils.DOOoAudit(dt,IDA);
                //批量处理审批流程
                DBAccess.BusiUtils.BatchAudit(dt,IDA);

                //业务库存信息表
                DBAccess.BusiUtils.BatchAcct(dt,IDA);
                // Complete runs only after the log insert and the three follow-ups above have
                // returned. The follow-ups run in the order DOOoAudit, BatchAudit, BatchAcct, all
                // on this IDA and all given the master table.
                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// Saves and audits two sheets in one call, both stored with OPER_STATUS "2" and SHEET_TYPE
        /// 10061014. lsData[0] and [1] are the first master and its details, and lsData[2] and [3]
        /// are the second pair; all four must be present, because no Count check guards any of
        /// them. Each sheet goes through SaveOO's save steps plus AuditOO's follow-ups, all on one
        /// IDA before a single Complete. The method returns "1", not either sheet code.
        /// </summary>
        public static string AuditStyleOO(List<object> lsData,string DbType,string DbConn)
        {
            //在采购单上创建入库单
            string sheet_code = string.Empty,sheet_type=string.Empty;
            string user_id = string.Empty,opr_date=string.Empty;
            string master_id = string.Empty;

            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = new DataTable();
                DataTable dtDetail = new DataTable();
                dt = (DataTable)lsData[0];
                // Unlike SaveOO, lsData[1] is read without a Count check, so a list with only one
                // element throws ArgumentOutOfRangeException here.
                dtDetail = (DataTable)lsData[1];
                DataRow dr = dt.Rows[0];
                // The first sheet is stored as already audited. SAVE_* and AUDIT_* both copy the
                // row's UPDATE_BY/UPDATE_DATE, so the save and audit stamps carry the same user
                // and time.
                dr["OPER_STATUS"] = "2";
                dr["SHEET_TYPE"] = "10061014";
                dr["SAVE_BY"] = dr["UPDATE_BY"];
                dr["SAVE_DATE"] = dr["UPDATE_DATE"];
                dr["AUDIT_BY"] = dr["UPDATE_BY"];
                dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
                user_id = dr["UPDATE_BY"].ToString();
                opr_date = dr["UPDATE_DATE"].ToString();
                if(dr["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_SHEET_MASTER");
                    dr["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(dr["SHEET_CODE"]==null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
                {
                    sheet_type = dr["SHEET_TYPE"].ToString();
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    dr["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = dr["SHEET_CODE"].ToString();
                }
                IDA.Open(true);

                Entity eDt = new Entity(dt);
                eDt.Save(IDA);//对主表SAVE

                //子表
                master_id = dr["MASTER_ID"].ToString();
                int rowNo = 0;
                for(int i=0;i<dtDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtDetail.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_SHEET_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    drDetail["ORDER_ID"] = rowNo;
                }
                if(dtDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }

                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,master_id,"0","2",user_id,user_id,"");

                // The first sheet's DOOoAudit, BatchAudit and BatchAcct run right after its log
                // insert. They run before the second sheet's tables are even read from lsData.
                BusiUtils.DOOoAudit(dt,IDA);
                //批量处理审批流程 一步完成
                DBAccess.BusiUtils.BatchAudit(dt,IDA);
                //业务库存信息表
                DBAccess.BusiUtils.BatchAcct(dt,IDA);

                DataTable dtSheetCon = new DataTable();
                DataTable dtSheetConDetail = new DataTable();
                dtSheetCon = (DataTable)lsData[2];
                dtSheetConDetail = (DataTable)lsData[3];
                DataRow drSheetCon = dtSheetCon.Rows[0];
                drSheetCon["OPER_STATUS"] = "2";
                drSheetCon["SHEET_TYPE"] = "10061014";
                drSheetCon["SAVE_BY"] = drSheetCon["UPDATE_BY"];
                drSheetCon["SAVE_DATE"] = drSheetCon["UPDATE_DATE"];
                drSheetCon["AUDIT_BY"] = drSheetCon["UPDATE_BY"];
                drSheetCon["AUDIT_DATE"] = drSheetCon["UPDATE_DATE"];
                // user_id and opr_date are overwritten from the second master row. The second
                // sheet's new detail rows and its status log are stamped with that row's
                // UPDATE_BY/UPDATE_DATE, not the first row's.
                user_id = drSheetCon["UPDATE_BY"].ToString();
                opr_date = drSheetCon["UPDATE_DATE"].ToString();
                if(drSheetCon["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drSheetCon["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_SHEET_MASTER");
                    drSheetCon["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(drSheetCon["SHEET_CODE"]==null || string.IsNullOrEmpty(drSheetCon["SHEET_CODE"].ToString()))
                {
                    sheet_type = drSheetCon["SHEET_TYPE"].ToString();
                    // sheet_code is reassigned for the second sheet, but the method ends by
                    // returning "1", so neither generated code reaches the caller.
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    drSheetCon["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = drSheetCon["SHEET_CODE"].ToString();
                }
                // The second master is saved on the same IDA, which already holds the first
                // sheet's writes and follow-ups. All of them wait on the one Complete at the end.
                Entity eDtSheetCon = new Entity(dtSheetCon);
                eDtSheetCon.Save(IDA);//对主表SAVE

                //子表
                master_id = drSheetCon["MASTER_ID"].ToString();
                // rowNo restarts at 0 so the second sheet's detail ORDER_ID values begin again at
                // 1.
                rowNo = 0;
                for(int i=0;i<dtSheetConDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtSheetConDetail.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_SHEET_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    drDetail["ORDER_ID"] = rowNo;
                }
                if(dtSheetConDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtSheetConDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }

                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,master_id,"0","2",user_id,user_id,"");
                // The second sheet's follow-ups run in the same DOOoAudit, BatchAudit, BatchAcct
                // order, and only then does Complete run for both sheets together.
                BusiUtils.DOOoAudit(dtSheetCon,IDA);
                //批量处理审批流程 一步完成
                DBAccess.BusiUtils.BatchAudit(dtSheetCon,IDA);
                //业务库存信息表
                DBAccess.BusiUtils.BatchAcct(dtSheetCon,IDA);
                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>删除盘点单据(原来出库方式)</summary>
        ///<param name="lsData">数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeletePG(List<object> lsData){
            return DeletePG(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>审核盘点单据</summary>
        ///<param name="lsData">数据</param>
        ///<returns>成功操作数.</returns>
        public static string AuditPG(List<object> lsData){
            return AuditPG(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>保存盘点单据</summary>
        ///<param name="lsData">数据</param>
        ///<returns>成功操作数.</returns>
        public static string SavePG(List<object> lsData){
            return SavePG(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>删除领退货申请单,直接修改状态</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeletePG(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                // Only OPER_STATUS changes on the master row, and no BusiUtils call follows.
                // Detail rows are left untouched by this method.
                dr["OPER_STATUS"] = "1";
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                // Unlike DeleteOO, this delete does not stamp DELETE_BY or DELETE_DATE.
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","1",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>保存领退货申请单,子表采购信息及报废物品先放在临时表,可回退</summary>
        ///<param name="lsData">数据</param>
        ///<returns>成功操作数.</returns>
        public static string SavePG(List<object> lsData,string DbType,string DbConn)
        {
            string sheet_code = string.Empty,sheet_type=string.Empty;
            string user_id = string.Empty,opr_date=string.Empty;
            string master_id = string.Empty;
            bool isAdd = true;//来区别账面库存 numinfo字段是否生成
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = new DataTable();
                DataTable dtDetail = new DataTable();
                dt = (DataTable)lsData[0];
                if(lsData.Count>1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataRow dr = dt.Rows[0];
                // Saving resets OPER_STATUS to "0" and forces SHEET_TYPE to 10061066. Unlike
                // SaveOO, this method does not stamp SAVE_BY or SAVE_DATE.
                dr["OPER_STATUS"] = "0";//保存:状态标记为10061066
                dr["SHEET_TYPE"] = "10061066";
                user_id = dr["UPDATE_BY"].ToString();
                opr_date = dr["UPDATE_DATE"].ToString();
                if(dr["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_SHEET_MASTER");
                    dr["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(dr["SHEET_CODE"]==null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
                {
                    sheet_type = dr["SHEET_TYPE"].ToString();
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    dr["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = dr["SHEET_CODE"].ToString();
                    isAdd = false;
                }
                IDA.Open(true);

                Entity eDt = new Entity(dt);
                eDt.Save(IDA);//对主表SAVE

                //子表
                master_id = dr["MASTER_ID"].ToString();
                int rowNo = 0;
                for(int i=0;i<dtDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtDetail.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_SHEET_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    drDetail["ORDER_ID"] = rowNo;
                }
                if(dtDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }

                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,master_id,"0","0",user_id,user_id,"");
                // No BusiUtils step follows the save for this sheet type, so Complete runs
                // directly after the "0","0" log insert.
                IDA.Complete();

                eDt = null;
                dt = null;
                dtDetail = null;
            }
            lsData = null;
            return sheet_code;
        }

        ///<summary>采购主管审核领退货申请单,审核修改申请下来的charge_qty</summary>
        ///<param name="lsData">数据</param>
        ///<returns>成功操作数.</returns>
        public static string AuditPG(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "2";
                dr["AUDIT_BY"] = dr["UPDATE_BY"];
                dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                //审核成功日志
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","2",dr["UPDATE_BY"],dr["UPDATE_BY"],"");
                // DOOoAudit is the only follow-up here. The BatchAudit and BatchAcct calls that
                // AuditOO makes are not made for this sheet type.
                BusiUtils.DOOoAudit(dt,IDA);
                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        /////<summary>删除物品采购申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string DeletePC(List<object> lsData){
            return DeletePC(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>审核物品采购申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string AuditPC(List<object> lsData){
            return AuditPC(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>保存物品采购申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string SavePC(List<object> lsData){
            return SavePC(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>删除物品采购申请单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeletePC(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "1";
                dr["DELETE_BY"] = dr["UPDATE_BY"];
                dr["DELETE_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                // This family logs through insertItPriceStatusLog instead of the sheet status log,
                // with the same seven-argument shape: a leading 0, the master id, "0","1", the
                // user twice and an empty string.
                IDA.Execute(SqlText.insertItPriceStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","1",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>保存物品采购申请单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SavePC(List<object> lsData,string DbType,string DbConn)
        {
            string sheet_code = string.Empty,sheet_type=string.Empty;
            string user_id = string.Empty,opr_date=string.Empty;
            string master_id = string.Empty;
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = new DataTable();
                DataTable dtDetail = new DataTable();
                dt = (DataTable)lsData[0];
                if(lsData.Count>1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "0";//保存:状态标记为10061011
                // Forces SHEET_TYPE to 10061011. Master ids come from S_IT_CHECK_MASTER and detail
                // FLOW_IDs from S_IT_CHECK_DETAIL, the same sequences SaveCR uses, rather than the
                // S_IT_SHEET_* pair used by the stock sheets.
                dr["SHEET_TYPE"] = "10061011";
                user_id = dr["UPDATE_BY"].ToString();
                opr_date = dr["UPDATE_DATE"].ToString();
                dr["SAVE_BY"] = dr["UPDATE_BY"];
                dr["SAVE_DATE"] = dr["UPDATE_DATE"];
                if(dr["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_CHECK_MASTER");
                    // The id is written to MASTER_ID and the code to SHEET_CODE, just as in the
                    // stock sheets. Only the sequence name differs.
                    dr["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(dr["SHEET_CODE"]==null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
                {
                    sheet_type = dr["SHEET_TYPE"].ToString();
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    dr["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = dr["SHEET_CODE"].ToString();
                }
                IDA.Open(true);

                Entity eDt = new Entity(dt);
                eDt.Save(IDA);//对主表SAVE

                //子表
                master_id = dr["MASTER_ID"].ToString();
                int rowNo = 0;
                for(int i=0;i<dtDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtDetail.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_CHECK_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    drDetail["ORDER_ID"] = rowNo;
                }
                if(dtDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }

                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItPriceStatusLog.ToUpper(),0,master_id,"0","0",user_id,user_id,"");
                IDA.Complete();

                eDt = null;
                dt = null;
                dtDetail = null;
            }
            lsData = null;
            return sheet_code;
        }

        ///<summary>审核物品采购申请单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string AuditPC(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "2";
                dr["AUDIT_BY"] = dr["UPDATE_BY"];
                dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                //审核成功日志
                IDA.Execute(SqlText.insertItPriceStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","2",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                //组装并发送申请到ERP
                BusiUtils.DOPCAudit(dt,IDA);
                
                // DOPCAudit is the only follow-up for this sheet type. It runs after the price
                // status log and before Complete.
                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }


        /////<summary>删除领退库房领退货申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string DeleteIO(List<object> lsData){
            return DeleteIO(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>审核库房领退货申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string AuditIO(List<object> lsData){
            return AuditIO(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>保存库房领退货申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string SaveIO(List<object> lsData){
            return SaveIO(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>删除领退库房领退货申请单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeleteIO(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "1";
                dr["DELETE_BY"] = dr["UPDATE_BY"];
                dr["DELETE_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","1",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                // After the soft delete and its log, DOIoDelete receives the master table.
                // DeleteOO has no such step, so changing DOIoDelete does not affect that family.
                BusiUtils.DOIoDelete(dt,IDA);

                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>保存库房领退货申请单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SaveIO(List<object> lsData,string DbType,string DbConn)
        {
            string sheet_code = string.Empty,sheet_type=string.Empty;
            string user_id = string.Empty,opr_date=string.Empty;
            string master_id = string.Empty;
            // isAdd stays true when this call generates the SHEET_CODE and becomes false when the
            // caller supplied one. DOIoSave receives it after both tables and the log are written.
            bool isAdd = true;//来区别账面库存 numinfo字段是否生成
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = new DataTable();
                DataTable dtDetail = new DataTable();
                dt = (DataTable)lsData[0];
                if(lsData.Count>1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "0";//保存:状态标记为10061013
                // Forces SHEET_TYPE to 10061013 and resets OPER_STATUS to "0" on every save.
                // SAVE_BY and SAVE_DATE receive the string copies user_id and opr_date rather than
                // the raw column values.
                dr["SHEET_TYPE"] = "10061013";
                user_id = dr["UPDATE_BY"].ToString();
                opr_date = dr["UPDATE_DATE"].ToString();
                dr["SAVE_BY"] = user_id;
                dr["SAVE_DATE"] = opr_date;
                if(dr["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_SHEET_MASTER");
                    dr["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(dr["SHEET_CODE"]==null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
                {
                    sheet_type = dr["SHEET_TYPE"].ToString();
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    dr["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = dr["SHEET_CODE"].ToString();
                    isAdd = false;
                }
                IDA.Open(true);

                Entity eDt = new Entity(dt);
                eDt.Save(IDA);//对主表SAVE

                //子表
                master_id = dr["MASTER_ID"].ToString();
                int rowNo = 0;
                for(int i=0;i<dtDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtDetail.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_SHEET_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    drDetail["ORDER_ID"] = rowNo;
                }
                if(dtDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }

                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,master_id,"0","0",user_id,user_id,"");
                //物品批次
                BusiUtils.DOIoSave(isAdd,dt,IDA);
                // DOIoSave is the last database step before Complete, called with isAdd and the
                // master table.
                IDA.Complete();
                eDt = null;
                dt = null;
                dtDetail = null;
            }
            lsData = null;
            return sheet_code;
        }

        /////<summary>审核库房领退货申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string AuditIO(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "2";
                dr["AUDIT_BY"] = dr["UPDATE_BY"];
                dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                //审核成功日志
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","2",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                //保存到 物品批次表 主表数据
                BusiUtils.DOIoAudit(dt,IDA);
                //批量处理审批流程
                DBAccess.BusiUtils.BatchAudit(dt,IDA);
                //业务库存信息表
                DBAccess.BusiUtils.BatchAcct(dt,IDA);

                // The follow-ups differ from AuditOO only in their first step: DOIoAudit instead
                // of DOOoAudit, then the same BatchAudit and BatchAcct. All of them run before
                // Complete.
                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }


        /////<summary>删除盘点领退货申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string DeleteOT(List<object> lsData){
            return DeleteOT(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>审核盘点领退货申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string AuditOT(List<object> lsData){
            return AuditOT(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>保存盘点领退货申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string SaveOT(List<object> lsData){
            return SaveOT(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>删除盘点领退货申请单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeleteOT(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "1";
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                // DeleteOT does not stamp DELETE_BY or DELETE_DATE, but it does call DOIoDelete.
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","1",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                BusiUtils.DOIoDelete(dt,IDA);

                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>保存盘点领退货申请单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SaveOT(List<object> lsData,string DbType,string DbConn)
        {
            string sheet_code = string.Empty,sheet_type=string.Empty;
            string user_id = string.Empty,opr_date=string.Empty;
            string master_id = string.Empty;
            bool isAdd = true;//来区别账面库存 numinfo字段是否生成
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = new DataTable();
                DataTable dtDetail = new DataTable();
                dt = (DataTable)lsData[0];
                if(lsData.Count>1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "0";//保存:状态标记为10061041
                // Forces SHEET_TYPE to 10061041. Otherwise it follows SaveIO step for step,
                // including passing isAdd to DOIoSave, except that SAVE_BY and SAVE_DATE are not
                // stamped.
                dr["SHEET_TYPE"] = "10061041";
                user_id = dr["UPDATE_BY"].ToString();
                opr_date = dr["UPDATE_DATE"].ToString();
                if(dr["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_SHEET_MASTER");
                    dr["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(dr["SHEET_CODE"]==null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
                {
                    sheet_type = dr["SHEET_TYPE"].ToString();
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    dr["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = dr["SHEET_CODE"].ToString();
                    isAdd = false;
                }
                IDA.Open(true);

                Entity eDt = new Entity(dt);
                eDt.Save(IDA);//对主表SAVE

                //子表
                master_id = dr["MASTER_ID"].ToString();
                int rowNo = 0;
                for(int i=0;i<dtDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtDetail.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_SHEET_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    drDetail["ORDER_ID"] = rowNo;
                }
                if(dtDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }

                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,master_id,"0","0",user_id,user_id,"");
                //物品批次
                BusiUtils.DOIoSave(isAdd,dt,IDA);
                IDA.Complete();
                eDt = null;
                dt = null;
                dtDetail = null;
            }
            lsData = null;
            return sheet_code;
        }

        /////<summary>审核盘点领退货申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string AuditOT(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "2";
                dr["AUDIT_BY"] = dr["UPDATE_BY"];
                dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                //审核成功日志
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","2",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                //保存到 物品批次表 主表数据
                BusiUtils.DOIoAudit(dt,IDA);
              
                // Only DOIoAudit follows the audit log here. Unlike AuditIO, no BatchAudit or
                // BatchAcct call is made.
                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>保存盘点初始化单据</summary>
        ///<param name="lsData">数据</param>
        ///<returns>成功操作数.</returns>
        public static string SavePdInit(List<object> lsData)
        {
            return SavePdInit(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }
        
        ///<summary>保存盘点场次</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SaveCR(List<object> lsData)
        {
            return SaveCR(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>删除盘点场次</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string DeleteCR(List<object> lsData){
            return DeleteCR(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>保存盘点初始化单据</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SavePDProcess(List<object> lsData)
        {
            return SavePDProcess(lsData, Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>删除盘点初始化单据</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string DeletePDProcess(List<object> lsData){
            return DeletePDProcess(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>审核盘点初始化单据</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string AuditPDProcess(List<object> lsData){
            return AuditPDProcess(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>库房初始化盘点审核(有原来库存检查)</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string InitAuditPDProcess(List<object> lsData){
            return InitAuditPDProcess(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /// <summary>
        /// Forwards to the three-argument BlankPDInit with Config's default database type and
        /// connection.
        /// </summary>
        public static string BlankPDInit(List<object> lsData)
        {
            return BlankPDInit(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        ///<summary>保存盘点初始化单据</summary>
        ///<param name="lsData">数据</param>
        ///<returns>成功操作数.</returns>
        public static string SavePdInit(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userId = string.Empty,operDate=string.Empty;
            DataTable dt = new DataTable();
            dt = (DataTable)lsData[0];
            DataRow dr = dt.Rows[0];

            dr["OPER_STATUS"] = "0";//保存:状态标记为10061009
            // sheetType is only a local here. No SHEET_TYPE column is written on the row, and
            // 10061009 is used solely as the argument to GetSheetCode when CHECK_CODE is empty.
            sheetType = "10061009";
            userId = dr["UPDATE_BY"].ToString();
            operDate = dr["UPDATE_DATE"].ToString();
            dr["SAVE_BY"] = dr["UPDATE_BY"];
            dr["SAVE_DATE"] = dr["UPDATE_DATE"];
            //保存时候没传 UUID过来的
            if(dr["CHECK_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["CHECK_ID"])))
            {
                //序列
                Sequence seq = new Sequence("S_IT_CHECK_INIT");
                // In this check-init table, CHECK_ID takes the place of MASTER_ID and is drawn
                // from S_IT_CHECK_INIT when missing. CHECK_CODE likewise takes the place of
                // SHEET_CODE.
                dr["CHECK_ID"] = seq.NextValue;//获取MASTER_ID
            }
            //MASTER_CODE
            if(dr["CHECK_CODE"]==null || string.IsNullOrEmpty(dr["CHECK_CODE"].ToString()))
            {
                // GetSheetCode receives 10061009 and the saving user's id. The result is stored in
                // CHECK_CODE before the master save and returned at the end.
                sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType,userId);//获取单号
                dr["CHECK_CODE"] = sheetCode;//单号赋值
            }
            else
            {
                sheetCode = dr["CHECK_CODE"].ToString();
            }
            IDA.Open(true);

            Entity eDt = new Entity(dt);
            // checkId is read after the master save, so a newly drawn CHECK_ID and a supplied one
            // reach the Added range rows and the init log in the same way.
            eDt.Save(IDA);//对主表SAVE
            //业务主键
            string checkId = dr["CHECK_ID"].ToString();

            // CHECK_RANGE decides which detail table, if any, is written. "3" saves lsData[1] with
            // FLOW_IDs from S_IT_CHECK_SUM, and "4" saves lsData[1] with FLOW_IDs from
            // S_IT_CHECK_CATE. Any other value, including a DBNull read as "", skips detail
            // handling and never reads lsData[1].
            string checkRange = dr["CHECK_RANGE"].ToString();
            if(checkRange.Equals("3"))//盘点汇总
            {
                //盘物 导入场次明细表
                DataTable dtSum = new DataTable();
                dtSum = (DataTable)lsData[1];
                for(int i=0;i<dtSum.Rows.Count;i++)
                {
                    DataRow drDetail = dtSum.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added)
                    {
                        drDetail["CHECK_ID"] = checkId;
                        drDetail["CREATE_BY"] = userId;
                        drDetail["CREATE_DATE"] = operDate;
                        drDetail["UPDATE_BY"] = userId;
                        drDetail["UPDATE_DATE"] = operDate;
                    }
                    if(drDetail.RowState == DataRowState.Modified)
                    {
                        drDetail["UPDATE_BY"] = userId;
                        drDetail["UPDATE_DATE"] = operDate;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_CHECK_SUM");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                }
                // Rows.Count counts Deleted rows too, so a table holding only removals is still
                // passed to Save.
                if(dtSum.Rows.Count>0)//为0时,盘种将其删除
                {
                    Entity eDetail = new Entity(dtSum);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }
            }

            if(checkRange.Equals("4"))//按分类的时候
            {
                //盘物 导入场次明细表
                DataTable dtSumCate = new DataTable();
                // With CHECK_RANGE "4", lsData[1] holds the category rows instead of the summary
                // rows. In either range the list must have a second element, because no Count
                // check guards the read.
                dtSumCate = (DataTable)lsData[1];
                for(int i=0;i<dtSumCate.Rows.Count;i++)
                {
                    DataRow drDetail = dtSumCate.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added)
                    {
                        drDetail["CHECK_ID"] = checkId;
                        drDetail["CREATE_BY"] = userId;
                        drDetail["CREATE_DATE"] = operDate;
                        drDetail["UPDATE_BY"] = userId;
                        drDetail["UPDATE_DATE"] = operDate;
                    }
                    if(drDetail.RowState == DataRowState.Modified)
                    {
                        drDetail["UPDATE_BY"] = userId;
                        drDetail["UPDATE_DATE"] = operDate;
                    }                          
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_CHECK_CATE");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                }
                if(dtSumCate.Rows.Count>0)//为0时,盘种将其删除
                {
                    Entity eCate = new Entity(dtSumCate);//SAVE子表
                    eCate.Save(IDA);
                    eCate =null;
                }
            }

            //盘物 导入盘点明细表
            BusiUtils.DOCheckInit(dt,IDA);
            //盘物 初始化场次日志
            IDA.Execute(SqlText.insertItCheckInitStatusLog.ToUpper(),0,checkId,"0","0",userId,userId,"");
            // DOCheckInit runs after the master and any range table are saved, and the init status
            // log with "0","0" is written after it. Complete follows, and the generated or
            // supplied CHECK_CODE is returned from inside the using block.
            IDA.Complete();
            return sheetCode;
            }
        }

        ///<summary>保存盘点场次</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SaveCR(List<object> lsData,string DbType,string DbConn)
        {
            string sheet_code = string.Empty,sheet_type=string.Empty;
            string user_id = string.Empty,opr_date=string.Empty;
            string master_id = string.Empty;
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = new DataTable();
                DataTable dtDetail = new DataTable();
                dt = (DataTable)lsData[0];
                if(lsData.Count>1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "0";//保存:状态标记为10061010
                // Forces SHEET_TYPE to 10061010. Master and detail ids are drawn from
                // S_IT_CHECK_MASTER and S_IT_CHECK_DETAIL.
                dr["SHEET_TYPE"] = "10061010";
                user_id = dr["UPDATE_BY"].ToString();
                opr_date = dr["UPDATE_DATE"].ToString();
                dr["SAVE_BY"] = dr["UPDATE_BY"];
                dr["SAVE_DATE"] = dr["UPDATE_DATE"];
                if(dr["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_CHECK_MASTER");
                    dr["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(dr["SHEET_CODE"]==null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
                {
                    sheet_type = dr["SHEET_TYPE"].ToString();
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    dr["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = dr["SHEET_CODE"].ToString();
                }
                IDA.Open(true);

                Entity eDt = new Entity(dt);
                eDt.Save(IDA);//对主表SAVE

                //子表
                master_id = dr["MASTER_ID"].ToString();
                int rowNo = 0;
                for(int i=0;i<dtDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtDetail.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_CHECK_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    drDetail["ORDER_ID"] = rowNo;
                }
                if(dtDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }
                // DOSaveCR runs after both tables are saved and before the check status log.
                // DeleteCR calls the same method after its soft delete, so a change to DOSaveCR
                // affects both paths.
                BusiUtils.DOSaveCR(dt, IDA);
                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItCheckStatusLog.ToUpper(),0,master_id,"0","0",user_id,user_id,"");
                IDA.Complete();

                eDt = null;
                dt = null;
                dtDetail = null;
            }
            lsData = null;
            return sheet_code;
        }

        ///<summary>删除盘点场次</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeleteCR(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "1";
                dr["DELETE_BY"] = dr["UPDATE_BY"];
                dr["DELETE_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                BusiUtils.DOSaveCR(dt, IDA);
                // The check status log records "0","1" for this soft delete, after DOSaveCR has
                // already run on the updated master table.
                IDA.Execute(SqlText.insertItCheckStatusLog.ToUpper(),0,dr["MASTER_ID"],"0","1",dr["UPDATE_BY"],dr["UPDATE_BY"],"");

                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>保存盘点初始化单据</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SavePDProcess(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                string sheetCode = string.Empty;
                string userId = string.Empty,operDate=string.Empty;
                string cId = string.Empty;

                DataTable dt = new DataTable();
                DataTable dtD = new DataTable();
                dt = (DataTable)lsData[0];
                // Both lsData[0] and lsData[1] are required. The list indexer throws
                // ArgumentOutOfRangeException if the second table is absent.
                dtD = (DataTable)lsData[1];

                /*主表赋值*/
                DataRow dr = dt.Rows[0];
                userId = dr["UPDATE_BY"].ToString();
                operDate = dr["UPDATE_DATE"].ToString();
                // The returned code is CHECK_CODE as the caller sent it; this method never
                // generates one. A DBNull code therefore comes back as an empty string.
                sheetCode = dr["CHECK_CODE"].ToString();

                // OPER_STATUS is not touched here, so the master keeps whatever status the
                // caller's row holds, even though the log below records "0","0".
                dr["SAVE_BY"] = dr["UPDATE_BY"];
                dr["SAVE_DATE"] = dr["UPDATE_DATE"];
                if(dr["CHECK_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["CHECK_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_CHECK_INIT");
                    dr["CHECK_ID"] = seq.NextValue;//MASTER_ID
                }

                IDA.Open(true);

                Entity eD = new Entity(dt);
                eD.Save(IDA);//对主表SAVE

                /*子表*/
                cId = dr["CHECK_ID"].ToString();
                // Only Modified rows get fresh UPDATE_* stamps. Added rows receive neither
                // CHECK_ID nor CREATE_* values here, so they are saved with what the caller put in
                // them. FLOW_ID is filled from S_IT_CHECK_SUM when missing.
                for (int i = 0; i < dtD.Rows.Count; i++)
                {
                    DataRow drD = dtD.Rows[i];
                    if (drD.RowState == DataRowState.Modified)
                    {
                        drD["UPDATE_BY"] = userId;
                        drD["UPDATE_DATE"] = operDate;
                    }
                    if(drD["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drD["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_CHECK_SUM");
                        drD["FLOW_ID"] = seq.NextValue;
                    }
                }

                Entity eDetail = new Entity(dtD);
                // Here the init status log is executed before the detail Save, the reverse of the
                // sheet methods. Both still run before Complete.
                IDA.Execute(SqlText.insertItCheckInitStatusLog.ToUpper(),0, cId, "0", "0", userId, userId, "");
                eDetail.Save(IDA);
                IDA.Complete();
                // Returns from inside the using block; Dispose still runs on IDA as the method
                // exits.
                return sheetCode;
            }
        }

        ///<summary>删除盘点初始化单据</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeletePDProcess(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "1";
                dr["DELETE_BY"] = dr["UPDATE_BY"];
                dr["DELETE_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                // DOPDDelete runs between the master save and the log insert. The log is keyed by
                // CHECK_ID rather than MASTER_ID.
                BusiUtils.DOPDDelete(dt, IDA);

                // UPDATE_BY is passed as strings here, whereas the sheet delete methods pass the
                // raw column values.
                IDA.Execute(SqlText.insertItCheckInitStatusLog.ToUpper(),0,dr["CHECK_ID"],"0","1",dr["UPDATE_BY"].ToString(),dr["UPDATE_BY"].ToString(),"");

                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>审核盘点初始化单据</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string AuditPDProcess(List<object> lsData,string DbType,string DbConn)
        {
            // The table is cast before the IDataAccess is created, so a wrong lsData[0] throws
            // before any data-access object exists.
            DataTable dt = (DataTable)lsData[0];
            string userId = string.Empty,operDate=string.Empty;
            string cId = string.Empty;
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                Entity eD = new Entity(dt);
                DataRow dr = dt.Rows[0];
                cId = dr["CHECK_ID"].ToString();
                dr["OPER_STATUS"] = "2";//审核通过
                dr["AUDIT_BY"] = dr["UPDATE_BY"];
                dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
                userId = dr["UPDATE_BY"].ToString();
                operDate = dr["UPDATE_DATE"].ToString();

                IDA.Open(true);

                eD.Save(IDA);
                // The log goes in right after the master save and before DOPDAudit. It carries
                // "0","2" and the CHECK_ID.
                IDA.Execute(SqlText.insertItCheckInitStatusLog.ToUpper(), 0, cId, "0", "2", userId, userId, "");
                BusiUtils.DOPDAudit(dt, IDA);
                // This audit uses the BatchAudit and BatchAcct overloads that also take a sheet
                // type and passes 10061010 explicitly. Both run after DOPDAudit.
                DBAccess.BusiUtils.BatchAudit(dt, "10061010", IDA);
                DBAccess.BusiUtils.BatchAcct(dt, "10061010", IDA);
                IDA.Complete();
            }
            return "1";   
        }

        //盘点初始化审核
        ///<summary>库房初始化盘点审核</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string InitAuditPDProcess(List<object> lsData,string DbType,string DbConn)
        {
            DataTable dt = (DataTable)lsData[0];
            string cId = string.Empty;
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                Entity eD = new Entity(dt);
                DataRow dr = dt.Rows[0];
                cId = dr["CHECK_ID"].ToString();
                // Sets NUM1 to "1" and saves. OPER_STATUS, the AUDIT_* fields and the status log
                // are left alone, and no BusiUtils call runs.
                dr["NUM1"] = "1";
                IDA.Open(true);

                // This Save and the Complete below are the only database calls in the method.
                eD.Save(IDA);

                IDA.Complete();
            }
            return "1";   
        }

        ///<summary>保存盘点初始化单据</summary>
        ///<param name="lsData">数据</param>
        ///<returns>成功操作数.</returns>
        public static string BlankPDInit(List<object> lsData, string DbType, string DbConn)
        {
            string sheetCode = string.Empty;
            string sheetType = string.Empty;
            string userId = string.Empty, operDate = string.Empty;
            // Expects four tables in lsData: [0] the check-init master, [1] an outgoing sheet
            // master, [2] its detail rows and [3] report rows. All four are written on one IDA
            // before one Complete.
            using (IDataAccess IDA = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dt = new DataTable();
                dt = (DataTable)lsData[0];
                Entity eDt = new Entity(dt);
                DataRow dr = dt.Rows[0];
                string checkId = dr["CHECK_ID"].ToString();

                // OPER_STATUS becomes "3", and the init log records the move with "2","3". This is
                // the one log call in the class whose first code is not "0".
                dr["OPER_STATUS"] = "3";//报告生成完毕

                userId = dr["UPDATE_BY"].ToString();
                operDate = dr["UPDATE_DATE"].ToString();

                IDA.Open(true);

                // The check-init master is saved before lsData[1] is even cast. A bad sheet table
                // therefore throws after this Save has run but before Complete.
                eDt.Save(IDA);

                //日志需要插入 1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItCheckInitStatusLog.ToUpper(), 0, checkId, "2", "3", userId, userId, "");

                //出库单
                DataTable dtIo = new DataTable();
                DataTable dtIoDetail = new DataTable();
                dtIo = (DataTable)lsData[1];
                dtIoDetail = (DataTable)lsData[2];
                DataRow drIo = dtIo.Rows[0];
                // The sheet built from lsData[1] is stored as already audited with SHEET_TYPE
                // 10061014, the same treatment AuditStyleOO gives its sheets.
                drIo["OPER_STATUS"] = "2";
                drIo["SHEET_TYPE"] = "10061014";
                drIo["SAVE_BY"] = drIo["UPDATE_BY"];
                drIo["SAVE_DATE"] = drIo["UPDATE_DATE"];
                drIo["AUDIT_BY"] = drIo["UPDATE_BY"];
                drIo["AUDIT_DATE"] = drIo["UPDATE_DATE"];
                // userId and operDate switch to the sheet row's values. The sheet's new detail
                // rows and its log then carry that row's UPDATE_BY/UPDATE_DATE rather than the
                // check-init row's.
                userId = drIo["UPDATE_BY"].ToString();
                operDate = drIo["UPDATE_DATE"].ToString();
                if (drIo["MASTER_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drIo["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_SHEET_MASTER");
                    drIo["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if (drIo["SHEET_CODE"] == null || string.IsNullOrEmpty(drIo["SHEET_CODE"].ToString()))
                {
                    sheetType = drIo["SHEET_TYPE"].ToString();
                    // sheetCode is set here, but the method returns "1", so the generated code is
                    // not passed back to the caller.
                    sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userId);//获取单号
                    drIo["SHEET_CODE"] = sheetCode;//单号赋值
                }
                else
                {
                    sheetCode = drIo["SHEET_CODE"].ToString();
                }
                Entity eDtIo = new Entity(dtIo);
                eDtIo.Save(IDA);//对主表SAVE
                //出库单子表
                string masterId = drIo["MASTER_ID"].ToString();
                int rowNo = 0;
                for (int i = 0; i < dtIoDetail.Rows.Count; i++)
                {
                    DataRow drDetail = dtIoDetail.Rows[i];
                    if (drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (drDetail.RowState == DataRowState.Added)
                    {
                        drDetail["MASTER_ID"] = masterId;
                        drDetail["CREATE_BY"] = userId;
                        drDetail["CREATE_DATE"] = operDate;
                        drDetail["UPDATE_BY"] = userId;
                        drDetail["UPDATE_DATE"] = operDate;
                    }
                    if (drDetail.RowState == DataRowState.Modified)
                    {
                        drDetail["UPDATE_BY"] = userId;
                        drDetail["UPDATE_DATE"] = operDate;
                    }
                    if (drDetail["FLOW_ID"] == null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_SHEET_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo + 1;
                    // ORDER_ID numbering starts at 1 for this sheet's detail rows and counts only
                    // rows that are not Deleted.
                    drDetail["ORDER_ID"] = rowNo;
                }
                if (dtIoDetail.Rows.Count > 0)
                {
                    Entity eDetail = new Entity(dtIoDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail = null;
                }
                //单据审核状态，物品批次修改
                BusiUtils.DOOoAudit(dtIo, IDA);
                //批量处理审批流程 一步完成
                DBAccess.BusiUtils.BatchAudit(dtIo, IDA);
                //业务库存信息表
                DBAccess.BusiUtils.BatchAcct(dtIo, IDA);

                // The sheet status log is written after DOOoAudit, BatchAudit and BatchAcct,
                // whereas AuditStyleOO writes its log before those calls.
                IDA.Execute(SqlText.insertItSheetStatusLog.ToUpper(), 0, masterId, "0", "2", userId, userId, "");

                //盘物报告表
                DataTable dtPR = new DataTable();
                // lsData[3] goes straight to Entity.Save. No stamps, ids or status changes are
                // applied to it here.
                dtPR = (DataTable)lsData[3];
                Entity ePR = new Entity(dtPR);
                ePR.Save(IDA);

                IDA.Complete();

            }
            // Returns "1" once Complete has run, not any of the codes handled above.
            return "1";

        }
        
        //!^^^^ 领退货单表 ^^^^!

        /////<summary>删除领退货节点申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string DeleteJC(List<object> lsData){
            return DeleteJC(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>审核领退货节点申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string AuditJC(List<object> lsData){
            return AuditJC(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>保存领退货节点申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string SaveJC(List<object> lsData){
            return SaveJC(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>删除领退货节点申请单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeleteJC(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "1";
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                // insertItItemStoreStatusLog takes five arguments: the master id, "0","1", then
                // the user twice. It has no leading 0 and no trailing empty string, unlike the
                // sheet log.
                IDA.Execute(SqlText.insertItItemStoreStatusLog.ToUpper(),dr["MASTER_ID"],"0","1",dr["UPDATE_BY"],dr["UPDATE_BY"]);

                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>保存领退货节点申请单</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SaveJC(List<object> lsData,string DbType,string DbConn)
        {
            string sheet_code = string.Empty,sheet_type=string.Empty;
            string user_id = string.Empty,opr_date=string.Empty;
            string master_id = string.Empty;
            bool isAdd = true;//来区别账面库存 numinfo字段是否生成
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = new DataTable();
                DataTable dtDetail = new DataTable();
                dt = (DataTable)lsData[0];
                if(lsData.Count>1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "0";//保存:状态标记为10061071
                // Forces SHEET_TYPE to 10061071. Ids come from S_IT_ITEM_STORE_MASTER and
                // S_IT_ITEM_STORE_DETAIL, and no SAVE_* stamps or BusiUtils call follow the save.
                dr["SHEET_TYPE"] = "10061071";
                user_id = dr["UPDATE_BY"].ToString();
                opr_date = dr["UPDATE_DATE"].ToString();
                if(dr["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_ITEM_STORE_MASTER");
                    dr["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(dr["SHEET_CODE"]==null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
                {
                    sheet_type = dr["SHEET_TYPE"].ToString();
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    dr["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = dr["SHEET_CODE"].ToString();
                    isAdd = false;
                }
                IDA.Open(true);

                Entity eDt = new Entity(dt);
                eDt.Save(IDA);//对主表SAVE

                //子表
                master_id = dr["MASTER_ID"].ToString();
                int rowNo = 0;
                for(int i=0;i<dtDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtDetail.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_ITEM_STORE_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    drDetail["ORDER_ID"] = rowNo;
                }
                if(dtDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }

                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItItemStoreStatusLog.ToUpper(),master_id,"0","0",user_id,user_id);

                IDA.Complete();
                eDt = null;
                dt = null;
                dtDetail = null;
            }
            lsData = null;
            return sheet_code;
        }

        /////<summary>审核领退货节点申请单</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string AuditJC(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "2";
                dr["AUDIT_BY"] = dr["UPDATE_BY"];
                dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                //审核成功日志
                IDA.Execute(SqlText.insertItItemStoreStatusLog.ToUpper(),dr["MASTER_ID"],"0","2",dr["UPDATE_BY"],dr["UPDATE_BY"]);

                //处理采购计划表、采购入库明细表、采购合同明细表中的计划数
                BusiUtils.DOJcAudit(dt,IDA);
                // DOJcAudit runs after the five-argument status log. AuditLQ calls the same
                // method, so a change to it affects both audits.
                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        /////<summary>删除领退货物品权限</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string DeleteLQ(List<object> lsData){
            return DeleteLQ(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>审核领退货物品权限</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string AuditLQ(List<object> lsData){
            return AuditLQ(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        /////<summary>保存领退货物品权限</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string SaveLQ(List<object> lsData){
            return SaveLQ(lsData,Config._DefaultDbType,Config._DefaultDbConn);
        }

        ///<summary>删除领退货物品权限</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string DeleteLQ(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "1";
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                // Same soft delete as DeleteJC: only OPER_STATUS "1" on the master, then the
                // five-argument item-store log with "0","1".
                IDA.Execute(SqlText.insertItItemStoreStatusLog.ToUpper(),dr["MASTER_ID"],"0","1",dr["UPDATE_BY"],dr["UPDATE_BY"]);

                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }

        ///<summary>保存领退货物品权限</summary>
        ///<param name="lsData">入出库单数据</param>
        ///<returns>成功操作数.</returns>
        public static string SaveLQ(List<object> lsData,string DbType,string DbConn)
        {
            string sheet_code = string.Empty,sheet_type=string.Empty;
            string user_id = string.Empty,opr_date=string.Empty;
            string master_id = string.Empty;
            bool isAdd = true;//来区别账面库存 numinfo字段是否生成
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = new DataTable();
                DataTable dtDetail = new DataTable();
                dt = (DataTable)lsData[0];
                if(lsData.Count>1)
                {
                    dtDetail = (DataTable)lsData[1];
                }
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "0";//保存:状态标记为10061072
                dr["SHEET_TYPE"] = "10061072";
                // IO_TYPE is set to "0" on every save, including saves of a sheet that already has
                // a code. SHEET_TYPE is forced to 10061072, and the sequences and log match
                // SaveJC.
                dr["IO_TYPE"] = "0";//添加的标志
                user_id = dr["UPDATE_BY"].ToString();
                opr_date = dr["UPDATE_DATE"].ToString();
                if(dr["MASTER_ID"]==null || string.IsNullOrEmpty(Utils.ToString(dr["MASTER_ID"])))
                {
                    //序列
                    Sequence seq = new Sequence("S_IT_ITEM_STORE_MASTER");
                    dr["MASTER_ID"] = seq.NextValue;//获取MASTER_ID
                }
                //MASTER_CODE
                if(dr["SHEET_CODE"]==null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
                {
                    sheet_type = dr["SHEET_TYPE"].ToString();
                    sheet_code = DBAccess.BusiUtils.GetSheetCode(sheet_type,user_id);//获取单号
                    dr["SHEET_CODE"] = sheet_code;//单号赋值
                }
                else
                {
                    sheet_code = dr["SHEET_CODE"].ToString();
                    isAdd = false;
                }
                IDA.Open(true);

                Entity eDt = new Entity(dt);
                eDt.Save(IDA);//对主表SAVE

                //子表
                master_id = dr["MASTER_ID"].ToString();
                int rowNo = 0;
                for(int i=0;i<dtDetail.Rows.Count;i++)
                {
                    DataRow drDetail = dtDetail.Rows[i];
                    if(drDetail.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if(drDetail.RowState == DataRowState.Added){
                        drDetail["MASTER_ID"] = master_id;
                        drDetail["CREATE_BY"] = user_id;
                        drDetail["CREATE_DATE"] = opr_date;
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail.RowState == DataRowState.Modified){
                        drDetail["UPDATE_BY"] = user_id;
                        drDetail["UPDATE_DATE"] = opr_date;
                    }
                    if(drDetail["FLOW_ID"]==null || string.IsNullOrEmpty(Utils.ToString(drDetail["FLOW_ID"])))
                    {
                        Sequence seq = new Sequence("S_IT_ITEM_STORE_DETAIL");
                        drDetail["FLOW_ID"] = seq.NextValue;
                    }
                    rowNo = rowNo+1;
                    drDetail["ORDER_ID"] = rowNo;
                }
                if(dtDetail.Rows.Count>0)
                {
                    Entity eDetail = new Entity(dtDetail);//SAVE子表
                    eDetail.Save(IDA);
                    eDetail =null;
                }

                //1,新建单据 IO_TYPE
                IDA.Execute(SqlText.insertItItemStoreStatusLog.ToUpper(),master_id,"0","0",user_id,user_id);

                IDA.Complete();
                eDt = null;
                dt = null;
                dtDetail = null;
            }
            lsData = null;
            return sheet_code;
        }

        /////<summary>审核领退货物品权限</summary>
        /////<param name="lsData">入出库单数据</param>
        /////<returns>成功操作数.</returns>
        public static string AuditLQ(List<object> lsData,string DbType,string DbConn)
        {
            using(IDataAccess IDA = DbFactory.GetDbAccess(DbType,DbConn))
            {
                DataTable dt = (DataTable)lsData[0];
                DataRow dr = dt.Rows[0];
                dr["OPER_STATUS"] = "2";
                dr["AUDIT_BY"] = dr["UPDATE_BY"];
                dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
                Entity eDt = new Entity(dt);
                IDA.Open(true);

                eDt.Save(IDA);
                //审核成功日志
                IDA.Execute(SqlText.insertItItemStoreStatusLog.ToUpper(),dr["MASTER_ID"],"0","2",dr["UPDATE_BY"],dr["UPDATE_BY"]);

                //处理采购计划表、采购入库明细表、采购合同明细表中的计划数
                BusiUtils.DOJcAudit(dt,IDA);
                // Follows the same steps as AuditJC: status "2", AUDIT_* stamps, the five-argument
                // log, DOJcAudit, then Complete.
                IDA.Complete();
                eDt = null;
                dt = null;
            }
            lsData = null;
            return "1";
        }
    }
}
