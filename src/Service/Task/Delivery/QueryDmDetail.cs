/*
 * Returns the detail rows of one master record, found by MASTER_ID, together with one picture
 * entry for each distinct item on those rows. Process validates the request JSON the same way as
 * the other Delivery handlers and then queries the detail rows. For each distinct ITEM_ID it
 * queries a picture and Base64-encodes the bytes of the first row returned. The payload is JSON
 * built by hand with two parts: an ITEMPIC_LIST array, and a DATA_LIST holding the detail table
 * serialized by Json.NET. It is sent under code 0000, and any exception becomes code 1009 and is
 * logged.
 */
using System;
using System.Text;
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
    public class QueryDmDetail:IApi,IDisposable
    {
        /// <summary>
        /// Filled by Process on every path. It is also handed by reference to
        /// BusiUtils.CheckIsNullInput for its error response.
        /// </summary>
        private string _Result;
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        /// <summary>
        /// Only the exact string "0" disables SaveLog. A null level still writes.
        /// </summary>
        private string _LogLevel;
        private string _ErrLogLevel;

        public QueryDmDetail()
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
            get { return "ApiServiceLog\\QueryDmDetail"; }
            set { _LogDir = value; }
        }

        /// <summary>
        /// 常规log文件名
        /// </summary>
        public string LogFileName
        {
            // The file name includes the current year-month-day, so each day's entries go to a
            // separate file.
            get { return "QueryDmDetail" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _LogFileName = value; }
        }

        /// <summary>
        /// error级别log文件名
        /// </summary>
        public string ErrLogFileName
        {
            get { return "ErrQueryDmDetail" + DateTime.Now.ToString("yyyy-MM-dd"); }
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
                // Only an exact Hashtable supplies DATA. A missing key gives null, ToString
                // throws, and the catch answers 1009. A null param fails on GetType and reaches
                // the same catch.
                if (param.GetType() == ht.GetType())
                {
                    ht = param as System.Collections.Hashtable;
                    strData = ht["DATA"].ToString();
                }
                else
                {
                    strData = param.ToString();
                }

                #region 检查data是否为空
                if (string.IsNullOrEmpty(strData))
                {
                    Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");
                    IsCheck = false;
                    // This returns false without touching bEnd, since IsCheck was just cleared.
                    return IsCheck;
                }
                #endregion

                #region 检查data格式是json
                JObject joData = Utils.GetJsonObject(strData);
                // An unparseable body gives a null JObject and code 1002.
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
                        // Everything below runs only while IsCheck stays true after this call, so
                        // an empty MASTER_ID ends the method with the helper's response in
                        // _Result.
                        BusiUtils.CheckIsNullInput(MasterID, "1001", "参数[预配单主ID|MASTER_ID]不能为空", ref _Result, ref IsCheck);
                    }
                    if (IsCheck)
                    {
                        DataSet dsDetail = DataAdapter.Query(SqlText.selectDtPrepareDetail, MasterID);
                        //定义单品图片数组
                        StringBuilder itempic = new StringBuilder();
                        itempic.Append("{");
                        itempic.Append("\"ITEMPIC_LIST\":[");
                        //单品数组
                        string itemId = string.Empty;
                        // The first argument true makes ToTable keep distinct ITEM_ID values only.
                        // An item on three detail lines therefore gets one picture query and one
                        // ITEMPIC_LIST entry. If the detail table lacks an ITEM_ID column, this
                        // throws and becomes 1009.
                        DataTable dtItem = dsDetail.Tables[0].DefaultView.ToTable(true, new string[] { "ITEM_ID" });
                        for (int i = 0; i < dtItem.Rows.Count; i++)
                        {
                            DataRow dr = dtItem.Rows[i];
                            itemId = dr["ITEM_ID"].ToString();
                            //获取单品图片值
                            itempic.Append("{\"ITEM_ID\":\"" + itemId + "\",");
                            #region 获取单品图片信息
                            Byte[] byData;
                            string picString = string.Empty;
                            DataSet picSet = new DataSet();
                            // The query takes the item ID and the literal "1" as parameters. Only
                            // row 0 of the result is read, even if more rows come back.
                            picSet = DataAdapter.Query(SqlText.selectBmItemPic, new string[] { itemId, "1" });
                            if (picSet.Tables[0].Rows.Count > 0)
                            {
                                // A DBNull picture and a missing picture row both leave picString
                                // empty. The item is still listed, with an empty PIC_CONTENT.
                                if (picSet.Tables[0].Rows[0]["PIC_CONTENT"] != System.DBNull.Value)
                                {
                                    byData = (Byte[])picSet.Tables[0].Rows[0]["PIC_CONTENT"];
                                }
                                else { byData = null; }
                                if (byData != null)
                                {
                                    picString = Convert.ToBase64String(byData);
                                }
                            }
                            else { byData = null; }

                            itempic.Append("\"PIC_CONTENT\":\"" + picString + "\"}");
                            // A comma goes after every entry but the last. With two items, i=0
                            // appends a comma and i=1 does not, giving [{...},{...}]. With no
                            // detail rows the loop never runs and the list is [].
                            if (i != dtItem.Rows.Count - 1)
                            {
                                itempic.Append(",");
                            }
                            #endregion
                        }
                        itempic.Append("],");
                        // Json.NET writes a DataTable as an array of row objects keyed by column
                        // name. DATA_LIST therefore keeps every detail row, including several rows
                        // for the same item.
                        string strDataList = JsonConvert.SerializeObject(dsDetail.Tables[0], Newtonsoft.Json.Formatting.Indented);
                        itempic.Append("\"DATA_LIST\":");
                        itempic.Append(strDataList);
                        itempic.Append("}");
                        // The final shape is {"ITEMPIC_LIST":[...],"DATA_LIST":[...]}, passed as
                        // the payload of the success response.
                        string resultData = itempic.ToString();
                        _Result = BusiManage.ResponseResult("0000", "成功", resultData, false);
                        // bEnd turns true only after the whole payload is built. An exception in
                        // any picture query leaves it false.
                        bEnd = true;

                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // The error text goes to both log files directly, bypassing the LogLevel and
                // ErrLogLevel checks in SaveLog and SaveErrLog.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }
            return bEnd;
        }


        /// <summary>
        /// This only suppresses finalization, because nothing is held open between calls.
        /// </summary>
        public void Dispose() { GC.SuppressFinalize(this); }
    }



}
