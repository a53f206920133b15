/*
 * Pulls Meituan takeaway orders and after-sale refunds for shops into the local order tables. The
 * public wrappers look up the app secret and forward to the workers. Per-shop workers ask the API
 * for order ids by day sequence, either in pages or over a given range. Each id is checked against
 * the old table first and then the new table, and GetSaveOrder is called to save it or refresh it.
 * Batch methods loop over the shops from GetMtShop and add up each shop's JSON result by its
 * errno. The after-sale pull follows the vernier cursor. Every step is logged under one guid per
 * call, and exceptions become a failure result.
 */
using System;
using System.Linq;
using TWays.Data;
using Newtonsoft.Json;
using System.Data;
using Newtonsoft.Json.Linq;
using Soldafen.OnlineOrder;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <summary>
    /// 美团的API
    /// </summary>
    public partial class MtBusiManage
    {
        #region  常用处理
        /// <summary>
        /// Joins three parts with no separators: the label for deal_op_type, then the label for
        /// reason_code, then the raw reason text. A code that is not listed adds nothing. For
        /// example, ("1102", "1", "x") gives "1 - 用户1102 - 用户取消，商家确认前取消x", and an unknown pair
        /// gives just "x".
        /// </summary>
        private static String GetCancelMsg(String reason_code, String deal_op_type, String reason)
        {
            String cancelMsg = string.Empty;
            // These are separate ifs on one variable, so at most one of them matches and adds an
            // operator label.
            if (deal_op_type == "1") cancelMsg += "1 - 用户";
            if (deal_op_type == "2") cancelMsg += "2 - 商家端";
            if (deal_op_type == "3") cancelMsg += "3 - 客服";
            if (deal_op_type == "4") cancelMsg += "4 - BD";
            if (deal_op_type == "5") cancelMsg += "5 - 系统";
            if (deal_op_type == "6") cancelMsg += "6 - 开放平台";

            // This is an else-if chain, so at most one reason label is added.
            if (reason_code == "1001") cancelMsg += "1001 - 系统取消，超时未确认";
            else if (reason_code == "1002") cancelMsg += "1002 - 系统取消，在线支付订单15分钟未支付";
            else if (reason_code == "1101") cancelMsg += "1101 - 用户取消，在线支付中取消";
            else if (reason_code == "1102") cancelMsg += "1102 - 用户取消，商家确认前取消";
            else if (reason_code == "1103") cancelMsg += "1103 - 用户取消，用户退款取消";
            else if (reason_code == "1201") cancelMsg += "1201 - 客服取消，用户下错单";
            else if (reason_code == "1202") cancelMsg += "1202 - 客服取消，用户测试";
            else if (reason_code == "1203") cancelMsg += "1203 - 客服取消，重复订单";
            else if (reason_code == "1204") cancelMsg += "1204 - 客服取消，其他原因";
            else if (reason_code == "1301") cancelMsg += "1301 - 其他原因";
            else if (reason_code == "2001") cancelMsg += "2001 - APP方商家超时接单";
            else if (reason_code == "2002") cancelMsg += "2002 - APP方非顾客原因修改订单";
            else if (reason_code == "2003") cancelMsg += "2003 - APP方非顾客原因取消订单";
            else if (reason_code == "2004") cancelMsg += "2004 - APP方配送延迟";
            else if (reason_code == "2005") cancelMsg += "2005 - APP方售后投诉";
            else if (reason_code == "2006") cancelMsg += "2006 - APP方用户要求取消";
            else if (reason_code == "2007") cancelMsg += "2007 - APP方其他原因取消（未传code，默认为此原因）";
            else if (reason_code == "2008") cancelMsg += "2008 - 店铺太忙";
            else if (reason_code == "2009") cancelMsg += "2009 - 商品已售完";
            else if (reason_code == "2010") cancelMsg += "2010 - 地址无法配送";
            else if (reason_code == "2011") cancelMsg += "2011 - 店铺已打烊";
            else if (reason_code == "2012") cancelMsg += "2012 - 联系不上用户";
            else if (reason_code == "2013") cancelMsg += "2013 - 重复订单";
            else if (reason_code == "2014") cancelMsg += "2014 - 配送员取餐慢";
            else if (reason_code == "2015") cancelMsg += "2015 - 配送员送餐慢";
            else if (reason_code == "2016") cancelMsg += "2016 - 配送员丢餐、少餐、餐洒";
            // C# string concatenation treats a null reason as empty, so a null reason adds
            // nothing.
            cancelMsg += reason;
            return cancelMsg;
        }
        /// <summary>
        /// Only the two listed status codes get a text. Any other value, including null or empty,
        /// returns an empty string.
        /// </summary>
        private static String GetRefundOperStatusText(String refundOperStatusOld)
        {
            String text = string.Empty;
            if (refundOperStatusOld == "30171004") text = "退款成功";
            else if (refundOperStatusOld == "30171005") text = "取消";
            return text;
        }
        /// <summary>
        /// Writes to the MtServiceLog log under a category made of the method name plus today's
        /// date as yyyy-MM-dd, so each method starts a new log each day. Every line is tagged
        /// "[Err-" + orderId + guid + "]". Any exception from Utils.SaveLog is swallowed, so a
        /// logging failure can never stop a pull.
        /// </summary>
        private static void SaveMtOrderErrLog(String method, String msg, String orderId, String guid)
        {
            try
            {
                Utils.SaveLog("MtServiceLog", method + System.DateTime.Now.ToString("yyyy-MM-dd"), "[Err-" + orderId + guid + "]" + msg);
            }
            catch { }
        }
        /// <summary>
        /// Adds the prefix "pull-" to the category and passes an empty orderId. Normal progress
        /// lines therefore also carry the tag "[Err-" + guid + "]", and the shared guid ties all
        /// lines of one call together.
        /// </summary>
        private static void SaveMtOrderLog(String method, String msg, String guid)
        {
            SaveMtOrderErrLog("pull-" + method, msg, "", guid);
        }
        #endregion
        #region 拉单：内部调用
        /// <summary>
        /// 批量获取订单，今天
        /// </summary>
        /// <param name="orgCodes">orgcode,orgcode</param>
        internal static String BatchGetOrderToday(String orgCodes, String appID = "YOUR_MT_APP_ID")
        {
            // If GetAppSecret returns null or empty, this returns a "无应用信息" result and makes no
            // API call. A call with two string arguments binds to this overload, not to the public
            // (appID, appSecret, orgCodes) one, because C# prefers the candidate that leaves no
            // optional parameter out.
            var appSecret = GetAppSecret(appID);
            if (!string.IsNullOrEmpty(appSecret)) return BatchGetOrderToday(appID, appSecret, orgCodes); else return MtConstant.MtResponseResult("无应用信息");
        }
        #region 应用级的方法
        /// <summary>
        /// 批量获取订单，根据指定日期
        /// </summary>
        /// <param name="operDate">为空则默认为当天</param>
        /// <param name="orgCodes">orgcode,orgcode</param>
        internal static String BatchGetOrderByDay(String operDate, String orgCodes, String appID = "YOUR_MT_APP_ID")
        {
            // A call with three string arguments binds here rather than to the public
            // four-parameter overload. A missing secret returns "无应用信息" at once.
            var appSecret = GetAppSecret(appID);
            if (!string.IsNullOrEmpty(appSecret)) return BatchGetOrderByDay(appID, appSecret, operDate, orgCodes); else return MtConstant.MtResponseResult("无应用信息");
        }
        /// <summary>
        /// 批量获取售后订单
        /// </summary>
        internal static String BatchGetAfterSaleOrdersByDay(String operDate, String orgCodes, String appID = "YOUR_MT_APP_ID")
        {
            // Same pattern: resolve the secret, then forward it, or return "无应用信息" when there is
            // none.
            var appSecret = GetAppSecret(appID);
            if (!string.IsNullOrEmpty(appSecret)) return BatchGetAfterSaleOrdersByDay(appID, appSecret, operDate, orgCodes); else return MtConstant.MtResponseResult("无应用信息");
        }

        /// <summary>
        ///  拉取指定门店指定日期订单-售后,店铺级美团售后订单查询
        /// </summary>
        internal static String BatchGetAfterSaleOrdersByShopDay(String orgCode, String operDate, String appID = "YOUR_MT_APP_ID")
        {
            // Resolves the secret for appID and forwards to the public worker of the same name. A
            // two-argument call binds here.
            var appSecret = GetAppSecret(appID);
            if (!string.IsNullOrEmpty(appSecret)) return BatchGetAfterSaleOrdersByShopDay(appID, appSecret, orgCode, operDate); else return MtConstant.MtResponseResult("无应用信息");
        }
        internal static String BatchGetOrderByShopDay(String orgCode, String operDate, String appID = "YOUR_MT_APP_ID")
        {
            // A two-argument (orgCode, operDate) call binds here. Note that the argument order
            // differs from the public overload, which takes appID and appSecret first.
            var appSecret = GetAppSecret(appID);
            if (!string.IsNullOrEmpty(appSecret)) return BatchGetOrderByShopDay(appID, appSecret, orgCode, operDate); else return MtConstant.MtResponseResult("无应用信息");
        }
        /// <summary>
        /// 直接拉取指定门店指定日期订单
        /// </summary>
        /// <param name="appID">门店授权应用id</param>
        /// <param name="appSecret">应用密钥</param>
        /// <param name="orgCode">orgcode</param>
        /// <param name="operDate">日期</param>
        /// <returns></returns>
        public static String BatchGetOrderByShopDay(String appID, String appSecret, String orgCode, string operDate)
        {
            // rguid is sent with each API request and is renewed for each order, so later pages
            // use a fresh value. guid stays fixed, so every log line of this call shares one tag.
            String rguid = Guid.NewGuid().ToString().ToUpper();//保存日志用guid
            String guid = rguid;
            String result = string.Empty;
            String msg = string.Empty;
            String resultSaveOrder = string.Empty;
            // Within this method the address is used only as the log category and in message text.
            string method = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/getOrderIdByDaySeq";
            bool isSuccess = false;
            try
            {
                msg = string.Format("正在处理[{0}]店铺[{1}]的美团订单", operDate, orgCode);
                SaveMtOrderLog(method, msg, guid);
                // operDate must parse as a date, or Convert throws and the catch below returns a
                // failure. The API expects the day in yyyyMMdd form.
                String dayseq = Convert.ToDateTime(operDate).ToString("yyyyMMdd");
                int pageIndex = 1;
                int pagesize = 10;
                int totalCount = 0;
                do
                {
                    int resultCount = 0;
                    int successCount = 0;
                    // Each page asks for a window of day sequence numbers. With pagesize 10, page
                    // 1 asks for "1" to "10" and page 2 asks for "11" to "20".
                    String res = MtHelper.OrderEcommerceGetOrderIdByDaySeq(appID, appSecret, rguid, orgCode, dayseq, ((pageIndex - 1) * pagesize + 1).ToString(), (pageIndex * pagesize).ToString());
                    SaveMtOrderLog(method, msg, guid);
                    if (!string.IsNullOrEmpty(res))
                    {
                        bool isOk = false;
                        // A response counts as usable when its "error" field is empty, or when
                        // that field parses to an object whose code is "0". Any other code is
                        // logged, and the page is not processed.
                        JObject responseResult = (JObject)JsonConvert.DeserializeObject(res);
                        string resultError = Utils.ToStringNew(responseResult["error"]);
                        if (string.IsNullOrEmpty(resultError))
                        {
                            isOk = true;
                        }
                        else
                        {
                            JObject resultErrorResult = (JObject)JsonConvert.DeserializeObject(resultError);
                            string errorCode = Utils.ToString(resultErrorResult["code"]);
                            string errorMsg = Utils.ToString(resultErrorResult["msg"]);
                            if (errorCode.Equals("0"))
                            {
                                isOk = true;
                            }
                            else
                            {
                                result = "调用美团接口" + method + "返回错误:" + errorCode + "|" + errorMsg;
                                SaveMtOrderErrLog(method, result, "", guid);
                                msg = result;
                                SaveMtOrderLog(method, msg, guid);
                            }
                        }
                        if (isOk)
                        {
                            string orderlist = Utils.ToStringNew(responseResult["data"]);
                            JObject resultData = (JObject)JsonConvert.DeserializeObject(orderlist);
                            string orderCount = Utils.ToString(resultData["result"]);
                            string orderIds = Utils.ToString(resultData["order_ids"]);
                            // Removes the first and last characters of the order_ids text, then
                            // splits it on commas. "[11,12]" becomes "11,12" and then two ids. If
                            // the text is empty, Substring throws and the outer catch returns a
                            // failure.
                            orderIds = orderIds.Substring(1, orderIds.Length - 1);
                            orderIds = orderIds.Substring(0, orderIds.Length - 1);
                            String[] orders = orderIds.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            resultCount = orders.Length;
                            msg = string.Format("[{0}]店铺[{1}]共计{2}个订单", operDate, orgCode, resultCount);
                            SaveMtOrderLog(method, msg, guid);
                            String needSaveMsg = string.Empty;
                            // One database connection serves all order ids on this page and is
                            // disposed before the next request.
                            using (IDataAccess access = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                            {
                                for (int i = 0; i < orders.Length; i++)
                                {
                                    rguid = Guid.NewGuid().ToString().ToUpper();
                                    string orderId = orders[i].Trim();

                                    // An id found in the old table is skipped entirely. Only ids
                                    // missing there are checked against the new table.
                                    DataSet dsOld = access.Query(MtSqlText.selectMtOrderMasterOld, new String[] { orderId });//先查旧表
                                    if (dsOld.Tables[0].Rows.Count == 0)
                                    {
                                        DataSet ds = access.Query(MtSqlText.selectMtOrderMaster, new String[] { orderId });//再查新表
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            DataRow row = ds.Tables[0].Rows[0];
                                            string masterID = Utils.ToString(row[DE.OtMtordernMaster.MASTER_ID]);
                                            string operStatus = Utils.ToString(row[DE.OtMtordernMaster.OPER_STATUS]);
                                            string status = Utils.ToString(row[DE.OtMtordernMaster.STATUS]);
                                            // An existing order is fetched again through
                                            // GetSaveOrder unless its OPER_STATUS is 30161004 or
                                            // 30161005. Rows with those two values are left
                                            // untouched.
                                            if (operStatus != "30161004" && operStatus != "30161005")
                                            {
                                                resultSaveOrder = GetSaveOrder(appID, appSecret, orderId);
                                                // Success is judged by whether the text GetSaveOrder
                                                // returns contains "成功", not by any status code.
                                                isSuccess = resultSaveOrder.Contains("成功");
                                                if (isSuccess) successCount++;
                                                needSaveMsg = string.Format("店铺[{0}]订单[{1}]已存在，且状态未完结，更新{2}", orgCode, orderId, isSuccess ? "成功" : "失败");
                                                SaveMtOrderLog(method, needSaveMsg, guid);

                                            }
                                            else
                                            {
                                                needSaveMsg = string.Format("店铺[{0}]订单[{1}]已存在，且状态已完结，跳过", orgCode, orderId);
                                                SaveMtOrderLog(method, needSaveMsg, guid);
                                            }
                                        }
                                        else
                                        {
                                            // The order is not in either table, so it is fetched
                                            // and saved as a new order.
                                            resultSaveOrder = GetSaveOrder(appID, appSecret, orderId);
                                            isSuccess = resultSaveOrder.Contains("成功");
                                            if (isSuccess) successCount++;
                                            needSaveMsg = string.Format("店铺[{0}]订单[{1}]不存在，保存该订单{2}", orgCode, orderId, isSuccess ? "成功" : "失败");
                                            SaveMtOrderLog(method, needSaveMsg, guid);
                                        }
                                    }
                                    else
                                    {
                                        needSaveMsg = string.Format("店铺[{0}]订单[{1}]在旧表已存在，跳过", orgCode, orderId);
                                        SaveMtOrderLog(method, needSaveMsg, guid);
                                    }
                                    // msg collects one line per order after the count line, and
                                    // the summary below wraps them all.
                                    msg += needSaveMsg + "\r\n";
                                }
                            }
                            // This overwrites msg with the summary for this page. The next page
                            // overwrites it again, so the returned message describes the last page
                            // processed.
                            msg = string.Format("[{0}]店铺【{1}】共计{2}个订单{3},成功{4}个:{5}", operDate, orgCode, resultCount, orderIds, successCount, msg);
                            SaveMtOrderLog(method, msg, guid);
                        }
                    }
                    else
                    {
                        result = "调用美团接口" + method + "返回数据为空";
                        SaveMtOrderLog(method, msg, guid);
                        msg = result;
                        SaveMtOrderLog(method, msg, guid);

                    }
                    // The loop keeps going only when a page comes back full. Ten ids give
                    // floor(10/10) = 1, so it moves to the next page. Seven ids give 0, so
                    // pageIndex becomes 0 and the loop ends. An error or an empty reply leaves
                    // resultCount at 0, which also ends the loop.
                    totalCount = (pageIndex - 1) * pagesize + resultCount;
                    if (Math.Floor((float)resultCount / (float)pagesize) >= 1)
                    {
                        pageIndex++;
                    }
                    else
                    {
                        pageIndex = 0;
                    }
                } while (pageIndex > 0);
            }
            catch (Exception ex)
            {
                // Any exception, such as a bad date, bad JSON or a database failure, ends the
                // whole call with a failure result carrying the exception message.
                result = "系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, result, "", guid);
                msg = result;
                SaveMtOrderLog(method, msg, guid);
                return MtConstant.MtResponseResult(MtResultCode.Faild, result);
            }
            // The status comes from isSuccess, which the last GetSaveOrder call in the loop sets.
            // If no order was fetched, it stays false.
            return MtConstant.MtResponseResult(isSuccess ? MtResultCode.Success : MtResultCode.Faild, msg);

        }
        /// <summary>
        /// 继续拉取指定门店指定日期订单
        /// </summary>
        /// <param name="appID">门店授权应用id</param>
        /// <param name="appSecret">应用密钥</param>
        /// <param name="orgCode">orgcode</param>
        /// <param name="operDate">日期</param>
        /// <returns></returns>
        public static String BatchGetOrderByShopDaySeq(String appID, String appSecret, String orgCode, String operDate,string daySeqStart,string daySeqEnd)
        {
            // Handles orders the same way as BatchGetOrderByShopDay, but sends one request over
            // the caller's daySeqStart to daySeqEnd range, with no paging.
            String rguid = Guid.NewGuid().ToString().ToUpper();//保存日志用guid
            String guid = rguid;
            String result = string.Empty;
            String msg = string.Empty;
            String resultSaveOrder = string.Empty;
            string method = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/getOrderIdByDaySeq";
            bool isSuccess = false;
            try
            {
                msg = string.Format("正在处理[{0}]店铺[{1}]的美团订单", operDate, orgCode);
                SaveMtOrderLog(method, msg, guid);
                String dayseq = Convert.ToDateTime(operDate).ToString("yyyyMMdd");
                int pageIndex = 0;
                int pagesize = 0;

                int resultCount = 0;
                int successCount = 0;
                // The range is passed as given. BatchGetOrderToday passes "0" up to the shop's
                // latest day sequence.
                String res = MtHelper.OrderEcommerceGetOrderIdByDaySeq(appID, appSecret, rguid, orgCode, dayseq,daySeqStart,daySeqEnd);
                SaveMtOrderLog(method, msg, guid);
                if (!string.IsNullOrEmpty(res))
                {
                    bool isOk = false;
                    // Same acceptance rule as the paged method: an empty error field, or an error
                    // code of "0".
                    JObject responseResult = (JObject)JsonConvert.DeserializeObject(res);
                    string resultError = Utils.ToStringNew(responseResult["error"]);
                    if (string.IsNullOrEmpty(resultError))
                    {
                        isOk = true;
                    }
                    else
                    {
                        JObject resultErrorResult = (JObject)JsonConvert.DeserializeObject(resultError);
                        string errorCode = Utils.ToString(resultErrorResult["code"]);
                        string errorMsg = Utils.ToString(resultErrorResult["msg"]);
                        if (errorCode.Equals("0"))
                        {
                            isOk = true;
                        }
                        else
                        {
                            result = "调用美团接口" + method + "返回错误:" + errorCode + "|" + errorMsg;
                            SaveMtOrderErrLog(method, result, "", guid);
                            msg = result;
                            SaveMtOrderLog(method, msg, guid);
                        }
                    }
                    if (isOk)
                    {
                        string orderlist = Utils.ToStringNew(responseResult["data"]);
                        JObject resultData = (JObject)JsonConvert.DeserializeObject(orderlist);
                        string orderCount = Utils.ToString(resultData["result"]);
                        string orderIds = Utils.ToString(resultData["order_ids"]);
                        // Strips the enclosing characters and splits on commas, just as the paged
                        // method does. Empty order_ids text makes Substring throw, and the catch
                        // returns a failure.
                        orderIds = orderIds.Substring(1, orderIds.Length - 1);
                        orderIds = orderIds.Substring(0, orderIds.Length - 1);
                        String[] orders = orderIds.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        resultCount = orders.Length;
                        msg = string.Format("[{0}]店铺[{1}]共计{2}个订单", operDate, orgCode, resultCount);
                        SaveMtOrderLog(method, msg, guid);
                        String needSaveMsg = string.Empty;
                        using (IDataAccess access = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                        {
                            for (int i = 0; i < orders.Length; i++)
                            {
                                rguid = Guid.NewGuid().ToString().ToUpper();
                                string orderId = orders[i].Trim();

                                // Same order of checks: old table, then new table, then a refresh
                                // only for unfinished statuses.
                                DataSet dsOld = access.Query(MtSqlText.selectMtOrderMasterOld, new String[] { orderId });//先查旧表
                                if (dsOld.Tables[0].Rows.Count == 0)
                                {
                                    DataSet ds = access.Query(MtSqlText.selectMtOrderMaster, new String[] { orderId });//再查新表
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        DataRow row = ds.Tables[0].Rows[0];
                                        string masterID = Utils.ToString(row[DE.OtMtordernMaster.MASTER_ID]);
                                        string operStatus = Utils.ToString(row[DE.OtMtordernMaster.OPER_STATUS]);
                                        string status = Utils.ToString(row[DE.OtMtordernMaster.STATUS]);
                                        if (operStatus != "30161004" && operStatus != "30161005")
                                        {
                                            resultSaveOrder = GetSaveOrder(appID, appSecret, orderId);
                                            isSuccess = resultSaveOrder.Contains("成功");
                                            if (isSuccess) successCount++;
                                            needSaveMsg = string.Format("店铺[{0}]订单[{1}]已存在，且状态未完结，更新{2}", orgCode, orderId, isSuccess ? "成功" : "失败");
                                            SaveMtOrderLog(method, needSaveMsg, guid);

                                        }
                                        else
                                        {
                                            needSaveMsg = string.Format("店铺[{0}]订单[{1}]已存在，且状态已完结，跳过", orgCode, orderId);
                                            SaveMtOrderLog(method, needSaveMsg, guid);
                                        }
                                    }
                                    else
                                    {
                                        resultSaveOrder = GetSaveOrder(appID, appSecret, orderId);
                                        isSuccess = resultSaveOrder.Contains("成功");
                                        if (isSuccess) successCount++;
                                        needSaveMsg = string.Format("店铺[{0}]订单[{1}]不存在，保存该订单{2}", orgCode, orderId, isSuccess ? "成功" : "失败");
                                        SaveMtOrderLog(method, needSaveMsg, guid);
                                    }
                                }
                                else
                                {
                                    needSaveMsg = string.Format("店铺[{0}]订单[{1}]在旧表已存在，跳过", orgCode, orderId);
                                    SaveMtOrderLog(method, needSaveMsg, guid);
                                }
                                msg += needSaveMsg + "\r\n";
                            }
                        }
                        // The summary includes the raw id list and the lines collected for each
                        // order.
                        msg = string.Format("[{0}]店铺【{1}】共计{2}个订单{3},成功{4}个:{5}", operDate, orgCode, resultCount, orderIds, successCount, msg);
                        SaveMtOrderLog(method, msg, guid);
                    }
                }
                else
                {
                    result = "调用美团接口" + method + "返回数据为空";
                    SaveMtOrderLog(method, msg, guid);
                    msg = result;
                    SaveMtOrderLog(method, msg, guid);

                }
            }
            catch (Exception ex)
            {
                result = "系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, result, "", guid);
                msg = result;
                SaveMtOrderLog(method, msg, guid);
                return MtConstant.MtResponseResult(MtResultCode.Faild, result);
            }
            // Success means the last fetch made in the loop succeeded. With no fetch at all, the
            // result is a failure.
            return MtConstant.MtResponseResult(isSuccess ? MtResultCode.Success : MtResultCode.Faild, msg);

        }

        /// <summary>
        /// For each shop, this pulls today's orders from sequence "0" up to the shop's current day
        /// sequence, then adds up the per-shop results.
        /// </summary>
        public static String BatchGetOrderToday(String appID, String appSecret, String orgCodes = "")
        {
            String rguid = Guid.NewGuid().ToString().ToUpper();//保存日志用guid
            String guid = rguid;
            String result = string.Empty;
            String msg = string.Empty;
            String resultOk = string.Empty;

            String resultPara = string.Empty;
            string method = "BatchGetAllShopOrderId";
            int okCount = 0;
            int faildCount = 0;
            String okMsg = string.Empty;
            String faildMsg = string.Empty;
            try
            {
                // An empty orgCodes is passed through to GetMtShop unchanged. A null DataSet or no
                // rows ends the task with the "未找到有权限的组织" message.
                DataSet ds = GetMtShop(orgCodes);
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        // orgCodes is reused to hold the current shop's code. GetMtShop has
                        // already run, so the shop list is not affected.
                        orgCodes = Utils.ToString(ds.Tables[0].Rows[j]["ORG_CODE"]);
                        string operDate = DateTime.Now.ToString("yyyy-MM-dd");
                        string daySeqStart = "0";
                        // The value from GetShopOrderDaySeq is the upper end of the range. A value
                        // below 1 is counted as a failure with a "无美团订单" note, and no pull is
                        // made.
                        int daySeqEnd = GetShopOrderDaySeq(appID, appSecret, orgCodes);
                        if (daySeqEnd >= 1)
                        {
                            msg = string.Format("正在处理[{0}]店铺[{1}] {2}~{3}号的美团订单", operDate, orgCodes,daySeqStart,daySeqEnd.ToString());
                            SaveMtOrderLog(method, msg, guid);
                            resultPara = BatchGetOrderByShopDaySeq(appID, appSecret, orgCodes, operDate, daySeqStart, daySeqEnd.ToString());
                            // Reads back the JSON that MtConstant.MtResponseResult produced. An
                            // errno of "0" counts as success, and the "error" text is added to the
                            // matching success or failure message.
                            JObject paraResult = (JObject)JsonConvert.DeserializeObject(resultPara);
                            if (Utils.ToString(paraResult["errno"]) == "0")
                            {
                                okMsg += Utils.ToString(paraResult["error"]);
                                okCount++;
                            }
                            else
                            {
                                faildMsg += Utils.ToString(paraResult["error"]);
                                faildCount++;
                            }
                        }
                        else
                        {
                            faildMsg += string.Format("[{0}]店铺[{1}]无美团订单", operDate, orgCodes);
                            faildCount++;
                        }
                    }
                    // The counts are per shop, not per order.
                    msg = string.Format("成功了[{0}]条，:{1}\r\n失败了[{2}]条,:{3}", okCount, okMsg, faildCount, faildMsg);
                    SaveMtOrderLog(method, msg, guid);
                }
                else
                {
                    msg = "未找到有权限的组织，任务退出！";
                    SaveMtOrderLog(method, msg, guid);
                }
            }
            catch (Exception ex)
            {
                result = "系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, result, "", guid);
                msg = result;
                SaveMtOrderLog(method, msg, guid);
                return MtConstant.MtResponseResult(MtResultCode.Faild, result);
            }
            return MtConstant.MtResponseResult(okCount > 0 ? MtResultCode.Success : MtResultCode.Faild, msg);


        }
        /// <summary>
        /// 拉取指定门店指定日期订单-售后,店铺级美团退款订单查询
        /// </summary>
        /// <param name="appID">应用id</param>
        /// <param name="appSecret">应用密钥</param>
        /// <param name="orgCode">orgcode</param>
        /// <param name="operDate">日期</param>
        public static String BatchGetAfterSaleOrdersByShopDay(String appID, String appSecret, String orgCode, String operDate)
        {
            // Fetches refunds updated from the start of operDate until now, page by page, using
            // the API cursor. It saves or refreshes refunds whose parent order is already stored
            // with OPER_STATUS 30161004.
            String rguid = Guid.NewGuid().ToString().ToUpper();//保存日志用guid
            String guid = rguid;
            String result = string.Empty;
            String msg = string.Empty;
            String resultOk = string.Empty;
            bool isSuccess = false;
            string method = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/getAfterSaleOrders";
            try
            {

                // The window starts one second after midnight on operDate.
                DateTime start = Convert.ToDateTime(Convert.ToDateTime(operDate).ToString("yyyy-MM-dd") + " 00:00:01");
                // end is built from today's date, so the check below holds except when midnight
                // passes between the two clock reads.
                DateTime end = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");

                if (end.ToString("yyyy-MM-dd").Equals(DateTime.Today.ToString("yyyy-MM-dd")))
                {
                    end = DateTime.Now.AddMinutes(-30);//10点查询入参当天就会报错，因此最长时间段应根据当前时间向前推半小时
                }
                else
                {
                    // This branch runs only if the day changed between building end and reading
                    // DateTime.Today. It keeps end at 23:59:59 of that earlier day.
                    end = Convert.ToDateTime(end.ToString("yyyy-MM-dd") + " 23:59:59");
                }
                msg = string.Format("正在处理店铺[{0}]时间从{1}-{2}的美团退单", orgCode, start.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
                SaveMtOrderLog(method, msg, guid);

                // The window is sent as timestamps produced by MtHelper.GetTimeStamp. If it is
                // 10:40 now, the window ends at 10:10 today.
                String updateTimeStart = MtHelper.GetTimeStamp(start);
                String updateTimeEnd = MtHelper.GetTimeStamp(end);
                string vernier = string.Empty; ;
                String hasNext = string.Empty;

                using (IDataAccess access = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Each request continues from the vernier returned by the previous page.
                    do
                    {
                    // Reset on each pass, so an empty or failed reply leaves hasNext empty and
                    // ends the loop.
                    hasNext = string.Empty;
                    String res = MtHelper.GetAfterSaleOrders(appID, appSecret, rguid, orgCode, updateTimeStart, updateTimeEnd, vernier);
                    SaveMtOrderLog(method, msg, guid);
                    if (!string.IsNullOrEmpty(res))
                    {
                        JObject responseResult = (JObject)JsonConvert.DeserializeObject(res);
                        // vernier and has_next come from extra_info and drive the loop condition
                        // below.
                        String resultExtraInfo = Utils.ToStringNew(responseResult["extra_info"]);
                        JObject result1 = (JObject)JsonConvert.DeserializeObject(resultExtraInfo);
                        vernier = Utils.ToString(result1["vernier"]);
                        hasNext = Utils.ToString(result1["has_next"]);
                        String resultData = Utils.ToStringNew(responseResult["data"]);
                        // An empty data array, returned as the text "[]", is logged as "no refunds
                        // in this window".
                        if (!resultData.Equals("[]"))
                        {
                            JArray resultDataList = JArray.Parse(resultData);
                            foreach (JObject item in resultDataList)
                            {
                                string orderId = Utils.ToString(item["order_id"]);
                                string refundId = Utils.ToString(item["refund_id"]);
                                // The refund id is checked against the old table, and the parent
                                // order id is checked against the new table.
                                DataSet dsOld = access.Query(MtSqlText.selectMtOrderMasterOld, new String[] { refundId });//先查旧表
                                if (dsOld.Tables[0].Rows.Count == 0)
                                {
                                    DataSet ds = access.Query(MtSqlText.selectMtOrderMaster, new String[] { orderId });//再查新表
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        DataRow row = ds.Tables[0].Rows[0];
                                        string operStatus = Utils.ToString(row[DE.OtMtordernMaster.OPER_STATUS]);
                                        // Only parents with OPER_STATUS 30161004 are handled.
                                        // Parents that are missing or have any other status pass
                                        // with no log line.
                                        if (operStatus == "30161004")
                                        {
                                            // The refund row is looked up by refundId with the
                                            // same query used for orders.
                                            DataSet dsRefund = access.Query(MtSqlText.selectMtOrderMaster, new String[] { refundId });
                                            string resultSaveOrder = string.Empty; ;
                                            if (dsRefund.Tables[0].Rows.Count > 0)
                                            {
                                                DataRow rowRefund = dsRefund.Tables[0].Rows[0];
                                                string refund_status = Utils.ToString(rowRefund[DE.OtMtordernMaster.REFUND_STATUS]);
                                                string refund_oper_status = Utils.ToString(rowRefund[DE.OtMtordernMaster.OPER_STATUS]);
                                                string res_type = Utils.ToString(rowRefund[DE.OtMtordernMaster.RES_TYPE]);
                                                string refundStatus = Utils.ToString(rowRefund[DE.OtMtordernMaster.REFUND_STATUS]);
                                                string refundinfo = Utils.ToString(rowRefund[DE.OtMtordernMaster.REFUND_TYPE]);
                                                // An existing refund is fetched again unless its
                                                // OPER_STATUS is 30171004, 30171005 or 30171006.
                                                if (refund_oper_status != "30171004" && refund_oper_status != "30171005" && refund_oper_status != "30171006")
                                                {
                                                    // GetSaveOrderRefund receives the parent orderId,
                                                    // not refundId. Success is judged by "成功" in its
                                                    // returned text.
                                                    resultSaveOrder = GetSaveOrderRefund(appID, appSecret, orderId);
                                                    isSuccess = resultSaveOrder.Contains("成功");
                                                    msg = string.Format("订单[{0}]退单[{1}]已存在，状态未完结，更新{2}", orderId, refundId, isSuccess ? "成功" : "失败");
                                                    SaveMtOrderLog(method, msg, guid);
                                                }
                                                else
                                                {
                                                    msg = string.Format("订单[{0}]退单[{1}]已存在，状态已完结，跳过", orderId, refundId);
                                                    SaveMtOrderLog(method, msg, guid);
                                                }
                                            }
                                            else
                                            {
                                                resultSaveOrder = GetSaveOrderRefund(appID, appSecret, orderId);
                                                isSuccess = resultSaveOrder.Contains("成功");
                                                msg = string.Format("订单[{0}]退单[{1}]不存在，保存该退单{2}", orderId, refundId, isSuccess ? "成功" : "失败");
                                                SaveMtOrderLog(method, msg, guid);
                                            }
                                            // result is overwritten for each handled refund, but
                                            // only the catch path returns result. A normal exit
                                            // returns msg.
                                            result = MtConstant.MtResponseResult(msg);
                                        }
                                    }
                                }
                                else
                                {
                                    msg = string.Format("店铺[{0}]退单[{1}]在旧表已存在，跳过", orgCode, refundId);
                                    SaveMtOrderLog(method, msg, guid);
                                }
                            }
                        }
                        else
                        {
                            msg = string.Format("店铺[{0}]时间从{1}-{2}这段时间无美团退单", orgCode, start.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
                            SaveMtOrderLog(method, msg, guid);
                        }
                    }
                    else
                    {
                        // An empty reply is logged as an error, and because hasNext stays empty,
                        // paging stops.
                        result = "调用美团接口" + method + "返回数据为空";
                        SaveMtOrderErrLog(method, result, "", guid);
                        msg = result;
                        SaveMtOrderLog(method, msg, guid);

                    }
                    } while (string.Equals(hasNext, "true", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(vernier));
                }
            }
            catch (Exception ex)
            {
                result = "系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, result, "", guid);
                msg = result;
                SaveMtOrderLog(method, msg, guid);
                return MtConstant.MtResponseResult(MtResultCode.Faild, result);
            }
            // The status depends on whether the last msg written contains "成功". If the last item
            // was skipped, or there were no refunds, the result is a failure even when earlier
            // saves succeeded.
            return MtConstant.MtResponseResult(msg.Contains("成功") ? MtResultCode.Success : MtResultCode.Faild, msg);

        }
        /// <summary>
        ///  批量拉取各门店指定日期订单
        /// </summary>
        /// <param name="appID">应用id</param>
        /// <param name="appSecret">应用密钥</param>
        /// <param name="operDate">日期</param>
        /// <param name="orgCodes">orgcode,orgcode</param>
        public static String BatchGetOrderByDay(String appID, String appSecret, String operDate, String orgCodes = "")
        {
            String rguid = Guid.NewGuid().ToString().ToUpper();//保存日志用guid
            String guid = rguid;
            String result = string.Empty;
            String msg = string.Empty;
            String resultOk = string.Empty;
            String resultPara = string.Empty;
            string method = ("BatchGetAllShopOrderId");
            int okCount = 0;
            int faildCount = 0;
            String okMsg = string.Empty;
            String faildMsg = string.Empty;
            try
            {

                // An empty orgCodes is passed through to GetMtShop. When no shop rows come back,
                // the task ends with the no-organisation message.
                DataSet ds = GetMtShop(orgCodes);
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        // orgCodes now holds the current shop's code. The shop list was already
                        // loaded, so reusing the variable does not change it.
                        orgCodes = Utils.ToString(ds.Tables[0].Rows[j]["ORG_CODE"]);
                        // Each shop gets its own paged pull with its own log guid. The returned
                        // JSON's errno decides which counter increases.
                        resultPara = BatchGetOrderByShopDay(appID, appSecret, orgCodes, operDate);
                        JObject paraResult = (JObject)JsonConvert.DeserializeObject(resultPara);
                        if (Utils.ToString(paraResult["errno"]) == "0")
                        {
                            okMsg += Utils.ToString(paraResult["error"]);
                            okCount++;
                        }
                        else
                        {
                            faildMsg += Utils.ToString(paraResult["error"]);
                            faildCount++;
                        }
                    }
                    // The combined message lists the success texts first and the failure texts
                    // after a line break.
                    msg = string.Format("成功了[{0}]条，:{1}\r\n失败了[{2}]条,:{3}", okCount, okMsg, faildCount, faildMsg);
                    SaveMtOrderLog(method, msg, guid);
                }
                else
                {
                    msg = "未找到有权限的组织，任务退出！";
                    SaveMtOrderLog(method, msg, guid);
                }
            }
            catch (Exception ex)
            {
                result = "系统级别异常:" + ex.Message;
                SaveMtOrderErrLog(method, result, "", guid);
                msg = result;
                SaveMtOrderLog(method, msg, guid);
                return MtConstant.MtResponseResult(MtResultCode.Faild, result);
            }
            // The status is taken from okCount rather than from the text of msg.
            return MtConstant.MtResponseResult(okCount > 0 ? MtResultCode.Success : MtResultCode.Faild, msg);

        }
       #endregion
        #endregion
    }
}
