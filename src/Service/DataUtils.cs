/*
 * Writes request and service log rows, and reads and updates the stored settings of sync tasks,
 * all through IDataAccess with SQL text from SqlText. The two service-log writers open their own
 * connection and catch every failure, sending it to Utils.SaveLog instead. InsertApiRecLog and
 * UpdateTaskPageIndex run on a connection the caller passes in. A task row found by its code holds
 * the last sync time and the numeric columns NUM1, NUM2 and NUM3, read here as page index, page
 * size and delay. The update methods write back the time and either reset the page or advance it.
 */
using System;
using System.Configuration;
using Newtonsoft.Json;
using RestSharp;
using TWays.Data;

namespace Soldafen.Service
{
    /// <summary>
    /// 接口供应层公共类
    /// </summary>
    public class DataUtils
    {
        /// <summary>
        /// 记录接口请求日志
        /// </summary>
        /// <param name="ada"></param>
        /// <param name="operType"></param>
        /// <param name="methodName"></param>
        /// <param name="operSql"></param>
        /// <param name="operParam"></param>
        /// <param name="transId"></param>
        /// <param name="key"></param>
        /// <param name="userId"></param>
        public static void InsertApiRecLog(IDataAccess ada, string operType, string methodName, string operSql, string operParam, string transId, string key, string userId)
        {
            // The SQL text is uppercased before it runs. operSql and operParam are cut to their
            // first 2000 characters, so longer text is stored truncated, and a null in either
            // throws on the Length check. userId fills two consecutive parameters, and the
            // statement runs on the caller's connection, inside whatever the caller has opened.
            ada.Execute(Soldafen.Service.DBAccess.SqlText.insertApiRecLog.ToUpper(),
                        new object[] { operType, methodName, operSql.Length > 2000 ? operSql.Substring(0, 2000) : operSql, operParam.Length > 2000 ? operParam.Substring(0, 2000) : operParam, userId, userId, transId, key });
        } 
        

        /// <summary>
        /// 重要接口日志
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="methodName"></param>
        /// <param name="desc"></param>
        /// <param name="content"></param>
        /// <param name="transId"></param>
        /// <param name="resCode"></param>
        /// <param name="key"></param>
        public static void InsertApiServiceLog(string logType, string methodName, string desc, string content, string transId, string resCode, string key)
        {
            // Any failure while opening, executing or completing is caught here, so a logging
            // problem does not reach the caller.
            try
            {
                using (var ada = DbFactory.GetDbAccess(Soldafen.Service.DBAccess.Config._DefaultDbType, Soldafen.Service.DBAccess.Config._DefaultDbConn))
                {
                    ada.Open(true);

                    var al = new System.Collections.ArrayList();
                    var al2 = new System.Collections.ArrayList();

                    //记录日志                
                    al.Add(Soldafen.Service.DBAccess.SqlText.insertApiServiceLog.ToUpper());
                    // content is stored as bytes in the system default encoding, unlike the other
                    // parameters. A null content throws inside the try and ends up in the fallback
                    // log.
                    al2.Add(new object[] { logType, methodName, desc, System.Text.Encoding.Default.GetBytes(content), transId, resCode, key });

                    // Each ArrayList holds one entry and is turned into the string[] and
                    // object[][] shapes taken by this Execute overload.
                    var sSql = (string[])al.ToArray(typeof(string));
                    var obj = (object[][])al2.ToArray(typeof(object[]));

                    ada.Execute(sSql, obj);
                    // Complete is reached only when Execute returns normally; if Execute throws,
                    // the using block disposes the access object without calling it.
                    ada.Complete();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // The fallback write has its own empty catch, so even a failing file log lets
                    // the method return quietly. The log name changes daily, as CallApi plus the
                    // current yyyy-MM-dd.
                    Utils.SaveLog("ApiServiceLog", "CallApi" + DateTime.Now.ToString("yyyy-MM-dd"), "InsertApiServiceLog出错:" + ex.Message);
                }
                catch { }
            }
        }

