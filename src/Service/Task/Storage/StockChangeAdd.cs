//******************************************************
//* 功能：新增库存异动单
//* 建立时间：2019-03-11	 
//* 最后修改于：2019-03-11	
//******************************************************
using System;
using System.Data;
using System.Security.Cryptography;
using System.Collections;
using Newtonsoft.Json.Linq;
using TWays;
using TWays.Data;
using TWays.Core;
using Soldafen.Service.DBAccess;
using Soldafen.Service.DE;

namespace Soldafen.Service.Task.Storage
{
    /// <summary>
    /// Creates an already-audited stock change sheet from a JSON request. It validates the header
    /// fields and each detail line, and checks stock for ioType 0. It then saves the master, detail
    /// and status log rows and runs the audit and accounting routines on one connection. The
    /// response goes to Result, and the bool is true only after the save completes.
    /// </summary>
    public class StockChangeAdd : Soldafen.Api.Task.IApi, IDisposable
    {
        /// <summary>
        /// Passed by ref into the BusiUtils checks, which write their failure response straight
        /// into it.
        /// </summary>
        private string _Result;
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        private string _LogLevel;
        private string _ErrLogLevel;

        public StockChangeAdd() //构造函数
        {
            _Result = "";
        }

        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        //日志目录
        public string LogDir
        {
            get { return "ApiServiceLog\\StockChangeAdd"; }
            set { _LogDir = value; }
        }
        //日志文件名
        public string LogFileName
        {
            get { return "StockChangeAdd" + System.DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _LogFileName = value; }
        }
        //错误日志文件名
        public string ErrLogFileName
        {
            get { return "ErrStockChangeAdd" + System.DateTime.Now.ToString("yyyy-MM-dd"); }
            set { _ErrLogFileName = value; }
        }
        //服务日志记录级别 0：不写日志；1：写日志
        public string LogLevel
        {
            get { return _LogLevel; }
            set { _LogLevel = value; }
        }
        //服务错误日志记录级别 0：不写日志；1：写日志
        public string ErrLogLevel
        {
            get { return _ErrLogLevel; }
            set { _ErrLogLevel = value; }
        }

