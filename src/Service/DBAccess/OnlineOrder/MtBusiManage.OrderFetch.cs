/*
 * Pulls orders and refunds from a takeaway platform's open API into local order tables, and
 * reverses stored orders, for one id or for a batch of ids separated by commas or pipes. The batch
 * entry points split the id list, run the single-item method for each id and join the response
 * strings. The single-item methods get app credentials from GetAppSecret or from the GM_MT_ACCT
 * account linked to the shop's brand. They then call an MtHelper request, parse the JSON reply and
 * pass the data to SaveOrder, RefundPush or the data-access OrderReverse overload. Each method
 * that calls MtHelper makes a fresh upper-case GUID that is both the request id and the key for
 * its SaveMtOrderLog and SaveMtOrderErrLog rows. Those methods, OrderReverse and the daily batch
 * catch exceptions, log them and return a Faild response string, except GetShopOrderDaySeq, which
 * returns 0.
 */
using System;
using System.Linq;
using TWays.Data;
using System.Data;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class MtBusiManage
    {
        /// <summary>
        /// 批量获取改单
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="appSecret"></param>
        /// <param name="operDate"></param>
        /// <param name="orgCodes"></param>
        /// <returns></returns>
        public static string BatchGetAfterSaleOrdersByDay(string appID, string appSecret, string operDate, string orgCodes = "")
        {            
            // The GUID only keys this run's own log rows; it is not passed to the per-shop calls
            // below.
            string requestId = Guid.NewGuid().ToString().ToUpper();//可以重复
            string insertId = requestId;
            string errMsg = string.Empty;
            string backMsg = string.Empty;
            string key = string.Empty;
            string shopOrgCode = string.Empty;
            // Rows for this run are filed under this fixed name rather than under the method's own
            // name.
            string funName = "BatchGetAllShopOrderId";
            int succCount = 0;
            int failCount = 0;
            string succMsg = string.Empty;
            string failMsg = string.Empty;
            try
            {
                // orgCodes is passed straight to GetMtShop; the loop below needs only an ORG_CODE
                // column in the first table.
                DataSet ds = GetMtShop(orgCodes);

                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        shopOrgCode = Utils.ToString(ds.Tables[0].Rows[i]["ORG_CODE"]);
                        // Each shop's reply must be a JSON object with errno and error fields, and
                        // errno "0" counts as success. A reply that is not a JSON object throws
                        // into the catch, which drops the remaining shops and replaces the counts
                        // gathered so far with the exception message.
                        key = BatchGetAfterSaleOrdersByShopDay(appID, appSecret, shopOrgCode, operDate);
                        Newtonsoft.Json.Linq.JObject shopOrderObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(key);
                        if (Utils.ToString(shopOrderObj["errno"]) == "0")
                        {
                            // Error texts are appended with no separator, so each shop's message
                            // runs straight into the next in the summary.
                            succMsg += Utils.ToString(shopOrderObj["error"]);
                            succCount++;
                        }
                        else
                        {
                            failMsg += Utils.ToString(shopOrderObj["error"]);
                            failCount++;
                        }
                    }
                    // Example: three shops with two successes and one failure give 成功了[2]条
                    // followed by the two success texts, then 失败了[1]条 followed by the failure
                    // text.
                    backMsg = string.Format("成功了[{0}]条，:{1}\r\n失败了[{2}]条,:{3}", succCount, succMsg, failCount, failMsg);
                    SaveMtOrderLog(funName, backMsg, insertId);
                }
                else
                {
                    backMsg = "未找到有权限的组织，任务退出！";
                    SaveMtOrderLog(funName, backMsg, insertId);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged twice under the same insertId, once as an error row with
                // an empty order id and once as a normal log row.
                errMsg = "系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(funName, errMsg, "", insertId);
                backMsg = errMsg;
                SaveMtOrderLog(funName, backMsg, insertId);
                return MtConstant.MtResponseResult(MtResultCode.Faild, errMsg);
            }

            // The overall result is Success when at least one shop succeeded. The no-shop path, a
            // run with zero successes and the exception path come back as Faild.
            return MtConstant.MtResponseResult(succCount > 0 ? MtResultCode.Success : MtResultCode.Faild, backMsg);
        }

        /// <summary>
        /// 批量退单
        /// </summary>
        /// <param name="sheetCode"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public static string BatchOrderReverse(string sheetCode, string reason)
        {
            string outSheetCode = string.Empty;
            string backMsg = string.Empty;

            // The string is split only when it holds a comma or a pipe; otherwise the whole
            // string, even an empty one, goes to OrderReverse unchanged. For example, "A,B||C"
            // yields A, B and C because empty entries are removed. sheetCode must not be null,
            // since Contains would throw and nothing here catches it.
            if (sheetCode.Contains(",") || sheetCode.Contains("|"))
            {
                string[] aryOrderId = sheetCode.Split(new char[2] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in aryOrderId)
                {
                    // Each piece is a complete response string from OrderReverse, and the pieces
                    // are joined with no delimiter, so the caller gets one response per id placed
                    // end to end.
                    outSheetCode += OrderReverse(item, reason);
                }
            }
            else outSheetCode += OrderReverse(sheetCode, reason);

            return outSheetCode;
        }

        /// <summary>
        /// 退单
        /// </summary>
        /// <param name="sheetCode"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        private static string OrderReverse(string sheetCode, string reason)
        {
            string outSheetCode = string.Empty;
            string backMsg = string.Empty;

            try
            {
                // Each sheet gets its own data-access object, which is opened and disposed within
                // this call.
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    da.Open(true);

                    // The overload that takes the data-access object does the reversal and reports
                    // the new sheet code through outSheetCode. Complete is called only when it
                    // returns true, so on false or on an exception the object is disposed without
                    // Complete.
                    bool suc = OrderReverse(da, sheetCode, reason, out outSheetCode);
                    if (suc)
                    {
                        da.Complete();
                        backMsg = MtConstant.MtResponseResult(MtResultCode.Success, "[" + sheetCode + "]退单号：" + outSheetCode);
                    }
                    else
                    {
                        backMsg = MtConstant.MtResponseResult(MtResultCode.Faild, "[" + sheetCode + "]退单失败");
                        // Both failure branches pass sheetCode as the order id and also as the log
                        // key, because this method makes no request GUID.
                        SaveMtOrderErrLog("OrderReverseErr", backMsg, sheetCode, sheetCode);
                    }
                }
            }
            catch (Exception ex)
            {
                backMsg = MtConstant.MtResponseResult(MtResultCode.Faild, "[" + sheetCode + "]退单失败，" + ex.Message);
                SaveMtOrderErrLog("OrderReverseErr", backMsg, sheetCode, sheetCode);
            }
            // The result is always a single MtResponseResult string: Success with the new sheet
            // code, or Faild with a reason.
            return backMsg;
        }
        
        /// <summary>
        /// 批量获取订单退单
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="appID"></param>
        /// <returns></returns>
        public static string BatchGetSaveOrderRefund(string orderId, string appID = "5510")
        {
            string backMsg = string.Empty;
            string outOrderId = string.Empty;

            // Same splitting rule as BatchOrderReverse: comma or pipe separators, empty entries
            // dropped, results joined without a delimiter, and a null orderId throws.
            if (orderId.Contains(",") || orderId.Contains("|"))
            {
                string[] aryOrderId = orderId.Split(new char[2] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in aryOrderId)
                {
                    outOrderId += GetSaveOrderRefund(item, appID);
                }
            }
            else outOrderId += GetSaveOrderRefund(orderId, appID);

            return outOrderId;
        }

        /// <summary>
        /// 批量获取订单
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="appID"></param>
        /// <returns></returns>
        public static string BatchGetSaveOrder(string orderId, string appID = "5510")
        {
            string backMsg = string.Empty;
            string outOrderId = string.Empty;

            // Each id goes through GetSaveOrder(orderId, appID), so the app secret is looked up
            // again for every id in the batch.
            if (orderId.Contains(",") || orderId.Contains("|"))
            {
                string[] aryOrderId = orderId.Split(new char[2] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in aryOrderId)
                {
                    outOrderId += GetSaveOrder(item, appID);
                }
            }
            else outOrderId += GetSaveOrder(orderId, appID);

            return outOrderId;
        }

        /// <summary>
        /// 通过订单获取订单详情并保存
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="appID"></param>
        /// <returns></returns>
        internal static string GetSaveOrder(string orderId, string appID = "5510")
        {
            // A null or empty secret means there is no app record, and the call returns the
            // single-argument 无应用信息 response without any request or log row.
            string appSecret = GetAppSecret(appID);
            if(!string.IsNullOrEmpty(appSecret))
                return GetSaveOrder(appID, appSecret, orderId);
            else return MtConstant.MtResponseResult("无应用信息");
        }

        /// <summary>
        /// 获取门店当天最新的订单流水号，并拉取订单
        /// </summary>
        /// <param name="orgCode"></param>
        /// <param name="operDate"></param>
        /// <param name="daySeq"></param>
        /// <returns></returns>
        internal static string GetOrderByShopDaySeq(string orgCode, string operDate, string daySeq)
        {
            // Single quotes in orgCode are doubled and null becomes empty so the value fits inside
            // the SQL literal. The query selects only accounts with STATUS = 1 whose BRAND_ID
            // matches the shop's brand.
            string sql = @"SELECT ACCT.*  FROM GM_MT_ACCT ACCT, GM_ORG GOR WHERE ACCT.BRAND_ID = GOR.BRAND_ID AND ACCT.STATUS = 1 AND GOR.ORG_CODE ='" + (orgCode ?? string.Empty).Replace("'", "''") + "'";
            DataSet ds = null;
            using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {
                ds = da.Query(sql);
            }
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is used; with no ORDER BY, the database decides which account
                // is used when a brand has several active ones.
                string appSecret = Utils.ToString(ds.Tables[0].Rows[0]["APP_SECRET"]);
                string appID = Utils.ToString(ds.Tables[0].Rows[0]["APP_ID"]);
                return GetOrderByShopDaySeq(appID, appSecret, orgCode, operDate, daySeq);
            }
            else
            {
                return MtConstant.MtResponseResult("无应用信息");
            }
        }

        /// <summary>
        /// 通过订单获取订单详情并保存
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public static string GetSaveOrder(string appID, string appSecret, string orderId)
        {
            // The same GUID is sent to MtHelper as the request id and is also used as the log key,
            // so a request can be matched to its log rows.
            string requestId = Guid.NewGuid().ToString().ToUpper();//可以重复
            string insertId = requestId;
            string errMsg = string.Empty;
            string backMsg = string.Empty;
            string backStr = string.Empty;
            string status = string.Empty;
            bool isSave = false;
            // url is used only as the log key and inside messages; MtHelper builds the actual
            // request.
            string url = "https://waimaiopen.meituan.com/api/v1/order/getOrderDetail";

            try
            {
                string jsonStr = MtHelper.OrderGetOrderDetail(appID, appSecret, requestId, orderId);

                if (!string.IsNullOrEmpty(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject jsonObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonStr);
                    // An empty error field signals success; a non-empty one is itself parsed as a
                    // JSON object with code and msg fields.
                    string error = Utils.ToStringNew(jsonObj["error"]);  
                     
                    if (string.IsNullOrEmpty(error))
                    {
                        string data = Utils.ToStringNew(jsonObj["data"]);

                        // If data does not hold a JSON object, the cast or the status lookup below
                        // throws, and the catch reports it as a system exception.
                        Newtonsoft.Json.Linq.JObject orderObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(data);

                        string operStatus = Utils.ToString(orderObj["status"]);
                        // The status text is used only in the log message; SaveOrder receives the
                        // whole order object.
                        status = GetOrderStatus(operStatus);

                        backStr = SaveOrder(url, orderObj, insertId);

                        // Success requires an exact string match with the ok response built by
                        // MtResponseResult, so any other text returned by SaveOrder counts as a
                        // failure.
                        isSave = backStr == MtConstant.MtResponseResult("ok");
                        backMsg = string.Format("拉取订单[{0}]保存返回[{1}]", orderId, isSave ? "成功" : "失败") + backStr + "，当前订单状态：" + status;
                        SaveMtOrderLog(url, backMsg, insertId);
                    }
                    else//正常获取美团OpenAPI，返回异常
                    {
                        Newtonsoft.Json.Linq.JObject errorObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(error);

                        string errNo = Utils.ToString(errorObj["code"]);
                        string errMsgDes = Utils.ToString(errorObj["msg"]);
                        errMsg = "调用美团接口" + url + "返回错误:" + errNo + "|" + errMsgDes;
                        SaveMtOrderErrLog(url, errMsg, orderId, insertId);
                        backMsg = errMsg;
                        SaveMtOrderLog(url, backMsg, insertId);
                    }
                }
                else
                {
                    errMsg = "订单[" + orderId + "]调用美团接口" + url + "返回数据为空";
                    SaveMtOrderErrLog(url, errMsg, orderId, insertId);
                    backMsg = errMsg;
                    SaveMtOrderLog(url, backMsg, insertId);
                }
            }
            catch (Exception ex)
            {
                errMsg = "订单[" + orderId + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(url, errMsg, orderId, insertId);
                backMsg = errMsg;
                SaveMtOrderLog(url, backMsg, insertId);
            }

            // isSave is set only on the SaveOrder path, so an API error, an empty reply and an
            // exception all return Faild with their message.
            return MtConstant.MtResponseResult(isSave ? MtResultCode.Success : MtResultCode.Faild, backMsg);
        }

        /// <summary>
        /// 通过订单获取订单退单详情保存
        /// </summary>
        /// <param name="orderId">美团WaiMai-Id</param>
        /// <returns></returns>
        public static string GetSaveOrderRefund(string orderId, string appID = "5510")
        {
            // This GUID and url serve only the error row written when no secret is found; the
            // three-argument overload makes its own.
            string requestId = Guid.NewGuid().ToString().ToUpper();//可以重复
            string insertId = requestId;
            string url = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/getOrderRefundDetail";
            string errMsg = string.Empty;
            string appSecret = GetAppSecret(appID);
            if (!string.IsNullOrEmpty(appSecret))
                return GetSaveOrderRefund(appID, appSecret, orderId);
            else
            {
                errMsg = "订单[" + orderId + "]美团应用信息未设置";
                SaveMtOrderErrLog(url, errMsg, orderId, insertId);
                return MtConstant.MtResponseResult(MtResultCode.Faild, errMsg);
            }
        }

        /// <summary>
        /// 通过订单获取订单退单详情保存
        /// </summary>
        /// <param name="orderId">美团WaiMai-Id</param>
        /// <returns></returns>
        public static string GetSaveOrderRefund(string appID, string appSecret, string orderId)
        {
            string requestId = Guid.NewGuid().ToString().ToUpper();//可以重复
            string insertId = requestId;
            string errMsg = string.Empty;
            string backMsg = string.Empty;
            string backStr = string.Empty;
            string status = string.Empty;
            bool isSave = false;
            string url = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/getOrderRefundDetail";

            try
            {
                string jsonStr = MtHelper.GetOrderRefundDetail(appID, appSecret, requestId, orderId);
                // backMsg is still empty here, so this row records only the url under insertId
                // before the reply is examined.
                SaveMtOrderLog(url, backMsg, insertId);
                if (!string.IsNullOrEmpty(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject jsonObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonStr);
                    string error = Utils.ToStringNew(jsonObj["error"]);

                    if (string.IsNullOrEmpty(error))
                    {
                        string data = Utils.ToStringNew(jsonObj["data"]);
                        string succList = Utils.ToString(jsonObj["success_list"]);

                        // data must be a JSON array of refund records; an empty value or the
                        // literal [] is treated as no refund found and logged as an error with an
                        // empty order id.
                        if (!string.IsNullOrEmpty(data) && !data.Equals("[]"))
                        {
                            Newtonsoft.Json.Linq.JArray jobjECList = Newtonsoft.Json.Linq.JArray.Parse(data);

                            // Each element is cast to JObject, so an element that is not an object
                            // throws and ends the whole loop through the catch.
                            foreach (Newtonsoft.Json.Linq.JObject jobj in jobjECList)
                            {                                
                                string reqRefundId = Utils.ToString(jobj["refund_id"]);
                                string reqRefundType = Utils.ToString(jobj["refund_type"]);
                                string reqCtime = Utils.ToString(jobj["ctime"]);
                                string reqUtime = Utils.ToString(jobj["utime"]);
                                string reqResType = Utils.ToString(jobj["res_type"]);
                                string reqIsReturnGoods = Utils.ToString(jobj["is_return_goods"]);
                                string reqApplyOpUserType = Utils.ToString(jobj["apply_op_user_type"]);
                                string reqApplyType = Utils.ToString(jobj["apply_type"]);
                                string reqResReason = Utils.ToString(jobj["res_reason"]);
                                string reqApplyReason = Utils.ToString(jobj["apply_reason"]);
                                string reqMoney = Utils.ToString(jobj["money"]);
                                string reqPictures = Utils.ToString(jobj["pictures"]);
                                string reqServiceType = Utils.ToString(jobj["service_type"]);
                                string reqStatus = Utils.ToString(jobj["status"]);
                                string reqLogisticsInfo = Utils.ToStringNew(jobj["logistics_info"]);
                                string reqIncmpCode = Utils.ToString(jobj["incmp_code"]);
                                string reqIncmpModules = Utils.ToString(jobj["incmp_modules"]);
                                string reqFood = Utils.ToStringNew(jobj["food"]);
                                string reqwmAppRetailForOrderPartRefundList = Utils.ToStringNew(jobj["wmAppRetailForOrderPartRefundList"]);

                                // refundObj is rebuilt for each record from that record's fields
                                // plus app_id and order_id, with is_can_return_goods, is_appeal
                                // and notify_type left empty.
                                Newtonsoft.Json.Linq.JObject refundObj = new Newtonsoft.Json.Linq.JObject();
                                refundObj.Add("app_id", appID);
                                refundObj.Add("order_id", orderId);
                                refundObj.Add("refund_id", reqRefundId);
                                refundObj.Add("ctime", reqCtime);
                                refundObj.Add("res_type", reqResType);
                                refundObj.Add("is_return_goods", reqIsReturnGoods);
                                refundObj.Add("is_can_return_goods", "");
                                refundObj.Add("is_appeal", "");
                                refundObj.Add("service_type", reqServiceType);
                                refundObj.Add("status", reqStatus);
                                refundObj.Add("apply_op_user_type", reqApplyOpUserType);
                                refundObj.Add("incmp_code", reqIncmpCode);
                                refundObj.Add("notify_type", "");
                                // reason carries the record's apply_reason, not its res_reason.
                                refundObj.Add("reason", reqApplyReason);
                                refundObj.Add("pictures", reqPictures);
                                refundObj.Add("logistics_info", reqLogisticsInfo);
                                refundObj.Add("incmp_modules", reqIncmpModules);

                                #region 订单再处理
                                if (reqRefundType.Equals("1")) // 全额退款
                                {
                                    // status joins three looked-up texts with a pipe (applicant
                                    // type, result type with an empty notify type, and
                                    // return-goods state) and is used only in the log message.
                                    status = GetApplyOpUserType(reqApplyOpUserType) + "|" + GetNotifyTypeResType("", reqResType) + "|" + GetReturnGoodsStatus(reqStatus);
                                    // When food is empty, the retail part-refund list is sent in
                                    // its place.
                                    refundObj.Add("food", string.IsNullOrEmpty(reqFood) ? reqwmAppRetailForOrderPartRefundList : reqFood);
                                    refundObj.Add("money", reqMoney);

                                    // Full refunds pass "0" and partial refunds pass "1" as the
                                    // fourth argument to RefundPush; apart from that and the log
                                    // text, the two branches build the same object.
                                    backStr = RefundPush(url, refundObj, insertId, "0", true);

                                    // isSave is overwritten by every full or partial record, so
                                    // with several refunds the final result reflects only the last
                                    // such record.
                                    isSave = backStr == MtConstant.MtResponseResult("ok");
                                    backMsg = string.Format("订单[{0}]全额退款,保存返回[{1}]", orderId, isSave ? "成功" : "失败") + backStr + "，当前退单状态：" + status;
                                    SaveMtOrderLog(url, backMsg, insertId);
                                }
                                else if (reqRefundType.Equals("2")) // 部分退款
                                {
                                    status = GetApplyOpUserType(reqApplyOpUserType) + "|" + GetNotifyTypeResType("", reqResType) + "|" + GetReturnGoodsStatus(reqStatus);
                                    refundObj.Add("food", string.IsNullOrEmpty(reqFood) ? reqwmAppRetailForOrderPartRefundList : reqFood);
                                    refundObj.Add("money", reqMoney);

                                    backStr = RefundPush(url, refundObj, insertId, "1", true);

                                    isSave = backStr == MtConstant.MtResponseResult("ok");
                                    backMsg = string.Format("订单[{0}]部分退款,退单[{1}],保存返回[{2}]", orderId, reqRefundId, isSave ? "成功" : "失败") + backStr + "，当前退单状态：" + status;
                                    SaveMtOrderLog(url, backMsg, insertId);
                                }
                                else if (reqRefundType.Equals("3")) // 退差价
                                {
                                    // Types 3 and 5 are logged and skipped without touching
                                    // isSave. Any other type matches no branch, so it gets no push
                                    // and no log row.
                                    backMsg = string.Format("订单[{0}]退差价,退单[{1}],不处理，跳过", orderId, reqRefundId);
                                    SaveMtOrderLog(url, backMsg, insertId);
                                }
                                else if (reqRefundType.Equals("5")) // 按金额灵活退
                                {
                                    backMsg = string.Format("订单[{0}]按金额灵活退,退单[{1}],不处理，跳过", orderId, reqRefundId);
                                    SaveMtOrderLog(url, backMsg, insertId);
                                }
                                #endregion
                            }
                        }
                        else
                        {
                            errMsg = "订单[" + orderId + "]调用美团接口" + url + "未拉取到退单";
                            SaveMtOrderErrLog(url, errMsg, "", insertId);
                            backMsg = errMsg;
                            SaveMtOrderLog(url, backMsg, insertId);
                        }
                    }
                    else//正常获取美团OpenAPI，返回异常
                    {
                        // As in GetSaveOrder, a non-empty error field is parsed as an object with
                        // code and msg fields.
                        Newtonsoft.Json.Linq.JObject errorObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(error);

                        string errNo = Utils.ToString(errorObj["code"]);
                        string errDesc = Utils.ToString(errorObj["msg"]);
                        errMsg = "调用美团接口" + url + "返回错误:" + errNo + "|" + errDesc;
                        SaveMtOrderErrLog(url, errMsg, orderId, insertId);
                        backMsg = errMsg;
                        SaveMtOrderLog(url, backMsg, insertId);
                    }
                }
                else
                {
                    errMsg = "订单[" + orderId + "]调用美团接口" + url + "返回数据为空";
                    SaveMtOrderErrLog(url, errMsg, "", insertId);
                    backMsg = errMsg;
                    SaveMtOrderLog(url, backMsg, insertId);
                }
            }
            catch (Exception ex)
            {
                errMsg = "订单[" + orderId + "]系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(url, errMsg, orderId, insertId);
                backMsg = errMsg;
                SaveMtOrderLog(url, backMsg, insertId);
                return MtConstant.MtResponseResult(MtResultCode.Faild, errMsg);
            }

            // A reply that holds only skipped refund types returns Faild, because isSave stays
            // false.
            return MtConstant.MtResponseResult(isSave?MtResultCode.Success:MtResultCode.Faild ,backMsg);
        }

        /// <summary>
        /// 获取门店当天最新的订单流水号
        /// </summary>
        /// <param name="orgCode">门店代码</param>
        /// <returns></returns>
        public static int GetShopOrderDaySeq(string appID, string appSecret, string orgCode)
        {
            // 0 is both the starting value and the result on every failure path, so a caller
            // cannot tell a failed lookup from a sequence of 0.
            int shopDaySeq = 0;
            string requestId = Guid.NewGuid().ToString().ToUpper();//可以重复
            string insertId = requestId;
            string errMsg = string.Empty;
            string url = "https://waimaiopen.meituan.com/api/v1/order/getOrderDaySeq";
            string backMsg = string.Empty;

            try
            {
                string jsonStr = MtHelper.GetOrderDaySeq(appID, appSecret, requestId, orgCode);
                SaveMtOrderLog(url, backMsg, insertId);
                if (!string.IsNullOrEmpty(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject jsonObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonStr);
                    string errorOb = Utils.ToStringNew(jsonObj["error"]);

                    if (string.IsNullOrEmpty(errorOb))
                    {
                        string dataOb = Utils.ToStringNew(jsonObj["data"]);
                        Newtonsoft.Json.Linq.JObject dataObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(dataOb);

                        string rcode = Utils.ToString(dataObj["result"]);
                        string day_sec = Utils.ToString(dataObj["day_seq"]);
                        // Convert.ToInt32 throws on a non-numeric day_seq; the catch logs it and
                        // the result stays 0.
                        shopDaySeq = Convert.ToInt32(day_sec);
                        
                        backMsg = string.Format("店铺[{0}]当日最新的订单流水号为[{1}]", orgCode, shopDaySeq);
                        SaveMtOrderLog(url, backMsg, insertId);
                    }
                    else
                    {
                        Newtonsoft.Json.Linq.JObject errorObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(errorOb);
                        string errNo = Utils.ToString(errorObj["code"]);
                        string errMsgDes = Utils.ToString(errorObj["msg"]);
                        errMsg = "调用美团接口" + url + "返回错误:" + errNo + "|" + errMsgDes;
                        SaveMtOrderErrLog(url, errMsg, "", insertId);
                        backMsg = errMsg;
                        SaveMtOrderLog(url, backMsg, insertId);
                    }
                }
                else
                {
                    errMsg = "调用美团接口" + url + "返回数据为空";
                    SaveMtOrderErrLog(url, errMsg, "", insertId);
                    backMsg = errMsg;
                    SaveMtOrderLog(url, backMsg, insertId);
                }
            }
            catch (Exception ex)
            {
                errMsg = "系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(url, errMsg, "", insertId);
                backMsg = errMsg;
                SaveMtOrderLog(url, backMsg, insertId);
            }

            return shopDaySeq;
        }

        /// <summary>
        /// 获取门店当天最新的订单流水号，并拉取订单
        /// </summary>
        /// <param name="orgCode"></param>
        /// <param name="operDate"></param>
        /// <param name="daySeq"></param>
        /// <returns></returns>
        public static string GetOrderByShopDaySeq(string appID, string appSecret, string orgCode, string operDate, string daySeq)
        {            
            string requestId = Guid.NewGuid().ToString().ToUpper();//可以重复
            string insertId = requestId;
            string errMsg = string.Empty;
            string backMsg = string.Empty;
            string backStr = string.Empty;
            string url = "https://waimaiopen.meituan.com/api/v1/order/getOrderIdByDaySeq";
            bool isDeal = false;

            try
            {
                // operDate must parse as a date; it is sent to the API in an eight-digit
                // year-month-day form. A value that cannot be parsed throws into the catch, and
                // the method returns Faild.
                string day = Convert.ToDateTime(operDate).ToString("yyyyMMdd");
                string jsonStr = MtHelper.GetOrderIdByDaySeq(appID, appSecret, requestId, orgCode, day, daySeq);
                // The raw reply is logged before any check, so even an empty reply leaves a row
                // under this url.
                backMsg = "调用美团接口" + url + "返回:" + jsonStr;
                SaveMtOrderLog(url, backMsg, insertId);

                if (!string.IsNullOrEmpty(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject jsonObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonStr);
                    string error = Utils.ToStringNew(jsonObj["error"]);

                    if (string.IsNullOrEmpty(error))
                    {
                        string data = Utils.ToStringNew(jsonObj["data"]);
                        Newtonsoft.Json.Linq.JObject orderObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(data);

                        string ocode = Utils.ToString(orderObj["result"]);
                        // order_id from data is the platform order id that the local tables are
                        // searched for below.
                        string outSheetCode = Utils.ToString(orderObj["order_id"]);
                        using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                        {
                            // The old-table query runs first, and an order found there is skipped
                            // without checking the current table. da.Query must return a DataSet
                            // with at least one table, because Tables[0] is read without a check.
                            DataSet ds = da.Query(MtSqlText.selectMtOrderMasterOld, outSheetCode);
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                DataSet dsOrder = da.Query(MtSqlText.selectMtOrderMaster, outSheetCode);
                                if (dsOrder.Tables[0].Rows.Count > 0)
                                {
                                    // Only the first matching master row is examined.
                                    DataRow dr = dsOrder.Tables[0].Rows[0];
                                    string outMasterId = Utils.ToString(dr[OtMtordernMaster.MASTER_ID]);
                                    string outOperStatus = Utils.ToString(dr[OtMtordernMaster.OPER_STATUS]);
                                    string outStatus = Utils.ToString(dr[OtMtordernMaster.STATUS]);
                                    // The two operation status values compared here are the ones
                                    // the else branch logs as 已完结. Any other value, including an
                                    // empty one, triggers a fresh fetch through GetSaveOrder.
                                    if (outOperStatus != "30161004" && outOperStatus != "30161005")
                                    {
                                        backStr = GetSaveOrder(appID, appSecret, outSheetCode);
                                        // isDeal comes from a substring check for 成功 in
                                        // GetSaveOrder's response, not from its result code.
                                        isDeal = backStr.Contains("成功");
                                        backMsg = string.Format("店铺[{0}]订单[{1}]已存在，且状态未完结，更新{2}", orgCode, outSheetCode, isDeal ? "成功" : "失败");
                                        SaveMtOrderLog(url, backMsg, insertId);
                                    }
                                    else
                                    {
                                        backMsg = string.Format("店铺[{0}]订单[{1}]已存在，且状态已完结，跳过", orgCode, outSheetCode);
                                        SaveMtOrderLog(url, backMsg, insertId);
                                    }
                                }
                                else
                                {
                                    // An order found in neither table is fetched and saved as new.
                                    backStr = GetSaveOrder(appID, appSecret, outSheetCode);
                                    isDeal = backStr.Contains("成功");
                                    backMsg = string.Format("店铺[{0}]订单[{1}]不存在，保存该订单{2}", orgCode, outSheetCode, isDeal ? "成功" : "失败");
                                    SaveMtOrderLog(url, backMsg, insertId);
                                }
                            }
                            else
                            {
                                backMsg = string.Format("店铺[{0}]订单[{1}]在旧表已存在，跳过", orgCode, outSheetCode);
                                SaveMtOrderLog(url, backMsg, insertId);
                            }
                        }
                        backStr = MtConstant.MtResponseResult(backMsg);
                    }
                    else
                    {
                        Newtonsoft.Json.Linq.JObject errorObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(error);

                        string errNo = Utils.ToString(errorObj["code"]);
                        string errMsgDes = Utils.ToString(errorObj["msg"]);
                        errMsg = "调用美团接口" + url + "返回错误:" + errNo + "|" + errMsgDes;
                        SaveMtOrderErrLog(url, errMsg, "", insertId);
                        backMsg = errMsg;
                        SaveMtOrderLog(url, backMsg, insertId);
                    }
                }
                else
                {
                    errMsg = "调用美团接口" + url + "返回数据为空";
                    SaveMtOrderErrLog(url, errMsg, "", insertId);
                    backMsg = errMsg;
                    SaveMtOrderLog(url, backMsg, insertId);
                }
            }
            catch (Exception ex)
            {
                errMsg = "系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(url, errMsg, "", insertId);
                backMsg = errMsg;
                SaveMtOrderLog(url, backMsg, insertId);
                return MtConstant.MtResponseResult(MtResultCode.Faild, errMsg);
            }

            // Skipped orders, whether found in the old table or already finished, leave isDeal
            // false, so they return Faild with the skip message. Only a GetSaveOrder reply
            // containing 成功 gives Success.
            return MtConstant.MtResponseResult(isDeal ? MtResultCode.Success : MtResultCode.Faild, backMsg);
        }

    }
}
