namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// 抖音平台常量处理
    /// </summary>
    public class DyConstant
    {
        #region 常量
        /// <summary>
        /// 通用参数
        /// </summary>
        public const string CONFIG_DY_SERVICE_URL = "DyServiceUrl";

        #region 员工&客户数据
        /// <summary>
        /// 数据属性编码-实施人员
        /// </summary>
        public const string CST_EMP_ATTR_SALES = "1001";

        /// <summary>
        /// 默认状态-启用
        /// </summary>
        public const string CST_EMP_STATUS_DEFAULT = "10041001";
        #endregion
        #endregion

        //抖音日志路径定义
        public const string DyServiceLogDirectory = "DyServiceLog";
        public const string DyServiceDataDirectory = "DyServiceData";
        /// <summary>
        /// Relative paths with a leading and trailing slash and no host; the caller supplies the
        /// host. The Meituan constants, by contrast, are full URLs.
        /// </summary>
        public const string PREPARE = "/goodlife/v1/fulfilment/certificate/prepare/";
        public const string VERIFY = "/goodlife/v1/fulfilment/certificate/verify/";
        public const string CANCEL = "/goodlife/v1/fulfilment/certificate/cancel/";
        public const string CLIENT_TOKEN = "/oauth/client_token/";
        /// <summary>
        /// Sent as the signature method name. The text must match what the platform expects, so
        /// keep it lowercase.
        /// </summary>
        public const string SignMethod = "md5";
        /// <summary>
        /// Method names are sent exactly as written and are case sensitive. For example,
        /// "afterSale.List" keeps its capital L and "product.listV2" keeps its version suffix.
        /// </summary>
        public const string Method_Token_Create = "token.create";
        public const string Method_Token_Refresh = "token.refresh";
        public const string Method_SKU_SyncStockBatchMultiProducts = "sku.syncStockBatchMultiProducts";
        public const string Method_Product_List = "product.listV2";
        public const string Method_Order_SearchList = "order.searchList";
        public const string Method_Order_Detail = "order.orderDetail";
        public const string Method_CreateVirtualMobile = "superm.createVirtualMobile";
        public const string Method_AfterSale_List = "afterSale.List";
        public const string Method_AfterSale_Detail = "afterSale.Detail";

        /// <summary>
        /// Flags kept as strings ("0"/"1") because they are compared with string fields, not
        /// booleans.
        /// </summary>
        public const string CST_ZERO = "0";
        public const string CST_ONE = "1";

        #region ERP字典编码-订单管理-订单操作动作关联平台状态
        /// <summary>
        /// 订单管理-订单操作动作关联平台状态-数据字典编码
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS = "3020";

        /// <summary>
        /// 待商家处理
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_ORDER_WAITDUAL = "30201001";

        /// <summary>
        /// 已接单
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_ORDER_CONFIRMED = "30201002";

        /// <summary>
        /// 已配送
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_ORDER_DISTR = "30201003";

        /// <summary>
        /// 已完成
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_ORDER_SEND = "30201004";

        /// <summary>
        /// 已取消
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_ORDER_CANCEL = "30201005";

        /// <summary>
        /// 已部分退款
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_ORDER_PARTCANCEL_SUCCEED = "30201006";

        /// <summary>
        /// Continues the 3020 dictionary. Each item code is the dictionary code plus a four-digit
        /// item number, for example "3020" + "1007" = "30201007".
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_ORDER_CUSTOM_CANCAEL = "30201007";

        /// <summary>
        /// Same rule as above: "3020" + "1008".
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_ORDER_CUSTOM_PARTCANCEL = "30201008";

        /// <summary>
        /// 已拒绝接单
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_ORDER_REFUSE = "30201009";
        #endregion
        #region ERP字典编码 - 订单管理 - 退单操作动作关联平台状态
        /// <summary>
        /// 订单管理-退单操作动作关联平台状态-数据字典编码
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_REFUND = "3021";

        /// <summary>
        /// 待商家处理
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_REFUND_WAITDUAL = "30211001";

        /// <summary>
        /// 已同意退款
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_REFUND_AGREE = "30211002";

        /// <summary>
        /// 已申诉成功，驳回退款
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_REFUND_REFUSE = "30211003";

        /// <summary>
        /// 已退款
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_REFUND_SUCCEED = "30211004";

        /// <summary>
        /// 已关闭,取消退款
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_REFUND_CANCEL = "30211005";

        /// <summary>
        /// (下单15分钟，客户会自动拒绝订单)
        /// 已拒绝退款
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_REFUND_FAILD = "30211006";

        /// <summary>
        /// 已申诉未通过，等待客户申诉仲裁
        /// 待退单仲裁处理
        /// </summary>
        public const string CST_ORDER_DY_OPER_STATUS_REFUND_ARBITRATION = "30211007";
        #endregion


        /// <summary>
        /// 生成返回结果
        /// </summary>
        /// <param name="_code">结果编码</param>
        /// <param name="_msg">结果信息</param>
        /// <returns></returns>
        public static string DyResponseResult(DyResultCode _code, string _msg)
        {
            // The anonymous type's property names become the JSON keys "code" and "error". With no
            // converter given here, the enum is written as its numeric value, not its name.
            var result = new { code = _code, error = _msg };
            // Default Json.NET settings apply, so a null message is still written as "error":null.
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// These are static fields, not const, so they are read at run time and can be reassigned.
        /// They name config keys; they do not hold the values.
        /// </summary>
        public static string CONFIG_DY_ARCHIVE_ERR_CHECK_ENABLED = "DyArchiveErrCheckEnabled";
        public static string CONFIG_DY_ARCHIVE_ERR_CHECK_MINS = "DyArchiveErrCheckMins";
        public static string CONFIG_DY_ARCHIVE_ERR_CHECK_FILED_TIMES = "DyArchiveErrCheckFiledTimes";

        /// <summary>
        /// Config key name only. Its value is read from configuration elsewhere.
        /// </summary>
        public static string CONFIG_DY_REAL_CREATE_ORDER = "DyRealCreateOrder";

        /// <summary>
        /// Declared as int here. ElmConstant declares the same names as decimal, so each platform's
        /// code must compare against its own type.
        /// </summary>
        public static int OPER_TYPE_INSERT = 1; //新增
        public static int OPER_TYPE_UPDATE = 2; //修改

        /// <summary>
        /// 日志类型
        /// </summary>
        public static string LOG_TYPE_PLAT_ORDER_STATUS = "0";
        /// <summary>
        /// The codes 0–4 form one series. LOG_TYPE_PLAT_ORDER, LOG_TYPE_ERP and LOG_TYPE_PROC below
        /// reuse "0", "1" and "2", so either name writes the same stored code.
        /// </summary>
        public static string LOG_TYPE_ERP_OPER_STATUS = "1";
        public static string LOG_TYPE_PROC_GET = "2";
        public static string LOG_TYPE_DELIVERY_STATUS = "3";
        public static string LOG_TYPE_AFTERSALE_STATUS = "4";

        /// <summary>
        /// 抖音生成实收记录的提示语
        /// </summary>
        public static string MSG_DY_BUILD_SALE_PAY_MEMO = "抖音线上订单生成";
        public static string MSG_DY_BUILD_RETURN_PAY_MEMO = "抖音线上退单生成";

        /// <summary>
        /// 默认有效时长-小时
        /// </summary>
        public static decimal CST_DY_ORDER_DEFAULT_VALID = 2;

        public static string CST_AUTO_DELIVERY_INTERCEPT = "10000070";

        /// <summary>
        /// Same values as LOG_TYPE_PLAT_ORDER_STATUS, LOG_TYPE_ERP_OPER_STATUS and
        /// LOG_TYPE_PROC_GET above. Changing one set without the other splits the stored codes.
        /// </summary>
        public static string LOG_TYPE_PLAT_ORDER = "0"; //平台日志
        public static string LOG_TYPE_ERP = "1"; //ERP日志
        public static string LOG_TYPE_PROC = "2"; //平台处理日志

        /// <summary>
        /// 配送状态
        /// </summary>
        public enum DeliveryStatus
        {
            /// <summary>
            /// 配送中-呼叫骑手
            /// </summary>
            Calling = 101,

            /// <summary>
            /// 配送中-骑手已接单
            /// </summary>
            Received = 102,

            /// <summary>
            /// 配送中-骑手到店
            /// </summary>
            Arrived = 103,
            /// <summary>
            /// 配送中-骑手配送中
            /// </summary>
            Delivering = 104,
            /// <summary>
            /// 配送完成
            /// </summary>
            Delivered=200,
            /// <summary>
            /// 取消
            /// </summary>
            Canceled=300
        };
        /// <summary>
        /// 接口日志
        /// </summary>
        public enum InterfaceLogType
        {
            /// <summary>
            /// 入站日志(拉取)
            /// </summary>
            In = 0,
            /// <summary>
            /// 出站日志(推送)
            /// </summary>
            Out = 1
        };
        
        /// <summary>
        /// 订单主状态
        /// </summary>
        public enum MainStatus
        {
            /// <summary>
            /// 等待处理
            /// </summary>
            WaitDeal =1,
            /// <summary>
            /// 已接单
            /// </summary>
            Paid=105,
            /// <summary>
            /// 配送中
            /// </summary>
            Distr=2,
            /// <summary>
            /// 已完成
            /// </summary>
            Shipped=3,
            /// <summary>
            /// 已取消
            /// </summary>
            Canceled=4,
            /// <summary>
            /// 已完成
            /// </summary>
            Completed=5,
            /// <summary>
            /// 发货前退款中
            /// </summary>
            BeforeShipmentRefundCompleted = 21,
            /// <summary>
            /// 发货后退款中
            /// </summary>
            AfterShipmentRefundCompleted = 22,
            /// <summary>
            /// 收货后退款中
            /// </summary>
            AfterReceiptRefundCompleted = 39
        };
        /// <summary>
        /// 订单状态
        /// </summary>
        public enum OrderStatus
        {
            /// <summary>
            /// 等待处理
            /// </summary>
            WaitDeal = 1,
            /// <summary>
            /// 已接单
            /// </summary>
            Paid = 105,
            /// <summary>
            /// 配送中
            /// </summary>
            Distr = 2,
            /// <summary>
            /// 已完成
            /// </summary>
            Shipped = 3,
            /// <summary>
            /// 已取消
            /// </summary>
            Canceled = 4,
            /// <summary>
            /// 已完成
            /// </summary>
            Completed = 5
        };

        /// <summary>
        /// 订单配送状态
        /// </summary>
        public enum ShipmentStatus
        {
            #region 抖音共配
            /// <summary>
            /// 呼叫骑手
            /// </summary>
            Calling=1,
            /// <summary>
            /// 骑手已接单
            /// </summary>
            Received=2,
            /// <summary>
            /// 骑手已到店
            /// </summary>
            Arrived=3,
            /// <summary>
            /// 送货中
            /// </summary>
            Delivering=4,
            /// <summary>
            /// 已拒单
            /// </summary>
            Rejected=5,
            /// <summary>
            /// 退货中
            /// </summary>
            Returning=6,
            /// <summary>
            /// 退货完成
            /// </summary>
            Returned=7,
            /// <summary>
            /// 配送完成
            /// </summary>
            Delivered=8,
            /// <summary>
            /// 已取消
            /// </summary>
            Canceled=9
            #endregion
        };

        /// <summary>
        /// 消息推送类型
        /// </summary>
        public enum Tag
        {
            #region 抖音订单状态
            /// <summary>
            /// 订单创建
            /// </summary>
            doudian_trade_TradeCreate=100,
            /// <summary>
            /// 订单付款
            /// </summary>
            doudian_trade_TradePaid=101,
            /// <summary>
            /// 卖家已发货（全部）
            /// </summary>
            doudian_trade_TradeSellerShip=102,
            /// <summary>
            /// 交易成功
            /// </summary>
            doudian_trade_TradeSuccess=103,
            /// <summary>
            /// 物流信息变化
            /// </summary>
            doudian_trade_TradeLogisticsChanged=104,
            /// <summary>
            /// 买家收货地址变更
            /// </summary>
            doudian_trade_TradeAddressChanged=105,
            /// <summary>
            /// 订单取消
            /// </summary>
            doudian_trade_TradeCanceled=106,
            /// <summary>
            /// 卖家已发货（部分）
            /// </summary>
            doudian_trade_TradePartlySellerShip=108,
            /// <summary>
            /// 订单商家后台改价或者买家&商家协商改价
            /// </summary>
            doudian_trade_TradeAmountChanged=109,
            /// <summary>
            /// 订单异常挂起
            /// </summary>
            doudian_trade_TradePending=110,
            /// <summary>
            /// 买家收货地址变更申请
            /// </summary>
            doudian_trade_TradeAddressChangeApplied=111,
            /// <summary>
            /// 预约单信息变化
            /// </summary>
            doudian_trade_TradeAppointment=112,
            /// <summary>
            /// 商家备注变更
            /// </summary>
            doudian_trade_TradeMemoModify=113,
            /// <summary>
            /// 预约信息变更
            /// </summary>
            doudian_trade_TradeAppointmentV2=126,
            /// <summary>
            /// 订单来源标签变化
            /// </summary>
            doudian_order_orderSourceTag=140,
            /// <summary>
            /// 退款创建
            /// </summary>
            doudian_refund_RefundCreated=200,
            /// <summary>
            /// 商家同意退款退货
            /// </summary>
            doudian_refund_RefundAgreed=201,
            /// <summary>
            /// 同意换货（换货建单）换货
            /// </summary>
            doudian_refund_ReturnApplyAgreed=202,
            /// <summary>
            /// 买家已退货
            /// </summary>
            doudian_refund_BuyerReturnGoods=203,
            /// <summary>
            /// 退款拒绝
            /// </summary>
            doudian_refund_RefundRefused=204,
            /// <summary>
            /// 换货拒绝
            /// </summary>
            doudian_refund_ReturnApplyRefused=205,
            /// <summary>
            /// 退款退货完结
            /// </summary>
            doudian_refund_RefundSuccess=206,
            /// <summary>
            /// 退款退货关闭
            /// </summary>
            doudian_refund_RefundClosed=207,
            /// <summary>
            /// 退款修改
            /// </summary>
            doudian_refund_RefundModified=208,
            /// <summary>
            /// 退款单有效期变更
            /// </summary>
            doudian_refund_ExpirationChange=209,
            /// <summary>
            /// 换货完结
            /// </summary>
            doudian_refund_ExchangeComfirmed=211,
            /// <summary>
            /// 申请售后仲裁
            /// </summary>
            doudian_refund_ArbitrateApplied=212,
            /// <summary>
            /// 仲裁收集中
            /// </summary>
            doudian_refund_ArbitrateSubmiting=213,
            /// <summary>
            /// 仲裁中
            /// </summary>
            doudian_refund_ArbitrateSubmited=214,
            /// <summary>
            /// 仲裁失败
            /// </summary>
            doudian_refund_ArbitrateCancelled=215,
            /// <summary>
            /// 仲裁完成
            /// </summary>
            doudian_refund_ArbitrateAudited=216,
            /// <summary>
            /// 客服介入成功
            /// </summary>
            doudian_refund_ArbitrateServiceIntervene=217,
            /// <summary>
            /// 申诉证据上传更新
            /// </summary>
            doudian_refund_ArbitrateDiscussUpload=218,
            /// <summary>
            /// 破损补偿或风控退款
            /// </summary>
            doudian_Refund_SpecialRefund=224,
            /// <summary>
            /// 破损补偿或风控退款成功
            /// </summary>
            doudian_Refund_SpecialRefundSuccess=225,
            /// <summary>
            /// 商品审核变更
            /// </summary>
            doudian_product_change=400,
            /// <summary>
            /// 编辑成功
            /// </summary>
            doudian_product_InfoChange=417,
            /// <summary>
            /// 发票申请
            /// </summary>
            doudian_invoice_InvoiceApply=139,
            /// <summary>
            /// 发票状态变更为无效
            /// </summary>
            doudian_invoice_invoiceDetailInvalid=900,
            /// <summary>
            /// 订单信息备注
            /// </summary>
            doudian_iopTrade_UpdateRemark=500,
            /// <summary>
            /// 订单配送成功事件
            /// </summary>
            doudian_iopTrade_Distribution=501,
            /// <summary>
            /// 交易订单配送取消
            /// </summary>
            doudian_iopTrade_DistributionCancel=503,
            /// <summary>
            /// 交易订单修改收货人信息成功
            /// </summary>
            doudian_iopTrade_UpdateReceiver=504,
            /// <summary>
            /// 退货状态变更
            /// </summary>
            doudian_iopTrade_StatusReturn=505,
            /// <summary>
            /// 商家结算对账平台创建结算单
            /// </summary>
            doudian_buyin_ShopAllianceOrder=410,
            /// <summary>
            /// 团长订单
            /// </summary>
            doudian_buyin_ColonelOrder=411,
            /// <summary>
            /// 订购订单
            /// </summary>
            doudian_buyin_DoukeOrder=412,
            /// <summary>
            /// 渠道订单
            /// </summary>
            doudian_buyin_MCNOrder=413,
            /// <summary>
            /// kol小店推广事件
            /// </summary>
            doudian_alliance_kolLiveEvent=802,
            /// <summary>
            /// kol机构推广事件
            /// </summary>
            doudian_alliance_kolLiveEventToInst=803,
            /// <summary>
            /// kol广告下单
            /// </summary>
            doudian_alliance_KolAlliancePayAdsOrder=804,
            /// <summary>
            /// kol广告退款
            /// </summary>
            doudian_alliance_KolAllianceRefundAdsOrder=805,
            /// <summary>
            /// kol广告结算
            /// </summary>
            doudian_alliance_KolAllianceSettleAdsOrder=806,
            /// <summary>
            /// 机构广告退款
            /// </summary>
            doudian_alliance_InstAllianceRefundOrder=807,
            /// <summary>
            /// 机构广告下单
            /// </summary>
            doudian_alliance_InstAlliancePayOrder=808,
            /// <summary>
            /// 机构广告结算
            /// </summary>
            doudian_alliance_InstAllianceSettleOrder=809,
            /// <summary>
            /// 订单物流信息变更（目前仅支持四通一达、顺丰）
            /// </summary>
            doudian_superm_ShipmentInfoChange=12001,
            /// <summary>
            /// 订单配送状态变更
            /// </summary>
            doudian_instantShopping_DeliveryChange=15000
            #endregion
        };
    }
}
