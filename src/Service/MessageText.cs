namespace Soldafen.Service
{
    /// <summary>
    /// 提示信息
    /// </summary>
    public static class MessageText
    {
        /// <summary>
        /// 参数不全
        /// </summary>
        public const string MSG_PARAM_INCOMPLETE = "参数不全";
        /// <summary>
        /// {0}:商品编码
        /// </summary>
        public const string MSG_BAT_DETAIL_QTY_GREATER = "商品[{0}]的批次明细数量大于单据数量";
        /// <summary>
        /// {0}:商品编码
        /// </summary>
        public const string MSG_BAT_DETAIL_QTY_SUM_GREATER = "商品[{0}]的批次明细数量合计大于单据数量";
        /// <summary>
        /// {0}:商品编码
        /// </summary>
        public const string MSG_BAT_STOCK_LESS = "商品[{0}]的批次库存不足";
        /// <summary>
        /// {0}:商品编码 {1}:仓库编码
        /// </summary>
        public const string MSG_ITEM_STOCK_NOEXIST = "商品[{0}]在仓库[{1}]中不存在库存";
        /// <summary>
        /// {0}:商品编码 {1}:仓库编码 {2}:库存数量 {3}:出库数量
        /// </summary>
        public const string MSG_ITEM_STOCK_LESS = "商品[{0}]在仓库[{1}]中库存不足,库存数量{2},出库数量{3}";
    }
}
