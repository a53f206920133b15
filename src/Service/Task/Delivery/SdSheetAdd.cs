/*
 * Turns one SAP delivery message into two linked warehouse sheets: a 10061048 delivery sheet and a
 * 10061052 outbound sheet. The message arrives as a Hashtable holding a "DATA" string, or as any
 * object whose ToString gives the JSON. Process first validates every field in a fixed order,
 * using a single flag so that the first failure's response is the one kept. It then writes the
 * master, voucher link, detail and status-log rows for both sheets through one data-access object
 * opened with the transaction flag, calls the Delivery helpers, and completes. The outcome is
 * exposed through Result as a response string, and failures are written to the class's two log
 * files.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Data;
using Soldafen.Service.DE;
using Newtonsoft.Json.Linq;

namespace Soldafen.Service.Task.Delivery
{
    /// <summary>
    /// 仓库出库单新增:发货
    /// </summary>
    public class SdSheetAdd : Api.Task.IApi, IDisposable
    {
        /// <summary>
        /// Response text from BusiManage.ResponseResult. Process passes this field by ref into the
        /// BusiUtils checks so they can write a failure response straight into it, and Result reads
        /// the same field.
        /// </summary>
        private string _Result;
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        /// <summary>
        /// Both level fields stay null until set, and null is not "0", so SaveLog and SaveErrLog
        /// write unless a caller sets the level to exactly "0".
        /// </summary>
        private string _LogLevel;
        private string _ErrLogLevel;

        public SdSheetAdd()
        {
            _Result = "";
        }

        public string Result
        {
            get
            {
                return _Result;
            }
            set
            {
                _Result = value;
            }
        }

        /// <summary>
        /// Built on every read from the runtime type name, giving ApiServiceLog\SdSheetAdd for this
        /// class. A derived class would log under its own folder.
        /// </summary>
        public string LogDir
        {
            get
            {
                return "ApiServiceLog\\" +
                    this.GetType().Name
                    ;
            }

            set
            {
                _LogDir = value;
            }
        }

        /// <summary>
        /// Type name followed by the current date in yyyy-MM-dd form. The name changes when the
        /// date changes, so each day's messages go to a separate file.
        /// </summary>
        public string LogFileName
        {
            get
            {
                return this.GetType().Name
                    + DateTime.Now.ToString("yyyy-MM-dd")
                    ;
            }

            set
            {
                _LogFileName = value;
            }
        }

        /// <summary>
        /// The "Err" prefix keeps error files apart from normal ones while they share the LogDir
        /// folder.
        /// </summary>
        public string ErrLogFileName
        {
            get
            {
                return "Err" +
                    this.GetType().Name
                    + DateTime.Now.ToString("yyyy-MM-dd")
                   ;
            }

            set
            {
                _ErrLogFileName = value;
            }
        }

        public string LogLevel
        {
            get
            {
                return _LogLevel;
            }
            set
            {
                _LogLevel = value;
            }
        }

        public string ErrLogLevel
        {
            get
            {
                return _ErrLogLevel;
            }
            set
            {
                _ErrLogLevel = value;
            }
        }

        /// <summary>
        /// Writes only when _LogLevel is anything other than "0", including when it was never set.
        /// </summary>
        public void SaveLog(string message)
        {
            if (_LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }

        /// <summary>
        /// Same gate as SaveLog, but tested against _ErrLogLevel and written to the Err-prefixed
        /// file.
        /// </summary>
        public void SaveErrLog(string message)
        {
            if (_ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        /// <summary>
        /// Returns true only after gda.Complete has run and the success response has been set.
        /// Every other path returns false and leaves the reason in Result: validation codes 1001,
        /// 1002, 1003, 1010 and 1011, or 1009 for any exception. Code 1011, for an SAP sheet code
        /// that was already synced, also returns false even though its response carries the
        /// existing sheet code.
        /// </summary>
        public bool Process(object param)
        {
            bool ret = false;
            string stocode = string.Empty;
            bool valflag = true;
            string strData = string.Empty;

            try
            {
                //json字符解析
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                // The type test is exact, so only a plain Hashtable takes this branch. If it has
                // no "DATA" entry, the indexer yields null and ToString throws, which lands in the
                // catch as 1009. A null param also throws at GetType and ends the same way.
                if (param.GetType() == ht.GetType())
                {
                    ht = param as System.Collections.Hashtable;
                    strData = ht["DATA"].ToString();
                }
                else
                    strData = param.ToString();
                // These two early returns leave from inside the try, so they skip the failure
                // logging at the end of the method.
                if (string.IsNullOrEmpty(strData))
                {
                    this.Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");
                    valflag = false;
                    return valflag;
                }
                // A null result here is treated as malformed JSON.
                JObject jo = Utils.GetJsonObject(strData);
                if (jo == null)
                {
                    this.Result = BusiManage.ResponseResult("1002", "参数[data]的json格式不合法", "");
                    valflag = false;
                    return valflag;
                }

                // valflag is always true at this point, because both failures above return.
                if (valflag)
                {
                    //数据实体对象
                    DtSheetMaster masterEty = new DtSheetMaster();
                    DtSheetDetail detailEty = new DtSheetDetail();
                    DtSheetStatusLog statusLogEty = new DtSheetStatusLog();
                    DtSheetVoucherDtl voucherDtlEty = new DtSheetVoucherDtl();

                    DtSheetMaster doMaster = new DtSheetMaster();
                    DtSheetDetail doDetail = new DtSheetDetail();


                    // One timestamp taken up front and reused for every update, audit and sync
                    // date written below, so all rows of one call share it. The master's
                    // CREATE_DATE instead comes from the caller's createDate.
                    string newDate = TWays.Utils.SysDate;
                    // Fixed organisation and operator ids, used as creator, updater, auditor and
                    // creating organisation on every row this method writes.
                    string _ORG_ID = "10000001";
                    string _CREATE_BY = "10000001";
                    // Passed by ref into IsSyncClient, so the called code can overwrite it. It is
                    // reset to the literal before each later use that depends on it.
                    string _SHEET_TYPE = "10061048";
                    string _SHEET_CODE = string.Empty;
                    string _MASTER_ID = string.Empty;
                    string _DOD_MASTER_ID = string.Empty;
                    string _StorageId = string.Empty;
                    string _DStorageId = string.Empty;

                    // Named database sequences. Each NextValue read below supplies one new key for
                    // master, detail, voucher-detail or status-log rows.
                    Sequence seqList = new Sequence();


                    // Every field is read as a string. details stays as raw JSON text and is
                    // parsed twice: once to validate each line and once to build the rows.
                    string _storageCode = Utils.GetJsonValue(jo, "storageCode", true);
                    string _orgCode = Utils.GetJsonValue(jo, "orgCode", true);
                    string _sendDate = Utils.GetJsonValue(jo, "sendDate", true);
                    string _createDate = Utils.GetJsonValue(jo, "createDate", true);
                    string _operDate = Utils.GetJsonValue(jo, "operDate", true);
                    string _memo = Utils.GetJsonValue(jo, "memo", true);
                    string _details = Utils.GetJsonValue(jo, "details", true);

                    string _sapVoucherCode = Utils.GetJsonValue(jo, "sapVoucherCode", true);
                    string _sapSheetCode = Utils.GetJsonValue(jo, "sapSheetCode", true);

                    JArray ja = null;

                    #region 1、基础数据检查
                    // Each step runs only while valflag is still true, and the ref parameters let
                    // a check set the response and clear the flag. Later checks are then skipped,
                    // so the caller sees the first problem found, in this field order.
                    if (valflag) { BusiUtils.CheckIsNullInput(_storageCode, "1001", "参数[仓库编码|storageCode]不能为空", ref _Result, ref valflag); }
                    // The storage code is resolved to a storage id, and below the receiving
                    // organisation code is resolved to a second id. These become STORAGE_ID and
                    // D_STORAGE_ID on both masters.
                    if (valflag) { _StorageId = BusiUtils.CheckStorageCode(_storageCode, ref _Result, ref valflag); }
                    if (valflag) { BusiUtils.CheckIsNullInput(_orgCode, "1001", "参数[收货组织编码|orgCode]不能为空", ref _Result, ref valflag); }
                    if (valflag) { _DStorageId = BusiUtils.CheckOrgCode(_orgCode, ref _Result, ref valflag); }
                    if (valflag) { BusiUtils.CheckIsNullInput(_sendDate, "1001", "参数[发货日期|sendDate]不能为空", ref _Result, ref valflag); }
                    if (valflag)
                    {
                        // The format check runs only after the emptiness check has passed. This
                        // order means an empty date reports 1001, not 1003.
                        if (!Utils.CheckDate(_sendDate))
                        {
                            this.Result = BusiManage.ResponseResult("1003", "参数[发货日期|sendDate]格式错误", "");
                            valflag = false;
                        }
                    }
                    if (valflag) { BusiUtils.CheckIsNullInput(_createDate, "1001", "参数[创建日期|createDate]不能为空", ref _Result, ref valflag); }
                    if (valflag)
                    {
                        if (!Utils.CheckDate(_createDate))
                        {
                            this.Result = BusiManage.ResponseResult("1003", "参数[创建日期|createDate]格式错误", "");
                            valflag = false;
                        }
                    }
                    if (valflag) { BusiUtils.CheckIsNullInput(_operDate, "1001", "参数[业务日期|operDate]不能为空", ref _Result, ref valflag); }
                    if (valflag)
                    {
                        if (!Utils.CheckDate(_operDate))
                        {
                            this.Result = BusiManage.ResponseResult("1003", "参数[业务日期|operDate]格式错误", "");
                            valflag = false;
                        }
                    }
                    if (valflag) { BusiUtils.CheckIsNullInput(_sapVoucherCode, "1001", "参数[SAP销售订单单号或SAP调拨申请单号|sapVoucherCode]不能为空", ref _Result, ref valflag); }
                    if (valflag)
                    {
                        // Here a true result means the SAP order or transfer-request code is
                        // already recorded. A false result rejects the message with 1010, because
                        // the new delivery sheet must link to that existing record.
                        if (!BusiUtils.IsSyncClient("DT_SHEET_MASTER", _sapVoucherCode, ref _SHEET_TYPE, ref _SHEET_CODE))
                        {
                            this.Result = BusiManage.ResponseResult("1010", string.Format("SAP销售订单单号或SAP调拨申请单号|sapVoucherCode[{0}] 不存在", _sapVoucherCode), "");
                            valflag = false;
                        }
                    }
                    if (valflag) { BusiUtils.CheckIsNullInput(_sapSheetCode, "1001", "参数[SAP交货单号或SAP调拨单号|sapSheetCode]不能为空", ref _Result, ref valflag); }
                    if (valflag)
                    {
                        // Restored because the previous IsSyncClient call received it by ref and
                        // may have changed it. This lookup must use the delivery sheet type.
                        _SHEET_TYPE = "10061048";//发货出库                       
                        // The opposite test to the voucher check: a true result means this SAP
                        // sheet code was already synced. The call rejects the duplicate with 1011
                        // and returns the existing sheet code that IsSyncClient placed in
                        // _SHEET_CODE.
                        if (BusiUtils.IsSyncClient("DT_SHEET_MASTER", _sapSheetCode, ref _SHEET_TYPE, ref _SHEET_CODE))
                        {
                            this.Result = BusiManage.ResponseResult("1011", string.Format("SAP交货单号或SAP调拨单号|sapSheetCode[{0}] 已同步", _sapSheetCode), _SHEET_CODE, true);
                            valflag = false;
                        }
                    }
                    if (valflag) { BusiUtils.CheckIsNullDetails(_details, ref _Result, ref valflag); }
                    if (valflag)
                    {
                        // The foreach casts each array element to JObject, so an element that is
                        // not an object throws and is reported as 1009.
                        ja = JArray.Parse(_details);
                        foreach (JObject joSub in ja.Children())
                        {
                            string _itemCode = Utils.GetJsonValue(joSub, "itemCode", true);
                            if (valflag) { BusiUtils.CheckIsNullInput(_itemCode, "1001", "参数[商品货号|itemCode]不能为空", ref _Result, ref valflag); }
                            DataSet dsItem = null;
                            // The item lookup's DataSet is only used as a check here. It is
                            // fetched again when the detail rows are built.
                            if (valflag) { dsItem = BusiUtils.CheckItemCodeToDataSet(_itemCode, ref _Result, ref valflag); }
                            // The first bad line stops the loop. The response then describes that
                            // line only, and any later lines are not examined.
                            if (!valflag) { break; }

                            string _qty = Utils.GetJsonValue(joSub, "realQty", true);
                            if (valflag) { BusiUtils.CheckIsNullInput(_qty, "1001", "参数[数量|realQty]不能为空", ref _Result, ref valflag); }
                            if (valflag)
                            {
                                // CheckNumber runs before ToDecimal, so the conversion below only
                                // sees numeric text.
                                if (!Utils.CheckNumber(_qty))
                                {
                                    this.Result = BusiManage.ResponseResult("1003", "参数[数量|realQty]格式错误", "");
                                    valflag = false;
                                    break;
                                }
                            }
                            if (valflag)
                            {
                                decimal _dQty = Utils.ToDecimal(_qty, 0);
                                // Quantity must be strictly positive, so a line with "0" or a
                                // negative value fails with 1003.
                                if (_dQty <= 0)
                                {
                                    this.Result = BusiManage.ResponseResult("1003", "参数[数量|realQty]必须大于0", "");
                                    valflag = false;
                                    break;
                                }
                            }
                            string _validPrice = Utils.GetJsonValue(joSub, "validPrice", true);
                            if (valflag) { BusiUtils.CheckIsNullInput(_validPrice, "1001", "参数[单价|validPrice]不能为空", ref _Result, ref valflag); }
                            if (valflag)
                            {
                                if (!Utils.CheckNumber(_validPrice))
                                {
                                    this.Result = BusiManage.ResponseResult("1003", "参数[单价|validPrice]格式错误", "");
                                    valflag = false;
                                    break;
                                }
                            }
                            if (valflag)
                            {
                                decimal _dValidPrice = Utils.ToDecimal(_validPrice, 6);
                                if (_dValidPrice < 0)
                                {
                                    this.Result = BusiManage.ResponseResult("1003", "参数[单价|validPrice]必须大于0", "");
                                    valflag = false;
                                    break;
                                }
                            }
                        }
                    }
                    #endregion

                    // Reached only when the header and every detail line have passed. All writes
                    // below share this one gda, so they belong to the transaction its Open call
                    // starts.
                    if (valflag)
                    {
                        //开启事务
                        using (IDataAccess gda = DbFactory.GetDbAccess(Soldafen.Service.DBAccess.Config._DefaultDbType, Soldafen.Service.DBAccess.Config._DefaultDbConn))
                        {
                            // Opened with the transaction flag. The commit-style Complete call is
                            // only reached after every write and Delivery helper below has
                            // succeeded. An exception before it skips Complete and ends in the
                            // catch.
                            gda.Open(true);

                            #region 发货：10061048

                            // 1.1、DT_SHEET_MASTER
                            _SHEET_TYPE = "10061048"; //发货出库    
                            // Add appears to start a new row that the CurrentRow assignments below
                            // fill in.
                            masterEty.Add();
                            // The sheet code comes from GetSheetCode for this type and operator.
                            // This is the code returned to the caller on success and written into
                            // the sync log.
                            _SHEET_CODE = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode("10061048", _CREATE_BY);
                            _MASTER_ID = seqList["S_DT_SHEET_MASTER"].NextValue;
                            masterEty.CurrentRow[DtSheetMaster.MASTER_ID] = _MASTER_ID;
                            masterEty.CurrentRow[DtSheetMaster.SHEET_CODE] = _SHEET_CODE;
                            masterEty.CurrentRow[DtSheetMaster.SHEET_TYPE] = _SHEET_TYPE;
                            masterEty.CurrentRow[DtSheetMaster.IO_TYPE] = "0";
                            masterEty.CurrentRow[DtSheetMaster.STORAGE_ID] = _StorageId;
                            masterEty.CurrentRow[DtSheetMaster.D_STORAGE_ID] = _DStorageId;
                            masterEty.CurrentRow[DtSheetMaster.TARGET_ID] = _StorageId;//目标仓库等于发货仓库
                            masterEty.CurrentRow[DtSheetMaster.ORG_ID] = _ORG_ID;
                            // The sheet is written already confirmed, with all audit fields
                            // filled. The status-log row below records the move from 0 to 2 to
                            // match.
                            masterEty.CurrentRow[DtSheetMaster.OPER_STATUS] = "2";//运营状态：审核确认
                            masterEty.CurrentRow[DtSheetMaster.SEND_DATE] = _sendDate;
                            masterEty.CurrentRow[DtSheetMaster.PAY_DATE] = _operDate;
                            masterEty.CurrentRow[DtSheetMaster.CREATE_BY] = _CREATE_BY;
                            masterEty.CurrentRow[DtSheetMaster.CREATE_DATE] = _createDate;
                            masterEty.CurrentRow[DtSheetMaster.UPDATE_BY] = _CREATE_BY;
                            masterEty.CurrentRow[DtSheetMaster.UPDATE_DATE] = newDate;
                            masterEty.CurrentRow[DtSheetMaster.AUDIT_BY] = _CREATE_BY;
                            masterEty.CurrentRow[DtSheetMaster.AUDIT_DATE] = newDate;
                            masterEty.CurrentRow[DtSheetMaster.INIT_AUDIY_BY] = _CREATE_BY;
                            masterEty.CurrentRow[DtSheetMaster.INIT_AUDIT_DATE] = newDate;
                            masterEty.CurrentRow[DtSheetMaster.REVIEW_AUDIY_BY] = _CREATE_BY;
                            masterEty.CurrentRow[DtSheetMaster.REVIEW_AUDIT_DATE] = newDate;
                            masterEty.CurrentRow[DtSheetMaster.MEMO] = "SAP同步生成|" + _memo;
                            // Marks the sheet as SAP-generated and stores the SAP delivery code in
                            // SYNC_SHEET_CODE.
                            masterEty.CurrentRow[DtSheetMaster.IS_SYNC_SAP] = 1;
                            masterEty.CurrentRow[DtSheetMaster.SYNC_DATE] = newDate;
                            masterEty.CurrentRow[DtSheetMaster.SYNC_SHEET_CODE] = _sapSheetCode;
                            masterEty.CurrentRow[DtSheetMaster.CREATE_ORG] = _ORG_ID;
                            // Each entity set is wrapped in an Entity and saved through the same
                            // gda, so it joins the open transaction.
                            Entity etyDtSheetMaster = new Entity(masterEty.EntitySet);
                            etyDtSheetMaster.Save(gda);

                            // Finds the existing SAP order or transfer-request master by its
                            // SYNC_SHEET_CODE. The voucher check above required that code to
                            // exist, and the sheet-code check required it to differ from the new
                            // master's own SYNC_SHEET_CODE.
                            DataSet ds = gda.Query(
                                @"SELECT * FROM DT_SHEET_MASTER WHERE SYNC_SHEET_CODE = :1"
                                , _sapVoucherCode);
                            // Only the first matching row is used. If there is none, the Rows
                            // indexer throws and the call fails as 1009.
                            DataRow dr = ds.Tables[0].Rows[0];

                            //1.2、DT_SHEET_VOUCHER_DTL
                            voucherDtlEty.Add();
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.FLOW_ID] = seqList["S_DT_SHEET_VOUCHER_DTL"].NextValue;
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.ORDER_ID] = "1";
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.MASTER_ID] = _MASTER_ID;
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.CREATE_BY] = _CREATE_BY;
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.CREATE_DATE] = newDate;
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.UPDATE_BY] = _CREATE_BY;
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.UPDATE_DATE] = newDate;
                            // The voucher-detail row records the order master's code, id and type,
                            // linking the new delivery sheet back to the SAP order it fulfils.
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.VOUCHER_CODE] = dr[DtSheetMaster.SHEET_CODE];
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.VOUCHER_ID] = dr[DtSheetMaster.MASTER_ID];
                            voucherDtlEty.CurrentRow[DtSheetVoucherDtl.VOUCHER_TYPE] = dr[DtSheetMaster.SHEET_TYPE];
                            Entity etyDtSheetVoucherDtl = new Entity(voucherDtlEty.EntitySet);
                            etyDtSheetVoucherDtl.Save(gda);

                            //1.3、DT_SHEET_DETAIL（订单明细，数量根据sap交货单进行修改）
                            ja = JArray.Parse(_details);
                            // ORDER_ID numbers lines from 1 in array order, so three detail lines
                            // get "1", "2" and "3".
                            int index = 1;
                            foreach (JObject joSub in ja.Children())
                            {
                                string _itemCode = Utils.GetJsonValue(joSub, "itemCode", true);
                                string _qty = Utils.GetJsonValue(joSub, "realQty", true);
                                string _validPrice = Utils.GetJsonValue(joSub, "validPrice", true);                               

                                // The item is looked up again to get ITEM_ID, SPEC, SALES_TAX,
                                // TRANS_PRICE and SALE_PRICE. Row 0 of the first table is assumed
                                // present because the same lookup succeeded during validation.
                                DataSet dsItem = BusiUtils.CheckItemCodeToDataSet(_itemCode, ref _Result, ref valflag);

                                detailEty.Add();
                                detailEty.CurrentRow[DtSheetDetail.FLOW_ID] = seqList["S_DT_SHEET_DETAIL"].NextValue;
                                detailEty.CurrentRow[DtSheetDetail.ORDER_ID] = index.ToString();
                                detailEty.CurrentRow[DtSheetDetail.MASTER_ID] = _MASTER_ID;
                                detailEty.CurrentRow[DtSheetDetail.ITEM_ID] = dsItem.Tables[0].Rows[0]["ITEM_ID"];
                                // The SAP quantity is copied into all five quantity columns, so
                                // original, large-unit, real and before-modify quantities start
                                // out equal.
                                detailEty.CurrentRow[DtSheetDetail.ORGI_QTY] = _qty;
                                detailEty.CurrentRow[DtSheetDetail.LARGE_ORGI_QTY] = _qty;
                                detailEty.CurrentRow[DtSheetDetail.REAL_QTY] = _qty;
                                detailEty.CurrentRow[DtSheetDetail.LARGE_REAL_QTY] = _qty;
                                detailEty.CurrentRow[DtSheetDetail.BEFORE_MODIFY_QTY] = _qty;
                                detailEty.CurrentRow[DtSheetDetail.VALID_PRICE] = _validPrice;
                                detailEty.CurrentRow[DtSheetDetail.SPEC] = dsItem.Tables[0].Rows[0]["SPEC"];
                                detailEty.CurrentRow[DtSheetDetail.TAX] = dsItem.Tables[0].Rows[0]["SALES_TAX"];
                                detailEty.CurrentRow[DtSheetDetail.TRANS_PRICE] = dsItem.Tables[0].Rows[0]["TRANS_PRICE"];
                                detailEty.CurrentRow[DtSheetDetail.SALE_PRICE] = dsItem.Tables[0].Rows[0]["SALE_PRICE"];
                                detailEty.CurrentRow[DtSheetDetail.CREATE_BY] = _CREATE_BY;
                                detailEty.CurrentRow[DtSheetDetail.CREATE_DATE] = newDate;
                                detailEty.CurrentRow[DtSheetDetail.UPDATE_BY] = _CREATE_BY;
                                detailEty.CurrentRow[DtSheetDetail.UPDATE_DATE] = newDate;
                                index++;
                            }
                            // All detail rows gathered in the loop are saved in one call after the
                            // loop, not one row at a time.
                            Entity etyDtSheetDetail = new Entity(detailEty.EntitySet);
                            etyDtSheetDetail.Save(gda);

                            //1.4、DT_SHEET_STATUS_LOG
                            statusLogEty.Add();
                            // The status log is keyed by the delivery master's id. Its 0-to-2
                            // transition matches the OPER_STATUS of 2 written on the master.
                            statusLogEty.CurrentRow[DtSheetStatusLog.LOG_ID] = seqList["S_DT_SHEET_STATUS_LOG"].NextValue;
                            statusLogEty.CurrentRow[DtSheetStatusLog.MASTER_ID] = _MASTER_ID;
                            statusLogEty.CurrentRow[DtSheetStatusLog.START_OPER_STATUS] = "0";
                            statusLogEty.CurrentRow[DtSheetStatusLog.END_OPER_STATUS] = "2";
                            statusLogEty.CurrentRow[DtSheetStatusLog.CREATE_BY] = _CREATE_BY;
                            statusLogEty.CurrentRow[DtSheetStatusLog.CREATE_DATE] = newDate;
                            statusLogEty.CurrentRow[DtSheetStatusLog.UPDATE_BY] = _CREATE_BY;
                            statusLogEty.CurrentRow[DtSheetStatusLog.UPDATE_DATE] = newDate;
                            // For SAP code A1 and sheet code B2 the memo reads SAP[A1|B2], which
                            // ties the log entry to both codes.
                            statusLogEty.CurrentRow[DtSheetStatusLog.MEMO] = "SAP[" + _sapSheetCode + "|" + _SHEET_CODE + "]";
                            Entity etyDtSheetStatusLog = new Entity(statusLogEty.EntitySet);
                            etyDtSheetStatusLog.Save(gda);

                            #region 发货扫描
                            // Runs on the saved delivery master after its details and status log
                            // are written. It also runs before the query below reads detail rows
                            // by this sheet code.
                            Soldafen.Service.DBAccess.Delivery.BusiUtils.DOSDGenerate(etyDtSheetMaster.EntitySet, gda);
                            #endregion

                            #endregion

                            #region 发货出库

                            //1、DT_SHEET_MASTER
                            string _DOD_SHEET_CODE = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode("10061052", _CREATE_BY);
                            // A second master key from the same sequence, for the 10061052
                            // outbound sheet built next.
                            _DOD_MASTER_ID = seqList["S_DT_SHEET_MASTER"].NextValue;
                            doMaster.Add();//出库
                            doMaster.CurrentRow[DtSheetMaster.MASTER_ID] = _DOD_MASTER_ID;
                            doMaster.CurrentRow[DtSheetMaster.SHEET_TYPE] = "10061052";
                            doMaster.CurrentRow[DtSheetMaster.SHEET_CODE] = _DOD_SHEET_CODE;
                            // Direction and both storage ids are copied from the delivery master's
                            // in-memory row, so the two sheets always agree on them.
                            doMaster.CurrentRow[DtSheetMaster.IO_TYPE] = masterEty.CurrentRow[DtSheetMaster.IO_TYPE];
                            doMaster.CurrentRow[DtSheetMaster.TARGET_ID] = masterEty.CurrentRow[DtSheetMaster.STORAGE_ID];
                            doMaster.CurrentRow[DtSheetMaster.CREATE_ORG] = _ORG_ID;
                            doMaster.CurrentRow[DtSheetMaster.STORAGE_ID] = masterEty.CurrentRow[DtSheetMaster.STORAGE_ID];
                            doMaster.CurrentRow[DtSheetMaster.D_STORAGE_ID] = masterEty.CurrentRow[DtSheetMaster.D_STORAGE_ID];
                            // The outbound sheet names the delivery sheet as its voucher by id,
                            // type and code. This mirrors how the delivery sheet was linked to the
                            // SAP order.
                            doMaster.CurrentRow[DtSheetMaster.VOUCHER_ID] = masterEty.CurrentRow[DtSheetMaster.MASTER_ID];
                            doMaster.CurrentRow[DtSheetMaster.VOUCHER_TYPE] = masterEty.CurrentRow[DtSheetMaster.SHEET_TYPE];
                            doMaster.CurrentRow[DtSheetMaster.VOUCHER_CODE] = masterEty.CurrentRow[DtSheetMaster.SHEET_CODE];
                            doMaster.CurrentRow[DtSheetMaster.CREATE_BY] = _CREATE_BY;
                            doMaster.CurrentRow[DtSheetMaster.CREATE_DATE] = newDate;
                            doMaster.CurrentRow[DtSheetMaster.UPDATE_BY] = _CREATE_BY;
                            doMaster.CurrentRow[DtSheetMaster.UPDATE_DATE] = newDate;
                            Entity etyDtdoSheetMaster = new Entity(doMaster.EntitySet);
                            etyDtdoSheetMaster.Save(gda);

                            //2、DT_SHEET_DETAIL（关联发货扫描单据明细）
                            DataSet dsdoDetail = gda.Query(SqlText.selectDtSheetDetailForScan, _SHEET_CODE);
                            int doIndex = 1;
                            // Outbound line numbers restart at 1. If the query returns no rows,
                            // the outbound sheet is saved with no detail rows.
                            foreach (DataRow drdoDetail in dsdoDetail.Tables[0].Rows)
                            {
                                doDetail.Add();
                                doDetail.CurrentRow[DtSheetDetail.MASTER_ID] = _DOD_MASTER_ID;
                                doDetail.CurrentRow[DtSheetDetail.FLOW_ID] = seqList["S_DT_SHEET_DETAIL"].NextValue;
                                doDetail.CurrentRow[DtSheetDetail.ORDER_ID] = doIndex.ToString();
                                doDetail.CurrentRow[DtSheetDetail.ITEM_ID] = drdoDetail[DtSheetDetail.ITEM_ID];
                                doDetail.CurrentRow[DtSheetDetail.ITEM_CODE] = drdoDetail[DtSheetDetail.ITEM_CODE];
                                doDetail.CurrentRow[DtSheetDetail.ITEM_NAME] = drdoDetail[DtSheetDetail.ITEM_NAME];
                                doDetail.CurrentRow[DtSheetDetail.REAL_QTY] = drdoDetail[DtSheetDetail.REAL_QTY];
                                doDetail.CurrentRow[DtSheetDetail.VALID_PRICE] = drdoDetail[DtSheetDetail.VALID_PRICE];
                                // PARENT_FLOW_ID keeps each outbound line's link to the scanned
                                // source row it was copied from.
                                doDetail.CurrentRow[DtSheetDetail.PARENT_FLOW_ID] = drdoDetail[DtSheetDetail.FLOW_ID];
                                doDetail.CurrentRow[DtSheetDetail.SPEC] = drdoDetail[DtSheetDetail.SPEC];
                                doDetail.CurrentRow[DtSheetDetail.TAX] = drdoDetail[DtSheetDetail.TAX];
                                doDetail.CurrentRow[DtSheetDetail.RETURN_RATE] = drdoDetail[DtSheetDetail.RETURN_RATE];
                                doDetail.CurrentRow[DtSheetDetail.AVG_COST] = drdoDetail[DtSheetDetail.AVG_COST];
                                doDetail.CurrentRow[DtSheetDetail.V_AVG_COST] = drdoDetail[DtSheetDetail.V_AVG_COST];
                                doDetail.CurrentRow[DtSheetDetail.CREATE_BY] = _CREATE_BY;
                                doDetail.CurrentRow[DtSheetDetail.CREATE_DATE] = newDate;
                                doDetail.CurrentRow[DtSheetDetail.UPDATE_BY] = _CREATE_BY;
                                doDetail.CurrentRow[DtSheetDetail.UPDATE_DATE] = newDate;
                                doIndex++;
                            }
                            // Saved in one call after the loop, like the delivery details.
                            Entity etyDtdoSheetDetail = new Entity(doDetail.EntitySet);
                            etyDtdoSheetDetail.Save(gda);

                            //3、DT_SHEET_STATUS_LOG
                            gda.Execute(SqlText.insertDtSheetStatusLog.ToUpper(), _DOD_MASTER_ID, "0", "0", _CREATE_BY, _CREATE_BY);

                            #endregion

                            //发货完成
                            Soldafen.Service.DBAccess.Delivery.BusiUtils.DODCSave(doMaster.EntitySet, gda);
                            //发货扫描完成
                            Soldafen.Service.DBAccess.Delivery.BusiUtils.DOSDAudit(etyDtSheetMaster.EntitySet, gda);

                            // The last step inside the using block. Nothing written through gda
                            // above is completed unless every earlier call has returned normally.
                            gda.Complete();
                            ret = true;

                            // Written after Complete and without gda, so this sync-log entry is
                            // not part of the transaction above. It uses the delivery sheet's type
                            // and code, not the outbound sheet's.
                            BusiUtils.SaveSheetSyncLog(_SHEET_TYPE, _SHEET_CODE, "1", "SAP同步生成");
                            // The success response carries the delivery sheet code, the same value
                            // the 1011 duplicate response carries on a repeated call.
                            this.Result = BusiManage.ResponseResult("0000", "成功", _SHEET_CODE, true);
                        }
                        // Reached only when the using block ends normally. An exception skips this
                        // and goes straight to the catch.
                        seqList = null;
                    }
                }
            }
            catch (Exception E)
            {
                // Only the exception message reaches the response. Any failure in parsing,
                // lookups, saves or the Delivery helpers ends here.
                this.Result = BusiManage.ResponseResult("1009", "系统级别异常:" + E.Message);

                valflag = false;
            }

            // Failures that reach this point are written to both the normal and error files
            // directly through Utils.SaveLog, whatever the two level properties hold.
            if (!valflag)
            {
                Utils.SaveLog(LogDir, LogFileName, _Result);
                Utils.SaveLog(LogDir, ErrLogFileName, _Result);
            }
            return ret;
        }


        /// <summary>
        /// The fields hold only strings, so disposal does nothing except suppress finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

    }
}
