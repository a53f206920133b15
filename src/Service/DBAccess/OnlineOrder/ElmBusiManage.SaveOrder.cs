/*
 * Turns one Eleme order-detail response into local records. It first confirms that the order
 * already has a row in the platform master table, then parses the nested JSON (body, data, then
 * shop, user, order, discount and products) into one master row and one detail row per product
 * line. Each stage runs only while bflag is still true, and each failure logs through
 * SaveElmOrderErrLog, so the first problem skips the later stages and nothing is written. Rows,
 * status updates and status logs are written between da.Open(true) and da.Complete(). Refund
 * statuses 8 and 9 are then pushed through StatusPush, and a false result adds a local database
 * log entry.
 */
using System;
using TWays.Data;
using System.Data;
using TWays.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Soldafen.Service.DBAccess.OnlineOrder.DE;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class ElmBusiManage
    {
        /// <summary>
        /// 保存饿了么平台订单
        /// </summary>
        /// <param name="orderId">订单号</param>
        /// <param name="result">查询订单详情接口返回数据</param>
        /// <returns>true成功，false失败</returns>
        private static bool SaveOrder(string orderId, string result, string guid)
        {
            // Overall result. It becomes true only at the end of the save branch, after Complete()
            // and the cache step, so every earlier return path leaves it false.
            bool flag = false;
            // Holds the most recent message passed to SaveElmOrderErrLog. After a failure, the
            // final SaveLocalDbLog call reuses whatever message was written last.
            string logMsg = string.Empty;
            // Function tag passed to every error log and used as the first part of the status-log
            // text in doLog.
            string logFunc = "order.get";
            // Declared outside the try blocks because the refund push after the using block and
            // the final checks both read it. It stays empty unless the "order" object of the
            // response was reached and parsed.
            string orderStatus = string.Empty;
            try
            {
                // Processing status written to the platform master row. It starts at "1" and is
                // set to "2" just before the processing-status update in the save branch.
                string operStatus = "1";//订单下载
                string masterId = string.Empty;
                // Gate for every stage. Once any check clears it, each later "if (bflag)" block is
                // skipped and the save branch never runs.
                bool bflag = true;
                // Built while orderStatus is still empty, so GetOrderStatus receives an empty
                // string here. The text is rebuilt once the real status has been read from the
                // response.
                string doLog = logFunc + "|" + orderId + "|" + GetOrderStatus(orderStatus);
                string operOrgId = string.Empty;
                string orgId = string.Empty;
                string baiduShopId = string.Empty;
                string orgCode = string.Empty;

                // One connection serves the lookups and the writes, and it is disposed when the
                // block ends. The refund push below therefore runs without it.
                using (IDataAccess da = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Looks up the existing platform master row for this order id. Its MASTER_ID
                    // and its current ORDER_STATUS and OPER_STATUS become the "from" values in the
                    // status logs written later.
                    DataSet detail = da.Query(ElmSqlText.selectElmPlatMaster, orderId);
                    // When no row exists, nothing is parsed. The else branch logs that the order
                    // is missing from OT_ELMPLAT_MASTER, and flag stays false.
                    if (detail.Tables[0].Rows.Count > 0)
                    {
                        string masterId_p = Utils.ToString(detail.Tables[0].Rows[0]["MASTER_ID"]);
                        string originStatus = Utils.ToString(detail.Tables[0].Rows[0]["ORDER_STATUS"]);
                        string originOperStatus = Utils.ToString(detail.Tables[0].Rows[0]["OPER_STATUS"]);

                        // Entity containers for the rows to insert: emaster receives one master
                        // row, and rd receives one row per product line. They are only persisted
                        // in the save branch, so rows added before a failure are discarded.
                        Soldafen.Service.DBAccess.OnlineOrder.DE.OtElmordernMaster emaster = new Soldafen.Service.DBAccess.OnlineOrder.DE.OtElmordernMaster();
                        Soldafen.Service.DBAccess.OnlineOrder.DE.OtElmordernDetail rd = new Soldafen.Service.DBAccess.OnlineOrder.DE.OtElmordernDetail();

                        // A null or empty response skips parsing entirely and is logged as empty
                        // returned data.
                        if (!string.IsNullOrEmpty(result))
                        {
                            // Any exception thrown while parsing, for example a failed cast or an
                            // Int32 conversion error, is caught by the matching catch. That catch
                            // logs it and clears bflag, so the method continues to the save check
                            // instead of leaving.
                            try
                            {
                                // Current time taken from the Oracle system date. The same string
                                // is written to every CREATE_DATE and UPDATE_DATE, in both master
                                // and detail rows.
                                TWays.Core.SysDate d = new TWays.Core.SysDate(TWays.Core.Db.Oracle);
                                string dt = d.Value;

                                // A new master id is drawn from the named sequence before any
                                // validation. A value is therefore consumed even when a later
                                // stage fails and nothing is saved.
                                masterId = seq["S_OT_ELMORDERN_MASTER"].NextValue;
                                
                                // These fields are cleared again because they are shared with the
                                // save branch: orgId builds the cache key and operOrgId is written
                                // into the status log.
                                operOrgId = string.Empty;
                                baiduShopId = string.Empty;
                                orgCode = string.Empty;
                                orgId = string.Empty;

                                // The response is parsed in two layers. The outer object holds
                                // "body" as a string, and that string is parsed again into its own
                                // object. A body that is not a JSON object makes the cast throw,
                                // and the inner catch logs it.
                                JObject jobj = (JObject)JsonConvert.DeserializeObject(result);
                                string body = Utils.ToStringNew(jobj["body"]);

                                JObject jobjBody = (JObject)JsonConvert.DeserializeObject(body);
                                // Only errno "0" is treated as success. Any other value, including
                                // a missing errno, which yields an empty string, goes to the
                                // failure branch that logs the body's "error" text.
                                string errno = Utils.ToString(jobjBody["errno"]);

                                if (errno == "0")//业务执行成功
                                {
                                    string data = Utils.ToStringNew(jobjBody["data"]);
                                    // An empty "data" value is logged as an empty [data] response
                                    // and stops all further stages.
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        JObject jobjData = (JObject)JsonConvert.DeserializeObject(data);
                                        // Creates the single master row that every later
                                        // emaster.CurrentRow assignment writes into. It must come
                                        // before any of those assignments.
                                        emaster.Add();

                                        string shop = Utils.ToStringNew(jobjData["shop"]);
                                        //门店信息
                                        if (!string.IsNullOrEmpty(shop))
                                        {
                                            JObject jobjShop = (JObject)JsonConvert.DeserializeObject(shop);
                                            // The shop "id" is treated as the local organisation
                                            // code. It must resolve to an ORG_ID below or the
                                            // order is rejected.
                                            orgCode = Utils.ToString(jobjShop["id"]);
                                            baiduShopId = Utils.ToString(jobjShop["baidu_shop_id"]);
                                            //获取ORG_ID
                                            orgId = da.QueryScalar(ElmSqlText.selectOrgIdByOrgCode.ToUpper(), orgCode);
                                            if (string.IsNullOrEmpty(orgId))//组织不存在
                                            {
                                                logMsg = "订单[" + orderId + "]的组织【" + orgCode + "】不存在！";
                                                SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                                bflag = false;
                                            }
                                        }
                                        else
                                        {
                                            logMsg = "订单[" + orderId + "]调用饿了么接口返回空[shop]";
                                            SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                            bflag = false;
                                        }

                                        if (bflag)
                                        {
                                            //用户属性
                                            string user = Utils.ToStringNew(jobjData["user"]);
                                            // A missing "user" object is logged and stops the
                                            // order, because the customer fields are required
                                            // before the order block runs.
                                            if (!string.IsNullOrEmpty(user))
                                            {
                                                JObject jobjUser = (JObject)JsonConvert.DeserializeObject(user);
                                                string user_address = Utils.ToString(jobjUser["address"]);
                                                string user_province = Utils.ToString(jobjUser["province"]);
                                                string user_gender = Utils.ToString(jobjUser["gender"]);
                                                string user_city = Utils.ToString(jobjUser["city"]);
                                                string user_phone = Utils.ToString(jobjUser["phone"]);
                                                string user_privacy_phone = Utils.ToString(jobjUser["privacy_phone"]);
                                                string user_district = Utils.ToString(jobjUser["district"]);
                                                string user_name = Utils.ToString(jobjUser["name"]);


                                                emaster.CurrentRow[OtElmordernMaster.USER_ADDRESS] = user_address;
                                                emaster.CurrentRow[OtElmordernMaster.USER_PROVINCE] = user_province;
                                                emaster.CurrentRow[OtElmordernMaster.USER_GENDER] = user_gender;
                                                emaster.CurrentRow[OtElmordernMaster.USER_CITY] = user_city;
                                                // Both phone numbers are stored in one column,
                                                // joined by a pipe. For example, "a" and "b" give
                                                // "a|b", and an empty privacy number leaves a
                                                // trailing "|".
                                                emaster.CurrentRow[OtElmordernMaster.USER_PHONE] = user_phone + "|" + user_privacy_phone;
                                                emaster.CurrentRow[OtElmordernMaster.USER_DISTRICT] = user_district;
                                                emaster.CurrentRow[OtElmordernMaster.USER_NAME] = user_name;
                                            }
                                            else
                                            {
                                                logMsg = "订单[" + orderId + "]调用饿了么接口返回空[user]";
                                                SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                                bflag = false;
                                            }
                                        }
                                        if (bflag)
                                        {
                                            //订单属性
                                            string order = Utils.ToStringNew(jobjData["order"]);
                                            if (!string.IsNullOrEmpty(order))
                                            {
                                                // Each timestamp below is optional. A missing field
                                                // leaves its column unset, and an empty string from
                                                // GetDateTime also leaves it unset. A value that is
                                                // not an integer, or that exceeds the Int32 range,
                                                // makes Convert.ToInt32 throw, and the inner catch
                                                // turns that into a failed order.
                                                JObject jobjOrder = (JObject)JsonConvert.DeserializeObject(order);
                                                string atshop_time = Utils.ToString(jobjOrder["atshop_time"]);
                                                if (!string.IsNullOrEmpty(atshop_time))
                                                {
                                                    string dt_atshop = Soldafen.OnlineOrder.ElmHelper.GetDateTime(Convert.ToInt32(atshop_time));
                                                    if (!string.IsNullOrEmpty(dt_atshop))
                                                        emaster.CurrentRow[OtElmordernMaster.ATSHOP_TIME] = dt_atshop;
                                                }

                                                string cancel_time = Utils.ToString(jobjOrder["cancel_time"]);
                                                if (!string.IsNullOrEmpty(cancel_time))
                                                {
                                                    string dt_cancel_time = Soldafen.OnlineOrder.ElmHelper.GetDateTime(Convert.ToInt32(cancel_time));
                                                    if (!string.IsNullOrEmpty(dt_cancel_time))
                                                        emaster.CurrentRow[OtElmordernMaster.CANCEL_TIME] = dt_cancel_time;
                                                }

                                                string confirm_time = Utils.ToString(jobjOrder["confirm_time"]);
                                                if (!string.IsNullOrEmpty(confirm_time))
                                                {
                                                    string dt_confirm_time = Soldafen.OnlineOrder.ElmHelper.GetDateTime(Convert.ToInt32(confirm_time));
                                                    if (!string.IsNullOrEmpty(dt_confirm_time))
                                                        emaster.CurrentRow[OtElmordernMaster.CONFIRM_TIME] = dt_confirm_time;
                                                }

                                                string create_time = Utils.ToString(jobjOrder["create_time"]);
                                                if (!string.IsNullOrEmpty(create_time))
                                                {
                                                    string dt_create_time = Soldafen.OnlineOrder.ElmHelper.GetDateTime(Convert.ToInt32(create_time));
                                                    if (!string.IsNullOrEmpty(dt_create_time))
                                                        emaster.CurrentRow[OtElmordernMaster.CREATE_TIME] = dt_create_time;
                                                }

                                                string delivery_time = Utils.ToString(jobjOrder["delivery_time"]);
                                                if (!string.IsNullOrEmpty(delivery_time))
                                                {
                                                    string dt_delivery_time = Soldafen.OnlineOrder.ElmHelper.GetDateTime(Convert.ToInt32(delivery_time));
                                                    if (!string.IsNullOrEmpty(dt_delivery_time))
                                                        emaster.CurrentRow[OtElmordernMaster.DELIVERY_TIME] = dt_delivery_time;
                                                }

                                                string finished_time = Utils.ToString(jobjOrder["finished_time"]);
                                                if (!string.IsNullOrEmpty(finished_time))
                                                {
                                                    string dt_finished_time = Soldafen.OnlineOrder.ElmHelper.GetDateTime(Convert.ToInt32(finished_time));
                                                    if (!string.IsNullOrEmpty(dt_finished_time))
                                                        emaster.CurrentRow[OtElmordernMaster.FINISHED_TIME] = dt_finished_time;
                                                }

                                                string latest_send_time = Utils.ToString(jobjOrder["latest_send_time"]);
                                                if (!string.IsNullOrEmpty(latest_send_time))
                                                {
                                                    string dt_latest_send_time = Soldafen.OnlineOrder.ElmHelper.GetDateTime(Convert.ToInt32(latest_send_time));
                                                    if (!string.IsNullOrEmpty(dt_latest_send_time))
                                                        emaster.CurrentRow[OtElmordernMaster.LATEST_SEND_TIME] = dt_latest_send_time;
                                                }

                                                string pickup_time = Utils.ToString(jobjOrder["pickup_time"]);
                                                if (!string.IsNullOrEmpty(pickup_time))
                                                {
                                                    string dt_pickup_time = Soldafen.OnlineOrder.ElmHelper.GetDateTime(Convert.ToInt32(pickup_time));
                                                    if (!string.IsNullOrEmpty(dt_pickup_time))
                                                        emaster.CurrentRow[OtElmordernMaster.PICKUP_TIME] = dt_pickup_time;
                                                }

                                                string send_time = Utils.ToString(jobjOrder["send_time"]);
                                                if (!string.IsNullOrEmpty(send_time))
                                                {
                                                    string dt_send_time = Soldafen.OnlineOrder.ElmHelper.GetDateTime(Convert.ToInt32(send_time));
                                                    if (!string.IsNullOrEmpty(dt_send_time))
                                                        emaster.CurrentRow[OtElmordernMaster.SEND_TIME] = dt_send_time;
                                                }   

                                                //单位转换：分-->元

                                                string cold_box_fee = (Utils.ConvertToDecimal(Utils.ToString(jobjOrder["cold_box_fee"])) / 100).ToString();
                                                // Amounts arrive in fen and are divided by 100 to
                                                // give yuan, for example 1250 becomes 12.5. A
                                                // missing field is passed through ConvertToDecimal
                                                // and stored as its result divided by 100.
                                                string commission = (Utils.ConvertToDecimal(Utils.ToString(jobjOrder["commission"])) / 100).ToString();
                                                string discount_fee = (Utils.ConvertToDecimal(Utils.ToString(jobjOrder["discount_fee"])) / 100).ToString();
                                                string package_fee = (Utils.ConvertToDecimal(Utils.ToString(jobjOrder["package_fee"])) / 100).ToString();
                                                string base_logistics_amount = (Utils.ConvertToDecimal(Utils.ToString(jobjOrder["base_logistics_amount"])) / 100).ToString();
                                                string send_fee = (Utils.ConvertToDecimal(Utils.ToString(jobjOrder["send_fee"])) / 100).ToString();
                                                string shop_fee = (Utils.ConvertToDecimal(Utils.ToString(jobjOrder["shop_fee"])) / 100).ToString();
                                                string down_flag = Utils.ToString(jobjOrder["down_flag"]);
                                                // A degraded order is logged and marks bflag false,
                                                // yet the rest of this order block still fills the
                                                // master row. The discount, products and save stages
                                                // are then skipped, so the order can be fetched
                                                // again later.
                                                if (down_flag == "1")//因网络或信息交互异常被降级，此时订单会被标记为“已降级”状态，重试查询获取订单完整数据即可
                                                {
                                                    logMsg = "订单[" + orderId + "]因网络或信息交互异常被降级，此时订单会被标记为“已降级”状态，重试查询获取订单完整数据即可";
                                                    SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                                    bflag = false;
                                                }
                                                string total_fee = (Utils.ConvertToDecimal(Utils.ToString(jobjOrder["total_fee"])) / 100).ToString();
                                                string user_fee = (Utils.ConvertToDecimal(Utils.ToString(jobjOrder["user_fee"])) / 100).ToString();

                                                string order_id = Utils.ToString(jobjOrder["order_id"]);
                                                string eleme_order_id = Utils.ToString(jobjOrder["eleme_order_id"]);
                                                string order_from = Utils.ToString(jobjOrder["order_from"]);
                                                string pay_status = Utils.ToString(jobjOrder["pay_status"]);
                                                string pay_type = Utils.ToString(jobjOrder["pay_type"]);
                                                // The platform status is kept in the outer variable
                                                // because the save branch, the refund check and the
                                                // cache step all branch on it.
                                                orderStatus = Utils.ToString(jobjOrder["status"]);
                                                string remark = Utils.ToString(jobjOrder["remark"]);
                                                string need_invoice = Utils.ToString(jobjOrder["need_invoice"]);
                                                string invoice_title = Utils.ToString(jobjOrder["invoice_title"]);
                                                string taxer_id = Utils.ToString(jobjOrder["taxer_id"]);
                                                string business_type = Utils.ToString(jobjOrder["business_type"]);
                                                string pick_up_code = Utils.ToString(jobjOrder["pick_up_code"]);
                                                string delivery_party = Utils.ToString(jobjOrder["delivery_party"]);
                                                string delivery_phone = Utils.ToString(jobjOrder["delivery_phone"]);
                                                string order_index = Utils.ToString(jobjOrder["order_index"]);
                                                string send_immediately = Utils.ToString(jobjOrder["send_immediately"]);

                                                // Rebuilds the status-log text now that the platform
                                                // status is known. Every status-log row written
                                                // below uses this version.
                                                doLog = logFunc + "|" + orderId + "|" + GetOrderStatus(orderStatus);

                                                //单据状态转换
                                                operOrgId = "30141001";
                                                // Maps the platform status to the local operation
                                                // status: "1" gives 30141001, "5" gives 30141002 and
                                                // "10" gives 30141005. Any other status, including
                                                // the refund statuses, keeps the default 30141001
                                                // set just above.
                                                if (orderStatus == "1")
                                                {
                                                    operOrgId = "30141001";
                                                }
                                                else if (orderStatus == "5")
                                                {
                                                    operOrgId = "30141002";
                                                }
                                                else if (orderStatus == "10")
                                                {
                                                    operOrgId = "30141005";
                                                }

                                                // The master ORDER_ID is the method's orderId
                                                // argument, not the order_id read from the JSON.
                                                emaster.CurrentRow[OtElmordernMaster.ORDER_ID] = orderId;
                                                emaster.CurrentRow[OtElmordernMaster.ORG_CODE] = orgCode;
                                                emaster.CurrentRow[OtElmordernMaster.ORG_ID] = orgId;
                                                emaster.CurrentRow[OtElmordernMaster.BAIDU_SHOP_ID] = baiduShopId;
                                                emaster.CurrentRow[OtElmordernMaster.COLD_BOX_FEE] = cold_box_fee;
                                                emaster.CurrentRow[OtElmordernMaster.COMMISSION] = commission;
                                                emaster.CurrentRow[OtElmordernMaster.DISCOUNT_FEE] = discount_fee;
                                                emaster.CurrentRow[OtElmordernMaster.PACKAGE_FEE] = package_fee;
                                                // The generic NUM1, NUM2 and NUM3 columns hold
                                                // base_logistics_amount (in yuan), order_index and
                                                // send_immediately respectively.
                                                emaster.CurrentRow[OtElmordernMaster.NUM1] = base_logistics_amount;
                                                emaster.CurrentRow[OtElmordernMaster.SEND_FEE] = send_fee;
                                                emaster.CurrentRow[OtElmordernMaster.SHOP_FEE] = shop_fee;
                                                emaster.CurrentRow[OtElmordernMaster.TOTAL_FEE] = total_fee;
                                                emaster.CurrentRow[OtElmordernMaster.USER_FEE] = user_fee;
                                                emaster.CurrentRow[OtElmordernMaster.ORDER_FROM] = order_from;
                                                emaster.CurrentRow[OtElmordernMaster.PAY_STATUS] = pay_status;
                                                emaster.CurrentRow[OtElmordernMaster.PAY_TYPE] = pay_type;
                                                emaster.CurrentRow[OtElmordernMaster.MEMO] = remark;
                                                emaster.CurrentRow[OtElmordernMaster.BUSINESS_TYPE] = business_type;
                                                emaster.CurrentRow[OtElmordernMaster.PICK_UP_CODE] = pick_up_code;
                                                emaster.CurrentRow[OtElmordernMaster.DELIVERY_PARTY] = delivery_party;
                                                emaster.CurrentRow[OtElmordernMaster.DELIVERY_PHONE] = delivery_phone;
                                                emaster.CurrentRow[OtElmordernMaster.NEED_INVOICE] = need_invoice;
                                                emaster.CurrentRow[OtElmordernMaster.INVOICE_TITLE] = invoice_title;
                                                emaster.CurrentRow[OtElmordernMaster.TAXER_ID] = taxer_id;
                                                emaster.CurrentRow[OtElmordernMaster.NUM2] = order_index;
                                                emaster.CurrentRow[OtElmordernMaster.NUM3] = send_immediately;
                                                //单据类型--餐饮销售--单据编码
                                                string sheetType = "10061104";//10061104-餐饮销售，40290102-餐饮预售
                                                string ior = "1";//0-入库，1-出库
                                                // Requests a sheet code for this sheet type, passing
                                                // the same fixed user id that is written to
                                                // CREATE_BY and UPDATE_BY.
                                                string sheetCode = BusiUtils.GetSheetCode(sheetType, "10000001");

                                                emaster.CurrentRow[OtElmordernMaster.SHEET_TYPE] = sheetType;
                                                emaster.CurrentRow[OtElmordernMaster.SHEET_CODE] = sheetCode;
                                                emaster.CurrentRow[OtElmordernMaster.MASTER_ID] = masterId;
                                                emaster.CurrentRow[OtElmordernMaster.OPER_STATUS] = operOrgId;
                                                emaster.CurrentRow[OtElmordernMaster.IO_TYPE] = ior;
                                                emaster.CurrentRow[OtElmordernMaster.CREATE_BY] = "10000001";
                                                emaster.CurrentRow[OtElmordernMaster.CREATE_DATE] = dt;
                                                emaster.CurrentRow[OtElmordernMaster.UPDATE_BY] = "10000001";
                                                emaster.CurrentRow[OtElmordernMaster.UPDATE_DATE] = dt;
                                            }
                                            else
                                            {
                                                logMsg = "订单[" + orderId + "]调用饿了么接口返回空[order]";
                                                SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                                bflag = false;
                                            }
                                        }

                                        if (bflag)
                                        {
                                            //配送信息
                                            string discount = Utils.ToStringNew(jobjData["discount"]);
                                            // The "discount" array must be present, even if empty.
                                            // A missing value is logged and stops the order, while
                                            // an empty array leaves both delivery-discount columns
                                            // at 0.
                                            if (!string.IsNullOrEmpty(discount))
                                            {
                                                // Each element must be a JSON object, because the
                                                // foreach casts every element to JObject, and a
                                                // non-object element throws into the inner catch.
                                                JArray jarrDiscount = JArray.Parse(discount);
                                                decimal platDeliveryFee = 0;//饿了么的配送费优惠
                                                decimal shopDeliveryFee = 0;//门店的配送费优惠

                                                // Splits each discount between store and platform.
                                                // For example, fee 500 and shop_rate 200 add 2 to
                                                // the store share and 3 to the platform share, in
                                                // yuan.
                                                foreach (JObject jo in jarrDiscount)
                                                {
                                                    //门店优惠金额
                                                    shopDeliveryFee += Utils.ConvertToDecimal(Utils.ToString(jo["shop_rate"])) / 100;
                                                    //饿了么优惠金额=fee-shop_rate
                                                    platDeliveryFee += (Utils.ConvertToDecimal(Utils.ToString(jo["fee"])) - Utils.ConvertToDecimal(Utils.ToString(jo["shop_rate"]))) / 100;
                                                }

                                                emaster.CurrentRow[OtElmordernMaster.PLATFORM_DELIVERY_FEE] = platDeliveryFee;//单位：元
                                                emaster.CurrentRow[OtElmordernMaster.SHOP_DELIVERY_FEE] = shopDeliveryFee;//单位：元
                                            }
                                            else
                                            {
                                                logMsg = "订单[" + orderId + "]调用饿了么接口返回空[discount]";
                                                SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                                bflag = false;
                                            }
                                        }

                                        if (bflag)
                                        {
                                            //订单项
                                            string products = Utils.ToStringNew(jobjData["products"]);
                                            if (!string.IsNullOrEmpty(products))
                                            {
                                                JArray jarrProducts = JArray.Parse(products);
                                                // Every group of the outer products array is read,
                                                // and its product lines are saved and counted in
                                                // SHEET_AMT and SHEET_QTY.
                                                JArray jarrProduct = new JArray();
                                                // Flattens the groups into one list of lines. For
                                                // example, [[a,b],[c]] becomes a, b, c, and the
                                                // lines are then numbered in that order.
                                                foreach (JToken group in jarrProducts)
                                                    foreach (JToken item in JArray.Parse(group.ToString()))
                                                        jarrProduct.Add(item);
                                                decimal sheetAmt = 0;//单据总额
                                                decimal sheetQty = 0;//单据总量---基础单位
                                                // Zero-based counter of accepted lines. It provides
                                                // the 1-based ORDER_ID of each detail row and is
                                                // only incremented after a line passes both checks.
                                                int i = 0;
                                                foreach (JObject jo in jarrProduct)
                                                {
                                                    string upc = Utils.ToString(jo["upc"]);//商品编码，关联门店的商品编码-这个编码也可以理解成商品的UPC码
                                                    string baidu_product_id = Utils.ToString(jo["baidu_product_id"]);//商品id
                                                    string sub_biz_order_id = Utils.ToString(jo["sub_biz_order_id"]);//平台子单号
                                                    string product_name = Utils.ToString(jo["product_name"]);//商品名称
                                                    decimal product_amount = Utils.ConvertToDecimal(Utils.ToString(jo["product_amount"]));//商品数量
                                                    // The price is converted from fen to yuan and kept
                                                    // as a string. The next line converts it back to
                                                    // decimal to compute the line amount.
                                                    string product_price = (Utils.ConvertToDecimal(Utils.ToString(jo["product_price"])) / 100).ToString();//商品价格
                                                    // Line amount in yuan, quantity times unit price.
                                                    // For example, 2 units at 12.5 give 25.
                                                    decimal pay_amt = Utils.ConvertToDecimal(product_amount) * Utils.ConvertToDecimal(product_price);

                                                    // The detail row is added and filled before the
                                                    // item-code checks. A line that fails those checks
                                                    // stays in rd, but bflag is then false, so rd is
                                                    // never saved.
                                                    rd.Add();
                                                    rd.CurrentRow[OtElmordernDetail.BAIDU_PRODUCT_ID] = baidu_product_id;
                                                    rd.CurrentRow[OtElmordernDetail.SUB_BIZ_ORDER_ID] = sub_biz_order_id;
                                                    rd.CurrentRow[OtElmordernDetail.ITEM_CODE] = upc;
                                                    rd.CurrentRow[OtElmordernDetail.REAL_QTY] = product_amount;
                                                    rd.CurrentRow[OtElmordernDetail.SALE_QTY] = product_amount;
                                                    rd.CurrentRow[OtElmordernDetail.REAL_PRICE] = product_price;
                                                    rd.CurrentRow[OtElmordernDetail.VALID_PRICE] = product_price;
                                                    rd.CurrentRow[OtElmordernDetail.LARGE_REAL_QTY] = product_amount;
                                                    rd.CurrentRow[OtElmordernDetail.LARGE_VALID_PRICE] = product_price;
                                                    rd.CurrentRow[OtElmordernDetail.PAY_AMT] = pay_amt;
                                                    rd.CurrentRow[OtElmordernDetail.MASTER_ID] = masterId;
                                                    // Each detail row takes its own FLOW_ID from a
                                                    // separate sequence. MASTER_ID links the row to the
                                                    // master row created above.
                                                    rd.CurrentRow[OtElmordernDetail.FLOW_ID] = seq["S_OT_ELMORDERN_DETAIL"].NextValue;
                                                    // In detail rows, ORDER_ID is the line position (1,
                                                    // 2, 3...), not the platform order id that the
                                                    // master row stores.
                                                    rd.CurrentRow[OtElmordernDetail.ORDER_ID] = (i + 1).ToString();
                                                    rd.CurrentRow[OtElmordernDetail.CREATE_BY] = "10000001";
                                                    rd.CurrentRow[OtElmordernDetail.CREATE_DATE] = dt;
                                                    rd.CurrentRow[OtElmordernDetail.UPDATE_BY] = "10000001";
                                                    rd.CurrentRow[OtElmordernDetail.UPDATE_DATE] = dt;

                                                    // A blank item code stops the whole order at the
                                                    // first such line. The break leaves the remaining
                                                    // lines unread, and the totals assigned after the
                                                    // loop cover only the lines accepted before it.
                                                    if (string.IsNullOrEmpty(upc.Trim()))
                                                    {
                                                        logMsg = "订单[" + orderId + "]的商品【" + product_name + "】未设置商品货号！";
                                                        SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                                        bflag = false;
                                                        break;
                                                    }
                                                    // Resolves the code to a local item. A code that is
                                                    // unknown locally is logged and stops the order in
                                                    // the same way as a blank code.
                                                    DataSet dsItem = da.Query(ElmSqlText.selectItemInfo, upc);
                                                    if (dsItem.Tables[0].Rows.Count > 0)
                                                    {
                                                        rd.CurrentRow[OtElmordernDetail.ITEM_ID] = Utils.ToString(dsItem.Tables[0].Rows[0]["ITEM_ID"]);
                                                        decimal spec = Utils.ConvertToDecimal(dsItem.Tables[0].Rows[0]["SPEC"]);
                                                        // A SPEC of 0 is treated as 1, which avoids a
                                                        // division by zero in the two large-unit conversions
                                                        // below.
                                                        if (spec == 0)
                                                        {
                                                            spec = 1;
                                                        }
                                                        // Converts the quantity and price to the large unit
                                                        // by dividing by SPEC and rounding to 2 places. For
                                                        // example, with SPEC 12, quantity 3 gives 0.25 and
                                                        // price 12.5 gives 1.04.
                                                        rd.CurrentRow[OtElmordernDetail.LARGE_REAL_QTY] = Math.Round(Utils.ConvertToDecimal(rd.CurrentRow[OtElmordernDetail.LARGE_REAL_QTY]) / spec, 2).ToString();
                                                        rd.CurrentRow[OtElmordernDetail.LARGE_VALID_PRICE] = Math.Round(Utils.ConvertToDecimal(rd.CurrentRow[OtElmordernDetail.LARGE_VALID_PRICE]) / spec, 2).ToString();
                                                    }
                                                    else
                                                    {
                                                        logMsg = "订单[" + orderId + "]的商品【" + upc + "】不存在！";
                                                        SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                                        bflag = false;
                                                        break;
                                                    }
                                                    // Totals grow only for lines that passed both
                                                    // checks. SHEET_QTY is summed in the base unit, not
                                                    // in the large unit.
                                                    sheetAmt += pay_amt;
                                                    sheetQty += product_amount;
                                                    i++;
                                                }
                                                // The totals are written even after a break, but by
                                                // then bflag is false and the master row is not
                                                // saved.
                                                emaster.CurrentRow[OtElmordernMaster.SHEET_AMT] = sheetAmt;
                                                emaster.CurrentRow[OtElmordernMaster.SHEET_QTY] = sheetQty;
                                            }
                                            else
                                            {
                                                logMsg = "订单[" + orderId + "]调用饿了么接口返回空[products]";
                                                SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                                bflag = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        logMsg = "订单[" + orderId + "]调用饿了么接口返回空[data]";
                                        SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                        bflag = false;
                                    }
                                }
                                else//调用失败
                                {
                                    // The platform's "error" text is appended to the log message
                                    // when errno is not "0".
                                    logMsg = "订单[" + orderId + "]调用饿了么接口返回异常:" + Utils.ToString(jobjBody["error"]);
                                    SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                    bflag = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // The inner catch logs twice: once with the short message and once
                                // with the full exception text, including its stack trace.
                                logMsg = "订单[" + orderId + "]系统级别异常:" + ex.Message;
                                SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                                SaveElmOrderErrLog(logFunc, ex.ToString(), orderId, guid);
                                bflag = false;
                            }
                        }
                        else
                        {
                            // An empty response is logged here, and flag stays false.
                            logMsg = "订单[" + orderId + "]调用饿了么接口返回数据为空";
                            SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                            bflag = false;
                        }

                        // Reached only when every stage succeeded. All the writes below go through
                        // the same connection opened with Open(true) and end with Complete().
                        if (bflag)
                        {
                            //写饿了么订单表
                            da.Open(true);
                            // Saves the master row and then its detail rows, which point to it
                            // through masterId.
                            TWays.Core.Entity oMaster = new TWays.Core.Entity(emaster.EntitySet);
                            oMaster.Save(da);
                            //写饿了么订单明细表
                            TWays.Core.Entity masterD = new TWays.Core.Entity(rd.EntitySet);
                            masterD.Save(da);
                            //写状态日志
                            da.Execute(ElmSqlText.insertOtElmPlatStatusLog, masterId, operOrgId, operOrgId, Soldafen.OnlineOrder.ElmConstant.LOG_TYPE_ERP, doLog);
                            // Refund statuses "8" and "9" leave the platform master status
                            // untouched. For those orders, the status is sent through the push
                            // after the connection closes instead.
                            if (orderStatus != "8" && orderStatus != "9")//非退款中和已退款
                            {
                                //更新饿了么订单状态
                                da.Execute(ElmSqlText.updateElmPlatOrderStatus, orderStatus, orderId);
                                //写状态日志
                                da.Execute(ElmSqlText.insertOtElmPlatStatusLog, masterId_p, originStatus, orderStatus, Soldafen.OnlineOrder.ElmConstant.LOG_TYPE_PLAT_ORDER, doLog);
                            }
                            // Marks the platform row as processed and logs the change from
                            // originOperStatus to "2".
                            operStatus = "2";//已处理
                            //更新饿了么订单处理状态
                            da.Execute(ElmSqlText.updateElmPlatOperStatus, operStatus, orderId);
                            //写状态日志
                            da.Execute(ElmSqlText.insertOtElmPlatStatusLog, masterId_p, originOperStatus, operStatus, Soldafen.OnlineOrder.ElmConstant.LOG_TYPE_PROC, doLog);
                            //制作待接单---新单已确认未拣货
                            if (orderStatus == "1" || orderStatus == "5")
                            {
                                //写拣货确认表
                                string recordid = seq["S_OT_ELMORDERN_PICK"].NextValue;
                                string os = "0";//待拣货
                                string opeerStatus = "0";//订单自动处理状态=0-未启动
                                if (orderStatus == "5")//商家制作中
                                {
                                    os = "2";//拣货中
                                }
                                // The pick record starts with automatic-processing state "0". Both
                                // log rows below record each state unchanged, as the same old and
                                // new value.
                                da.Execute(ElmSqlText.insertOtElmOrderPickConfirm, recordid, orderId, opeerStatus, os);
                                //写拣货确认的状态日志
                                da.Execute(ElmSqlText.insertOtElmPlatStatusLog, recordid, os, os, Soldafen.OnlineOrder.ElmConstant.LOG_TYPE_CONFIRM, doLog);
                                //写拣货(拣货推调用为非阻塞调用[写本地状态,异步推送给饿了么平台],所以为0-未启动)
                                da.Execute(ElmSqlText.insertOtElmPlatStatusLog, recordid, opeerStatus, opeerStatus, Soldafen.OnlineOrder.ElmConstant.LOG_TYPE_PICK, doLog);
                            }
                            // Ends the grouped writes. An exception anywhere before this point
                            // reaches the outer catch, and flag stays false.
                            da.Complete();
                            // The store flag is set only after Complete(), so a store is marked in
                            // the cache only for orders whose rows were written. The flag is
                            // limited to platform statuses 1 and 5. A cache failure is logged
                            // and swallowed, so it never turns a
                            // saved order into a failed result.
                            if (orderStatus == "1" || orderStatus == "5")
                            {
                                // The cache key is built from the ORG_ID resolved from the shop,
                                // so each store has its own key.
                                string key = "ELD_" + orgId;
                                try
                                {

                                    // Sets the store's flag to "0" in the cache, only for orders
                                    // with status "1" or "5".
                                    Redis.SetRedisValue(key, "0");
                                }
                                catch (Exception ex)
                                {
                                    SaveElmOrderErrLog("Redis", "SetRedisValue-" + key + "-" + ex.Message, orderId, guid);
                                }
                            }
                            // Success is reported even when the cache write failed, because that
                            // failure was already caught and logged.
                            flag = true;
                        }
                    }
                    else
                    {
                        // No row in the platform master table means the order cannot be processed.
                        // This message is also the one the local log entry receives.
                        logMsg = "订单[" + orderId + "]在OT_ELMPLAT_MASTER表不存在！";
                        SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
                    }
                }

                // Runs outside the using block, whether or not the save succeeded. It fires
                // whenever a refund status was read from the response, even if a later stage then
                // failed.
                if (orderStatus == "8" || orderStatus == "9")//退款
                {
                    JObject oData = new JObject();
                    oData.Add("order_id", orderId);
                    oData.Add("status", orderStatus);
                    // Sends a status push of type "order.status.push" with the order id and the
                    // platform status.
                    StatusPush("order.status.push", oData, null, guid, false);
                }
            }
            catch (Exception ex)
            {
                // Catches failures in the lookups and the writes, including those in the save
                // branch. It logs only the message text, and flag keeps its last value.
                logMsg = "订单[" + orderId + "]系统级别异常:" + ex.Message;
                SaveElmOrderErrLog(logFunc, logMsg, orderId, guid);
            }
            // Every failed outcome also writes one local database log entry with the last logged
            // message and the text "失败".
            if (!flag)
            {
                SaveLocalDbLog(orderId, guid, logFunc, logMsg, "0", "失败");
            }
            return flag;
        }
    }
}
