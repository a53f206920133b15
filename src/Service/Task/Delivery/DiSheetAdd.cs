/*
 * Creates a received-goods sheet from a JSON request and audits it, linking the new sheet to an
 * order that was synced earlier. Process accepts the JSON either as a Hashtable under key "DATA"
 * or as any object's text. It then checks the header fields and every detail line in a fixed
 * order, stopping at the first failure. Only when all checks pass does it open one database access
 * scope and save the master row, the detail rows and a status-log row, run the audit, and call
 * Complete(). Result carries the response text, and the return value is true only once Complete()
 * has returned.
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
    /// SAP退货交货单新增
    /// </summary>
    public class DiSheetAdd : Api.Task.IApi, IDisposable
    {
        /// <summary>
        /// Holds the response text. The BusiUtils check helpers write to it by ref, so they and the
        /// Result property share this one value.
        /// </summary>
        private string _Result;

        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        private string _LogLevel;
        private string _ErrLogLevel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DiSheetAdd()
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
                // Returns a fixed relative folder built from the class name. Both the normal and
                // the error log file are written there.
                return "ApiServiceLog" + "\\" + "DiSheetAdd";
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
                // Computed on each read as the class name followed by the current date in
                // yyyy-MM-dd form, so normal entries roll into a new file every day.
                return "DiSheetAdd" + DateTime.Now.ToString("yyyy-MM-dd");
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
                // Uses the same daily scheme with an "Err" prefix, which keeps error entries apart
                // from normal ones in the same folder.
                return "Err" + "DiSheetAdd" + DateTime.Now.ToString("yyyy-MM-dd");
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
            // Only the exact string "0" turns logging off. Any other value, including a level that
            // was never assigned (null), writes the entry.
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
            // Follows the same rule as SaveLog: only ErrLogLevel "0" suppresses the entry.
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
            // result stays false unless the database work reaches Complete(). isTrue records
            // whether every check so far has passed, and it gates each later step.
            bool result = false;
            bool isTrue = true;

            string tParam = string.Empty;

            try
            {
                #region 解析入口参数
                Hashtable tTable = new Hashtable();
                // A Hashtable must carry the JSON text under "DATA". If that key is missing, the
                // indexer yields null, ToString throws, and the catch below reports it as 1009.
                // Any other object is used through its ToString().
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
                // These two early exits return false and leave the reason only in Result. They
                // skip the failure logging at the end of the method.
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
                    /* 单据定义 */
                    DtSheetMaster sheetMaster = new DtSheetMaster();
                    DtSheetDetail sheetDetail = new DtSheetDetail();
                    DtSheetStatusLog sheetStatusLog = new DtSheetStatusLog();

                    /* 业务字段 */
                    string sysDate = TWays.Utils.SysDate;
                    // The organisation and creator IDs are fixed values, not taken from the
                    // request. orgId fills ORG_ID and CREATE_ORG, and createBy fills every *_BY
                    // column.
                    string orgId = "10000001";
                    string createBy = "10000001";
                    // sheetType is passed by ref into IsSyncClient and may be overwritten there.
                    // That is why it is set back to this value before the second sync check and
                    // again before the insert.
                    string sheetType = "10061026";
                    string sheetCode = string.Empty;
                    string masterId = string.Empty;
                    string storageId = string.Empty;
                    string dStorageId = string.Empty;

                    /* SAP同步业务字段 */
                    JArray details = null;

                    /* 序列 */
                    Sequence seq = new Sequence();

                    #region 参数获取
                    // Every request field is read as a string. Whether a field is required is
                    // decided by the checks below, not by this read.
                    string orgCode = Utils.GetJsonValue(obj, "orgCode", true);
                    string storageCode = Utils.GetJsonValue(obj, "storageCode", true);
                    string createDate = Utils.GetJsonValue(obj, "createDate", true);
                    string operDate = Utils.GetJsonValue(obj, "operDate", true);
                    string memo = Utils.GetJsonValue(obj, "memo", true);
                    string jDetails = Utils.GetJsonValue(obj, "details", true);
                    string sapVoucherCode = Utils.GetJsonValue(obj, "sapVoucherCode", true);
                    string sapSheetCode = Utils.GetJsonValue(obj, "sapSheetCode", true);
                    #endregion

                    #region 基础表验证
                    // Each check runs only if all earlier ones passed, so Result holds the first
                    // failure found. Changing the order of these blocks changes which error a
                    // caller sees when several fields are bad.
                    if (isTrue)
                    {
                        /* 判断是否为空 */
                        BusiUtils.CheckIsNullInput(orgCode, "1001", "参数[发货组织编码|orgCode]不能为空", ref _Result, ref isTrue);
                    }
                    if (isTrue)
                    {
                        /* 判断组织是否存在，并且获取组织ID */
                        dStorageId = BusiUtils.CheckOrgCode(orgCode, ref _Result, ref isTrue);
                    }
                    if (isTrue)
                    {
                        /* 判断是否为空 */
                        BusiUtils.CheckIsNullInput(storageCode, "1001", "参数[仓库编码|storageCode]不能为空", ref _Result, ref isTrue);
                    }
                    if (isTrue)
                    {
                        /* 判断仓库是否存在，并且获取仓库ID */
                        storageId = BusiUtils.CheckStorageCode(storageCode, ref _Result, ref isTrue);
                    }
                    if (isTrue)
                    {
                        /* 判断是否为空 */
                        BusiUtils.CheckIsNullInput(createDate, "1001", "参数[创建日期|createDate]不能为空", ref _Result, ref isTrue);
                    }
                    if (isTrue)
                    {
                        /* 判断格式是否合法 */
                        if (!Utils.CheckDate(createDate))
                        {
                            Result = BusiManage.ResponseResult("1003", "参数[创建日期|createDate]格式错误", "");
                            isTrue = false;
                        }
                    }
                    if (isTrue)
                    {
                        /* 判断是否为空 */
                        BusiUtils.CheckIsNullInput(operDate, "1001", "参数[业务日期|operDate]不能为空", ref _Result, ref isTrue);
                    }
                    if (isTrue)
                    {
                        /* 判断格式是否合法 */
                        if (!Utils.CheckDate(operDate))
                        {
                            Result = BusiManage.ResponseResult("1003", "参数[业务日期|operDate]格式错误", "");
                            isTrue = false;
                        }
                    }
                    if (isTrue)
                    {
                        /* 判断是否为空 */
                        BusiUtils.CheckIsNullInput(sapVoucherCode, "1001", "参数[SAP退货订单号/SAP调拨申请单号|sapVoucherCode]不能为空", ref _Result, ref isTrue);
                    }
                    if (isTrue)
                    {
                        /* 判断单据是否已同步 */
                        if (!BusiUtils.IsSyncClient("DT_SHEET_MASTER", sapVoucherCode, ref sheetType, ref sheetCode))
                        {
                            Result = BusiManage.ResponseResult("1010", string.Format("SAP退货订单号）/SAP调拨申请单号|sapVoucherCode[{0}] 不存在", sapVoucherCode), "");
                            isTrue = false;
                        }
                    }
                    if (isTrue)
                    {
                        /* 判断是否为空 */
                        BusiUtils.CheckIsNullInput(sapSheetCode, "1001", "参数[SAP退货交货单号/SAP调拨单号|sapSheetCode]不能为空", ref _Result, ref isTrue);
                    }
                    if (isTrue)
                    {
                        /* 判断单据是否已同步 */
                        sheetType = "10061026";
                        // This is the reverse of the previous check: true means sapSheetCode was
                        // synced before. The 1011 response then carries the sheetCode that
                        // IsSyncClient filled in by ref, so a repeated request is answered with
                        // the code of the sheet created earlier.
                        if (BusiUtils.IsSyncClient("DT_SHEET_MASTER", sapSheetCode, ref sheetType, ref sheetCode))
                        {
                            Result = BusiManage.ResponseResult("1011", string.Format("SAP退货交货单号/SAP调拨单号|sapSheetCode[{0}] 已同步", sapSheetCode), sheetCode, true);
                            isTrue = false;
                        }
                    }
                    if (isTrue)
                    {
                        /* 判断是否为空 */
                        BusiUtils.CheckIsNullDetails(jDetails, ref _Result, ref isTrue);
                    }
                    if (isTrue)
                    {
                        // This first pass over the details only validates. No row is built until
                        // every line has passed, so a bad line leaves the database untouched.
                        details = JArray.Parse(jDetails);
                        foreach (JObject odetail in details.Children())
                        {
                            #region 参数获取
                            string itemCode = Utils.GetJsonValue(odetail, "itemCode", true);
                            string realQty = Utils.GetJsonValue(odetail, "realQty", true);
                            string validPrice = Utils.GetJsonValue(odetail, "validPrice", true);
                            #endregion
                            #region 基础验证
                            if (isTrue)
                            {
                                /* 判断是否为空 */
                                BusiUtils.CheckIsNullInput(itemCode, "1001", "参数[商品货号|itemCode]不能为空", ref _Result, ref isTrue);
                            }
                            if (isTrue)
                            {
                                /* 判断物料是否存在 */
                                BusiUtils.CheckItemCodeToDataSet(itemCode, ref _Result, ref isTrue);
                            }
                            // Stops at the first line whose item code is empty or unknown. The
                            // format and range failures below break out of the loop directly.
                            if (isTrue == false)
                                break;

                            if (isTrue)
                            {
                                /* 判断是否为空 */
                                BusiUtils.CheckIsNullInput(realQty, "1001", "参数[数量|realQty]不能为空", ref _Result, ref isTrue);
                            }
                            if (isTrue)
                            {
                                /* 判断格式是否合法 */
                                if (!Utils.CheckNumber(realQty))
                                {
                                    Result = BusiManage.ResponseResult("1003", "参数[数量|realQty]格式错误", "");
                                    isTrue = false;
                                    break;
                                }
                            }
                            if (isTrue)
                            {
                                // A zero or negative quantity is rejected; for example, "0" or
                                // "-2" returns 1003.
                                decimal orderQty = Utils.ToDecimal(realQty, 0);
                                /* 判断数量是否合法 */
                                if (orderQty <= 0)
                                {
                                    Result = BusiManage.ResponseResult("1003", "参数[数量|realQty]必须大于0", "");
                                    isTrue = false;
                                    break;
                                }
                            }
                            if (isTrue)
                            {
                                /* 判断是否为空 */
                                BusiUtils.CheckIsNullInput(validPrice, "1001", "参数[单价|validPrice]不能为空", ref _Result, ref isTrue);
                            }
                            if (isTrue)
                            {
                                /* 判断格式是否合法 */
                                if (!Utils.CheckNumber(validPrice))
                                {
                                    Result = BusiManage.ResponseResult("1003", "参数[单价|validPrice]格式错误", "");
                                    isTrue = false;
                                    break;
                                }
                            }
                            if (isTrue)
                            {
                                // Only values below zero are rejected here, so a price of "0"
                                // passes while "-1" returns 1003.
                                decimal checkValidPrice = Utils.ToDecimal(validPrice, 6);
                                /* 判断单价是否合法 */
                                if (checkValidPrice < 0)
                                {
                                    Result = BusiManage.ResponseResult("1003", "参数[单价|validPrice]必须大于0", "");
                                    isTrue = false;
                                    break;
                                }
                            }
                            #endregion
                        }
                    }
                    #endregion

                    #region 数据库事务
                    if (isTrue)
                    {
                        // All writes below, and the audit call, share tDbAccess. If an exception
                        // is thrown before Complete(), the using block disposes it without
                        // Complete() having been called.
                        using (IDataAccess tDbAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                        {
                            tDbAccess.Open(true);

                            /* 主单 */
                            sheetType = "10061026";

                            #region 获取单号
                            sheetMaster.Add();                        

                            // The sheet code and master ID are drawn only after every check has
                            // passed, so rejected requests take no number from either source.
                            sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode("10061026", createBy);
                            masterId = seq["S_DT_SHEET_MASTER"].NextValue;
                            #endregion

                            #region 构造单据
                            sheetMaster.CurrentRow[DtSheetMaster.MASTER_ID] = masterId;
                            sheetMaster.CurrentRow[DtSheetMaster.SHEET_CODE] = sheetCode;
                            sheetMaster.CurrentRow[DtSheetMaster.SHEET_TYPE] = sheetType;
                            sheetMaster.CurrentRow[DtSheetMaster.IO_TYPE] = "1";
                            sheetMaster.CurrentRow[DtSheetMaster.ORG_ID] = orgId;

                            #region 原单
                            // Looks up the source order by sapVoucherCode and uses its first row.
                            // If nothing matches, Rows[0] throws and the request ends as a 1009
                            // response.
                            string vQureySql = SqlText.selectVoucherMasterForSd;
                            vQureySql = vQureySql.ToUpper();
                            DataSet oDataSet = null;
                            oDataSet = DataAdapter.Query(vQureySql, sapVoucherCode);

                            // The VOUCHER_* columns link the new sheet to the source order's type,
                            // ID and code.
                            sheetMaster.CurrentRow[DtSheetMaster.VOUCHER_TYPE] = TWays.Utils.ToString(oDataSet.Tables[0].Rows[0][DtSheetMaster.SHEET_TYPE]);
                            sheetMaster.CurrentRow[DtSheetMaster.VOUCHER_ID] = oDataSet.Tables[0].Rows[0][DtSheetMaster.MASTER_ID];
                            sheetMaster.CurrentRow[DtSheetMaster.VOUCHER_CODE] = TWays.Utils.ToString(oDataSet.Tables[0].Rows[0][DtSheetMaster.SHEET_CODE]);
                            // This value from the source's ORG_CODE is replaced a few lines below
                            // by dStorageId, which was resolved from orgCode.
                            sheetMaster.CurrentRow[DtSheetMaster.D_STORAGE_ID] = oDataSet.Tables[0].Rows[0][DtSheetMaster.ORG_CODE];

                            sheetMaster.CurrentRow[DtSheetMaster.TARGET_ID] = oDataSet.Tables[0].Rows[0][DtSheetMaster.TARGET_ID];
                            sheetMaster.CurrentRow[DtSheetMaster.RETURN_REASON] = TWays.Utils.ToString(oDataSet.Tables[0].Rows[0][DtSheetMaster.RETURN_REASON]);
                            #endregion

                            sheetMaster.CurrentRow[DtSheetMaster.STORAGE_ID] = storageId;
                            sheetMaster.CurrentRow[DtSheetMaster.D_STORAGE_ID] = dStorageId;
                            // OPER_STATUS "2" matches the END_OPER_STATUS of the status-log row
                            // written after the details.
                            sheetMaster.CurrentRow[DtSheetMaster.OPER_STATUS] = "2";

                            // operDate goes into PAY_DATE and createDate into CREATE_DATE. The
                            // update, audit and sync dates all use the server time held in
                            // sysDate.
                            sheetMaster.CurrentRow[DtSheetMaster.PAY_DATE] = operDate;
                            sheetMaster.CurrentRow[DtSheetMaster.CREATE_BY] = createBy;
                            sheetMaster.CurrentRow[DtSheetMaster.CREATE_DATE] = createDate;

                            sheetMaster.CurrentRow[DtSheetMaster.UPDATE_BY] = createBy;
                            sheetMaster.CurrentRow[DtSheetMaster.UPDATE_DATE] = sysDate;

                            sheetMaster.CurrentRow[DtSheetMaster.AUDIT_BY] = createBy;
                            sheetMaster.CurrentRow[DtSheetMaster.AUDIT_DATE] = sysDate;

                            // The memo is prefixed so generated sheets can be recognised. An empty
                            // memo still yields the prefix followed by "|".
                            sheetMaster.CurrentRow[DtSheetMaster.MEMO] = "SAP同步生成|" + memo;

                            // These columns mark the sheet as synced and store sapSheetCode as
                            // SYNC_SHEET_CODE, tying the new sheet to the incoming sheet number.
                            sheetMaster.CurrentRow[DtSheetMaster.IS_SYNC_SAP] = 1;
                            sheetMaster.CurrentRow[DtSheetMaster.SYNC_DATE] = sysDate;
                            sheetMaster.CurrentRow[DtSheetMaster.SYNC_SHEET_CODE] = sapSheetCode;

                            sheetMaster.CurrentRow[DtSheetMaster.CREATE_ORG] = orgId;
                            #endregion

                            // The master is saved before the details, and every detail row carries
                            // this masterId.
                            Entity masterTableSave = new Entity(sheetMaster.EntitySet);
                            masterTableSave.Save(tDbAccess);

                            /* 明细单 */
                            details = JArray.Parse(jDetails);
                            // ORDER_ID numbers the lines from 1 in request order; three details
                            // get "1", "2" and "3".
                            int orderId = 1;
                            foreach (JObject detail in details.Children())
                            {
                                #region 首先获取来源数据
                                string itemCode = Utils.GetJsonValue(detail, "itemCode", true);
                                string realQty = Utils.GetJsonValue(detail, "realQty", true);
                                string validPrice = Utils.GetJsonValue(detail, "validPrice", true);
                                string vQureySql2 = SqlText.selectVoucherDetail;
                                vQureySql2 = vQureySql2.ToUpper();

                                // Each line must match exactly one detail of the source order by
                                // voucher code and item code. Zero or several matches throw, so
                                // Complete() is never reached for this request, even though the
                                // master has already been saved through tDbAccess.
                                DataSet dataSet2 = DataAdapter.Query(vQureySql2, sapVoucherCode, itemCode);
                                if (dataSet2.Tables[0].Rows.Count == 0)
                                {
                                    throw new Exception("商品货号在原单中不存在,请检查!");
                                }
                                if (dataSet2.Tables[0].Rows.Count > 1)
                                {
                                    throw new Exception("商品货号在原单中存在多条,请检查!");
                                }
                                DataRow iRow2 = dataSet2.Tables[0].Rows[0];
                                #endregion
                                #region 添加单据
                                sheetDetail.Add();
                                // Each line takes its own FLOW_ID from the detail sequence. Most
                                // descriptive columns are then copied from the matched source row.
                                sheetDetail.CurrentRow[DtSheetDetail.FLOW_ID] = seq["S_DT_SHEET_DETAIL"].NextValue;
                                sheetDetail.CurrentRow[DtSheetDetail.ORDER_ID] = orderId.ToString();
                                sheetDetail.CurrentRow[DtSheetDetail.MASTER_ID] = masterId;
                                sheetDetail.CurrentRow[DtSheetDetail.ITEM_ID] = iRow2[DtSheetDetail.ITEM_ID];
                                sheetDetail.CurrentRow[DtSheetDetail.ITEM_CODE] = iRow2[DtSheetDetail.ITEM_CODE];
                                sheetDetail.CurrentRow[DtSheetDetail.CUSTOM_CODE] = iRow2[DtSheetDetail.CUSTOM_CODE];
                                sheetDetail.CurrentRow[DtSheetDetail.SUP_ITEM_CODE] = iRow2[DtSheetDetail.SUP_ITEM_CODE];
                                sheetDetail.CurrentRow[DtSheetDetail.ITEM_NAME] = iRow2[DtSheetDetail.ITEM_NAME];
                                sheetDetail.CurrentRow[DtSheetDetail.ITEM_SIZE] = iRow2[DtSheetDetail.ITEM_SIZE];
                                sheetDetail.CurrentRow[DtSheetDetail.UNIT] = iRow2[DtSheetDetail.UNIT];
                                sheetDetail.CurrentRow[DtSheetDetail.PLACE_CODE] = iRow2[DtSheetDetail.PLACE_CODE];

                                sheetDetail.CurrentRow[DtSheetDetail.STYLE_NAME] = iRow2[DtSheetDetail.STYLE_NAME];
                                sheetDetail.CurrentRow[DtSheetDetail.STYLE_CODE] = iRow2[DtSheetDetail.STYLE_CODE];
                                sheetDetail.CurrentRow[DtSheetDetail.STAND_PRICE] = iRow2[DtSheetDetail.STAND_PRICE];
                                sheetDetail.CurrentRow[DtSheetDetail.STYLE_NAME] = iRow2[DtSheetDetail.STYLE_NAME];
                                sheetDetail.CurrentRow[DtSheetDetail.STYLE_CODE] = iRow2[DtSheetDetail.STYLE_CODE];
                                sheetDetail.CurrentRow[DtSheetDetail.STAND_PRICE] = iRow2[DtSheetDetail.STAND_PRICE];
                                sheetDetail.CurrentRow[DtSheetDetail.BARCODE] = iRow2[DtSheetDetail.BARCODE];
                                sheetDetail.CurrentRow[DtSheetDetail.SALE_PRICE] = iRow2[DtSheetDetail.SALE_PRICE];

                                sheetDetail.CurrentRow[DtSheetDetail.SPEC] = iRow2[DtSheetDetail.SPEC];

                                // PARENT_FLOW_ID points back at the matched source line's FLOW_ID.
                                sheetDetail.CurrentRow[DtSheetDetail.PARENT_FLOW_ID] = iRow2[DtSheetDetail.FLOW_ID];

                                // The request price fills both VALID_PRICE and ORGI_PRICE. The
                                // request quantity becomes REAL_QTY, and the source quantity
                                // becomes ORGI_QTY; for example, a source line of 10 with realQty
                                // 4 stores REAL_QTY 4 and ORGI_QTY 10.
                                sheetDetail.CurrentRow[DtSheetDetail.VALID_PRICE] = validPrice;
                                sheetDetail.CurrentRow[DtSheetDetail.V_AVG_COST] = iRow2[DtSheetDetail.V_AVG_COST];
                                sheetDetail.CurrentRow[DtSheetDetail.ORGI_PRICE] = validPrice;
                                sheetDetail.CurrentRow[DtSheetDetail.REAL_QTY] = realQty;
                                sheetDetail.CurrentRow[DtSheetDetail.ORGI_QTY] = iRow2[DtSheetDetail.REAL_QTY];

                                sheetDetail.CurrentRow[DtSheetDetail.COLOR_ID] = iRow2[DtSheetDetail.COLOR_ID];
                                sheetDetail.CurrentRow[DtSheetDetail.SIZE_ID] = iRow2[DtSheetDetail.SIZE_ID];

                                sheetDetail.CurrentRow[DtSheetDetail.CREATE_BY] = createBy;
                                sheetDetail.CurrentRow[DtSheetDetail.CREATE_DATE] = sysDate;
                                sheetDetail.CurrentRow[DtSheetDetail.UPDATE_BY] = createBy;
                                sheetDetail.CurrentRow[DtSheetDetail.UPDATE_DATE] = sysDate;
                                orderId++;
                                #endregion
                            }
                            // All detail rows collected in the loop are saved in one call after
                            // it.
                            Entity detailTableSave = new Entity(sheetDetail.EntitySet);
                            detailTableSave.Save(tDbAccess);

                            /* 状态日志 */
                            sheetStatusLog.Add();
                            sheetStatusLog.CurrentRow[DtSheetStatusLog.LOG_ID] = seq["S_DT_SHEET_STATUS_LOG"].NextValue;
                            sheetStatusLog.CurrentRow[DtSheetStatusLog.MASTER_ID] = masterId;
                            sheetStatusLog.CurrentRow[DtSheetStatusLog.START_OPER_STATUS] = "0";
                            sheetStatusLog.CurrentRow[DtSheetStatusLog.END_OPER_STATUS] = "2";
                            sheetStatusLog.CurrentRow[DtSheetStatusLog.CREATE_BY] = createBy;
                            sheetStatusLog.CurrentRow[DtSheetStatusLog.CREATE_DATE] = sysDate;
                            sheetStatusLog.CurrentRow[DtSheetStatusLog.UPDATE_BY] = createBy;
                            sheetStatusLog.CurrentRow[DtSheetStatusLog.UPDATE_DATE] = sysDate;
                            sheetStatusLog.CurrentRow[DtSheetStatusLog.MEMO] = "SAP[" + sapSheetCode + "|" + sheetCode + "]";

                            Entity statusLogSave = new Entity(sheetStatusLog.EntitySet);
                            statusLogSave.Save(tDbAccess);

                            /* 调用审核 */
                            Soldafen.Service.DBAccess.Delivery.BusiUtils.DODiAudit(masterTableSave.EntitySet, tDbAccess);

                            /* 提交事务 */
                            tDbAccess.Complete();
                            // Set only after Complete() has returned. The sync log and the success
                            // response follow.
                            result = true;
                            /* 记录日志 */
                            BusiUtils.SaveSheetSyncLog(sheetType, sheetCode, "1", "SAP同步生成");
                            /* 返回数据 */
                            Result = BusiManage.ResponseResult("0000", "成功", sheetCode, true);
                        }
                        seq = null;
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from validation helpers, queries, the detail matching, saving or
                // the audit ends up here as a 1009 response carrying the exception message.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                isTrue = false;
            }
            // Failures that reach this point are written to both the normal and the error log,
            // regardless of LogLevel and ErrLogLevel.
            if (!isTrue)
            {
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
            // Holds no unmanaged resources, so disposal only suppresses finalization.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
