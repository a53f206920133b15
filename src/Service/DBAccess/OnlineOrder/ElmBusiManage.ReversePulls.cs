/*
 * Pulls refund and cancellation (reverse) orders from the Ele.me open platform and saves or
 * updates them locally, keyed by platform order and refund id. Entry points pick which app
 * credentials to use: every configured app, one brand's apps, one organisation's app, or a shop's
 * orders in a time window. Each path ends in the private four-argument GetSaveReverseOrder, which
 * queries the platform once per order. It then compares each returned refund with what the
 * database already holds and hands new or changed refunds to ReversePush. Results and failures are
 * written through SaveElmOrderLog and SaveElmOrderErrLog, with one GUID per call tying those log
 * rows together.
 */
namespace Soldafen.Service.DBAccess.OnlineOrder
{
    using Soldafen.OnlineOrder;
    using Utils = Soldafen.Service.Utils;
    using Soldafen.Service.DBAccess.OnlineOrder.DE;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Oracle.DataAccess.Client;
    using System;
    using System.Data;
    using TWays.Core;
    using TWays.Data;
    using TWays.Redis;

    public partial class ElmBusiManage
    {
        /// <summary>
        /// One Sequence instance for the whole class. The methods below declare their own local
        /// string named seq, which hides this field inside those methods.
        /// </summary>
        private static TWays.Core.Sequence seq = new TWays.Core.Sequence();

