/*
 * Marks an order as picked through the IApi entry point Process. Process first takes the request
 * JSON, either from the DATA entry of a Hashtable or from the param's own ToString. It checks that
 * the JSON is non-empty and parses, reads MASTER_ID, and loads the order's master row. An order
 * whose NUM1 is already "1" is rejected. Otherwise the memo gets the picked marker, the master row
 * is updated and a status log row is inserted on one connection before Complete. Every outcome is
 * written to Result as a ResponseResult string, and the bool return is true only after that update
 * completes.
 */
using System;
using System.Web.Services;
using System.Data;

using TWays.Core.DBAccess;
using TWays.Data;
using TWays.Redis;

using Soldafen.Api.Task;
using Soldafen.Service.DBAccess;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Soldafen.Service.Task.Delivery
{
    public class DoPickBack : IApi, IDisposable
    {
        /// <summary>
        /// Response text the caller reads after Process. It is also passed by reference to
        /// BusiUtils.CheckIsNullInput, so that helper can write its error response straight into
        /// this field.
        /// </summary>
        private string _Result;
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        /// <summary>
        /// SaveLog writes nothing only when this is exactly "0". Any other value, including an
        /// unset null, lets it write.
        /// </summary>
        private string _LogLevel;
        /// <summary>
        /// SaveErrLog writes nothing only when this is exactly "0". A null value still writes.
        /// </summary>
        private string _ErrLogLevel;

        public DoPickBack()
        {
            _Result = "";
        }

        /// <summary>
        /// Service调用的返回结果，用于可扩展调用
        /// </summary>
        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// 日志的目录(相对于站点根目录)
        /// </summary>
        public string LogDir
        {
            get { return "ApiServiceLog\\DoPickBack"; }
            set { _LogDir = value; }
        }

        /// <summary>
        /// 常规log文件名
        /// </summary>
        public string LogFileName
        {
            // The name is rebuilt from DateTime.Now on each read, so entries roll into a new file
            // per calendar day under the fixed LogDir.
            get { return "DoPickBack" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _LogFileName = value; }
        }

        /// <summary>
        /// error级别log文件名
        /// </summary>
        public string ErrLogFileName
        {
            get { return "ErrDoPickBack" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _ErrLogFileName = value; }
        }

        /// <summary>
        /// 组件内部写入文件的级别
        /// </summary>
        public string LogLevel
        {
            get { return _LogLevel; }
            set { _LogLevel = value; }
        }

        /// <summary>
        /// 组件内部写入err文件的级别
        /// </summary>
        public string ErrLogLevel
        {
            get { return _ErrLogLevel; }
            set { _ErrLogLevel = value; }
        }

        /// <summary>
        /// 写常规log日志信息
        /// </summary>
        /// <param name="message">消息</param>
        public void SaveLog(string message)
        {
            if (_LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }

        /// <summary>
        /// 写错误log日志信息
        /// </summary>
        /// <param name="message">消息</param>
        public void SaveErrLog(string message)
        {
            if (_ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }


        /// <summary>
        /// 执行处理
        /// </summary>
        /// <param name="param">对外API的相关信息</param>
        /// <returns></returns>
        public bool Process(object param)
        {
            bool bEnd = false;
            string ts = string.Empty;
            try
            {
                bool IsCheck = true;

                string strData = string.Empty;
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                // This is an exact type match, so only a plain Hashtable takes this branch. A
                // missing DATA key returns null and ToString throws, which the catch reports as
                // 1009. A null param already throws on GetType and reaches the same catch.
                if (param.GetType() == ht.GetType())
                {
                    ht = param as System.Collections.Hashtable;
                    strData = ht["DATA"].ToString();
                }
                else
                {
                    // Any other object is taken to be the JSON text itself.
                    strData = param.ToString();
                }

                #region 检查data是否为空
                if (string.IsNullOrEmpty(strData))
                {
                    Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");
                    IsCheck = false;
                    // IsCheck is false here, so a validation failure returns false, the same as an
                    // unfinished run.
                    return IsCheck;
                }
                #endregion

                #region 检查data格式是json
                JObject joData = Utils.GetJsonObject(strData);
                // A null parse result is answered with code 1002 and the method returns false.
                if (joData == null)
                {
                    Result = BusiManage.ResponseResult("1002", "参数[data]的json格式不合法", "");
                    IsCheck = false;
                    return IsCheck;
                }

                #endregion

                #region 获取业务数据

                if (IsCheck)
                {
                    string MasterID = Utils.GetJsonValue(joData, "MASTER_ID", true);
                    if (IsCheck)
                    {
                        // The master query runs only if IsCheck is still true after this call. An
                        // empty MASTER_ID therefore stops processing, leaving the helper's
                        // response in _Result.
                        BusiUtils.CheckIsNullInput(MasterID, "1001", "参数[配货单主ID|MASTER_ID]不能为空", ref _Result, ref IsCheck);
                    }
                    if (IsCheck)
                    {
                        DataSet dsQuery = DataAdapter.Query(SqlText.selectDoMaster, MasterID);
                        // When no master row matches, the else branch throws, and the caller gets
                        // code 1009 with the "does not exist" text.
                        if (dsQuery.Tables[0].Rows.Count > 0)
                        {
                            string SheetCode = TWays.Utils.ToString(dsQuery.Tables[0].Rows[0]["SHEET_CODE"]);
                            string Num1 = TWays.Utils.ToString(dsQuery.Tables[0].Rows[0]["NUM1"]);
                            string Memo = TWays.Utils.ToString(dsQuery.Tables[0].Rows[0]["MEMO"]);
                            if (Num1 == "1")
                            {
                                // Throwing here sends the sheet code into the 1009 message rather
                                // than a dedicated error code, and bEnd stays false.
                                throw new Exception("当前配货单[" + SheetCode + "]已拣货,不能重复拣货");
                            }
                            else
                            {
                                using (IDataAccess db = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                                {
                                    db.Open(true);
                                    //更新备注
                                    if (string.IsNullOrEmpty(Memo))
                                    {
                                        Memo = "已拣货";
                                    }
                                    else
                                    {
                                        // The marker is appended after a comma. For example, an
                                        // empty memo becomes "已拣货", and the memo "urgent" becomes
                                        // "urgent,已拣货".
                                        Memo = Memo + "," + "已拣货";
                                    }
                                    // Both statements run on the same db opened with Open(true).
                                    // Complete is called only after both succeed, so if either
                                    // throws, Complete is skipped and control goes to the catch.
                                    db.Execute(SqlText.updateDoMasterNum1, new string[] { Memo, MasterID });
                                    db.Execute(SqlText.insertDtSheetStatusLogDo, new string[] { MasterID, "0", "1", Memo });
                                    db.Complete();
                                    bEnd = true;
                                    // The success payload is the sheet code read from the master
                                    // row, not the MASTER_ID the caller sent.
                                    this.Result = BusiManage.ResponseResult("0000", "成功", SheetCode, true);
                                }
                            }
                        }
                        else
                            {
                                throw new Exception("当前配货单在数据库不存在，请检查。");
                            }       
                        }
                    }
                #endregion


            }
            catch (Exception ex)
            {
                // This writes to both the regular and the error log through Utils directly.
                // LogLevel and ErrLogLevel therefore do not suppress these entries.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }
            return bEnd;
        }


        /// <summary>
        /// This only suppresses finalization, because the instance holds no connection or other
        /// resource between calls.
        /// </summary>
        public void Dispose() { GC.SuppressFinalize(this); }
    }



}
