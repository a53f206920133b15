/*
 * Saves accept, reject and refund decisions for online orders, and passes coupon-code requests to
 * DouyinHelper after reading account settings from the database. Each public operation has a short
 * overload that fills in Config._DefaultDbType and Config._DefaultDbConn, and a full overload that
 * opens its own IDataAccess. The order methods take a List<object> of DataTables in a fixed
 * position order. They wrap each table in an Entity and save them in list order on one connection,
 * calling Complete only after the last save. The two refund methods also stamp the item and
 * payment flow rows before saving: a newly generated sheet code, encrypt code, flow ids, and
 * operator and time audit columns. The Redis region hands each call straight to the Redis class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TWays.Core;
using TWays.Data;
namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 业务处理类
    /// </summary>
    public class BusiManage
    {
        #region 接受或拒绝外卖订单
        /// <summary>
        /// Uses the default database type and connection from Config; the list must have the same
        /// layout as for the full overload.
        /// </summary>
        public static string SaveAgreeOrRefuseElmOrder(List<object> lsData)
        {
            return SaveAgreeOrRefuseElmOrder(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 接受或拒绝外卖订单
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        public static string SaveAgreeOrRefuseElmOrder(List<object> lsEntity, string DbType, string DbConn)
        {
            // lsEntity must hold at least three DataTables. An item that is not a DataTable makes
            // its cast throw, and Complete is then never reached.
            using (IDataAccess idao = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Open(true) runs before the first Save, and every Save below uses this one idao.
                idao.Open(true);
                // The table at index 0 is saved before the order info and item tables, so saves
                // happen in list order.
                Entity entity = new Entity((DataTable)lsEntity[0]);
                entity.Save(idao);
                //订单信息实体（修改状态和订单编号）
                Entity posSaleEntity = new Entity((DataTable)lsEntity[1]);
                posSaleEntity.Save(idao);
                //订单商品对应关系实体
                Entity posSaleDetailEntity = new Entity((DataTable)lsEntity[2]);
                posSaleDetailEntity.Save(idao);
                // Only a list of exactly four items saves the refund table. With three items this
                // step is skipped, and items after the fourth are never read.
                if (lsEntity.Count == 4)
                {
                    //退款订单状态实体
                    Entity refundEntity = new Entity((DataTable)lsEntity[3]);
                    refundEntity.Save(idao);
                }
                // Complete is called only after every Save above has returned. If a cast or Save
                // throws, control leaves the using block without reaching it.
                idao.Complete();
            }
            // The result is always the constant "1"; failures surface as exceptions rather than as
            // another return value.
            return "1";
        }
        #endregion
        #region 接受退款订单
        /// <summary>
        /// Uses the default database type and connection from Config.
        /// </summary>
        public static string SaveAgreeElmRefundOrder(List<object> lsData)
        {
            return SaveAgreeElmRefundOrder(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 接受退款订单
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        public static string SaveAgreeElmRefundOrder(List<object> lsEntity, string DbType, string DbConn)
        {
            // Expects five DataTables. Indexes 0 to 2 are saved as they are, while index 3 (item
            // flow) and index 4 (payment flow) are stamped before saving. With fewer than five
            // items, an index access throws.
            using (IDataAccess idao = DbFactory.GetDbAccess(DbType, DbConn))
            {
                string sheetCode = string.Empty;
                string operationer = string.Empty;
                idao.Open(true);
                //订单状态实体
                DataTable refundTable = (DataTable)lsEntity[0];
                Entity entity = new Entity(refundTable);
                // The status, feedback and appeal tables are saved before any stamping. If a later
                // step throws, their saves have already run, but Complete is skipped.
                entity.Save(idao);
                //订单反馈自动回复实体
                Entity positiveEntity = new Entity((DataTable)lsEntity[1]);
                positiveEntity.Save(idao);
                //订单申诉实体
                Entity appealEntity = new Entity((DataTable)lsEntity[2]);
                appealEntity.Save(idao);
                //退款订单商品状态
                DataTable LtPosSaleFlowTable = (DataTable)lsEntity[3];
                //退款订单商品对应关系
                DataTable LtPosPayFlowTable = (DataTable)lsEntity[4];
                //退款订单增加数量订单，原单号不变，后+增加单号（生成新的单号）
                //根据LtPosPayFlowTable得到POSid和operationer，用来查询pos对应的单号规则，生成订单号和secure
                DataRow LtPosPayFlowRow = LtPosPayFlowTable.Rows[LtPosPayFlowTable.Rows.Count - 1];
                // The last payment flow row supplies POS_ID and CREATE_BY. A Deleted row's current
                // values cannot be read, so its Original version is used instead. The table needs
                // at least one row, or the index is -1 and the lookup throws.
                DataRowVersion payFlowVersion = LtPosPayFlowRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
                string POSId = LtPosPayFlowRow["POS_ID", payFlowVersion].ToString();
                operationer = LtPosPayFlowRow["CREATE_BY", payFlowVersion].ToString();
                SysDate dbTime = new SysDate(Db.Oracle);
                // The database time is fetched once, so every stamped row in both tables gets the
                // same CREATE, UPDATE and FLOW date string.
                string sysDate = dbTime.Value;
                // One sheet code is built from the POS id and the operator, and the encrypt code
                // is derived from it. Every Added row in both flow tables shares this pair.
                sheetCode = BusiUtils.GetPosSheetCode(POSId, operationer);
                string strSecure = BusiUtils.GetPosEncryptCode(sheetCode);
                // Each Added row takes its FLOW_ID from NextValue on a named sequence:
                // SEQ_LT_POS_SALE_FLOW for item rows and SEQ_LT_POS_PAY_FLOW for payment rows.
                Sequence seqFlowId = new Sequence();
                int orderId = 0;
                //退款订单商品状态表LT_POS_SALE_FLOW，只要去掉商品编码为空的商品
                for (int i = 0; i < LtPosSaleFlowTable.Rows.Count; i++)
                {
                    // Deleted rows are left untouched because writing to a deleted DataRow throws.
                    // Unchanged rows also fall through every branch and keep their values.
                    if (LtPosSaleFlowTable.Rows[i].RowState == DataRowState.Deleted)
                    {
                    }
                    else if (LtPosSaleFlowTable.Rows[i].RowState == DataRowState.Modified)
                    {
                        // Modified rows keep their existing sheet code and flow id. Only the six
                        // audit columns are overwritten with the operator and database time,
                        // including the CREATE pair.
                        LtPosSaleFlowTable.Rows[i]["CREATE_BY"] = operationer;
                        LtPosSaleFlowTable.Rows[i]["CREATE_DATE"] = sysDate;
                        LtPosSaleFlowTable.Rows[i]["UPDATE_BY"] = operationer;
                        LtPosSaleFlowTable.Rows[i]["UPDATE_DATE"] = sysDate;
                        LtPosSaleFlowTable.Rows[i]["FLOW_BY"] = operationer;
                        LtPosSaleFlowTable.Rows[i]["FLOW_DATE"] = sysDate;
                    }
                    else if (LtPosSaleFlowTable.Rows[i].RowState == DataRowState.Added)
                    {
                        // Added rows get the shared sheet and encrypt codes, a fresh flow id from
                        // the sequence, and all six audit columns.
                        LtPosSaleFlowTable.Rows[i]["SHEET_CODE"] = sheetCode;
                        LtPosSaleFlowTable.Rows[i]["ENCRYPT_CODE"] = strSecure;
                        LtPosSaleFlowTable.Rows[i]["FLOW_ID"] = seqFlowId["SEQ_LT_POS_SALE_FLOW"].NextValue;
                        LtPosSaleFlowTable.Rows[i]["CREATE_BY"] = operationer;
                        LtPosSaleFlowTable.Rows[i]["CREATE_DATE"] = sysDate;
                        LtPosSaleFlowTable.Rows[i]["UPDATE_BY"] = operationer;
                        LtPosSaleFlowTable.Rows[i]["UPDATE_DATE"] = sysDate;
                        LtPosSaleFlowTable.Rows[i]["FLOW_BY"] = operationer;
                        LtPosSaleFlowTable.Rows[i]["FLOW_DATE"] = sysDate;
                    }
                }
                //退款订单商品退货对应关系LT_POS_PAY_FLOW,加上订单号、secure
                orderId = 0;
                for (int i = 0; i < LtPosPayFlowTable.Rows.Count; i++)
                {
                    // Deleted rows are skipped before ORDER_ID is set, so they take no number and
                    // are never written to.
                    if (LtPosPayFlowTable.Rows[i].RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    // Stamping follows the same rule as the item loop: Modified rows get only
                    // audit columns, while Added rows also get the sheet code, encrypt code and a
                    // flow id.
                    if (LtPosPayFlowTable.Rows[i].RowState == DataRowState.Modified)
                    {
                        LtPosPayFlowTable.Rows[i]["CREATE_BY"] = operationer;
                        LtPosPayFlowTable.Rows[i]["CREATE_DATE"] = sysDate;
                        LtPosPayFlowTable.Rows[i]["UPDATE_BY"] = operationer;
                        LtPosPayFlowTable.Rows[i]["UPDATE_DATE"] = sysDate;
                        LtPosPayFlowTable.Rows[i]["FLOW_BY"] = operationer;
                        LtPosPayFlowTable.Rows[i]["FLOW_DATE"] = sysDate;
                    }
                    else if (LtPosPayFlowTable.Rows[i].RowState == DataRowState.Added)
                    {
                        LtPosPayFlowTable.Rows[i]["SHEET_CODE"] = sheetCode;
                        LtPosPayFlowTable.Rows[i]["ENCRYPT_CODE"] = strSecure;
                        LtPosPayFlowTable.Rows[i]["FLOW_ID"] = seqFlowId["SEQ_LT_POS_PAY_FLOW"].NextValue;
                        LtPosPayFlowTable.Rows[i]["CREATE_BY"] = operationer;
                        LtPosPayFlowTable.Rows[i]["CREATE_DATE"] = sysDate;
                        LtPosPayFlowTable.Rows[i]["UPDATE_BY"] = operationer;
                        LtPosPayFlowTable.Rows[i]["UPDATE_DATE"] = sysDate;
                        LtPosPayFlowTable.Rows[i]["FLOW_BY"] = operationer;
                        LtPosPayFlowTable.Rows[i]["FLOW_DATE"] = sysDate;
                    }
                    //由于已经去掉商品编码为空的商品，order_id必须连续,从1开始循环
                    orderId++;
                    // ORDER_ID is renumbered from 1 across every non-deleted row in table order,
                    // including Unchanged rows, which setting a value marks as Modified. Example:
                    // rows Added, Deleted, Modified, Added get 1, skipped, 2, 3.
                    LtPosPayFlowTable.Rows[i]["ORDER_ID"] = orderId;
                }
                //退款订单商品状态表
                Entity LtPosSaleFlowEntity = new Entity(LtPosSaleFlowTable);
                // The item table is saved before the payment table, and both only after all
                // stamping, so the saved rows carry the values set above.
                LtPosSaleFlowEntity.Save(idao);
                //退款订单商品对应关系
                Entity LtPosPayFlowEntity = new Entity(LtPosPayFlowTable);
                LtPosPayFlowEntity.Save(idao);
                // Complete follows both flow saves. An exception in either loop or save skips it.
                idao.Complete();
            }
            // As in the other methods, "1" is the only return value.
            return "1";
        }
        #endregion

        #region 接受或拒绝自提订单
        /// <summary>
        /// Uses the default database type and connection from Config.
        /// </summary>
        public static string SaveAgreeOrRefuseMtOrder(List<object> lsData)
        {
            return SaveAgreeOrRefuseMtOrder(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 接受或拒绝自提订单
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        public static string SaveAgreeOrRefuseMtOrder(List<object> lsEntity, string DbType, string DbConn)
        {
            // Same layout and save order as the other accept-or-reject method: three tables
            // always, plus a fourth only when the list has exactly four items.
            using (IDataAccess idao = DbFactory.GetDbAccess(DbType, DbConn))
            {
                idao.Open(true);
                Entity entity = new Entity((DataTable)lsEntity[0]);
                entity.Save(idao);
                //订单信息实体（修改状态和订单编号）
                Entity posSaleEntity = new Entity((DataTable)lsEntity[1]);
                posSaleEntity.Save(idao);
                //订单商品对应关系实体
                Entity posSaleDetailEntity = new Entity((DataTable)lsEntity[2]);
                posSaleDetailEntity.Save(idao);
                // Exactly four items are needed here. With three the refund table is skipped, and
                // items after the fourth are ignored.
                if (lsEntity.Count == 4)
                {
                    //退款订单状态实体
                    Entity refundEntity = new Entity((DataTable)lsEntity[3]);
                    refundEntity.Save(idao);
                }
                // Complete is reached only after every Save above has returned.
                idao.Complete();
            }
            return "1";
        }
        #endregion
        #region 接受自提退款订单
        /// <summary>
        /// Uses the default database type and connection from Config.
        /// </summary>
        public static string SaveAgreeMtRefundOrder(List<object> lsData)
        {
            return SaveAgreeMtRefundOrder(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 接受退款订单
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        public static string SaveAgreeMtRefundOrder(List<object> lsEntity, string DbType, string DbConn)
        {
            // Unlike the other refund method, only the first three tables are always required. The
            // flow tables are handled only when the list is longer.
            using (IDataAccess idao = DbFactory.GetDbAccess(DbType, DbConn))
            {
                string sheetCode = string.Empty;
                string operationer = string.Empty;
                idao.Open(true);
                //订单状态实体
                DataTable refundTable = (DataTable)lsEntity[0];
                Entity entity = new Entity(refundTable);
                entity.Save(idao);
                //订单反馈自动回复实体
                Entity positiveEntity = new Entity((DataTable)lsEntity[1]);
                positiveEntity.Save(idao);
                //订单申诉实体
                Entity appealEntity = new Entity((DataTable)lsEntity[2]);
                // Indexes 0 to 2 are always saved. When the list has more than three items, both
                // index 3 and index 4 are read below, so it must then hold at least five.
                appealEntity.Save(idao);

                //lsEntity.Count>3的时候，表示还需保存退款订单商品数据
                if (lsEntity.Count > 3)
                {
                    //退款订单商品状态
                    DataTable LtPosSaleFlowTable = (DataTable)lsEntity[3];
                    //退款订单商品对应关系
                    DataTable LtPosPayFlowTable = (DataTable)lsEntity[4];
                    //退款订单增加数量订单，原单号不变，后+增加单号（生成新的单号）
                    //根据LtPosPayFlowTable得到POSid和operationer，用来查询pos对应的单号规则，生成订单号和secure
                    DataRow LtPosPayFlowRow = LtPosPayFlowTable.Rows[LtPosPayFlowTable.Rows.Count - 1];
                    // The last payment flow row supplies POS_ID and CREATE_BY, read from the
                    // Original version when that row is Deleted. The payment table must have at
                    // least one row.
                    DataRowVersion payFlowVersion = LtPosPayFlowRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
                    string POSId = LtPosPayFlowRow["POS_ID", payFlowVersion].ToString();
                    operationer = LtPosPayFlowRow["CREATE_BY", payFlowVersion].ToString();
                    SysDate dbTime = new SysDate(Db.Oracle);
                    // The database time is fetched once per call, so every stamped row shares the
                    // same date string.
                    string sysDate = dbTime.Value;
                    // One sheet code and one encrypt code are made for this call and shared by
                    // every Added row in both flow tables.
                    sheetCode = BusiUtils.GetPosSheetCode(POSId, operationer);
                    string strSecure = BusiUtils.GetPosEncryptCode(sheetCode);
                    Sequence seqFlowId = new Sequence();
                    int orderId = 0;
                    //退款订单商品状态表LT_POS_SALE_FLOW，只要去掉商品编码为空的商品
                    for (int i = 0; i < LtPosSaleFlowTable.Rows.Count; i++)
                    {
                        // Deleted and Unchanged rows pass through untouched. Only Modified and
                        // Added rows are stamped.
                        if (LtPosSaleFlowTable.Rows[i].RowState == DataRowState.Deleted)
                        {
                        }
                        else if (LtPosSaleFlowTable.Rows[i].RowState == DataRowState.Modified)
                        {
                            LtPosSaleFlowTable.Rows[i]["CREATE_BY"] = operationer;
                            LtPosSaleFlowTable.Rows[i]["CREATE_DATE"] = sysDate;
                            LtPosSaleFlowTable.Rows[i]["UPDATE_BY"] = operationer;
                            LtPosSaleFlowTable.Rows[i]["UPDATE_DATE"] = sysDate;
                            LtPosSaleFlowTable.Rows[i]["FLOW_BY"] = operationer;
                            LtPosSaleFlowTable.Rows[i]["FLOW_DATE"] = sysDate;
                        }
                        else if (LtPosSaleFlowTable.Rows[i].RowState == DataRowState.Added)
                        {
                            // Added rows get the shared codes, a FLOW_ID from
                            // SEQ_LT_POS_SALE_FLOW, and all audit columns.
                            LtPosSaleFlowTable.Rows[i]["SHEET_CODE"] = sheetCode;
                            LtPosSaleFlowTable.Rows[i]["ENCRYPT_CODE"] = strSecure;
                            LtPosSaleFlowTable.Rows[i]["FLOW_ID"] = seqFlowId["SEQ_LT_POS_SALE_FLOW"].NextValue;
                            LtPosSaleFlowTable.Rows[i]["CREATE_BY"] = operationer;
                            LtPosSaleFlowTable.Rows[i]["CREATE_DATE"] = sysDate;
                            LtPosSaleFlowTable.Rows[i]["UPDATE_BY"] = operationer;
                            LtPosSaleFlowTable.Rows[i]["UPDATE_DATE"] = sysDate;
                            LtPosSaleFlowTable.Rows[i]["FLOW_BY"] = operationer;
                            LtPosSaleFlowTable.Rows[i]["FLOW_DATE"] = sysDate;
                        }
                    }
                    //退款订单商品退货对应关系LT_POS_PAY_FLOW,加上订单号、secure
                    orderId = 0;
                    for (int i = 0; i < LtPosPayFlowTable.Rows.Count; i++)
                    {
                        // Deleted rows are skipped before numbering, so they get no ORDER_ID and
                        // are never written to.
                        if (LtPosPayFlowTable.Rows[i].RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        if (LtPosPayFlowTable.Rows[i].RowState == DataRowState.Modified)
                        {
                            LtPosPayFlowTable.Rows[i]["CREATE_BY"] = operationer;
                            LtPosPayFlowTable.Rows[i]["CREATE_DATE"] = sysDate;
                            LtPosPayFlowTable.Rows[i]["UPDATE_BY"] = operationer;
                            LtPosPayFlowTable.Rows[i]["UPDATE_DATE"] = sysDate;
                            LtPosPayFlowTable.Rows[i]["FLOW_BY"] = operationer;
                            LtPosPayFlowTable.Rows[i]["FLOW_DATE"] = sysDate;
                        }
                        else if (LtPosPayFlowTable.Rows[i].RowState == DataRowState.Added)
                        {
                            LtPosPayFlowTable.Rows[i]["SHEET_CODE"] = sheetCode;
                            LtPosPayFlowTable.Rows[i]["ENCRYPT_CODE"] = strSecure;
                            LtPosPayFlowTable.Rows[i]["FLOW_ID"] = seqFlowId["SEQ_LT_POS_PAY_FLOW"].NextValue;
                            LtPosPayFlowTable.Rows[i]["CREATE_BY"] = operationer;
                            LtPosPayFlowTable.Rows[i]["CREATE_DATE"] = sysDate;
                            LtPosPayFlowTable.Rows[i]["UPDATE_BY"] = operationer;
                            LtPosPayFlowTable.Rows[i]["UPDATE_DATE"] = sysDate;
                            LtPosPayFlowTable.Rows[i]["FLOW_BY"] = operationer;
                            LtPosPayFlowTable.Rows[i]["FLOW_DATE"] = sysDate;
                        }
                        //由于已经去掉商品编码为空的商品，order_id必须连续,从1开始循环
                        orderId++;
                        // Numbering restarts at 1 and runs over every non-deleted row in table
                        // order. Example: rows Unchanged, Added, Deleted, Modified get 1, 2,
                        // skipped, 3.
                        LtPosPayFlowTable.Rows[i]["ORDER_ID"] = orderId;
                    }
                    //退款订单商品状态表
                    Entity LtPosSaleFlowEntity = new Entity(LtPosSaleFlowTable);
                    LtPosSaleFlowEntity.Save(idao);
                    //退款订单商品对应关系
                    Entity LtPosPayFlowEntity = new Entity(LtPosPayFlowTable);
                    // The payment table is saved after the item table, once both loops have
                    // finished stamping.
                    LtPosPayFlowEntity.Save(idao);
                }
                // When the list has three items or fewer, Complete follows the appeal save
                // directly.
                idao.Complete();
            }
            return "1";
        }
        #endregion
        #region 接受或拒绝抖音订单
        /// <summary>
        /// Returns nothing, unlike the other order methods, so exceptions are its only failure
        /// signal.
        /// </summary>
        public static void SaveAgreeOrRefuseDyOrder(List<object> lsData)
        {
            SaveAgreeOrRefuseDyOrder(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }
        /// <summary>
        /// 接受或拒绝抖音订单
        /// </summary>
        /// <param name="lsEntity"></param>
        public static void SaveAgreeOrRefuseDyOrder(List<object> lsEntity, string DbType, string DbConn)
        {
            // Saves exactly three tables, indexes 0 to 2, on one connection; list items past index
            // 2 are never read.
            using (IDataAccess idao = DbFactory.GetDbAccess(DbType, DbConn))
            {
                idao.Open(true);
                DataTable statusTable = (DataTable)lsEntity[0];
                Entity entity = new Entity(statusTable);
                entity.Save(idao);
                //订单信息实体（修改状态和订单编号）
                Entity posSaleEntity = new Entity((DataTable)lsEntity[1]);
                posSaleEntity.Save(idao);
                //订单商品对应关系实体
                Entity posSaleDetailEntity = new Entity((DataTable)lsEntity[2]);
                posSaleDetailEntity.Save(idao);
                // Complete runs only after all three saves have returned.
                idao.Complete();
            }
        }
        #endregion

        #region redis
        /// <summary>
        /// Each Redis wrapper returns whatever string the Redis class gives back, with no database
        /// access or added handling.
        /// </summary>
        public static string GetRedisValue(string key)
        {
            return Redis.GetRedisValue(key);
        }
        public static string SetRedisValue(string key, string value)
        {
            return Redis.SetRedisValue(key, value);
        }
        public static string RedisKeyExists(string key)
        {
            return Redis.RedisKeyExists(key);
        }
        public static string RedisKeyDelete(string key)
        {
            return Redis.RedisKeyDelete(key);
        }
        #endregion redis

        #region 抖音券码分享
        /// <summary>
        /// Uses the default database type and connection from Config.
        /// </summary>
        public static string DyPrepare(string orgId, string shortLink)
        {
            return DyPrepare(orgId, shortLink, Config._DefaultDbType, Config._DefaultDbConn);
        }
        public static string DyPrepare(string orgId, string shortLink, string DbType, string DbConn)
        {
            string returnValue = string.Empty;
            // The object id is derived from the short link before any database work, so a failure
            // there happens without opening a connection.
            string objectId = DouyinHelper.GetObjectId(shortLink);
            using (IDataAccess idao = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Account settings come from the first row returned for orgId with the fixed "0"
                // argument; any further rows are ignored.
                DataSet dsDouyinSet = idao.Query(SqlText.selectDYKSAcctByOrgIdAppType, orgId, "0");
                if (dsDouyinSet.Tables[0].Rows.Count > 0)
                {
                    string app_key = Utils.ToString(dsDouyinSet.Tables[0].Rows[0]["APP_KEY"]);
                    string app_secret = Utils.ToString(dsDouyinSet.Tables[0].Rows[0]["APP_SECRET"]);
                    // APP_KEY and APP_SECRET go to the helper as they are, and the OTHER1 column
                    // is passed on as poi.
                    string poi = Utils.ToString(dsDouyinSet.Tables[0].Rows[0]["OTHER1"]);

                    //随机字符串，用于请求时候签名，防止串改
                    string nonce_str = Guid.NewGuid().ToString();
                    //输出json报文
                    returnValue = DouyinHelper.prepare(poi, app_key, app_secret, nonce_str, objectId);
                }
                else
                {
                    // An empty account result throws, so a missing account never yields an empty
                    // return string.
                    throw new Exception("抖音账号信息未设置");
                }
            }
            // The value is whatever DouyinHelper.prepare returned.
            return returnValue;
        }
        #endregion
        #region 券码核销
        /// <summary>
        /// Uses the default database type and connection from Config.
        /// </summary>
        public static string DyVerify(string orgId, string verify_token, string encrypted_codes)
        {
            return DyVerify(orgId, verify_token, encrypted_codes, Config._DefaultDbType, Config._DefaultDbConn);
        }
        public static string DyVerify(string orgId, string verify_token, string encrypted_codes, string DbType, string DbConn)
        {
            string returnValue = string.Empty;
            using (IDataAccess idao = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Uses the same account lookup as DyPrepare; only the first row is used.
                DataSet dsDouyinSet = idao.Query(SqlText.selectDYKSAcctByOrgIdAppType, orgId, "0");
                if (dsDouyinSet.Tables[0].Rows.Count > 0)
                {
                    string app_key = Utils.ToString(dsDouyinSet.Tables[0].Rows[0]["APP_KEY"]);
                    string app_secret = Utils.ToString(dsDouyinSet.Tables[0].Rows[0]["APP_SECRET"]);
                    string poi = Utils.ToString(dsDouyinSet.Tables[0].Rows[0]["OTHER1"]);

                    //随机字符串，用于请求时候签名，防止串改
                    string nonce_str = Guid.NewGuid().ToString();
                    // A second lookup maps orgId to a shop id, and a null or empty result throws
                    // before verify is called. Verification therefore needs both the account row
                    // and this id, and poi from OTHER1 is passed alongside poi_id.
                    string poi_id = idao.QueryScalar(SqlText.selectDouYinShopId, orgId);
                    if (string.IsNullOrEmpty(poi_id))
                    {
                        throw new Exception("未在ERP组织维护中设置【抖门店id】或【抖券关联门店设置】中设置此门店，请联系运营");
                    }
                    //输出json报文
                    returnValue = DouyinHelper.verify(poi, app_key, app_secret, nonce_str, verify_token, encrypted_codes, poi_id);
                }
                else
                {
                    // Throws when no account row exists, before the shop id lookup runs.
                    throw new Exception("抖音账号信息未设置");
                }
            }
            // The value is whatever DouyinHelper.verify returned.
            return returnValue;
        }
        #endregion
        #region 撤销核销或撤销退款
        /// <summary>
        /// Uses the default database type and connection from Config.
        /// </summary>
        public static string DyCancel(string orgId, string verify_id, string certificate_id)
        {
            return DyCancel(orgId, verify_id, certificate_id, Config._DefaultDbType, Config._DefaultDbConn);
        }
        public static string DyCancel(string orgId, string verify_id, string certificate_id, string DbType, string DbConn)
        {
            string returnValue = string.Empty;
            using (IDataAccess idao = DbFactory.GetDbAccess(DbType, DbConn))
            {
                // Uses the same account lookup as the other two coupon methods. No shop id is
                // needed here.
                DataSet dsDouyinSet = idao.Query(SqlText.selectDYKSAcctByOrgIdAppType, orgId, "0");
                if (dsDouyinSet.Tables[0].Rows.Count > 0)
                {
                    string app_key = Utils.ToString(dsDouyinSet.Tables[0].Rows[0]["APP_KEY"]);
                    string app_secret = Utils.ToString(dsDouyinSet.Tables[0].Rows[0]["APP_SECRET"]);
                    string poi = Utils.ToString(dsDouyinSet.Tables[0].Rows[0]["OTHER1"]);

                    //随机字符串，用于请求时候签名，防止串改
                    string nonce_str = Guid.NewGuid().ToString();
                    //输出json报文
                    returnValue = DouyinHelper.cancel(poi, app_key, app_secret, nonce_str, verify_id, certificate_id);
                }
                else
                {
                    // A missing account row throws rather than returning an empty string.
                    throw new Exception("抖音账号信息未设置");
                }
            }
            // The value is whatever DouyinHelper.cancel returned for the given verify and
            // certificate ids.
            return returnValue;
        }
        #endregion
    }
}
