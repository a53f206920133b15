namespace Soldafen.Service
{
   /// <summary>
   /// Result codes are four-digit strings compared as text. 0000 means success, 2000 and 3000 are
   /// overall outcomes, 9xxx covers request checks such as parameters, key, signature and expiry,
   /// and 1xxx covers business data checks. They are const, so other assemblies compile the values
   /// in and must be rebuilt when one changes.
   /// </summary>
   public class ApiResultCode
   {
        //成功
        public const string Success = "0000";
        //系统不正常
        public const string Faild = "2000";
        //部分成功
        public const string PartSuccess = "3000";

        /// <summary>
        /// 参数不全
        /// </summary>
        public const string ParamIncomplete = "9001";
        /// <summary>
        /// 请求方式不正确
        /// </summary>
        public const string InvalidRequest = "9002";
        /// <summary>
        /// 非本公司指令
        /// </summary>
        public const string InvalidKey = "9003";
        /// <summary>
        /// 验证签名不对
        /// </summary>
        public const string InvalidSign = "9004";
        /// <summary>
        /// 不支持的指令
        /// </summary>
        public const string NoSupport = "9005";
        /// <summary>
        /// 请求已过期
        /// </summary>
        public const string InvalidTime = "9006";

        #region 业务功能

        /// <summary>
        /// 参数为空
        /// </summary>
        public const string ParamNull = "1001";
        /// <summary>
        /// 数据错误
        /// </summary>
        public const string ParamErr = "1002";
        /// <summary>
        /// 格式错误
        /// </summary>
        public const string FormatErr = "1003";
        /// <summary>
        /// 其他错误
        /// </summary>
        public const string OtherErr = "1008";
        /// <summary>
        /// 系统错误
        /// </summary>
        public const string SystemErr = "1009";
        /// <summary>
        /// 无记录
        /// </summary>
        public const string NoRecord = "1010";
        /// <summary>
        /// 机构不存在
        /// </summary>
        public const string OrgCodeIsNotExist = "1012";
        /// <summary>
        /// 仓库不存在
        /// </summary>
        public const string StorageCodeIsNotExist = "1013";

        /// <summary>
        /// 单据不存在
        /// </summary>
        public const string SheetCodeIsNotExist = "1015";

        /// <summary>
        /// 指定单据号已存在
        /// </summary>
        public const string SheetCodeIsExist = "1016";
        /// <summary>
        /// 商品不存在
        /// </summary>
        public const string ItemCodeIsNotExist = "1017";
        /// <summary>
        /// 单位不存在
        /// </summary>
        public const string UnitIsNotExist = "1019";
        /// <summary>
        /// 商品数量不正
        /// </summary>
        public const string ItemQtyErr = "1018";

        /// <summary>
        /// 明细商品为空
        /// </summary>
        public const string DetailNull = "1019";

        /// <summary>
        /// 单据已审核
        /// </summary>
        public const string SheetHasAudit = "1020";
        /// <summary>
        /// 库存不足
        /// </summary>
        public const string StockLess = "1023";

        /// <summary>
        /// 单据已作废
        /// </summary>
        public const string SheetHasBlank = "1021";

        /// <summary>
        /// 明细行数超出导入限制
        /// </summary>
        public const string RowsMoreThenAThousand = "1022";
        /// <summary>
        /// 不存在
        /// </summary>
        public const string IsNotExist = "1010";

        /// <summary>
        /// 已存在
        /// </summary>
        public const string HasIsExist = "1011";

        #endregion
    }
}
