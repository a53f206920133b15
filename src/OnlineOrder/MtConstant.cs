/*
 * Gathers the fixed values the Mt integration shares: configuration key names, log and data folder
 * names, push message type names such as OrderPaid, absolute HTTPS addresses of the platform's
 * order, logistics, after-sale and retail endpoints, ERP data-dictionary codes linking order and
 * refund actions to platform states, log, refund and service type codes, and memo texts. Two
 * MtResponseResult overloads build JSON replies with Newtonsoft: one carries only a message, the
 * other a result code and error text. The System import is what lets Decimal.One resolve in the
 * refund and service type fields.
 */
using Newtonsoft.Json;
using System;

namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// 美团平台常量处理
    /// </summary>
    public class MtConstant
    {
        #region 常量
        /// <summary>
        /// 通用参数
        /// </summary>
        public const string CONFIG_MT_ORDER_AUTO_PICK_COMPLETE_MINS = "MtOrderAutoPickCompleteMins";
        /// <summary>
        /// Like every CONFIG_ string, this names a setting and holds no value, so renaming it
        /// changes which stored setting is found.
        /// </summary>
        public const string CONFIG_MT_ORDER_AUTO_CONFIRM_MINS = "MtOrderAutoConfirmMins";
        /// <summary>
        /// Key for the service address setting, whereas the endpoint constants below are complete
        /// addresses that do not depend on any setting.
        /// </summary>
        public const string CONFIG_MT_SERVICE_URL = "MtServiceUrl";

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
        //定义美团日志路径
        public const string MtServiceLogDirectory = "MtServiceLog";
        /// <summary>
        /// Bare relative folder names, resolved against whatever base path they are joined to.
        /// </summary>
        public const string MtServiceDataDirectory = "MtServiceData";

        /// <summary>
        /// Lower-case "ok": an == or string.Equals check without a comparer is case-sensitive, so
        /// "OK" would not match.
        /// </summary>
        public const string OK = "ok";

        /// <summary>
        /// Message type names are plain PascalCase words with no platform prefix, so an incoming
        /// type must match exactly: "OrderPaid" equals MT_ORDER_PAID, but "orderPaid" does not
        /// under ordinal comparison.
        /// </summary>
        public const string MT_ORDER_SETTLEMENT = "OrderSettlement";
        public const string MT_ORDER_PAID = "OrderPaid";
        public const string MT_ORDER_CONFIRMED = "OrderConfirmed";
        public const string MT_ORDER_COMPLETED = "OrderCompleted";
        public const string MT_ORDER_DELIVERYSTATUS = "OrderDeliveryStatus";
        public const string MT_ORDER_CANCELLED = "OrderCancelled";
        /// <summary>
        /// These three refund names drop the Order word that the other names start with: the value
        /// is FullRefund, not OrderFullRefund.
        /// </summary>
        public const string MT_ORDER_FULLREFUND = "FullRefund";
        public const string MT_ORDER_PARTIALREFUND = "PartialRefund";
        public const string MT_ORDER_REFUNDSTATUS = "RefundStatus";
        public const string MT_ORDER_COMPENSATION = "OrderCompensation";
        /// <summary>
        /// Delivery exception, logistics update and self-delivery status are names separate from
        /// OrderDeliveryStatus, so each one needs its own match.
        /// </summary>
        public const string MT_ORDER_DELIVERYEXCEPTION = "OrderDeliveryException";
        public const string MT_ORDER_LOGISTICSUPDATE = "OrderLogisticsUpdate";
        public const string MT_ORDER_SELFDELIVERYSTATUS = "OrderSelfDeliveryStatus";
        /// <summary>
        /// Pairs with the REMINDREPLY endpoint below.
        /// </summary>
        public const string MT_ORDER_REMIND = "OrderRemind";
        /// <summary>
        /// 商家确认收单
        /// </summary>
        public const string POI_RECEIVED = "https://waimaiopen.meituan.com/api/v1/order/poi_received";
        /// <summary>
        /// 查询单个订单详情接口
        /// </summary>
        public const string GETORDERDETAIL = "https://waimaiopen.meituan.com/api/v1/order/getOrderDetail";
        /// <summary>
        /// 商家确认订单接口
        /// </summary>
        public const string CONFIRM = "https://waimaiopen.meituan.com/api/v1/order/confirm";
        /// <summary>
        /// 商户取消订单接口
        /// </summary>
        public const string CANCEL = "https://waimaiopen.meituan.com/api/v1/order/cancel";
        /// <summary>
        /// 商户反馈骑手配送中
        /// </summary>
        public const string DELIVERING = "https://waimaiopen.meituan.com/api/v1/order/delivering";
        /// <summary>
        /// 商户反馈骑手已到店
        /// </summary>
        public const string ARRIVED = "https://waimaiopen.meituan.com/api/v1/order/arrived";
        /// <summary>
        /// 商户同意退单
        /// </summary>
        public const string REFUND_AGREE = "https://waimaiopen.meituan.com/api/v1/order/refund/agree";
        /// <summary>
        /// 商户拒绝退单
        /// </summary>
        public const string REFUND_REJECT = "https://waimaiopen.meituan.com/api/v1/order/refund/reject";
        /// <summary>
        /// 商户同意/拒绝部分退单协商
        /// </summary>
        public const string APPLYPARTREFUND = "https://waimaiopen.meituan.com/api/v1/order/applyPartRefund";
        /// <summary>
        /// 商户呼叫配送
        /// </summary>
        public const string LOGISTICS_PUSH = "https://waimaiopen.meituan.com/api/v1/order/logistics/push";
        /// <summary>
        /// 商户取消配送
        /// </summary>
        public const string LOGISTICS_CANCEL = "https://waimaiopen.meituan.com/api/v1/order/logistics/cancel";
        /// <summary>
        /// 商户单主动推送配送状态
        /// </summary>
        public const string LOGISTICS_STATUS = "https://waimaiopen.meituan.com/api/v1/order/logistics/status";
        /// <summary>
        /// 商户呼叫众包物流配送
        /// </summary>
        public const string ZHONGBAO_DISPATCH = "https://waimaiopen.meituan.com/api/v1/order/zhongbao/dispatch";
        /// <summary>
        /// 商户修改众包物流配送小费
        /// </summary>
        public const string ZHONGBAO_UPDATE_TIP = "https://waimaiopen.meituan.com/api/v1/order/zhongbao/update/tip";
        /// <summary>
        /// 商户点击催单回复催单
        /// </summary>
        public const string REMINDREPLY = "https://waimaiopen.meituan.com/api/v1/order/remindReply";
        /// <summary>
        /// 出餐完成按钮
        /// </summary>
        public const string PREPARATIONMEALCOMPLETE = "https://waimaiopen.meituan.com/api/v1/order/preparationMealComplete";
        /// <summary>
        /// 申请转自配送
        /// </summary>
        public const string LOGISTICS_CHANGE_POI_SELF = "https://waimaiopen.meituan.com/api/v1/order/logistics/change/poi_self";
        /// <summary>
        /// 商家发起补偿
        /// </summary>
        public const string APPLYCOMPENSATION = "https://waimaiopen.meituan.com/api/v1/order/applyCompensation";
        /// <summary>
        /// 跟进运单ID取消单个配送
        /// </summary>
        public const string CANCELLOGISTICSBYWMORDERID = "https://waimaiopen.meituan.com/api/v1/order/cancelLogisticsByWmOrderId";
        /// <summary>
        /// 商家发起商品替换
        /// </summary>
        public const string REPLACESKUS = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/replaceSkus";
        /// <summary>
        /// 申请售后
        /// </summary>
        public const string REVIEWAFTERSALES = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/reviewAfterSales";
        /// <summary>
        /// 电商商户UC配送状态同步接口
        /// </summary>
        public const string LOGISTICS_BTOC_SYNC = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/logistics/btoc/sync";
        /// <summary>
        /// BtoB电商商户UC配送状态同步接口
        /// </summary>
        public const string LOGISTICS_SYNC = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/logistics/sync";
        /// <summary>
        /// 批量拉取异常单
        /// </summary>
        public const string BATCHFETCHABNORMALORDER = "https://waimaiopen.meituan.com/api/v1/order/batchFetchAbnormalOrder";
        /// <summary>
        /// 计算订单配送小费信息（跑腿系列小费展示文案等）
        /// </summary>
        public const string ZHONGBAO_SHIPPINGFEE = "https://waimaiopen.meituan.com/api/v1/order/zhongbao/shippingFee";
        /// <summary>
        /// 批量补偿订单
        /// </summary>
        public const string BATCHCOMPENSATIONORDER = "https://waimaiopen.meituan.com/api/v1/order/batchCompensationOrder";
        /// <summary>
        /// 批量拉取订单联系方式
        /// </summary>
        public const string BATCHPULLPHONENUMBER = "https://waimaiopen.meituan.com/api/v1/order/batchPullPhoneNumber";
        /// <summary>
        /// 拉取骑手信息
        /// </summary>
        public const string GETRIDERINFOPHONENUMBER = "https://waimaiopen.meituan.com/api/v1/order/getRiderInfoPhoneNumber";
        /// <summary>
        /// 电商获取订单协商详情
        /// </summary>
        public const string GETORDERREFUNDDETAIL = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/getOrderRefundDetail";
        /// <summary>
        /// 获取订单状态
        /// </summary>
        public const string VIEWSTATUS = "https://waimaiopen.meituan.com/api/v1/order/viewstatus";
        /// <summary>
        /// 获取商家支持的补偿类型
        /// </summary>
        public const string GETSUPPORTEDCOMPENSATION = "https://waimaiopen.meituan.com/api/v1/order/getSupportedCompensation";
        /// <summary>
        /// 批量拉取订单协商详情
        /// </summary>
        public const string GETAFTERSALEORDERS = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/getAfterSaleOrders";
        /// <summary>
        /// 已废弃
        /// 获取当日订单号接口
        /// </summary>
        public const string GETORDERDAYSEQ = "https://waimaiopen.meituan.com/api/v1/order/getOrderDaySeq";
        /// <summary>
        /// 已废弃
        /// 根据当日订单号获取订单信息
        /// </summary>
        public const string GETORDERIDBYDAYSEQ = "https://waimaiopen.meituan.com/api/v1/order/getOrderIdByDaySeq";
        /// <summary>
        /// 获取当日订单号接口
        /// </summary>
        public const string ECOMMERCEGETORDERIDBYDAYSEQ = "https://waimaiopen.meituan.com/api/v1/ecommerce/order/getOrderIdByDaySeq";

        /// <summary>
       /// 获取零售商品列表
       /// </summary>
        public const string RETAILLIST= "https://waimaiopen.meituan.com/api/v1/retail/list";

        /// <summary>
       /// 更新零售商品SKU码
       /// </summary>
        public const string RETAILSKUSTOCK = "https://waimaiopen.meituan.com/api/v1/retail/sku/stock";

        #region ERP字典编码-订单管理-订单操作动作关联平台状态
        /// <summary>
        /// 订单管理-订单操作动作关联平台状态-数据字典编码
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS = "3016";

        /// <summary>
        /// 待商家处理
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_ORDER_WAITDUAL = "30161001";

        /// <summary>
        /// 已接单
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_ORDER_CONFIRMED = "30161002";

        /// <summary>
        /// 已配送
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_ORDER_DISTR = "30161003";

        /// <summary>
        /// 已完成
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_ORDER_SEND = "30161004";

        /// <summary>
        /// 已取消
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_ORDER_CANCEL = "30161005";

        /// <summary>
        /// 已部分退款
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_ORDER_PARTCANCEL_SUCCEED = "30161006";

        /// <summary>
        /// Undescribed item in dictionary 3016; item codes are the dictionary code plus a
        /// four-digit suffix, so "3016" + "1007" gives "30161007".
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_ORDER_CUSTOM_CANCAEL = "30161007";

        /// <summary>
        /// Suffixes in the order group run from 1001 to 1009 without gaps, and refund items restart
        /// at 1001 under 3017, for example 30171001.
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_ORDER_CUSTOM_PARTCANCEL = "30161008";

        /// <summary>
        /// 已拒绝接单
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_ORDER_REFUSE = "30161009";
        #endregion
        #region ERP字典编码 - 订单管理 - 退单操作动作关联平台状态
        /// <summary>
        /// 订单管理-退单操作动作关联平台状态-数据字典编码
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_REFUND = "3017";

        /// <summary>
        /// 待商家处理
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_REFUND_WAITDUAL = "30171001";

        /// <summary>
        /// 已同意退款
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_REFUND_AGREE = "30171002";

        /// <summary>
        /// 已申诉成功，驳回退款
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_REFUND_REFUSE = "30171003";

        /// <summary>
        /// 已退款
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_REFUND_SUCCEED = "30171004";

        /// <summary>
        /// 已关闭,取消退款
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_REFUND_CANCEL = "30171005";

        /// <summary>
        /// (下单15分钟，客户会自动拒绝订单)
        /// 已拒绝退款
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_REFUND_FAILD = "30171006";

        /// <summary>
        /// 已申诉未通过，等待客户申诉仲裁
        /// 待退单仲裁处理
        /// </summary>
        public const string CST_ORDER_MT_OPER_STATUS_REFUND_ARBITRATION = "30171007"; 
        #endregion

        /// <summary>
        /// 生成返回结果
        /// </summary>
        /// <param name="v">返回信息</param>
        /// <returns></returns>
        public static string MtResponseResult(string v)
        {
            // With v = OK the method returns {"message":"ok"}; a null v is written as
            // "message":null, because Newtonsoft keeps null values by default.
            var result = new { message = v };
            // Default settings give one compact JSON line with no indentation.
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Overload for coded errors, using the same errno and error keys as ElmResponseResult; a
        /// call with a single string argument binds to the message-only overload instead.
        /// </summary>
        public static string MtResponseResult(MtResultCode errno ,string error)
        {
            // A null error is still written, as "error":null.
            var result = new { errno = errno, error = error };
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }
        /// <summary>
        /// 日志类型
        /// </summary>
        public static string LOG_TYPE_PLAT_ORDER = "0"; //平台日志
        /// <summary>
        /// Log type codes are strings; 0 to 2 carry the same names and values as in the other
        /// platform classes, so platform, ERP and processing logs share codes across platforms.
        /// </summary>
        public static string LOG_TYPE_ERP = "1"; //ERP日志
        public static string LOG_TYPE_PROC = "2"; //平台处理日志
        /// <summary>
        /// The four refund log types here take 3 to 6, while ElmConstant gives its refund logs 3 to
        /// 5, so the same log type value means something different per platform.
        /// </summary>
        public static string LOG_TYPE_PLAT_REFUND_RES_TYPE = "3"; //平台退款退货日志
        public static string LOG_TYPE_PLAT_REFUND_RETURN_GOODS = "4"; //平台退款退货明细日志
        public static string LOG_TYPE_PLAT_REFUND_NOTIFY_TYPE = "5"; //平台退款通知信息同步日志
        public static string LOG_TYPE_PLAT_REFUND_REFUND_STATUS = "6"; //平台退款通知信息明细日志
        public static string LOG_TYPE_PICK = "6"; //平台拣货日志
        /// <summary>
        /// The confirm log type is 7, the same value ElmConstant uses for its confirm log.
        /// </summary>
        public static string LOG_TYPE_CONFIRM = "7"; //平台复核日志
        /// <summary>
        /// Decimal.One is exactly 1m, so full refund is 1 and partial refund is 2.
        /// </summary>
        public static decimal REFUND_TYPE_REFUND_ALL = Decimal.One; //全部退款
        public static decimal REFUND_TYPE_REFUND_PART = 2; //部分退菜
        /// <summary>
        /// This holds 2, the same value as REFUND_TYPE_REFUND_PART, so a test against either
        /// constant accepts the same refund type.
        /// </summary>
        public static decimal REFUND_TYPE_REFUND_TCJ = 2; //部分退菜
        /// <summary>
        /// Service types are decimal 0, 1 and 2; 0 is the appeal case, not an empty value, so a
        /// zero-initialised decimal already reads as an appeal.
        /// </summary>
        public static decimal SERVICE_TYPE_REFUND_SS = 0; //退款申诉
        public static decimal SERVICE_TYPE_REFUND_ONLY = Decimal.One; //仅退款
        /// <summary>
        /// Return-goods service 2 and partial refund type 2 share a number but belong to different
        /// code sets, so the field they are compared with must be known.
        /// </summary>
        public static decimal SERVICE_TYPE_RETURN_GOODS = 2; //退货退款

        /// <summary>
        /// 美团生成实收记录的提示语
        /// </summary>
        public static string MSG_MT_BUILD_SALE_PAY_MEMO = "美团线上订单生成";
        /// <summary>
        /// Memo text for records built from returns, paired with the sale memo above.
        /// </summary>
        public static string MSG_MT_BUILD_RETURN_PAY_MEMO = "美团线上退单生成";

        /// <summary>
        /// 默认有效时长-小时
        /// </summary>
        public static decimal CST_MT_ORDER_DEFAULT_VALID = 2;

        /// <summary>
        /// Keys of the archive error-check settings, named like the Dy and Elm keys but with the Mt
        /// prefix, so each platform has its own settings.
        /// </summary>
        public static string CONFIG_MT_ARCHIVE_ERR_CHECK_ENABLED = "MtArchiveErrCheckEnabled";
        public static string CONFIG_MT_ARCHIVE_ERR_CHECK_MINS = "MtArchiveErrCheckMins";
        public static string CONFIG_MT_ARCHIVE_ERR_CHECK_FILED_TIMES = "MtArchiveErrCheckFiledTimes";

        /// <summary>
        /// Key of this platform's RealCreateOrder setting.
        /// </summary>
        public static string CONFIG_MT_REAL_CREATE_ORDER = "MtRealCreateOrder";
    }
}
