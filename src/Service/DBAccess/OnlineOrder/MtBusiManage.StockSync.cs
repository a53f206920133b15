/*
 * Pushes per-store item stock from the ERP database to an external retail stock API in two passes
 * that share the MtServiceData folder on disk. In the write pass, TransMtStockSyncWrite queues
 * TaskMtStockWriteAsync for each store. That task rebuilds the store's cached stock rows, reads
 * back the rows to push, splits them into 200-item JSON batches and saves each batch as a file in
 * the store's folder. In the read pass, TransMtStockSyncRead finds store folders that hold files
 * and queues TaskMtStockReadAsync, which sends each file through MtHelper.RetailSkuStock, oldest
 * first, and archives it by outcome. Once a store's folder is empty, the read task marks the store
 * complete and turns the pushed rows into the new baseline. The two passes coordinate only through
 * the files, Utils completion marks and the MT flow-control log, while MtCallAPIWrite separately
 * stores incoming payloads under the same data root.
 */
using Soldafen.OnlineOrder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using Soldafen.Service.ThreadPool;
using TWays.Data;
using System.Configuration;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class MtBusiManage
    {
        /// <summary>
        /// Queues one asynchronous write task per shop and returns after the loop has queued them.
        /// It returns true only when every shop row found an account row for its BRAND_ID. Shops
        /// that are skipped because they are already complete, or because a flow-control log
        /// exists, still count as successes. msg ends up holding the summary line with the last
        /// per-shop message appended.
        /// </summary>
        public static bool TransMtStockSyncWrite(string logDir, string logFileName, string errLogFileName, bool isAllSync, ref string msg, string where = "")
        {
            bool flag = true;
            msg = "正在写入店铺库存......";
            Utils.SaveLog(logDir, logFileName, msg);
            // This connection serves only the account and shop lookups; each queued task opens its
            // own connections.
            IDataAccess ada = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
            DataSet apiAccts = new DataSet();
            // GetMtAcct fills apiAccts and logs its own failure, so a false return just ends the
            // pass with msg already set.
            if (!MtBusiManage.GetMtAcct(ada, ref apiAccts, logDir, logFileName, errLogFileName, ref msg))
            {
                flag = false;
                return flag;
            }
            DataSet orgs = new DataSet();
            // The optional where text narrows the shop query; when it is empty, all shops returned
            // by GetMtShop are processed.
            if (!MtBusiManage.GetMtShop(ada, ref orgs, logDir, logFileName, errLogFileName, ref msg, where))
            {
                flag = false;
                return flag;
            }
            int orgIndex = 0;
            string appId = string.Empty;
            string appSecret = string.Empty;
            string orgCode = string.Empty;
            msg = "ERP共有" + orgs.Tables[0].Rows.Count.ToString() + "个店铺";
            Utils.SaveLog(logDir, logFileName, msg);
            string orgDataPath = Path.Combine(Utils.GetRootPath(), "MtServiceData");
            string archivePath = Path.Combine(Utils.GetRootPath(), "Archive", "MtServiceData");
            string archiveErrPath = Path.Combine(Utils.GetRootPath(), "ArchiveErr", "MtServiceData");
            if (!Directory.Exists(archivePath))
            {
                Directory.CreateDirectory(archivePath);
            }
            if (!Directory.Exists(archiveErrPath))
            {
                Directory.CreateDirectory(archiveErrPath);
            }
            // Both archive folders are ensured first, then the Archive folder is passed to
            // Utils.DeleteFolder on every write pass; ArchiveErr is not touched here.
            if (Directory.Exists(archivePath))
            {
                Utils.DeleteFolder(archivePath);
            }
            int maxThreads = 10;
            // TryParse sets maxThreads to 0 when MaxWriteThreads is missing or not an integer, so
            // the explicit reset to 10 is what keeps the pool from being sized at zero.
            if (!int.TryParse(ConfigurationManager.AppSettings["MaxWriteThreads"], out maxThreads)) maxThreads = 10;
            // The minimum and maximum thread counts are both maxThreads, with an increment of 1.
            ThreadPoolManager hThreadPool = ThreadPoolManager.getInstance(maxThreads, maxThreads, 1);
            int i = 0;
            while (i < orgs.Tables[0].Rows.Count)
            {
                try
                {
                    string brandId = Utils.ToString(orgs.Tables[0].Rows[i]["BRAND_ID"]);
                    string orgId = Utils.ToString(orgs.Tables[0].Rows[i]["ORG_ID"]);
                    orgCode = Utils.ToString(orgs.Tables[0].Rows[i]["ORG_CODE"]);
                    string orgName = Utils.ToString(orgs.Tables[0].Rows[i]["ORG_NAME"]);
                    msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理";
                    Utils.SaveLog(logDir, logFileName, msg);
                    // The store's batch folder is removed before new batches are queued, because
                    // the read task sends every file it finds there and old batches would
                    // otherwise be resent alongside the new ones.
                    string orgDataPathChild = Path.Combine(Utils.GetRootPath(), "MtServiceData", orgCode);
                    if (Directory.Exists(orgDataPathChild))
                    {
                        Utils.DeleteFolder(orgDataPathChild);
                    }
                    // brandId is spliced into a DataTable filter expression, so a value that is
                    // not a valid literal (an empty string, for example) makes Select throw; the
                    // shop then lands in the catch and counts as a failure. Only the first
                    // matching account row is used.
                    DataRow[] getApiAccts = apiAccts.Tables[0].Select("BRAND_ID = " + brandId);
                    if (getApiAccts.Length > 0)
                    {
                        appId = Utils.ToString(getApiAccts[0]["APP_ID"]);
                        appSecret = Utils.ToString(getApiAccts[0]["APP_SECRET"]);
                        // The task is not queued when the store is already marked complete, or
                        // when any MT flow-control log exists (TaskMtStockReadAsync writes one
                        // when the API reports flow control). orgIndex is still incremented below
                        // in both cases.
                        if (!Utils.HasComplate("MT", orgCode) && !Utils.HasFlowControlLog("MT"))
                        {
                            Hashtable param = new Hashtable();
                            param.Add("logDir", logDir);
                            // Each task logs to its own files: orgCode "S01" with logFileName
                            // "stock.log" gives "S01_stock.log".
                            param.Add("logFileName", orgCode + "_" + logFileName);
                            param.Add("errLogFileName", orgCode + "_" + errLogFileName);
                            param.Add("isAllSync", isAllSync);
                            param.Add("orgId", orgId);
                            param.Add("orgCode", orgCode);
                            param.Add("appId", appId);
                            param.Add("appSecret", appSecret);
                            param.Add("brandId", brandId);
                            param.Add("msg", msg);
                            // The Hashtable is the task's only argument; its keys must match
                            // exactly the ones TaskMtStockWriteAsync unpacks, or the casts there
                            // fail.
                            int threadId = hThreadPool.AddTaskItem(new WaitCallback(MtBusiManage.TaskMtStockWriteAsync), param);
                            msg = "推送门店[" + orgCode + "]添加异步写入任务线程id为：" + threadId;
                            Utils.SaveLog(logDir, logFileName, msg);
                        }
                        orgIndex++;
                    }
                    else
                    {
                        msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                        Utils.SaveLog(logDir, logFileName, msg);
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    }
                    msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成";
                    Utils.SaveLog(logDir, logFileName, msg);
                }
                catch (Exception objException)
                {
                    // A per-shop exception is logged only to the main log, and the loop moves on
                    // without counting the shop in orgIndex.
                    msg = "第" + (i + 1).ToString() + "个店铺【" + orgCode + "】系统级别异常" + objException.Message;
                    Utils.SaveLog(logDir, logFileName, msg);
                }
                i++;
            }
            msg = "生成店铺商品信息结束 共" + orgs.Tables[0].Rows.Count.ToString() + "条店铺,成功" + orgIndex.ToString() + "个。" + msg;
            // Example: with 10 shop rows of which 8 have account rows, 8 tasks may be queued but
            // the method returns false because 8 ≠ 10.
            if (orgIndex == orgs.Tables[0].Rows.Count)
                flag = true;
            else
                flag = false;
            Utils.SaveLog(logDir, logFileName, msg);
            return flag;
        }

        /// <summary>
        /// Queues one read-and-send task per store that has pending batch files and an account row.
        /// It succeeds when no store has pending files at all, or when every queried shop found its
        /// account row.
        /// </summary>
        public static bool TransMtStockSyncRead(string logDir, string logFileName, string errLogFileName, bool isAllSync, ref string msg, string where = "")
        {
            bool result = true;
            string orgDataPath = Path.Combine(Utils.GetRootPath(), "MtServiceData");
            // Store codes come from Utils.GetOrgCodes over the MtServiceData folder. If the list
            // is empty, the method returns true before any database access, and nothing is logged
            // apart from msg.
            List<string> orgCodes = Utils.GetOrgCodes(orgDataPath);
            if (orgCodes.Count == 0)
            {
                msg = "无待处理数据。";
                return true;
            }
            else
            {
                msg = "共有" + orgCodes.Count.ToString() + "个店铺数据待处理";
                Utils.SaveLog(logDir, logFileName, msg);
                string where2;
                // A caller-supplied where wins; otherwise the condition is built from the pending
                // store codes, so only shops that have files on disk are loaded.
                if (!string.IsNullOrEmpty(where))
                {
                    where2 = where;
                }
                else
                {
                    where2 = Utils.GetOrgWhereConditionByList(orgCodes);
                    where = where2;
                }
                where = where2;
                IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);
                DataSet apiAccts = new DataSet();
                if (!MtBusiManage.GetMtAcct(ada, ref apiAccts, logDir, logFileName, errLogFileName, ref msg))
                {
                    result = false;
                    return result;
                }
                DataSet orgs = new DataSet();
                if (!MtBusiManage.GetMtShop(ada, ref orgs, logDir, logFileName, errLogFileName, ref msg, where))
                {
                    result = false;
                    return result;
                }
                int orgIndex = 0;
                string appId = string.Empty;
                string appSecret = string.Empty;
                string orgCode = string.Empty;
                msg = "ERP共有" + orgs.Tables[0].Rows.Count.ToString() + "个店铺";
                Utils.SaveLog(logDir, logFileName, msg);
                int maxThreads = 10;
                // MtMaxReadThreads and MtReadIncrement feed getInstance below; each falls back to
                // 10 when missing or not an integer, for the same TryParse reason as in the write
                // pass.
                if (!int.TryParse(ConfigurationManager.AppSettings["MtMaxReadThreads"], out maxThreads)) maxThreads = 10;
                int minThreads = 10;
                if (!int.TryParse(ConfigurationManager.AppSettings["MtMinReadThreads"], out minThreads)) minThreads = 10;
                int increment = 10;
                if (!int.TryParse(ConfigurationManager.AppSettings["MtReadIncrement"], out increment)) increment = 10;
                ThreadPoolManager hThreadPool = ThreadPoolManager.getInstance(maxThreads, maxThreads, increment);
                int i = 0;
                while (i < orgs.Tables[0].Rows.Count)
                {
                    try
                    {
                        string brandId = Utils.ToString(orgs.Tables[0].Rows[i]["BRAND_ID"]);
                        string orgId = Utils.ToString(orgs.Tables[0].Rows[i]["ORG_ID"]);
                        orgCode = Utils.ToString(orgs.Tables[0].Rows[i]["ORG_CODE"]);
                        string orgName = Utils.ToString(orgs.Tables[0].Rows[i]["ORG_NAME"]);
                        msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]开始处理";
                        Utils.SaveLog(logDir, logFileName, msg);
                        DataRow[] getApiAccts = apiAccts.Tables[0].Select("BRAND_ID = " + brandId);
                        if (getApiAccts.Length > 0)
                        {
                            appId = Utils.ToString(getApiAccts[0]["APP_ID"]);
                            appSecret = Utils.ToString(getApiAccts[0]["APP_SECRET"]);
                            // Unlike the write pass, the flow-control log is not checked here, so
                            // reading resumes for stores whose files were left behind by a
                            // flow-control response.
                            if (!Utils.HasComplate("MT", orgCode))
                            {
                                Hashtable param = new Hashtable();
                                param.Add("logDir", logDir);
                                param.Add("logFileName", orgCode + "_" + logFileName);
                                param.Add("errLogFileName", orgCode + "_" + errLogFileName);
                                param.Add("isAllSync", isAllSync);
                                param.Add("orgId", orgId);
                                param.Add("orgCode", orgCode);
                                param.Add("appId", appId);
                                param.Add("appSecret", appSecret);
                                param.Add("brandId", brandId);
                                param.Add("msg", msg);
                                // The keys must match the ones TaskMtStockReadAsync unpacks, which
                                // are the same set the write task uses.
                                int threadId = hThreadPool.AddTaskItem(new WaitCallback(MtBusiManage.TaskMtStockReadAsync), param);
                                msg = "推送门店[" + orgCode + "]添加异步读取任务线程id为：" + threadId;
                                Utils.SaveLog(logDir, logFileName, msg);
                            }
                            orgIndex++;
                        }
                        else
                        {
                            msg = "推送门店[" + orgCode + "]库存时,对应品牌[" + brandId + "]ERP应用信息未设置";
                            Utils.SaveLog(logDir, logFileName, msg);
                            Utils.SaveLog(logDir, errLogFileName, msg);
                        }
                        msg = "第" + (i + 1).ToString() + "个店铺[" + orgCode + "]处理完成";
                        Utils.SaveLog(logDir, logFileName, msg);
                    }
                    catch (Exception objException)
                    {
                        msg = "第" + (i + 1).ToString() + "个店铺【" + orgCode + "】系统级别异常" + objException.Message;
                        Utils.SaveLog(logDir, logFileName, msg);
                        // Here per-shop exceptions also go to the error log, not just the main
                        // log.
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    }
                    i++;
                }
                msg = "生成店铺商品信息结束 共" + orgs.Tables[0].Rows.Count.ToString() + "条店铺,成功" + orgIndex.ToString() + "个。" + msg;
                if (orgIndex == orgs.Tables[0].Rows.Count)
                    result = true;
                else
                    result = false;
                Utils.SaveLog(logDir, logFileName, msg);
                return result;
            }
        }

        /// <summary>
        /// Runs on a pool thread for one store in two database units. The first resets the store's
        /// sync flag to "0" with an empty time, clears cached stock (all rows when isAllSync,
        /// otherwise flow type "1") and inserts fresh rows. The second queries the rows to push and
        /// writes them as batch files. Every helper logs its own failure, and a false return exits
        /// before that unit's Complete, so nothing is reported back to the queuing pass.
        /// </summary>
        public static void TaskMtStockWriteAsync(object param)
        {
            // The unpacking sits outside the try: a missing "isAllSync" entry or a non-Hashtable
            // argument throws out of the task instead of being logged.
            Hashtable paras = (Hashtable)param;
            string logDir = (string)paras["logDir"];
            string logFileName = (string)paras["logFileName"];
            string errLogFileName = (string)paras["errLogFileName"];
            bool isAllSync = (bool)paras["isAllSync"];
            string orgId = (string)paras["orgId"];
            string orgCode = (string)paras["orgCode"];
            string appId = (string)paras["appId"];
            string appSecret = (string)paras["appSecret"];
            string brandId = (string)paras["brandId"];
            string msg = (string)paras["msg"];
            bool result = true;
            try
            {
                using (IDataAccess adaU = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    adaU.Open(true);
                    if (!MtBusiManage.UpdateMtOrgItemSet(adaU, logDir, logFileName, errLogFileName, orgId, orgCode, "0", "", ref msg))
                    {
                        return;
                    }
                    // A full sync wipes every cached row for the store; an incremental one removes
                    // only the flow type "1" rows from the previous write, leaving flow type "0"
                    // rows in place.
                    if (isAllSync)
                    {
                        if (!MtBusiManage.DeleteMtOrgItemStockAll(adaU, logDir, logFileName, errLogFileName, orgCode, ref msg))
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (!MtBusiManage.DeleteMtOrgItemStock(adaU, logDir, logFileName, errLogFileName, orgCode, "1", ref msg))
                        {
                            return;
                        }
                    }
                    if (!MtBusiManage.InsertMtOrgItemStock(adaU, logDir, logFileName, errLogFileName, orgId, orgCode, brandId, ref msg))
                    {
                        return;
                    }
                    // Complete is reached only when the flag update, the delete and the insert all
                    // returned true.
                    adaU.Complete();
                }
                using (IDataAccess adaU = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    adaU.Open(true);
                    DataSet dsItemStock = new DataSet();
                    // GetMtOrgItemStock returns true even when no rows are found, so an empty
                    // result still reaches the row check below.
                    if (!MtBusiManage.GetMtOrgItemStock(adaU, ref dsItemStock, logDir, logFileName, errLogFileName, orgId, orgCode, ref msg))
                    {
                        return;
                    }
                    // With zero rows, no files are written and the unit still completes, so the
                    // read pass finds nothing for this store.
                    if (dsItemStock.Tables[0].Rows.Count > 0)
                    {
                        try
                        {
                            // Each batch is saved under MtServiceData\orgCode, named by its GUID
                            // key; the read task strips ".dat" from the file name and uses the
                            // rest as the request id.
                            Dictionary<string, string> dicBasedataRequests = MtBusiManage.GetRequestBodys(orgCode, dsItemStock);
                            foreach (string thisGU in dicBasedataRequests.Keys)
                            {
                                Utils.SaveMessage("MtServiceData\\" + orgCode, thisGU, dicBasedataRequests[thisGU]);
                            }
                        }
                        catch (Exception objException)
                        {
                            // A batching or save failure is logged and returns before Complete;
                            // any batch files already saved stay on disk for the read pass.
                            msg = "ERP店铺" + orgCode + "拼参数,调接口异常:" + objException.Message;
                            Utils.SaveLog(logDir, logFileName, msg);
                            Utils.SaveLog(logDir, errLogFileName, msg);
                            result = false;
                            return;
                        }
                    }
                    adaU.Complete();
                }
            }
            catch (Exception objException)
            {
                msg = "店铺" + orgCode + "异常:" + objException.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                result = false;
            }
        }

        /// <summary>
        /// Runs on a pool thread for one store. It sends each batch file in the store's folder and
        /// moves it to Archive or ArchiveErr according to the API's result_code. When every file
        /// has gone and nothing failed, it marks the store complete and updates the database. Files
        /// that hit flow control, result code "4", an empty body or an exception stay in place for
        /// the next read pass.
        /// </summary>
        public static void TaskMtStockReadAsync(object param)
        {
            Hashtable paras = (Hashtable)param;
            string logDir = (string)paras["logDir"];
            string logFileName = (string)paras["logFileName"];
            string errLogFileName = (string)paras["errLogFileName"];
            bool isAllSync = (bool)paras["isAllSync"];
            string orgId = (string)paras["orgId"];
            string orgCode = (string)paras["orgCode"];
            string appId = (string)paras["appId"];
            string appSecret = (string)paras["appSecret"];
            string brandId = (string)paras["brandId"];
            string msg = (string)paras["msg"];
            bool result = true;
            try
            {
                string postEvent = string.Empty;
                string requestId = string.Empty;
                string body = string.Empty;
                int readIndex = 0;
                int successIndex = 0;
                // This is the same per-store folder TaskMtStockWriteAsync fills with GUID-named
                // batch files.
                string orgDataPath = Path.Combine(Utils.GetRootPath(), "MtServiceData", orgCode);
                string apiUrl = Utils.ToString(ConfigurationManager.AppSettings["MTUrl"]) + "api/v1/retail/sku/stock";
                string archivePath = Path.Combine(Utils.GetRootPath(), "Archive", "MtServiceData");
                string archiveErrPath = Path.Combine(Utils.GetRootPath(), "ArchiveErr", "MtServiceData");
                // Both archive folders must exist before Utils.MoveApiDataFile moves files into
                // them.
                if (!Directory.Exists(archivePath))
                {
                    Directory.CreateDirectory(archivePath);
                }
                if (!Directory.Exists(archiveErrPath))
                {
                    Directory.CreateDirectory(archiveErrPath);
                }
                if (Directory.Exists(orgDataPath))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(orgDataPath);
                    List<FileInfo> files = new List<FileInfo>();
                    files.AddRange(dirInfo.GetFiles());
                    // Sorting by creation time sends batches in the order they were written.
                    files.Sort((FileInfo x, FileInfo y) => x.CreationTime.CompareTo(y.CreationTime));
                    if (files.Count > 0)
                    {
                        string content = string.Empty;
                        foreach (FileInfo info in files)
                        {
                            try
                            {
                                string filePath = info.FullName.Replace("\\" + info.Name, "");
                                readIndex++;
                                using (StreamReader sr = new StreamReader(info.FullName))
                                {
                                    body = sr.ReadToEnd();
                                    sr.Close();
                                }
                                if (!string.IsNullOrEmpty(body))
                                {
                                    // Example: a file named "ABC.dat" gives the request id "ABC".
                                    requestId = info.Name.Replace(".dat", "");
                                    // GetRequestBody joins item objects with commas but no
                                    // brackets, so wrapping the body here turns "{…},{…}" into a
                                    // JSON array.
                                    string data = "[" + body + "]";
                                    content = MtHelper.RetailSkuStock(appId, appSecret, requestId, orgCode, data, logDir);
                                    if (!string.IsNullOrEmpty(content))
                                    {
                                        // On flow control, the file stays, nothing is counted, and
                                        // result is unchanged. The flow-control log written here
                                        // stops TransMtStockSyncWrite from queuing writes while it
                                        // exists.
                                        if (content.Contains("触发流控"))
                                        {
                                            Utils.WriteFlowControlLog("MT", DateTime.Now, content);
                                        }
                                        else
                                        {
                                            // A response that is not a JSON object makes this cast
                                            // throw; the per-file catch logs it and moves on to
                                            // the next file.
                                            JObject result_object = (JObject)JsonConvert.DeserializeObject(content);
                                            string resultCode = Utils.ToString(result_object["result_code"]);
                                            switch (resultCode)
                                            {
                                                case "1":
                                                    {
                                                        // Only code "1" sends the file to the normal Archive
                                                        // folder.
                                                        msg = "店铺:" + orgCode + "请求流水号:" + requestId + "推送成功";
                                                        Utils.SaveLog(logDir, logFileName, msg);
                                                        successIndex++;
                                                        Utils.MoveApiDataFile(orgCode, requestId, info.FullName, archivePath);
                                                        break;
                                                    }
                                                case "4":
                                                    {
                                                        // Code "4" leaves the file in place and uncounted,
                                                        // and it does not clear result, but the leftover
                                                        // file alone still blocks the completion step below.
                                                        string errorMsg = Utils.ToString(result_object["error"]);
                                                        msg = "店铺:" + orgCode + "请求流水号:" + requestId + "请求失败:" + errorMsg;
                                                        Utils.SaveLog(logDir, logFileName, msg);
                                                        Utils.SaveLog(logDir, errLogFileName, msg);
                                                        break;
                                                    }
                                                default:
                                                    {
                                                        // For any other code, the file is counted in
                                                        // successIndex and moved to ArchiveErr, and result
                                                        // becomes false. A run can therefore show readIndex
                                                        // == successIndex and still skip completion.
                                                        string error_list = Utils.ToStringNew(result_object["error_list"]);
                                                        msg = "店铺:" + orgCode + "请求流水号:" + requestId + "失败:" + error_list;
                                                        Utils.SaveLog(logDir, logFileName, msg);
                                                        Utils.SaveLog(logDir, errLogFileName, msg);
                                                        // This runs before the move, so if WriteMtLogToCsv
                                                        // throws on an unexpected error_list, the move is
                                                        // skipped and the file stays for the next pass.
                                                        WriteMtLogToCsv(orgCode, error_list);
                                                        successIndex++;
                                                        Utils.MoveApiDataFile(orgCode, requestId, info.FullName, archiveErrPath);
                                                        result = false;
                                                        break;
                                                    }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty file is never moved, so it stays in the folder and
                                    // result becomes false.
                                    result = false;
                                    msg = "店铺:" + orgCode + "请求流水号:" + requestId + "调用接口返回异常[result]为空";
                                    Utils.SaveLog(logDir, logFileName, msg);
                                    Utils.SaveLog(logDir, errLogFileName, msg);
                                }
                            }
                            catch (Exception objException)
                            {
                                // A failure on one file is logged, and the loop continues with the
                                // next file; result is not changed here.
                                msg = "店铺" + orgCode + "系统级别异常:" + objException.Message;
                                Utils.SaveLog(logDir, logFileName, msg);
                                Utils.SaveLog(logDir, errLogFileName, msg);
                            }
                        }
                    }
                    // Example: with 3 files, 2 answered "1" and 1 answered "4", the summary reads
                    // 3 found and 2 succeeded, and it goes to the error log because the counts
                    // differ.
                    msg = string.Format("此次共查到{0}条待处理消息，成功{1}条。" + msg, readIndex, successIndex);
                    if (readIndex == successIndex)
                        Utils.SaveLog(logDir, logFileName, msg);
                    else
                        Utils.SaveLog(logDir, errLogFileName, msg);
                    if (result)
                    {
                        // Completion needs result still true, at least one file read in this run,
                        // and the folder empty after the moves; the example above fails on the
                        // leftover file.
                        if (readIndex > 0 && dirInfo.GetFiles().Length == 0)
                        {
                            // The completion mark is set before the database work, so a failure in
                            // either unit below leaves the mark in place.
                            Utils.MarkComplate("MT", orgCode);
                            using (IDataAccess adaU = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                            {
                                adaU.Open(true);
                                try
                                {
                                    // This is the same statement UpdateMtOrgItemSet runs, here
                                    // with flag "1" and the current local time as the sync time.
                                    adaU.Execute(MtSqlText.updateMtOrgItemSet, new object[]
                                    {
									"1",
									DateTime.Now.ToString(),
									orgId
                                    });
                                    msg = "ERP店铺" + orgCode + "更新是否同步成功标志为1成功";
                                    Utils.SaveLog(logDir, logFileName, msg);
                                }
                                catch (Exception objException)
                                {
                                    msg = "ERP店铺" + orgCode + "更新是否同步成功标志为1异常:" + objException.Message;
                                    Utils.SaveLog(logDir, logFileName, msg);
                                    Utils.SaveLog(logDir, errLogFileName, msg);
                                    result = false;
                                    return;
                                }
                                adaU.Complete();
                            }
                            using (IDataAccess adaU = TWays.Data.DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                            {
                                adaU.Open(true);
                                // The old flow type "0" rows are deleted first; then
                                // UpdateMtOrgItemStock, which its log text describes as turning
                                // flow type "1" rows into "0", promotes the pushed rows. In the
                                // reverse order, the promoted rows would be deleted along with the
                                // old ones.
                                if (!MtBusiManage.DeleteMtOrgItemStock(adaU, logDir, logFileName, errLogFileName, orgCode, "0", ref msg))
                                {
                                    return;
                                }
                                if (!MtBusiManage.UpdateMtOrgItemStock(adaU, logDir, logFileName, errLogFileName, orgCode, ref msg))
                                {
                                    return;
                                }
                                adaU.Complete();
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                // An exception outside the per-file loop, such as a failed directory read, ends
                // the task after logging, and completion is skipped.
                msg = "店铺:" + orgCode + "读取异常:" + objException.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                result = false;
            }
        }

        public static Dictionary<string, string> GetRequestBodys(string orgCode, DataSet dsItemStock)
        {
            // Select() with no filter passes every row of the first table.
            return MtBusiManage.GetRequestBodys(orgCode, dsItemStock.Tables[0].Select());
        }

        /// <summary>
        /// Builds the request bodies from the rows and keys each one by a new upper-case GUID,
        /// which later becomes the batch file name and the request id.
        /// </summary>
        public static Dictionary<string, string> GetRequestBodys(string orgCode, DataRow[] drsItemStock)
        {
            Dictionary<string, string> reqData = new Dictionary<string, string>();
            List<string> listBodys = MtBusiManage.GetRequestBody(drsItemStock);
            foreach (string body in listBodys)
            {
                string json = body;
                string guid = Guid.NewGuid().ToString().ToUpper();
                reqData.Add(guid, json);
            }
            return reqData;
        }

        /// <summary>
        /// Splits the rows into request bodies of at most 200 item objects each, comma-joined
        /// without brackets. An empty row array gives an empty list.
        /// </summary>
        public static List<string> GetRequestBody(DataRow[] drsItemStock)
        {
            List<string> listRequests = new List<string>();
            if (drsItemStock.Length > 0)
            {
                string str1 = string.Empty;
                for (int i = 0; i < drsItemStock.Length; i++)
                {
                    string appFoodCode = Utils.ToString(drsItemStock[i]["ITEM_CODE"]);
                    string stock = Utils.ToString(drsItemStock[i]["STOCK_QTY"]);
                    // ITEM_CODE fills both app_food_code and the single sku_id, and STOCK_QTY is
                    // sent as a quoted string; each object ends with a comma so the next one can
                    // follow.
                    str1 = str1 + "{\"app_food_code\":\"" + appFoodCode + "\",\"skus\":[{\"sku_id\":\"" + appFoodCode + "\",\"stock\":\"" + stock + "\"}]},";
                    // Example: 450 rows give batches of 200, 200 and 50. With exactly 400 rows,
                    // str1 is empty after the second flush, so no empty third batch is added.
                    if ((i + 1) % 200 == 0)
                    {
                        if (!string.IsNullOrEmpty(str1))
                        {
                            // This drops the trailing comma so the caller's bracket wrap forms
                            // valid JSON.
                            str1 = str1.Substring(0, str1.Length - 1);
                            listRequests.Add(str1);
                        }
                        str1 = string.Empty;
                    }
                }
                // Rows left after the last full batch of 200 form the final, shorter batch.
                if (!string.IsNullOrEmpty(str1))
                {
                    str1 = str1.Substring(0, str1.Length - 1);
                    listRequests.Add(str1);
                }
            }
            return listRequests;
        }

        /// <summary>
        /// Turns an error_list response into CSV lines of time, store code, app_spu_code and error
        /// text, and saves them through Utils.SaveCsv under MtCsvLog as orgCode + "错误日志".
        /// </summary>
        public static void WriteMtLogToCsv(string orgCode, string error_list)
        {
            string filePath = Path.Combine(Utils.GetRootPath(), "MtCsvLog");
            string dateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // error_list must be a JSON array of objects; otherwise Parse or the JObject cast
            // throws to the caller, which then skips the ArchiveErr move.
            JArray jsonStr = JArray.Parse(error_list);
            string str = string.Empty;
            foreach (JObject item in jsonStr.Children())
            {
                string msg = Utils.ToStringNew(item["msg"]);
                try
                {
                    // An item's msg may itself be a JSON array of per-SPU errors; each element
                    // becomes its own line.
                    JArray error_msg = JArray.Parse(msg);
                    foreach (JObject oject in error_msg.Children())
                    {
                        string app_spu_code = Utils.ToString(oject["app_spu_code"]);
                        string error_msgs = Utils.ToString(oject["error_msg"]);
                        str += string.Format("{0}\t,\t{1}\t,\t{2}\t,\t{3}\r\n", new object[]
                        {
						    dateTime,
						    orgCode,
						    app_spu_code,
						    error_msgs
                        });
                    }
                }
                catch (Exception)
                {
                    // If msg is not such an array, one line is written with an empty SPU code and
                    // the raw msg text.
                    str += string.Format("{0}\t,\t{1}\t,\t{2}\t,\t{3}\r\n", new object[]
                    {
					    dateTime,
					    orgCode,
					    "",
					    msg
                    });
                }
            }
            Utils.SaveCsv(filePath, orgCode + "错误日志", str);
        }

        /// <summary>
        /// Runs updateMtOrgItemSet with flag, syncTime and orgId in that order. The write task
        /// resets with "0" and an empty time; the read task runs the same SQL inline with "1" and
        /// the current time. It returns false only when Execute throws.
        /// </summary>
        public static bool UpdateMtOrgItemSet(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgId, string orgCode, string flag, string syncTime, ref string msg)
        {
            bool result = true;
            try
            {
                adaU.Execute(MtSqlText.updateMtOrgItemSet, new object[]
                {
				flag,
				syncTime,
				orgId
                });
                msg = "ERP店铺" + orgCode + "更新是否同步成功标志为" + flag + "成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception objException)
            {
                result = false;
                msg = "ERP店铺" + orgCode + "更新是否同步成功标志为" + flag + "异常:" + objException.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return result;
        }

        /// <summary>
        /// Removes every cached stock row for orgCode, whatever the flow type; the write task calls
        /// it for full syncs only.
        /// </summary>
        public static bool DeleteMtOrgItemStockAll(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgCode, ref string msg)
        {
            bool result = true;
            try
            {
                adaU.Execute(MtSqlText.deleteMtOrgItemStockAllFromOrg, new object[]
                {
				orgCode
                });
                msg = "ERP删除店铺" + orgCode + "所有缓存库存记录成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception objException)
            {
                result = false;
                msg = "ERP删除店铺" + orgCode + "所有缓存库存记录异常:" + objException.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return result;
        }

        /// <summary>
        /// Removes the cached rows of one flow type: the write task passes "1" to drop the previous
        /// push, and the read task passes "0" to drop the old baseline before promoting.
        /// </summary>
        public static bool DeleteMtOrgItemStock(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgCode, string flowType, ref string msg)
        {
            bool result = true;
            try
            {
                adaU.Execute(MtSqlText.deleteMtOrgItemStock, new object[]
                {
				orgCode,
				flowType
                });
                msg = "ERP删除店铺" + orgCode + "FLOW_TYPE=" + flowType + "缓存库存记录成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception objException)
            {
                result = false;
                msg = "ERP删除店铺" + orgCode + "FLOW_TYPE=" + flowType + "缓存库存记录异常:" + objException.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return result;
        }

        /// <summary>
        /// Runs updateMtOrgItemStock with "0", orgCode and "1", which the log text describes as
        /// setting the store's flow type "1" rows to 0; it is called only after the deletion of the
        /// "0" rows has succeeded.
        /// </summary>
        private static bool UpdateMtOrgItemStock(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgCode, ref string msg)
        {
            bool result = true;
            try
            {
                adaU.Execute(MtSqlText.updateMtOrgItemStock, new object[]
                {
				"0",
				orgCode,
				"1"
                });
                msg = "ERP修改店铺" + orgCode + "FLOW_TYPE=1缓存库存记录为0成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception objException)
            {
                result = false;
                msg = "ERP修改店铺" + orgCode + "FLOW_TYPE=1缓存库存记录为0异常:" + objException.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return result;
        }

        /// <summary>
        /// Three brand id lists select one of three insert statements, and any other brand uses the
        /// general one; each receives orgCode and orgId, and the log text calls the inserted rows
        /// flow type 1.
        /// </summary>
        private static bool InsertMtOrgItemStock(IDataAccess adaU, string logDir, string logFileName, string errLogFileName, string orgId, string orgCode, string brandId, ref string msg)
        {
            bool result = true;
            try
            {
                if (brandId.Equals("10031001") || brandId.Equals("10031004") || brandId.Equals("10031005"))
                {
                    adaU.Execute(MtSqlText.insertMtOrgItemStockLLTGP, new object[]
                    {
					orgCode,
					orgId
                    });
                }
                else if (brandId.Equals("10031002") || brandId.Equals("10031003"))
                {
                    adaU.Execute(MtSqlText.insertMtOrgItemStockLN, new object[]
                    {
					orgCode,
					orgId
                    });
                }
                else
                {
                    adaU.Execute(MtSqlText.insertMtOrgItemStock, new object[]
                    {
					orgCode,
					orgId
                    });
                }

                msg = "ERP插入店铺" + orgCode + "FLOW_TYPE=1缓存库存记录成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception objException)
            {
                result = false;
                msg = "ERP插入店铺" + orgCode + "FLOW_TYPE=1缓存库存记录异常:" + objException.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            return result;
        }

        /// <summary>
        /// Loads the rows to push with orgCode passed for both parameters. Finding no rows is
        /// logged as a notice, including in the error log, but still returns true.
        /// </summary>
        private static bool GetMtOrgItemStock(IDataAccess adaU, ref DataSet dsItemStock, string logDir, string logFileName, string errLogFileName, string orgId, string orgCode, ref string msg)
        {
            bool result = true;
            try
            {
                dsItemStock = adaU.Query(MtSqlText.selectMtOrgItemStockNew, new object[]
                {
				orgCode,
				orgCode
                });
                msg = "ERP查询本次需要推的店铺" + orgCode + "库存数据成功";
                Utils.SaveLog(logDir, logFileName, msg);
            }
            catch (Exception objException)
            {
                result = false;
                msg = "ERP查询本次需要推的店铺" + orgCode + "库存数据异常:" + objException.Message;
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
            }
            // If the query threw, result is false and the check short-circuits, so the unchanged
            // DataSet's tables are never indexed.
            if (result && dsItemStock.Tables[0].Rows.Count <= 0)
            {
                msg = "店铺:" + orgCode + "本次没有需要推的库存数据";
                Utils.SaveLog(logDir, logFileName, msg);
                Utils.SaveLog(logDir, errLogFileName, msg);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Accepts a folder name that has no invalid file-name characters and is not "." or "..". A
        /// null or empty name is accepted too.
        /// </summary>
        private static bool IsStoreFolderName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }
            return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
        }
        /// <summary>
        /// 写请求记录
        /// </summary>
        public static string MtCallAPIWrite(string cmd, string data, string guid)
        {
            // The result stays empty when data is empty or the literal text "null", so the caller
            // gets an empty response in that case.
            string result = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(data) && data != "null")
                {
                    JObject json = JObject.Parse(data);
                    // order_id becomes the folder name under MtServiceData; checking it with
                    // IsStoreFolderName keeps it to one folder level, and an empty value still
                    // passes.
                    string storeNo = Utils.GetJsonValue(json, "order_id", false);
                    if (!IsStoreFolderName(storeNo))
                    {
                        throw new ArgumentException("order_id is not a valid folder name: " + storeNo);
                    }
                    // Example: cmd "OrderPaid" with guid "G1" gives the file name
                    // "OrderPaid#G1.dat".
                    string fileName = cmd + "#" + guid + ".dat";
                    bool isResult = false;
                    if (cmd == "OrderPaid")
                    {
                        isResult = Utils.SaveServiceData("MtServiceData", "ArchiveErr", storeNo, fileName, data);
                        // 保险方式,先归档
                        if (isResult)
                        {
                            // MtCallAPI runs only after the save succeeds, and ArchiveDataFile
                            // receives whether its reply equals the "ok" response, so the saved
                            // file is filed by outcome.
                            string callResult = MtCallAPI(cmd, data, guid);
                            bool isOK = callResult == MtConstant.MtResponseResult("ok");
                            Utils.ArchiveDataFile("MtServiceData", storeNo, cmd, guid, isOK);
                        }
                    }
                    else
                    {
                        // Other commands are only saved to disk here; nothing in this method
                        // processes them.
                        isResult = Utils.SaveServiceData("MtServiceData", storeNo, fileName, data);
                    }
                    // 响应
                    result = MtConstant.MtResponseResult(isResult ? "ok" : "faild");
                }
            }
            catch (Exception ex)
            {
                // On any exception, the failure is logged under the guid and the raw exception
                // message is returned in place of a MtResponseResult value.
                SaveMtOrderLog("MtCallAPIWrite", ex.Message, guid);
                result = ex.Message;
            }
            return result;
        }
    }
}
