/*
 * Holds string constants: stored-procedure names each followed by their parameter names, code
 * values kept as text, and Chinese operation descriptions. Because they are const, each value is
 * copied into every compiled caller, so a changed value reaches another assembly only after that
 * assembly is rebuilt.
 */
namespace Soldafen.Service
{
    /// <summary>
    /// 业务常量：存储过程名及参数名、代码值、操作描述
    /// </summary>
    public static class Constant
    {
        #region 存储过程
        /// <summary>
        /// 按单据调整商品价格
        /// </summary>
        public const string PR_ADJUST_PRICE_BY_SHEET = "PR_ADJUST_PRICE_BY_SHEET";
        /// <summary>
        /// The part after the double underscore gives the parameter's role, and its number orders
        /// the in-parameters of one procedure. Renaming a procedure or parameter in the database
        /// needs the matching constant changed here.
        /// </summary>
        public const string PR_ADJUST_PRICE_BY_SHEET__IN_PARAMS_1 = "P_SHEET_CODE";

        /// <summary>
        /// 自动构建赠品(礼券)编码
        /// </summary>
        public const string PR_AUTO_BUILD_GIFT_CODE = "PR_AUTO_BUILD_GIFT_CODE";
        public const string PR_AUTO_BUILD_GIFT_CODE__IN_PARAMS_1 = "P_BUILD_TYPE";
        public const string PR_AUTO_BUILD_GIFT_CODE__IN_PARAMS_2 = "P_BUILD_LENGTH";
        public const string PR_AUTO_BUILD_GIFT_CODE__IN_PARAMS_3 = "P_BUILD_PREFIX";
        public const string PR_AUTO_BUILD_GIFT_CODE__IN_PARAMS_4 = "P_BUILD_NAME";
        /// <summary>
        /// The only out-parameter of this procedure, through which it returns its result.
        /// </summary>
        public const string PR_AUTO_BUILD_GIFT_CODE__OUT_PARAMS = "P_GIFT_CODE";

        /// <summary>
        /// 转换DO单
        /// </summary>
        public const string PR_CONVERT_DO = "PR_CONVERT_DO";
        public const string PR_CONVERT_DO__IN_PARAMS_1 = "P_MASTER_ID";
        public const string PR_CONVERT_DO__IN_PARAMS_2 = "P_STORAGE_ID";
        public const string PR_CONVERT_DO__IN_PARAMS_3 = "P_ORG_ID";
        /// <summary>
        /// P_USER_ID is the last in-parameter of three procedures here: this one,
        /// PR_GET_POS_SHEET_CODE and PR_GET_SHEET_CODE.
        /// </summary>
        public const string PR_CONVERT_DO__IN_PARAMS_4 = "P_USER_ID";

        /// <summary>
        /// 取售点单据编码
        /// </summary>
        public const string PR_GET_POS_SHEET_CODE = "PR_GET_POS_SHEET_CODE";
        public const string PR_GET_POS_SHEET_CODE__IN_PARAMS_1 = "P_POS_ID";
        public const string PR_GET_POS_SHEET_CODE__IN_PARAMS_2 = "P_USER_ID";
        /// <summary>
        /// Both sheet-code procedures return through P_SHEET_CODE, the same text as
        /// PR_ADJUST_PRICE_BY_SHEET's in-parameter at 227, so one name serves as both output and
        /// input.
        /// </summary>
        public const string PR_GET_POS_SHEET_CODE__OUT_PARAMS = "P_SHEET_CODE";

        /// <summary>
        /// 取单据编码
        /// </summary>
        public const string PR_GET_SHEET_CODE = "PR_GET_SHEET_CODE";
        public const string PR_GET_SHEET_CODE__IN_PARAMS_1 = "P_SHEET_TYPE";
        public const string PR_GET_SHEET_CODE__IN_PARAMS_2 = "P_USER_ID";
        public const string PR_GET_SHEET_CODE__OUT_PARAMS = "P_SHEET_CODE";
        #endregion

        #region 代码值
        /// <summary>
        /// 生效状态-是
        /// </summary>
        public const string CST_VALID_IS_VALID = "1";

