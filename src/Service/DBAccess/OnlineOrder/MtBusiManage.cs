/*
 * Pushes per-store stock quantities from the ERP database to a remote retail stock endpoint
 * through MtHelper.RetailSkuStock. Every entry point first loads app credentials with GetMtAcct,
 * and most also load the store list with GetMtShop; each store is then matched to its credentials
 * by BRAND_ID and handed to a per-store routine. A full sync rebuilds a store's staged stock rows
 * in one database unit, reads them back, groups them by ticket with GetRequestBodys, sends each
 * group, then marks the item set as synced and tidies the staged rows. An incremental sync queries
 * the store's items using the OTHER1 timestamp, and writes a new sync time only when every batch
 * succeeded. Results come back as a bool plus a ref msg or as an accumulated text report, while
 * steps are logged to a normal log and failures also to an error log.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TWays;
using TWays.Data;
using Soldafen.OnlineOrder;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 美团门店和商品管理接口
    /// </summary>
    public partial class MtBusiManage
    {
        #region 基础方法

        /// <summary>
        /// ERP获取当前应用信息
        /// </summary>
        public static bool GetMtAcct(IDataAccess adaQ, ref DataSet dsAcct, string logDir, string logFileName, string errLogFileName, ref string msg)
        {
            // Only two things turn this false: a query exception, or a first table with no rows.
            bool result = true;
            try
            {
                // The first table holds the app account rows; callers filter it by BRAND_ID and
                // read APP_ID and APP_SECRET from the first match.
                dsAcct = adaQ.Query(MtSqlText.selectMtAcct.ToUpper());
                msg = "ERP查询应用信息成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception err)
            {
                result = false;
                msg = "ERP查询应用信息异常:" + err.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                // Returns before the row check because callers pass an empty DataSet, so after a
                // failed query Tables[0] would not exist.
                return result;
            }
            // An empty account table counts as failure, so callers stop before touching any store;
            // msg is replaced with the not-set text.
            if (dsAcct.Tables[0].Rows.Count <= 0)
            {
                result = false;
                msg = "ERP应用信息未设置";
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return result;
        }

        /// <summary>
        /// ERP已上线门店列表
        /// </summary>
        public static bool GetMtShop(IDataAccess adaQ, ref DataSet dsShop, string logDir, string logFileName, string errLogFileName, ref string msg, string where = "")
        {
            // Same pattern as GetMtAcct: false on a query exception or when no store rows come
            // back.
            bool result = true;
            try
            {
                DateTime start = DateTime.Now;

                // The where text is appended after ToUpper, so its own case is kept; it must
                // continue the base statement, and the empty default leaves that statement
                // unchanged.
                dsShop = adaQ.Query(MtSqlText.selectMtShopEx.ToUpper() + where);
                // Elapsed time is measured from just before the query, so the logged milliseconds
                // cover only the database call.
                msg = "共有" + dsShop.Tables[0].Rows.Count.ToString() + "个上线店铺,查询耗时：" + DateTime.Now.Subtract(start).TotalMilliseconds.ToString() + "毫秒";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception err)
            {
                result = false;
                msg = "ERP查询已上线店铺信息异常:" + err.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                return result;
            }
            // Zero stores counts as failure, so batch callers return without looping or writing a
            // summary.
            if (dsShop.Tables[0].Rows.Count <= 0)
            {
                result = false;
                msg = "ERP已上线店铺信息未设置";
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return result;
        }

        #endregion

        #region 门店库存推送

        /// <summary>
        /// 写入门店库存
        /// </summary>
        public static bool TransMtStock(string logDir, string logFileName, string errLogFileName, bool isAllSync, ref string msg, string where = "")
        {
            // The final value is decided only by the comparison after the loop; the assignments
            // inside the loop are overridden there.
            bool result = false;

            msg = "正在写入店铺库存......";
            Utils.SaveLog(logDir, logFileName, msg);

            // This connection serves only the two lookups; each per-store sync opens its own
            // connections.
            IDataAccess adaQ = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
            DataSet dsAcct = new DataSet();
            if (!GetMtAcct(adaQ, ref dsAcct, logDir, logFileName, errLogFileName, ref msg))
            {
                result = false;
                return result;
            }

            DataSet dsShop = new DataSet();
            if (!GetMtShop(adaQ, ref dsShop, logDir, logFileName, errLogFileName, ref msg, where))
            {
                result = false;
                return result;
            }

            // sum counts the stores whose per-store sync returned true and drives the final
            // result.
            int sum = 0;
            string appId = string.Empty;
            string appSecret = string.Empty;
            string orgCode = string.Empty;
            string orgName = string.Empty;

            msg = "ERP共有" + dsShop.Tables[0].Rows.Count.ToString() + "个店铺";
            Utils.SaveLog(logDir, logFileName, msg);

            for (int i = 0; i < dsShop.Tables[0].Rows.Count; i++)
            {
                try
                {
                    // Each store row supplies BRAND_ID, ORG_ID, ORG_CODE and ORG_NAME.
                    string brandId = Utils.ToString(dsShop.Tables[0].Rows[i]["BRAND_ID"]);
                    string orgId = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_ID"]);
                    orgCode = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_CODE"]);
                    orgName = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_NAME"]);

                    msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理";
                    Utils.SaveLog(logDir, logFileName, msg);

                    // The brand id is concatenated into a DataTable filter expression; when
                    // several account rows match, only the first is used.
                    DataRow[] acctrow = dsAcct.Tables[0].Select("BRAND_ID = " + brandId);
                    if (acctrow.Length > 0)
                    {
                        appId = Utils.ToString(acctrow[0]["APP_ID"]);
                        appSecret = Utils.ToString(acctrow[0]["APP_SECRET"]);

                        // Calls the per-store overload with the credentials just read, since appId
                        // and appSecret are reassigned for each matched store.
                        if (!TransMtStock(logDir, logFileName, errLogFileName, isAllSync, orgId, orgCode, appId, appSecret, brandId, ref msg))
                        {
                            result = false;
                        }
                        else
                        {
                            msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成";
                            Utils.SaveLog(logDir, logFileName, msg);
                            // Only a true return adds to sum; a missing account or an exception
                            // leaves the store uncounted.
                            sum++;
                        }
                    }
                    else
                    {
                        result = false;
                        msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    }

                    msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
                catch (Exception err)
                {
                    // An exception is caught per store, so one failing store is logged and the
                    // loop continues with the next.
                    msg = "第" + (i + 1).ToString() + "个店铺【" + orgCode + "】系统级别异常" + err.Message;
                    Utils.SaveLog(logDir, logFileName, msg);
                    Utils.SaveLog(logDir, errLogFileName, msg);
                }
            }

            // The last per-store message is appended after the summary counts.
            msg = "生成店铺商品信息结束 共" + dsShop.Tables[0].Rows.Count.ToString()
                + "条店铺,成功" + sum.ToString() + "个。" + msg;
            // Success needs every store counted: with 5 stores and 4 successes, sum is 4 and the
            // result is false.
            if (sum == dsShop.Tables[0].Rows.Count) result = true;            
            else result = false;
            Utils.SaveLog(logDir, logFileName, msg);

            return result;
        }

        /// <summary>
        /// 写入单个门店库存
        /// </summary>
        public static bool TransMtStock(string logDir, string logFileName, string errLogFileName, bool isAllSync, string orgId, string orgCode
            , string appId, string appSecret, string brandId, ref string msg)
        {
            // Works in three database units opened in turn: rebuild the staged stock, push it and
            // mark the item set, then tidy the staged rows.
            bool result = true;

            try
            {
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Complete is reached only when every step in this unit succeeded; an early
                    // return leaves the using block without calling it, and the later units never
                    // run.
                    da.Open(true);
                    // Flags the store's item set with "0" and an empty time before any stock rows
                    // change; the "1" call after pushing sets the flag back.
                    if (!UpdateMtOrgItemSet(da, logDir, logFileName, errLogFileName, orgId, orgCode, "0", "", ref msg)) return false;
                    if (isAllSync)
                    {
                        // A full sync clears all staged stock for the store; otherwise only rows
                        // selected by the "1" argument are removed before the insert.
                        if (!DeleteMtOrgItemStockAll(da, logDir, logFileName, errLogFileName, orgCode, ref msg)) return false;
                    }
                    else
                    {
                        if (!DeleteMtOrgItemStock(da, logDir, logFileName, errLogFileName, orgCode, "1", ref msg)) return false;
                    }
                    // Writes fresh stock rows for the store, using brandId.
                    if (!InsertMtOrgItemStock(da, logDir, logFileName, errLogFileName, orgId, orgCode, brandId, ref msg)) return false;
                    da.Complete();
                }
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    da.Open(true);
                    DataSet tmp = new DataSet();
                    // Reads the staged rows back in a new unit, after the first unit was
                    // completed, so the rows inserted above are what gets sent.
                    if (!GetMtOrgItemStock(da, ref tmp, logDir, logFileName, errLogFileName, orgId, orgCode, ref msg)) return false;

                    if (tmp.Tables[0].Rows.Count > 0)
                    {
                        // Each key is a request ticket and each value is the comma-joined
                        // sku/stock objects for that request.
                        Dictionary<string, string> skuidStockList = GetRequestBodys(orgCode, tmp);

                        foreach (string ticket in skuidStockList.Keys)
                        {
                            // A failed batch sets result false, but the loop continues with the
                            // remaining tickets.
                            if (!TransMtStock(logDir, logFileName, errLogFileName, orgCode, appId, appSecret, ticket, skuidStockList[ticket], ref msg))
                            {
                                result = false;
                            }
                        }
                    }
                    // Marks the item set with "1" and the current local time; this runs whether or
                    // not every batch succeeded, so the method can return false after this unit is
                    // completed.
                    if (!UpdateMtOrgItemSet(da, logDir, logFileName, errLogFileName, orgId, orgCode, "1", DateTime.Now.ToString(), ref msg)) return false;
                    da.Complete();
                }
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    da.Open(true);
                    // The third unit removes rows selected by the "0" argument and then updates
                    // the remaining staged stock for the store.
                    if (!DeleteMtOrgItemStock(da, logDir, logFileName, errLogFileName, orgCode, "0", ref msg)) return false;
                    if (!UpdateMtOrgItemStock(da, logDir, logFileName, errLogFileName, orgCode, ref msg)) return false;
                    da.Complete();
                }
            }
            catch (Exception err)
            {
                // An exception in any unit returns false with the store code in msg; units already
                // completed stay completed.
                msg = "店铺" + orgCode + "异常:" + err.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                return false;
            }

            return result;
        }

        /// <summary>
        /// 门店推送商品库存
        /// </summary>
        /// <param name="skuidStocks">{"skuid":1,"stock":2},{"skuid":2,"stock":3}</param>
        /// <returns></returns>
        public static bool TransMtStock(string logDir, string logFileName, string errLogFileName, string orgCode, string appId, string appSecret, string ticket, string skuidStocks, ref string msg)
        {
            // Sends one batch and maps the response to a bool: true only when result_code is "1".
            bool result = true;
            msg = "店铺:" + orgCode + "请求流水号:" + ticket + "开始";
            Utils.SaveLog(logDir, logFileName, msg);
            try
            {
                // Wraps the comma-joined objects into a JSON array, e.g.
                // {"skuid":1,"stock":2},{"skuid":2,"stock":3} becomes
                // [{"skuid":1,"stock":2},{"skuid":2,"stock":3}].
                string body = "[" + skuidStocks + "]";
                // The ticket goes with the request and appears in each log line, so a batch can be
                // traced between the log and the endpoint.
                string reponse = MtHelper.RetailSkuStock(appId, appSecret, ticket, orgCode, body, logDir);

                if (!string.IsNullOrEmpty(reponse))
                {
                    // A response that is JSON but not an object makes this cast throw, which the
                    // catch below turns into false.
                    JObject root = (JObject)JsonConvert.DeserializeObject(reponse);
                    string resultCode = Utils.ToString(root["result_code"]);
                    // "1" is success, "4" reports a single error string, and any other code reads
                    // error_list, which is also written to CSV.
                    if (resultCode == "1")
                    {
                        msg = "店铺:" + orgCode + "请求流水号:" + ticket + "推送成功";
                        Utils.SaveLog(logDir, logFileName, msg);
                    }
                    else if (resultCode == "4")
                    {
                        string errorMsg = Utils.ToString(root["error"]);
                        msg = "店铺:" + orgCode + "请求流水号:" + ticket + "请求失败," + errorMsg;
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);
                        result = false;
                    }
                    else
                    {
                        string errJsons = Utils.ToStringNew(root["error_list"]);
                        msg = "店铺:" + orgCode + "请求流水号:" + ticket + "失败:" + errJsons;
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);

                        // Only this branch writes the per-item error list to CSV; the "4" branch
                        // logs its error string and nothing else.
                        WriteMtLogToCsv(orgCode, errJsons);
                        result = false;
                    }
                }
                else
                {
                    // An empty or null response counts as failure and returns at once.
                    msg = "店铺:" + orgCode + "请求流水号:" + ticket + "调用接口返回异常[result]为空";
                    Utils.SaveLog(logDir, logFileName, msg);
                    Utils.SaveLog(logDir, errLogFileName, msg);
                    return false;
                }
            }
            catch (Exception err)
            {
                msg = "店铺:" + orgCode + "请求流水号:" + ticket + "调用接口异常:" + err.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                return false;
            }

            return result;
        }

        /// <summary>
        /// 推送库存变化
        /// </summary>
        public static bool TransMtStockChange(string logDir, string logFileName, string errLogFileName, bool isAllSync, ref string msg, string where)
        {
            // Sends only changed stock; with isAllSync each store is queued on a thread pool,
            // otherwise stores are handled one by one on this thread.
            bool result = false;

            IDataAccess adaQ = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
            DataSet dsAcct = new DataSet();
            if (!GetMtAcct(adaQ, ref dsAcct, logDir, logFileName, errLogFileName, ref msg))
            {
                result = false;
                return result;
            }

            DataSet dsShop = new DataSet();
            if (!GetMtShop(adaQ, ref dsShop, logDir, logFileName, errLogFileName, ref msg, where))
            {
                result = false;
                return result;
            }

            int sum = 0;
            string appId = string.Empty;
            string appSecret = string.Empty;
            string orgCode = string.Empty;

            msg = "ERP共有" + dsShop.Tables[0].Rows.Count.ToString() + "个店铺";
            Utils.SaveLog(logDir, logFileName, msg);

            // TryParse sets the out value to 0 when it fails, so a missing or non-numeric
            // MtMaxReadThreads setting is put back to 10 here.
            int maxReadThreads = 10;
            if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings["MtMaxReadThreads"], out maxReadThreads)) maxReadThreads = 10;
            // The same value is passed for both of the first two pool arguments.
            ThreadPool.ThreadPoolManager threadPool = ThreadPool.ThreadPoolManager.getInstance(maxReadThreads, maxReadThreads, 1);

            for (int i = 0; i < dsShop.Tables[0].Rows.Count; i++)
            {
                try
                {
                    orgCode = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_CODE"]);
                    string orgId = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_ID"]);
                    string brandId = Utils.ToString(dsShop.Tables[0].Rows[i]["BRAND_ID"]);
                    // OTHER1 holds the store's last sync time; an empty value makes the per-store
                    // routine run its full first query.
                    string lastSyncTime = Utils.ToString(dsShop.Tables[0].Rows[i]["OTHER1"]);

                    // msg is extended here rather than replaced, so the log line also carries the
                    // text from earlier steps.
                    msg = msg + "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理";
                    Utils.SaveLog(logDir, logFileName, msg);

                    DataRow[] acctrow = dsAcct.Tables[0].Select("BRAND_ID = " + brandId);
                    if (acctrow.Length > 0)
                    {
                        appId = Utils.ToString(acctrow[0]["APP_ID"]);
                        appSecret = Utils.ToString(acctrow[0]["APP_SECRET"]);

                        // Queued stores are not added to sum, so the final comparison counts only
                        // stores handled inline.
                        if (isAllSync)
                        {
                            Hashtable mapData = new Hashtable();
                            mapData.Add("logDir", logDir);
                            // Log files get the store code as a prefix, so each queued task writes
                            // its own files.
                            mapData.Add("logFileName", orgCode + "_" + logFileName);
                            mapData.Add("errLogFileName", orgCode + "_" + errLogFileName);
                            mapData.Add("isAllSync", isAllSync);
                            mapData.Add("orgId", orgId);
                            mapData.Add("orgCode", orgCode);
                            mapData.Add("appId", appId);
                            mapData.Add("appSecret", appSecret);
                            mapData.Add("brandId", brandId);
                            mapData.Add("msg", msg);
                            mapData.Add("lastSyncTime", lastSyncTime);

                            // WaitCallback takes one object, so every argument goes in the
                            // Hashtable and TaskMtStockSyncAsync reads it back by the same keys.
                            int threadId = threadPool.AddTaskItem(new System.Threading.WaitCallback(TaskMtStockSyncAsync), mapData);
                            msg = "推送门店[" + orgCode + "]添加异步读取任务线程id为：" + threadId.ToString();
                            Utils.SaveLog(logDir, logFileName, msg);
                        }
                        else
                        {
                            // The inline path reuses the shared lookup connection adaQ for the
                            // store's item query.
                            if (!TransMtStockChange(adaQ, logDir, logFileName, errLogFileName, appId, appSecret, orgCode, brandId, lastSyncTime, ref msg))
                            {
                                result = false;
                            }
                            else
                            {
                                msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成";
                                Utils.SaveLog(logDir, logFileName, msg);
                                sum++;
                            }
                        }
                    }
                    else
                    {
                        result = false;
                        // This branch does not log by itself; the line after the if/else appends
                        // the done text and logs the combined message.
                        msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP美团应用信息未设置";
                    }

                    msg = msg + "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成\r\n";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
                catch (Exception err)
                {
                    // An exception is logged only to the error log, and the loop moves on to the
                    // next store.
                    msg = "第" + (i + 1).ToString() + "个店铺【" + orgCode + "】系统级别异常" + err.Message;
                    Utils.SaveLog(logDir, errLogFileName, msg);
                }
            }

            msg = "生成店铺商品信息结束 共" + dsShop.Tables[0].Rows.Count.ToString()
                + "条店铺,成功" + sum.ToString() + "个。" + msg;
            if (sum == dsShop.Tables[0].Rows.Count) result = true;
            else result = false;
            Utils.SaveLog(logDir, logFileName, msg);

            return result;
        }

        /// <summary>
        /// 多线程任务
        /// </summary>
        public static void TaskMtStockSyncAsync(object param)
        {
            // Thread-pool entry point: reads back the Hashtable keys set in TransMtStockChange and
            // runs the per-store incremental sync.
            Hashtable mapData = (Hashtable)param;
            string logDir = (string)mapData["logDir"];
            string logFileName = (string)mapData["logFileName"];
            string errLogFileName = (string)mapData["errLogFileName"];
            // isAllSync was stored boxed as a bool, so this unboxing cast needs the key to be
            // present and to hold a bool.
            bool isAllSync = (bool)mapData["isAllSync"];
            string orgId = (string)mapData["orgId"];
            string orgCode = (string)mapData["orgCode"];
            string appId = (string)mapData["appId"];
            string appSecret = (string)mapData["appSecret"];
            string brandId = (string)mapData["brandId"];
            string msg = (string)mapData["msg"];
            string lastSyncTime = (string)mapData["lastSyncTime"];
            bool result = true;

            try
            {
                // Each task gets its own lookup connection, so queued stores do not share adaQ.
                IDataAccess adaQ = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
                if (!TransMtStockChange(adaQ, logDir, logFileName, errLogFileName, appId, appSecret, orgCode, brandId, lastSyncTime, ref msg))
                {
                    result = false;
                }
            }
            catch (Exception err)
            {
                // Failures go only to the store-prefixed error log; the void callback has no way
                // to return them to the caller.
                msg = "店铺:" + orgCode + "读取异常:" + err.Message;
                Utils.SaveLog(logDir, errLogFileName, msg);
                result = false;
            }
        }

        /// <summary>
        /// 推送单个门店库存
        /// </summary>
        public static bool TransMtStockChange(IDataAccess adaQ, string logDir, string logFileName, string errLogFileName
            , string appId, string appSecret, string orgCode, string brandId, string lastSyncTime, ref string msg)
        {
            // Returns true when there is nothing to send, or when every ticket's batch succeeded,
            // and only in the latter case writes a new sync time.
            bool result = false;

            // start is taken before the query and later stored as the new sync time, so the stored
            // time is no later than the moment the data was read.
            DateTime start = DateTime.Now;
            DataSet tmp = new DataSet();
            // An empty lastSyncTime queries all of the store's items; otherwise the query also
            // receives lastSyncTime.
            if (string.IsNullOrEmpty(lastSyncTime))//首次全量
            {
                tmp = adaQ.Query(MtSqlText.selectMtOnlineShopItem.ToUpper(), orgCode);
            }
            else//增量
            {
                tmp = adaQ.Query(MtSqlText.selectMtOnlineShopItemEx.ToUpper(), orgCode, lastSyncTime);
            }

            msg = "店铺【" + orgCode + "】共" + tmp.Tables[0].Rows.Count.ToString()
                    + "条记录,查询耗时：" + DateTime.Now.Subtract(start).TotalMilliseconds.ToString() + "毫秒";
            Utils.SaveLog(logDir, logFileName, msg);

            // No rows counts as success, and the sync time is left unchanged.
            if (tmp.Tables[0].Rows.Count == 0)
            {
                result = true;
                msg = "ERP中店铺【" + orgCode + "】没有需要写入的美团店铺库存信息";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            else
            {
                Dictionary<string, string> skuidStockList = GetRequestBodys(orgCode, tmp);

                // i counts successful batches: with 3 tickets and 2 successes, i is 2, result
                // stays false and the sync time is not written.
                int i = 0;
                foreach (string ticket in skuidStockList.Keys)
                {
                    if (!TransMtStock(logDir, logFileName, errLogFileName, orgCode, appId, appSecret, ticket, skuidStockList[ticket], ref msg))
                    {
                        result = false;
                    }
                    else
                    {
                        i++;
                    }
                }
                if (i == skuidStockList.Keys.Count)
                {
                    result = true;
                }

                // The sync time is written only when every batch succeeded, so rows from failed
                // batches are retried by the incremental query.
                if (result)
                {
                    using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                    {
                        // Opens with no argument, while the other write units in this class call
                        // Open(true).
                        da.Open();
                        // The time is stored as text in yyyy-MM-dd HH:mm:ss form, with the store
                        // code as the second argument.
                        da.Execute(MtSqlText.updateMtShopLastSyncTime, start.ToString("yyyy-MM-dd HH:mm:ss"), orgCode);
                        da.Complete();
                    }
                    msg = "更新店铺【" + orgCode + "】增量库存同步时间成功\r\n";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
            }

            return result;
        }

        /// <summary>
        /// 单个门店
        /// </summary>
        public static string SingleMtStock(string logDir, string logFileName, string errLogFileName, string orgId, string orgCode, string brandId)
        {
            // Returns a text report instead of a bool; errorMsg collects failure text, and early
            // returns give back msg alone without the final header.
            string msg = string.Empty;
            string errorMsg = string.Empty;

            try
            {
                // Later assignments replace this text, so it reaches the caller only when
                // GetMtAcct fails.
                msg += "正在写入店铺库存......\r\n";

                IDataAccess adaQ = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
                DataSet dsAcct = new DataSet();
                if (!GetMtAcct(adaQ, ref dsAcct, logDir, logFileName, errLogFileName, ref msg))
                {
                    return msg;
                }

                DataRow[] acctrow = dsAcct.Tables[0].Select("BRAND_ID = " + brandId);
                if (acctrow.Length > 0)
                {
                    string appId = Utils.ToString(acctrow[0]["APP_ID"]);
                    string appSecret = Utils.ToString(acctrow[0]["APP_SECRET"]);

                    #region 写入店铺商品

                    using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                    {
                        da.Open(true);
                        // Runs the two item-set statements for orgId in one completed unit before
                        // the stock rebuild starts.
                        da.Execute(MtSqlText.updateGmMtOrgItemSetBrandNotSame, orgId);

                        da.Execute(MtSqlText.MergeMtOrgItemFromOrg, orgId);
                        da.Complete();
                        // msg is replaced here, dropping the text gathered so far.
                        msg = "生成店铺商品信息成功\r\n";
                    }

                    #endregion

                    #region 写入店铺库存
                    // Same rebuild as the full sync in TransMtStock: all staged stock for the
                    // store is always cleared before the insert.
                    using (IDataAccess adaW = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                    {
                        adaW.Open(true);
                        if (!UpdateMtOrgItemSet(adaW, logDir, logFileName, errLogFileName, orgId, orgCode, "0", "", ref msg)) return msg;
                        if (!DeleteMtOrgItemStockAll(adaW, logDir, logFileName, errLogFileName, orgCode, ref msg)) return msg;
                        if (!InsertMtOrgItemStock(adaW, logDir, logFileName, errLogFileName, orgId, orgCode, brandId, ref msg)) return msg;
                        adaW.Complete();
                    }
                    using (IDataAccess adaW = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                    {
                        adaW.Open(true);
                        DataSet tmp = new DataSet();
                        if (!GetMtOrgItemStock(adaW, ref tmp, logDir, logFileName, errLogFileName, orgId, orgCode, ref msg)) return msg;

                        if (tmp.Tables[0].Rows.Count > 0)
                        {
                            bool flag = true;
                            Dictionary<string, string> skuidStockList = GetRequestBodys(orgCode, tmp);

                            foreach (string ticket in skuidStockList.Keys)
                            {
                                // msg is reset for each ticket, so the text added to errorMsg
                                // belongs to that ticket's attempt.
                                msg = "店铺:" + orgCode + "请求流水号:" + ticket + "\r\n";

                                if (!TransMtStock(logDir, logFileName, errLogFileName, orgCode, appId, appSecret, ticket, skuidStockList[ticket], ref msg))
                                {
                                    flag = false;
                                }
                                // flag is never set back to true, so from the first failed batch
                                // onward every later batch's message is added to errorMsg too.
                                if (!flag)
                                {
                                    errorMsg = errorMsg + msg + "\r\n";
                                }
                            }
                        }

                        // Unlike TransMtStock, marking the set, removing the "0" rows and updating
                        // the stock all happen in the same unit as the push.
                        if (!UpdateMtOrgItemSet(adaW, logDir, logFileName, errLogFileName, orgId, orgCode, "1", DateTime.Now.ToString(), ref msg)) return msg;
                        if (!DeleteMtOrgItemStock(adaW, logDir, logFileName, errLogFileName, orgCode, "0", ref msg)) return msg;
                        if (!UpdateMtOrgItemStock(adaW, logDir, logFileName, errLogFileName, orgCode, ref msg)) return msg;
                        adaW.Complete();
                    }
                    #endregion
                }
                else
                {
                    // A store with no matching account skips both rebuild units; the message goes
                    // into the report through errorMsg.
                    msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                    Utils.SaveLog(logDir, logFileName, msg);
                    Utils.SaveLog(logDir, errLogFileName, msg);
                    errorMsg = errorMsg + msg + "\r\n";
                }
            }
            catch (Exception err)
            {
                msg = "店铺:" + orgCode + "系统级别异常:" + err.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                errorMsg = errorMsg + msg + "\r\n";
            }

            // The report is a fixed header plus the collected failures; any text left in msg is
            // replaced.
            msg = "写入店铺库存结束\r\n" + errorMsg;
            return msg;
        }

        /// <summary>
        /// 批量推送增量门店库存
        /// </summary>
        /// <param name="orgCodes"></param>
        /// <returns></returns>
        public static string BatchMtStock(string orgCodes)
        {
            // Each store selected by orgCodes goes through SingleMtStock, which loads the accounts
            // itself, so no account lookup happens here.
            string where = Utils.GetOrgWhereCondition(orgCodes);

            string res = string.Empty;
            string logDir = "ApiServiceLog\\WriteMtStock";
            // Log file names carry the current date, so each day writes to new files.
            string logFileName = "WriteMtStock" + DateTime.Now.ToString("yyyy-MM-dd");
            string errLogFileName = "ErrWriteMtStock" + DateTime.Now.ToString("yyyy-MM-dd");
            IDataAccess adaQ = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);

            DataSet dsShop = new DataSet();
            if (!GetMtShop(adaQ, ref dsShop, logDir, logFileName, errLogFileName, ref res, where))
            {
                return res;
            }

            if (dsShop.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsShop.Tables[0].Rows.Count; i++)
                {
                    string orgCode = TWays.Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_CODE"]);
                    string orgId = TWays.Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_ID"]);
                    string brandId = TWays.Utils.ToString(dsShop.Tables[0].Rows[i]["BRAND_ID"]);

                    // res keeps growing, and each SaveLog call writes the whole accumulated text,
                    // so later log entries repeat the earlier ones.
                    res = res + "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理\r\n";
                    Utils.SaveLog(logDir, logFileName, res);

                    // Appends the store's report from SingleMtStock, which logs its own steps to
                    // the same files.
                    res += SingleMtStock(logDir, logFileName, errLogFileName, orgId, orgCode, brandId);

                    res = res + "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成\r\n";
                    Utils.SaveLog(logDir, logFileName, res);
                }
            }
            else
            {
                res += "组织不存在";
            }

            return res;
        }

        /// <summary>
        /// 批量推送存量门店库存
        /// </summary>
        /// <param name="orgCodes"></param>
        /// <returns></returns>
        public static string BatchMtStockAll(string orgCodes)
        {
            // Loads the accounts and stores once, then runs the full-sync overload of TransMtStock
            // with isAllSync set to true for each matched store.
            string where = Utils.GetOrgWhereCondition(orgCodes);

            string logDir = "ApiServiceLog\\WriteMtStockAll";
            string logFileName = "WriteMtStockAll" + DateTime.Now.ToString("yyyy-MM-dd");
            string errLogFileName = "ErrWriteMtStockAll" + DateTime.Now.ToString("yyyy-MM-dd");
            string msg = string.Empty;
            IDataAccess adaQ = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);

            DataSet dsAcct = new DataSet();
            if (!GetMtAcct(adaQ, ref dsAcct, logDir, logFileName, errLogFileName, ref msg))
            {
                return msg;
            }

            DataSet dsShop = new DataSet();
            if (!GetMtShop(adaQ, ref dsShop, logDir, logFileName, errLogFileName, ref msg, where))
            {
                return msg;
            }

            if (dsShop.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsShop.Tables[0].Rows.Count; i++)
                {
                    string orgCode = TWays.Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_CODE"]);
                    string orgId = TWays.Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_ID"]);
                    string brandId = TWays.Utils.ToString(dsShop.Tables[0].Rows[i]["BRAND_ID"]);

                    msg = msg + "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理\r\n";
                    Utils.SaveLog(logDir, logFileName, msg);

                    DataRow[] acctrow = dsAcct.Tables[0].Select("BRAND_ID = " + brandId);
                    if (acctrow.Length > 0)
                    {
                        string appId = Utils.ToString(acctrow[0]["APP_ID"]);
                        string appSecret = Utils.ToString(acctrow[0]["APP_SECRET"]);

                        // r picks the success or failure suffix added to the report after the
                        // store's sync.
                        bool r = TransMtStock(logDir, logFileName, errLogFileName, true, orgId, orgCode, appId, appSecret, brandId, ref msg);
                        msg = msg + "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]" + (r ? "处理成功" : "处理失败") + "\r\n";
                        Utils.SaveLog(logDir, logFileName, msg);
                    }
                    else
                    {
                        // A missing account replaces msg with the not-set text and skips the
                        // store.
                        msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    }
                }
            }
            else
            {
                msg += "组织不存在";
            }
            return msg;
        }

        #endregion
    }
}
