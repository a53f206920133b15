/*
 * Saves users, organisations, role menu purviews and batches of uploaded-file SQL, each in one
 * database session opened with Open(true) and finished with Complete. Every operation has two
 * overloads: one uses Config's default database type and connection, the other takes them
 * explicitly. Inputs arrive as a List<object> whose items are cast by position: DataTables wrapped
 * in Entity for the save methods, and a SQL-to-parameter dictionary for uploads. Saving a new
 * organisation also adds user mappings and, for most organisation types, a storage, user and
 * account row built from the SqlText statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using TWays.Data;
using TWays.Core;

namespace Soldafen.Service.DBAccess.Sys
{
    public class BusiManage
    {
        #region 用户管理

        /// <summary>
        /// 保存用户信息
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveUser(List<object> lsData)
        {
            return SaveUser(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存用户信息
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveUser(List<object> lsData, string DbType, string DbConn)
        {
            int iResult = 0;
            // Complete is reached only after every step returns; an exception from Save or Execute
            // leaves the using block without it, and Dispose still runs.
            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // lsData[0] must be a DataTable, because the as cast turns any other type into
                // null before it reaches Entity.
                Entity entity = new Entity(lsData[0] as DataTable);
                db.Open(true);
                iResult = entity.Save(db);
                //默认用户品牌权限
                iResult += db.Execute(DBAccess.SqlText.insertUserBrandPurview);
                db.Complete();
                entity = null;
            }
            lsData = null;
            return iResult.ToString();
        }
        #endregion

        #region 组织管理
        /// <summary>
        /// 保存组织数据，并赋予登录用户的权限
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveOrg(List<object> lsData)
        {
            return SaveOrg(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存组织数据，并赋予登录用户的权限
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveOrg(List<object> lsData, string DbType, string DbConn)
        {
            string OrgId = string.Empty;
            string OrgCode = string.Empty;
            string OrgName = string.Empty;
            string OrgType = string.Empty;
            string loginUid = string.Empty;
            bool isAdd = false;
            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                Entity entity = new Entity(lsData[0] as DataTable);
                DataRow dr = entity.EntitySet.Rows[0];
                // A missing or empty ORG_ID marks the row as new, and it is filled from sequence
                // S_GM_ORG before Save, so the saved row and the follow-up inserts share one id.
                // An existing id skips all follow-ups, and the method then returns an empty
                // string.
                if (dr["ORG_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["ORG_ID"])))
                {
                    Sequence seq = new Sequence("S_GM_ORG");
                    dr["ORG_ID"] = seq.NextValue;
                    isAdd = true;
                }
                db.Open(true);
                int iResult = entity.Save(db);
                if (isAdd)
                {
                    OrgId = dr["ORG_ID"].ToString();
                    OrgCode = dr["ORG_CODE"].ToString();
                    OrgName = dr["ORG_NAME"].ToString();
                    OrgType = dr["ORG_TYPE"].ToString();
                    // The saved row's UPDATE_BY becomes both creator and updater of every
                    // generated row.
                    loginUid = dr["UPDATE_BY"].ToString();
                    //默认分管比例
                    db.Execute(SqlText.insertGrUserOrg.ToUpper(), new object[] { OrgId, loginUid, loginUid });

                    // Two organisation types skip storage, user and account creation; every other
                    // type gets each of them unless a row with code OrgCode already exists.
                    if (OrgType != "10011002" && OrgType != "10011003")
                    {
                        //新建仓库
                        DataSet ds1 = db.Query(SqlText.selectBmStorageByCode.ToUpper(), new string[] { OrgCode });
                        // A null DataSet or an empty first table counts as no existing storage,
                        // which is the only case that inserts one.
                        if (ds1 == null || !(ds1.Tables[0].Rows.Count > 0))
                        {
                            // For an org named Nord the storage becomes "Nord仓库", passed both as
                            // the name and as the source for the pinyin filter.
                            string storageName = OrgName + "仓库";
                            db.Execute(SqlText.insertBmStorage.ToUpper(), new object[] { OrgCode, storageName, storageName, OrgId, loginUid, loginUid });
                        }
                        //新建用户
                        DataSet ds2 = db.Query(SqlText.selectGmUserByCode.ToUpper(), new string[] { OrgCode });
                        if (ds2 == null || !(ds2.Tables[0].Rows.Count > 0))
                        {
                            // The generated user takes the organisation's code as its user code
                            // and the organisation's name as its user name.
                            db.Execute(SqlText.insertGmUser, new object[] { OrgCode, OrgName, OrgName, OrgId, loginUid, loginUid });
                        }
                        //新建对应账套
                        DataSet ds3 = db.Query(SqlText.selectFmOrgAcct.ToUpper(), new string[] { OrgCode });
                        if (ds3 == null || !(ds3.Tables[0].Rows.Count > 0))
                        {
                            db.Execute(SqlText.insertFmOrgAcct.ToUpper(), new object[] { OrgCode, OrgName, OrgName, OrgId, loginUid, loginUid });
                        }
                    }
                }
                db.Complete();
                entity = null;
            }
            lsData = null;
            // Only a newly created organisation yields a non-empty id here.
            return OrgId;
        }
        #endregion

        #region 角色管理
        /// <summary>
        /// 保存角色数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveRoleMenuPurview(List<object> lsData)
        {
            return SaveRoleMenuPurview(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存角色数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveRoleMenuPurview(List<object> lsData, string DbType, string DbConn)
        {
            // The -1 start is overwritten by the first Save, so the result is the sum of the two
            // Save results.
            int iResult = -1;
            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // lsData[0] holds the role table and lsData[1] its purview rows; both are saved on
                // the same db before Complete.
                Entity entityRole = new Entity(lsData[0] as DataTable);
                Entity entityPurview = new Entity(lsData[1] as DataTable);
                db.Open(true);
                iResult = entityRole.Save(db);
                iResult += entityPurview.Save(db);
                db.Complete();
                entityRole = null;
                entityPurview = null;
            }
            lsData = null;
            return iResult.ToString();
        }
        #endregion 角色管理

        #region 个人信息

        /// <summary>
        /// 批量导入文件(上传文件管理)
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static int UploadFiles(List<object> lsData)
        {
            return UploadFiles(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 批量导入文件(上传文件管理)
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static int UploadFiles(List<object> lsData, string DbType, string DbConn)
        {
            // Each key is an array of SQL statements and its value holds the parameter rows;
            // string[] keys compare by reference, so two arrays with equal text stay separate
            // entries.
            Dictionary<string[], object[][]> dic = lsData[0] as Dictionary<string[], object[][]>;
            int iResult = 0;
            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                db.Open(true);
                foreach (string[] sqlKey in dic.Keys)
                {
                    // Each pass overwrites iResult, so only the last executed key's result is
                    // returned, and an empty dictionary returns 0 after Complete.
                    iResult = db.Execute(sqlKey, dic[sqlKey]);
                }
                db.Complete();
                // Returning inside using still disposes db once the return value is taken.
                return iResult;
            }
        }

        #endregion
    }
}
