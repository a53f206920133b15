/*
 * Accepts order messages pushed by the food-delivery platform, keeps them on disk and in the
 * database, and answers each push with a signed reply. ElmCallAPIWrite saves the incoming envelope
 * as a cmd#guid.dat file and replies at once. ElmCallAPIRead later scans those files and replays
 * each one through ElmCallAPI(JObject). ElmCallAPI routes by cmd to Create, StatusPush or
 * ReversePush, which update the platform order tables in the main database and may start a
 * background GetOrder pull. A file that is handled moves to Archive. A file that fails stays in
 * place and is retried, its failures counted in a local SQLite log row keyed by guid, until
 * ElmCanArchive lets it move to ArchiveErr.
 */
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web.Configuration;
using TWays.Core;
using TWays.Data;
using System.Xml;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 饿了么接口
    /// </summary>
    public partial class ElmBusiManage
    {
        //饿了么外卖 即时接单

        #region 1.ElmCallAPIWrite 方法
        public static string ElmCallAPIWrite(string cmd
           , string version
           , string timestamp
           , string ticket
           , string source
           , string sign
           , string encrypt
           , string body
           , string guid)
        {
            // Holds either the serialized signed reply or, if anything throws, the bare exception
            // message, which is returned unsigned.
            string strReturnValue = string.Empty;
            try
            {
                string ret = string.Empty;
                //同步返回结果
                IsoDateTimeConverter timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy'-'MM'-'dd' 'HH':'mm':'ss" };
                // The received envelope is rebuilt with its original sign and body and becomes the
                // file content. ElmCallAPI(JObject) later reads these same keys back from the
                // file.
                JObject header = new JObject();
                header.Add("cmd", cmd);
                header.Add("version", version);
                header.Add("timestamp", timestamp);
                header.Add("ticket", ticket);
                header.Add("source", source);
                header.Add("sign", sign);
                header.Add("encrypt", encrypt);
                header.Add("body", body);
                //json.NET没有转义方法，可以将json字符串赋值给Newtonsoft.Json.Linq.JObject对象
                JObject jo = JObject.Parse(body);
                // JObject.Parse throws when body is not valid JSON. The catch then returns the
                // exception text instead of a signed failure reply.
                string orderId = Utils.ToString(jo["order_id"]);
                // ElmCallAPIRead depends on this name pattern: it strips ".dat" and splits on '#'.
                // For example, "order.create#abc.dat" gives cmd "order.create" and guid "abc".
                string fileName = cmd + "#" + guid + ".dat";
                string strfileData = JsonConvert.SerializeObject(header, Newtonsoft.Json.Formatting.None, new JsonConverter[] { timeConverter });
                body = Regex.Unescape(body);

                bool isSave = false;
                // Creation messages use the overload that also takes "ArchiveErr" and are
                // processed at once by Create; other commands are only stored for the reader pass.
                if (cmd == "order.create")
                {
                    isSave = Utils.SaveServiceData("ElmServiceData", "ArchiveErr", orderId, fileName, strfileData);
                    if (isSave)
                    {
                        // The result of Create is discarded, so the reply depends only on whether
                        // the file was saved.
                        Create(cmd, jo, source, guid);
                    }
                }
                else
                {
                    isSave = Utils.SaveServiceData("ElmServiceData", orderId, fileName, strfileData);

                }

                // The body of the reply is the success result exactly when the file save
                // succeeded.
                if (isSave)
                    ret = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                else
                    ret = ElmConstant.ElmResponseResult(ElmResultCode.Faild, "faild");

                // The reply carries a new timestamp rather than the incoming one, and the sign is
                // computed over that new value.
                string timeStamp = ElmHelper.GetTimeStamp();
                // The signed content covers every reply field except sign. The values here must
                // equal those placed in resHeader, or the sign will not match the reply that is
                // sent.
                Dictionary<string, string> dicHeader = new Dictionary<string, string>();
                dicHeader.Add("cmd", cmd);
                dicHeader.Add("version", version);
                dicHeader.Add("timestamp", timeStamp);
                dicHeader.Add("ticket", ticket);
                dicHeader.Add("source", source);
                dicHeader.Add("encrypt", encrypt);
                dicHeader.Add("body", ret);

                // GetKeySortContent builds the text to sign from the dictionary with its keys
                // ordered. That text is then passed to GetSign.
                string content = ElmHelper.GetKeySortContent(dicHeader);

                string signResult = ElmHelper.GetSign(content);
                // The same fields as dicHeader plus the computed sign form the reply envelope
                // returned to the platform.
                JObject resHeader = new JObject();
                resHeader.Add("cmd", cmd);
                resHeader.Add("version", version);
                resHeader.Add("timestamp", timeStamp);
                resHeader.Add("ticket", ticket);
                resHeader.Add("source", source);
                resHeader.Add("sign", signResult);
                resHeader.Add("encrypt", encrypt);
                resHeader.Add("body", ret);

                strReturnValue = JsonConvert.SerializeObject(resHeader, Newtonsoft.Json.Formatting.None, new JsonConverter[] { timeConverter });
            }
            catch (Exception ex)
            {
                // The log entry is filed under the message guid, so it can be matched with the
                // saved file name.
                SaveElmOrderLog("ElmCallAPIWrite", ex.Message, guid);
                strReturnValue = ex.Message;
            }

            return strReturnValue;

        }
        #endregion


        /// <summary>
        /// Runs one pass over all stored message files and returns a summary text giving the files
        /// seen, the files handled and the last error message.
        /// </summary>
        public static string ElmCallAPIRead()
        {
            string strException = string.Empty;

            string retMsg = string.Empty;
            string operState = string.Empty;
            string guid = string.Empty;
            string param = string.Empty;
            string cmd = string.Empty;
            // Declared once for the whole pass and never reset. After one file sets it to "2",
            // later files in the same pass pass "2" on to SaveLocalDbLog in the outer catch.
            string status = "0";//0未处理 1已处理 2处理出错
            int totalCount = 0;
            int sucessCount = 0;

            string strDataPath = Path.Combine(Utils.GetRootPath(), "ElmServiceData");
            string archPath = Path.Combine(Utils.GetRootPath(), "ElmServiceData", "Archive");

            string errPath = Path.Combine(Utils.GetRootPath(), "ElmServiceData", "ArchiveErr");
            // Both target folders are created up front, so MoveApiDataFile always has a
            // destination.
            if (!Directory.Exists(archPath))
                Directory.CreateDirectory(archPath);
            if (!Directory.Exists(errPath))
                Directory.CreateDirectory(errPath);
            // Each FileInfo gives its parent folder name, which is passed to MoveApiDataFile along
            // with the file path.
            List<FileInfo> lstApi = Utils.GetServiceData("ElmServiceData");
            foreach (FileInfo info in lstApi)
            {
                try
                {
                    //备份文件夹名
                    string folderName = info.Directory.Name;
                    //文件名：cmd#guid.dat
                    string[] fileName = info.Name.Replace(".dat", "").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    // For example, "a#b#c.dat" gives three parts and is skipped. The skip comes
                    // before totalCount++, so badly named files are not counted.
                    if (fileName.Length != 2)//了避免饿了么文件未写完就读取文件解析而抛出异常，议约定文件格式为cmd#guid.dat
                    {
                        continue;
                    }
                    cmd = fileName[0];
                    guid = fileName[1];
                    // Files with a valid name are counted even if they turn out empty just below.
                    totalCount++;
                    //解析文件
                    using (StreamReader sr = new StreamReader(info.FullName))
                    {
                        param = sr.ReadToEnd();
                        sr.Close();
                    }

                    // An empty file is neither logged nor moved, so the next pass reads it again.
                    if (string.IsNullOrEmpty(param))
                    {
                        continue;
                    }
                    string retInfo = string.Empty;
                    JObject jo = null;
                    // A parse failure leaves jo null, so ElmCallAPI is skipped. retInfo then holds
                    // a failure, and the archive check below still runs for this file.
                    try
                    {
                        //如果刷新订单界面，此时文件未写完，解析json抛出异常
                        jo = (JObject)JsonConvert.DeserializeObject(param);
                    }
                    catch (Exception)
                    {
                        retInfo = ElmConstant.ElmResponseResult(ElmResultCode.Faild, "JSON解析出错，数据还未写入完成");
                        status = "2";
                        if (!SaveLocalDbLog(param, guid, cmd, retInfo, status, "失败"))
                        {
                            strException = "保存到处理结果到SQLite数据库出错";
                            SaveElmOrderLog("ElmCallAPIRead", strException, "SQLiteErr");
                        }
                    }

                    if (jo != null)
                    {
                        // The JObject overload returns only the result body, not a signed
                        // envelope, which is what makes the string comparison below possible.
                        retInfo = ElmCallAPI(jo, guid);

                        // Success is detected by exact string equality with a newly built success
                        // result. Any other text, including a failure that Create returns on
                        // purpose to force a re-pull, counts as failed.
                        if (retInfo == ElmConstant.ElmResponseResult(ElmResultCode.Success, "success"))
                        {
                            sucessCount++;
                            // A handled file moves to Archive, so later passes do not replay it.
                            Utils.MoveApiDataFile(folderName, info.Name, info.FullName, archPath);
                        }
                        else
                        {
                            status = "2";
                            //处理失败，缓存数据库存储
                            bool iret = SaveLocalDbLog(param, guid, cmd, retInfo, status, "失败");
                            if (!iret)
                            {
                                strException = "保存到处理结果到SQLite数据库出错";

                                //记录最终错误日志
                                SaveElmOrderLog("ElmCallAPIRead", strException, "SQLiteErr");

                            }
                        }
                    }
                    // A failed file stays in the data folder and is retried every pass until it is
                    // allowed to move to ArchiveErr.
                    if (retInfo != ElmConstant.ElmResponseResult(ElmResultCode.Success, "success"))
                    {
                        //同订单请求多次失败的情况（目前最保险的做法：未处理则请求拉取，失败则存储并记录日志，人工补拉），需走归档失败流程
                        bool canArchive = Convert.ToBoolean(WebConfigurationManager.AppSettings[ElmConstant.CONFIG_ELM_ARCHIVE_ERR_CHECK_ENABLED]);

                        if (canArchive)
                        {
                            // The decision rests on the stored failure count for the guid. Once
                            // the file is moved it is counted in sucessCount, so the summary's
                            // success count also includes messages moved aside.
                            if (ElmCanArchive(guid, info.CreationTime))
                            {
                                Utils.MoveApiDataFile(folderName, info.Name, info.FullName, errPath);
                                sucessCount++;

                                //记录最终错误日志
                                strException = string.Format("{0}|{1}文件已归档至{2}", cmd, info.Name, "ArchiveErr");
                                SaveElmOrderLog("ArchiveErr", strException, "ArchiveErr");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any error in file handling is recorded under the current guid and cmd, and
                    // the file stays where it is for the next pass.
                    strException = ex.Message;
                    //处理失败，查询不到会新增记录
                    SaveLocalDbLog(param, guid, cmd, ex.Message, status, "异常");

                    SaveElmOrderLog("ElmCallAPIRead", string.Format("操作本地文件{0}出错:{1}", info.FullName, ex.Message), "异常");

                }
            }


            // Only the last exception message of the pass is reported, because strException is
            // overwritten for each failing file.
            retMsg = string.Format("饿了么此次共查到{0}条待处理消息，成功{1}条。{2}", totalCount, sucessCount, strException);

            return retMsg;

        }



        /// <summary>
        /// Returns true only when the failure count that selectElmLocalProcLogFaild gives for the
        /// guid is strictly greater than the configured limit. With a limit of 3, a count of 4
        /// allows archiving and a count of 3 does not.
        /// </summary>
        private static bool ElmCanArchive(string guid, DateTime time)
        {
            TimeSpan sp = DateTime.Now - time;
            double res = sp.Milliseconds;
            // Convert.ToInt32 gives 0 for a missing setting. With the times limit at 0, one
            // recorded failure is enough to archive.
            int intArchiveMin = Convert.ToInt32(WebConfigurationManager.AppSettings[ElmConstant.CONFIG_ELM_ARCHIVE_ERR_CHECK_MINS]);
            int intArchiveTimes = Convert.ToInt32(WebConfigurationManager.AppSettings[ElmConstant.CONFIG_ELM_ARCHIVE_ERR_CHECK_FILED_TIMES]);
            // QueryScalar returns text, which is converted to the failure count. A result that is
            // not numeric throws out to the caller.
            int iTimes = Convert.ToInt32(SQLiteDataAdapter.QueryScalar(string.Format(SQLiteText.selectElmLocalProcLogFaild, guid)));
            if (iTimes > intArchiveTimes)
                return true;
            else
                return false;
        }

        //保存日志
        public static bool SaveLocalDbLog(string data, string guid, string cmd, string proc_result, string status, string memo)
        {
            // Works as an upsert keyed by guid. An existing row gets only a new status and
            // proc_result, keeping the cmd, data and memo it was first written with. A new row
            // stores "1" in the fifth slot and the current time in both timestamp slots.
            bool iret = false;
            try
            {
                string ret = SQLiteDataAdapter.QueryScalar(string.Format(SQLiteText.selectExistElmLocalProcLog, guid));
                // Any scalar text other than "0" is treated as "a row exists", so a count of 2
                // also goes to the update path.
                if (ret != "0")
                {
                    iret = UpdateLocalDbLog(guid, proc_result, status);
                }

                else
                {
                    // Only data and proc_result pass through EscapeSqlLiteral before being
                    // formatted into the SQL text; guid, cmd and memo are inserted as given.
                    int i = SQLiteDataAdapter.Execute(string.Format(SQLiteText.insertElmLocalProcLog
                        , guid
                        , cmd
                        , EscapeSqlLiteral(data)
                        , status
                        , "1"
                        , EscapeSqlLiteral(proc_result)
                        , memo
                        , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")
                        , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")));
                    // Returns true when at least one row was inserted.
                    iret = (i > 0) ? true : false;
                }
            }
            catch (Exception ex)
            {
                // When the log table is missing it is created here, but the current record is not
                // written and false is returned. Callers then log SQLiteErr, and later calls can
                // succeed against the new table.
                if (ex.Message.Contains("no such table: ELM_LOCAL_PROC_LOG") == true)
                {
                    if (!SQLiteDataAdapter.IsExistTable("ELM_LOCAL_PROC_LOG"))
                    {
                        SQLiteDataAdapter.CreateTable(SQLiteText.createElmLocalProcLog);
                    }
                }

                SaveElmOrderLog("ElmCallAPIRead", string.Format("读写db3异常：{0}", ex.Message), "异常");
            }

            // Returns false on any caught error, and also when the update path touches no row.
            return iret;
        }


        /// <summary>
        /// Has no try block, so a database error goes up to the caller. SaveLocalDbLog catches it
        /// there, but MatchReGetOrder does not.
        /// </summary>
        private static bool UpdateLocalDbLog(string guid, string proc_result, string status)
        {
            bool iret;

            int i = SQLiteDataAdapter.Execute(string.Format(SQLiteText.updateElmLocalProcLog
                , status
                , EscapeSqlLiteral(proc_result)
                , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")
                , guid));
            // Returns true when at least one row matched the guid.
            iret = (i > 0) ? true : false;
            return iret;
        }


        /// <summary>
        /// Removes the log row of a guid. Returns false both when no row matched and when the
        /// delete threw; only the second case is logged.
        /// </summary>
        public static bool DeleteLocalDbLog(string guid)
        {
            bool iret = false;

            try
            {
                int i = SQLiteDataAdapter.Execute(string.Format(SQLiteText.deleteElmLocalProcLog
                   , guid));
                iret = (i > 0) ? true : false;

            }
            catch (Exception ex)
            {
                SaveElmOrderLog("ElmCallAPIReadErr", string.Format("读写db3异常：{0}", ex.Message), "异常");
            }

            return iret;
        }

        /// <summary>
        /// 匹配拉单正则逻辑 返回成功的拉单信息
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="pattern"></param>
        /// <param name="result"></param>
        /// <param name="len"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        private static bool MatchReGetOrder(string guid, string pattern, string result, int len, ref string orderId)
        {
            // The pattern must define a named group "orderId". Match never returns null, so the
            // check rests on the match length equalling len exactly. For a failed match that
            // length is 0.
            bool isMatched = false;
            Regex reg = new Regex(pattern);
            Match m = reg.Match(result);
            if (m != null && m.Length == len)
            {
                orderId = m.Groups["orderId"].Value;
                // GetSaveOrder pulls the order again by the captured id. A reply containing "成功"
                // or "跳过" counts as handled.
                string ret = GetSaveOrder(orderId);
                if (ret.Contains("成功")
                    || ret.Contains("跳过"))
                {
                    SaveElmOrderLog("ElmCallAPIReadErr", string.Format("成功处理错误消息:{0}|补拉丁单返回:{1}", result, ret), guid);
                    isMatched = true;
                }
                else
                {
                    SaveElmOrderLog("ElmCallAPIReadErr", string.Format("处理错误消息失败:{0}|错误原因:{1}", result, ret), guid);
                    // A failed pull sets the guid's SQLite row to status "2" and stores the pull
                    // reply joined to the original text with '|'.
                    UpdateLocalDbLog(guid, string.Format("补拉丁单返回:{0}|{1}", ret, result), "2");

                }
            }
            return isMatched;
        }

        /// <summary>
        /// Handles one message passed as separate envelope fields and returns a signed reply. The
        /// incoming body is logged before dispatch and the result body after it.
        /// </summary>
        public static string ElmCallAPI(string cmd
            , string version
            , string timestamp
            , string ticket
            , string source
            , string sign
            , string encrypt
            , string body
            , string guid)
        {
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy'-'MM'-'dd' 'HH':'mm':'ss" };

            JObject joResH = new JObject();
            joResH.Add("cmd", cmd);
            joResH.Add("version", version);
            joResH.Add("timestamp", timestamp);
            joResH.Add("ticket", ticket);
            joResH.Add("source", source);
            joResH.Add("sign", sign);
            joResH.Add("encrypt", encrypt);
            joResH.Add("body", body);


            string header = JsonConvert.SerializeObject(joResH, Newtonsoft.Json.Formatting.None, new JsonConverter[] { timeConverter });
            // The In log stores the body as received, before unescaping.
            Soldafen.OnlineOrder.Utils.InsertServiceLog(Convert.ToInt32(InterfaceLogType.In).ToString(), cmd, body, guid);


            // Regex.Unescape turns escaped sequences into literal characters before parsing. For
            // example, the body text {\"order_id\":\"1\"} becomes {"order_id":"1"}.
            body = Regex.Unescape(body);
            string retinfo = string.Empty;
            JObject jo = JObject.Parse(body);

            // An unknown cmd is acknowledged as success without any processing. A command with no
            // handler here is therefore never treated as failed and never kept for retry.
            switch (cmd)
            {
                case "order.create":
                    retinfo = Create(cmd, jo, source, guid);
                    break;
                case "order.status.push":
                    retinfo = StatusPush(cmd, jo, source, guid);
                    break;
                case "order.reverse.push":
                    retinfo = ReversePush(cmd, jo, source, guid);
                    break;
                default:
                    retinfo = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                    break;

            }

            // Signing follows ElmCallAPIWrite: a new timestamp, the fields other than sign joined
            // in key order, and then GetSign.
            string timeStamp = ElmHelper.GetTimeStamp();

            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            dicHeader.Add("cmd", cmd);
            dicHeader.Add("version", version);
            dicHeader.Add("timestamp", timeStamp);
            dicHeader.Add("ticket", ticket);
            dicHeader.Add("source", source);
            dicHeader.Add("encrypt", encrypt);
            dicHeader.Add("body", retinfo);


            string content = ElmHelper.GetKeySortContent(dicHeader);

            string signResult = ElmHelper.GetSign(content);
            JObject joResEntity = new JObject();
            joResEntity.Add("cmd", cmd);
            joResEntity.Add("version", version);
            joResEntity.Add("timestamp", timeStamp);
            joResEntity.Add("ticket", ticket);
            joResEntity.Add("source", source);
            joResEntity.Add("sign", signResult);
            joResEntity.Add("encrypt", encrypt);
            joResEntity.Add("body", retinfo);

            // The Out log stores only the result body, not the signed envelope that is returned.
            string res = JsonConvert.SerializeObject(joResEntity, Newtonsoft.Json.Formatting.None, new JsonConverter[] { timeConverter });
            Soldafen.OnlineOrder.Utils.InsertServiceLog(Convert.ToInt32(InterfaceLogType.Out).ToString(), cmd, retinfo, guid);

            return res;

        }

        /// <summary>
        /// The cast throws InvalidCastException when the text is valid JSON but not an object, for
        /// example an array.
        /// </summary>
        public static string ElmCallAPI(string strInParam, string guid)
        {
            //处理请求报文 
            JObject joReqAll = (JObject)JsonConvert.DeserializeObject(strInParam);
            return ElmCallAPI(joReqAll, guid);
        }

        /// <summary>
        /// Reads the same keys that ElmCallAPIWrite saves, so a stored file can be replayed
        /// directly. Only the bare result body is returned, with no signing.
        /// </summary>
        public static string ElmCallAPI(JObject obj, string guid)
        {
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy'-'MM'-'dd' 'HH':'mm':'ss" };
            string cmd = Utils.ToString(obj["cmd"]);
            string version = Utils.ToString(obj["version"]);
            string timestamp = Utils.ToString(obj["timestamp"]);
            string ticket = Utils.ToString(obj["ticket"]);
            string source = Utils.ToString(obj["source"]);
            string sign = Utils.ToString(obj["sign"]);
            string encrypt = Utils.ToString(obj["encrypt"]);
            // body is read with ToStringNew while the other fields use ToString.
            string body = Utils.ToStringNew(obj["body"]);
            Soldafen.OnlineOrder.Utils.InsertServiceLog(Convert.ToInt32(InterfaceLogType.In).ToString(), cmd, body, guid);
            body = Regex.Unescape(body);
            string retinfo = string.Empty;
            JObject jo = JObject.Parse(body);

            // Dispatches the same way as the signed overload, so replay and direct handling reach
            // the same handlers.
            switch (cmd)
            {
                case "order.create":
                    retinfo = Create(cmd, jo, source, guid);
                    break;
                case "order.status.push":
                    retinfo = StatusPush(cmd, jo, source, guid);
                    break;
                case "order.reverse.push":
                    retinfo = ReversePush(cmd, jo, source, guid);
                    break;
                default:
                    retinfo = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                    break;

            }

            //拉取不需要反馈
            Soldafen.OnlineOrder.Utils.InsertServiceLog(Convert.ToInt32(InterfaceLogType.Out).ToString(), cmd, retinfo, guid);

            return retinfo;
        }

        /// <summary>
        /// Chooses one of three outcomes. An order already in the old table is skipped with
        /// success. An order missing from the platform master table is registered, and a pull is
        /// started. An order already registered but not yet marked saved gets a failure reply and a
        /// new pull.
        /// </summary>
        public static string Create(string cmd, JObject jo, string source, string guid)
        {
            string strRet = string.Empty;
            string res = string.Empty;
            string orderId = string.Empty;

            // A body without "order_id" passes on whatever Utils.ToString returns for a missing
            // token as the key in every query below.
            orderId = Utils.ToString(jo["order_id"]);
            string shopId = Utils.ToString(jo["platform_shop_id"]);
            //登记平台订单表 返回MASTERID
            string masterId = cmd + "|" + orderId;


            bool asyncGetOrder = false;


            try
            {
                // The IDataAccess is disposed when this block ends, before any background pull
                // starts below.
                using (IDataAccess dao = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    //先查询旧表是否存在
                    DataSet dsOld = dao.Query(ElmSqlText.selectElmOrderMasterOld, orderId);
                    if (dsOld.Tables[0].Rows.Count > 0)
                    {
                        strRet = string.Format("订单[{0}]在旧表已存在，跳过", orderId);
                        SaveElmOrderErrLog(cmd, strRet, orderId, guid);
                        // A repeat creation message is answered with success, so the platform
                        // stops resending it.
                        res = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");//返回失败，饿了么会重复发送10次
                    }
                    else
                    {
                        DataSet ds = dao.Query(ElmSqlText.selectElmPlatOrderMaster, orderId);


                        if (ds.Tables[0].Rows.Count == 0)
                        {
                            // Open(true) starts a transaction, and Complete after the three
                            // inserts ends it. An insert that throws skips Complete and goes to
                            // the catch.
                            dao.Open(true);//开启事务
                            // The value from seq for "S_OT_ELMPLAT_MASTER" keys the new master row
                            // and both of its status log rows.
                            string nextMasterId = seq["S_OT_ELMPLAT_MASTER"].NextValue;
                            string odrerStatusBefor = "0";//订单状态，初始化为待下单状态
                            string orderStatus = "1";
                            // The new master row starts with before-status "0" and status "1". The
                            // two log rows record status "1" as a platform-order entry and "0" as
                            // a processing entry, both described by masterId, for example
                            // "order.create|123".
                            dao.Execute(ElmSqlText.insertOtElmplatMaster, nextMasterId, orderId, shopId, odrerStatusBefor, orderStatus, source);
                            //添加外卖平台订单状态日志
                            dao.Execute(ElmSqlText.insertOtElmPlatStatusLog, nextMasterId, orderStatus, orderStatus, ElmConstant.LOG_TYPE_PLAT_ORDER, masterId);
                            dao.Execute(ElmSqlText.insertOtElmPlatStatusLog, nextMasterId, odrerStatusBefor, odrerStatusBefor, ElmConstant.LOG_TYPE_PROC, masterId);
                            dao.Complete();

                            res = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");

                            asyncGetOrder = true;

                        }
                        else//平台订单表存在但是丁单表不存在，需要重新拉取丁单
                        {
                            // HAS_SAVE counts as saved only when it converts to exactly 1. Any
                            // other value sends a failure reply, so the reader keeps the file and
                            // the order is pulled again.
                            decimal saveOrder = Utils.ConvertToDecimal(ds.Tables[0].Rows[0]["HAS_SAVE"]);
                            if (saveOrder == 1)
                            {
                                res = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                            }
                            else
                            {
                                res = ElmConstant.ElmResponseResult(ElmResultCode.Faild, string.Format("订单[{0}]在OT_ELMPLAT_MASTER存在，OT_ELMORDERN_MASTER不存在,将重新异步拉取订单", orderId));
                                asyncGetOrder = true;
                            }


                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // On error the order id is stored as the data of the SQLite row with status "0",
                // not as the message body.
                strRet = string.Format("订单[{0}]系统级别异常:{1}", orderId, ex.Message);
                //处理失败，查询不到会新增记录
                SaveLocalDbLog(orderId, guid, cmd, strRet, "0", "异常");
                SaveElmOrderErrLog(cmd, strRet, orderId, guid);
                res = ElmConstant.ElmResponseResult(ElmResultCode.Faild, strRet);
            }

            // GetOrder runs on the thread pool and is not awaited. Its outcome and any exception
            // it throws do not affect the reply returned here.
            if (asyncGetOrder)
            {
                //异步拉单 
                //饿了么报文中订单数据，有其他模块使用，因此在此重新拉单
                System.Threading.Tasks.Task.Factory.StartNew(() => { GetOrder(orderId, source, guid); }); //异步拉单                                                        

            }
            return res;
        }

        /// <summary>
        /// 状态变提交
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="jo"></param>
        /// <param name="source"></param>
        /// <param name="guid"></param>
        /// <param name="isPull"></param>
        /// <returns></returns>
        private static string StatusPush(string cmd, JObject jo, string source, string guid, bool isPull = false)
        {
            // Holds the reply text; a failure reply makes the reader keep the message for retry.
            string strRet = string.Empty;
            string res = string.Empty;
            string orderId = string.Empty;
            bool asyncGetOrder = false;
            bool insertLog = false;
            try
            {
                // desc, built as cmd|orderId|status text from GetOrderStatus, labels the status
                // log rows written below.
                orderId = Utils.ToString(jo["order_id"]);
                string orderStatus = Utils.ToString(jo["status"]);
                string desc = cmd + "|" + orderId + "|" + GetOrderStatus(orderStatus);
                using (IDataAccess dao = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    DataSet ds = dao.Query(ElmSqlText.selectElmPlatMaster, orderId);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        string masterId = Utils.ToString(ds.Tables[0].Rows[0]["MASTER_ID"]);
                        string entryOrderStatus = Utils.ToString(ds.Tables[0].Rows[0]["ORDER_STATUS"]);
                        // Only a forward change is applied, comparing the statuses as numbers. For
                        // example, a stored "5" with incoming "9" continues; a repeated or lower
                        // status takes the plain success reply further down and writes nothing.
                        if ((Utils.ConvertToDecimal(orderStatus) > Utils.ConvertToDecimal(entryOrderStatus)))//新接收状态大于当前状态
                        {
                            // One transaction covers the order-level update and the platform
                            // status write. Complete at the end of this branch commits both.
                            dao.Open(true);
                            DataSet dsOtOrder = dao.Query(ElmSqlText.selectElmOrderMaster, orderId);
                            if (dsOtOrder.Tables[0].Rows.Count > 0)
                            {
                                DataRow dr = dsOtOrder.Tables[0].Rows[0];
                                string orderMasterId = Utils.ToString(dr[OtElmordernMaster.MASTER_ID]);
                                string other1 = Utils.ToString(dr[OtElmordernMaster.OTHER1]);
                                string operStatus = Utils.ToString(dr[OtElmordernMaster.OPER_STATUS]);
                                string shopId = Utils.ToString(dr[OtElmordernMaster.BAIDU_SHOP_ID]);
                                // Calling ToString on a missing setting throws a
                                // NullReferenceException, which ends in the outer catch with a
                                // failure reply.
                                string testShopId = WebConfigurationManager.AppSettings["ELM_TEST_SHOP_ID"].ToString();

                                //当前丁单订单状态为已取消，需查询退单信息
                                if (operStatus == "30141004")
                                {
                                    DataSet dsRefund = dao.Query(ElmSqlText.selectElmOrderMasterRefund, orderId);
                                    // Keeps only refunds whose OPER_STATUS is '30151004' and whose
                                    // REFUND_TYPE is not REFUND_TYPE_USER_CANCEL. A reverse order
                                    // is pulled only when no such refund exists.
                                    DataRow[] drRefund = dsRefund.Tables[0].Select(OtElmordernMaster.OPER_STATUS + "='" + "30151004" + "' AND " + OtElmordernMaster.REFUND_TYPE + "<>" + ElmConstant.REFUND_TYPE_USER_CANCEL.ToString());
                                    //如果丁单已取消，退单不为已完成 退单对应表的REFUND_TYPE不能为3（平台同意用户取消）
                                    if (drRefund.Length == 0)
                                    {
                                        // The account is looked up using source as the app id. If
                                        // none is found, nothing is pulled, but the reply is still
                                        // success.
                                        DataSet ds_acct = dao.Query(ElmSqlText.selectElmAcctByAppId, source);
                                        if (ds_acct.Tables[0].Rows.Count > 0)
                                        {

                                            string appId = Utils.ToString(ds_acct.Tables[0].Rows[0][GmElmAcct.APP_ID]);
                                            string appSecret = Utils.ToString(ds_acct.Tables[0].Rows[0][GmElmAcct.APP_SECRET]);
                                            string accessToken = Utils.ToString(ds_acct.Tables[0].Rows[0][GmElmAcct.ACCESS_TOKEN]);
                                            // Both the test-shop and the normal branch make the
                                            // same GetSaveReverseOrder call and write the same
                                            // log.
                                            if (shopId != testShopId)
                                            {
                                                string refundRet = string.Empty;
                                                refundRet = GetSaveReverseOrder(appId, appSecret, accessToken, orderId);
                                                strRet = string.Format("订单[{0}]原单已完成,且不存在已完成的退单，拉取部分退单,返回：{1}", orderId, refundRet);
                                                SaveElmOrderErrLog(cmd, strRet, orderId, guid);
                                            }
                                            else
                                            {
                                                string refundRet = GetSaveReverseOrder(appId, appSecret, accessToken, orderId);
                                                strRet = string.Format("订单[{0}]原单已完成,且不存在已完成的退单，拉取部分退单,返回：{1}", orderId, refundRet);
                                                SaveElmOrderErrLog(cmd, strRet, orderId, guid);
                                            }

                                        }
                                    }

                                    res = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                                }
                                else
                                {
                                    string newOperStatus = string.Empty;
                                    // The incoming status maps to a new order status: "8" or "9"
                                    // give 30141004, "5" gives 30141002, "10" gives 30141005, and
                                    // anything else keeps the current operStatus. For example,
                                    // incoming "5" with a current 30141001 becomes 30141002.
                                    if (orderStatus == "8" || orderStatus == "9")
                                    {
                                        newOperStatus = "30141004";
                                    }
                                    else if (orderStatus == "5")
                                    {
                                        newOperStatus = "30141002";
                                    }
                                    else if (orderStatus == "10")
                                    {
                                        newOperStatus = "30141005";

                                    }
                                    else
                                    {
                                        newOperStatus = operStatus;
                                    }

                                    if (operStatus != newOperStatus)
                                    {
                                        // BuildSaleFlow runs only when the order moves into
                                        // 30141004. insertLog then lets the platform status write
                                        // below go ahead for statuses "8" and "9".
                                        if (newOperStatus == "30141004")
                                        {
                                            BuildSaleFlow(dao, dr, cmd);
                                            insertLog = true;
                                        }
                                    }

                                    // An order currently at 30141005 that the mapping would change
                                    // is only logged. In every other case UpdateOperStatus is
                                    // called, even when the status is unchanged.
                                    if (operStatus != newOperStatus && operStatus == "30141005")
                                    {
                                        strRet = string.Format("订单[{0}]已取消！", orderId);
                                        SaveElmOrderErrLog(cmd, strRet, orderId, guid);
                                    }
                                    else
                                    {
                                        //丁单发起单据状态取消
                                        UpdateOperStatus(dao, orderId, orderMasterId, operStatus, newOperStatus, desc);
                                    }


                                    res = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                                }


                            }
                            else
                            {
                                strRet = string.Format("订单[{0}]不存在！", orderId);
                                SaveElmOrderErrLog(cmd, strRet, orderId, guid);

                                // When the order row is missing, a re-pull and a failure reply
                                // happen only for "8" or "9" with isPull true. isPull defaults to
                                // false, and the dispatch calls here do not pass it.
                                if ((orderStatus == "8" || orderStatus == "9") && isPull)
                                {
                                    //如果丁单不存在 且是待商家取消或者用户未取消 ，需重新拉单
                                    asyncGetOrder = true;
                                    res = ElmConstant.ElmResponseResult(ElmResultCode.Faild, strRet);
                                }
                                else
                                    res = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                            }

                            // For "8" and "9", the platform status and its log row are written
                            // only when BuildSaleFlow ran above. Every other newer status is
                            // always written, logged as a change from entryOrderStatus to
                            // orderStatus.
                            if (orderStatus == "8" || orderStatus == "9")
                            {
                                //插入特殊逻辑  丁单层面不处理 
                                if (insertLog)
                                {
                                    dao.Execute(ElmSqlText.updateElmPlatOrderStatus, orderStatus, orderId);
                                    dao.Execute(ElmSqlText.insertOtElmPlatStatusLog, masterId, entryOrderStatus, orderStatus, ElmConstant.LOG_TYPE_PLAT_ORDER, desc);
                                }
                            }
                            else
                            {
                                //orderStatus 由平台发起，登记日志
                                dao.Execute(ElmSqlText.updateElmPlatOrderStatus, orderStatus, orderId);
                                dao.Execute(ElmSqlText.insertOtElmPlatStatusLog, masterId, entryOrderStatus, orderStatus, ElmConstant.LOG_TYPE_PLAT_ORDER, desc);
                            }
                            dao.Complete();
                        }
                        else
                        {
                            // A status that is not newer is acknowledged as success, so the
                            // platform does not resend it.
                            res = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");

                        }

                    }
                    else
                    {
                        // An order that was never registered by Create gets a failure reply, so
                        // the reader keeps the message and retries it.
                        strRet = string.Format("订单[{0}]在OT_ELMPLAT_MASTER表不存在！", orderId);
                        SaveElmOrderErrLog(cmd, strRet, orderId, guid);
                        res = ElmConstant.ElmResponseResult(ElmResultCode.Faild, strRet);

                    }

                }
                // The pull starts only after the data access object has been disposed, and it runs
                // unawaited on the thread pool.
                if (asyncGetOrder)
                {
                    //动态查询丁单 
                    System.Threading.Tasks.Task.Factory.StartNew(() => { GetOrder(orderId, source, guid); }); //异步拉单

                }
            }
            catch (Exception ex)
            {
                // Any error, including one during the transaction, becomes a failure reply that
                // holds the exception message.
                strRet = string.Format("订单[{0}]系统级别异常:{1}", orderId, ex.Message);
                SaveElmOrderErrLog(cmd, strRet, orderId, guid);
                res = ElmConstant.ElmResponseResult(ElmResultCode.Faild, strRet);
            }
            return res;
        }

        /// <summary>
        /// Writes the pushed status straight to the order's delivery status, with no comparison to
        /// the stored value.
        /// </summary>
        private static string DeliveryStatusPush(string cmd, JObject jo, string guid)
        {
            string strRet = string.Empty;
            string res = string.Empty;
            string orderId = string.Empty;

            try
            {
                orderId = Utils.ToString(jo["order_id"]);

                string orderStatus = Utils.ToString(jo["status"]);

                using (IDataAccess dao = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // The number of affected rows is not checked, so an unknown order id still
                    // gets a success reply.
                    dao.Execute(ElmSqlText.updateElmOrderDeliveryStatus, orderStatus, orderId);


                }
                res = ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
            }
            catch (Exception ex)
            {
                strRet = string.Format("订单[{0}]系统级别异常:{1}", orderId, ex.Message);
                SaveElmOrderErrLog(cmd, strRet, orderId, guid);
                res = ElmConstant.ElmResponseResult(ElmResultCode.Faild, strRet);
            }
            return res;
        }
    }
}
