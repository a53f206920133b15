/*
 * Marks a prepare sheet as picked, identified by the MASTER_ID field of a JSON request. Process
 * reads the sheet through a query and refuses it when NUM1 is already "1". Otherwise it appends a
 * note to the memo and, within one database access scope, runs the NUM1 update and a status-log
 * insert before calling Complete(). Thrown errors become 1009 responses written to both log files,
 * and the return value is true only after Complete().
 */
using System;
using System.Web.Services;
using System.Data;
using System.Collections;

using TWays.Core;
using TWays.Core.DBAccess;
using TWays.Data;

using Newtonsoft.Json.Linq;

using Soldafen.Service.DE;
using Soldafen.Service.DBAccess;
using Soldafen.Service.DBAccess.Delivery;

namespace Soldafen.Service.Task.Delivery
{
    /// <summary>
    /// 预配单拣货标记
    /// </summary>
    public class DmPickBack : Api.Task.IApi, IDisposable
    {
        private string _Result;

        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        private string _LogLevel;
        private string _ErrLogLevel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DmPickBack()
        {
            _Result = "";
        }

        #region IApi 成员

        /// <summary>
        /// 返回信息
        /// </summary>
        public string Result
        {
            set
            {
                _Result = value;
            }
            get
            {
                return _Result;
            }
        }
        /// <summary>
        /// 日志目录
        /// </summary>
        public string LogDir
        {
            set
            {
                _LogDir = value;
            }
            get
            {
                return "ApiServiceLog" + "\\" + "DmPickBack";
            }
        }
        /// <summary>
        /// 日志文件
        /// </summary>
        public string LogFileName
        {
            set
            {
                _LogFileName = value;
            }
            get
            {
                // Computed on each read as "DmPickBack" plus the current date in yyyy-MM-dd form,
                // so each day gets its own file.
                return "DmPickBack" + DateTime.Now.ToString("yyyy-MM-dd");
            }
        }
        /// <summary>
        /// 日志异常文件
        /// </summary>
        public string ErrLogFileName
        {
            set
            {
                _ErrLogFileName = value;
            }
            get
            {
                return "Err" + "DmPickBack" + DateTime.Now.ToString("yyyy-MM-dd");
            }
        }
        /// <summary>
        /// 日志记录级别
        /// </summary>
        public string LogLevel
        {
            set
            {
                _LogLevel = value;
            }
            get
            {
                return _LogLevel;
            }
        }
        /// <summary>
        /// 日志记录级别
        /// </summary>
        public string ErrLogLevel
        {
            set
            {
                _ErrLogLevel = value;
            }
            get
            {
                return _ErrLogLevel;
            }
        }
        /// <summary>
        /// 记录正常日志
        /// </summary>
        public void SaveLog(string message)
        {
            // Only a level of exactly "0" suppresses the entry. An unset (null) level still
            // writes.
            if (_LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }
        /// <summary>
        /// 记录异常日志
        /// </summary>
        public void SaveErrLog(string message)
        {
            if (_ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }
        /// <summary>
        /// 程序执行方法
        /// </summary>
        public bool Process(object param)
        {
            // result becomes true only after Complete(); every other path returns false.
            bool result = false;

            try
            {
                /*======================实现部分======================*/

                #region 业务基础部分
                bool isTrue = true;
                string tParam = string.Empty;

                #region 解析入口参数
                Hashtable tTable = new Hashtable();
                // A Hashtable must provide the JSON under "DATA". Any other object is read through
                // ToString().
                if (param.GetType() == tTable.GetType())
                {
                    tTable = (param as Hashtable);
                    tParam = tTable["DATA"].ToString();
                }
                else
                {
                    tParam = param.ToString();
                }
                #endregion

                #region 参数合法性验证
                // These early exits return false with the reason left in Result. Unlike thrown
                // errors, they are not written to the logs.
                if (String.IsNullOrEmpty(tParam))
                {
                    Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");
                    isTrue = false;
                    return isTrue;
                }

                JObject obj = Utils.GetJsonObject(tParam);
                if (obj == null)
                {
                    Result = BusiManage.ResponseResult("1002", "参数[data]的json格式不合法", "");
                    isTrue = false;
                    return isTrue;

                }
                #endregion

                #region 实际任务
                if (isTrue)
                {
                    /* 参数获取 */
                    string masterId = Utils.GetJsonValue(obj, "MASTER_ID", true);

                    #region 基础验证
                    if (isTrue)
                    {
                        /* 判断是否为空 */
                        BusiUtils.CheckIsNullInput(masterId, "1001", "参数[预配单主ID|MASTER_ID]不能为空", ref _Result, ref isTrue);
                    }
                    #endregion

                    #region
                    if (isTrue)
                    {
                        // The sheet is read through DataAdapter before tDbAccess is opened, and
                        // only the first returned row is used.
                        DataSet rDataSet = DataAdapter.Query(SqlText.selectDmMaster, masterId);
                        if (rDataSet.Tables[0].Rows.Count > 0)
                        {
                            string sheetCode = TWays.Utils.ToString(rDataSet.Tables[0].Rows[0]["SHEET_CODE"]);
                            string num1 = TWays.Utils.ToString(rDataSet.Tables[0].Rows[0]["NUM1"]);
                            string memo = TWays.Utils.ToString(rDataSet.Tables[0].Rows[0]["MEMO"]);

                            // NUM1 "1" means the sheet is already picked. Throwing here turns a
                            // repeat request into a 1009 response whose message names the sheet
                            // code.
                            if (num1 == "1")
                            {
                                throw new Exception("当前预配单[" + sheetCode + "]已拣货,不能重复拣货");
                            }

                            using (IDataAccess tDbAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                            {
                                tDbAccess.Open(true);

                                // Appends the picked note to the memo; an empty memo becomes
                                // "已拣货", while "A" becomes "A,已拣货".
                                if (string.IsNullOrEmpty(memo))
                                {
                                    memo = "已拣货";
                                }
                                else
                                {
                                    memo += ",已拣货";
                                }
                                // The flag update and the status-log insert run in one scope. The
                                // log records a move from 0 to 1 and reuses the updated memo.
                                tDbAccess.Execute(SqlText.updateDtPrepareMasterNum1, memo, masterId);
                                tDbAccess.Execute(SqlText.insertDtPrepareStatusLog, masterId, "0", "1", memo);
                                /* 执行事务 */
                                tDbAccess.Complete();
                                result = true;
                                /* 返回数据 */
                                Result = BusiManage.ResponseResult("0000", "成功", sheetCode, true);
                            }
                        }
                        else
                        {
                            // An unknown MASTER_ID is thrown rather than returned, so it is logged
                            // as a 1009 response.
                            throw new Exception("当前预配单在数据库不存在，请检查。");
                        }
                    }
                    #endregion
                }
                #endregion
                #endregion

                /*====================================================*/
            }
            catch (Exception ex)
            {
                // Every exception is written to both the normal and the error log, regardless of
                // LogLevel and ErrLogLevel.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);

                Utils.SaveLog(LogDir, LogFileName, _Result);
                Utils.SaveLog(LogDir, ErrLogFileName, _Result);
            }
            return result;
        }
        #endregion
        #region IDisposable 成员
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Holds nothing to release, so disposal only suppresses finalization.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