        /// <summary>
        /// 记录接口错误日志
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="methodName"></param>
        /// <param name="desc"></param>
        /// <param name="content"></param>
        /// <param name="transId"></param>
        /// <param name="resCode"></param>
        /// <param name="key"></param>
        /// <param name="contentIn"></param>
        /// <param name="contentOut"></param>
        public static void InsertApiServiceErrLog(string logType, string methodName, string desc, string content, string transId, string resCode, string key, string contentIn, string contentOut)
        {
            try
            {
                using (var ada = DbFactory.GetDbAccess(Soldafen.Service.DBAccess.Config._DefaultDbType, Soldafen.Service.DBAccess.Config._DefaultDbConn))
                {
                    ada.Open(true);

                    var al = new System.Collections.ArrayList();
                    var al2 = new System.Collections.ArrayList();

                    //记录日志                
                    al.Add(Soldafen.Service.DBAccess.SqlText.insertApiServiceErrLog.ToUpper());
                    // Unlike the service log, content stays a string here, while contentIn and
                    // contentOut are turned into bytes in the system default encoding. A null in
                    // either throws and goes to the fallback log.
                    al2.Add(new object[] { logType, methodName, desc, content, transId, resCode, key, System.Text.Encoding.Default.GetBytes(contentIn), System.Text.Encoding.Default.GetBytes(contentOut) });

                    var sSql = (string[])al.ToArray(typeof(string));
                    var obj = (object[][])al2.ToArray(typeof(object[]));

                    ada.Execute(sSql, obj);
                    ada.Complete();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // Same fallback as InsertApiServiceLog, with this method's name in the message
                    // so the two can be told apart.
                    Utils.SaveLog("ApiServiceLog", "CallApi" + DateTime.Now.ToString("yyyy-MM-dd"), "InsertApiServiceErrLog出错:" + ex.Message);
                }
                catch { }
            }
        }

        /// <summary>
        /// 获取同步任务参数
        /// </summary>
        /// <param name="task_code"></param>
        /// <param name="lastSyncTime"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        public static void GetTaskTimeAndPageSize(string task_code, out string lastSyncTime, out string pageIndex, out string pageSize)
        {
            // Outputs start empty, so callers get empty strings when no task row matches
            // task_code.
            lastSyncTime = string.Empty;
            pageIndex    = string.Empty;
            pageSize     = string.Empty;

            var ada = DbFactory.GetDbAccess(Soldafen.Service.DBAccess.Config._DefaultDbType, Soldafen.Service.DBAccess.Config._DefaultDbConn);
            var data = ada.Query(Soldafen.Service.DBAccess.SqlText.selectApiTaskFromCode, new object[] { task_code });
            // Only the first row is read, and any further rows with the same code are ignored.
            // NUM1 and NUM2 come back as strings through Utils.ToString, so callers must parse
            // them themselves.
            if (data.Tables[0].Rows.Count > 0)
            {
                lastSyncTime = Utils.ToString(data.Tables[0].Rows[0]["LAST_SYNC_TIME"]);
                pageIndex    = Utils.ToString(data.Tables[0].Rows[0]["NUM1"]);
                pageSize     = Utils.ToString(data.Tables[0].Rows[0]["NUM2"]);
            }
        }

        /// <summary>
        /// 获取同步任务参数
        /// </summary>
        /// <param name="task_code"></param>
        /// <param name="lastSyncTime"></param>
        /// <param name="delay"></param>
        public static void GetTaskTimeAndPageSize(string task_code, out string lastSyncTime, out string delay)
        {
            lastSyncTime = string.Empty;
            delay        = string.Empty;

            var ada = DbFactory.GetDbAccess(Soldafen.Service.DBAccess.Config._DefaultDbType, Soldafen.Service.DBAccess.Config._DefaultDbConn);
            var data = ada.Query(Soldafen.Service.DBAccess.SqlText.selectApiTaskFromCode, new object[] { task_code });
            // Same lookup as the four-argument overload, but NUM3 is returned as the delay instead
            // of the page columns.
            if (data.Tables[0].Rows.Count > 0)
            {
                lastSyncTime = Utils.ToString(data.Tables[0].Rows[0]["LAST_SYNC_TIME"]);
                delay        = Utils.ToString(data.Tables[0].Rows[0]["NUM3"]);
            }
        }

