/*
 * Maps the OT_MTORDERN_DETAIL table onto a BaseEntity subclass. Every property is a string read
 * and written through the base Get() and Set(), whatever DataType its Field attribute declares.
 * Only four columns are non-nullable: FLOW_ID (the sole primary key), ORDER_ID, MASTER_ID and
 * ITEM_ID. The columns from ITEM_CODE onward are all marked QueryOnlyCol in their Field
 * attributes, which sets them apart from the stored columns before them. Several decimal columns
 * carry defaults, mostly "0" but "1" for SPEC. As in the other entities, the indexers reposition
 * this same object through RowIndex or CurrentRow and return it, so property reads after an
 * indexer call see the row it chose.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;


namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    /// <summary>
    /// 平台订单明细表
    /// </summary>
    [Table(Name = "OT_MTORDERN_DETAIL")]
    public class OtMtordernDetail : BaseEntity<OtMtordernDetail>
    {
        #region 构造方法

        /// <summary>
        /// 默认构造方法
        /// </summary>
        public OtMtordernDetail() { }

        /// <summary>
        /// 带DataRow的构造方法
        /// </summary>
        /// <param name="drData">DataRow行数据</param>
        public OtMtordernDetail(DataRow drData) : base(drData) { }

        /// <summary>
        /// 带DataRow数组的构造方法
        /// </summary>
        /// <param name="drcData">DataRow行数据</param>
        public OtMtordernDetail(DataRow[] drcData) : base(drcData) { }

        #endregion

        #region 重写行索引和数据行方法

        /// <summary>
        /// 重写行索引方法
        /// </summary>
        /// <param name="i">行索引器默认为0</param>
        public new OtMtordernDetail this[int i] { get { RowIndex = i; return this; } }

        /// <summary>
        /// 重写数据行获取实体值方法
        /// </summary>
        /// <param name="drData">DataRow行数据</param>
        /// <returns>数据行实体</returns>
        public new OtMtordernDetail this[DataRow drData] { get { this.CurrentRow = drData; return this; } }

        #endregion

        #region 实体属性

        /// <summary>
        /// 流水ID
        /// </summary>
        [Field(Name = "FLOW_ID", Caption = "流水ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string FlowId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 单据顺序ID
        /// </summary>
        [Field(Name = "ORDER_ID", Caption = "单据顺序ID", DataType = typeof(decimal), Nullable = false)]
        public string OrderId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 主ID
        /// </summary>
        [Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(decimal), Nullable = false)]
        public string MasterId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// skuID
        /// </summary>
        [Field(Name = "SKU_ID", Caption = "skuID", MaxLength = 50)]
        public string SkuId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 平台商品ID
        /// </summary>
        [Field(Name = "PLAT_PRODUCT_ID", Caption = "平台商品ID", MaxLength = 50)]
        public string PlatProductId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 商品ID
        /// </summary>
        [Field(Name = "ITEM_ID", Caption = "商品ID", DataType = typeof(decimal), Nullable = false)]
        public string ItemId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 实际数量
        /// </summary>
        [Field(Name = "REAL_QTY", Caption = "实际数量", DataType = typeof(decimal), DefaultValue = "0")]
        public string RealQty { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 实际箱数
        /// </summary>
        [Field(Name = "LARGE_REAL_QTY", Caption = "实际箱数", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeRealQty { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 实价
        /// </summary>
        [Field(Name = "VALID_PRICE", Caption = "实价", DataType = typeof(decimal), DefaultValue = "0")]
        public string ValidPrice { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 实箱价
        /// </summary>
        [Field(Name = "LARGE_VALID_PRICE", Caption = "实箱价", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeValidPrice { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 备注
        /// </summary>
        [Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
        public string Memo { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 创建人
        /// </summary>
        [Field(Name = "CREATE_BY", Caption = "创建人", DataType = typeof(decimal))]
        public string CreateBy { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Field(Name = "CREATE_DATE", Caption = "创建日期", DataType = typeof(DateTime))]
        public string CreateDate { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 修改人
        /// </summary>
        [Field(Name = "UPDATE_BY", Caption = "修改人", DataType = typeof(decimal))]
        public string UpdateBy { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 修改日期
        /// </summary>
        [Field(Name = "UPDATE_DATE", Caption = "修改日期", DataType = typeof(DateTime))]
        public string UpdateDate { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 实付金额
        /// </summary>
        [Field(Name = "PAY_AMT", Caption = "实付金额", DataType = typeof(decimal), DefaultValue = "0")]
        public string PayAmt { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 是否为赠品
        /// </summary>
        [Field(Name = "IS_GIFT", Caption = "是否为赠品", DataType = typeof(decimal), DefaultValue = "0")]
        public string IsGift { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 真实价格
        /// </summary>
        [Field(Name = "REAL_PRICE", Caption = "真实价格", DataType = typeof(decimal), DefaultValue = "0")]
        public string RealPrice { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 销售数量
        /// </summary>
        [Field(Name = "SALE_QTY", Caption = "销售数量", DataType = typeof(decimal), DefaultValue = "0")]
        public string SaleQty { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 是否换货
        /// </summary>
        [Field(Name = "IS_BARTERING", Caption = "是否换货", DataType = typeof(decimal), DefaultValue = "0")]
        public string IsBartering { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 上级流水ID
        /// </summary>
        [Field(Name = "PARENT_FLOW_ID", Caption = "上级流水ID", DataType = typeof(decimal))]
        public string ParentFlowId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 商品货号
        /// </summary>
        [Field(Name = "ITEM_CODE", Caption = "商品货号", MaxLength = 50, QueryOnlyCol = true)]
        public string ItemCode { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 商品名称
        /// </summary>
        [Field(Name = "ITEM_NAME", Caption = "商品名称", MaxLength = 200, QueryOnlyCol = true)]
        public string ItemName { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 订单ID
        /// </summary>
        [Field(Name = "ORDER_ID_N", Caption = " 订单ID", MaxLength = 50, QueryOnlyCol = true)]
        public string OrderIdN { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 退款申请时间
        /// </summary>
        [Field(Name = "APPLY_TIME", Caption = "退款申请时间", DataType = typeof(DateTime), QueryOnlyCol = true)]
        public string ApplyTime { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 自编码
        /// </summary>
        [Field(Name = "CUSTOM_CODE", Caption = "自编码", MaxLength = 50, QueryOnlyCol = true)]
        public string CustomCode { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 订单号
        /// </summary>
        [Field(Name = "SHEET_CODE", Caption = "单据号", MaxLength = 50, QueryOnlyCol = true)]
        public string SheetCode { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 箱装数
        /// </summary>
        [Field(Name = "SPEC", Caption = "箱装数", DataType = typeof(decimal), DefaultValue = "1", QueryOnlyCol = true)]
        public string Spec { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 销项税
        /// </summary>
        [Field(Name = "SALES_TAX", Caption = "销项税", DataType = typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
        public string SalesTax { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 提成比例
        /// </summary>
        [Field(Name = "RETURN_RATE", Caption = "提成比例", DataType = typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
        public string ReturnRate { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 销售价
        /// </summary>
        [Field(Name = "SALE_PRICE", Caption = "销售价", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string SalePrice { get { return Get(); } set { Set(value); } }

        #endregion

        #region 数据库字段静态名称   

        /// <summary>
        /// Each string below repeats the Name of a Field attribute above, so a column rename needs
        /// both edits. FLOW_ID is the only column flagged IsPrimaryKey.
        /// </summary>
        public static string FLOW_ID = "FLOW_ID";
        /// <summary>
        /// ORDER_ID is a required decimal here, whereas OtElmplatMaster.ORDER_ID is a string of up
        /// to 50 characters. The two constants share a name but not a type.
        /// </summary>
        public static string ORDER_ID = "ORDER_ID";
        /// <summary>
        /// MASTER_ID is required, with the same name and decimal type as OtElmplatMaster's primary
        /// key.
        /// </summary>
        public static string MASTER_ID = "MASTER_ID";
        /// <summary>
        /// SKU_ID and PLAT_PRODUCT_ID are optional strings of up to 50 characters, while ITEM_ID
        /// two lines down is a required decimal.
        /// </summary>
        public static string SKU_ID = "SKU_ID";
        public static string PLAT_PRODUCT_ID = "PLAT_PRODUCT_ID";
        public static string ITEM_ID = "ITEM_ID";
        /// <summary>
        /// REAL_QTY, LARGE_REAL_QTY, VALID_PRICE and LARGE_VALID_PRICE are decimals that each
        /// default to "0" when no value is given.
        /// </summary>
        public static string REAL_QTY = "REAL_QTY";
        public static string LARGE_REAL_QTY = "LARGE_REAL_QTY";
        public static string VALID_PRICE = "VALID_PRICE";
        public static string LARGE_VALID_PRICE = "LARGE_VALID_PRICE";
        public static string MEMO = "MEMO";
        public static string CREATE_BY = "CREATE_BY";
        public static string CREATE_DATE = "CREATE_DATE";
        public static string UPDATE_BY = "UPDATE_BY";
        public static string UPDATE_DATE = "UPDATE_DATE";
        /// <summary>
        /// PAY_AMT, REAL_PRICE and SALE_QTY are likewise decimals with a default of "0".
        /// </summary>
        public static string PAY_AMT = "PAY_AMT";
        /// <summary>
        /// IS_GIFT and IS_BARTERING are stored as decimals defaulting to "0", not as booleans, so
        /// their properties yield strings such as "0".
        /// </summary>
        public static string IS_GIFT = "IS_GIFT";
        public static string REAL_PRICE = "REAL_PRICE";
        public static string SALE_QTY = "SALE_QTY";
        public static string IS_BARTERING = "IS_BARTERING";
        /// <summary>
        /// PARENT_FLOW_ID has the same decimal type as FLOW_ID but is nullable, so a row may leave
        /// it empty.
        /// </summary>
        public static string PARENT_FLOW_ID = "PARENT_FLOW_ID";
        /// <summary>
        /// Every column from ITEM_CODE to SALE_PRICE is marked QueryOnlyCol in its Field attribute,
        /// unlike all the columns above.
        /// </summary>
        public static string ITEM_CODE = "ITEM_CODE";
        public static string ITEM_NAME = "ITEM_NAME";
        /// <summary>
        /// ORDER_ID_N is a query-only string of up to 50 characters, separate from the decimal
        /// ORDER_ID column above.
        /// </summary>
        public static string ORDER_ID_N = "ORDER_ID_N";
        /// <summary>
        /// APPLY_TIME is declared DateTime and query-only, but like every property here it is
        /// exposed as a string.
        /// </summary>
        public static string APPLY_TIME = "APPLY_TIME";
        public static string CUSTOM_CODE = "CUSTOM_CODE";
        public static string SHEET_CODE = "SHEET_CODE";
        /// <summary>
        /// SPEC defaults to "1", the only default in this entity that is not "0".
        /// </summary>
        public static string SPEC = "SPEC";
        /// <summary>
        /// SALES_TAX and RETURN_RATE are query-only decimals with a default of "0".
        /// </summary>
        public static string SALES_TAX = "SALES_TAX";
        public static string RETURN_RATE = "RETURN_RATE";
        /// <summary>
        /// SALE_PRICE is a query-only decimal with no default, unlike SPEC, SALES_TAX and
        /// RETURN_RATE, so it may come back empty.
        /// </summary>
        public static string SALE_PRICE = "SALE_PRICE";

        #endregion
    }
}
