/*
 * Pushes POS store return sheets to SAP with the same SOAP function used for other sheet pushes.
 * Process takes a window from the task's LAST_SYNC_TIME, or from SR_BEGIN_DATE, to now and selects
 * master sheets with selectDtSheetMaster2. Each sheet's details feed GetSRJsonData, which marks
 * the request with CHARGEBACK X, and the SOAP reply decides success. The window's end becomes the
 * new sync time only when every sheet succeeded or none were found.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using System.Threading.Tasks;
using TWays.Core.DBAccess;
using Soldafen.Service.DE;
using Soldafen.Service.Task;
using Soldafen.Api.Task;
using System.Configuration;

namespace Soldafen.Service.Task.Delivery
{
    /// <summary>
    /// 推送门店退货单到SAP
    /// </summary>
    public class SrSheetPush : IApi, IDisposable
    {   
        /// <summary>
        /// Holds the last coded response from BusiManage.ResponseResult; empty until Process has
        /// run once.
        /// </summary>
        private string _Result;//返回消息
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        /// <summary>
        /// When this is "0", SaveLog writes nothing; null or any other value lets it write.
        /// </summary>
        private string _LogLevel;
        private string _ErrLogLevel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SrSheetPush()
        {
            this._Result = "";
        }

        /// <summary>
        /// 返回消息 
        /// </summary>
        public string Result
        {
            get
            {
                return this._Result;
            }
            set
            {
                this._Result = value;
            }
        }

        /// <summary>
        /// 日志目录
        /// </summary>
        public string LogDir
        {
            get
            {
                // A fixed relative folder, shared by the normal and error log files of this task.
                return "ApiServiceLog\\SrSheetPush";
            }
            set
            {
                this._LogDir = value;
            }
        }

        /// <summary>
        /// 日志文件前缀
        /// </summary>
        public string LogFileName
        {
            get
            {
                // Computed on each read, so entries land in the file for the current calendar day.
                return "SrSheetPush" + System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                this._LogFileName = value;
            }
        }

        /// <summary>
        /// 错误日志文件前缀
        /// </summary>
        public string ErrLogFileName
        {
            get
            {
                // Error entries go to a separate daily file under the same folder.
                return "ErrSrSheetPush" + System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                this._ErrLogFileName = value;
            }
        }

        /// <summary>
        /// 日志级别
        /// </summary>
        public string LogLevel
        {
            get
            {
                return this._LogLevel;
            }
            set
            {
                this._LogLevel = value;
            }
        }

        /// <summary>
        /// 错误日志级别
        /// </summary>
        public string ErrLogLevel
        {
            get
            {
                return this._ErrLogLevel;
            }
            set
            {
                this._ErrLogLevel = value;
            }
        }


        /// <summary>
        /// 保存日志
        /// </summary>
        /// <param name="message"></param>
        public void SaveLog(string message)
        {
            // Only outside callers pass through this level check; Process calls Utils.SaveLog
            // directly.
            if (this._LogLevel != "0")
            {
                Utils.SaveLog(this.LogDir, this.LogFileName, message);
            }
        }
        /// <summary>
        /// 保存错误日志
        /// </summary>
        /// <param name="message"></param>
        public void SaveErrLog(string message)
        {
            if (this._ErrLogLevel != "0")
            {
                Utils.SaveLog(this.LogDir, this.ErrLogFileName, message);
            }
        }


        /// <summary>
        /// 业务处理进程
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool Process(object param)
        {
            // The task code names the task row that provides and later stores the last sync time.
            string taskcode = Utils.GetParamTaskCode(param);
            bool res = false;
            string tmp = string.Empty;


            try
            {
                tmp = "正在推送POS门店退货单到SAP......";
                Utils.SaveLog(this.LogDir, this.LogFileName, tmp);

                //取最后同步时间
                string selectSql = SqlText.selectApiTaskFromCode;
                DataSet ds = DataAdapter.Query(selectSql, new string[] { taskcode });
                // The task row must exist, because Rows[0] on an empty table throws and ends the
                // run with code 1009.
                string tmpStr = Utils.ToString(ds.Tables[0].Rows[0]["LAST_SYNC_TIME"]);
                // A missing sync time falls back to the SR_BEGIN_DATE app setting, so the first
                // run starts from that configured date.
                if (string.IsNullOrEmpty(tmpStr))
                {
                    tmpStr = Utils.ToString(ConfigurationManager.AppSettings["SR_BEGIN_DATE"]);
                }
                string dataFromDate = Convert.ToDateTime(tmpStr).ToString("yyyy-MM-dd HH:mm:ss");
                // Fixed before the query so the same instant is used for the query and for the
                // later update of LAST_SYNC_TIME.
                string dataToDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                //查询当然时间段内需要同步单据
                DateTime dt1 = DateTime.Now;

                string sql2 = SqlText.selectDtSheetMaster2.ToUpper();
                // The three fixed values differ from DoSheetPush's first one and go to a different
                // master query; the window bounds follow.
                DataSet ds2 = DataAdapter.Query(sql2, new string[] { "10061047", "2", "0", dataFromDate, dataToDate });
                tmp = "共有" + ds2.Tables[0].Rows.Count.ToString() + "个,查询耗时：" + DateTime.Now.Subtract(dt1).TotalMilliseconds.ToString() + "毫秒";
                Utils.SaveLog(this.LogDir, this.LogFileName, tmp);
                if (ds2.Tables[0].Rows.Count > 0)
                {
                    int iCodeSuccessCnt = 0;//推送成功计数
                    tmp = "共有" + ds2.Tables[0].Rows.Count.ToString() + "个";
                    Utils.SaveLog(this.LogDir, this.LogFileName, tmp);
                    // The same SAP function name is formatted into the URL as for DoSheetPush;
                    // timeout and credentials come from app settings.
                    string url = string.Format(System.Configuration.ConfigurationManager.AppSettings["SAP_API_URL"], "zpos_sd_create_voucher");
                    string key = System.Configuration.ConfigurationManager.AppSettings["SAP_API_KEY"];
                    string secret = System.Configuration.ConfigurationManager.AppSettings["SAP_API_SECRET"];
                    string timeout = System.Configuration.ConfigurationManager.AppSettings["SAP_API_TIMEOUT"];

                    // Sheets are pushed one at a time, and a failed sheet does not stop the
                    // others.
                    foreach (DataRow dr in ds2.Tables[0].Rows)
                    {
                        string masterid, sheetcode, jsondata;
                        masterid = Utils.ToString(dr[DtSheetMaster.MASTER_ID]);
                        sheetcode = Utils.ToString(dr[DtSheetMaster.SHEET_CODE]);
                        string sql_detail = SqlText.selectDtSheetDetail.ToUpper();
                        // Detail rows are read per sheet by master id.
                        DataSet ds_detail = DataAdapter.Query(sql_detail, new string[] { masterid });

                        jsondata = GetSRJsonData(dr, ds_detail.Tables[0]);

                        string status, sapcode, message, request_uuid;
                        sapcode = string.Empty;
                        status = string.Empty;
                        message = string.Empty;
                        // Generated only for logging, to match the request and reply lines of one
                        // sheet.
                        request_uuid = Guid.NewGuid().ToString().ToUpper();
                        //调用SAP接口
                        SapHelper.RequestSAP(url, Convert.ToInt32(timeout), jsondata, key, secret, out status, out message);

                        tmp = "请求流水号:"+request_uuid+"单据号:"+ sheetcode+"返回：" + message;
                        Utils.SaveLog(this.LogDir, this.LogFileName, tmp);

                        // Anything other than the text "200" is treated as a transport failure.
                        if (status == "200")
                        {
                            if (!string.IsNullOrEmpty(message))
                            {
                                XmlDocument doc = new XmlDocument();
                                // No external resources are resolved while the reply is parsed.
                                doc.XmlResolver = null;
                                doc.LoadXml(message);
                                XmlNamespaceManager xml = new XmlNamespaceManager(doc.NameTable);
                                xml.AddNamespace("soap-env", "http://schemas.xmlsoap.org/soap/envelope/");
                                xml.AddNamespace("n0", "urn:sap-com:document:sap:rfc:functions");

                                // The reply is read through the SOAP body to the response element,
                                // whose STATUS, MESSAGE and VOUCHERNO children are unqualified.
                                XmlNode node = doc.SelectSingleNode("soap-env:Envelope/soap-env:Body/n0:ZPOS_SD_CREATE_VOUCHERResponse/STATUS", xml);
                                string sap_code = node.InnerText;
                                node = doc.SelectSingleNode("soap-env:Envelope/soap-env:Body/n0:ZPOS_SD_CREATE_VOUCHERResponse/MESSAGE", xml);
                                string sap_msg = node.InnerText;
                                node = doc.SelectSingleNode("soap-env:Envelope/soap-env:Body/n0:ZPOS_SD_CREATE_VOUCHERResponse/VOUCHERNO", xml);
                                sapcode = node.InnerText;

                                // Success needs STATUS "S" in either case; on success the voucher
                                // number is written back to DT_SHEET_MASTER and a sync log row is
                                // saved.
                                if (!string.IsNullOrEmpty(sap_code) && sap_code.ToUpper() == "S")
                                {
                                    // 回写SAP单据号
                                    BusiUtils.UpdateSheetSyncInfo("DT_SHEET_MASTER", masterid, sapcode);
                                    // 记录单据同步日志
                                    BusiUtils.SaveSheetSyncLog(Utils.ToString(dr["SHEET_TYPE"]), Utils.ToString(dr["SHEET_CODE"]), Constant.CST_VALID_IS_VALID, string.Empty);
                                    tmp = "请求流水号:" + request_uuid + "单据号:" + sheetcode + "调用SAP接口推送配货单成功";
                                    Utils.SaveLog(this.LogDir, this.LogFileName, tmp);
                                    // Counts only sheets that SAP accepted.
                                    iCodeSuccessCnt++;
                                }
                                else
                                {
                                    // SAP's own status and message are kept in the error file for
                                    // the rejected sheet.
                                    tmp = "请求流水号:" + request_uuid + "单据号:" + sheetcode + "调用SAP接口返回错误:" + sap_code + "|" + sap_msg;
                                    Utils.SaveLog(this.LogDir, this.ErrLogFileName, tmp);
                                }
                            }
                            else
                            {
                                // An empty reply body despite status 200 is logged as a failure to
                                // both files.
                                tmp = "请求流水号:" + request_uuid + "单据号:" + sheetcode + "调用SAP接口结果返回空";
                                Utils.SaveLog(this.LogDir, this.LogFileName, tmp);
                                Utils.SaveLog(this.LogDir, this.ErrLogFileName, tmp);
                            }

                        }
                        else {
                            // The unexpected status is recorded in both files, and the sheet is
                            // left uncounted.
                            tmp = "请求流水号:" + request_uuid + "单据号:" + sheetcode + "调用SAP接口状态[" + status + "]返回异常";
                            Utils.SaveLog(this.LogDir, this.LogFileName, tmp);
                            Utils.SaveLog(this.LogDir, this.ErrLogFileName, tmp);
                        }

                        
                    }

                    tmp = string.Format("{0}~{1} 共计{2}条，成功{3}条", dataFromDate,dataToDate,ds2.Tables[0].Rows.Count,iCodeSuccessCnt);
                    Utils.SaveLog(this.LogDir, this.LogFileName, tmp);

                    // For example, 3 of 3 pushed advances the sync time and returns true, while 2
                    // of 3 keeps the old start so the next run queries the same window again.
                    if (ds2.Tables[0].Rows.Count == iCodeSuccessCnt)
                    {
                        string updateSql = SqlText.updateApiTaskLastSyncTime;
                        DataAdapter.Execute(updateSql, new string[] { dataToDate, taskcode });

                        res = true;
                    }
                    else
                        Utils.SaveLog(this.LogDir, this.ErrLogFileName, tmp);
                }
                else
                {
                    // With nothing to push, the window is still closed by storing its end as the
                    // new sync time.
                    string updateSql = SqlText.updateApiTaskLastSyncTime;
                    DataAdapter.Execute(updateSql, new string[] { dataToDate, taskcode });


                    tmp = dataFromDate + "~" + dataToDate + "没有需要推送POS门店退货单数据";
                    Utils.SaveLog(this.LogDir, this.LogFileName, tmp);

                    // An empty window counts as success and Result gets code 0000.
                    res = true;
                }
                //返回
                this.Result = BusiManage.ResponseResult(res ? "0000" : "2000", tmp);
            }
            catch (Exception ex)
            {
                // Exceptions become code 1009 with the exception message; the sync time is not
                // advanced on this path.
                this.Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(this.LogDir, this.LogFileName, this.Result);
                Utils.SaveLog(this.LogDir, this.ErrLogFileName, this.Result);
            }

            // False on a partial window or an exception, true otherwise.
            return res;
        }


        /// <summary>
        /// 生成SAP请求报文
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        private string GetSRJsonData(DataRow dr, DataTable detail)
        {
            // Text values are XML-escaped before concatenation so that characters such as & or <
            // cannot break the envelope.
            string STORAGE_CODE = System.Security.SecurityElement.Escape(Utils.ToString(dr[DtSheetMaster.STORAGE_CODE]));//门店
            string ORG_CODE = System.Security.SecurityElement.Escape(Utils.ToString(dr[DtSheetMaster.ORG_CODE]));//仓库
            string SAP_SALE_CODE = System.Security.SecurityElement.Escape(Utils.ToString(dr["SAP_SALE_CODE"]));//SAP销售机构
            string SHEET_CODE = System.Security.SecurityElement.Escape(Utils.ToString(dr[DtSheetMaster.SHEET_CODE]));//单号
            string ORG_TYPE = System.Security.SecurityElement.Escape(Utils.ToString(dr["ORG_TYPE"]));//仓库类型
            // Only the date part is sent; a missing or unparseable date throws to Process's catch
            // block.
            string CREATE_DATE = Convert.ToDateTime(Utils.ToString(dr[DtSheetMaster.CREATE_DATE])).ToString("yyyy-MM-dd");//建单日期
            string AUDIT_DATE = Convert.ToDateTime(Utils.ToString(dr[DtSheetMaster.AUDIT_DATE])).ToString("yyyy-MM-dd");//审核时间
            string MEMO = System.Security.SecurityElement.Escape(Utils.ToString(dr[DtSheetMaster.MEMO]));//单据备注
            StringBuilder sbBody = new StringBuilder();
            sbBody.Append("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:urn=\"urn:sap-com:document:sap:rfc:functions\">");
            sbBody.Append("<soapenv:Header/>");
            sbBody.Append("<soapenv:Body>");
            sbBody.Append("<urn:ZPOS_SD_CREATE_VOUCHER>");
            // CHARGEBACK carries X for these sheets, the one difference from DoSheetPush's request
            // body.
            sbBody.Append("<CHARGEBACK>X</CHARGEBACK>");
            sbBody.Append("<CREATEDATE>" + CREATE_DATE + "</CREATEDATE>");
            sbBody.Append("<!--Optional:-->");
            sbBody.Append("<ITEM>");
            // Each detail row becomes one item element holding its code, quantity, price and row
            // memo.
            foreach (DataRow DrDetail in detail.Rows)
            {
                sbBody.Append("<item>");
                //商品代码
                sbBody.Append("<ITEMCODE>" + System.Security.SecurityElement.Escape(Utils.ToString(DrDetail[DtSheetDetail.ITEM_CODE])) + "</ITEMCODE>");
                //实际数量
                sbBody.Append("<REALQTY>" + System.Security.SecurityElement.Escape(Utils.ToString(DrDetail[DtSheetDetail.REAL_QTY])) + "</REALQTY>");
                // The price goes out as its Utils.ToString text, with no numeric formatting.
                sbBody.Append("<VALIDPRICE>" + System.Security.SecurityElement.Escape(Utils.ToString(DrDetail[DtSheetDetail.VALID_PRICE])) + "</VALIDPRICE>");
                //行备注
                sbBody.Append("<MONO>" + System.Security.SecurityElement.Escape(Utils.ToString(DrDetail[DtSheetDetail.MEMO])) + "</MONO>");
                sbBody.Append("</item>");
            }
            // After the item list come the header fields in a fixed order ending with the store
            // code.
            sbBody.Append("</ITEM>");
            sbBody.Append("<!--Optional:-->");
            //单据备注
            sbBody.Append("<MEMO>" + MEMO + "</MEMO>");
            //单据操作时间
            sbBody.Append("<OPERDATE>" + AUDIT_DATE + "</OPERDATE>");
            //仓库代码
            sbBody.Append("<ORGCODE>" + ORG_CODE + "</ORGCODE>");
            //仓库类型
            sbBody.Append("<ORGTYPE>" + ORG_TYPE + "</ORGTYPE>");
            //SAP销售机构
            sbBody.Append("<SAPSALECODE>" + SAP_SALE_CODE + "</SAPSALECODE>");
            //单号
            sbBody.Append("<SHEETCODE>" + SHEET_CODE + "</SHEETCODE>");
            //门店编号
            sbBody.Append("<STORAGECODE>" + STORAGE_CODE + "</STORAGECODE>");
            sbBody.Append("</urn:ZPOS_SD_CREATE_VOUCHER>");
            sbBody.Append("</soapenv:Body>");
            sbBody.Append("</soapenv:Envelope>");
            // Returns the finished SOAP envelope text that Process posts to SAP.
            return sbBody.ToString();
        }



        #region IDisposable 成员
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Dispose only suppresses finalization; nothing is released.
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