        /// <summary>
        /// 更新任务参数,最后执行时间以及页码-(考虑性能问题，单独新开一个连接更新)
        /// </summary>
        /// <param name="task_code"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="maxOperDate"></param>
        public static void UpdateTaskTimeAndPage(string task_code, string start, string end, string maxOperDate)
        {
            // Every call resets the stored page to 1, so the next time window starts paging from
            // the beginning.
            var pageIndex    = "1";

            //以秒为单位         
            int  mytMelay=0;         
            // MYS_ALLOW_DELAY is read in seconds. If it is missing or not an integer, TryParse
            // leaves 0 and the end time is not shifted.
            int.TryParse(Utils.ToString(ConfigurationManager.AppSettings["MYS_ALLOW_DELAY"]), out mytMelay);

            //减去所设的秒数            
            var endPar = Convert.ToDateTime(end).AddSeconds(-mytMelay).ToString("yyyy-MM-dd HH:mm:ss");

            // endPar is end minus the delay; for example, end at 10:00:30 with a delay of 30 gives
            // 10:00:00. If end cannot be parsed by Convert.ToDateTime, the call throws before any
            // update. When maxOperDate equals start, the stored time moves up to endPar; otherwise
            // maxOperDate is saved as given.
            if (maxOperDate == start) maxOperDate = endPar;

            using (var ada = DbFactory.GetDbAccess(Soldafen.Service.DBAccess.Config._DefaultDbType, Soldafen.Service.DBAccess.Config._DefaultDbConn))
            {
                ada.Open(true);

                // Runs on a connection of its own rather than one from the caller, and completes
                // right after this single update.
                ada.Execute(Soldafen.Service.DBAccess.SqlText.updateApiTaskLastSyncTimePage, new[] { maxOperDate, pageIndex, task_code });
                ada.Complete();
            }
        }

        /// <summary>
        /// 更新页码
        /// </summary>
        /// <param name="task_code"></param>
        /// <param name="pageIndex"></param>
        public static void UpdateTaskPageIndex(IDataAccess ada, string task_code, string pageIndex)
        {
            var num = 1;
            // If pageIndex is not an integer, TryParse replaces the initial 1 with 0, so the
            // stored page becomes 1. For example, "3" becomes "4", while "" or "x" becomes "1".
            int.TryParse(pageIndex, out num);

            num++;

            pageIndex = num.ToString();

            // Unlike the other update methods, this one neither opens nor completes a connection;
            // it only executes on the ada it is given.
            ada.Execute(Soldafen.Service.SqlText.updateApiTaskLastSyncPage, new[] { pageIndex, task_code });
        }

        /// <summary>
        /// 更新同步时间
        /// </summary>
        /// <param name="task_code"></param>
        /// <param name="maxOperDate"></param>
        public static void UpdateTaskTime(string task_code, string maxOperDate)
        {
            using (var ada = DbFactory.GetDbAccess(Soldafen.Service.DBAccess.Config._DefaultDbType, Soldafen.Service.DBAccess.Config._DefaultDbConn))
            {
                ada.Open(true);

                // Stores maxOperDate as given, without the delay shift or the page reset that
                // UpdateTaskTimeAndPage applies.
                ada.Execute(Soldafen.Service.DBAccess.SqlText.updateApiTaskLastSyncTime, new[] { maxOperDate, task_code });

                ada.Complete();
            }
        }
    }
}
