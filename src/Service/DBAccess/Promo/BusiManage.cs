/*
 * Saves promotion schemes of several kinds. Each scheme arrives as a positional List<object> of
 * DataTables: entry 0 is the master table, and later entries are child tables saved in list order.
 * Every public method has a short overload that passes Config's default database type and
 * connection string to a longer one holding the logic. The longer save methods open one
 * IDataAccess and fill in a missing sheet code or coupon id on the master table. They then wrap
 * each table in an Entity, save them all through that same access object, and call Complete once
 * every save has returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TWays;
using TWays.Data;
using TWays.Core;
using System.Net.Mail;

namespace Soldafen.Service.DBAccess.Promo
{
    /// <summary>
    /// Has only static methods and no fields. Calls share nothing but the database, and each long
    /// overload creates and disposes its own IDataAccess.
    /// </summary>
    public class BusiManage
    {
        /// <summary>
        /// 保存一次性优惠券方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SaveOC(List<object> lsData)
        {
            // Forwards with Config's default database type and connection string. Every other
            // short overload below does the same, so only the long forms contain logic.
            return BusiManage.SaveOC(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存一次性优惠券方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SaveOC(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            // The access object is disposed when the using block ends, including when a cast, an
            // index or a Save throws. In that case the Complete call below is never reached.
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Only entry 0 is read; any further entries in lsData are ignored by this method.
                // A non-DataTable entry throws InvalidCastException, and an empty list throws
                // ArgumentOutOfRangeException.
                DataTable dtMaster = (DataTable)lsData[0];

                for (int i = 0; i < dtMaster.Rows.Count; i++)
                {
                    DataRow drM = dtMaster.Rows[i];

                    // Deleted rows are skipped because reading a column of a deleted DataRow
                    // throws DeletedRowInaccessibleException. They stay in the table that is
                    // handed to Entity below.
                    if (drM.RowState == DataRowState.Deleted)
                    {
                        continue;
                    };

                    // A row that already carries an OCOUP_ID keeps it, so saving the same table
                    // again does not renumber existing rows. Only rows whose id is null or
                    // converts to an empty string get a new one.
                    if (drM["OCOUP_ID"] == null || String.IsNullOrEmpty(Utils.ToString(drM["OCOUP_ID"])))
                    {
                        // A new Sequence object is created for each row that needs an id. Example:
                        // three new rows and two existing rows lead to three NextValue reads, one
                        // per new row.
                        Sequence seq = new Sequence("S_CM_ONLY_COUPON");
                        // The id is written into the caller's own DataTable row, so the caller's
                        // table holds the new value after this method returns.
                        drM["OCOUP_ID"] = seq.NextValue;
                    };
                };

                // Ids are all assigned before this point, so the rows already hold them when the
                // Entity below saves the table.
                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                // Complete is the last call on ada and is reached only if the save above returned
                // without throwing.
                ada.Complete();

                enMaster = null;
            };

            lsData = null;
            // Returns the constant "1" rather than any id. The generated ids are found only in the
            // caller's DataTable rows, which were changed in place.
            return "1";
        }

        /// <summary>
        /// 保存满消优惠券方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SaveMQ(List<object> lsData)
        {
            return BusiManage.SaveMQ(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存满消优惠券方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SaveMQ(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Expects at least four entries: the master at index 0 and child tables at indexes
                // 1 to 3, each cast to DataTable.
                DataTable dtMaster = (DataTable)lsData[0];
                // Only the first master row is examined. A DBNull cell gives an empty string from
                // ToString, so a row with no code gets one from GetSheetCode, built from that
                // row's SHEET_TYPE and CREATE_BY. An empty master table throws
                // IndexOutOfRangeException here.
                if (dtMaster.Rows[0]["SHEET_CODE"] == null || String.IsNullOrEmpty(dtMaster.Rows[0]["SHEET_CODE"].ToString()))
                {
                    string OPER_TYPE = dtMaster.Rows[0]["SHEET_TYPE"].ToString();
                    string CREATE_BY = dtMaster.Rows[0]["CREATE_BY"].ToString();
                    ls = DBAccess.BusiUtils.GetSheetCode(OPER_TYPE, CREATE_BY);
                    // The generated code is written back into the row before the master is saved,
                    // so the stored master row and the returned value carry the same code.
                    dtMaster.Rows[0]["SHEET_CODE"] = ls;
                }
                else
                {
                    // An existing code is reused unchanged and GetSheetCode is not called, so
                    // saving an existing sheet again keeps its number.
                    ls = dtMaster.Rows[0]["SHEET_CODE"].ToString();
                };

                // Opened only after the sheet code is settled, so the master row already holds it
                // when it is saved.
                ada.Open(true);

                // The master is saved first, then the child tables in list order, all through the
                // same ada before a single Complete.
                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                Entity enMette = new Entity((DataTable)lsData[1]);
                enMette.Save(ada);

                Entity enCoupon = new Entity((DataTable)lsData[2]);
                enCoupon.Save(ada);

                Entity enDetails = new Entity((DataTable)lsData[3]);
                enDetails.Save(ada);

                ada.Complete();

                enMaster = null;
                enMette = null;
                enCoupon = null;
                enDetails = null;
            };

            lsData = null;
            // Returns the sheet code, either freshly generated or the one already in the first
            // master row.
            return ls;
        }

        /// <summary>
        /// 保存满额优惠券方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SaveMN(List<object> lsData)
        {
            return BusiManage.SaveMN(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存满额优惠券方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SaveMN(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Reads three entries: the master, index 1 and the coupon table at index 2. No
                // table at index 3 is used here.
                DataTable dtMaster = (DataTable)lsData[0];
                if (dtMaster.Rows[0]["SHEET_CODE"] == null || String.IsNullOrEmpty(dtMaster.Rows[0]["SHEET_CODE"].ToString()))
                {
                    string OPER_TYPE = dtMaster.Rows[0]["SHEET_TYPE"].ToString();
                    string CREATE_BY = dtMaster.Rows[0]["CREATE_BY"].ToString();
                    ls = DBAccess.BusiUtils.GetSheetCode(OPER_TYPE, CREATE_BY);
                    dtMaster.Rows[0]["SHEET_CODE"] = ls;
                }
                else
                {
                    ls = dtMaster.Rows[0]["SHEET_CODE"].ToString();
                };

                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                // Same shape as SaveMQ up to the coupon table; the extra step is the coupon update
                // that follows the saves.
                Entity enMette = new Entity((DataTable)lsData[1]);
                enMette.Save(ada);

                Entity enCoupon = new Entity((DataTable)lsData[2]);
                enCoupon.Save(ada);

                //大于等于型
                BusiUtils.DOMNSave(dtMaster, ada);

                // Complete comes after the DOMNSave update, so the three table saves and the
                // IS_DEFAULT update all go through this ada before it. The update uses MODE_ID and
                // UPDATE_BY from the first master row.
                ada.Complete();

                enMaster = null;
                enMette = null;
                enCoupon = null;
            };

            lsData = null;
            return ls;
        }

        /// <summary>
        /// 保存累计满优惠券方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SaveMP(List<object> lsData)
        {
            return BusiManage.SaveMP(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存累计满优惠券方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SaveMP(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Requires four entries (indexes 0 to 3), like SaveMQ, and also calls DOMNSave
                // after all four tables are saved.
                DataTable dtMaster = (DataTable)lsData[0];
                if (dtMaster.Rows[0]["SHEET_CODE"] == null || String.IsNullOrEmpty(dtMaster.Rows[0]["SHEET_CODE"].ToString()))
                {
                    string OPER_TYPE = dtMaster.Rows[0]["SHEET_TYPE"].ToString();
                    string CREATE_BY = dtMaster.Rows[0]["CREATE_BY"].ToString();
                    ls = DBAccess.BusiUtils.GetSheetCode(OPER_TYPE, CREATE_BY);
                    dtMaster.Rows[0]["SHEET_CODE"] = ls;
                }
                else
                {
                    ls = dtMaster.Rows[0]["SHEET_CODE"].ToString();
                };

                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                Entity enMette = new Entity((DataTable)lsData[1]);
                enMette.Save(ada);

                Entity enCoupon = new Entity((DataTable)lsData[2]);
                enCoupon.Save(ada);

                Entity enDetails = new Entity((DataTable)lsData[3]);
                enDetails.Save(ada);

                //大于等于型
                BusiUtils.DOMNSave(dtMaster, ada);

                // Reached only after DOMNSave has run the IS_DEFAULT update for the master row's
                // MODE_ID.
                ada.Complete();

                enMaster = null;
                enMette = null;
                enCoupon = null;
                enDetails = null;
            };

            lsData = null;
            return ls;
        }

        /// <summary>
        /// 保存买赠类别方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeBuysend(List<object> lsData)
        {
            return BusiManage.SaveModeBuysend(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存买赠类别方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeBuysend(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Reads three entries: the master, index 1 and the send-detail table at index 2.
                DataTable dtMaster = (DataTable)lsData[0];
                if (dtMaster.Rows[0]["SHEET_CODE"] == null || String.IsNullOrEmpty(dtMaster.Rows[0]["SHEET_CODE"].ToString()))
                {
                    string OPER_TYPE = dtMaster.Rows[0]["SHEET_TYPE"].ToString();
                    string CREATE_BY = dtMaster.Rows[0]["CREATE_BY"].ToString();
                    ls = DBAccess.BusiUtils.GetSheetCode(OPER_TYPE, CREATE_BY);
                    dtMaster.Rows[0]["SHEET_CODE"] = ls;
                }
                else
                {
                    ls = dtMaster.Rows[0]["SHEET_CODE"].ToString();
                };

                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                Entity enMette = new Entity((DataTable)lsData[1]);
                enMette.Save(ada);


                // The send details are saved after the master and index 1, and they are the last
                // save before Complete.
                Entity enSendDetails = new Entity((DataTable)lsData[2]);
                enSendDetails.Save(ada);

                ada.Complete();

                enMaster = null;
                enMette = null;
                enSendDetails = null;
            };

            lsData = null;
            return ls;
        }

        /// <summary>
        /// 保存特价类别方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeSpecial(List<object> lsData)
        {
            return BusiManage.SaveModeSpecial(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存特价类别方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeSpecial(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Reads only two entries, the master and index 1; anything after them is ignored.
                DataTable dtMaster = (DataTable)lsData[0];
                if (dtMaster.Rows[0]["SHEET_CODE"] == null || String.IsNullOrEmpty(dtMaster.Rows[0]["SHEET_CODE"].ToString()))
                {
                    string OPER_TYPE = dtMaster.Rows[0]["SHEET_TYPE"].ToString();
                    string CREATE_BY = dtMaster.Rows[0]["CREATE_BY"].ToString();
                    ls = DBAccess.BusiUtils.GetSheetCode(OPER_TYPE, CREATE_BY);
                    dtMaster.Rows[0]["SHEET_CODE"] = ls;
                }
                else
                {
                    ls = dtMaster.Rows[0]["SHEET_CODE"].ToString();
                };

                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                Entity enMette = new Entity((DataTable)lsData[1]);
                enMette.Save(ada);

                ada.Complete();

                enMaster = null;
                enMette = null;
            };

            lsData = null;
            return ls;
        }

        /// <summary>
        /// 保存折扣类别方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeDiscount(List<object> lsData)
        {
            return BusiManage.SaveModeDiscount(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存折扣类别方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeDiscount(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Needs at least three entries, and a fourth is optional.
                DataTable dtMaster = (DataTable)lsData[0];
                if (dtMaster.Rows[0]["SHEET_CODE"] == null || String.IsNullOrEmpty(dtMaster.Rows[0]["SHEET_CODE"].ToString()))
                {
                    string OPER_TYPE = dtMaster.Rows[0]["SHEET_TYPE"].ToString();
                    string CREATE_BY = dtMaster.Rows[0]["CREATE_BY"].ToString();
                    ls = DBAccess.BusiUtils.GetSheetCode(OPER_TYPE, CREATE_BY);
                    dtMaster.Rows[0]["SHEET_CODE"] = ls;
                }
                else
                {
                    ls = dtMaster.Rows[0]["SHEET_CODE"].ToString();
                };

                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                Entity enMette = new Entity((DataTable)lsData[1]);
                enMette.Save(ada);

                Entity enDiscountDetails = new Entity((DataTable)lsData[2]);
                enDiscountDetails.Save(ada);

                // The coupon-detail table at index 3 is saved only when present, so callers may
                // pass three or four entries, and entries past index 3 are ignored. Example: a
                // list of 3 saves indexes 0, 1 and 2 and skips this block.
                if (lsData.Count > 3)
                {
                    Entity enCouponDetails = new Entity((DataTable)lsData[3]);
                    enCouponDetails.Save(ada);
                };

                ada.Complete();

                enMaster = null;
                enMette = null;
                enDiscountDetails = null;
            };

            lsData = null;
            return ls;
        }

        /// <summary>
        /// 保存超额预返方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeExcessPre(List<object> lsData)
        {
            return BusiManage.SaveModeExcessPre(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存超额预返方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeExcessPre(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Only indexes 0 and 1 are required; indexes 2 and 3 are both optional.
                DataTable dtMaster = (DataTable)lsData[0];

                if (dtMaster.Rows[0]["SHEET_CODE"] == null || String.IsNullOrEmpty(dtMaster.Rows[0]["SHEET_CODE"].ToString()))
                {
                    string OPER_TYPE = dtMaster.Rows[0]["SHEET_TYPE"].ToString();
                    string CREATE_BY = dtMaster.Rows[0]["CREATE_BY"].ToString();
                    ls = DBAccess.BusiUtils.GetSheetCode(OPER_TYPE, CREATE_BY);
                    dtMaster.Rows[0]["SHEET_CODE"] = ls;
                }
                else
                {
                    ls = dtMaster.Rows[0]["SHEET_CODE"].ToString();
                };

                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                Entity enMette = new Entity((DataTable)lsData[1]);
                enMette.Save(ada);

                // With exactly two entries, only the master and index 1 are saved and the method
                // returns in the else branch. With three entries, index 2 is also saved, and with
                // four or more, index 3 as well. Every path returns the same sheet code.
                if (lsData.Count > 2)
                {
                    Entity enPerformanceDetails = new Entity((DataTable)lsData[2]);
                    enPerformanceDetails.Save(ada);
                    // Index 3 is checked only inside the index-2 branch, so it is never saved
                    // unless index 2 exists too.
                    if (lsData.Count > 3)
                    {
                        Entity enPreRebateDetails = new Entity((DataTable)lsData[3]);
                        enPreRebateDetails.Save(ada);
                    };
                }
                else
                {
                    // The early-return path still calls Complete, so the two saves above are
                    // followed by Complete before the method leaves.
                    ada.Complete();
                    enMaster = null;
                    enMette = null;
                    return ls;
                }

                // Reached only when index 2 was present; the saves from indexes 2 and 3 are
                // included before this Complete.
                ada.Complete();

                enMaster = null;
                enMette = null;
            };

            lsData = null;
            return ls;
        }

        /// <summary>
        /// 保存超额奖励方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeExcessAward(List<object> lsData)
        {
            return BusiManage.SaveModeExcessAward(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存超额奖励方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SaveModeExcessAward(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Requires at least three entries, unlike SaveModeExcessPre; only index 3 is
                // optional.
                DataTable dtMaster = (DataTable)lsData[0];
                if (dtMaster.Rows[0]["SHEET_CODE"] == null || String.IsNullOrEmpty(dtMaster.Rows[0]["SHEET_CODE"].ToString()))
                {
                    string OPER_TYPE = dtMaster.Rows[0]["SHEET_TYPE"].ToString();
                    string CREATE_BY = dtMaster.Rows[0]["CREATE_BY"].ToString();
                    ls = DBAccess.BusiUtils.GetSheetCode(OPER_TYPE, CREATE_BY);
                    dtMaster.Rows[0]["SHEET_CODE"] = ls;
                }
                else
                {
                    ls = dtMaster.Rows[0]["SHEET_CODE"].ToString();
                };

                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                Entity enMette = new Entity((DataTable)lsData[1]);
                enMette.Save(ada);

                Entity enPerformanceDetails = new Entity((DataTable)lsData[2]);
                enPerformanceDetails.Save(ada);

                // Both branches call Complete after their last save. They differ only in whether
                // index 3 was saved.
                if (lsData.Count > 3)
                {
                    Entity enPreRebateDetails = new Entity((DataTable)lsData[3]);
                    enPreRebateDetails.Save(ada);

                    ada.Complete();

                    enMaster = null;
                    enMette = null;
                    enPerformanceDetails = null;
                    enPreRebateDetails = null;
                }
                else
                {
                    ada.Complete();

                    enMaster = null;
                    enMette = null;
                    enPerformanceDetails = null;
                };
            };

            lsData = null;
            return ls;
        }

        /// <summary>
        /// 保存约定陈列方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string SavePA(List<object> lsData)
        {
            return BusiManage.SavePA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 保存约定陈列方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string SavePA(List<object> lsData, string DbType, string DbConn)
        {
            string ls = string.Empty;

            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Requires four entries: the master, index 1, the material details at index 2 and
                // the scale details at index 3.
                DataTable dtMaster = (DataTable)lsData[0];
                if (dtMaster.Rows[0]["SHEET_CODE"] == null || String.IsNullOrEmpty(dtMaster.Rows[0]["SHEET_CODE"].ToString()))
                {
                    string OPER_TYPE = dtMaster.Rows[0]["SHEET_TYPE"].ToString();
                    string CREATE_BY = dtMaster.Rows[0]["CREATE_BY"].ToString();
                    ls = DBAccess.BusiUtils.GetSheetCode(OPER_TYPE, CREATE_BY);
                    dtMaster.Rows[0]["SHEET_CODE"] = ls;
                }
                else
                {
                    ls = dtMaster.Rows[0]["SHEET_CODE"].ToString();
                };

                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                enMaster.Save(ada);

                Entity enMette = new Entity((DataTable)lsData[1]);
                enMette.Save(ada);

                Entity enMaterialDetails = new Entity((DataTable)lsData[2]);
                enMaterialDetails.Save(ada);

                // The scale details are saved last, after the material details, and then Complete
                // is called once for all four saves.
                Entity enScaleDetails = new Entity((DataTable)lsData[3]);
                enScaleDetails.Save(ada);

                ada.Complete();

                enMaster = null;
                enMette = null;
                enMaterialDetails = null;
                enScaleDetails = null;
            };

            lsData = null;
            return ls;
        }


        /// <summary>
        /// 审核约定陈列方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string AuditPA(List<object> lsData)
        {
            return BusiManage.AuditPA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 审核约定陈列方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string AuditPA(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // No sheet code is checked or generated here. The master and result tables are
                // saved exactly as passed in.
                DataTable dtMaster = (DataTable)lsData[0];
                DataTable dtResult = (DataTable)lsData[1];

                ada.Open(true);

                Entity enMaster = new Entity(dtMaster);
                Entity enResult = new Entity(dtResult);

                // The master is saved before the result table, on the same ada, with one Complete
                // after both.
                enMaster.Save(ada);
                enResult.Save(ada);

                ada.Complete();

                enMaster = null;
                dtMaster = null;
                enResult = null;
                dtResult = null;
            };

            lsData = null;
            // Returns the constant "1" rather than a sheet code.
            return "1";
        }

        /// <summary>
        /// 作废预处理。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string BlankCT(List<object> lsData)
        {
            return BusiManage.BlankCT(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 作废预处理。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string BlankCT(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataTable dtDetails = (DataTable)lsData[1];

                // Only the first master row is changed: its OPER_STATUS is set to "3" before
                // saving, and its MASTER_ID is the value copied into the details below.
                DataRow drMaster = dtMaster.Rows[0];
                drMaster["OPER_STATUS"] = "3";
                Entity enMaster = new Entity(dtMaster);

                ada.Open(true);

                // Every detail row is given the master's MASTER_ID as a string, whatever it held
                // before, so all details point at the first master row. Example: with MASTER_ID 42
                // and three detail rows, each becomes "42". With no detail rows the loop does
                // nothing. Detail rows must not be in the Deleted state, since writing to a
                // deleted row throws.
                for (int i = 0; i < dtDetails.Rows.Count; i++)
                {
                    dtDetails.Rows[i]["MASTER_ID"] = drMaster["MASTER_ID"].ToString();
                }

                Entity enDetials = new Entity(dtDetails);

                // The master is saved before the details, and Complete follows both.
                enMaster.Save(ada);
                enDetials.Save(ada);

                ada.Complete();

                enMaster = null;
                dtMaster = null;
                enDetials = null;
                dtDetails = null;
            };

            lsData = null;
            return "1";
        }

        /// <summary>
        /// 删除约定陈列方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <returns>单据编号。</returns>
        public static string DeletePA(List<object> lsData)
        {
            return BusiManage.DeletePA(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 删除约定陈列方案。
        /// </summary>
        /// <param name="lsData">数据集。</param>
        /// <param name="DbType">数据库类型。</param>
        /// <param name="DbConn">连接字符串。</param>
        /// <returns>单据编号。</returns>
        public static string DeletePA(List<object> lsData, string DbType, string DbConn)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtMaster = (DataTable)lsData[0];
                DataTable dtDetails = (DataTable)lsData[1];

                // Deletion here is a status change: the first master row's OPER_STATUS becomes
                // "1", and the master table is then saved. The details table is saved as passed
                // in, with no changes made by this method.
                dtMaster.Rows[0]["OPER_STATUS"] = "1";
                Entity enMaster = new Entity(dtMaster);
                Entity enDetails = new Entity(dtDetails);

                ada.Open(true);

                enMaster.Save(ada);
                enDetails.Save(ada);

                ada.Complete();

                enMaster = null;
                dtMaster = null;
                dtDetails = null;
                enDetails = null;
            };

            lsData = null;
            return "1";
        }
    }
}