        /// <summary>
        /// 前台礼券编码构建参数
        /// </summary>
        public const string CST_GIFT_BUILD_TYPE = "1";
        /// <summary>
        /// The four CST_GIFT_BUILD values line up by name with PR_AUTO_BUILD_GIFT_CODE's four
        /// in-parameters. The length is the text "12", not a number, so it is passed as a string.
        /// </summary>
        public const string CST_GIFT_BUILD_LENGTH = "12";
        public const string CST_GIFT_BUILD_PREFIX = "G";
        public const string CST_GIFT_BUILD_NAME = "LM_GIFT_INFO";

        /// <summary>
        /// 会员积分/储值操作类型
        /// </summary>
        public const string CST_VIP_POINT_SAVING_TYPE_POS_SALE_POINT = "1";
        /// <summary>
        /// The seven codes run from "1" to "7" in order. The six descriptions further down are not
        /// indexed by these codes, and nothing in this class pairs a description with a code.
        /// </summary>
        public const string CST_VIP_POINT_SAVING_TYPE_POS_POINT_PAY = "2";
        public const string CST_VIP_POINT_SAVING_TYPE_GOOD_EXCHANGE = "3";
        public const string CST_VIP_POINT_SAVING_TYPE_POS_SAVING_PAY = "4";
        public const string CST_VIP_POINT_SAVING_TYPE_POS_SAVING_RETURN = "5";
        public const string CST_VIP_POINT_SAVING_TYPE_REBATE_ADD = "6";
        public const string CST_VIP_POINT_SAVING_TYPE_REBATE_RED = "7";

        /// <summary>
        /// 支付宝操作类型
        /// </summary>
        public const string CST_ALIPAY_OPER_TYPE_IN = "1";
        public const string CST_ALIPAY_OPER_TYPE_OUT = "2";
        public const string CST_ALIPAY_OPER_TYPE_RE_IN = "3";
        public const string CST_ALIPAY_OPER_TYPE_RE_OUT = "4";

        /// <summary>
        /// 微信支付操作类型
        /// </summary>
        public const string CST_WEIXINPAY_OPER_TYPE_IN = "1";
        /// <summary>
        /// The Alipay, WeChat and UMS groups each restart at "1", so a code has meaning only
        /// together with its group, and an equal string from two groups names different operations.
        /// </summary>
        public const string CST_WEIXINPAY_OPER_TYPE_OUT = "2";

        /// <summary>
        /// 银联商务支付操作类型
        /// </summary>
        public const string CST_UMSPAY_OPER_TYPE_IN = "1";
        public const string CST_UMSPAY_OPER_TYPE_OUT = "2";
        #endregion

        #region 操作描述
        /// <summary>
        /// The description names mark direction with Inc or Dec and the like. The first two share
        /// the sale-point operation and differ only in whether points rise or fall.
        /// </summary>
        public const string VipPointSavingTypeSalePointIncOperDesc = "前台消费积分增加";
        public const string VipPointSavingTypeSalePointDecOperDesc = "前台退货积分扣减";
        public const string VipPointSavingTypePointPayDecOperDesc = "前台积分支付扣减";
        public const string VipPointSavingTypeGoodsPointDecOperDesc = "积分兑换商品扣减";
        public const string VipPointSavingTypeSavingPayDescOperDesc = "前台储值支付扣减";
        public const string VipPointSavingTypeSavingReturnDescOperDesc = "前台退货储值退款增加";

        /// <summary>
        /// The description groups match the payment operation types one for one by name: four for
        /// Alipay, two for WeChat and two for UMS.
        /// </summary>
        public const string AlipayOperTypeInOperDesc = "支付宝支付";
        public const string AlipayOperTypeOutOperDesc = "支付宝退款";
        public const string AlipayOperTypeReInOperDesc = "支付宝返回消费";
        public const string AlipayOperTypeReOutOperDesc = "支付宝返回退货";

        public const string WeixinPayOperTypeInOperDesc = "微信支付";
        public const string WeixinPayOperTypeOutOperDesc = "微信退款";

        public const string UmsPayOperTypeInOperDesc = "银联商务支付";
        public const string UmsPayOperTypeOutOperDesc = "银联商务退款";
        #endregion

        /// <summary>
        /// 金额加密密钥(数据库函数 fn_pwdofkey 使用)
        /// </summary>
        public const string AmtEncryptKey = "SOLDAFEN";
    }
}
