/*
 * Gathers the fixed values the Elm integration shares: configuration key names, log and data
 * folder names, open-platform command names such as order.get and sku.list, push-notification
 * command names, ERP data-dictionary codes linking order and refund actions to platform states,
 * platform order and refund status codes, refund type and operation codes, and log type codes. The
 * const members are compiled into any assembly that reads them, while the public static fields are
 * read at run time and can be assigned. ElmResponseResult is the one method; it turns a result
 * code and a message into a JSON reply.
 */
using Newtonsoft.Json;

namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// 饿了么平台常量处理
    /// </summary>
    public class ElmConstant
    {
        #region 常量
        /// <summary>
        /// 通用参数
        /// </summary>
        public const string CONFIG_ELM_ORDER_AUTO_PICK_COMPLETE_MINS = "ElmOrderAutoPickCompleteMins";
        /// <summary>
        /// Each CONFIG_ string is the key a setting is looked up under, not the setting itself, so
        /// renaming one changes which stored setting is found.
        /// </summary>
        public const string CONFIG_ELM_ORDER_AUTO_CONFIRM_MINS = "ElmOrderAutoConfirmMins";
        /// <summary>
        /// This key names the service address setting; the address itself is not held in this
        /// class.
        /// </summary>
        public const string CONFIG_ELM_SERVICE_URL = "ElmServiceUrl";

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

        //定义饿了么日志路径
        public const string ElmServiceLogDirectory = "ElmServiceLog";
        /// <summary>
        /// Both folder names are bare relative names with no separator or root, so where the files
        /// land depends on the base path they are combined with.
        /// </summary>
        public const string ElmServiceDataDirectory = "ElmServiceData";

        #region 订单管理
        /// <summary>
        /// 创建订单
        /// </summary>
        public const string ORDER_CREATE = "order.create";
        /// <summary>
        /// 查询配送信息
        /// </summary>
        public const string ORDER_DELIVERY_GET = "order.delivery.get";
        /// <summary>
        /// 获取订单详情
        /// </summary>
        public const string ORDER_GET = "order.get";
        /// <summary>
        /// 确认订单
        /// </summary>
        public const string ORDER_CONFIRM = "order.confirm";
        /// <summary>
        /// 完成拣货
        /// </summary>
        public const string ORDER_PICKCOMPLETE = "order.pickcomplete";
        /// <summary>
        /// 批量查询订单
        /// </summary>
        public const string ORDER_LIST = "order.list";
        /// <summary>
        /// 查询订单状态流水
        /// </summary>
        public const string ORDER_STATUS_GET = "order.status.get";
        /// <summary>
        /// 订单的退款申请查询
        /// </summary>
        public const string ORDER_REVERSE_QUERY = "order.reverse.query";
        /// <summary>
        /// 商家同意或拒绝订单退款
        /// </summary>
        public const string ORDER_REVERSE_PROCESS = "order.reverse.process";
        /// <summary>
        /// 仅退单申请
        /// </summary>
        public const string ORDER_REVERSE_APPLY = "order.reverse.apply";
        /// <summary>
        /// 退款价格咨询
        /// </summary>
        public const string ORDER_REVERSE_CONSULT = "order.reverse.consult";
        /// <summary>
        /// 已处理退款单查询接口
        /// </summary>
        public const string ORDER_REVERSE_LIST = "order.reverse.list";
        /// <summary>
        /// 未处理退款单查询接口
        /// </summary>
        public const string ORDER_REVERSE_UNPROCESSEDLIST = "order.reverse.unprocessedlist";
        #endregion

        #region 商品
        /// <summary>
        /// 批量设置商品库存
        /// </summary>
        public const string SKU_STOCK_UPDATE_BATCH = "sku.stock.update.batch";
        /// <summary>
        /// 批量查询商品
        /// </summary>
        public const string SKU_LIST = "sku.list";
        #endregion


        /// <summary>
        /// Zero and one are kept as strings, so comparisons are textual: "1" matches CST_ONE, but
        /// "01" or " 1" do not.
        /// </summary>
        public const string CST_ZERO = "0";
        public const string CST_ONE = "1";

        #region ERP字典编码-订单管理-订单操作动作关联平台状态
        /// <summary>
        /// 订单管理-订单操作动作关联平台状态-数据字典编码
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS = "3014";

        /// <summary>
        /// 待商家处理
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_ORDER_WAITDUAL = "30141001";

        /// <summary>
        /// 已接单
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_ORDER_CONFIRMED = "30141002";

        /// <summary>
        /// 已配送
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_ORDER_DISTR = "30141003";

        /// <summary>
        /// 已完成
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_ORDER_SEND = "30141004";

        /// <summary>
        /// 已取消
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_ORDER_CANCEL = "30141005";

        /// <summary>
        /// 已部分退款
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_ORDER_PARTCANCEL_SUCCEED = "30141006";

        /// <summary>
        /// Undescribed item in the 3014 dictionary; every item code here is the dictionary code
        /// followed by a four-digit suffix, so "3014" + "1007" gives "30141007".
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_ORDER_CUSTOM_CANCAEL = "30141007";

        /// <summary>
        /// Suffixes in this group run from 1001 to 1009 without gaps, so an added order item would
        /// continue at 30141010.
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_ORDER_CUSTOM_PARTCANCEL = "30141008";

        /// <summary>
        /// 已拒绝接单
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_ORDER_REFUSE = "30141009";
        #endregion
        #region ERP字典编码 - 订单管理 - 退单操作动作关联平台状态
        /// <summary>
        /// 订单管理-退单操作动作关联平台状态-数据字典编码
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_REFUND = "3015";

        /// <summary>
        /// 待商家处理
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_REFUND_WAITDUAL = "30151001";

        /// <summary>
        /// 已同意退款
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_REFUND_AGREE = "30151002";

        /// <summary>
        /// 已申诉成功，驳回退款
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_REFUND_REFUSE = "30151003";

        /// <summary>
        /// 已退款
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_REFUND_SUCCEED = "30151004";

        /// <summary>
        /// 已关闭,取消退款
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_REFUND_CANCEL = "30151005";

        /// <summary>
        /// (下单15分钟，客户会自动拒绝订单)
        /// 已拒绝退款
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_REFUND_FAILD = "30151006";

        /// <summary>
        /// 已申诉未通过，等待客户申诉仲裁
        /// 待退单仲裁处理
        /// </summary>
        public const string CST_ORDER_ELM_OPER_STATUS_REFUND_ARBITRATION = "30151007";
        #endregion
        #region ERP系统订单操作状态
        /// <summary>
        /// 等待订单用户确认
        /// </summary>
        public const string CST_ELM_ORDER_STATUS_WAITCONFIRM = "1";
        /// <summary>
        /// 订单用户已确认
        /// </summary>
        public const string CST_ELM_ORDER_STATUS_CONFIRMED = "5";
        /// <summary>
        /// 开始配送
        /// </summary>
        public const string CST_ELM_ORDER_STATUS_DELIVERYBEGIN = "7";
        /// <summary>
        /// 配送中
        /// </summary>
        public const string CST_ELM_ORDER_STATUS_DELIVERING = "8";
        /// <summary>
        /// 订单已送达
        /// </summary>
        public const string CST_ELM_ORDER_STATUS_FINISHED = "9";
        /// <summary>
        /// 取消中
        /// </summary>
        public const string CST_ELM_ORDER_STATUS_CANCEL = "10";
        #endregion

        #region ERP系统退款操作状态
        /// <summary>
        /// 待商家处理
        /// </summary>
        public const string CST_ELM_REFUND_STATUS_WAITCONFIRM = "1";
        /// <summary>
        /// 拒绝退款
        /// </summary>
        public const string CST_ELM_REFUND_STATUS_REFUSE_APPLY = "2";
        /// <summary> 
        /// 退款仲裁中
        /// </summary>
        public const string CST_ELM_REFUND_STATUS_ARBITRATION = "3";
        /// <summary>
        /// 同意退款
        /// </summary>
        public const string CST_ELM_REFUND_STATUS_AGREE_APPLY = "4";

        #region 商家同意退单后订单状态
        /// <summary>
        /// 待退款打款
        /// </summary>
        public const string CST_ELM_REFUND_STATUS_WAIT_CONFIRM = "5";
        /// <summary>
        /// 订单打款已成功，钱款将在3-15个工作日流转至用户账户，请注意查收
        /// </summary>
        public const string CST_ELM_REFUND_STATUS_AGREE_REFUND = "6";
        /// <summary>
        /// 平台驳回用户申诉，维持之前处理结果
        /// </summary>
        public const string CST_ELM_REFUND_STATUS_REFUSE_REFUND = "7";
        /// <summary>
        /// 关闭
        /// </summary>
        public const string CST_ELM_REFUND_STATUS_CLOSED = "8";
        #endregion
        /// <summary>
        /// 无效
        /// </summary>
        public const string CST_ELM_REFUND_STATUS_INVALID = ("0");
        #endregion

        #region 通知消息
        /// <summary>
        ///  订单状态通知
        /// </summary>
        public const string ORDER_STATUS_PUSH = "order.status.push";
        ///  <summary>
        /// 配送状态通知
        ///  </summary>
        public const string ORDER_DELIVERYSTATUS_PUSH = "order.deliveryStatus.push";
        /// <summary>
        ///  退单状态通知
        /// </summary>
        public const string ORDER_REVERSE_PUSH = "order.reverse.push";
        #endregion

        /// <summary>
        /// 生成返回结果
        /// </summary>
        /// <param name="errno">错误码</param>
        /// <param name="error">错误信息</param>
        /// <returns></returns>
        public static string ElmResponseResult(ElmResultCode errno, string error)
        {
            // The property names of the anonymous type become the JSON keys errno and error; a
            // null error is still written as "error":null, because Newtonsoft includes null values
            // by default.
            var result = new { errno = errno, error = error };
            // With default settings the result is one compact JSON line with no indentation.
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }

        #region 常量
        /// <summary>
        /// 饿了么生成实收记录的提示语
        /// </summary>
        public static string MSG_ELM_BUILD_SALE_PAY_MEMO = "饿了么线上订单生成";
        /// <summary>
        /// Memo text for records built from return orders, paired with the sale memo above; as a
        /// static field it is read when used rather than copied in at compile time.
        /// </summary>
        public static string MSG_ELM_BUILD_RETURN_PAY_MEMO = "饿了么线上退单生成";

        /// <summary>
        /// 默认有效时长-小时
        /// </summary>
        public static decimal CST_ELM_ORDER_DEFAULT_VALID = 2;
        /// <summary>
        /// 退款原因编码
        /// </summary>
        public static decimal REFUND_TYPE_USER_CANCEL= 0;
        /// <summary>
        /// Local refund type codes are decimal 0, 1 and 2, while the platform codes below are int 1
        /// and 2 with other meanings: platform 1 is a whole-order refund, but local 1 is a partial
        /// refund, so converting between them needs an explicit mapping rather than reuse of the
        /// number.
        /// </summary>
        public static decimal REFUND_TYPE_PARTREFUND = 1;
        /// <summary>
        /// Return-goods refund has no counterpart among the two platform refund codes below.
        /// </summary>
        public static decimal REFUND_TYPE_RETURNGOODS = 2;
        /// <summary>
        /// 饿了么退款原因类型1.整单退款 2.部分退菜
        /// </summary>
        public static int REFUND_TYPE_ELM_CANCEL = 1;
        /// <summary>
        /// The platform's partial refund is 2, where the local partial refund code is 1.
        /// </summary>
        public static int REFUND_TYPE_ELM_PARTREFUND = 2;
        /// <summary>
        /// 退款操作
        /// 1 同意退款
        /// </summary>
        public static int REFUND_OPER_TYPE_AGREE_REFUND = 1;
        /// <summary>
        /// 2 拒绝退款
        /// </summary>
        public static int REFUND_OPER_TYPE_REFUSE_REFUND = 2;
        /// <summary>
        /// 3 同意退货退款
        /// </summary>
        public static int REFUND_OPER_TYPE_AGREE_RETURN_GOODS = 3;
        /// <summary>
        /// 4 拒绝退货退款
        /// </summary>
        public static int REFUND_OPER_TYPE_REFUSE_RETURN_GOODS = 4;
        /// <summary>
        /// 日志类型
        /// </summary>
        public static string LOG_TYPE_PLAT_ORDER = "0";//平台日志
        /// <summary>
        /// Log type codes are strings and are not in declaration order: 0, 3, 4, 5, 1, 2, 6, 7; all
        /// eight values in this class are distinct.
        /// </summary>
        public static string LOG_TYPE_PLAT_REFUND_ORDERCANCEL = "3";//平台退单整单退款日志
        public static string LOG_TYPE_PLAT_REFUND_PARTREFUND_STATUS = "4";//平台退单部分退款日志
        public static string LOG_TYPE_PLAT_REFUND_RETURN_GOODS = "5";//平台退单退货退款日志
        /// <summary>
        /// ERP log type "1" has the same name and value in the Dy and Mt constant classes.
        /// </summary>
        public static string LOG_TYPE_ERP = "1"; //ERP日志
        public static string LOG_TYPE_PROC = "2"; //平台处理日志
        /// <summary>
        /// Pick and confirm take 6 and 7, the next values after the refund log types 3 to 5.
        /// </summary>
        public static string LOG_TYPE_PICK = "6"; //平台拣货日志
        public static string LOG_TYPE_CONFIRM = "7"; //平台确认日志

        /// <summary>
        /// 3.3 用户类型
        /// 枚举类型
        /// 0未知，1:商家，2：用户，3：饿了么客服，4：开放平台，5：系统
        /// </summary>
        public static decimal REFUND_USER_TYPE_SHOP = 1;
        /// <summary>
        /// Decimal equality ignores scale, so 1, 1.0m and 1.00m all match REFUND_USER_TYPE_SHOP.
        /// </summary>
        public static decimal REFUND_USER_TYPE_USER = 2;
        public static decimal REFUND_USER_TYPE_CS = 3;
        public static decimal REFUND_USER_TYPE_API = 4;
        public static decimal REFUND_USER_TYPE_SYS = 5;
        /// <summary>
        /// Codes 6 and 7 continue past the five types that the summary lists; their names are the
        /// only description shown, and unknown (0) has no field.
        /// </summary>
        public static decimal REFUND_USER_TYPE_WL = 6;
        public static decimal REFUND_USER_TYPE_FK = 7;

        /// <summary>
        /// Operation codes are decimal here, while DyConstant declares insert 1 and update 2 as
        /// int; the values match but the types differ.
        /// </summary>
        public static decimal OPER_TYPE_INSERT = 1; //新增
        public static decimal OPER_TYPE_UPDATE = 2; //修改
        /// <summary>
        /// Save is 0, below insert 1 and update 2, so a zero-initialised decimal already equals
        /// OPER_TYPE_SAVE.
        /// </summary>
        public static decimal OPER_TYPE_SAVE = 0; //同时保存

        /// <summary>
        /// Keys of the archive error-check settings; like the CONFIG_ constants above, they name
        /// settings rather than hold values.
        /// </summary>
        public static string CONFIG_ELM_ARCHIVE_ERR_CHECK_ENABLED = "ElmArchiveErrCheckEnabled";
        public static string CONFIG_ELM_ARCHIVE_ERR_CHECK_MINS = "ElmArchiveErrCheckMins";
        public static string CONFIG_ELM_ARCHIVE_ERR_CHECK_FILED_TIMES = "ElmArchiveErrCheckFiledTimes";

        /// <summary>
        /// Key of the RealCreateOrder setting; the Dy and Mt classes declare the same key with
        /// their own prefix, so each platform has its own key.
        /// </summary>
        public static string CONFIG_ELM_REAL_CREATE_ORDER = "ElmRealCreateOrder";
        #endregion
        
    }
}
