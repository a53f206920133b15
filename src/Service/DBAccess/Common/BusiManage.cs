/*
 * Saves business master data (brands, suppliers, items, ordering-platform styles, customers, item
 * pictures and batch item edits) in one database transaction per call. Each operation has a short
 * overload that forwards to the Config default database type and connection. It also has a full
 * overload that unpacks the positional lsData list, casting each slot to the DataTable or SQL
 * dictionary it expects. The full overloads open an IDataAccess from DbFactory with a transaction,
 * save Entity-wrapped tables and run extra SQL. They call Complete only after every step and
 * return an affected-row count or a newly assigned ID as a string. EscapeSql and SqlNumber prepare
 * the values that are spliced into the SqlText templates with string.Format.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using System.Web;
using System.Web.Services;
using TWays.Data;
using TWays.Core;

namespace Soldafen.Service.DBAccess.Common
{
    public class BusiManage
    {
        #region 产品相关

        #region 品牌

        /// <summary>
        /// 保存品牌
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveBrand(List<object> lsData)
        {
            // Every one-argument overload in this class forwards this way, so changing
            // Config._DefaultDbType or _DefaultDbConn redirects all of them at once.
            return SaveBrand(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 保存品牌
        /// </summary>
        /// <param name="lsData">数据表</param>
        /// <param name="DbType">数据库类型:SQLSERVER/ORACLE/MYSQL</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveBrand(List<object> lsData, string DbType, string DbConn)
        {
            int iCount = 0;
            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // lsData[0] must hold a DataTable; any other object fails the cast, and an empty
                // list throws before the transaction opens.
                Entity dt = new Entity((DataTable)lsData[0]);
                db.Open(BeginTransaction: true);
                iCount = dt.Save(db);
                // Runs insertUserBrandPurview from the SqlText class in Soldafen.Service.DBAccess,
                // not the one in this namespace, inside the same transaction, and adds its
                // affected rows to the count.
                iCount += db.Execute(Soldafen.Service.DBAccess.SqlText.insertUserBrandPurview);
                db.Complete();
                dt = null;
            }
            lsData = null;
            // The result sums both steps, e.g. one saved brand row plus three purview rows returns
            // "4".
            return iCount.ToString();
        }
        #endregion


        #region 供应商

        /// <summary>
        /// 保存供应商
        /// 返回供应商ID
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveSup(List<object> lsData)
        {
            return SaveSup(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存供应商
        /// 返回供应商ID
        /// </summary>
        /// <param name="lsData">数据表</param>
        /// <param name="DbType">数据库类型:SQLSERVER/ORACLE/MYSQL</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveSup(List<object> lsData, string DbType, string DbConn)
        {
            // Stays empty when an existing supplier is updated; only a newly numbered supplier
            // returns its ID.
            string Return = string.Empty;

            // 是否新增
            bool bIsNew = false;

            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                Entity dt = new Entity((DataTable)lsData[0]);
                DataRow dr = dt.EntitySet.Rows[0];
                // Only the first row decides: a blank SUP_ID marks a new supplier, which takes
                // NextValue of sequence S_BM_SUPPLIER so the row is saved with its key already
                // set; the number is drawn before the transaction opens.
                if (dr["SUP_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["SUP_ID"])))
                {
                    Sequence seq = new Sequence("S_BM_SUPPLIER");
                    dr["SUP_ID"] = seq.NextValue;

                    // 标识为新增
                    bIsNew = true;
                }

                int iCount = 0;

                db.Open(BeginTransaction: true);
                iCount = dt.Save(db);

                // 返回供应商ID
                if (bIsNew)
                {
                    Return = dr["SUP_ID"].ToString();
                }

                db.Complete();
                dt = null;
            }
            lsData = null;
            return Return;
        }
        #endregion

        #region 新基类保存
        /// <summary>
        /// 保存商品
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveItem(List<object> lsData)
        {
            return SaveItem(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 保存商品
        /// </summary>
        /// <param name="lsData">数据表</param>
        /// <param name="DbType">数据库类型:SQLSERVER/ORACLE/MYSQL</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveItem(List<object> lsData, string DbType, string DbConn)
        {
            // lsData has three slots: [0] the item table, [1] its description table, [2] a
            // dictionary whose string[] keys are statement batches and whose object[][] values are
            // their parameter sets.
            int iCount = 0;
            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                Entity dt = new Entity((DataTable)lsData[0]);
                Entity dtDesc = new Entity((DataTable)lsData[1]);
                Dictionary<string[], object[][]> dicData = (Dictionary<string[], object[][]>)lsData[2];
                db.Open(BeginTransaction: true);
                iCount += dt.Save(db);
                iCount += dtDesc.Save(db);
                // Each key batch is passed whole, together with its parameter sets, to db.Execute,
                // and the affected rows add to the returned count.
                foreach (string[] strKey in dicData.Keys) {
                    iCount += db.Execute(strKey, dicData[strKey]);
                }
                //插入订货平台数据
                string sUpdateBy = SqlNumber(TWays.Utils.ToString(dt.EntitySet.Rows[0]["UPDATE_BY"]));
                string sStyleId = SqlNumber(TWays.Utils.ToString(dt.EntitySet.Rows[0]["STYLE_ID"]));
                string sStyleCode = TWays.Utils.ToString(dt.EntitySet.Rows[0]["STYLE_CODE"]);
                string sStyleName = TWays.Utils.ToString(dt.EntitySet.Rows[0]["STYLE_NAME"]);
                string sSql = string.Empty;
                // selectBrOrderStyle puts the style ID in an unquoted slot, which is why it was
                // forced to numeric text above.
                DataSet dsBrOrderStyle = db.Query(string.Format(SqlText.selectBrOrderStyle.ToUpper(), sStyleId));
                // A missing DataSet or an empty first table means the style has no
                // ordering-platform row yet, so one is inserted; otherwise the existing row is
                // updated.
                if (dsBrOrderStyle == null || dsBrOrderStyle.Tables[0].Rows.Count <= 0) {
                    // The insert path reads the pack size from SPEC of the description table; zero
                    // or negative values become 1, and "f0" drops the decimals, e.g. SPEC 12.4
                    // gives "12".
                    decimal decDecimal = TWays.Utils.ToDecimal(dtDesc.EntitySet.Rows[0]["SPEC"]);
                    if (decDecimal <= 0) {
                        decDecimal = 1;
                    }
                    // The default tag is base code 1001 under code type 1022; without such a row
                    // the method throws and Complete is never reached.
                    DataSet dsBaseCode = db.Query(SqlText.selectBmBaseCodeForNewItem.ToUpper());
                    if (dsBaseCode.Tables[0].Rows.Count > 0) {
                        string sTagId = SqlNumber(TWays.Utils.ToString(dsBaseCode.Tables[0].Rows[0]["CODE_ID"]));
                        // Upper-casing turns the template's '{3}.jpg' into '{3}.JPG', so a style
                        // code A1 yields image names 'A1.JPG'; the name and code are escaped
                        // because their slots are quoted.
                        sSql = string.Format(SqlText.insertBrOrderStyle.ToUpper(), sStyleId, EscapeSql(sStyleName), decDecimal.ToString("f0"), EscapeSql(sStyleCode), sTagId, sUpdateBy);
                        db.Execute(sSql);
                    }
                    else {
                        throw new Exception("基础代码[1022|订货平台标签]默认值未设置！");
                    }
                }
                else {
                    // The update path takes the pack size from NUM1 of the item table rather than
                    // SPEC of the description table, with the same floor of 1.
                    decimal decDecimal = TWays.Utils.ToDecimal(dt.EntitySet.Rows[0]["NUM1"]);
                    if (decDecimal <= 0) {
                        decDecimal = 1;
                    }
                    // Only the style ID, name, pack size and updater are passed, because the
                    // update template leaves images and tag unchanged.
                    sSql = string.Format(SqlText.updateBrOrderStyle.ToUpper(), sStyleId, EscapeSql(sStyleName), decDecimal.ToString("f0"), sUpdateBy);
                    db.Execute(sSql);
                }
                // Reached only when the entity saves, the batches and the platform insert or
                // update have all succeeded.
                db.Complete();
                dt = null;
                dtDesc = null;
            }
            lsData = null;
            return iCount.ToString();
        }
        #endregion

        #region 订单样本
        //订单样本
        /// <summary>
        /// 保存订单样本档案
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveOrderStyle(List<object> lsData)
        {
            return SaveOrderStyle(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存订单样本档案
        /// </summary>
        /// <param name="lsData">数据表</param>
        /// <param name="DbType">数据库类型:SQLSERVER/ORACLE/MYSQL</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveOrderStyle(List<object> lsData, string DbType, string DbConn)
        {
            // Returns an empty string for updates and the new MAP_ID for inserts, following the
            // same rule as SaveSup.
            string Return = string.Empty;
            bool bIsNew = false;

            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                Entity dt = new Entity((DataTable)lsData[0]);
                DataRow dr = dt.EntitySet.Rows[0];
                if (dr["MAP_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["MAP_ID"])))
                {
                    // S_BR_ORDER_STYLE is the same sequence that the SqlText insert and merge
                    // templates use for MAP_ID, so keys from all these paths come from one series.
                    Sequence seq = new Sequence("S_BR_ORDER_STYLE");
                    dr["MAP_ID"] = seq.NextValue;

                    // 标识为新增
                    bIsNew = true;
                }

                int iCount = 0;

                db.Open(BeginTransaction: true);
                iCount = dt.Save(db);

                // 返回订单样本ID
                if (bIsNew)
                {
                    Return = dr["MAP_ID"].ToString();
                }

                db.Complete();
                dt = null;
            }
            lsData = null;
            return Return;
        }


        /// <summary>
        /// 导入订货平台标签数据
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveOrderStyleImport(List<object> lsData)
        {
            return SaveOrderStyleImport(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 导入订货平台标签数据
        /// </summary>
        /// <param name="lsData">数据表</param>
        /// <param name="DbType">数据库类型:SQLSERVER/ORACLE/MYSQL</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveOrderStyleImport(List<object> lsData, string DbType, string DbConn)
        {
            string Return = "0";
            int iCount = 0;
            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                db.Open(BeginTransaction: true);
                DataTable dt = (DataTable)lsData[0];
                string sStyleid = string.Empty;
                string sTitleDesc = string.Empty;
                string sDetailDesc = string.Empty;
                string sTitleImg = string.Empty;
                string sDetailImg = string.Empty;
                string sTagId = string.Empty;
                decimal decMinOrderQty = 0;
                string sStatus = string.Empty;
                string sMemo = string.Empty;
                string sCreateBy = string.Empty;
                // Each row of lsData[0] becomes one MERGE keyed on STYLE_ID, so a style that
                // appears twice is updated by its second row instead of being inserted again.
                foreach(DataRow dr in dt.Rows)
                {
                    // STYLE_ID, STATUS and CREATE_BY go into unquoted slots, so SqlNumber checks
                    // them; a single bad value throws and stops the whole import before Complete.
                    sStyleid = SqlNumber(TWays.Utils.ToString(dr["STYLE_ID"]));
                    sTitleDesc = TWays.Utils.ToString(dr["TITLE_DESC"]);
                    sDetailDesc = TWays.Utils.ToString(dr["DETAIL_DESC"]);
                    sTitleImg = TWays.Utils.ToString(dr["TITLE_IMG"]);
                    sDetailImg = TWays.Utils.ToString(dr["DETAIL_IMG"]);
                    // TAG_ID stays text because the merge template quotes its slot.
                    sTagId = TWays.Utils.ToString(dr["TAG_ID"]);
                    decMinOrderQty = TWays.Utils.ToDecimal(dr["MIN_ORDER_QTY"]);
                    sStatus = SqlNumber(TWays.Utils.ToString(dr["STATUS"]));
                    sMemo = TWays.Utils.ToString(dr["MEMO"]);
                    sCreateBy = SqlNumber(TWays.Utils.ToString(dr["CREATE_BY"]));
                    // The ten arguments fill {0} to {9}; CREATE_BY in {9} is written as UPDATE_BY
                    // on a match, and as both creator and updater on an insert.
                    iCount += db.Execute(string.Format(SqlText.mergeBrOrderStyle, sStyleid, EscapeSql(sTitleDesc), EscapeSql(sDetailDesc), EscapeSql(sTitleImg), EscapeSql(sDetailImg), EscapeSql(sTagId), decMinOrderQty, sStatus, EscapeSql(sMemo), sCreateBy));
                }
                Return = iCount.ToString();
                db.Complete();
            }
            return Return;
        }
        #endregion

        #endregion

        #region 客户

        /// <summary>
        /// 保存客户
        /// 返回客户ID
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string SaveCust(List<object> lsData)
        {
            return SaveCust(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存客户
        /// 返回客户ID
        /// </summary>
        /// <param name="lsData">数据表</param>
        /// <param name="DbType">数据库类型:SQLSERVER/ORACLE/MYSQL</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string SaveCust(List<object> lsData, string DbType, string DbConn)
        {
            string Return = string.Empty;

            // 是否新增
            bool bIsNew = false;

            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                Entity dt = new Entity((DataTable)lsData[0]);
                DataRow dr = dt.EntitySet.Rows[0];
                // Same new-record rule as SaveSup, using sequence S_BM_CUSTOMER and returning the
                // new CUST_ID only for inserts.
                if (dr["CUST_ID"] == null || string.IsNullOrEmpty(Utils.ToString(dr["CUST_ID"])))
                {
                    Sequence seq = new Sequence("S_BM_CUSTOMER");
                    dr["CUST_ID"] = seq.NextValue;

                    // 标识为新增
                    bIsNew = true;
                }

                int iCount = 0;

                db.Open(BeginTransaction: true);
                iCount = dt.Save(db);

                // 返回客户ID
                if (bIsNew)
                {
                    Return = dr["CUST_ID"].ToString();
                }

                db.Complete();
                dt = null;
            }
            lsData = null;
            return Return;
        }
        #endregion

        #region 上传图片 --

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string UploadItemPicture(List<object> lsData)
        {
            return UploadItemPicture(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }


        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="lsData">数据表</param>
        /// <param name="DbType">数据库类型:SQLSERVER/ORACLE/MYSQL</param>
        /// <param name="DbConn">数据库连接</param>
        /// <returns></returns>
        public static string UploadItemPicture(List<object> lsData, string DbType, string DbConn)
        {
            int iCount = 0;
            // Works through ODP.NET directly instead of DbFactory, so DbConn must be an Oracle
            // connection string and DbType goes unused.
            using (Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(DbConn))
            {
                // lsData[0] maps arrays of plain SQL (the keys) to arrays of [SQL, byte[]] pairs
                // (the values) that write picture BLOBs.
                Dictionary<string[], object[][]> dicData = (Dictionary<string[], object[][]>)lsData[0];
                connection.Open();
                Oracle.DataAccess.Client.OracleTransaction transaction = connection.BeginTransaction();
                using (Oracle.DataAccess.Client.OracleCommand command = connection.CreateCommand())
                {
                    command.CommandType = System.Data.CommandType.Text;
                    // A timeout of 0 lets each command run without a time limit.
                    command.CommandTimeout = 0;
                    command.Connection = connection;
                    command.Transaction = transaction;
                    // Every statement of every key runs first and counts toward the result; the
                    // BLOB writes that follow add nothing to the count.
                    foreach (string[] str in dicData.Keys)
                    {
                        for (int i = 0; i < str.Length; i++)
                        {
                            command.CommandText = str[i];
                            iCount += command.ExecuteNonQuery();
                        }
                    }
                    foreach (object[][] obj in dicData.Values)
                    {
                        for (int i = 0; i < obj.Length; i++)
                        {
                            command.CommandText = obj[i][0].ToString();
                            // Each pair's SQL must return the target BLOB in column 0 of its first
                            // row; that BLOB is erased and then overwritten with the whole byte
                            // array.
                            Oracle.DataAccess.Client.OracleDataReader dataReader = command.ExecuteReader();
                            dataReader.Read();
                            Oracle.DataAccess.Types.OracleBlob blob = dataReader.GetOracleBlob(0);
                            blob.Erase();
                            blob.Write((byte[])obj[i][1], 0, ((byte[])obj[i][1]).Length);
                        }
                    }
                }
                // Commit runs only after every statement and write has succeeded; an exception
                // skips it, and the connection is disposed without committing.
                transaction.Commit();
            }
            lsData = null;
            return iCount.ToString();
        }
        #endregion

        #region 商品批量修改

        /// <summary>
        /// 商品批量修改，按照input的顺序
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string BatchItemModify(List<object> lsData)
        {
            return BatchItemModify(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 商品批量修改，按照input的顺序
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string BatchItemModify(List<object> lsData, string DbType, string DbConn)
        {
            int iCount = 0;
            using (IDataAccess db = DbFactory.GetDbAccess(DbType, DbConn))
            {
                db.Open(BeginTransaction: true);
                Dictionary<string[], object[][]> dicData = (Dictionary<string[], object[][]>)lsData[0];
                // Unlike SaveItem, each key's statements are paired by index with its parameter
                // sets: key {A, B} with values {p1, p2} runs A with p1 and B with p2, so a value
                // array shorter than its key throws.
                foreach (string[] strKey in dicData.Keys)
                {
                    object[][] obj = dicData[strKey];
                    for (int i = 0; i < strKey.Length; i++)
                    {
                        iCount += db.Execute(strKey[i], obj[i]);

                    }
                }
                db.Complete();
            }
            lsData = null;
            return iCount.ToString();
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private static string EscapeSql(string sValue)
        {
            // Doubles each single quote so the value fits inside a quoted SQL literal, e.g. it's
            // becomes it''s; null becomes an empty string.
            return sValue == null ? string.Empty : sValue.Replace("'", "''");
        }

        /// <summary>
        /// 将字符串转换为SQL数值文本
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private static string SqlNumber(string sValue)
        {
            decimal decValue;
            // NumberStyles.Number accepts surrounding spaces, a sign, thousands separators and a
            // decimal point but no exponent, so " 1,200.50 " yields "1200.50"; an empty string
            // throws.
            if (!decimal.TryParse(sValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decValue))
            {
                throw new ArgumentException("数值格式不正确：" + sValue);
            }
            return decValue.ToString(CultureInfo.InvariantCulture);
        }

    }
}
