/*
 * Synchronizes ERP shop stock to the delivery platform. Most entry points first load the platform
 * account rows and the online shops from the ERP database. They then match each shop to an account
 * by BRAND_ID and push its stock in batches built by GetRequestBodys, sending each batch with a
 * ticket through ElmHelper.SkuStockUpdateBatch. The full path stages stock in an interface table
 * across three separately completed database blocks: reset the flag and refill, push and set the
 * flag, then clean up. The incremental path queries the items changed since the shop's last sync
 * time and records a new time only after every batch succeeds. Status text flows back through ref
 * msg strings and is written to a main log, and on failures also to an error log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 饿了么外卖平台
    /// </summary>
    public partial class ElmBusiManage
    {
        #region 获取饿了么平台账户信息
        /// <summary>
        ///  获取饿了么平台账户信息
        /// </summary>
        /// <param name="adaQ"></param>
        /// <param name="dsAcct"></param>
        /// <param name="logDir"></param>
        /// <param name="logFileName"></param>
        /// <param name="errLogFileName"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool GetElmAcct(TWays.Data.IDataAccess adaQ, ref System.Data.DataSet dsAcct, string logDir, string logFileName, string errLogFileName, ref string msg)
        {
            bool result = true;
            try
            {
                // The SQL text is upper-cased before it runs. dsAcct is replaced only when the
                // query returns, so on an exception it stays as the caller passed it; the callers
                // shown pass a new DataSet.
                dsAcct = adaQ.Query(ElmSqlText.selectElmAcct.ToUpper());
                msg = "ERP查询应用信息成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception e)
            {
                result = false;
                msg = "ERP查询应用信息异常:" + e.Message;
                // Failures are written to both the main log and the error log, while success goes
                // only to the main log.
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            // This check runs only after the query succeeded, so the row count is read from the
            // queried dataset. A query that returns no rows also counts as failure.
            if (result && dsAcct.Tables[0].Rows.Count <= 0)
            {
                result = false;
                msg = "ERP应用信息未设置";
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            // Returns true only when the query succeeded and yielded at least one account row; msg
            // always holds the last status text set above.
            return result;
        }
        #endregion

        #region 获取饿了么平台上线店铺
        /// <summary>
        /// 获取饿了么平台上线店铺
        /// </summary>
        /// <param name="adaQ"></param>
        /// <param name="dsShop"></param>
        /// <param name="logDir"></param>
        /// <param name="logFileName"></param>
        /// <param name="errLogFileName"></param>
        /// <param name="msg"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public static bool GetElmShop(TWays.Data.IDataAccess adaQ, ref System.Data.DataSet dsShop, string logDir, string logFileName, string errLogFileName, ref string msg, string where = "")
        {
            bool result = true;
            try
            {
                DateTime StartTime = DateTime.Now;
                // The where text is appended after ToUpper, so it keeps its own case and is
                // concatenated as raw SQL onto the end of the base query.
                dsShop = adaQ.Query(ElmSqlText.selectElmShopEx.ToUpper() + where);
                // Elapsed time is measured from just before the query, so a query that takes a
                // quarter of a second logs about 250 milliseconds.
                msg = "共有" + dsShop.Tables[0].Rows.Count.ToString() + "个上线店铺,查询耗时：" + DateTime.Now.Subtract(StartTime).TotalMilliseconds.ToString() + "毫秒";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception e)
            {
                result = false;
                msg = "ERP查询已上线店铺信息异常:" + e.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            // Zero online shops is treated as failure, so a caller that gets true can rely on
            // dsShop having at least one row.
            if (result && dsShop.Tables[0].Rows.Count <= 0)
            {
                result = false;
                msg = "ERP已上线店铺信息未设置";
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return result;
        }
        #endregion

        #region 库存同步(1全量)
        #region 饿了么的库存写入
        /// <summary>
        /// 饿了么的库存写入
        /// </summary>
        /// <param name="logDir">日志+</param>
        /// <param name="logFileName">日志文件名</param>
        /// <param name="errLogFileName">错误日志文件名</param>
        /// <param name="isAllSync">是否全量同步</param>
        /// <param name="msg"></param>
        /// <param name="where">附加条件使用</param>
        /// <returns></returns>
        public static bool TransElmStock(string logDir, string logFileName, string errLogFileName, bool isAllSync, ref string msg, string where = "")
        {
            bool result = true;

            msg = "正在写入店铺库存......";
            Utils.SaveLog(logDir, logFileName, msg);
            // This one data access object serves both lookups; the per-shop work opens its own
            // connections inside the per-shop overload.
            TWays.Data.IDataAccess adaQ = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
            //获取饿了么账户信息
            System.Data.DataSet dsAcct = new System.Data.DataSet();
            // A failed account or shop lookup ends the run before any shop is touched; msg then
            // holds that lookup's error text.
            if (!GetElmAcct(adaQ, ref dsAcct, logDir, logFileName, errLogFileName, ref msg))
            {
                result = false;
                return result;
            }
            //获取饿了么上线店铺
            System.Data.DataSet dsShop = new System.Data.DataSet();
            if (!GetElmShop(adaQ, ref dsShop, logDir, logFileName, errLogFileName, ref msg, where))
            {
                result = false;
                return result;
            }
            int SuccessCount = 0;
            // These hold the current shop's credentials and code across iterations. ORG_CODE_tmp
            // is declared outside the try so the catch can name the failing shop.
            string APP_ID = string.Empty, APP_SECRET = string.Empty, ACCESS_TOKEN = string.Empty, ORG_CODE_tmp = string.Empty;
            //循环每个上线的门店，同步库存
            msg = "ERP共有" + dsShop.Tables[0].Rows.Count.ToString() + "个店铺";
            Utils.SaveLog(logDir, logFileName, msg);
            for (int i = 0; i < dsShop.Tables[0].Rows.Count; i++)
            {
                try
                {
                    string brandId = Utils.ToString(dsShop.Tables[0].Rows[i]["BRAND_ID"]);
                    string orgId = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_ID"]);
                    ORG_CODE_tmp = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_CODE"]);
                    string orgName = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_NAME"]);
                    msg = "第" + (i + 1).ToString() + "个店铺[" + ORG_CODE_tmp + "]开始处理";
                    Utils.SaveLog(logDir, logFileName, msg);
                    // brandId is spliced unquoted into a DataTable filter expression, so an empty
                    // value makes the expression invalid and Select throws, which the per-shop
                    // catch logs. Only the first matching account row is used.
                    System.Data.DataRow[] drs = dsAcct.Tables[0].Select("BRAND_ID = " + brandId);
                    if (drs.Length > 0)
                    {
                        APP_ID = Utils.ToString(drs[0]["APP_ID"]);
                        APP_SECRET = Utils.ToString(drs[0]["APP_SECRET"]);
                        ACCESS_TOKEN = Utils.ToString(drs[0]["ACCESS_TOKEN"]);
                        // Calls the per-shop overload, which stages, pushes and cleans up this
                        // shop's stock in three database blocks.
                        if (!TransElmStock(logDir, logFileName, errLogFileName, isAllSync, orgId, ORG_CODE_tmp, APP_ID, APP_SECRET, ACCESS_TOKEN, brandId, ref msg))
                        {
                            result = false;
                        }
                        else
                        {
                            msg = "第" + (i + 1).ToString() + "个店铺[" + ORG_CODE_tmp + "]处理完成";
                            Utils.SaveLog(logDir, logFileName, msg);
                            SuccessCount++;
                        }
                    }
                    else
                    {
                        // A shop with no matching account row is logged to both logs and not
                        // counted as a success.
                        result = false;
                        msg = "推送门店[" + ORG_CODE_tmp + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    }
                    // This completion line is logged on every path through the try, including
                    // shops that failed.
                    msg = "第" + (i + 1).ToString() + "个店铺[" + ORG_CODE_tmp + "]处理完成";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
                catch (System.Exception e)
                {
                    // An exception skips SuccessCount for this shop, but the loop continues with
                    // the next shop.
                    msg = "第" + (i + 1).ToString() + "个店铺【" + ORG_CODE_tmp + "】系统级别异常" + e.Message;
                    Utils.SaveLog(logDir, logFileName, msg);
                    Utils.SaveLog(logDir, errLogFileName, msg);
                }
            }
            // The summary is prefixed to whatever msg the last shop left, so the caller sees both.
            msg = "生成店铺商品信息结束 共" + dsShop.Tables[0].Rows.Count.ToString() + "条店铺,成功" + SuccessCount.ToString() + "个。" + msg;
            // The final result ignores the flags set in the loop and is true only when every shop
            // succeeded; for example, 5 shops with 4 successes returns false.
            if (SuccessCount == dsShop.Tables[0].Rows.Count)
                result = true;
            else
                result = false;
            Utils.SaveLog(logDir, logFileName, msg);
            return result;
        }

        /// <summary>
        /// 饿了么库存更新
        /// </summary>
        /// <param name="logDir">日志目录</param>
        /// <param name="logFileName">日志文件名</param>
        /// <param name="errLogFileName">错误日志名</param>
        /// <param name="isAllSync">是否全量同步</param>
        /// <param name="orgId">ORG_ID</param>
        /// <param name="orgCode">ORG_CODE</param>
        /// <param name="appId">平台Id值</param>
        /// <param name="appSecret">AppSecret</param>
        /// <param name="accessToken">AccessToken</param>
        /// <param name="brandId">BRAND_ID</param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool TransElmStock(string logDir, string logFileName, string errLogFileName,bool isAllSync, string orgId, string orgCode, string appId, string appSecret, string accessToken, string brandId, ref string msg)
        {
            bool result = true;
            try
            {
                //将饿了么库存同步标志设置为0
                //删除门店库存接口中间表
                //将饿了吗同步数据写入门店饿了么库存接口中间表
                using (TWays.Data.IDataAccess adaUpdate = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Block one resets the flag and rebuilds staging. It is completed before block
                    // two opens, so the read in block two runs after this Complete. Any helper
                    // failure returns false without reaching Complete.
                    adaUpdate.Open(true);
                    if (!UpdateElmOrgItemSet(adaUpdate, logDir, logFileName, errLogFileName, orgId, orgCode, "0", "", ref msg)) return false;
                    // A full sync clears all of this shop's staging rows; otherwise
                    // DeleteElmOrgItemStock is called with flag "1" before the insert.
                    if (isAllSync)
                    {
                        if (!DeleteElmOrgItemStockAll(adaUpdate, logDir, logFileName, errLogFileName, orgCode, ref msg)) return false;
                    }
                    else
                    {
                        if (!DeleteElmOrgItemStock(adaUpdate, logDir, logFileName, errLogFileName, orgCode, "1", ref msg)) return false;
                    }
                    if (!InsertElmOrgItemStock(adaUpdate, logDir, logFileName, errLogFileName, orgId, orgCode, brandId, ref msg)) return false;
                    adaUpdate.Complete();
                }
                //将饿了么库存同步标志设置为1
                using (TWays.Data.IDataAccess adaCreate = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    adaCreate.Open(true);
                    //获取组织门店中间表信息
                    System.Data.DataSet dsStock = new System.Data.DataSet();
                    // Reads back the staged rows. An empty result skips pushing, but the flag is
                    // still set below.
                    if (!GetElmOrgItemStock(adaCreate, ref dsStock, logDir, logFileName, errLogFileName, orgId, orgCode, ref msg)) return false;
                    if (dsStock.Tables[0].Rows.Count > 0)
                    {
                        //获取饿了么的请求主体
                        Dictionary<string, string> dictRequestBodys = GetRequestBodys(orgCode, dsStock);
                        // Each dictionary key is passed as the request ticket and its value as the
                        // body. A failed batch sets result to false, but the loop keeps sending
                        // the remaining batches.
                        foreach (string ticket in dictRequestBodys.Keys)
                        {
                            if (!TransElmStock(logDir, logFileName, errLogFileName, brandId, orgCode, appId, appSecret, accessToken, ticket, dictRequestBodys[ticket], ref msg))
                            {
                                result = false;
                            }
                        }
                    }
                    // The flag is set to "1" with the current time even when some batches failed;
                    // only a failure of this helper aborts here.
                    if (!UpdateElmOrgItemSet(adaCreate, logDir, logFileName, errLogFileName, orgId, orgCode, "1", DateTime.Now.ToString(), ref msg)) return false;
                    adaCreate.Complete();
                }
                //清理饿了么库存中间表
                using (TWays.Data.IDataAccess adaDelete = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    adaDelete.Open(true);
                    // Block three calls the delete with flag "0" and then updates the staging
                    // rows; it runs only if block two completed.
                    if (!DeleteElmOrgItemStock(adaDelete, logDir, logFileName, errLogFileName, orgCode, "0", ref msg)) return false;
                    if (!UpdateElmOrgItemStock(adaDelete, logDir, logFileName, errLogFileName, orgCode, ref msg)) return false;
                    adaDelete.Complete();
                }
            }
            catch (Exception ex)
            {
                msg = "店铺" + orgCode + "异常:" + ex.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                // Any exception, including one from a helper or a push, returns false; blocks not
                // yet completed are disposed by using without Complete.
                return false;
            }
            return result;
        }
        /// <summary>
        /// 单个饿了么的商品库存推送到平台
        /// </summary>
        /// <param name="logDir">日志+</param>
        /// <param name="logFileName">日志文件名</param>
        /// <param name="errLogFileName">错误日志文件名</param>
        /// <param name="brandId">品牌Id</param>
        /// <param name="orgCode">门店代码</param>
        /// <param name="appId">应用Id</param>
        /// <param name="appSecret">应用秘钥</param>
        /// <param name="accessToken">访问token</param>
        /// <param name="ticket">请求流水号</param>
        /// <param name="body">请求主题</param>
        /// <param name="msg">日志</param>
        /// <returns></returns>
        public static bool TransElmStock(string logDir, string logFileName, string errLogFileName, string brandId, string orgCode, string appId, string appSecret, string accessToken, string ticket, string body, ref string msg)
        {
            bool result = true;
            msg = "店铺:" + orgCode + "请求流水号:" + ticket + "开始";
            Utils.SaveLog(logDir, logFileName, msg);
            try
            {
                //调用饿了么接口批量更新商品库存
                string returnMsg = Soldafen.OnlineOrder.ElmHelper.SkuStockUpdateBatch(appId, appSecret, accessToken, ticket, body, logDir);
                if (!string.IsNullOrEmpty(returnMsg))
                {
                    // The response is JSON whose "body" field is read as text and parsed again as
                    // a second JSON object. An errno of "0" inside that inner object means
                    // success.
                    Newtonsoft.Json.Linq.JObject jResult = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(returnMsg);
                    string strbody = Utils.ToStringNew(jResult["body"]);
                    Newtonsoft.Json.Linq.JObject jbodyResult = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(strbody);
                    string errorno = Utils.ToString(jbodyResult["errno"]);
                    if (errorno == "0")
                    {
                        msg = "店铺:" + orgCode + "请求流水号:" + ticket + "推送成功";
                        Utils.SaveLog(logDir, logFileName, msg);
                    }
                    else
                    {
                        msg = "店铺:" + orgCode + "请求流水号:" + ticket + "失败:" + strbody;
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);
                        // Failed batches are also written to a CSV, together with the brand, the
                        // shop and the parsed inner body.
                        WriteElmLogToCsv(brandId, orgCode, jbodyResult);
                        result = false;
                    }
                }
                else
                {
                    msg = "店铺:" + orgCode + "请求流水号:" + ticket + "调用接口返回异常[result]为空";
                    Utils.SaveLog(logDir, logFileName, msg);
                    Utils.SaveLog(logDir, errLogFileName, msg);
                    return false;
                }
            }
            catch (Exception e)
            {
                // Network errors and JSON errors land here and return false. A response that is
                // not a JSON object also fails the JObject cast and ends up here.
                msg = "店铺:" + orgCode + "请求流水号:" + ticket + "调用接口异常:" + e.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                return false;
            }
            return result;
        }
        #endregion
        #endregion

        #region 库存同步(2增量)
        /// <summary>
        /// 饿了么同步商品库存(增量同步)
        /// </summary>
        /// <param name="logDir">日志目录</param>
        /// <param name="logFileName">日志文件名</param>
        /// <param name="errLogFileName">错误日志文件名</param>
        /// <param name="isAllSync">是否全量同步</param>
        /// <param name="msg"></param>
        /// <param name="where">附加条件</param>
        /// <returns></returns>
        public static bool TransElmStockChange(string logDir, string logFileName, string errLogFileName, bool isAllSync, ref string msg,string where)
        {
            bool result = false;
            // adaQ serves the lookups and is passed to each shop handled inline, but it is not
            // shared with queued tasks.
            TWays.Data.IDataAccess adaQ = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
            //获取饿了么账户信息
            System.Data.DataSet dsAcct = new System.Data.DataSet();
            if (!GetElmAcct(adaQ, ref dsAcct, logDir, logFileName, errLogFileName, ref msg))
            {
                result = false;
                return result;
            }
            //获取饿了么上线店铺
            System.Data.DataSet dsShop = new System.Data.DataSet();
            if (!GetElmShop(adaQ, ref dsShop, logDir, logFileName, errLogFileName, ref msg, where))
            {
                result = false;
                return result;
            }
            int SuccessCount = 0;
            string APP_ID = string.Empty, APP_SECRET = string.Empty, ACCESS_TOKEN = string.Empty, ORG_CODE_tmp = string.Empty;
            //循环每个上线的门店，同步库存
            msg = "ERP共有" + dsShop.Tables[0].Rows.Count.ToString() + "个店铺";
            Utils.SaveLog(logDir, logFileName, msg);

            #region 添加异步任务
            int MtMaxReadThreads = 10;
            //通过配置文件确定任务队列的大小默认的饿了么最大线程数为10
            if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings["MtMaxReadThreads"], out MtMaxReadThreads))
            {
                // int.TryParse writes 0 into MtMaxReadThreads when the setting is missing or not a
                // number, so the default of 10 is set again here. A valid setting such as 4 is
                // kept.
                MtMaxReadThreads = 10;
            }
            ThreadPool.ThreadPoolManager ThreadPoolManager = ThreadPool.ThreadPoolManager.getInstance(MtMaxReadThreads, MtMaxReadThreads, 1);

            #endregion
            //循环每个上线的门店，同步库存
            for (int i = 0; i < dsShop.Tables[0].Rows.Count; i++)
            {
                try
                {
                    ORG_CODE_tmp = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_CODE"]);
                    string orgId = Utils.ToString(dsShop.Tables[0].Rows[i]["ORG_ID"]);
                    string brandId = Utils.ToString(dsShop.Tables[0].Rows[i]["BRAND_ID"]);
                    // OTHER1 carries the shop's last incremental sync time. An empty value makes
                    // the inner overload query all online items instead of only the changes since
                    // that time.
                    string lastSyncTime = Utils.ToString(dsShop.Tables[0].Rows[i]["OTHER1"]);
                    // Here msg is appended to rather than replaced, so the logged line also
                    // includes the text left by the lookups or the previous shop.
                    msg += "第" + (i + 1).ToString() + "个店铺[" + ORG_CODE_tmp + "]开始处理";
                    Utils.SaveLog(logDir, logFileName, msg);
                    System.Data.DataRow[] drs = dsAcct.Tables[0].Select("BRAND_ID = " + brandId);
                    if (drs.Length > 0)
                    {
                        APP_ID = Utils.ToString(drs[0]["APP_ID"]);
                        APP_SECRET = Utils.ToString(drs[0]["APP_SECRET"]);
                        ACCESS_TOKEN = Utils.ToString(drs[0]["ACCESS_TOKEN"]);
                        // With isAllSync the shop is queued as a task instead of being processed
                        // inline. Its outcome is only logged by the task and does not add to
                        // SuccessCount.
                        if (isAllSync)
                        {

                            #region 异步任务模式

                            // These keys must match exactly those read in TaskElmStockSyncAsync,
                            // and the values must keep their types: isAllSync as bool, all others
                            // as string.
                            System.Collections.Hashtable p = new System.Collections.Hashtable();
                            p.Add("logDir", logDir);
                            // The per-task log file names are prefixed with the org code, so each
                            // shop's task writes to its own files.
                            p.Add("logFileName", ORG_CODE_tmp + "_" + logFileName);
                            p.Add("errLogFileName", ORG_CODE_tmp + "_" + errLogFileName);
                            p.Add("isAllSync", isAllSync);
                            p.Add("orgId", orgId);
                            p.Add("orgCode", ORG_CODE_tmp);
                            p.Add("appId", APP_ID);
                            p.Add("appSecret", APP_SECRET);
                            p.Add("accessToken", ACCESS_TOKEN);
                            p.Add("brandId", brandId);
                            p.Add("msg", msg);
                            p.Add("lastSyncTime", lastSyncTime);
                            int taskitemId = ThreadPoolManager.AddTaskItem(TaskElmStockSyncAsync, p);
                            msg = "推送门店[" + ORG_CODE_tmp + "]添加异步读取任务线程id为：" + taskitemId.ToString();
                            Utils.SaveLog(logDir, logFileName, msg);

                            #endregion
                        }
                        else
                        {
                            // The inline path reuses adaQ and returns only after all of this
                            // shop's batches have been pushed.
                            if (!TransElmStockChange(adaQ, logDir, logFileName, errLogFileName, APP_ID, APP_SECRET, ACCESS_TOKEN, ORG_CODE_tmp, brandId, lastSyncTime, ref msg))
                            {
                                result = false;
                            }
                            else
                            {
                                msg = "第" + (i + 1).ToString() + "个店铺[" + ORG_CODE_tmp + "]处理完成";
                                Utils.SaveLog(logDir, logFileName, msg);
                                SuccessCount++;
                            }
                        }

                    }
                    else
                    {
                        // A missing account only sets result and msg here. The text is logged by
                        // the SaveLog after this branch, and not to the error log.
                        result = false;
                        msg = "推送门店[" + ORG_CODE_tmp + "]库存时,对应品牌[" + brandId + "]ERP美团应用信息未设置";
                    }
                    // The completion text is appended to msg on every path, including queued shops
                    // and failed shops.
                    msg += "第" + (i + 1).ToString() + "个店铺[" + ORG_CODE_tmp + "]处理完成\r\n";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
                catch (System.Exception e)
                {
                    msg = "第" + (i + 1).ToString() + "个店铺【" + ORG_CODE_tmp + "】系统级别异常" + e.Message;
                    Utils.SaveLog(logDir, logFileName, msg);
                    Utils.SaveLog(logDir, errLogFileName, msg);
                }
            }
            msg = "生成店铺商品信息结束 共" + dsShop.Tables[0].Rows.Count.ToString() + "条店铺,成功" + SuccessCount.ToString() + "个。" + msg;
            // As in the full sync, the return depends only on SuccessCount matching the shop
            // count; for example, 3 shops with 2 counted successes gives false.
            if (SuccessCount == dsShop.Tables[0].Rows.Count)
                result = true;
            else
                result = false;
            Utils.SaveLog(logDir, logFileName, msg);
            return result;
        }
        /// <summary>
        /// 饿了么库存按照异步任务的模式进行读取
        /// </summary>
        /// <param name="param"></param>
        public static void TaskElmStockSyncAsync(object param)
        {
            // The casts run before the try, so a missing key or a wrong type throws out of the
            // task instead of reaching the catch below.
            System.Collections.Hashtable p = (System.Collections.Hashtable)param;
            string logDir = (string)p["logDir"];
            string logFileName = (string)p["logFileName"];
            string errLogFileName = (string)p["errLogFileName"];
            bool isAllSync = (bool)p["isAllSync"];
            string orgId = (string)p["orgId"];
            string orgCode = (string)p["orgCode"];
            string appId = (string)p["appId"];
            string appSecret = (string)p["appSecret"];
            string accessToken = (string)p["accessToken"];
            string brandId = (string)p["brandId"];
            // msg starts as the text captured when the task was queued and is overwritten by the
            // inner call.
            string msg = (string)p["msg"];
            string lastSyncTime = (string)p["lastSyncTime"];
            bool result = true;
            try
            {
                //因为同一个dataaccess是在线程中不能共享的,所以再线程中重新创建一个线程操作对象。
                TWays.Data.IDataAccess adaQ = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
                if (!TransElmStockChange(adaQ, logDir, logFileName, errLogFileName, appId, appSecret, accessToken, orgCode, brandId, lastSyncTime, ref msg))
                {
                    result = false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged to this shop's prefixed log files; nothing is returned to
                // the code that queued the task.
                msg = "店铺:" + orgCode + "读取异常:" + e.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                result = false;
            }
        }

        /// <summary>
        /// 饿了么库存增量同步
        /// </summary>
        /// <param name="adaQ"></param>
        /// <param name="logDir">日志目录</param>
        /// <param name="logFileName">日志文件目录</param>
        /// <param name="errLogFileName">错误日志名称</param>
        /// <param name="appId">饿了么平台相关</param>
        /// <param name="appSecret">饿了么平台相关</param>
        /// <param name="accessToken">饿了么平台相关</param>
        /// <param name="orgCode">店铺代码</param>
        /// <param name="brandId">店铺品牌ID</param>
        /// <param name="lastSyncTime">上一次同步时间</param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool TransElmStockChange(TWays.Data.IDataAccess adaQ, string logDir, string logFileName, string errLogFileName, string appId, string appSecret, string accessToken, string orgCode, string brandId, string lastSyncTime, ref string msg)
        {
            bool result = false;
            // Captured before the query, it serves both the timing in the log and the sync time
            // stored below.
            DateTime StartTime = DateTime.Now;
            System.Data.DataSet dsStock = new System.Data.DataSet();
            //获取指定门店的所有商品
            if (string.IsNullOrEmpty(lastSyncTime))
            {
                // With no last sync time, every online item of the shop is queried; otherwise the
                // query also takes lastSyncTime as a parameter.
                dsStock = adaQ.Query(ElmSqlText.selectElmOnlineShopItem.ToUpper(), orgCode);
            }
            else
            {
                dsStock = adaQ.Query(ElmSqlText.selectElmOnlineShopItemEx.ToUpper(), orgCode, lastSyncTime);
            }
            msg = "店铺【" + orgCode + "】共" + dsStock.Tables[0].Rows.Count.ToString() + "条记录,查询耗时：" + DateTime.Now.Subtract(StartTime).TotalMilliseconds.ToString() + "毫秒";
            Utils.SaveLog(logDir, logFileName, msg);
            // No rows counts as success, but the stored sync time is left unchanged.
            if (dsStock.Tables[0].Rows.Count == 0)//没有需要同步的数据
            {
                result = true;
                msg = "ERP中店铺【" + orgCode + "】没有需要写入的美团店铺库存信息";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            else
            {
                Dictionary<string, string> dictRequestBodys = GetRequestBodys(orgCode, dsStock);
                // Counts successful batches. For example, 3 batches with one failure leaves 2, so
                // result stays false and the sync time is not written.
                int requestBodysIndex = 0;
                foreach (string ticket in dictRequestBodys.Keys)
                {
                    if (!TransElmStock(logDir, logFileName, errLogFileName, brandId, orgCode, appId, appSecret, accessToken, ticket, dictRequestBodys[ticket], ref msg))
                    {
                        result = false;
                    }
                    else
                    {
                        requestBodysIndex += 1;
                    }
                }
                if (requestBodysIndex == dictRequestBodys.Keys.Count)
                {
                    result = true;
                }
                //然后更新上次同步历时信息
                // The stored sync time is the moment this method started, not when it finished, so
                // changes made during the push are picked up again next time. It is written only
                // when every batch succeeded, so rows from failed batches are retried by the
                // incremental query.
                if (result)
                {
                    using (TWays.Data.IDataAccess adaUpdate = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                    {
                        adaUpdate.Open();
                        // StartTime is written with a 24-hour yyyy-MM-dd HH:mm:ss pattern for this
                        // shop's code.
                        adaUpdate.Execute(ElmSqlText.updateElmShopLastSyncTime, StartTime.ToString("yyyy-MM-dd HH:mm:ss"), orgCode);
                        adaUpdate.Complete();
                    }
                    msg = "更新店铺【" + orgCode + "】增量库存同步时间成功\r\n";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
            }
            return result;
        }
        #endregion

        #region 单个门店库存同步
        /// <summary>
        /// 单个门店同步库存
        /// </summary>
        /// <param name="logDir">日志+</param>
        /// <param name="logFileName">日志文件名</param>
        /// <param name="errLogFileName">错误日志文件名</param>
        /// <param name="orgId">门店ID</param>
        /// <param name="orgCode">门店Code</param>
        /// <param name="brandId">品牌ID</param>
        /// <returns></returns>
        public static string SingleElmStock(string logDir, string logFileName, string errLogFileName, string orgId, string orgCode, string brandId)
        {
            // msg carries progress and the last helper message. msgError collects only failures
            // and is what the caller finally receives.
            string msg = string.Empty;
            string msgError = string.Empty;
            try
            {
                msg = "正在写入店铺库存......\r\n";
                TWays.Data.IDataAccess adaQ = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
                //获取饿了么账户信息
                System.Data.DataSet dsAcct = new System.Data.DataSet();
                // If the account lookup fails, the lookup's own message is returned without the
                // closing text.
                if (!GetElmAcct(adaQ, ref dsAcct, logDir, logFileName, errLogFileName, ref msg))
                {
                    return msg;
                }
                // Same unquoted BRAND_ID filter as the batch loops; only the first matching
                // account row is used.
                System.Data.DataRow[] drs = dsAcct.Tables[0].Select("BRAND_ID = " + brandId);
                if (drs.Length > 0)
                {
                    string APP_ID = Utils.ToString(drs[0]["APP_ID"]);
                    string APP_SECRET = Utils.ToString(drs[0]["APP_SECRET"]);
                    string ACCESS_TOKEN = Utils.ToString(drs[0]["ACCESS_TOKEN"]);
                    //拆分用事务
                    using (TWays.Data.IDataAccess adaUpdate = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                    {
                        // Block one rebuilds this shop's item rows and is completed before the
                        // staging block opens.
                        adaUpdate.Open(true);
						//清除当前店铺品牌和主数据品牌不一致的数据
                        adaUpdate.Execute(ElmSqlText.updateGmElmOrgItemSetBrandNotSame, orgId);
                        //合并店铺库存到接口中间表商品中间表
                        adaUpdate.Execute(ElmSqlText.MergeElmOrgItemFromOrg, orgId);
                        adaUpdate.Complete();
                        // Progress text is replaced at each stage, and the early returns below
                        // return whatever the failing helper left in msg.
                        msg = "生成店铺商品信息成功\r\n";
                    }
                    using (TWays.Data.IDataAccess adaCreate = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                    {
                        adaCreate.Open(true);

                        if (!UpdateElmOrgItemSet(adaCreate, logDir, logFileName, errLogFileName, orgId, orgCode, "0", "", ref msg)) return msg;
                        // This path always fully clears the shop's staging rows, as a full sync
                        // does.
                        if (!DeleteElmOrgItemStockAll(adaCreate, logDir, logFileName, errLogFileName, orgCode, ref msg)) return msg;
                        if (!InsertElmOrgItemStock(adaCreate, logDir, logFileName, errLogFileName, orgId, orgCode, brandId, ref msg)) return msg;                
                        adaCreate.Complete();
                    }
                    using (TWays.Data.IDataAccess adaUpdate = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                    {
                        adaUpdate.Open(true);
                        //获取组织门店中间表信息
                        System.Data.DataSet dsStock = new System.Data.DataSet();
                        if (!GetElmOrgItemStock(adaUpdate, ref dsStock, logDir, logFileName, errLogFileName, orgId, orgCode, ref msg)) return msg;
                        if (dsStock.Tables[0].Rows.Count > 0)
                        {
                            // isSuccess is not reset inside the loop, so after the first failed
                            // batch the message of each later batch is also added to msgError.
                            bool isSuccess = true;
                            //获取饿了么的请求主体
                            Dictionary<string, string> dictRequestBodys = GetRequestBodys(orgCode, dsStock);
                            foreach (string ticket in dictRequestBodys.Keys)
                            {
                                // msg is reset for each batch, so msgError receives only that
                                // batch's text.
                                msg = "店铺:" + orgCode + "请求流水号:" + ticket + "\r\n";
                                if (!TransElmStock(logDir, logFileName, errLogFileName, brandId, orgCode, APP_ID, APP_SECRET, ACCESS_TOKEN, ticket, dictRequestBodys[ticket], ref msg))
                                {
                                    isSuccess = false;
                                }
                                if (!isSuccess)
                                {
                                    msgError = msgError + msg + "\r\n";
                                }
                            }
                        }
                        // The flag is set even when batches failed, so push failures do not stop
                        // the cleanup that follows.
                        if (!UpdateElmOrgItemSet(adaUpdate, logDir, logFileName, errLogFileName, orgId, orgCode, "1", DateTime.Now.ToString(), ref msg)) return msg;
                        if (!DeleteElmOrgItemStock(adaUpdate, logDir, logFileName, errLogFileName, orgCode, "0", ref msg)) return msg;
                        if (!UpdateElmOrgItemStock(adaUpdate, logDir, logFileName, errLogFileName, orgCode, ref msg)) return msg;
                        adaUpdate.Complete();
                    }
                }
                else
                {
                    msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                    Utils.SaveLog(logDir, logFileName, msg);
                    Utils.SaveLog(logDir, errLogFileName, msg);
                    msgError = msgError + msg + "\r\n";
                }
            }
            catch (Exception e)
            {
                msg = "店铺:" + orgCode + "系统级别异常:" + e.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                msgError = msgError + msg + "\r\n";
            }
            // Only the fixed closing line and the collected errors are returned; a run with no
            // failures returns just the closing line.
            msg = "写入店铺库存结束\r\n" + msgError;
            return msg;
        }
        #endregion

        #region 批量门店库存同步
        /// <summary>
        /// 批量门店同步库存
        /// </summary>
        /// <param name="orgCodes">多个门店Code</param>
        /// <returns></returns>
        public static string BatchElmStock(string orgCodes)
        {
            // GetOrgWhereCondition turns the list of codes into the text appended to the shop
            // query.
            string where = Utils.GetOrgWhereCondition(orgCodes);
            string msg = string.Empty;
            // The log file names carry the current date, so each day writes to new files.
            string logDir = "ApiServiceLog\\WriteElmStock";
            string logFileName = "WriteElmStock" + DateTime.Now.ToString("yyyy-MM-dd");
            string errLogFileName = "ErrWriteElmStock" + DateTime.Now.ToString("yyyy-MM-dd");
            TWays.Data.IDataAccess adaQ = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
            //获取饿了么上线店铺
            System.Data.DataSet dsShop = new System.Data.DataSet();
            // Accounts are not loaded here; SingleElmStock loads them again for each shop.
            if (!GetElmShop(adaQ, ref dsShop, logDir, logFileName, errLogFileName, ref msg, where))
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
                    // msg grows across shops, and each SaveLog writes the whole accumulated text,
                    // so later log entries repeat earlier ones.
                    msg += "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理";
                    Utils.SaveLog(logDir, logFileName, msg);
                    // SingleElmStock's return value, the closing line plus any errors, is appended
                    // for each shop.
                    msg += SingleElmStock(logDir, logFileName, errLogFileName, orgId, orgCode, brandId);
                    msg += "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成\r\n";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
            }
            else
            {
                msg += "组织不存在";
            }
            return msg;
        }

        /// <summary>
        /// 批量门店库存全量同步
        /// </summary>
        /// <param name="orgCodes">多个门店Code</param>
        /// <returns></returns>
        public static string BatchElmStockAll(string orgCodes)
        {
            string where = Utils.GetOrgWhereCondition(orgCodes);
            string logDir = "ApiServiceLog\\WriteElmStockAll";
            string logFileName = "WriteElmStockAll" + DateTime.Now.ToString("yyyy-MM-dd");
            string errLogFileName = "ErrWriteElmStockAll" + DateTime.Now.ToString("yyyy-MM-dd");
            string msg = string.Empty;
            TWays.Data.IDataAccess adaQ = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
            //获取饿了么账户信息
            System.Data.DataSet dsAcct = new System.Data.DataSet();
            // Both lookups run once, before the loop, and a lookup's failure message is returned
            // as it is.
            if (!GetElmAcct(adaQ, ref dsAcct, logDir, logFileName, errLogFileName, ref msg))
            {
                return msg;
            }
            //获取饿了么上线店铺
            System.Data.DataSet dsShop = new System.Data.DataSet();
            if (!GetElmShop(adaQ, ref dsShop, logDir, logFileName, errLogFileName, ref msg, where))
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
                    // msg is replaced at the start of each shop, so the returned text describes
                    // only the last shop.
                    msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理";
                    Utils.SaveLog(logDir, logFileName, msg);
                    System.Data.DataRow[] drs = dsAcct.Tables[0].Select("BRAND_ID = " + brandId);
                    if (drs.Length > 0)
                    {
                        string APP_ID = Utils.ToString(drs[0]["APP_ID"]);
                        string APP_SECRET = Utils.ToString(drs[0]["APP_SECRET"]);
                        string ACCESS_TOKEN = Utils.ToString(drs[0]["ACCESS_TOKEN"]);
                        // Always calls the per-shop overload with isAllSync true, so each shop's
                        // staging rows are fully cleared before the insert.
                        bool isSuccess = TransElmStock(logDir, logFileName, errLogFileName, true, orgId, orgCode, APP_ID, APP_SECRET, ACCESS_TOKEN, brandId, ref msg);
                        msg += "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理" + (isSuccess ? "成功" : "失败") + "\r\n";
                        Utils.SaveLog(logDir, logFileName, msg);
                    }
                    else
                    {
                        // A shop without an account is logged to both logs and skipped; its
                        // message becomes the return value only if it is the last shop.
                        msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    }
                }
            }
            else
            {
                msg = "组织不存在";
            }
            return msg;
        }
        #endregion
    }
}