        #region 订单退单部分
        /// <summary>
        /// Turns a platform refund reason code into a "code-description" label. For example, "7011"
        /// gives "7011-商家缺货". Matching is exact string comparison, so a code with spaces around it,
        /// an unlisted code, or null falls through to "未知".
        /// </summary>
        private static string GetReasonCode(string reason_code)
        {
            // Starts empty, but every branch of the chain below assigns a value, so the method
            // never returns an empty string.
            string result = string.Empty;
            if (reason_code == "7001")
                result = "7001-其他原因";
            else if (reason_code == "7002")
                result = "7002-忘记使用红包";
            else if (reason_code == "7003")
                result = "7003-我不想要了";
            else if (reason_code == "7004")
                result = "7004-信息填写错误（地址/时间/联系方式）";
            else if (reason_code == "7006")
                result = "7006-买错了/买少了";
            else if (reason_code == "7011")
                result = "7011-商家缺货";
            else if (reason_code == "7012")
                result = "7012-商家其他原因";
            else if (reason_code == "7013")
                result = "7013-配送太慢";
            else if (reason_code == "7014")
                result = "7014-骑手联系我取消";
            else if (reason_code == "7015")
                result = "7015-商品已售完";
            else if (reason_code == "7017")
                result = "7017-无骑手接单/无运力";
            else if (reason_code == "7018")
                result = "7018-商户暂时不营业";
            else if (reason_code == "7019")
                result = "7019-双方协商一致不再取消订单";
            else if (reason_code == "7020")
                result = "7020-商品已经备货完成";
            else if (reason_code == "7021")
                result = "7021-商品已送出";
            else if (reason_code == "7028")
                result = "7028-联系不上用户";
            else if (reason_code == "7029")
                result = "7029-双方线下处理";
            else if (reason_code == "7030")
                result = "7030-物流拒单-写入时拼装物流侧子原因";
            else if (reason_code == "7031")
                result = "7031-配送异常-写入时拼装物流侧子原因";
            else if (reason_code == "7033")
                result = "7033-商家发错商品了";
            else if (reason_code == "7033")
                result = "7033-商家送错了/少送了";
            else if (reason_code == "7033")
                result = "7033-送错了/少送了";
            else if (reason_code == "7035")
                result = "7035-未收到商品";
            else if (reason_code == "7036")
                result = "7036-商品质量问题";
            else if (reason_code == "7037")
                result = "7037-用户不想要了";
            else if (reason_code == "7038")
                result = "7038-图片/产地/规格等描述不符";
            else if (reason_code == "7039")
                result = "7039-商品出现破损、变形、污渍";
            else if (reason_code == "7040")
                result = "7040-未按约定时间送达";
            else if (reason_code == "7041")
                result = "7041-已与顾客协商一致不退款";
            else if (reason_code == "7042")
                result = "7042-骑手取货慢";
            else if (reason_code == "7043")
                result = "7043-无骑手接单";
            else if (reason_code == "7052")
                result = "7052-药师审核处方笺不通过";
            else if (reason_code == "7053")
                result = "7053-骑手无法配送";
            else if (reason_code == "7054")
                result = "7054-无法联系到用户（未接听、关机、号码错误）";
            else if (reason_code == "7055")
                result = "7055-商品临保/已过保质期";
            else if (reason_code == "7056")
                result = "7056-商品缺斤少两";
            else if (reason_code == "7057")
                result = "7057-商品有异物/腐烂/变质";
            else if (reason_code == "7058")
                result = "7058-化冻融化/不冰了";
            else if (reason_code == "7058")
                result = "7058-商品化冻融化";
            else if (reason_code == "7059")
                result = "7059-商家未履行服务承诺";
            else if (reason_code == "7060")
                result = "7060-商户要求加价";
            else if (reason_code == "7061")
                result = "7061-支付时遇到困难";
            else if (reason_code == "7062")
                result = "7062-疫情登记补填超时";
            else if (reason_code == "7063")
                result = "7063-显示送达实际未收到货";
            else if (reason_code == "7064")
                result = "7064-未达成一致放置后丢失";
            else if (reason_code == "7065")
                result = "7065-骑手态度差";
            else if (reason_code == "7066")
                result = "7066-不合理拒绝退款";
            else if (reason_code == "7070")
                result = "7070-拣货人力不足";
            else if (reason_code == "7080")
                result = "7080-包装费退款";
            else if (reason_code == "7081")
                result = "7081-忘记写备注/发票";
            else if (reason_code == "7082")
                result = "7082-一直未开始配送";
            else if (reason_code == "7083")
                result = "7083-假冒品牌";
            else if (reason_code == "7084")
                result = "7084-7天无理由退货";
            else if (reason_code == "7085")
                result = "7085-商家缺货/少送";
            else if (reason_code == "7086")
                result = "7086-骑手送错/没有送到指定位置";
            else if (reason_code == "7087")
                result = "7087-商品丢了/找不到了";
            else if (reason_code == "7201")
                result = "7201-商户联系用户取消-订单亏损";
            else if (reason_code == "7202")
                result = "7202-产品bug、技术故障等";
            else if (reason_code == "7270")
                result = "7270-不符合退款条件";
            else if (reason_code == "7300")
                result = "7300-需用户补充退款信息";
            else if (reason_code == "7301")
                result = "7301-不符合7天无理由";
            else if (reason_code == "7302")
                result = "7302-未收到退货";
            else if (reason_code == "7801")
                result = "7801-已和用户协商一致不退货";
            else if (reason_code == "7802")
                result = "7802-商品发出时完好";
            else if (reason_code == "7803")
                result = "7803-商品无问题，用户未举证/举证无效";
            else if (reason_code == "7804")
                result = "7804-商品影响二次销售";
            else if (reason_code == "7805")
                result = "7805-商品不支持无理由退货";
            else if (reason_code == "7901")
                result = "7901-用户超时未支付";
            else if (reason_code == "7902")
                result = "7902-商家超时未接单";
            else if (reason_code == "7907")
                result = "7907-支付风控校验失败";
            else if (reason_code == "7908")
                result = "7908-补差退款";
            else if (reason_code == "7913")
                result = "7913-骑手健康码异常";
            else if (reason_code == "7914")
                result = "7914-排队购买超时未成功";
            else if (reason_code == "7915")
                result = "7915-排队购买成功退差价";
            else if (reason_code == "70391")
                result = "70391-花朵折断、变形、污渍、蔫败";
            else if (reason_code == "70571")
                result = "70571-商品有异物/腐烂/变质/活鲜死亡";
            else if (reason_code == "70811")
                result = "70811-忘记写备注/发票/祝福";
            else
                result = "未知";
            // Holds either a "code-description" label or "未知"; the method has no other outcome.
            return result;
        }
        /// <summary>
        /// 根据告知的订单状态刷新取消订单订单状态
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public static string GetSaveReverseOrder(string orderId)
        {
            // Loads every configured Ele.me app. Each row must carry APP_ID, APP_SECRET and
            // ACCESS_TOKEN columns, which are read below.
            DataSet ds = GetElmApp();
            // Only the first table is checked. With no app rows, the method returns a Faild
            // response saying no app information exists.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                string result = string.Empty;
                // Tries the apps in order until one of them can see the order. Replies saying the
                // app lacks permission ("没有权限") or the order does not exist ("订单不存在") move on to
                // the next app.
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    string appSecret = Utils.ToString(ds.Tables[0].Rows[j]["APP_SECRET"]);
                    string accessToken = Utils.ToString(ds.Tables[0].Rows[j]["ACCESS_TOKEN"]);
                    string appId = Utils.ToString(ds.Tables[0].Rows[j]["APP_ID"]);
                    string result1 = GetSaveReverseOrder(appId, appSecret, accessToken, orderId);
                    // The first reply without those two phrases becomes the result and stops the
                    // loop. If every app is rejected, result stays an empty string rather than a
                    // failure response.
                    if (!result1.Contains("没有权限") && !result1.Contains("订单不存在"))
                    {
                        result += result1;
                        break;
                    }
                }
                return result;
            }
            return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
        }

        /// <summary>
        /// 保存饿了么退单
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        private static string GetSaveReverseOrder(string appID, string appSecret, string accessToken, string orderId)
        {
            // Only the outcome of the most recently pushed refund is kept here. When the list
            // holds several refunds, the final success or failure code reflects the last one
            // pushed.
            bool isSave = false;
            string errMsg = string.Empty;
            string result = string.Empty;
            string opCode = "order.reverse.query";
            // One uppercase GUID serves both as the request sequence sent to the platform and as
            // the log correlation id, so all log rows from this call can be grouped.
            string seq = Guid.NewGuid().ToString().ToUpper();
            string guid = seq;
            try
            {
                // Calls the platform's reverse-order query for this single order. A null or empty
                // reply is logged as an error further down.
                string responseStr = ElmHelper.OrderReverseQuery(appID, appSecret, accessToken, seq, orderId);
                if (!string.IsNullOrEmpty(responseStr))
                {
                    // The reply is a JSON envelope whose "body" field is itself a JSON string, so
                    // it has to be parsed a second time.
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                    string body = Utils.ToStringNew(json["body"]);
                    JObject bodyJson = (JObject)JsonConvert.DeserializeObject(body);
                    string errno = Utils.ToString(bodyJson["errno"]);
                    // errno "0" means the query succeeded. Any other value is logged together with
                    // the body's "error" text.
                    if (errno == "0")
                    {
                        //取消订单查询 body  data reverse_order_list 退单详情
                        //remain_total_price        Int    剩余要退的商品总额 withoutUserRedPacket 单位：分
                        //remain_user_total_amount  Int    剩余要退的用户实付金额 userActualPay 单位：分
                        //remain_discount_total_amount Int    剩余要退的商户实际优惠总额
                        //merchant_income           Int    商户收入金额                    merchantIncome
                        //commission_amount Int    服务费                           commissionAmount
                        //settled_merchant_commission_amount Int    已结算的商户佣金              settledCommissionAmount
                        //base_logistics_amount  Int   基础运费金额                         baseFreightAmount
                        //pay_channel_fee	       int 支付通道手续费             payChannelFee
                        string data = Utils.ToStringNew(bodyJson["data"]);//单位都是分
                        // An empty data field skips all processing. The method then returns Faild
                        // with an empty message, because result and isSave are never set.
                        if (!string.IsNullOrEmpty(data))
                        {
                            JObject dataJson = (JObject)JsonConvert.DeserializeObject(data);
                            string reverseOrderList = Utils.ToStringNew(dataJson["reverse_order_list"]);
                            string trueOrderId = Utils.ToString(dataJson["order_id"]);
                            string withoutUserRedPacket = Utils.ToString(dataJson["remain_total_price"]);
                            string userActualPay = Utils.ToString(dataJson["remain_user_total_amount"]);
                            string merchantActualDiscount = Utils.ToString(dataJson["remain_discount_total_amount"]);
                            string merchantIncome = Utils.ToString(dataJson["merchant_income"]);
                            string commissionAmount = Utils.ToString(dataJson["commission_amount"]);
                            string settledCommissionAmount = Utils.ToString(dataJson["settled_merchant_commission_amount"]);
                            string baseFreightAmount = Utils.ToString(dataJson["base_logistics_amount"]);
                            string payChannelFee = Utils.ToString(dataJson["pay_channel_fee"]);
                            // Platform amounts are in fen (cents), so dividing by 100 gives yuan.
                            // For example, merchant_income 1250 becomes 12.50. Both converted
                            // values are passed to ReversePush for every refund in the list.
                            decimal merchantIncomeD = Utils.ConvertToDecimal(merchantIncome) / 100;
                            decimal baseFreightAmountD = Utils.ConvertToDecimal(baseFreightAmount) / 100;
                            // One database connection is opened for the whole refund list and
                            // disposed when the using block ends.
                            using (IDataAccess helper = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                            {
                                if (!string.IsNullOrEmpty(reverseOrderList))
                                {
                                    JArray reverseOrderObjs = JArray.Parse(reverseOrderList);
                                    // Each element is one refund record. Its refund_order_id is
                                    // what local rows are matched on.
                                    foreach (JObject reverseOrderObj in reverseOrderObjs)
                                    {
                                        string refund_order_id = Utils.ToString(reverseOrderObj["refund_order_id"]);//退单编号 后面用来保存退单编号
                                        string sub_reverse_order_list = Utils.ToString(reverseOrderObj["sub_reverse_order_list"]);
                                        // Only refunds whose order_id equals the requested orderId
                                        // are handled. Entries for any other order are skipped
                                        // silently.
                                        if (Utils.ToString(reverseOrderObj["order_id"]) == orderId)
                                        {
                                            string operatorRole = Utils.ToString(reverseOrderObj["operator_role"]);
                                            string refundStatus = Utils.ToString(reverseOrderObj["refund_status"]);
                                            string returnGoodsStaus = Utils.ToString(reverseOrderObj["return_goods_status"]);
                                            string refundReasonCode = Utils.ToString(reverseOrderObj["refund_reason_code"]);
                                            string refundReasonDesc = Utils.ToString(reverseOrderObj["refund_reason_code_desc"]);
                                            string refundReasonSupplement = Utils.ToString(reverseOrderObj["refund_reason_content"]);
                                            // Loads the locally stored refund rows for this order
                                            // again for each refund, so a refund saved earlier in
                                            // this loop is visible to later ones.
                                            DataSet ds = helper.Query(ElmSqlText.selectElmOrderMasterRefund, orderId);
                                            //处理附加逻辑 判断该退单存不存在，是否已经处理
                                            DataRow[] drs = ds.Tables[0].Select(OtElmordernMaster.ORDER_ID + "='" + refund_order_id + "'");
                                            // Exactly one local row with this refund id means the
                                            // refund already exists. Zero rows, or more than one,
                                            // send it down the save-as-new path below.
                                            if (drs.Length == 1)
                                            {
                                                string operStatusSave = Utils.ToString(drs[0][OtElmordernMaster.OPER_STATUS]);
                                                // Works out what OPER_STATUS the platform's current
                                                // role, refund status and return-goods status map
                                                // to, so it can be compared with the stored value.
                                                string operStatusNow = GetRefundReverseOperStatus(operatorRole, refundStatus, returnGoodsStaus);
                                                // A stored status of 30151004 or 30151005 is never
                                                // overwritten when the platform reports something
                                                // different. The refund is only logged as skipped,
                                                // using the stored status's text.
                                                if (operStatusSave != operStatusNow && (operStatusSave == "30151004" || operStatusSave == "30151005"))
                                                {
                                                    //暂时不处理
                                                    result = "订单[" + orderId + "]|退单[" + refund_order_id + "]已" + GetRefundOperStatusText(operStatusSave) + "，跳过";
                                                    SaveElmOrderLog(opCode, result, guid);
                                                }
                                                else if (operStatusSave != operStatusNow && operStatusSave != "30151004" && operStatusSave != "30151005")
                                                {
                                                    ///refundId 饿了么退单号 
                                                    ///{"order_id":"test_order_001","refund_order_id":"test_refund_001"}
                                                    JObject refundId = new JObject();
                                                    // The outer object carries the requested orderId.
                                                    // The nested cur_reverse_event carries the order_id
                                                    // taken from the reply's data instead.
                                                    refundId.Add("order_id", orderId);
                                                    refundId.Add("refund_order_id", refund_order_id);
                                                    //updaterefundstatus 传值   {"operator_role": 0, "order_id": "test_order_001", "reason_code": "1004", "reason_content": "补偿金额修改", "refund_order_id": "test_refund_001", "refund_reason_desc": "订单错误", "refund_status": 0, "return_goods_status": 0}
                                                    JObject updaterefundstatus = new JObject();
                                                    // The event fields are copied as the strings read
                                                    // from the refund record, not converted back to
                                                    // numbers.
                                                    updaterefundstatus.Add("operator_role", operatorRole);
                                                    updaterefundstatus.Add("order_id", trueOrderId);
                                                    updaterefundstatus.Add("reason_code", refundReasonCode);
                                                    updaterefundstatus.Add("reason_content", refundReasonSupplement);
                                                    updaterefundstatus.Add("refund_order_id", refund_order_id);
                                                    updaterefundstatus.Add("refund_reason_desc", refundReasonDesc);
                                                    updaterefundstatus.Add("refund_status", refundStatus);
                                                    updaterefundstatus.Add("return_goods_status", returnGoodsStaus);
                                                    refundId.Add("cur_reverse_event", updaterefundstatus);
                                                    // ReversePush receives the raw refund record and the
                                                    // two yuan amounts as well as the event, so it can
                                                    // store the amounts alongside the status.
                                                    string reStr = ReversePush(opCode, refundId, appID, guid, reverseOrderObj, merchantIncomeD, baseFreightAmountD);
                                                    // Success is judged by exact string equality with
                                                    // the standard success response. Any other reply,
                                                    // even a differently worded success, counts as a
                                                    // failure.
                                                    isSave = reStr == ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                                                    result = string.Format("订单[{0}]的退单[{1}]状态不同，更新该退单{2}", orderId, refund_order_id, isSave ? "成功" : "失败") + reStr;
                                                    SaveElmOrderLog(opCode, result, guid);
                                                }
                                                else
                                                {
                                                    // The stored status equals the newly derived one, so
                                                    // nothing is written apart from a skip entry in the
                                                    // log.
                                                    result = string.Format("订单[{0}]的退单[{1}]已存在且状态相同，跳过", orderId, refund_order_id);
                                                    SaveElmOrderLog(opCode, result, guid);
                                                }
                                            }
                                            else
                                            {
                                                //refundId 饿了么退单号 
                                                //{"order_id":"test_order_001","refund_order_id":"test_refund_001"}
                                                JObject refundId = new JObject();
                                                // Same payload as the update branch. It is used when
                                                // no single matching local row exists, so the refund
                                                // is inserted through the same push path.
                                                refundId.Add("order_id", orderId);
                                                refundId.Add("refund_order_id", refund_order_id);
                                                //updaterefundstatus 传值   {"operator_role": 0, "order_id": "test_order_001", "reason_code": "1004", "reason_content": "补偿金额修改", "refund_order_id": "test_refund_001", "refund_reason_desc": "订单错误", "refund_status": 0, "return_goods_status": 0}
                                                JObject updaterefundstatus = new JObject();
                                                updaterefundstatus.Add("operator_role", operatorRole);
                                                updaterefundstatus.Add("order_id", trueOrderId);
                                                updaterefundstatus.Add("reason_code", refundReasonCode);
                                                updaterefundstatus.Add("reason_content", refundReasonSupplement);
                                                updaterefundstatus.Add("refund_order_id", refund_order_id);
                                                updaterefundstatus.Add("refund_reason_desc", refundReasonDesc);
                                                updaterefundstatus.Add("refund_status", refundStatus);
                                                updaterefundstatus.Add("return_goods_status", returnGoodsStaus);
                                                refundId.Add("cur_reverse_event", updaterefundstatus);
                                                string reStr = ReversePush(opCode, refundId, appID, guid, reverseOrderObj, merchantIncomeD, baseFreightAmountD);
                                                isSave = reStr == ElmConstant.ElmResponseResult(ElmResultCode.Success, "success");
                                                result = string.Format("订单[{0}]的退单[{1}]不存在，保存该退单{2}", orderId, refund_order_id, isSave ? "成功" : "失败") + reStr;
                                                SaveElmOrderLog(opCode, result, guid);
                                            }
                                        }

                                    }
                                }
                                else
                                {
                                    // This branch runs when reverse_order_list is empty. It is
                                    // written both to the error log and to the order log.
                                    errMsg = "订单[" + orderId + "]调用饿了么接口返回空[data]";
                                    SaveElmOrderErrLog(opCode, errMsg, orderId, guid);
                                    result = errMsg;
                                    SaveElmOrderLog(opCode, result, guid);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Carries the platform's "error" text into both logs for a non-zero errno.
                        string errID = Utils.ToString(bodyJson["error"]);
                        errMsg = "订单[" + orderId + "]调用饿了么接口返回异常:" + errID;
                        SaveElmOrderErrLog(opCode, errMsg, orderId, guid);
                        result = errMsg;
                        SaveElmOrderLog(opCode, result, guid);
                    }
                }
                else
                {
                    errMsg = "订单[" + orderId + "]|拉取退单调用饿了么接口返回数据为空";
                    SaveElmOrderErrLog(opCode, errMsg, orderId, guid);
                    result = errMsg;
                    SaveElmOrderLog(opCode, result, guid);
                }
            }
            catch (Exception ex)
            {
                // Any parse, cast or database exception ends the call with a Faild response. Only
                // the order log records it here, not the error log.
                errMsg = "订单[" + orderId + "]补拉 系统级别异常:" + ex.Message;
                result = errMsg;
                SaveElmOrderLog(opCode, result, guid);
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, errMsg);
            }
            // Success only when the last pushed refund was saved. Runs where every refund was
            // skipped, or nothing was pushed, return Faild carrying the last message.
            return ElmConstant.ElmResponseResult((isSave ? ElmResultCode.Success : ElmResultCode.Faild), result);
        }

        /// <summary>
        /// Accepts one order id or several separated by ',' or '|'. For example, "A,B|C" runs three
        /// brand-scoped pulls and joins their response strings with nothing between them.
        /// </summary>
        internal static string BatchGetSaveReverseOrder(string orderId, string brandId)
        {
            string result = string.Empty;
            string failedOrderIds = string.Empty;
            if (orderId.Contains(",") || orderId.Contains("|"))//多个
            {
                // Empty pieces are dropped, so "A,,B|" yields only A and B.
                string[] orderIds = orderId.Split(new char[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in orderIds)
                {
                    // Each id goes through the brand-scoped overload, which tries every app of
                    // that brand.
                    result += GetSaveReverseOrder(item, brandId);
                }
            }
            else
                result += GetSaveReverseOrder(orderId, brandId);
            return result;
        }
        /// <summary>
        /// 根据品牌补取消订单订单状态
        /// </summary>id
        /// <param name="orderId"></param>
        /// <returns></returns>
        public static string GetSaveReverseOrder(string orderId, string brandId)
        {
            // Only the apps belonging to this brand are used.
            DataSet ds = GetElmAppByBrand(brandId);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                string result = string.Empty;
                // Unlike the all-apps overload, this loop never stops early. It appends every
                // app's response, including permission or not-found failures.
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    string appSecret = Utils.ToString(ds.Tables[0].Rows[j]["APP_SECRET"]);
                    string accessToken = Utils.ToString(ds.Tables[0].Rows[j]["ACCESS_TOKEN"]);
                    string appId = Utils.ToString(ds.Tables[0].Rows[j]["APP_ID"]);
                    result += GetSaveReverseOrder(appId, appSecret, accessToken, orderId);
                }
                return result;
            }
            return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
        }
        /// <summary>
        /// 根据时间段查询用对应生意经账户查询取消订单信息
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        internal static string BatchGetOrderReverseByTime(string startTime, string endTime, string orgCodes)
        {
            // Fans the time-window pull out over every configured app. Each app's combined
            // response string is concatenated into one result.
            DataSet ds = GetElmApp();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                string result = string.Empty;
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    string appSecret = Utils.ToString(ds.Tables[0].Rows[j]["APP_SECRET"]);
                    string accessToken = Utils.ToString(ds.Tables[0].Rows[j]["ACCESS_TOKEN"]);
                    string appId = Utils.ToString(ds.Tables[0].Rows[j]["APP_ID"]);
                    result += BatchGetOrderReverseByTime(appId, appSecret, accessToken, startTime, endTime, orgCodes);
                }
                return result;
            }
            return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
        }

        /// <summary>
        /// 根据时间段查询账户下所有门店订单信息
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        internal static string BatchGetOrderReverseByShopTime(string startTime, string endTime, string orgCode)
        {
            // Looks up the app for a single organisation code, then runs the shop-level pull with
            // each app found.
            DataSet ds = GetElmAppByOrgCode(orgCode);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                string result = string.Empty;
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    string appSecret = Utils.ToString(ds.Tables[0].Rows[j]["APP_SECRET"]);
                    string accessToken = Utils.ToString(ds.Tables[0].Rows[j]["ACCESS_TOKEN"]);
                    string appId = Utils.ToString(ds.Tables[0].Rows[j]["APP_ID"]);
                    result += BatchGetOrderReverseByShopTime(appId, appSecret, accessToken, startTime, endTime, orgCode);
                }
                return result;
            }
            return ElmConstant.ElmResponseResult(ElmResultCode.Faild, "无应用信息");
        }
        /// <summary>
        /// 根据时间段查询用对应生意经账户查询取消订单信息
        /// </summary>
        /// <param name="orderId">id</param>
        /// <returns></returns>
        public static string BatchGetOrderReverseByTime(string appID, string appSecret, string accessToken, string startTime, string endTime, string orgCodes = "")
        {
            // One GUID serves as both the log correlation id and the sequence value for this run.
            string guid = Guid.NewGuid().ToString().ToUpper();
            string seq = guid;
            string result = string.Empty;
            string errMsg = string.Empty;
            string responseStr = string.Empty;
            string opCode = "BatchGetOrderReverseOrderByTime";
            int index = 0;
            int errCount = 0;
            string errids = string.Empty;
            string sucids = string.Empty;
            try
            {
                //根据appid 查询有相关权限的组织
                string sql = @"SELECT GOR.ORG_CODE
  FROM GM_ELM_ACCT ACCT, GM_ORG GOR, GM_ELM_ONLINE_ORG OT
 WHERE ACCT.BRAND_ID = GOR.BRAND_ID
   AND OT.ORG_ID = GOR.ORG_ID
   AND ACCT.APP_ID = '" + (appID ?? string.Empty).Replace("'", "''") + @"' 
   AND ACCT.APP_SECRET = '" + (appSecret ?? string.Empty).Replace("'", "''") + @"' 
   AND ACCT.ACCESS_TOKEN = '" + (accessToken ?? string.Empty).Replace("'", "''") + @"'";
                // Optionally narrows the organisations to a supplied list. For example, "S1|S2"
                // appends " AND ORG_CODE IN ( 'S1','S2' ) ".
                if (!string.IsNullOrEmpty(orgCodes))
                {
                    string orgCodeStr = string.Empty;
                    string[] orgCodesArr = orgCodes.Split(new string[] { ",", "|" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var item in orgCodesArr)
                    {
                        orgCodeStr += string.Format("'{0}',", item.Replace("'", "''"));
                    }
                    // Trims the trailing comma left by the loop. When splitting produced nothing,
                    // no filter is added.
                    if (orgCodeStr.Length > 0)
                        orgCodeStr = " AND ORG_CODE IN ( " + orgCodeStr.Substring(0, orgCodeStr.Length - 1) + " ) ";
                    sql += orgCodeStr;
                }
                using (IDataAccess helper = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    DataSet orgs = helper.Query(sql);
                    if (orgs.Tables[0].Rows.Count > 0)
                    {
                        // The orgCodes parameter is reused here to hold each organisation code in
                        // turn.
                        for (int i = 0; i < orgs.Tables[0].Rows.Count; i++)
                        {
                            orgCodes = Utils.ToString(orgs.Tables[0].Rows[i]["ORG_CODE"]);
                            responseStr = BatchGetOrderReverseByShopTime(appID, appSecret, accessToken, startTime, endTime, orgCodes);
                            // Expects the shop-level reply to be a JSON object carrying "errno"
                            // and "error". errno "0" counts as a success, and its error text is
                            // appended to the success list.
                            JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                            string temp = Utils.ToString(json["errno"]);
                            if (temp == "0")
                            {
                                sucids += Utils.ToString(json["error"]);
                                index++;
                            }
                            else
                            {
                                errids += Utils.ToString(json["error"]);
                                errCount++;
                            }
                        }
                        // Because orgCodes was overwritten in the loop, the shop label in this
                        // summary is the last organisation processed. The counts cover all of
                        // them.
                        result = string.Format("店铺【" + orgCodes + "】成功了[{0}]条，:{1}\r\n失败了[{2}]条,:{3}", index, sucids, errCount, errids);
                        SaveElmOrderLog(opCode, result, guid);
                    }
                    else
                    {
                        result = "未找到有权限的组织，任务退出！";
                        SaveElmOrderLog(opCode, result, guid);
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = "系统级别异常:" + ex.Message;
                result = errMsg;
                // Only an exception yields Faild. Individual shop failures are counted in the
                // summary, and the method still returns Success.
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, errMsg);
            }
            return ElmConstant.ElmResponseResult(ElmResultCode.Success, result);
        }

        /// <summary>
        /// 根据门店编码时间段查询门店订单
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="appSecret"></param>
        /// <param name="accessToken"></param>
        /// <param name="orgCode"></param>
        /// <returns></returns>
        public static string BatchGetOrderReverseByShopTime(string appID, string appSecret, string accessToken, string startTime, string endTime, string orgCode)
        {
            string guid = Guid.NewGuid().ToString().ToUpper();
            string seq = guid;
            string result = string.Empty;
            string errMsg = string.Empty;
            string responseStr = string.Empty;
            string opCode = "BatchGetOrderReverseOrderByShopTime";
            int index = 0;
            int errCount = 0;
            string sucids = string.Empty;
            string errids=string.Empty;
            try
            {
                //获取
                string sql = @"SELECT OT.ORDER_ID
  FROM OT_ELMORDERN_MASTER OT, GM_ORG GOR
 WHERE OT.ORG_ID = GOR.ORG_ID
   AND GOR.ORG_CODE = '{0}'" +
@"AND OT.SHEET_TYPE='10061104' AND OT.CREATE_TIME BETWEEN TO_DATE('{1}', 'yyyy-mm-dd hh24:mi:ss') " +
@"AND TO_DATE('{2}', 'yyyy-mm-dd hh24:mi:ss')";
                using (IDataAccess helper = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                {
                    // Quotes are doubled in all three values before formatting. A null argument
                    // becomes an empty string.
                    DataSet ds = helper.Query(string.Format(sql, (orgCode ?? string.Empty).Replace("'", "''"), (startTime ?? string.Empty).Replace("'", "''"), (endTime ?? string.Empty).Replace("'", "''")));
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Each stored order is pulled again through the full query-compare-push
                        // path. Orders are handled one after another on the same credentials.
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            string orderId = Utils.ToString(ds.Tables[0].Rows[i]["ORDER_ID"]);
                            responseStr = GetSaveReverseOrder(appID, appSecret, accessToken, orderId);
                            JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                            // Reads errno from the response envelope and sorts the order into the
                            // success or failure tallies.
                            if (Utils.ToString(json["errno"]) == "0")
                            {
                                sucids += Utils.ToString(json["error"]);
                                index++;
                            }
                            else
                            {
                                errids += Utils.ToString(json["error"]);
                                errCount++;
                            }
                        }
                        result = string.Format("成功了[{0}]条，:{1}\r\n失败了[{2}]条,:{3}", index, sucids, errCount, errids);
                        SaveElmOrderLog(opCode, result, guid);
                    }
                    else
                    {
                        // Reached when no orders match the window. The message text is the same
                        // one used when no organisation is found.
                        result = "未找到有权限的组织，任务退出！";
                        SaveElmOrderLog(opCode, result, guid);
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = "系统级别异常:" + ex.Message;
                result = errMsg;
                SaveElmOrderLog(opCode, result, guid);
                return ElmConstant.ElmResponseResult(ElmResultCode.Faild, errMsg);
            }
            // Success is returned even when some orders failed. The counts and the collected error
            // texts are in the message.
            return ElmConstant.ElmResponseResult(ElmResultCode.Success, result);
        }
        #endregion
        /// <summary>
        /// Reloads one order through GetSaveOrder using the organisation's app credentials. Any
        /// exception, including the one thrown when no app is configured, is returned as
        /// {"code":-1,"message":...} rather than the platform response format.
        /// </summary>
        public static string RefreshOrderDetail(string orgId, string orderId)
        {
            try
            {
                string appId, appSecret, accessToken;
                GetApp(orgId, out appId, out appSecret, out accessToken);
                string result = GetSaveOrder(appId, appSecret, accessToken, orderId);
                return result;
            }
            catch (Exception ex)
            {
                var result = new { code = -1, message = ex.Message };
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Same pattern as RefreshOrderDetail, but reruns the reverse-order pull for a single order
        /// using that organisation's credentials.
        /// </summary>
        public static string RefreshReverseOrder(string orgId, string orderId)
        {
            try
            {
                string appId, appSecret, accessToken;
                GetApp(orgId, out appId, out appSecret, out accessToken);
                string result = GetSaveReverseOrder(appId, appSecret, accessToken, orderId);
                return result;
            }
            catch (Exception ex)
            {
                var result = new { code = -1, message = ex.Message };
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Reads the app credentials for one organisation and throws if none are configured. When
        /// several rows match, only the first is used.
        /// </summary>
        private static void GetApp(string orgId, out string appId, out string appSecret, out string accessToken)
        {
            using (IDataAccess helper = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {
                DataSet ds = helper.Query(ElmSqlText.selectElmAcctByOrgId, orgId);
                if (ds.Tables[0].Rows.Count == 0)
                {
                    throw new Exception("ERP饿了么应用信息未设置");
                }
                DataRow row = ds.Tables[0].Rows[0];
                appId = Utils.ToString(row[GmElmAcct.APP_ID]);
                appSecret = Utils.ToString(row[GmElmAcct.APP_SECRET]);
                accessToken = Utils.ToString(row[GmElmAcct.ACCESS_TOKEN]);
            }
        }
     
    }

}
