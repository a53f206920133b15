/*
 * Reads pushed order messages saved as ".dat" files under the MtServiceData folder, parses each
 * one as JSON and dispatches it by method name to the order, delivery, cancellation and refund
 * handlers below. Files whose handler returns exactly the "ok" response are moved to Archive. Any
 * other result is written to a local SQLite log keyed by guid, and once that guid's failure count
 * passes a configured limit the file is moved to ArchiveErr. Every handler reports through a
 * string from MtConstant.MtResponseResult rather than by throwing. Handlers that write call
 * DataAccess.Open(true) before their changes and DataAccess.Complete() after them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using TWays.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using System.IO;
using Redis = TWays.Redis.RedisAccess;
using RestSharp;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using MtConstant = Soldafen.OnlineOrder.MtConstant;
using MtSqlText = Soldafen.OnlineOrder.MtSqlText;
using SQLiteDataAdapter = Soldafen.OnlineOrder.SQLiteDataAdapter;
using SQLiteText = Soldafen.OnlineOrder.SQLiteText;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 美团外卖对接公共部分。包括参数初始化、初始化商品/菜单的对照关系、
    /// 外卖门店档案、与采购中心 交互订单状态、交货单发票、交易退货单、销售单发货
    /// </summary>
    public partial class MtBusiManage
    {
        /// <summary>
        /// 读取美团服务推送到共享文件夹的内容，并且保存到SQL，
        /// 1、读取共享文件夹美团推送的数据文件并解析
        /// 2、处理失败的写入SQLite数据库记录
        /// </summary>
        /// <returns></returns>
        public static string MtCallAPIRead()
        {
            // Holds the most recent error or archive message; only the last value of the run
            // reaches the summary built after the loop.
            string result = string.Empty;
            string resultMsg = string.Empty;
            string json = string.Empty;
            string method = string.Empty;
            string guid = string.Empty;
            // Starts as "0" and is set to "2" whenever a file fails, then passed on to the SQLite
            // log.
            string proc_result = "0";
            string srcJson = string.Empty;
            // filesCount counts only files whose names parse into method and guid.
            // filesSuccessCount counts files moved to either Archive or ArchiveErr.
            int filesCount = 0, filesSuccessCount = 0;
            string dataDir = System.IO.Path.Combine(Utils.GetRootPath(), "MtServiceData");
            // The two archive folders are created before the loop so the file moves below have a
            // target on the first run.
            string dataDirArchive = System.IO.Path.Combine(Utils.GetRootPath(), "MtServiceData", "Archive");
            string dataDirArchiveErr = System.IO.Path.Combine(Utils.GetRootPath(), "MtServiceData", "ArchiveErr");
            if (!Directory.Exists(dataDirArchive)) Directory.CreateDirectory(dataDirArchive);
            if (!Directory.Exists(dataDirArchiveErr)) Directory.CreateDirectory(dataDirArchiveErr);
            //第1步：读取共享文件夹美团推送的数据文件并解析
            List<FileInfo> files = Utils.GetServiceData("MtServiceData");
            // Each file is handled inside its own try block, so an exception on one file is logged
            // and the loop goes on to the next.
            foreach (FileInfo fi in files)
            {
                try
                {
                    //取平台子文件夹DecryptResult或其他
                    string tmpDir = fi.FullName.Replace("\\" + fi.Name, "");
                    // The name of the file's immediate parent folder, which MoveApiDataFile
                    // receives along with the target folder.
                    string platFolder = fi.Directory.Name;
                    // The file name must be two '#'-separated parts, the method name first and the
                    // guid second; anything else is skipped here.
                    string[] tmp = fi.Name.Replace(".dat", "").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tmp.Length != 2)
                    {
                        continue;
                    }
                    // For example "OrderPaid#abc.dat" becomes method "OrderPaid" and guid "abc".
                    // The guid is the key of the SQLite log row for this message.
                    method = tmp[0];
                    guid = tmp[1];
                    // Counted only after the name check, so skipped files do not appear in the
                    // summary totals.
                    filesCount++;
                    using (StreamReader reader = new StreamReader(fi.FullName))
                    {
                        // The whole file is read as one JSON text; the reader is disposed by the
                        // using block in any case.
                        srcJson = reader.ReadToEnd();
                        reader.Close();
                    }
                    // An empty file is neither processed nor moved here, and it does not count as
                    // a success.
                    if (!string.IsNullOrEmpty(srcJson))
                    {
                        //第2步：解析数据文件，按标准格式存入数据库，只写订单主表和操作日志
                        string subResult = string.Empty;
                        JObject jsonObj = null;
                        try
                        {
                            // A JSON array or a scalar makes the cast throw as well, so anything
                            // that is not a JSON object lands in the same catch.
                            jsonObj = (JObject)JsonConvert.DeserializeObject(srcJson);
                        }
                        catch (Exception)
                        {
                            // jsonObj stays null, so dispatch is skipped. This error text is not
                            // the ok response, so the file still reaches the archive check further
                            // down.
                            subResult = MtConstant.MtResponseResult("JSON解析出错，数据还未写入完成");
                            proc_result = "2";
                            if (!SaveLocalDbLog(srcJson, guid, method, subResult, proc_result, "失败"))
                            {
                                result = "保存到处理结果到SQLite数据库出错";
                                SaveMtOrderLog("MtCallAPIRead", result, "SQLiteErr");
                            }
                        }
                        // Dispatch happens only for a parsed object; MtCallAPI turns handler
                        // exceptions into an error response string.
                        if (jsonObj != null)
                        {
                            // 第3步：美团指令回访工具
                            subResult = MtCallAPI(method, jsonObj, guid);
                            // Success means string equality with the formatted ok response, so a
                            // handler must return exactly MtResponseResult("ok") for the file to
                            // be archived.
                            if (subResult == MtConstant.MtResponseResult("ok"))
                            {
                                filesSuccessCount++;
                                //归档到处理完成文件夹
                                Utils.MoveApiDataFile(platFolder, fi.Name, fi.FullName, dataDirArchive);
                            }
                            else
                            {
                                // 全部保存到SQLite，有此guid则更新，没有则插入
                                proc_result = "2";
                                // Arguments are passed by position: subResult goes into the
                                // proc_result parameter, "2" into status and "失败" into memo,
                                // matching the parse-failure call above.
                                bool subflag = SaveLocalDbLog(srcJson, guid, method, subResult, proc_result, "失败");
                                if (!subflag)
                                {
                                    result = "保存到处理结果到SQLite数据库出错";
                                    SaveMtOrderLog("MtCallAPIRead", result, "SQLiteErr");
                                }
                            }
                        }
                        // Covers both a JSON parse failure and a non-ok handler result.
                        if (subResult != MtConstant.MtResponseResult("ok"))
                        {
                            // A missing setting converts to false and leaves error archiving off.
                            // Text other than true or false throws and is caught by the per-file
                            // catch.
                            bool archive = Convert.ToBoolean(WebConfigurationManager.AppSettings[MtConstant.CONFIG_MT_ARCHIVE_ERR_CHECK_ENABLED]);
                            if (archive)
                            {
                                // The failure count recorded in SQLite for this guid decides the
                                // move; the file's creation time is passed in as well.
                                if (MtCanArchive(guid, fi.CreationTime))
                                {
                                    //归档到处理错误文件夹
                                    Utils.MoveApiDataFile(platFolder, fi.Name, fi.FullName, dataDirArchiveErr);
                                    // Files moved to ArchiveErr are added to the success count in
                                    // the summary.
                                    filesSuccessCount++;
                                    result = method + "|" + fi.Name + "文件已归档至ArchiveErr";
                                    SaveMtOrderLog("ArchiveErr", result, "ArchiveErr");
                                }
                            }
                        }
                    }
                }
                catch (Exception exFi)
                {
                    result = exFi.Message;
                    // Records the exception text in the SQLite log under this file's guid and
                    // method, then in the order log with the file path.
                    SaveLocalDbLog(srcJson, guid, method, exFi.Message, proc_result, "异常");
                    SaveMtOrderLog("MtCallAPIRead", "操作本地文件" + fi.FullName + "出错:" + exFi.Message, "异常");
                }
            }
            // For example, 5 parsed files, of which 3 return ok and 1 is moved to ArchiveErr, give
            // "共查到5条…成功4条" followed by the last result message.
            resultMsg = string.Format("美团此次共查到{0}条待处理消息，成功{1}条。{2}", filesCount, filesSuccessCount, result);
            return resultMsg;
        }
        
        /// <summary>
        /// Returns true only when the SQLite failure count for the guid is strictly greater than
        /// the configured limit. With a limit of 3, a count of 3 gives false and 4 gives true. A
        /// missing limit setting converts to 0, so any recorded failure allows archiving.
        /// </summary>
        private static bool MtCanArchive(string guid,DateTime time)
        {
            TimeSpan com = DateTime.Now - time;
            double diff = com.Milliseconds;
            int xj_enc_err_check_mins = Convert.ToInt32(WebConfigurationManager.AppSettings[MtConstant.CONFIG_MT_ARCHIVE_ERR_CHECK_MINS]);
            int mt_arc_err_check_fild_times = Convert.ToInt32(WebConfigurationManager.AppSettings[MtConstant.CONFIG_MT_ARCHIVE_ERR_CHECK_FILED_TIMES]);
            // The guid is formatted straight into the SQLite text, so its quotes are doubled
            // first.
            int errorTimes = Convert.ToInt32(SQLiteDataAdapter.QueryScalar(string.Format(SQLiteText.selectMtLocalProcLogFaild, EscapeSqliteText(guid))));

            if (errorTimes > mt_arc_err_check_fild_times)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Doubles each single quote so a value placed inside a quoted SQLite literal by
        /// string.Format stays inside it. For example, a'b becomes a''b. Null is returned
        /// unchanged.
        /// </summary>
        private static string EscapeSqliteText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 操作SQLite数据库
        /// 1、若无此guid，则插入记录
        /// 2、有则更新记录
        /// </summary>
        /// <param name="data"></param>
        /// <param name="guid"></param>
        /// <param name="cmd"></param>
        /// <param name="proc_result"></param>
        /// <param name="status"></param>
        /// <param name="memo"></param>
        /// <returns></returns>
        public static bool SaveLocalDbLog(string data, string guid, string cmd, string proc_result, string status, string memo)
        {
            // Stays false on any exception, including the missing-table case, so the caller logs
            // an SQLite error.
            bool result = false;
            try
            {
                // 检查是否已有此guid的记录，有则更新，无则插入
                string subResult = SQLiteDataAdapter.QueryScalar(string.Format(SQLiteText.selectExistMtLocalProcLog, EscapeSqliteText(guid)));
                // Any count other than "0" means a row for this guid exists. An update changes
                // only status, proc_result and the update time, so the stored data and command
                // keep their first values.
                if (subResult != "0")
                {
                    result = UpdateLocalDbLog(guid, proc_result, status);
                }
                else
                {
                    // Both timestamps use the same format with milliseconds. The fifth placeholder
                    // always receives the literal "1".
                    int cnt = SQLiteDataAdapter.Execute(string.Format(SQLiteText.insertMtLocalProcLog, EscapeSqliteText(guid), EscapeSqliteText(cmd)
                        , EscapeSqliteText(data), EscapeSqliteText(status), "1", EscapeSqliteText(proc_result), EscapeSqliteText(memo)
                        , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")
                        , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")));
                    result = cnt > 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                // When the log table is missing it is created, but the current record is not
                // written again; the next call for the guid will insert it.
                if (ex.Message.Contains("no such table: MT_LOCAL_PROC_LOG"))
                {
                    if (!SQLiteDataAdapter.IsExistTable("MT_LOCAL_PROC_LOG"))
                    {
                        SQLiteDataAdapter.CreateTable(SQLiteText.createMtLocalProcLog);
                    }
                }
                // Every exception, including the missing-table one, is also written to the order
                // log.
                SaveMtOrderLog("MtCallAPIRead", "读写db3异常：" + ex.Message, "异常");
            }
            return result;
        }
        /// <summary>
        /// Has no try block of its own, so SQL errors reach the caller; inside SaveLocalDbLog they
        /// end up in that method's catch.
        /// </summary>
        public static bool UpdateLocalDbLog(string guid, string proc_result, string status)
        {
            int cnt = SQLiteDataAdapter.Execute(string.Format(SQLiteText.updateMtLocalProcLog, EscapeSqliteText(status), EscapeSqliteText(proc_result)
                , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"), EscapeSqliteText(guid)));
            // True when at least one row with this guid was updated.
            bool result = cnt > 0 ? true : false;
            return result;
        }
        public static bool DeleteLocalDbLog(string guid)
        {
            // False when no row matched or when the delete threw; the exception is logged rather
            // than rethrown.
            bool result = false;
            try
            {
                int cnt = SQLiteDataAdapter.Execute(string.Format(SQLiteText.deleteMtLocalProcLog, EscapeSqliteText(guid)));
                result = cnt > 0 ? true : false;
            }
            catch (Exception ex)
            {
                SaveMtOrderLog("MtCallAPIReadErr", "读写db3异常：" + ex.Message, "异常");
            }
            return result;
        }

        /// <summary>
        /// 解析美团推送json数据并处理
        /// </summary>
        /// <param name="method"></param>
        /// <param name="json"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static string MtCallAPI(string method, string json, string guid)
        {
            // Unlike the file reader, a parse failure here is not caught and reaches the caller as
            // an exception.
            JObject jsonObject = JObject.Parse(json);
            return MtCallAPI(method, jsonObject, guid);
        }
        /// <summary>
        /// 解析美团推送json数据并处理
        /// </summary>
        /// <param name="method"></param>
        /// <param name="data"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static string MtCallAPI(string method, JObject data, string guid)
        {
            string result = string.Empty, response = string.Empty, order_id = string.Empty;
            try
            {
                IsoDateTimeConverter timeConverter = new IsoDateTimeConverter();
                // Dates in the logged copy are written as "yyyy-MM-dd HH:mm:ss" instead of
                // Json.NET's default ISO form.
                timeConverter.DateTimeFormat = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
                string stringJson = JsonConvert.SerializeObject(data, Formatting.None, timeConverter);
                // The incoming message is logged before dispatch. The matching outgoing entry
                // written after the switch also covers error responses.
                Soldafen.OnlineOrder.Utils.InsertServiceLog(Convert.ToInt32(InterfaceLogType.In).ToString(), method, stringJson, guid);
                // order_id is read before the switch so the catch message can name the order.
                order_id = Utils.ToString(data["order_id"]);
              
                // All three order lifecycle events go to SaveOrder. Full and partial refunds share
                // RefundPush and differ only by the "0" or "1" argument.
                switch (method)
                {
                    case "OrderPaid":
                        // 订单下单推送
                        result = SaveOrder(method, data, guid);
                        break;
                    case "OrderConfirmed":
                        // 订单确认推送
                        result = SaveOrder(method, data, guid);
                        break;
                    case "OrderCompleted":
                        // 订单已送达推送
                        result = SaveOrder(method, data, guid);
                        break;
                    case "OrderDeliveryStatus":
                        // 订单配送状态推送
                        result = OrderDeliveryStatus(method, data, guid);
                        break;
                    case "OrderCancelled":
                        // 订单取消推送（物流取消和配送取消都会触发推送）
                        result = OrderCancelled(method, data, guid);
                        break;
                    case "FullRefund":
                        // 整单退款推送
                        result = RefundPush(method, data,guid, "0", false);
                        break;
                    case "PartialRefund":
                        // 部分退款推送
                        result = RefundPush(method, data, guid, "1", false);
                        break;
                    case "RefundStatus":
                        // 退款状态变更通知
                        result = RefundStatus(method, data, guid);
                        break;
                    case "OrderRemind":
                        // 催单
                        result = OrderRemind(method, data, guid);
                        break;
                    default:
                        // Unknown method names are acknowledged as ok without processing, so their
                        // files are moved to Archive.
                        result = MtConstant.MtResponseResult("ok");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes an error response string, so the file reader sees a non-ok
                // result and never an exception from dispatch.
                string resultErr = "订单[" + order_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, resultErr, order_id, guid);
                result = MtConstant.MtResponseResult(resultErr);
            }
            Soldafen.OnlineOrder.Utils.InsertServiceLog(Convert.ToInt32(InterfaceLogType.Out).ToString(), method, result, guid);
            return result;
        }

        #region 需要实现的方法
        /// <summary>
        /// 获取美团提供的AppSecret，超过间隔时间则重新读取
        /// </summary>
        /// <param name="appID"></param>
        /// <returns></returns>
        public static string GetAppSecret(string appID = "YOUR_APP_ID")
        {
            // The refresh interval in minutes comes from the CONFIG_MT_ARCHIVE_ERR_CHECK_MINS
            // setting. For example, with 30 and lastTime 40 minutes ago, the cache is cleared; a
            // missing setting converts to 0 and clears it on every call.
            int xj_interval_mins = Convert.ToInt32(WebConfigurationManager.AppSettings[MtConstant.CONFIG_MT_ARCHIVE_ERR_CHECK_MINS]);
            if (DateTime.Now.Subtract(lastTime).TotalMinutes >= xj_interval_mins)
            {
                //重新获取
                AppSecret = string.Empty;
            }
            // AppSecret and lastTime are static, so the cached secret is shared by every caller in
            // the process.
            if (string.IsNullOrEmpty(AppSecret))
            {
                using (IDataAccess DataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    DataSet ds = DataAccess.Query(MtSqlText.selectMtAcctByAppId, appID);
                    // With no matching account row, AppSecret stays empty and an empty string is
                    // returned.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        AppSecret = Utils.ToString(ds.Tables[0].Rows[0]["APP_SECRET"]);
                    }
                }
            }
            return AppSecret;
        }
        private static string OrderDeliveryStatus(string method, JObject data, string guid)
        {
            string result = string.Empty;
            string response = string.Empty;
            string order_id = string.Empty;
            try
            {
                order_id = Utils.ToString(data["order_id"]);
                string logistics_status = Utils.ToString(data["logistics_status"]);
                string time = Utils.ToString(data["time"]);
                string dispatcher_name = Utils.ToString(data["dispatcher_name"]);
                string dispatcher_mobile = Utils.ToString(data["dispatcher_mobile"]);
                // Stays empty, so the delivery update below always stores an empty waybill id.
                string wayBillId = string.Empty;
                // The memo carries the readable logistics status into the status log written by
                // UpdateOperStatus.
                string memo = method + "|" + order_id + "|" + GetLogisticsStatus(logistics_status);
                // 20-配送员已取货
                if (logistics_status == "20")
                {
                    using (IDataAccess DataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                    {
                        // 获取订单，检查该订单是否存在
                        DataSet ds = DataAccess.Query(MtSqlText.selectMtOrderMaster, order_id);
                        // A pickup push for an order that has not been saved yet is returned as an
                        // error, so the message file stays unarchived and is logged as a failure.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            DataRow drM = ds.Tables[0].Rows[0];
                            string MASTER_ID = Utils.ToString(drM[OtMtordernMaster.MASTER_ID]);
                            string OPER_STATUS = Utils.ToString(drM[OtMtordernMaster.OPER_STATUS]);
                            string STATUS = Utils.ToString(drM[OtMtordernMaster.STATUS]);

                            // An order already at 30161004 is acknowledged without writes, which
                            // makes repeated pickup pushes harmless.
                            if (OPER_STATUS != "30161004")
                            {
                                // 状态有变化才更新状态
                                if (STATUS != "8" && STATUS != "9")
                                {
                                    // The transaction starts only after the read-only lookup;
                                    // Complete below runs only after all three writes succeed, and
                                    // an exception skips it and lands in the catch.
                                    DataAccess.Open(true);
                                    string operStatus = "30161004";
                                    // 更新订单状态
                                    if (!string.IsNullOrEmpty(time))
                                    {
                                        // The courier fields are written only when the push
                                        // carries a time. The sale flow and status change below
                                        // run either way.
                                        DataAccess.Execute(MtSqlText.updateMtOrderDeliveryStatus, logistics_status, wayBillId, dispatcher_name, dispatcher_mobile, order_id);
                                    }
                                    // Uses the master row read before the transaction was opened.
                                    BuildSaleFlow(DataAccess, drM, method);
                                    UpdateOperStatus(DataAccess, order_id, MASTER_ID, OPER_STATUS, operStatus, memo);
                                    DataAccess.Complete();
                                    response = MtConstant.MtResponseResult("ok");
                                }
                                else
                                {
                                    // STATUS 8 or 9 makes the push an error with nothing written,
                                    // and the message asks for the order or refund to be pulled by
                                    // hand.
                                    result = "订单[" + order_id + "]原订单状态已完成或已取消，请检查手动拉取订单或退单！";
                                    SaveMtOrderErrLog(method, result, order_id, guid);
                                    response = MtConstant.MtResponseResult(result);
                                }
                            }
                            else
                            {
                                response = MtConstant.MtResponseResult("ok");
                            }
                        }
                        else
                        {
                            result = "订单[" + order_id + "]不存在！";
                            SaveMtOrderErrLog(method, result, order_id, guid);
                            //returns业务响应结果，OK代表业务处理成功，其他均为错误信息，字符串类型，限制长度≤200。
                            response = MtConstant.MtResponseResult(result);
                        }
                    }
                }
                else
                {
                    // Every logistics status other than "20" is acknowledged without touching the
                    // database.
                    response = MtConstant.MtResponseResult("ok");
                }
            }
            catch (Exception ex)
            {
                string resultErr = "订单[" + order_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, resultErr, order_id, guid);
                //returns业务响应结果，OK代表业务处理成功，其他均为错误信息，字符串类型，限制长度≤200。
                response = MtConstant.MtResponseResult(resultErr);
            }
            return response;
        }
        private static string OrderCancelled(string method, JObject data, string guid)
        {
            string result = string.Empty;
            string response = string.Empty;
            string order_id = string.Empty;
            try
            {
                string app_id = Utils.ToString(data["app_id"]);
                order_id = Utils.ToString(data["order_id"]);
                string reason_code = Utils.ToString(data["reason_code"]);
                string reason = Utils.ToString(data["reason"]);
                string deal_op_type = Utils.ToString(data["deal_op_type"]);
                // The memo is built before the reason is shortened, so the status log keeps the
                // full reason text.
                string memo = method + "|" + order_id + "|" + GetCancelMsg(reason_code, deal_op_type, reason);
                // Cut to at most 200 bytes before it is stored in the order row.
                reason = Utils.CutStringByte(reason, 200);
                using (IDataAccess DataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    DataSet ds = DataAccess.Query(MtSqlText.selectMtOrderMaster, order_id);
                    string operStatus = "30161005";
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataAccess.Open(true);
                        DataRow drM = ds.Tables[0].Rows[0];
                        string MASTER_ID = Utils.ToString(drM[OtMtordernMaster.MASTER_ID]);
                        string OPER_STATUS = Utils.ToString(drM[OtMtordernMaster.OPER_STATUS]);
                        string STATUS = Utils.ToString(drM[OtMtordernMaster.STATUS]);
                        string OTHER1 = Utils.ToString(drM[OtMtordernMaster.OTHER1]);
                        //* 订单当前状态为骑手已取货时，商家发起的订单取消申请会自动转为订单取消申请。
                        //* 进入推送取消订单申请或取消订单接口时，首先要排除以下情形：以骑手已取货的操作用户类型【16:配送员】发起的订单取消操作、订单为自配送。
                        //* 或者当前订单推送失败状态下的订单取消审核请求，全部停止处理同时丢弃该请求。同时返回为信息。影响上下游单据状态。
                        //* 此时系统处理需特殊处理，判断当前订单状态是否可以取消后，取消订单采购订单。同时冲正销售订单。
                        //* 订单状态冲正 都是作用在 T1122 订单和采购订单。 1、撤销订单出库，改为撤销销售单出库（暂定） 2、销售发出商品表，改为采购商品表。
                        // 判断当前订单状态是否可以取消，如果可以则取消订单采购订单。
                        bool isCancel = false;
                        // 非初始态本平台无法取消 骑手已取货后取消逻辑 1、开放骑手已取货后采购员取消订单功能 2、冲减所有订单（参考OrderReverse 订单撤销方法）
                        // status:3 20 40 50 90
                        if (OPER_STATUS != "30161004")
                        {
                            isCancel = true;
                        }
                        else
                        {
                            // 订单一旦进入状态3(已确认)后，采购员不能撤销订单（退单也在其中）如果已有退单则在退单那更新状态，如果没有退单则冲回订单
                            DataSet dsRefund = DataAccess.Query(MtSqlText.selectMtRefundMaster, order_id);
                            if (dsRefund.Tables[0].Rows.Count == 0 && !OTHER1.Contains("|") && deal_op_type != "1")
                            {
                                string newSaleSheetCode = string.Empty;
                                // OrderReverse runs inside the open transaction and returns the
                                // new sale sheet code through newSaleSheetCode.
                                bool boExec = OrderReverse(DataAccess, OTHER1, "骑手已取货后无退单商家主动取消订单", out newSaleSheetCode);
                                // When the reversal fails, isCancel stays false; the platform
                                // status is still set to "9" further down.
                                if (boExec)
                                {
                                    // 先更新采购订单状态
                                    string operStatusReverse = "10211002";
                                    UpdateOrderSaleSheetCode(DataAccess, "R" + order_id, OTHER1 + "|" + newSaleSheetCode, 0, 0, operStatusReverse);
                                    isCancel = true;
                                }
                            }
                            else
                            {
                                // 进入美团后台申请，不做任何操作，美团后台进行取消操作
                                GetSaveOrderRefund(order_id, app_id);
                            }
                        }
                        if (isCancel)
                        {
                            // The status update and its log row are skipped when the order already
                            // has the cancelled operation status, so a repeated push adds no
                            // duplicate log.
                            if (OPER_STATUS != operStatus)
                            {
                                // 更新订单状态 退单单号
                                DataAccess.Execute(MtSqlText.updateMtRefundOrderCancel, operStatus, reason_code, reason, deal_op_type, order_id);
                                DataAccess.Execute(MtSqlText.insertOtMtOrderStatusLog, MASTER_ID, OPER_STATUS, operStatus, MtConstant.LOG_TYPE_ERP, memo);
                            }
                        }
                        // Runs whether or not isCancel was set, so the platform status follows
                        // every cancel push even when the operation status is left unchanged.
                        string orderStatus = "9";
                        DataAccess.Execute(MtSqlText.updateMtOrderStatus, orderStatus, MASTER_ID);
                        DataAccess.Execute(MtSqlText.insertOtMtOrderStatusLog, MASTER_ID, STATUS, orderStatus, MtConstant.LOG_TYPE_PLAT_ORDER, memo);
                        response = MtConstant.MtResponseResult("ok");
                        // Called after response is set, so if the commit throws, the catch
                        // replaces the ok response with an error.
                        DataAccess.Complete();
                    }
                    else
                    {
                        result = "订单[" + order_id + "]不存在！";
                        SaveMtOrderErrLog(method, result, order_id, guid);
                        //returns业务响应结果，OK代表业务处理成功，其他均为错误信息，字符串类型，限制长度≤200。
                        response = MtConstant.MtResponseResult(result);
                    }
                }
            }
            catch (Exception ex)
            {
                string resultErr = "订单[" + order_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, resultErr, order_id, guid);
                //returns业务响应结果，OK代表业务处理成功，其他均为错误信息，字符串类型，限制长度≤200。
                response = MtConstant.MtResponseResult(resultErr);
            }
            return response;
        }
     
        private static string RefundStatus(string method, JObject data, string guid)
        {
            string result = string.Empty, response = string.Empty, refund_id = string.Empty, order_id = string.Empty;
            try
            {
                string app_id = Utils.ToString(data["app_id"]);
                order_id = Utils.ToString(data["order_id"]);
                refund_id = Utils.ToString(data["refund_id"]);
                string refund_status = Utils.ToString(data["refund_status"]);
                string ctime = Utils.ToString(data["ctime"]);
                string utime = Utils.ToString(data["utime"]);
                string reason = Utils.ToString(data["reason"]);
                string memo1 = string.Empty;
                string refund_napprove = string.Empty;
                // Refund status 13 or 14 gives "0", 3 or 4 gives "1", and any other status leaves
                // it empty. The value is passed on to the refund save and update calls.
                if (refund_status == "13" || refund_status == "14")
                    refund_napprove = "0";
                if (refund_status == "3" || refund_status == "4")
                    refund_napprove = "1";
                // 获取退单详情
                if (!GetOrderRefundDetail(order_id, refund_id, app_id, guid, ref memo1, ref result))
                {
                    response = MtConstant.MtResponseResult(result);
                    return response;
                }
                // 解析退单body
                JObject jsonObj = (JObject)JsonConvert.DeserializeObject(memo1);
                string refundId = Utils.ToString(jsonObj["refund_id"]);
                string refundType = Utils.ToString(jsonObj["refund_type"]);
                string resType = Utils.ToString(jsonObj["res_type"]);
                string apply_op_user_type = Utils.ToString(jsonObj["apply_op_user_type"]);
                string apply_type = Utils.ToString(jsonObj["apply_type"]);
                string res_reason = Utils.ToString(jsonObj["res_reason"]);
                string apply_reason = Utils.ToString(jsonObj["apply_reason"]);
                string money = Utils.ToString(jsonObj["money"]);
                string pictures = Utils.ToString(jsonObj["pictures"]);
                string service_type = Utils.ToString(jsonObj["service_type"]);
                string status = Utils.ToString(jsonObj["status"]);
                string logistics_info = Utils.ToString(jsonObj["logistics_info"]);
                string incmp_code = Utils.ToString(jsonObj["incmp_code"]);
                string incmp_modules = Utils.ToString(jsonObj["incmp_modules"]);
                string food = Utils.ToStringNew(jsonObj["food"]);
                string wmAppRetailForOrderPartRefundList = Utils.ToStringNew(jsonObj["wmAppRetailForOrderPartRefundList"]);
                string memo = method + "|" + order_id + "|" + refund_id + "|" + GetRefundStatus(refund_status);
                // The target operation status for the refund row is derived from the platform
                // refund status.
                string operStatus = RefundOperStatusByRefundStatus(refund_status);
                string MASTER_ID_Push = string.Empty, OPER_STATUS_Push = string.Empty;
                DataRow drR = null;
                DataRow[] dsDetails = null;
                using (IDataAccess DataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // 获取订单，检查该订单是否存在
                    DataSet ds = DataAccess.Query(MtSqlText.selectMtOrderMaster, order_id);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataAccess.Open(true);

                        DataRow drM = ds.Tables[0].Rows[0];
                        string MASTER_ID = Utils.ToString(drM[OtMtordernMaster.MASTER_ID]);
                        string OPER_STATUS = Utils.ToString(drM[OtMtordernMaster.OPER_STATUS]);
                        string ORG_ID = Utils.ToString(drM[OtMtordernMaster.ORG_ID]);
                        string ORG_CODE = Utils.ToString(drM[OtMtordernMaster.ORG_CODE]);

                        // The refund is looked up with the same master query, using refund_id as
                        // the key, so refunds live as master rows next to their orders.
                        DataSet dsRefund = DataAccess.Query(MtSqlText.selectMtOrderMaster, refund_id);
                        if (dsRefund.Tables[0].Rows.Count > 0)
                        {
                            drR = dsRefund.Tables[0].Rows[0];
                            MASTER_ID_Push = Utils.ToString(drR[OtMtordernMaster.MASTER_ID]);
                            string REFUND_STATUS = Utils.ToString(drR[OtMtordernMaster.REFUND_STATUS]);
                            OPER_STATUS_Push = Utils.ToString(drR[OtMtordernMaster.OPER_STATUS]);

                            // 更新该退单状态
                            string REFUND_STATUS_OLD = Utils.ToString(drR[OtMtordernMaster.REFUND_STATUS]);
                            // 已经是最终态或已取消，则跳过
                            if (OPER_STATUS_Push != operStatus && (OPER_STATUS_Push == "30171004" || OPER_STATUS_Push == "30171005"))
                            {
                                result = "订单[" + order_id + "]|退单[" + refund_id + "]已" + GetRefundOperStatusText(OPER_STATUS_Push) + "！";
                                SaveMtOrderErrLog(method, result, refund_id, guid);
                                response = MtConstant.MtResponseResult("ok");
                                return response;
                            }

                            UpdateRefundOrder(DataAccess, order_id, refund_id, MASTER_ID_Push, MASTER_ID
                                , refund_napprove, refundType, money, "", resType, refund_status
                                , "", "", "", ctime, utime, reason
                                , "", apply_op_user_type, service_type, pictures, "", "", ""
                                , incmp_code, incmp_modules, string.IsNullOrEmpty(food) ? wmAppRetailForOrderPartRefundList : food
                                , method, guid);
                            UpdateOperStatus(DataAccess, refund_id, MASTER_ID_Push, OPER_STATUS_Push, operStatus, memo);

                            // A status-log row is written only when the platform refund status
                            // actually changed.
                            if (REFUND_STATUS_OLD != refund_status)
                            {
                                DataAccess.Execute(MtSqlText.insertOtMtOrderStatusLog, MASTER_ID_Push, REFUND_STATUS_OLD, refund_status, MtConstant.LOG_TYPE_PLAT_REFUND_REFUND_STATUS, memo);
                            }
                        }
                        else
                        {
                            // Only refund status "3" creates a missing refund. For other statuses
                            // no refund row is written, but the steps below still run with an
                            // empty MASTER_ID_Push.
                            if (refund_status == "3")
                            {
                                // 状态3，退单插入
                                MASTER_ID_Push = seq["S_OT_MTORDERN_MASTER"].NextValue;
                                SaveRefundOrder(DataAccess, drM, order_id, refund_id, MASTER_ID_Push, MASTER_ID
                                    , operStatus, refund_napprove, refundType, "", resType
                                    , "", "", "", refund_status, ctime, reason
                                    , "", apply_op_user_type, service_type, money, pictures, ""
                                    , "", "", incmp_code, incmp_modules, string.IsNullOrEmpty(food) ? wmAppRetailForOrderPartRefundList : food
                                    , memo, out drR, out dsDetails, method, guid);
                                DataAccess.Execute(MtSqlText.insertOtMtOrderStatusLog, MASTER_ID_Push, refund_status, refund_status, MtConstant.LOG_TYPE_PLAT_REFUND_RETURN_GOODS, memo);
                                // Old and new status are the same here because SaveRefundOrder
                                // already stored operStatus.
                                UpdateOperStatus(DataAccess, refund_id, MASTER_ID_Push, operStatus, operStatus, memo);
                            }
                        }

                        // For a newly created refund, OPER_STATUS_Push is still empty, so this
                        // branch always runs for it.
                        if (OPER_STATUS_Push != operStatus)
                        {
                            if (operStatus == "30171004")
                            {
                                // SaveRefundOrder may already have returned the detail rows;
                                // otherwise they are loaded for the refund and filtered to
                                // SALE_QTY greater than 0.
                                if (dsDetails == null)
                                {
                                    DataSet dsSaleDetails = DataAccess.Query(MtSqlText.selectMtOrderDetail.ToUpper(), MASTER_ID_Push);
                                    dsDetails = dsSaleDetails.Tables[0].Select("SALE_QTY>" + 0.ToString());
                                }
                                if (refund_status == "3")
                                {
                                    BuildSaleOrUpdateOrder(DataAccess, drM, drR, dsDetails, order_id, refund_id, OPER_STATUS, app_id, method, guid, ref result, ref response);
                                    if (!string.IsNullOrEmpty(response) && response != MtConstant.MtResponseResult("ok"))
                                    {
                                        // Returns a non-ok response from BuildSaleOrUpdateOrder
                                        // without calling Complete.
                                        return response;
                                    }
                                }
                                else if (refund_status == "13")
                                {
                                    // The partial path for status "13" runs only when the refund
                                    // row existed before this push.
                                    if (dsRefund.Tables[0].Rows.Count > 0)
                                    {
                                        BuildSaleOrUpdateOrderPart(DataAccess, drM, drR, dsDetails, order_id, refund_id, memo1, OPER_STATUS, app_id, method, guid, ref result, ref response);
                                    }
                                }
                            }
                            // The original order's operation status is recomputed unless the order
                            // is at 30161004.
                            if (OPER_STATUS != "30161004")
                            {
                                // 当退单状态变成已取消或无权限或已完成时，检查是否整单取消
                                string operStatusOrg = OPER_STATUS;
                                operStatusOrg = RefundOrgiOperStatus(refund_status, operStatusOrg);
                                DataSet dsSaleDetails = DataAccess.Query(MtSqlText.selectMtOrderSaleQtyByOrderId.ToUpper(), order_id);
                                if (dsSaleDetails.Tables[0].Rows.Count > 0)
                                {
                                    // For example, if returns bring the order's remaining sale
                                    // quantity to 0, the order is forced to 30161005 and the memo
                                    // notes the whole-order cancel.
                                    if (Utils.ConvertToDecimal(dsSaleDetails.Tables[0].Rows[0]["COUNT"]) == 0 && operStatusOrg != "30161005")
                                    {
                                        operStatusOrg = "30161005";
                                        memo += "|非已完成订单退货后销售数量为0，订单整单取消";
                                    }
                                }
                                UpdateOperStatus(DataAccess, order_id, MASTER_ID, OPER_STATUS, operStatusOrg, memo);
                            }
                        }

                        // Commits the refund row, order status changes and sale documents
                        // together.
                        DataAccess.Complete();

                        // 撤销退单后，要对菜谱进行回馈，否则菜谱将不可售
                        if (dsRefund.Tables[0].Rows.Count == 0 && operStatus == "30171001")
                        {
                            string redisKey = "MTR_" + ORG_ID;
                            try
                            {
                                Redis.SetRedisValue(redisKey, "0");
                            }
                            catch (Exception exRedis)
                            {
                                // A Redis failure is only logged; the response stays ok because
                                // the database changes are already committed.
                                SaveMtOrderErrLog("Redis", "SetRedisValue-" + redisKey + "-" + exRedis.Message, order_id, guid);
                            }
                        }

                        response = MtConstant.MtResponseResult("ok");
                    }
                    else
                    {
                        // Refund pushes for an order that has not been saved return an error, so
                        // the message file stays unarchived for a later run.
                        result = "订单[" + order_id + "]|退单[" + refund_id + "]原单不存在！";
                        SaveMtOrderErrLog(method, result, refund_id, guid);
                        //returns业务响应结果，OK代表业务处理成功，其他均为错误信息，字符串类型，限制长度≤200。
                        response = MtConstant.MtResponseResult(result);
                    }
                }
            }
            catch (Exception ex)
            {
                string resultErr = "订单[" + order_id + "]|退单[" + refund_id + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, resultErr, refund_id, guid);
                //returns业务响应结果，OK代表业务处理成功，其他均为错误信息，字符串类型，限制长度≤200。
                response = MtConstant.MtResponseResult(resultErr);
            }
            return response;
        }

        #endregion
    }
}
