/*
 * Synchronizes per-store item stock with a remote stock API in two phases that talk through the
 * file system and database flags. The write driver rebuilds each store's cached stock rows in a
 * pooled task, splits them into batches of at most 100 items, and saves each batch as a request
 * file under the ElmServiceData folder for that store. The read driver then finds stores that have
 * such folders and queues a task that posts every file through ElmHelper.SkuStockUpdateBatch,
 * moving each file to Archive or ArchiveErr depending on the reply. The read phase marks a store
 * complete only when all its files are gone from the folder; that marker is what makes later write
 * runs skip the store. The write phase must therefore run before the read phase for new data to be
 * sent.
 */
namespace Soldafen.Service.DBAccess.OnlineOrder
{
    using Soldafen.Service.ThreadPool;
    using Soldafen.OnlineOrder;
    using Utils = Soldafen.Service.Utils;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Threading;
    using TWays.Data;

    public partial class ElmBusiManage
    {
        /// <summary>
        /// Queues one TaskElmStockWriteAsync per shop row and returns as soon as all are queued, so
        /// the result says nothing about how the tasks end. successCount counts shops that matched
        /// an account row, whether or not a task was queued. The return value is true only when
        /// every shop matched. msg ends as a summary followed by the last per-shop message.
        /// </summary>
        public static bool TransElmStockSyncWrite(string logDir, string logFileName, string errLogFileName, bool isAllSync, ref string msg, string where = "")
        {
            bool flag = true;
            msg = "正在写入店铺库存......";
            Utils.SaveLog(logDir, logFileName, msg);
            // This connection is used only for the account and shop lookups; each task opens its
            // own.
            IDataAccess dataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
            DataSet dsElmAcct = new DataSet();
            // A failed lookup stops the run before any folder is touched or any task is queued;
            // the helper has already set msg and logged.
            if (!GetElmAcct(dataAccess, ref dsElmAcct, logDir, logFileName, errLogFileName, ref msg))
            {
                return false;
            }
            DataSet dsElmShop = new DataSet();
            // where is handed to GetElmShop to narrow the shops; the empty default passes no extra
            // condition.
            if (!GetElmShop(dataAccess, ref dsElmShop, logDir, logFileName, errLogFileName, ref msg, where))
            {
                return false;
            }
            int successCount = 0;
            string appId = string.Empty;
            string appSecret = string.Empty;
            string accessToken = string.Empty;
            string orgCode = string.Empty;
            msg = "ERP共有" + dsElmShop.Tables[0].Rows.Count.ToString() + "个店铺";
            Utils.SaveLog(logDir, logFileName, msg);
            string item = Path.Combine(Utils.GetRootPath(), "ElmServiceData");
            // These are the folders TaskElmStockReadAsync moves posted request files into.
            string path = Path.Combine(Utils.GetRootPath(), "Archive", "ElmServiceData");
            string name = Path.Combine(Utils.GetRootPath(), "ArchiveErr", "ElmServiceData");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (!Directory.Exists(name))
            {
                Directory.CreateDirectory(name);
            }
            if (Directory.Exists(path))
            {
                Utils.DeleteFolder(path);
            }
            // A missing or invalid MaxWriteThreads gives 10.
            int result = 10;
            if (!int.TryParse(ConfigurationManager.AppSettings["MaxWriteThreads"], out result)) result = 10;
            // Both size arguments get the configured count, so at most that many store tasks share
            // the pool at once.
            ThreadPoolManager poolManager = ThreadPoolManager.getInstance(result, result, 1);
            for (int i = 0; i < dsElmShop.Tables[0].Rows.Count; i++)
            {
                try
                {
                    string brandId = Utils.ToString(dsElmShop.Tables[0].Rows[i]["BRAND_ID"]);
                    string stockId = Utils.ToString(dsElmShop.Tables[0].Rows[i]["ORG_ID"]);
                    orgCode = Utils.ToString(dsElmShop.Tables[0].Rows[i]["ORG_CODE"]);
                    Utils.ToString(dsElmShop.Tables[0].Rows[i]["ORG_NAME"]);
                    msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理";
                    Utils.SaveLog(logDir, logFileName, msg);
                    // The store's request folder is cleared before its task is queued, so files
                    // left by an earlier run that were never posted are discarded. This also
                    // happens for stores that are then skipped as complete.
                    string path2 = Path.Combine(Utils.GetRootPath(), "ElmServiceData", orgCode);
                    if (Directory.Exists(path2))
                    {
                        Utils.DeleteFolder(path2);
                    }
                    // Only the first account row for the brand is used. A brand with no account
                    // row leaves the store uncounted, and that makes the method's final result
                    // false.
                    DataRow[] rowArray = dsElmAcct.Tables[0].Select("BRAND_ID = " + brandId);
                    if (rowArray.Length != 0)
                    {
                        appId = Utils.ToString(rowArray[0]["APP_ID"]);
                        appSecret = Utils.ToString(rowArray[0]["APP_SECRET"]);
                        accessToken = Utils.ToString(rowArray[0]["ACCESS_TOKEN"]);
                        // A store with a completion marker gets no task but is still counted as a
                        // success.
                        if (!Utils.HasComplate("ELM", orgCode))
                        {
                            // WaitCallback carries a single object, so every input travels in this
                            // Hashtable; each key and value type must match the casts in
                            // TaskElmStockWriteAsync. Log names are prefixed with orgCode so that
                            // concurrent tasks write to separate files.
                            Hashtable param = new Hashtable {
                            { 
                                "logDir",
                                logDir
                            },
                            { 
                                "logFileName",
                                orgCode + "_" + logFileName
                            },
                            { 
                                "errLogFileName",
                                orgCode + "_" + errLogFileName
                            },
                            { "isAllSync", isAllSync },
                            { "orgId", stockId },
                            { "orgCode", orgCode },
                            { "appId", appId },
                            { "appSecret", appSecret },
                            { "accessToken", accessToken },
                            { "brandId", brandId },
                            { "msg", msg }
                        };
                            // AddTaskItem only queues the work; the returned id is used just for
                            // logging.
                            int taskId = poolManager.AddTaskItem(new WaitCallback(TaskElmStockWriteAsync), param);
                            msg = "推送门店[" + orgCode + "]添加异步写入任务线程id为：" + taskId.ToString();
                            Utils.SaveLog(logDir, logFileName, msg);
                        }
                        successCount++;
                    }
                    else
                    {
                        flag = false;
                        msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    }
                    msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
                catch (Exception exception)
                {
                    // An exception for one store is logged and the loop moves on; that store is
                    // not counted.
                    msg = "第" + (i + 1).ToString() + "个店铺【" + orgCode + "】系统级别异常" + exception.Message;
                    Utils.SaveLog(logDir, logFileName, msg);
                }
            }
            msg = "生成店铺商品信息结束 共" + dsElmShop.Tables[0].Rows.Count.ToString() + "条店铺,成功" + successCount.ToString() + "个。" + msg;
            // Example: 5 shop rows of which 4 have an account row gives successCount 4, so the
            // result is false even though 4 tasks may run.
            flag = successCount == dsElmShop.Tables[0].Rows.Count;
            Utils.SaveLog(logDir, logFileName, msg);
            return flag;
        }

        /// <summary>
        /// Works like the write driver, but its work list comes from the request folders on disk
        /// and it queues TaskElmStockReadAsync. The per-store gate is
        /// Utils.HasFlowControlLog("ELM"), which takes no store argument. A store that is gated off
        /// is still counted as a success.
        /// </summary>
        public static bool TransElmStockSyncRead(string logDir, string logFileName, string errLogFileName, bool isAllSync, ref string msg, string where = "")
        {
            bool flag = true;
            msg = "正在写入店铺库存......";
            Utils.SaveLog(logDir, logFileName, msg);
            string path = Path.Combine(Utils.GetRootPath(), "ElmServiceData");
            // The store codes are read from the subfolders of ElmServiceData. If there are none,
            // the method returns true with a message, and the database is never opened.
            List<string> orgCodes = Utils.GetOrgCodes(path);
            if (orgCodes.Count == 0)
            {
                msg = "无待处理数据。";
                return true;
            }
            // Building where from the folder list limits the shop query to stores that have
            // pending files. A where given by the caller replaces this and may select stores that
            // have no folder.
            if (string.IsNullOrEmpty(where))
            {
                where = Utils.GetOrgWhereConditionByList(orgCodes);
            }
            IDataAccess dataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
            DataSet dsElmAcct = new DataSet();
            if (!GetElmAcct(dataAccess, ref dsElmAcct, logDir, logFileName, errLogFileName, ref msg))
            {
                return false;
            }
            DataSet dsElmShop = new DataSet();
            if (!GetElmShop(dataAccess, ref dsElmShop, logDir, logFileName, errLogFileName, ref msg, where))
            {
                return false;
            }
            int successCount = 0;
            string appId = string.Empty;
            string appSecret = string.Empty;
            string accessToken = string.Empty;
            string orgCode = string.Empty;
            msg = "ERP共有" + dsElmShop.Tables[0].Rows.Count.ToString() + "个店铺";
            Utils.SaveLog(logDir, logFileName, msg);
            int result = 10;
            // A missing or invalid MaxReadThreads gives 10, as in the write driver.
            if (!int.TryParse(ConfigurationManager.AppSettings["MaxReadThreads"], out result)) result = 10;
            ThreadPoolManager poolManager = ThreadPoolManager.getInstance(result, result, 1);
            for (int i = 0; i < dsElmShop.Tables[0].Rows.Count; i++)
            {
                try
                {
                    string brandId = Utils.ToString(dsElmShop.Tables[0].Rows[i]["BRAND_ID"]);
                    string stockId = Utils.ToString(dsElmShop.Tables[0].Rows[i]["ORG_ID"]);
                    orgCode = Utils.ToString(dsElmShop.Tables[0].Rows[i]["ORG_CODE"]);
                    Utils.ToString(dsElmShop.Tables[0].Rows[i]["ORG_NAME"]);
                    msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理";
                    Utils.SaveLog(logDir, logFileName, msg);
                    DataRow[] rowArray = dsElmAcct.Tables[0].Select("BRAND_ID = " + brandId);
                    if (rowArray.Length != 0)
                    {
                        appId = Utils.ToString(rowArray[0]["APP_ID"]);
                        appSecret = Utils.ToString(rowArray[0]["APP_SECRET"]);
                        accessToken = Utils.ToString(rowArray[0]["ACCESS_TOKEN"]);
                        if (!Utils.HasFlowControlLog("ELM"))
                        {
                            Hashtable param = new Hashtable {
                            { 
                                "logDir",
                                logDir
                            },
                            { 
                                "logFileName",
                                orgCode + "_" + logFileName
                            },
                            { 
                                "errLogFileName",
                                orgCode + "_" + errLogFileName
                            },
                            { "isAllSync", isAllSync },
                            { "orgId", stockId },
                            { "orgCode", orgCode },
                            { "appId", appId },
                            { "appSecret", appSecret },
                            { "accessToken", accessToken },
                            { "brandId", brandId },
                            { "msg", msg }
                        };
                            int taskId = poolManager.AddTaskItem(new WaitCallback(TaskElmStockReadAsync), param);
                            msg = "推送门店[" + orgCode + "]添加异步读取任务线程id为：" + taskId.ToString();
                            Utils.SaveLog(logDir, logFileName, msg);
                        }
                        // As in the write driver, this counts stores whose account was found, not
                        // posts that succeeded; the outcome of each post is decided only inside
                        // the task.
                        successCount++;
                    }
                    else
                    {
                        // A missing account is logged, and the final count comparison then makes
                        // the result false.
                        msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    }
                    msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
                catch (Exception exception)
                {
                    msg = "第" + (i + 1).ToString() + "个店铺【" + orgCode + "】系统级别异常" + exception.Message;
                    Utils.SaveLog(logDir, logFileName, msg);
                    Utils.SaveLog(logDir, errLogFileName, msg);
                }
            }
            msg = "生成店铺商品信息结束 共" + dsElmShop.Tables[0].Rows.Count.ToString() + "条店铺,成功" + successCount.ToString() + "个。" + msg;
            // Example: 3 shops with folders, one with no account row, gives successCount 2 and a
            // false result.
            flag = successCount == dsElmShop.Tables[0].Rows.Count;
            Utils.SaveLog(logDir, logFileName, msg);
            return flag;
        }

        /// <summary>
        /// Runs two separate units of work on the pool. The first marks the store unsynced, deletes
        /// its cached stock rows and inserts fresh ones. The second reads the rows to push and
        /// saves them as request files. Each unit calls Complete only when every step in it
        /// succeeded.
        /// </summary>
        public static void TaskElmStockWriteAsync(object param)
        {
            // These casts expect exactly the keys and value types that TaskElmStockWriteAsync's
            // driver builds; a missing or null bool would throw here.
            Hashtable hashtable = (Hashtable)param;
            string logDir = (string)hashtable["logDir"];
            string logFileName = (string)hashtable["logFileName"];
            string errLogFileName = (string)hashtable["errLogFileName"];
            bool isAllSync = (bool)hashtable["isAllSync"];
            string orgId = (string)hashtable["orgId"];
            string orgCode = (string)hashtable["orgCode"];
            string appId = (string)hashtable["appId"];
            string appSecret = (string)hashtable["appSecret"];
            string accessToken = (string)hashtable["accessToken"];
            string brandId = (string)hashtable["brandId"];
            string msg = (string)hashtable["msg"];
            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Every early return below leaves this using block without reaching Complete.
                    dataAccess.Open(true);
                    // Sets the store's item-set flag to "0" with an empty sync time; the read task
                    // sets it to "1" only once all of the store's files have been posted.
                    if (!UpdateElmOrgItemSet(dataAccess, logDir, logFileName, errLogFileName, orgId, orgCode, "0", "", ref msg))
                    {
                        return;
                    }
                    // A full sync deletes every cached row for the store; an incremental sync
                    // deletes only the rows with FLOW_TYPE "1".
                    if (isAllSync)
                    {
                        if (!DeleteElmOrgItemStockAll(dataAccess, logDir, logFileName, errLogFileName, orgCode, ref msg))
                        {
                            return;
                        }
                    }
                    else if (!DeleteElmOrgItemStock(dataAccess, logDir, logFileName, errLogFileName, orgCode, "1", ref msg))
                    {
                        return;
                    }
                    // The insert statement is chosen by brand inside InsertElmOrgItemStock.
                    if (!InsertElmOrgItemStock(dataAccess, logDir, logFileName, errLogFileName, orgId, orgCode, brandId, ref msg))
                    {
                        return;
                    }
                    dataAccess.Complete();
                }
                // The second connection queries the rows that the first unit inserted and
                // completed.
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    dataAccess.Open(true);
                    DataSet dsItemStock = new DataSet();
                    if (!GetElmOrgItemStock(dataAccess, ref dsItemStock, logDir, logFileName, errLogFileName, orgId, orgCode, ref msg))
                    {
                        return;
                    }
                    // With zero rows no request file is written for this store, but Complete is
                    // still called.
                    if (dsItemStock.Tables[0].Rows.Count > 0)
                    {
                        Dictionary <string, string > dictionary;
                        try
                        {
                            // Example: 250 stock rows give 3 bodies holding 100, 100 and 50 items,
                            // so three files are saved.
                            dictionary = GetRequestBodys(orgCode, dsItemStock);
                            foreach (string key in dictionary.Keys)
                            {
                                // The GUID key becomes the file name; the read task removes ".dat"
                                // from the file name and sends the rest as the request id.
                                Utils.SaveMessage(@"ElmServiceData\" + orgCode, key, dictionary[key]);
                            }
                        }
                        catch (Exception exception)
                        {
                            // A failure while building or saving the bodies returns before
                            // Complete; files already saved stay on disk.
                            msg = "ERP店铺" + orgCode + "拼参数,调接口异常:" + exception.Message;
                            Utils.SaveLog(logDir, logFileName, msg);
                            Utils.SaveLog(logDir, errLogFileName, msg);
                            return;
                        }
                    }
                    dataAccess.Complete();
                }
            }
            catch (Exception exception2)
            {
                // The outer catch covers opening the connections and any step not caught by a
                // helper; the error goes to both per-store logs.
                msg = "店铺" + orgCode + "异常:" + exception2.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
        }

        /// <summary>
        /// Posts the store's request files one at a time, oldest first, and sorts each reply into
        /// success, retry, give-up or error. flag turns false for any result that needs a later
        /// attempt or a look at the error. Only a run with flag still true, at least one file, and
        /// an empty folder marks the store complete and finalizes its cached rows.
        /// </summary>
        public static void TaskElmStockReadAsync(object param)
        {
            Hashtable hashtable = (Hashtable)param;
            string logDir = (string)hashtable["logDir"];
            string logFileName = (string)hashtable["logFileName"];
            string errLogFileName = (string)hashtable["errLogFileName"];
            bool isAllSync = (bool)hashtable["isAllSync"];
            string orgId = (string)hashtable["orgId"];
            string orgCode = (string)hashtable["orgCode"];
            string appId = (string)hashtable["appId"];
            string appSecret = (string)hashtable["appSecret"];
            string accessToken = (string)hashtable["accessToken"];
            string brandId = (string)hashtable["brandId"];
            string msg = (string)hashtable["msg"];
            // flag starts true; any retryable or unclassified failure clears it, which blocks the
            // completion step.
            bool flag = true;
            try
            {
                int total = 0;
                int successCount = 0;
                string buffer = string.Empty;
                string requestId = string.Empty;
                string requestBody = string.Empty;
                string path = Path.Combine(Utils.GetRootPath(), "ElmServiceData", orgCode);
                string elmUrl = Utils.ToString(ConfigurationManager.AppSettings["ELMUrl"]);
                string destinationDir = Path.Combine(Utils.GetRootPath(), "Archive", "ElmServiceData");
                string errorDir = Path.Combine(Utils.GetRootPath(), "ArchiveErr", "ElmServiceData");
                if (!Directory.Exists(destinationDir))
                {
                    Directory.CreateDirectory(destinationDir);
                }
                if (!Directory.Exists(errorDir))
                {
                    Directory.CreateDirectory(errorDir);
                }
                if (Directory.Exists(path))
                {
                    string response;
                    DirectoryInfo info = new DirectoryInfo(path);
                    List<FileInfo> list = new List<FileInfo>();
                    list.AddRange(info.GetFiles());
                    // Sorting by creation time posts the batches in the order the write task saved
                    // them.
                    list.Sort((x, y) => x.CreationTime.CompareTo(y.CreationTime));
                    if (list.Count > 0)
                    {
                        foreach (FileInfo fileInfo in list)
                        {
                            try
                            {
                                path = fileInfo.FullName.Replace(@"\" + fileInfo.Name, "");
                                // total counts every file, including empty ones and ones whose
                                // processing throws, so those leave total above successCount.
                                total++;
                                using (StreamReader reader = new StreamReader(fileInfo.FullName))
                                {
                                    requestBody = reader.ReadToEnd();
                                    reader.Close();
                                }
                                // An empty file is skipped and left in place, which keeps the
                                // folder non-empty and so blocks completion.
                                if (string.IsNullOrEmpty(requestBody))
                                {
                                    continue;
                                }
                                // The request id is the file name with ".dat" removed, which for
                                // files from the write task is the uppercase GUID.
                                requestId = fileInfo.Name.Replace(".dat", "");
                                response = ElmHelper.SkuStockUpdateBatch(appId, appSecret, accessToken, requestId, requestBody, logDir);
                                if (!string.IsNullOrEmpty(response))
                                {
                                    // The reply holds a "body" string that is itself JSON, so it
                                    // is parsed twice; errno "0" in the inner object means
                                    // success. A parse error here reaches the catch below and
                                    // leaves the file in place.
                                    JObject joResult = (JObject)JsonConvert.DeserializeObject(response);
                                    string body = Utils.ToStringNew(joResult["body"]);
                                    JObject joBody = (JObject)JsonConvert.DeserializeObject(body);
                                    string errno = Utils.ToString(joBody["errno"]);
                                    if (errno == "0")
                                    {
                                        successCount++;
                                        // Successful files go to Archive, which empties the store
                                        // folder one file at a time.
                                        Utils.MoveApiDataFile(orgCode, requestId, fileInfo.FullName, destinationDir);
                                        msg = "店铺:" + orgCode + "请求流水号:" + requestId + "推送成功";
                                        Utils.SaveLog(logDir, logFileName, msg);
                                        continue;
                                    }
                                    msg = "店铺:" + orgCode + "请求流水号:" + requestId + "失败:" + body;
                                    Utils.SaveLog(logDir, logFileName, msg);
                                    Utils.SaveLog(logDir, errLogFileName, msg);
                                    // Every failed reply is also passed to WriteElmLogToCsv, which
                                    // records per-item failures when the error carries a
                                    // failed_list.
                                    WriteElmLogToCsv(brandId, orgCode, joBody);
                                    // For these errno values the file stays in the folder and flag
                                    // is cleared, so the next read run posts it again.
                                    if (((((errno == "20502") || (errno == "20502")) || ((errno == "2001") || (errno == "2002"))) || (errno == "100005")) || (errno == "1000005"))
                                    {
                                        flag = false;
                                        continue;
                                    }
                                    // Each message is matched both as plain text and in its
                                    // unicode-escaped form from ElmHelper.String2Unicode, since
                                    // the body may carry either. A match is counted as a success
                                    // and the file is archived.
                                    if ((body.Contains("商品不存在") || body.Contains(ElmHelper.String2Unicode("商品不存在"))) || (body.Contains("商品查询不到数据") || body.Contains(ElmHelper.String2Unicode("商品查询不到数据"))))
                                    {
                                        successCount++;
                                        Utils.MoveApiDataFile(orgCode, requestId, fileInfo.FullName, destinationDir);
                                        continue;
                                    }
                                    // Replies with this skip notice are also counted and archived
                                    // as successes.
                                    if ((body.Contains("命中策略【存在缺货订单】，因此跳过库存修改逻辑") || body.Contains(ElmHelper.String2Unicode("命中策略【存在缺货订单】，因此跳过库存修改逻辑"))))
                                    {
                                        successCount++;
                                        Utils.MoveApiDataFile(orgCode, requestId, fileInfo.FullName, destinationDir);
                                        continue;
                                    }
                                    // Replies saying the merchant record was not found are
                                    // archived the same way.
                                    if ((body.Contains("【API】通过入参未查询到商户信息，请确认店铺已入淘且通过审批！") || body.Contains(ElmHelper.String2Unicode("【API】通过入参未查询到商户信息，请确认店铺已入淘且通过审批！"))))
                                    {
                                        successCount++;
                                        Utils.MoveApiDataFile(orgCode, requestId, fileInfo.FullName, destinationDir);
                                        continue;
                                    }
                                    // Any other error moves the file to ArchiveErr, so it is not
                                    // retried, and clears flag so the store is not marked complete
                                    // in this run.
                                    Utils.MoveApiDataFile(orgCode, requestId, fileInfo.FullName, errorDir);
                                    flag = false;
                                    continue;
                                }
                                // An empty response leaves the file for a later attempt and clears
                                // flag.
                                msg = "店铺:" + orgCode + "请求流水号:" + requestId + "调用接口返回异常[result]为空";
                                Utils.SaveLog(logDir, logFileName, msg);
                                Utils.SaveLog(logDir, errLogFileName, msg);
                                flag = false;
                            }
                            catch (Exception exception)
                            {
                                // An exception for one file is logged and the loop continues; flag
                                // is not changed, but the file stays unless it was already moved.
                                msg = "店铺" + orgCode + "系统级别异常:" + exception.Message;
                                Utils.SaveLog(logDir, logFileName, msg);
                                Utils.SaveLog(logDir, errLogFileName, msg);
                            }
                        }
                    }
                    msg = string.Format("此次共查到{0}条待处理消息，成功{1}条。{2}", total, successCount, msg);
                    // The summary goes to the normal log only when every file counted as a
                    // success, and to the error log otherwise.
                    if (total == successCount)
                    {
                        Utils.SaveLog(logDir, logFileName, msg);
                    }
                    else
                    {
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    }
                    if (flag)
                    {
                        // Example: 3 files, 2 accepted and 1 moved to ArchiveErr, leaves the
                        // folder empty but flag false, so the store is not completed. 3 files that
                        // all post but one empty file gives total 4 with a file still present, so
                        // again no completion.
                        if ((total > 0) && (info.GetFiles().Length == 0))
                        {
                            // The marker is set before the database updates. If those updates
                            // fail, the write driver will still skip this store in later runs.
                            Utils.MarkComplate("ELM", orgCode);
                            using (IDataAccess dataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                            {
                                dataAccess.Open(true);
                                try
                                {
                                    // This is the same statement UpdateElmOrgItemSet runs, now
                                    // with "1" and the current time. On failure the method returns
                                    // without Complete.
                                    dataAccess.Execute(ElmSqlText.updateElmOrgItemSet, new object[] { "1", DateTime.Now.ToString(), orgId });
                                    msg = "ERP店铺" + orgCode + "更新是否同步成功标志为1成功";
                                    Utils.SaveLog(logDir, logFileName, msg);
                                }
                                catch (Exception exception2)
                                {
                                    msg = "ERP店铺" + orgCode + "更新是否同步成功标志为1异常:" + exception2.Message;
                                    Utils.SaveLog(logDir, logFileName, msg);
                                    Utils.SaveLog(logDir, errLogFileName, msg);
                                    flag = false;
                                    return;
                                }
                                dataAccess.Complete();
                            }
                            using (IDataAccess dataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                            {
                                dataAccess.Open(true);
                                // Finishes the cycle: rows with FLOW_TYPE "0" are deleted, then
                                // updateElmOrgItemStock runs with "0", the store code and "1".
                                // Either failure returns before Complete.
                                if (!DeleteElmOrgItemStock(dataAccess, logDir, logFileName, errLogFileName, orgCode, "0", ref msg))
                                {
                                    return;
                                }
                                if (!UpdateElmOrgItemStock(dataAccess, logDir, logFileName, errLogFileName, orgCode, ref msg))
                                {
                                    return;
                                }
                                dataAccess.Complete();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                msg = "店铺:" + orgCode + "读取异常:" + exception.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
        }

        public static Dictionary<string, string> GetRequestBodys(string orgCode, DataSet dsItemStock)
        {
            // Passes every row of the first table, in table order, to the row-array overload.
            return GetRequestBodys(orgCode, dsItemStock.Tables[0].Select());
        }

        /// <summary>
        /// Wraps each chunk from GetRequestBody in a JSON object with shop_id and upc_stocks. A new
        /// uppercase GUID keys each body, so the dictionary never holds duplicate keys. An empty
        /// row array gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> GetRequestBodys(string orgCode, DataRow[] drstemStock)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            List<string> requestBody = GetRequestBody(drstemStock);
            foreach (string stocks in requestBody)
            {
                // The values are joined in as plain text, so the chunk must not contain characters
                // that need JSON escaping.
                string body = "{\"shop_id\":\"" + orgCode + "\",\"upc_stocks\":\"" + stocks + "\"}";
                string key = Guid.NewGuid().ToString().ToUpper();
                dictionary.Add(key, body);
            }
            return dictionary;
        }

        /// <summary>
        /// Joins ITEM_CODE and STOCK_QTY as "code:qty;" pairs and starts a new chunk after every
        /// 100 rows, dropping the trailing semicolon from each chunk. Example: rows A with 5 and B
        /// with 0 give the single chunk "A:5;B:0". An empty array gives an empty list.
        /// </summary>
        public static List<string> GetRequestBody(DataRow[] drsItemStock)
        {
            List<string> list = new List<string>();
            if (drsItemStock.Length != 0)
            {
                string stocks = string.Empty;
                for (int i = 0; i < drsItemStock.Length; i++)
                {
                    string itemCode = Utils.ToString(drsItemStock[i]["ITEM_CODE"]);
                    string stockQty = Utils.ToString(drsItemStock[i]["STOCK_QTY"]);
                    stocks = stocks + itemCode + ":" + stockQty + ";";
                    // i + 1 is the count of rows added so far, so a chunk closes after rows 100,
                    // 200 and so on. With exactly 200 rows the leftover text after the loop is
                    // empty and no third chunk is added.
                    if ((i + 1) % 100 == 0)
                    {
                        if (!string.IsNullOrEmpty(stocks))
                        {
                            stocks = stocks.Substring(0, stocks.Length - 1);
                            list.Add(stocks);
                        }
                        stocks = string.Empty;
                    }
                }
                // Adds whatever is left after the last full chunk of 100.
                if (!string.IsNullOrEmpty(stocks))
                {
                    stocks = stocks.Substring(0, stocks.Length - 1);
                    list.Add(stocks);
                }
            }
            return list;
        }

        /// <summary>
        /// Appends per-item failures from a reply's error field to the store's CSV log under
        /// ElmCsvLog. If the error does not mention failed_list, nothing is written. If parsing
        /// fails, one line holding the raw error text is written instead.
        /// </summary>
        public static void WriteElmLogToCsv(string brandId, string orgCode, JObject joBody)
        {
            string dataDir = Path.Combine(Utils.GetRootPath(), "ElmCsvLog");
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string error = Utils.ToStringNew(joBody["error"]);
            error = Regex.Unescape(error);
            try
            {
                if (error.Contains("failed_list"))
                {
                    JObject joError = (JObject)JsonConvert.DeserializeObject(error);
                    string failedList = Utils.ToStringNew(joError["failed_list"]);
                    string content = string.Empty;
                    foreach (JObject joItem in JArray.Parse(failedList).Children())
                    {
                        string upc = Utils.ToString(joItem["upc"]);
                        string errorMsg = Utils.ToString(joItem["error_msg"]);
                        // One line per failed item, in the form time, brand, store, upc, message,
                        // with tabs around the commas.
                        content = content + string.Format("{0}\t,\t{1}\t,\t{2}\t,\t{3},\t{4}\r\n", new object[] { now, brandId, orgCode, upc, errorMsg });
                    }
                    Utils.SaveCsv(dataDir, orgCode + "错误日志", content);
                }
            }
            catch (Exception)
            {
                Utils.SaveCsv(dataDir, orgCode + "错误日志", string.Format("{0}\t,\t{1}\t,\t{2}\t,\t{3},\t{4}\r\n", new object[] { now, brandId, orgCode, "", error }));
            }
        }

        /// <summary>
        /// Runs updateElmOrgItemSet with the flag, the sync time and orgId inside the caller's unit
        /// of work. Like the other helpers below, it logs, returns false on an exception instead of
        /// throwing, and leaves Complete to the caller.
        /// </summary>
        public static bool UpdateElmOrgItemSet(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgId, string orgCode, string flag, string syncTime, ref string msg)
        {
            bool result = true;
            try
            {
                adaU.Execute(ElmSqlText.updateElmOrgItemSet, new object[] { flag, syncTime, orgId });
                msg = "ERP店铺" + orgCode + "更新是否同步成功标志为" + flag + "成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception exception)
            {
                result = false;
                msg = "ERP店铺" + orgCode + "更新是否同步成功标志为" + flag + "异常:" + exception.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return result;
        }

        /// <summary>
        /// Deletes every cached stock row for the store; it is used only for full syncs.
        /// </summary>
        public static bool DeleteElmOrgItemStockAll(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgCode, ref string msg)
        {
            bool flag = true;
            try
            {
                adaU.Execute(ElmSqlText.deleteElmOrgItemStockAllFromOrg, new object[] { orgCode });
                msg = "ERP删除店铺" + orgCode + "所有缓存库存记录成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception exception)
            {
                flag = false;
                msg = "ERP删除店铺" + orgCode + "所有缓存库存记录异常:" + exception.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return flag;
        }

        /// <summary>
        /// Deletes the store's cached rows of one FLOW_TYPE: "1" before the write task inserts
        /// fresh rows, and "0" when the read task finishes.
        /// </summary>
        public static bool DeleteElmOrgItemStock(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgCode, string flowType, ref string msg)
        {
            bool flag = true;
            try
            {
                adaU.Execute(ElmSqlText.deleteElmOrgItemStock, new object[] { orgCode, flowType });
                msg = "ERP删除店铺" + orgCode + "FLOW_TYPE=" + flowType + "缓存库存记录成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception exception)
            {
                flag = false;
                msg = "ERP删除店铺" + orgCode + "FLOW_TYPE=" + flowType + "缓存库存记录异常:" + exception.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return flag;
        }

        /// <summary>
        /// Runs updateElmOrgItemStock with the fixed arguments "0", orgCode and "1"; the read task
        /// calls it only after the store's files have all been posted.
        /// </summary>
        private static bool UpdateElmOrgItemStock(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgCode, ref string msg)
        {
            bool flag = true;
            try
            {
                adaU.Execute(ElmSqlText.updateElmOrgItemStock, new object[] { "0", orgCode, "1" });
                msg = "ERP修改店铺" + orgCode + "FLOW_TYPE=1缓存库存记录为0成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception exception)
            {
                flag = false;
                msg = "ERP修改店铺" + orgCode + "FLOW_TYPE=1缓存库存记录为0异常:" + exception.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return flag;
        }

        /// <summary>
        /// Inserts the store's FLOW_TYPE "1" cached stock rows, using one of three statements
        /// chosen by brand ID. All three take orgCode and orgId.
        /// </summary>
        private static bool InsertElmOrgItemStock(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgId, string orgCode, string brandId, ref string msg)
        {
            bool flag = true;
            try
            {
                // These brand IDs use the LLTGP statement, the next two use the LN statement, and
                // every other brand uses the default insert.
                if ((brandId.Equals("10031001") || brandId.Equals("10031004")) || brandId.Equals("10031005"))
                {
                    adaU.Execute(ElmSqlText.insertElmOrgItemStockLLTGP, new object[] { orgCode, orgId });
                }
                else if (brandId.Equals("10031002") || brandId.Equals("10031003"))
                {
                    adaU.Execute(ElmSqlText.insertElmOrgItemStockLN, new object[] { orgCode, orgId });
                }
                else
                {
                    adaU.Execute(ElmSqlText.insertElmOrgItemStock, new object[] { orgCode, orgId });
                }
                msg = "ERP插入店铺" + orgCode + "FLOW_TYPE=1缓存库存记录成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception exception)
            {
                flag = false;
                msg = "ERP插入店铺" + orgCode + "FLOW_TYPE=1缓存库存记录异常:" + exception.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return flag;
        }

        private static bool GetElmOrgItemStock(IDataAccess adaU, ref DataSet dsItemStock, string logDir, string logFileName, string errLogFileName, string orgId, string orgCode, ref string msg)
        {
            bool flag = true;
            try
            {
                // The store code fills both parameters of the query.
                dsItemStock = adaU.Query(ElmSqlText.selectElmOrgItemStockNew, new object[] { orgCode, orgCode });
                msg = "ERP查询本次需要推的店铺" + orgCode + "库存数据成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception exception)
            {
                flag = false;
                msg = "ERP查询本次需要推的店铺" + orgCode + "库存数据异常:" + exception.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            // The row count is read only after the query succeeded. Zero rows is logged as an
            // error here but still returns true.
            if (flag && dsItemStock.Tables[0].Rows.Count <= 0)
            {
                msg = "店铺:" + orgCode + "本次没有需要推的库存数据";
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return flag;
        }
    }
}