        //保存日志方法
        public void SaveLog(string message)
        {
            // The level is never compared with "1"; anything but "0", including null, writes the
            // log.
            if (_LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }
        //保存错误日志方法
        public void SaveErrLog(string message)
        {
            if (_ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        //Web Api 任务接口执行入口 
        public bool Process(Object param)
        {
            //返回值
            bool blnReturn = false;

            String strReturnCode = String.Empty;
            Boolean isRun = true;
            String data = String.Empty;
            string sapSheetCode = string.Empty;
            try
            {
                //转换传入的参数
                Hashtable _params = new Hashtable();
                // Accepts a Hashtable with the JSON in its "DATA" entry, or the JSON text itself;
                // a null param or a missing entry throws into the 1009 handler.
                if (param.GetType() == _params.GetType())
                {
                    _params = param as Hashtable;
                    data = _params["DATA"].ToString();
                }
                else
                    data = param.ToString();

                // These two early exits return false before the logging at the end of the method,
                // so empty or malformed input leaves no log entry.
                if (string.IsNullOrEmpty(data))
                {
                    Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");
                    isRun = false;
                    return isRun;
                }
                //转换成json对象
                JObject jObject = Utils.GetJsonObject(data);
                if (jObject == null)
                {
                    Result = BusiManage.ResponseResult("1002", "参数[data]的json格式不合法", "");
                    isRun = false;
                    return isRun;
                }

                //正常执行主业务逻辑
                if (isRun)
                {
                    ItSheetMaster itSheetMaster = new ItSheetMaster();
                    ItSheetDetail itSheetDetail = new ItSheetDetail();
                    ItSheetStatusLog itSheetStatusLog = new ItSheetStatusLog();

                    // One system time is reused for the detail and log create dates and for every
                    // UPDATE_DATE, SYNC_DATE and AUDIT_DATE, so all rows from one request share
                    // it.
                    string systemDate = TWays.Utils.SysDate;
                    // orgId and createBy start with placeholder values that the storage lookups
                    // replace before any row is built.
                    string orgId = "10000001";
                    string createBy = "10000001";
                    // Passed by ref to IsSyncClient, which may change it. The value left
                    // afterwards is written to SHEET_TYPE and the sync log, while GetSheetCode is
                    // always called with the literal type.
                    string sheetType = "10061014";
                    String sheetCode = string.Empty;
                    string returnData = string.Empty;
                    string sheetId = string.Empty;
                    string storageId = string.Empty;
                    // Sequence is indexed by sequence name; each NextValue read draws a new id.
                    Sequence sequence = new Sequence();
                    // Running totals over all detail lines; they are checked after the loop and
                    // written to SHEET_AMT and SHEET_QTY.
                    decimal dcSheetAmt = 0;
                    decimal dcSheetQty = 0;

                    String uuId = Utils.GetJsonValue(jObject, "uuId");
                    string storageCode = Utils.GetJsonValue(jObject, "storageCode");
                    string ioType = Utils.GetJsonValue(jObject, "ioType");
                    string createDate = Utils.GetJsonValue(jObject, "createDate");
                    string operDate = Utils.GetJsonValue(jObject, "operDate");
                    string memo = Utils.GetJsonValue(jObject, "memo");
                    // details arrives as the text of a JSON array and is parsed only after the
                    // duplicate and storage checks.
                    string details = Utils.GetJsonValue(jObject, "details");
                    sapSheetCode = Utils.GetJsonValue(jObject, "sapSheetCode");
                    JArray detailArray = null;

                    //PK数据非空检查
                    if (isRun)
                    {
                        // The checks run in this order and each is skipped once isRun is false, so
                        // the response names only the first failing field.
                        BusiUtils.CheckIsNullInput(ioType, "1001", "参数[出入库类型|ioType]不能为空", ref _Result, ref isRun);
                    }
                    if (isRun)
                    {
                        BusiUtils.CheckIsNullInput(sapSheetCode, "1001", "参数[SAP相关单据号|sapSheetCode]不能为空", ref _Result, ref isRun);
                    }
                    if (isRun)
                    {
                        BusiUtils.CheckIsNullInput(storageCode, "1001", "参数[仓库编码|storageCode]不能为空", ref _Result, ref isRun);
                    }
                    if (isRun)
                    {
                        BusiUtils.CheckIsNullInput(createDate, "1001", "参数[SAP制单日期|createDate]不能为空", ref _Result, ref isRun);
                    }
                    if (isRun)
                    {
                        BusiUtils.CheckIsNullInput(operDate, "1001", "参数[SAP过账日期|operDate]不能为空", ref _Result, ref isRun);
                    }
                    //PK数据合法性检查
                    if (isRun)
                    {
                        if (!Utils.CheckDate(createDate))
                        {
                            Result = BusiManage.ResponseResult("1003", "参数[SAP制单日期|createDate]格式错误", "");
                            isRun = false;
                        }
                    }
                    if (isRun)
                    {
                        if (!Utils.CheckDate(operDate))
                        {
                            Result = BusiManage.ResponseResult("1003", "参数[SAP过账日期|operDate]格式错误", "");
                            isRun = false;
                        }
                    }
                    if (isRun)
                    {
                        // Only "0" and "1" are accepted. With "0", each item must already have a
                        // stock row holding enough quantity.
                        if (!(ioType == "0" || ioType == "1"))
                        {
                            Result = BusiManage.ResponseResult("9001", "参数[出入库类型|ioType]不正确", "");
                            isRun = false;
                        }
                    }

                    if (isRun)
                    {
                        BusiUtils.CheckIsNullDetails(details, ref _Result, ref isRun);
                    }

                    //执行逻辑操作
                    if (isRun)
                    {
                        using (IDataAccess conn = DbFactory.GetDbAccess(DBAccess.Config._DefaultDbType, DBAccess.Config._DefaultDbConn))
                        {
                            //判断是否重复同步
                            if (isRun)
                            {
                                // A sapSheetCode that was already synced gets 1011, with the
                                // returnData filled in by the call, and nothing is written.
                                // Because isRun is cleared, the request is logged as an error at
                                // the end.
                                if (BusiUtils.IsSyncClient("IT_SHEET_MASTER", sapSheetCode, ref sheetType, ref returnData))
                                {
                                    Result = BusiManage.ResponseResult("1011", string.Format("SAP相关单据号|sapSheetCode[{0}] 已同步", sapSheetCode), returnData, true);
                                    isRun = false;
                                }
                            }

                            //检测仓库编号
                            if (isRun)
                            {
                                // storageId, orgId and createBy all derive from storageCode. The
                                // first two lookups run back to back, so the orgId lookup also
                                // runs when the storage lookup has just failed.
                                storageId = BusiUtils.CheckStorageCode(conn, storageCode, ref _Result, ref isRun);
                                orgId = BusiUtils.CheckStorageCodeOrgId(conn, storageCode, ref _Result, ref isRun);
                            }
                            //检测仓库操作人
                            if (isRun)
                            {
                                createBy = BusiUtils.CheckStorageUserId(conn, storageCode, storageId, ref _Result, ref isRun);
                            }
                            //校验明细数据
                            if (isRun)
                            {
                                //初始化
                                dcSheetAmt = 0;
                                dcSheetQty = 0;

                                // Detail line numbers start at 1 and follow the array order.
                                int orderId = 0;
                                //Json解析
                                detailArray = JArray.Parse(details);
                                //遍历数据
                                foreach (JObject detailObj in detailArray.Children())
                                {
                                    // Every array element must be a JSON object; a non-object
                                    // element makes the foreach cast throw, and the request ends
                                    // as 1009.
                                    string itemCode = Utils.GetJsonValue(detailObj, "itemCode");
                                    string validPrice = Utils.GetJsonValue(detailObj, "validPrice");
                                    string realQty = Utils.GetJsonValue(detailObj, "realQty");
                                    string detailMemo = Utils.GetJsonValue(detailObj, "memo");
                                    DataRow row = null;
                                    DataRow stockRow = null;
                                    string itemId = string.Empty;
                                    decimal _realQty = 0;
                                    decimal _validPrice = 0;

                                    //校验数据
                                    BusiUtils.CheckIsNullInput(itemCode, "1001", "参数[商品货号|itemCode]不能为空", ref _Result, ref isRun);
                                    // Each check is followed by a break, so the first bad line
                                    // stops the loop, its message stays in Result, and nothing is
                                    // saved.
                                    if (!isRun) { break; }
                                    if (isRun)
                                    {
                                        if (!Utils.CheckNumber(validPrice))
                                        {
                                            Result = BusiManage.ResponseResult("1003", "参数[单价|validPrice]格式错误", "");
                                            isRun = false;
                                        }
                                    }
                                    if (!isRun) { break; }
                                    if (isRun)
                                    {
                                        if (!Utils.CheckNumber(realQty))
                                        {
                                            Result = BusiManage.ResponseResult("1003", "参数[数量|realQty]格式错误", "");
                                            isRun = false;
                                        }
                                    }
                                    if (!isRun) { break; }
                                    if (isRun)
                                    {
                                        // Quantity must be strictly positive; zero or a negative
                                        // value stops the request with 1003.
                                        _realQty = Utils.ToDecimal(realQty, 0);
                                        if (_realQty <= 0)
                                        {
                                            Result = BusiManage.ResponseResult("1003", "参数[数量|realQty]必须大于0", "");
                                            isRun = false;
                                        }
                                    }
                                    if (!isRun) { break; }
                                    if (isRun)
                                    {
                                        // Only a negative price fails here; a zero price passes.
                                        _validPrice = Utils.ToDecimal(validPrice, 6);
                                        if (_validPrice < 0)
                                        {
                                            Result = BusiManage.ResponseResult("1003", "参数[单价|validPrice]必须大于0", "");
                                            isRun = false;
                                        }
                                    }
                                    if (!isRun) { break; }
                                    if (isRun)
                                    {
                                        // Totals use the request's own price and quantity, e.g.
                                        // lines (qty 2, price 1.5) and (qty 3, price 0) give qty 5
                                        // and amount 3.0. The request price is used only here;
                                        // detail prices come from stock or item data below.
                                        dcSheetQty = dcSheetQty + _realQty;
                                        dcSheetAmt = dcSheetAmt + (_validPrice * _realQty);
                                        //商品检测
                                        DataSet ds = BusiUtils.CheckItemCodeToDataSet(conn, itemCode, ref _Result, ref isRun);
                                        // An unknown item code is reported through the lookup's
                                        // ref arguments. Otherwise the first row supplies ITEM_ID
                                        // and the item fields copied into the detail line.
                                        if (!isRun) { break; }
                                        row = ds.Tables[0].Rows[0];
                                        itemId = Utils.ToString(row["ITEM_ID"]);
                                    }
                                    if (!isRun) { break; }
                                    if (isRun)
                                    {
                                        //检查库存
                                        DataSet stockDs = conn.Query(SqlText.selectItemStock, new string[] { storageId, itemId });
                                        // Looks up this item's stock in the target storage by
                                        // storageId and itemId.
                                        if (stockDs.Tables[0].Rows.Count < 1)
                                        {
                                            // For ioType "1" a missing stock row is allowed and
                                            // stockRow stays null, which later switches the price
                                            // source to the item's own price.
                                            if (ioType == "0")
                                            {
                                                Result = BusiManage.ResponseResult("1010", string.Format(MessageText.MSG_ITEM_STOCK_NOEXIST, itemCode, storageCode), "");
                                                isRun = false;
                                                break;
                                            }

                                        }
                                        else
                                        {
                                            stockRow = stockDs.Tables[0].Rows[0];
                                            if (ioType == "0")
                                            {
                                                // ROUTE_QTY is compared with the requested quantity,
                                                // e.g. ROUTE_QTY 4 with realQty 5 fails with 1023.
                                                decimal _stockQty = Utils.ToDecimal(stockRow["ROUTE_QTY"], 0);
                                                if (_stockQty < _realQty)
                                                {
                                                    Result = BusiManage.ResponseResult("1023", string.Format(MessageText.MSG_ITEM_STOCK_LESS, itemCode, storageCode, _stockQty, _realQty), "");
                                                    isRun = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (isRun)
                                    {
                                        // A detail row is added only after every check for its
                                        // line has passed; ids and the master link are filled in
                                        // after the loop.
                                        itSheetDetail.Add();
                                        itSheetDetail.CurrentRow[ItSheetDetail.ORDER_ID] = ++orderId;
                                        itSheetDetail.CurrentRow[ItSheetDetail.ITEM_ID] = itemId;
                                        itSheetDetail.CurrentRow[ItSheetDetail.RETURN_RATE] = row["RETURN_RATE"];
                                        itSheetDetail.CurrentRow[ItSheetDetail.SALE_PRICE] = row["SALE_PRICE"];
                                        itSheetDetail.CurrentRow[ItSheetDetail.SUP_ID] = row["SUP_ID"];

                                        itSheetDetail.CurrentRow[ItSheetDetail.MEMO] = detailMemo;

                                        // SPEC 0 is treated as 1 so the division cannot fail, e.g.
                                        // realQty 24 gives 2 large units with SPEC 12 and 24 with
                                        // SPEC 0.
                                        decimal spec = Utils.ConvertToDecimal(row["SPEC"]);
                                        if (spec == 0) spec = 1;
                                        decimal _largeRealQty = Utils.ConvertToDecimal(realQty) / spec;

                                        // Original and real quantity both take the request's
                                        // quantity string as given.
                                        itSheetDetail.CurrentRow[ItSheetDetail.ORGI_QTY] = realQty;
                                        itSheetDetail.CurrentRow[ItSheetDetail.LARGE_ORGI_QTY] = _largeRealQty;
                                        itSheetDetail.CurrentRow[ItSheetDetail.REAL_QTY] = realQty;
                                        itSheetDetail.CurrentRow[ItSheetDetail.LARGE_REAL_QTY] = _largeRealQty;

                                        itSheetDetail.CurrentRow[ItSheetDetail.SPEC] = spec;
                                        //出库的商品取当前移动平均价
                                        if (stockRow == null)
                                        {
                                            // Reached only when stockRow is null, which happens
                                            // only for ioType "1" with no stock row. Such lines
                                            // take the item's IN_PRICE; every other line takes the
                                            // storage's AVG_COST.
                                            itSheetDetail.CurrentRow[ItSheetDetail.ORGI_PRICE] = row["IN_PRICE"];
                                            itSheetDetail.CurrentRow[ItSheetDetail.LARGE_ORGI_PRICE] = row["LARGE_IN_PRICE"];
                                            itSheetDetail.CurrentRow[ItSheetDetail.VALID_PRICE] = row["IN_PRICE"];
                                            itSheetDetail.CurrentRow[ItSheetDetail.LARGE_VALID_PRICE] = row["LARGE_IN_PRICE"];
                                        }
                                        else
                                        {
                                            itSheetDetail.CurrentRow[ItSheetDetail.ORGI_PRICE] = stockRow["AVG_COST"];
                                            itSheetDetail.CurrentRow[ItSheetDetail.LARGE_ORGI_PRICE] = stockRow["LARGE_AVG_COST"];
                                            itSheetDetail.CurrentRow[ItSheetDetail.VALID_PRICE] = stockRow["AVG_COST"];
                                            itSheetDetail.CurrentRow[ItSheetDetail.LARGE_VALID_PRICE] = stockRow["LARGE_AVG_COST"];
                                        }
                                    }
                                }
                                if (isRun)
                                {
                                    //判断商品明细数量与金额都为0的情况
                                    if (dcSheetQty == 0 && dcSheetAmt == 0)
                                    {
                                        // Each accepted line adds a quantity above zero, so this
                                        // check only fires when the detail array had no elements.
                                        Result = BusiManage.ResponseResult("1001", string.Format("参数[商品总数量为{0}]不能等于0", dcSheetQty + dcSheetAmt), "");
                                        isRun = false;
                                    }

                                }
                            }
                            //正常生产保存逻辑
                            if (isRun)
                            {
                                // The sheet code and id are drawn only after all validation, so
                                // rejected requests consume neither. returnData now holds the new
                                // sheet code, replacing anything the duplicate check left, and is
                                // returned on success.
                                itSheetMaster.Add();
                                //单据编号
                                returnData = DBAccess.BusiUtils.GetSheetCode("10061014", createBy);
                                //单据ID
                                sheetId = sequence["S_IT_SHEET_MASTER"].NextValue;

                                itSheetMaster.CurrentRow[ItSheetMaster.SHEET_TYPE] = sheetType;
                                itSheetMaster.CurrentRow[ItSheetMaster.IO_TYPE] = ioType;
                                itSheetMaster.CurrentRow[ItSheetMaster.SHEET_CODE] = returnData;
                                itSheetMaster.CurrentRow[ItSheetMaster.MASTER_ID] = sheetId;
                                itSheetMaster.CurrentRow[ItSheetMaster.TARGET_ID] = orgId;
                                itSheetMaster.CurrentRow[ItSheetMaster.STORAGE_ID] = storageId;
                                // The sheet is created directly in status 2, matching the 0 to 2
                                // transition recorded in the status log.
                                itSheetMaster.CurrentRow[ItSheetMaster.OPER_STATUS] = "2";
                                itSheetMaster.CurrentRow[ItSheetMaster.PAY_DATE] = operDate;

                                itSheetMaster.CurrentRow[ItSheetMaster.SHEET_AMT] = dcSheetAmt;
                                itSheetMaster.CurrentRow[ItSheetMaster.SHEET_QTY] = dcSheetQty;

                                itSheetMaster.CurrentRow[ItSheetMaster.CREATE_BY] = createBy;
                                itSheetMaster.CurrentRow[ItSheetMaster.CREATE_DATE] = createDate;
                                itSheetMaster.CurrentRow[ItSheetMaster.UPDATE_BY] = createBy;
                                itSheetMaster.CurrentRow[ItSheetMaster.UPDATE_DATE] = systemDate;
                                // memo is appended after a fixed prefix; a missing memo leaves
                                // just the prefix.
                                itSheetMaster.CurrentRow[ItSheetMaster.MEMO] = "SAP同步生成 " + memo;
                                itSheetMaster.CurrentRow[ItSheetMaster.IS_SYNC_SAP] = 1;
                                itSheetMaster.CurrentRow[ItSheetMaster.SYNC_DATE] = systemDate;
                                itSheetMaster.CurrentRow[ItSheetMaster.SYNC_SHEET_CODE] = sapSheetCode;
                                itSheetMaster.CurrentRow[ItSheetMaster.CREATE_ORG] = orgId;//源头机构ID

                                itSheetMaster.CurrentRow[ItSheetMaster.SAVE_BY] = createBy;
                                // SAVE_DATE keeps the request's createDate, while AUDIT_DATE takes
                                // the system time.
                                itSheetMaster.CurrentRow[ItSheetMaster.SAVE_DATE] = createDate;
                                itSheetMaster.CurrentRow[ItSheetMaster.AUDIT_BY] = createBy;
                                itSheetMaster.CurrentRow[ItSheetMaster.AUDIT_DATE] = systemDate;

                                // Detail ids and the master link are set here because sheetId
                                // exists only after validation; each row draws its own FLOW_ID.
                                foreach (DataRow dr in itSheetDetail.EntitySet.Rows)
                                {
                                    dr[ItSheetDetail.FLOW_ID] = sequence["S_IT_SHEET_DETAIL"].NextValue;
                                    dr[ItSheetDetail.MASTER_ID] = sheetId;
                                    dr[ItSheetDetail.CREATE_BY] = createBy;
                                    dr[ItSheetDetail.CREATE_DATE] = systemDate;
                                    dr[ItSheetDetail.UPDATE_BY] = createBy;
                                    dr[ItSheetDetail.UPDATE_DATE] = systemDate;
                                }

                                //状态日志
                                itSheetStatusLog.Add();
                                itSheetStatusLog.CurrentRow[ItSheetStatusLog.LOG_ID] = sequence["S_IT_SHEET_STATUS_LOG"].NextValue;
                                itSheetStatusLog.CurrentRow[ItSheetStatusLog.MASTER_ID] = sheetId;
                                itSheetStatusLog.CurrentRow[ItSheetStatusLog.START_OPER_STATUS] = "0";
                                itSheetStatusLog.CurrentRow[ItSheetStatusLog.END_OPER_STATUS] = "2";
                                itSheetStatusLog.CurrentRow[ItSheetStatusLog.CREATE_BY] = createBy;
                                itSheetStatusLog.CurrentRow[ItSheetStatusLog.CREATE_DATE] = systemDate;
                                itSheetStatusLog.CurrentRow[ItSheetStatusLog.UPDATE_BY] = createBy;
                                itSheetStatusLog.CurrentRow[ItSheetStatusLog.UPDATE_DATE] = systemDate;
                                // The memo records the sapSheetCode and the new sheet code side by
                                // side.
                                itSheetStatusLog.CurrentRow[ItSheetStatusLog.MEMO] = "SAP[" + sapSheetCode + "|" + returnData + "]";
                                //数据入库
                                conn.Open(true);

                                // The connection is opened with true only here, after all checks.
                                // The rows are saved in the order master, detail, status log, each
                                // through an Entity over its entity set.
                                Entity _eSheetMaster = new Entity(itSheetMaster.EntitySet);
                                _eSheetMaster.Save(conn);

                                Entity _eSheetDetail = new Entity(itSheetDetail.EntitySet);
                                _eSheetDetail.Save(conn);

                                Entity _eSheetStatusLog = new Entity(itSheetStatusLog.EntitySet);
                                _eSheetStatusLog.Save(conn);

                                // Both placeholders of updateItSheetMasterSheetAmt take the same
                                // sheet id.
                                conn.Execute(SqlText.updateItSheetMasterSheetAmt, new string[] { sheetId, sheetId });

                                //DOO审核生成实际价格
                                DBAccess.Storage.BusiUtils.DOOoAudit(_eSheetMaster.EntitySet, conn);
                                //审核库存
                                DBAccess.BusiUtils.BatchAudit(_eSheetMaster.EntitySet, conn);
                                //ACCT入账
                                DBAccess.BusiUtils.BatchAcct(_eSheetMaster.EntitySet, conn);
                                // The saves, the amount update and the three audit and accounting
                                // routines, run on the saved master set in the order shown, all
                                // share this connection until Complete.
                                conn.Complete();
                                blnReturn = true;

                                // The sync log is written after Complete, outside the connection's
                                // work, with uuId carried into its text.
                                BusiUtils.SaveSheetSyncLog(sheetType, returnData, "1", "SAP同步生成，uuid：" + uuId);
                                Result = BusiManage.ResponseResult("0000", "成功", returnData, true);
                            }
                        }
                        sequence = null;
                    }


                }
            }
            catch (Exception ex)
            {
                // Any exception, from parsing, lookups, saving or auditing, is reported as 1009
                // and logged like a validation failure.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                isRun = false;
            }
            // Every failure after the two early returns is written to both the normal and the
            // error log, ignoring LogLevel and ErrLogLevel; successes are not logged here.
            if (!isRun)
            {
                Utils.SaveLog(LogDir, LogFileName, _Result);
                Utils.SaveLog(LogDir, ErrLogFileName, _Result);
            }
            return blnReturn;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
