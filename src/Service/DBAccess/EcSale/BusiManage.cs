/*
 * Imports e-commerce master/detail data for sales orders, returns and products. Each import takes
 * two DataTables and fills in missing master and detail keys from named sequences. It copies each
 * master's key and audit values onto the detail rows that share its OTHER1 value, numbers those
 * details, then opens a data access object and saves master rows before detail rows through
 * Entity. The product import also calls BusiUtils.DeleteECProduct to remove stored rows with the
 * same PKG_BN before saving. The overloads without DbType/DbConn pass the Config defaults to the
 * full overloads.
 */
namespace Soldafen.Service.DBAccess.EcSale
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using TWays.Data;
    using TWays.Core;

    /// <summary>
    /// 业务访问数据库
    /// </summary>
    public class BusiManage
    {
        #region 导入EC信息

        /// <summary>
        /// 导入EC订单信息
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string ImportECSales( List<object> lsData)
        {
            // Delegates using Config._DefaultDbType and Config._DefaultDbConn; the overload below
            // does all the work.
            return ImportECSales(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 导入EC订单信息
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string ImportECSales(List<object> lsData, string DbType, string DbConn)
        {
            string id = string.Empty;
            string pid = string.Empty;
            string createBy = string.Empty;
            string createDate = string.Empty;
            // The access object is disposed when this block exits, also when a cast, Select or
            // Save throws; Complete is then never reached, and the exception reaches the caller
            // instead of the "1" result.
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // lsData must hold the master DataTable at index 0 and the detail DataTable at
                // index 1. A shorter list throws ArgumentOutOfRangeException, and any other
                // element type throws InvalidCastException. Both tables are modified in place.
                DataTable dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = (DataTable)lsData[1];

                for (int i = 0; i < dtMaster.Rows.Count; i++)
                {
                    DataRow dr = dtMaster.Rows[i];
                    // An existing MASTER_ID is kept; only a row without one gets the next value of
                    // sequence S_ET_SALES_MASTER, so the details linked below receive a filled
                    // key.
                    if (dr["MASTER_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["MASTER_ID"])))
                    {
                        Sequence se = new Sequence("S_ET_SALES_MASTER");
                        dr["MASTER_ID"] = se.NextValue;
                    }
                    id = dr["OTHER1"].ToString();
                    pid = dr["MASTER_ID"].ToString();
                    // Audit values come from the master's UPDATE_BY and UPDATE_DATE, converted to
                    // strings, and are written to both the CREATE_* and UPDATE_* columns of every
                    // matching detail.
                    createBy = dr["UPDATE_BY"].ToString();
                    createDate = dr["UPDATE_DATE"].ToString();
                    // Details belong to a master by equal OTHER1 text. Single quotes are doubled
                    // so the value stays one DataTable.Select literal: OTHER1 O'B gives the filter
                    // OTHER1='O''B'. Detail rows matching no master are left unchanged but stay in
                    // dtDetail and still go to the detail Entity. If two masters share an OTHER1,
                    // the later master overwrites the earlier one's values on those details.
                    DataRow[] drr = dtDetail.Select("OTHER1='" + id.Replace("'", "''") + "'");
                    // index restarts at 0 for each master, so ORDER_ID numbers that master's
                    // details 1..n in Select result order; three matches get 1, 2 and 3.
                    int index = 0;
                    for (int j = 0; j < drr.Length; j++)
                    {
                        DataRow drre = drr[j];
                        drre["MASTER_ID"] = pid;
                        drre["CREATE_BY"] = createBy;
                        drre["CREATE_DATE"] = createDate;
                        drre["UPDATE_BY"] = createBy;
                        drre["UPDATE_DATE"] = createDate;
                        // Like the master key, FLOW_ID is generated from S_ET_SALES_DETAIL only
                        // when the detail has none.
                        if (drre["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drre["FLOW_ID"])))
                        {
                            Sequence se = new Sequence("S_ET_SALES_DETAIL");
                            drre["FLOW_ID"] = se.NextValue;
                        }
                        index++;
                        drre["ORDER_ID"] = index;
                    }
                }
                // The access object is opened only after all keys and links are set in memory;
                // master rows are then saved before detail rows.
                ada.Open(true);

                Entity entMaster = new Entity(dtMaster);
                entMaster.Save(ada);
                // An empty detail table skips the detail save; an empty master table still reaches
                // the master save, with no rows.
                if (dtDetail.Rows.Count > 0)
                {
                    Entity entDetail = new Entity(dtDetail);
                    entDetail.Save(ada);
                    entDetail = null;
                }
                ada.Complete();
                dtMaster = null;
                dtDetail = null;
                entMaster = null;
            }
            lsData = null;
            // "1" is the only value returned; failures surface as exceptions.
            return "1";
        }

        /// <summary>
        /// 导入EC退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string ImportECRet(List<object> lsData)
        {
            // Same delegation to the configured default database type and connection.
            return ImportECRet(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 导入EC退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string ImportECRet(List<object> lsData, string DbType, string DbConn)
        {
            string id = string.Empty;
            string pid = string.Empty;
            string createBy = string.Empty;
            string createDate = string.Empty;
            // Same flow as ImportECSales, differing only in sequence names:
            // S_ET_AFTER_SALES_MASTER for MASTER_ID and S_ET_AFTER_SALES_DETAIL for FLOW_ID.
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = (DataTable)lsData[1];
                for (int i = 0; i < dtMaster.Rows.Count; i++)
                {
                    DataRow dr = dtMaster.Rows[i];
                    if (dr["MASTER_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["MASTER_ID"])))
                    {
                        Sequence se = new Sequence("S_ET_AFTER_SALES_MASTER");
                        dr["MASTER_ID"] = se.NextValue;
                    }
                    id = dr["OTHER1"].ToString();
                    pid = dr["MASTER_ID"].ToString();
                    createBy = dr["UPDATE_BY"].ToString();
                    createDate = dr["UPDATE_DATE"].ToString();
                    // Same OTHER1 matching and quote doubling as the sales import; ORDER_ID again
                    // restarts at 1 for each master.
                    DataRow[] drr = dtDetail.Select("OTHER1='" + id.Replace("'", "''") + "'");
                    int index = 0;
                    for (int j = 0; j < drr.Length; j++)
                    {
                        DataRow drre = drr[j];
                        drre["MASTER_ID"] = pid;
                        drre["CREATE_BY"] = createBy;
                        drre["CREATE_DATE"] = createDate;
                        drre["UPDATE_BY"] = createBy;
                        drre["UPDATE_DATE"] = createDate;
                        if (drre["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drre["FLOW_ID"])))
                        {
                            Sequence se = new Sequence("S_ET_AFTER_SALES_DETAIL");
                            drre["FLOW_ID"] = se.NextValue;
                        }
                        index++;
                        drre["ORDER_ID"] = index;

                    }
                }
                ada.Open(true);
                Entity entMaster = new Entity(dtMaster);
                entMaster.Save(ada);
                if (dtDetail.Rows.Count > 0)
                {
                    Entity entDetail = new Entity(dtDetail);
                    entDetail.Save(ada);
                    entDetail = null;
                }
                ada.Complete();
                dtMaster = null;
                dtDetail = null;
                entMaster = null;
            }
            lsData = null;
            return "1";
        }

        /// <summary>
        /// 导入EC货品信息
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string ImportECPkg(List<object> lsData)
        {
            // Same delegation to the configured default database type and connection.
            return ImportECPkg(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 导入EC货品信息
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string ImportECPkg(List<object> lsData, string DbType, string DbConn)
        {
            string id = string.Empty;
            string pid = string.Empty;
            string createBy = string.Empty;
            string createDate = string.Empty;
            // Keys come from S_ET_PRODUCT_MASTER and S_ET_PRODUCT_DETAIL; unlike the other two
            // imports, stored product rows are removed before saving.
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataTable dtDetail = (DataTable)lsData[1];
                for (int i = 0; i < dtMaster.Rows.Count; i++)
                {
                    DataRow dr = dtMaster.Rows[i];
                    if (dr["MASTER_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["MASTER_ID"])))
                    {
                        Sequence se = new Sequence("S_ET_PRODUCT_MASTER");
                        dr["MASTER_ID"] = se.NextValue;
                    }
                    id = dr["OTHER1"].ToString();
                    pid = dr["MASTER_ID"].ToString();
                    createBy = dr["UPDATE_BY"].ToString();
                    createDate = dr["UPDATE_DATE"].ToString();
                    DataRow[] drr = dtDetail.Select("OTHER1='" + id.Replace("'", "''") + "'");
                    int index = 0;
                    for (int j = 0; j < drr.Length; j++)
                    {
                        DataRow drre = drr[j];
                        drre["MASTER_ID"] = pid;
                        drre["CREATE_BY"] = createBy;
                        drre["CREATE_DATE"] = createDate;
                        drre["UPDATE_BY"] = createBy;
                        drre["UPDATE_DATE"] = createDate;
                        if (drre["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drre["FLOW_ID"])))
                        {
                            Sequence se = new Sequence("S_ET_PRODUCT_DETAIL");
                            drre["FLOW_ID"] = se.NextValue;
                        }
                        index++;
                        drre["ORDER_ID"] = index;
                    }
                }
                ada.Open(true);
                // Runs after Open and before the saves, on the same access object. For each
                // incoming master's PKG_BN, stored et_product_detail and et_product_master rows
                // are deleted before the incoming rows are saved, including for masters whose
                // MASTER_ID was just generated.
                BusiUtils.DeleteECProduct(dtMaster, ada);
                Entity entMaster = new Entity(dtMaster);
                entMaster.Save(ada);
                if (dtDetail.Rows.Count > 0)
                {
                    Entity entDetail = new Entity(dtDetail);
                    entDetail.Save(ada);
                    entDetail = null;
                }
                ada.Complete();
                dtMaster = null;
                dtDetail = null;
                entMaster = null;
            }
            lsData = null;
            return "1";
        }
        #endregion
    }
}
