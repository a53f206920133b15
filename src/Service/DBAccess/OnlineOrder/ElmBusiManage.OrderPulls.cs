/*
 * Pulls online orders from the remote order platform reached through ElmHelper into local order
 * tables, and drives reversal settlement of local orders. The batch entry points split comma- or
 * pipe-separated id lists and handle each id in turn. Single-order methods load credential rows
 * (APP_ID, APP_SECRET, ACCESS_TOKEN) through GetElmApp, GetElmAppByBrand or GetElmAppByOrgCode and
 * call the platform once per credential set. Time-range pulls first query the org codes linked to
 * a credential, then request a paged order list per shop, and for each order either push a status
 * update or create it locally. Reverse pulls select local orders of one sheet type in a date range
 * and call GetSaveReverseOrder for each. Every result is a JSON string built by
 * ElmConstant.ElmResponseResult, whose "errno" and "error" fields the callers here parse, and
 * progress is written through SaveElmOrderLog under one request reference per call.
 */
using System;
using System.Linq;
using System.Data;
using Soldafen.OnlineOrder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TWays.Data;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class ElmBusiManage
    {
        #region 同步订单信息
        /// <summary>
        /// 同步有当前权限的所有订单
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns>result表格</returns>
        internal static string BatchGetSaveOrder(string orderId)
        {
            // Per-id results are appended with no separator, so the returned text is back-to-back
            // JSON objects rather than a JSON array.
            string resultTable = string.Empty;

            string results = string.Empty;

            // The id list is split only when it holds a separator; otherwise the whole string is
            // passed on as one id. RemoveEmptyEntries drops gaps, so "A,,B|" yields the two ids A
            // and B. A null orderId throws here.
            if (orderId.Contains(",") || orderId.Contains("|"))
            {
                string[] orderids = orderId.Split(new char[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var item in orderids)
                {
                    // Uses the one-argument GetSaveOrder, which stops at the first credential set
                    // whose reply is not a permission or missing-order message.
                    resultTable += GetSaveOrder(item);
                }
            }
            else
                resultTable += GetSaveOrder(orderId);

            return resultTable;
        }
        /// <summary>
        /// 同步多个订单信息
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="brandId"></param>
        /// <returns>result表格</returns>
        internal static string BatchGetSaveOrder(string orderId, string brandId)
        {
            // Same splitting and concatenation as the overload above, but each id is resolved only
            // against the credentials of brandId.
            string resultTable = string.Empty;

            string results = string.Empty;

            if (orderId.Contains(",") || orderId.Contains("|"))
            {
                string[] orderids = orderId.Split(new char[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var item in orderids)
                {
                    // Each id is sent to the brand-scoped GetSaveOrder, which queries every
                    // credential row of the brand.
                    resultTable += GetSaveOrder(item, brandId);
                }
            }
            else
                resultTable += GetSaveOrder(orderId, brandId);

            return resultTable;
        }

        /// <summary>
        /// 获取并保存订单相关信息
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns>result表格</returns>
        internal static string GetSaveOrder(string orderId, string brandId)
        {
            // Credential rows are limited to the given brand. Unlike the one-argument overload,
            // every row is queried and every reply is kept, including permission or not-found
            // replies.
            DataSet appSet = GetElmAppByBrand(brandId);

            // A null DataSet or an empty first table yields a single failure response instead of
            // an empty string.
            if (appSet != null && appSet.Tables[0].Rows.Count > 0)
            {
                string results = string.Empty;
                for (int i = 0; i < appSet.Tables[0].Rows.Count; i++)
                {
                    string appSecret = Utils.ToString(appSet.Tables[0].Rows[i]["APP_SECRET"]);
                    string accessToken = Utils.ToString(appSet.Tables[0].Rows[i]["ACCESS_TOKEN"]);
                    string appID = Utils.ToString(appSet.Tables[0].Rows[i]["APP_ID"]);

                    // The four-argument GetSaveOrder does the fetch and save for one credential
                    // set; its JSON replies are concatenated in row order.
                    results += GetSaveOrder(appID, appSecret, accessToken, orderId);
                }
                return results;
            }
            else
            {
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
            }
        }
        /// <summary>
        /// 获取并保存订单相关信息
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns>result表格</returns>
        internal static string GetSaveOrder(string orderId)
        {
            // Loads credential rows without a brand or org filter, so the order id is tried
            // against each configured app in turn.
            DataSet appSet = GetElmApp();

            if (appSet != null && appSet.Tables[0].Rows.Count > 0)
            {
                string results = string.Empty;
                for (int i = 0; i < appSet.Tables[0].Rows.Count; i++)
                {
                    string appSecret = Utils.ToString(appSet.Tables[0].Rows[i]["APP_SECRET"]);
                    string accessToken = Utils.ToString(appSet.Tables[0].Rows[i]["ACCESS_TOKEN"]);
                    string appID = Utils.ToString(appSet.Tables[0].Rows[i]["APP_ID"]);

                    string jsonBodyString = GetSaveOrder(appID, appSecret, accessToken, orderId);

                    // Matching is done on the Chinese message text of the reply. A reply saying
                    // the app has no permission or the order does not exist moves on to the next
                    // credential row.
                    if (jsonBodyString.Contains("没有权限") || jsonBodyString.Contains("订单不存在"))
                    {
                        continue;
                    }
                    else
                    {
                        results += jsonBodyString;
                        // The first reply that is neither of those messages is taken as final and
                        // the remaining credentials are not tried.
                        break;
                    }
                }
                // When every credential row was skipped, results is still empty, so callers
                // receive an empty string rather than a failure response.
                return results;
            }
            else
            {
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
            }
        }

        #endregion

        #region 饿了么批量获取订单

        /// <summary>
        /// 同步有当前月时间范围、权限的所有订单
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="orgCode"></param>
        /// <returns></returns>
        internal static string BatchGetOrderReverseOrderByShopTime(string startTime, string endTime, string orgCode)
        {
            // Credential rows are looked up by org code. Each row triggers a reverse pull for that
            // one org over the given time range.
            DataSet appSet = GetElmAppByOrgCode(orgCode);

            if (appSet != null && appSet.Tables[0].Rows.Count > 0)
            {
                string results = string.Empty;
                for (int i = 0; i < appSet.Tables[0].Rows.Count; i++)
                {
                    string appSecret = Utils.ToString(appSet.Tables[0].Rows[i]["APP_SECRET"]);
                    string accessToken = Utils.ToString(appSet.Tables[0].Rows[i]["ACCESS_TOKEN"]);
                    string appID = Utils.ToString(appSet.Tables[0].Rows[i]["APP_ID"]);

                    // Calls the public six-argument overload below with the org code as the shop,
                    // and concatenates each credential's JSON reply.
                    results += BatchGetOrderReverseOrderByShopTime(appID, appSecret, accessToken, startTime, endTime, orgCode);
                }
                return results;
            }
            else
            {
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
            }
        }
        /// <summary>
        /// 批量获取订单信息
        /// </summary>
        /// <param name="startTime">2017-1-10 10:10:10</param>
        /// <param name="endTime">2017-1-11 10:10:10</param>
        /// <returns></returns>
        public static string BatchGetOrderByTime(string appID, string appSecret, string accessToken, string startTime, string endTime, string orgCodes = "",string orderStatus = "")
        {
            // The GUID is taken once and used as reqReference for every log entry written during
            // this run, so the entries can be grouped.
            string msgid = Guid.NewGuid().ToString().ToUpper();
            string reqReference = msgid;
            string startTimestamp = string.Empty;
            string endTimestamp = string.Empty;
            string eMsg = string.Empty;
            string jsonRequestBody = string.Empty;
            string results = string.Empty;
            string shopCode = string.Empty;
            // Used only as the API name in the log entries.
            string eamapi = "BatchGetOrderByTime";

            int success = 0;
            int faild = 0;
            string successMsg = string.Empty;
            string faildMsg = string.Empty;
            try
            {
                //获取有权限的门店
                string sql = @"SELECT GOR.ORG_CODE
  FROM GM_ELM_ACCT ACCT, GM_ORG GOR, GM_ELM_ONLINE_ORG OT
 WHERE ACCT.BRAND_ID = GOR.BRAND_ID
   AND OT.ORG_ID = GOR.ORG_ID
   AND ACCT.APP_ID = '"+EscapeSqlLiteral(appID)+@"' 
   AND ACCT.APP_SECRET = '"+EscapeSqlLiteral(appSecret)+@"' 
   AND ACCT.ACCESS_TOKEN = '"+EscapeSqlLiteral(accessToken)+@"'";

                // The base query above joins the credential's brand to its orgs that are enrolled
                // in GM_ELM_ONLINE_ORG. Every quoted value passes through EscapeSqlLiteral, which
                // doubles single quotes.
                if (!string.IsNullOrEmpty(orgCodes))
                {
                    string orgCodeStr = string.Empty;
                    // The optional filter narrows the shops. For example, "S01,S02" becomes " AND
                    // ORG_CODE IN ( 'S01','S02' ) ". An input of only separators, such as ",|",
                    // leaves orgCodeStr empty and adds no filter.
                    string[] orgCodeList = orgCodes.Split(new string[] { ",", "|" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string orgCode in orgCodeList)
                    {
                        orgCodeStr += string.Format("'{0}',", EscapeSqlLiteral(orgCode));
                    }
                    // Substring removes the trailing comma left by the loop above.
                    if (orgCodeStr.Length > 0)
                        orgCodeStr = " AND ORG_CODE IN ( " + orgCodeStr.Substring(0, orgCodeStr.Length - 1) + " ) ";
                    sql += orgCodeStr;
                }

                using (IDataAccess db = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    DataSet orgCodeSet = db.Query(sql);

                    // An empty org result is logged below and still returns a success response
                    // carrying that message.
                    if (orgCodeSet.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < orgCodeSet.Tables[0].Rows.Count; i++)
                        {
                            shopCode = Utils.ToString(orgCodeSet.Tables[0].Rows[i]["ORG_CODE"]);

                            //根据时间段查询订单
                            jsonRequestBody = BatchGetOrderByShopAndTime(appID, appSecret, accessToken, startTime, endTime, shopCode, orderStatus);
                            // The shop-level call always returns a response from
                            // ElmResponseResult, so this parse expects valid JSON. That call
                            // returns failure only when it throws internally, so platform error
                            // replies are counted here as successes.
                            JObject firstBody = (JObject)JsonConvert.DeserializeObject(jsonRequestBody);
                            if (Utils.ToString(firstBody["errno"]) == "0")
                            {
                                successMsg += Utils.ToString(firstBody["error"]);
                                success++;
                            }
                            else
                            {
                                faildMsg += Utils.ToString(firstBody["error"]);
                                faild++;
                            }
                        }

                        // By this point shopCode holds the last shop processed, so only that shop
                        // appears in the summary, while the counts and messages cover every shop.
                        eMsg = string.Format("店铺【" + shopCode + "】成功了[{0}]条，:{1}\r\n失败了[{2}]条,:{3}", success, successMsg, faild, faildMsg);

                        SaveElmOrderLog(eamapi, eMsg, reqReference);
                    }
                    else
                    {
                        // No org matched the credential and filter. The run is logged and a
                        // success response carrying this message is returned.
                        eMsg = "未找到有权限的组织，任务退出！";
                        SaveElmOrderLog(eamapi, eMsg, reqReference);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions here produce a failure response but are not written to the order log,
                // unlike the shop-level method.
                results = "系统级别异常:" + ex.Message;

                eMsg = results;
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, results);
            }

            return ElmConstant.ElmResponseResult(ElmResultCode.Success, eMsg);
        }

        /// <summary>
        /// 批量获取门店某时间段订单信息
        /// </summary>
        /// <param name="appID">合作伙伴编号</param>
        /// <param name="startTime">2017-1-10 10:10:10</param>
        /// <param name="endTime">2017-1-11 10:10:10</param>
        /// <returns></returns>
        public static string BatchGetOrderByShopAndTime(string appID, string appSecret, string accessToken
            , string startTime, string endTime, string orgCode,string orderStatus = "")
        {
            // reqReference stays fixed for the whole call and ties the log entries together, while
            // msgid is replaced for each page request below.
            string msgid = Guid.NewGuid().ToString().ToUpper();
            string reqReference = msgid;
            string startTimestamp = string.Empty;
            string endTimestamp = string.Empty;
            string results = string.Empty;
            string eMsg = string.Empty;
            // Holds the API name used as the log key, not an order id.
            string eOrderId = "order.list";
            string status = string.Empty;

            int total = 0;
            int success = 0;
            bool isSuccess = false;
            try
            {
                string jsonRequestBody = string.Empty;
                // Convert.ToDateTime parses text such as "2017-1-10 10:10:10". An unparsable value
                // throws and is handled by the catch block, which returns a failure response.
                startTimestamp = ElmHelper.GetTimeStamp(Convert.ToDateTime(startTime));
                endTimestamp = ElmHelper.GetTimeStamp(Convert.ToDateTime(endTime));
                // The status filter is added only when given. All values are concatenated into the
                // JSON text without escaping.
                if (!string.IsNullOrEmpty(orderStatus))
                {
                    jsonRequestBody = "{\"shop_id\":\"" + orgCode + "\",\"start_time\":\"" + startTimestamp + "\",\"end_time\":\"" + endTimestamp + "\",\"status\":\"" + orderStatus + "\",\"page\":1,\"page_size\":20}";
                }
                else
                { 
                    // This first request asks for page 1 with 20 rows only to learn the page
                    // count; its order list is not processed.
                    jsonRequestBody = "{\"shop_id\":\"" + orgCode + "\",\"start_time\":\"" + startTimestamp + "\",\"end_time\":\"" + endTimestamp + "\",\"page\":1,\"page_size\":20}";
                }

                string orJson = ElmHelper.OrderList(appID, appSecret, accessToken, msgid, jsonRequestBody);

                if (!string.IsNullOrEmpty(orJson))
                {
                    #region  处理判断返回信息
                    // The reply is an envelope whose "body" field is itself JSON text, so it is
                    // parsed a second time to reach "errno" and "data".
                    JObject jo = (JObject)JsonConvert.DeserializeObject(orJson);

                    string body = Utils.ToStringNew(jo["body"]);

                    JObject joBody = (JObject)JsonConvert.DeserializeObject(body);
                    string errorCode = Utils.ToString(joBody["errno"]);

                    if (errorCode == "0")
                    {
                        string data = Utils.ToStringNew(joBody["data"]);
                        if (!string.IsNullOrEmpty(data))
                        {
                            JObject dataJo = (JObject)JsonConvert.DeserializeObject(data);
                            // The "pages" value drives the loop. If it is 3, pages 1, 2 and 3 are
                            // requested, so page 1 is fetched a second time. A value that
                            // Convert.ToInt32 cannot parse throws and falls to the catch block.
                            int pagesTotal = Convert.ToInt32(Utils.ToString(dataJo["pages"]));
                            if (pagesTotal > 0)
                            {
                                for (int i = 1; i <= pagesTotal; i++)
                                {
                                    if (!string.IsNullOrEmpty(orderStatus))
                                    {
                                        jsonRequestBody = "{\"shop_id\":\"" + orgCode + "\",\"start_time\":\"" + startTimestamp + "\",\"end_time\":\"" + endTimestamp + "\",\"status\":\"" + orderStatus + "\",\"page\":" + i.ToString() + ",\"page_size\":20}";
                                    }
                                    else
                                    {
                                        jsonRequestBody = "{\"shop_id\":\"" + orgCode + "\",\"start_time\":\"" + startTimestamp + "\",\"end_time\":\"" + endTimestamp + "\",\"page\":" + i.ToString() + ",\"page_size\":20}";
                                    }
                                    // Each page request gets a new message id, while log entries
                                    // keep the original reqReference.
                                    msgid = Guid.NewGuid().ToString().ToUpper();
                                    orJson = ElmHelper.OrderList(appID, appSecret, accessToken, msgid, jsonRequestBody);

                                    #region 订单批量处理
                                    if (!string.IsNullOrEmpty(orJson))
                                    {
                                        #region  处理判断返回信息
                                        jo = (JObject)JsonConvert.DeserializeObject(orJson);

                                        body = Utils.ToStringNew(jo["body"]);

                                        joBody = (JObject)JsonConvert.DeserializeObject(body);
                                        errorCode = Utils.ToString(joBody["errno"]);

                                        if (errorCode == "0")
                                        {
                                            data = Utils.ToStringNew(joBody["data"]);
                                            if (!string.IsNullOrEmpty(data))
                                            {
                                                dataJo = (JObject)JsonConvert.DeserializeObject(data);
                                                string orList = Utils.ToStringNew(dataJo["list"]);
                                                if (!string.IsNullOrEmpty(orList))
                                                {
                                                    JArray orListJa = JArray.Parse(orList);
                                                    // total is overwritten for each page, so the final
                                                    // summary reports the size of the last page's list,
                                                    // while success keeps counting across all pages.
                                                    total = orListJa.Count;
                                                    string ormsg = string.Empty;
                                                    #region 逐条处理
                                                    // One database connection is opened per page and
                                                    // serves every order on that page.
                                                    using (IDataAccess db = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                                                    {
                                                        foreach (JObject o in orListJa)
                                                        {
                                                            #region 更新订单信息
                                                            string platform_shop_id = Utils.ToString(o["shop_id"]);
                                                            // baidu_shop_id, not shop_id, is the value later
                                                            // sent as platform_shop_id when the order is
                                                            // created.
                                                            string baidu_shop_id = Utils.ToString(o["baidu_shop_id"]);
                                                            string order_status = Utils.ToString(o["order_status"]);

                                                            string orderid = Utils.ToString(o["order_id"]);

                                                            string statusName = GetOrderStatus(order_status);
                                                            // Orders found in the older order table are skipped
                                                            // entirely. Only orders missing there are checked
                                                            // against the current master table.
                                                            DataSet isphrogSet = db.Query(ElmSqlText.selectElmOrderMasterOld, orderid);

                                                            if (isphrogSet.Tables[0].Rows.Count == 0)
                                                            {
                                                                DataSet orSet = db.Query(ElmSqlText.selectElmOrderMaster, orderid);

                                                                if (orSet.Tables[0].Rows.Count > 0)
                                                                {
                                                                    DataRow isphrogRow = orSet.Tables[0].Rows[0];
                                                                    // OPER_STATUS values 30141004 and 30141005 mark an
                                                                    // existing order as finished, so it is skipped. Any
                                                                    // other value leads to a status push.
                                                                    string operStatus = Utils.ToString(isphrogRow[DE.OtElmordernMaster.OPER_STATUS]);

                                                                    if (operStatus != "30141004" && operStatus != "30141005")
                                                                    {
                                                                        JObject o1 = new JObject();
                                                                        o1.Add("order_id", orderid);
                                                                        o1.Add("status", order_status);
                                                                        // Sends the platform status through StatusPush as an
                                                                        // "order.status.push" message, using the shared
                                                                        // reqReference.
                                                                        results = StatusPush("order.status.push", o1, appID, reqReference, true);

                                                                        // Success is judged by exact string equality with
                                                                        // the standard success response carrying "success";
                                                                        // any other text, including a differently worded
                                                                        // success, counts as failure.
                                                                        isSuccess = results == ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                                                                        // The counter is incremented whether or not the push
                                                                        // succeeded; isSuccess only changes the log wording.
                                                                        success++;
                                                                        ormsg = string.Format("店铺[{0}]订单[{1}]已存在，且状态未完结，更新{2}", orgCode, orderid, isSuccess ? "成功" : "失败") + results;
                                                                        ormsg += "当前订单状态为:" + statusName;
                                                                        SaveElmOrderLog(eOrderId, ormsg, reqReference);
                                                                    }
                                                                    else
                                                                    {
                                                                        ormsg = string.Format("店铺[{0}]订单[{1}]已存在，且状态已完结，跳过", orgCode, orderid);
                                                                        ormsg += "当前订单状态为:" + statusName;
                                                                        SaveElmOrderLog(eOrderId, ormsg, reqReference);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // The order is not in the master table, so it is
                                                                    // created locally through Create with an
                                                                    // "order.create" message.
                                                                    JObject o2 = new JObject();
                                                                    o2.Add("order_id", orderid);
                                                                    o2.Add("platform_shop_id", baidu_shop_id);
                                                                    results = Create("order.create", o2, appID, reqReference);

                                                                    isSuccess = results == ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                                                                    ormsg = string.Format("店铺[{0}]订单[{1}]不存在，保存该订单{2}", orgCode, orderid, isSuccess ? "成功" : "失败") + results;

                                                                    // An order created while its platform status is 8 or
                                                                    // 9 also gets an immediate status push after
                                                                    // creation.
                                                                    if (order_status == "8" || order_status == "9")
                                                                    {
                                                                        JObject o1 = new JObject();
                                                                        o1.Add("order_id", orderid);
                                                                        o1.Add("status", order_status);
                                                                        results = StatusPush("order.status.push", o1, appID, reqReference, true);

                                                                        isSuccess = results == ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");

                                                                        // Only placeholder {2} appears in the format text,
                                                                        // so orgCode and orderid are passed but not printed.
                                                                        ormsg += string.Format("同步状态更新{2}", orgCode, orderid, isSuccess ? "成功" : "失败") + results;
                                                                    }

                                                                    success++;
                                                                    ormsg += "当前订单状态为:" + statusName;
                                                                    SaveElmOrderLog(eOrderId, ormsg, reqReference);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                ormsg = string.Format("店铺[{0}]订单[{1}]在旧表已存在，跳过", orgCode, orderid);
                                                                SaveElmOrderLog(eOrderId, ormsg, reqReference);
                                                            }
                                                            #endregion

                                                            // Per-order lines accumulate in eMsg. After the
                                                            // summary below replaces eMsg, the next page's lines
                                                            // are appended to that summary.
                                                            eMsg += ormsg + "\r\n";
                                                        }
                                                    }
                                                    #endregion
                                                    // The summary embeds the raw list JSON of the
                                                    // current page between the count and the success
                                                    // tally. orgCode is concatenated into the format
                                                    // string itself rather than passed as an argument.
                                                    eMsg = string.Format("店铺【" + orgCode + "】总共[{0}]个订单，:{1}\r\n成功[{2}]个,:{3}", total, orList, success, eMsg);

                                                    SaveElmOrderLog(eOrderId, eMsg, reqReference);
                                                }
                                                else
                                                {
                                                    // An empty list, an empty data field or a platform
                                                    // error on one page is logged, and the loop
                                                    // continues with the next page.
                                                    eMsg = "调用饿了么接口" + eOrderId + "返回空[list]";
                                                    SaveElmOrderLog(eOrderId, eMsg, reqReference);
                                                }
                                            }
                                            else
                                            {
                                                eMsg = "调用饿了么接口" + eOrderId + "返回空[data]";
                                                SaveElmOrderLog(eOrderId, eMsg, reqReference);
                                            }
                                        }
                                        else
                                        {
                                            // The platform's "error" text is logged under the
                                            // order.list key.
                                            string error = Utils.ToString(joBody["error"]);

                                            eMsg = "调用饿了么接口" + eOrderId + "返回错误信息:" + error;

                                            SaveElmOrderLog(eOrderId, eMsg, reqReference);
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        eMsg = "调用饿了么接口" + eOrderId + "返回数据为空";
                                        SaveElmOrderLog(eOrderId, eMsg, reqReference);
                                    }
                                    #endregion
                                }
                            }
                            else
                            {
                                // Reached when "pages" is zero or negative; nothing is fetched and
                                // the call still returns success.
                                eMsg = "没有需要获取订单信息";
                                SaveElmOrderLog(eOrderId, eMsg, reqReference);
                            }
                        }
                        else
                        {
                            // The first reply had errno 0 but no data, so the page count cannot be
                            // read.
                            eMsg = "调用饿了么接口返回空[data]";
                            SaveElmOrderLog(eOrderId, eMsg, reqReference);
                        }
                    }
                    else
                    {
                        // The first page request failed on the platform side; its error is logged
                        // and the call still returns success.
                        string error = Utils.ToString(joBody["error"]);

                        eMsg = "调用饿了么接口" + eOrderId + "返回错误信息:" + error;

                        SaveElmOrderLog(eOrderId, eMsg, reqReference);
                    }
                    #endregion
                }
                else
                {
                    // ElmHelper.OrderList returned null or empty text for the first request.
                    eMsg = "调用饿了么接口返回数据为空";
                    SaveElmOrderLog(eOrderId, eMsg, reqReference);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and a failure response is returned. Orders already
                // created or pushed on earlier pages are left as they are.
                results = "系统级别异常:" + ex.Message;

                eMsg = results;
                SaveElmOrderLog(eOrderId, eMsg, reqReference);
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, results);
            }

            // Reached on every path that did not throw, including platform error replies, so
            // callers see errno 0 with eMsg as detail.
            return ElmConstant.ElmResponseResult(ElmResultCode.Success, eMsg);
        }
        #endregion

        #region 饿了么批量获取反结算订单
        /// <summary>
        /// 批量反结算订单信息
        /// </summary>
        /// <param name="appID">合作伙伴编号</param>
        /// <param name="startTime">2017-1-10 10:10:10</param>
        /// <param name="endTime">2017-1-11 10:10:10</param>
        /// <returns></returns>
        public static string BatchGetOrderReverseOrderByTime(string appID, string appSecret, string accessToken, string startTime, string endTime, string orgCodes = "")
        {
            // Follows the same flow as BatchGetOrderByTime, using the same shop query and the same
            // tallying, but calls the reverse pull for each shop.
            string msgid = Guid.NewGuid().ToString().ToUpper();
            string reqReference = msgid;
            string startTimestamp = string.Empty;
            string endTimestamp = string.Empty;
            string eMsg = string.Empty;
            string jsonRequestBody = string.Empty;
            string results = string.Empty;
            string shopCode = string.Empty;
            // Log key for this run; the shop-level calls log under their own key.
            string eamapi = "BatchGetPartRefundOrderByTime";

            int success = 0;
            int faild = 0;
            string successMsg = string.Empty;
            string faildMsg = string.Empty;
            try
            {
                //获取有权限的门店
                string sql = @"SELECT GOR.ORG_CODE
        FROM GM_ELM_ACCT ACCT, GM_ORG GOR, GM_ELM_ONLINE_ORG OT
        WHERE ACCT.BRAND_ID = GOR.BRAND_ID
        AND OT.ORG_ID = GOR.ORG_ID
        AND ACCT.APP_ID = '" + EscapeSqlLiteral(appID) + @"' 
        AND ACCT.APP_SECRET = '" + EscapeSqlLiteral(appSecret) + @"' 
        AND ACCT.ACCESS_TOKEN = '" + EscapeSqlLiteral(accessToken) + @"'";

                // The org filter is built as in BatchGetOrderByTime, with the trailing comma
                // trimmed and empty entries ignored.
                if (!string.IsNullOrEmpty(orgCodes))
                {
                    string orgCodeStr = string.Empty;
                    string[] orgCodeList = orgCodes.Split(new string[] { ",", "|" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string orgCode in orgCodeList)
                    {
                        orgCodeStr += string.Format("'{0}',", EscapeSqlLiteral(orgCode));
                    }
                    if (orgCodeStr.Length > 0)
                        orgCodeStr = " AND ORG_CODE IN ( " + orgCodeStr.Substring(0, orgCodeStr.Length - 1) + " ) ";
                    sql += orgCodeStr;
                }

                using (IDataAccess db = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Each returned ORG_CODE is passed as the shop to the six-argument reverse
                    // pull.
                    DataSet orgCodeSet = db.Query(sql);

                    if (orgCodeSet.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < orgCodeSet.Tables[0].Rows.Count; i++)
                        {
                            shopCode = Utils.ToString(orgCodeSet.Tables[0].Rows[i]["ORG_CODE"]);

                            //根据时间段查询订单
                            jsonRequestBody = BatchGetOrderReverseOrderByShopTime(appID, appSecret, accessToken, startTime, endTime, shopCode);
                            // The reverse pull returns failure only when it throws, so a shop with
                            // no matching orders counts as a success.
                            JObject firstBody = (JObject)JsonConvert.DeserializeObject(jsonRequestBody);
                            if (Utils.ToString(firstBody["errno"]) == "0")
                            {
                                successMsg += Utils.ToString(firstBody["error"]);
                                success++;
                            }
                            else
                            {
                                faildMsg += Utils.ToString(firstBody["error"]);
                                faild++;
                            }
                        }

                        // shopCode again names only the last shop processed, while the totals
                        // cover all shops.
                        eMsg = string.Format("店铺【" + shopCode + "】成功了[{0}]条，:{1}\r\n失败了[{2}]条,:{3}", success, successMsg, faild, faildMsg);

                        SaveElmOrderLog(eamapi, eMsg, reqReference);
                    }
                    else
                    {
                        eMsg = "未找到有权限的组织，任务退出！";
                        SaveElmOrderLog(eamapi, eMsg, reqReference);
                    }
                }
            }
            catch (Exception ex)
            {
                results = "系统级别异常:" + ex.Message;

                eMsg = results;
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, results);
            }

            return ElmConstant.ElmResponseResult(ElmResultCode.Success, eMsg);
        }
        /// <summary>
        /// 批量获取门店某时间段订单信息
        /// </summary>
        /// <param name="appID">合作伙伴编号</param>
        /// <param name="startTime">2017-1-10 10:10:10</param>
        /// <param name="endTime">2017-1-11 10:10:10</param>
        /// <returns></returns>
        public static string BatchGetOrderReverseOrderByShopTime(string appID, string appSecret, string accessToken
            , string startTime, string endTime, string orgCode)
        {
            // reqReference ties together the log entries of this shop run; each order's own reply
            // is not logged separately here.
            string msgid = Guid.NewGuid().ToString().ToUpper();
            string reqReference = msgid;
            string startTimestamp = string.Empty;
            string endTimestamp = string.Empty;
            string eMsg = string.Empty;
            string eOrderId = "BatchGetPartRefundOrderByShopTime";

            string results = string.Empty;
            int success = 0;
            int faild = 0;
            string successMsg = string.Empty;
            string faildMsg = string.Empty;
            try
            {
                // Selects local orders of the given org with SHEET_TYPE 10061104 whose CREATE_TIME
                // lies inclusively between the bounds. TO_DATE with the 'yyyy-mm-dd hh24:mi:ss'
                // mask expects the time text in that form; text that does not fit makes the query
                // throw.
                string sql = string.Format("SELECT OT.ORDER_ID  FROM OT_ELMORDERN_MASTER OT, GM_ORG GOR WHERE OT.ORG_ID = GOR.ORG_ID AND GOR.ORG_CODE = '{0}'AND OT.SHEET_TYPE='10061104' AND OT.CREATE_TIME BETWEEN TO_DATE('{1}', 'yyyy-mm-dd hh24:mi:ss') AND TO_DATE('{2}', 'yyyy-mm-dd hh24:mi:ss')", EscapeSqlLiteral(orgCode), EscapeSqlLiteral(startTime), EscapeSqlLiteral(endTime));

                using (IDataAccess db = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    DataSet OrderSet = db.Query(sql);

                    if (OrderSet.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < OrderSet.Tables[0].Rows.Count; i++)
                        {
                            // Order ids come from the local master table, not from the platform.
                            string orderID = Utils.ToString(OrderSet.Tables[0].Rows[i]["ORDER_ID"]);

                            // Fetches and saves reversal data for one order with this credential
                            // set; the reply's errno decides which tally it joins.
                            results = GetSaveReverseOrder(appID, appSecret, accessToken, orderID);
                            JObject firstBody = (JObject)JsonConvert.DeserializeObject(results);
                            if (Utils.ToString(firstBody["errno"]) == "0")
                            {
                                successMsg += Utils.ToString(firstBody["error"]);
                                success++;
                            }
                            else
                            {
                                faildMsg += Utils.ToString(firstBody["error"]);
                                faild++;
                            }
                        }

                        // Success and failure messages are each concatenated without separators.
                        eMsg = string.Format("成功了[{0}]条，:{1}\r\n失败了[{2}]条,:{3}", success, successMsg, faild, faildMsg);

                        SaveElmOrderLog(eOrderId, eMsg, reqReference);
                    }
                    else
                    {
                        // Reached when no order matched the shop and date range; this is logged
                        // and returned as success.
                        eMsg = "未找到有权限的组织，任务退出！";
                        SaveElmOrderLog(eOrderId, eMsg, reqReference);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under this method's key and returned as a failure
                // response.
                results = "系统级别异常:" + ex.Message;

                eMsg = results;
                SaveElmOrderLog(eOrderId, eMsg, reqReference);
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, results);
            }

            return ElmConstant.ElmResponseResult(ElmResultCode.Success, eMsg);
        }

        #endregion

        #region 订单反结算

        /// <summary>
        /// 订单反结算反结算
        /// </summary>
        /// <param name="sheetCode">订单Id</param>
        /// <param name="reason"></param>
        public static string BatchOrderReverse(string sheetCode, string reason)
        {
            // Splits on comma or pipe like BatchGetSaveOrder. Each id is reversed on its own
            // connection, so a failure on one id does not affect the others.
            string resultTable = string.Empty;

            string results = string.Empty;

            if (sheetCode.Contains(",") || sheetCode.Contains("|"))
            {
                string[] orderids = sheetCode.Split(new char[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string item in orderids)
                {
                    // Each reply is appended with no separator.
                    resultTable += OrderReverse(item, reason);
                }
            }
            else
                resultTable += OrderReverse(sheetCode, reason);

            return resultTable;
        }

        /// <summary>
        /// 订单反结算反结算
        /// </summary>
        /// <param name="sheetCode">订单Id</param>
        /// <param name="reason"></param>
        private static string OrderReverse(string sheetCode, string reason)
        {
            string sheetCodes = string.Empty;
            string error = string.Empty;
            try
            {
                // Open(true) is followed by Complete only when the reversal reports true. On a
                // false result or an exception, Complete is never called for this connection.
                using (IDataAccess db = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    db.Open(true);
                    // The connection-taking overload performs the reversal and returns the
                    // generated return-sheet codes through sheetCodes.
                    bool ret = OrderReverse(db, sheetCode, reason, out sheetCodes);

                    if (ret)
                    {
                        db.Complete();
                        // The success message carries the original sheet code and the return-sheet
                        // codes.
                        error = ElmConstant.ElmResponseResult(ElmResultCode.Success, "[" + sheetCode + "]退单号：" + sheetCodes);
                    }
                    else
                    {
                        // A false result is logged through SaveElmOrderErrLog with the sheet code
                        // as both key values, and a failure response is returned.
                        error = ElmConstant.ElmResponseResult(ElmResultCode.Faild, "[" + sheetCode + "]退单失败，付款流水或销售流水为空");
                        SaveElmOrderErrLog("OrderReverseErr", error, sheetCode, sheetCode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the reversal produces the same failure logging as a false
                // result, with the exception message included.
                error = ElmConstant.ElmResponseResult(ElmResultCode.Faild, "[" + sheetCode + "]退单失败，" + ex.Message);
                SaveElmOrderErrLog("OrderReverseErr", error, sheetCode, sheetCode);
            }
            return error;
        }

        #endregion

        #region 饿了么反结算订单

        /// <summary>
        /// 获取并保存反结算信息
        /// </summary>
        /// <param name="orderId">每维在线订单号</param>
        /// <returns></returns>
        public static string GetSavePartRefund(string orderId)
        {
            // Tries each configured credential row in turn, like the one-argument GetSaveOrder,
            // but fetches reversal data for the order.
            DataSet appSet = GetElmApp();

            if (appSet != null && appSet.Tables[0].Rows.Count > 0)
            {
                string results = string.Empty;
                for (int i = 0; i < appSet.Tables[0].Rows.Count; i++)
                {
                    string appSecret = Utils.ToString(appSet.Tables[0].Rows[i]["APP_SECRET"]);
                    string accessToken = Utils.ToString(appSet.Tables[0].Rows[i]["ACCESS_TOKEN"]);
                    string appID = Utils.ToString(appSet.Tables[0].Rows[i]["APP_ID"]);

                    string jsonBodyString = GetSaveReverseOrder(appID, appSecret, accessToken, orderId);

                    // Replies saying the app has no permission or the order does not exist move on
                    // to the next credential. If every row is skipped, an empty string is
                    // returned.
                    if (jsonBodyString.Contains("没有权限") || jsonBodyString.Contains("订单不存在"))
                    {
                        continue;
                    }
                    else
                    {
                        results += jsonBodyString;
                        // The first reply that is neither message is returned and the remaining
                        // credentials are not tried.
                        break;
                    }
                }
                return results;
            }
            else
            {
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
            }
        }

        /// <summary>
        /// 按品牌获取并保存反结算信息
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="brandId"></param>
        /// <returns></returns>
        public static string GetOrderReverse(string orderId, string brandId)
        {
            // Unlike GetSavePartRefund, every credential row of the brand is queried and all
            // replies are concatenated, including not-found ones.
            DataSet appSet = GetElmAppByBrand(brandId);

            if (appSet != null && appSet.Tables[0].Rows.Count > 0)
            {
                string results = string.Empty;
                for (int i = 0; i < appSet.Tables[0].Rows.Count; i++)
                {
                    string appSecret = Utils.ToString(appSet.Tables[0].Rows[i]["APP_SECRET"]);
                    string accessToken = Utils.ToString(appSet.Tables[0].Rows[i]["ACCESS_TOKEN"]);
                    string appID = Utils.ToString(appSet.Tables[0].Rows[i]["APP_ID"]);

                    results += GetSaveReverseOrder(appID, appSecret, accessToken, orderId);
                }
                return results;
            }
            else
            {
                // A brand with no credential rows yields one failure response.
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
            }
        }

        #endregion

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so a value stays inside its SQL string literal; for
            // example, "O'Neil" becomes "O''Neil". Null is returned unchanged, and concatenating
            // it produces an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
