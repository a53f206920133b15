using System;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    /// <summary>
    /// Product LtPosSaleFlow
    /// </summary>
    [Table(Name = "LT_POS_SALE_FLOW")]
    public class LtPosSaleFlow : BaseEntity<LtPosSaleFlow>
    {
        /// <summary>
        /// This constructor builds an instance with no row attached. Any row data has to come
        /// through the base class before the properties can be used.
        /// </summary>
        public LtPosSaleFlow()
        {
        }

        /// <summary>
        /// This constructor wraps a single DataRow. Loading and holding the row is done entirely by
        /// the base class.
        /// </summary>
        public LtPosSaleFlow(System.Data.DataRow drData)
            : base(drData)
        {
        }

        /// <summary>
        /// This constructor wraps a set of rows. The int indexer then chooses which of them the
        /// properties read and write.
        /// </summary>
        public LtPosSaleFlow(System.Data.DataRow[] drcData)
            : base(drcData)
        {
        }
        
        /// <summary>
        /// Indexing by row number does not create a new object. It sets RowIndex and returns this
        /// same instance, so two results taken with different indexes are one object, and both read
        /// whichever row was set last. To keep values from two rows at once, read them into locals
        /// before indexing again.
        /// </summary>
        public new LtPosSaleFlow this[int i]
        {
            get
            {
                // RowIndex has to be set before the instance is handed back, because the property
                // getters below call Get() with no row argument and depend on the row chosen here.
                RowIndex = i;
                // The return type is LtPosSaleFlow rather than the base type because the new
                // modifier hides the base indexer. This lets callers chain typed properties such
                // as flow[i].ItemId without a cast.
                return this;
            }
        }
        
        /// <summary>
        /// This indexer does the same as the one above, but points the instance at a given DataRow
        /// rather than at an index. Its result is also this same instance, so it is shared by every
        /// caller.
        /// </summary>
        public new LtPosSaleFlow this[System.Data.DataRow drData]
        {
            get
            {
                // CurrentRow is set before returning so that the next Get() or Set() reads from or
                // writes to drData. A later call to either indexer moves the instance to another
                // row.
                CurrentRow = drData;
                return this;
            }
        }        
        
        /// <summary>
        /// 字段 流水ID
        /// </summary>
        [Field(Name = "FLOW_ID", Caption="流水ID", DataType=typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string FlowId
        {
            // Every property is exposed as a string, even when its Field attribute declares
            // decimal or DateTime. No number or date conversion happens in this class, so callers
            // parse what they read and pass text in a form the declared type can hold.
            get { return Get(); }
            // The setter passes no column name, so the column is taken from the Field attribute on
            // this property. Renaming the Field Name changes which column is written, while
            // renaming the property does not.
            set { Set(value); }
        }
        /// <summary>
        /// 字段 顺序ID
        /// </summary>
        [Field(Name = "ORDER_ID", Caption="顺序ID", DataType=typeof(decimal), Nullable = false)]
        public string OrderId
        {
            // ORDER_ID is declared non-nullable, just like the primary key FLOW_ID, so a new row
            // needs both before it is saved.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 单据号
        /// </summary>
        [Field(Name = "SHEET_CODE", Caption="单据号", MaxLength = 50, Nullable = false)]
        public string SheetCode
        {
            // SHEET_CODE is non-nullable and capped at 50 by MaxLength. ENCRYPT_CODE and
            // OFFLINE_CODE below have the same cap but may be left empty.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 加密单据号
        /// </summary>
        [Field(Name = "ENCRYPT_CODE", Caption="加密单据号", MaxLength = 50)]
        public string EncryptCode
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 脱机单据号
        /// </summary>
        [Field(Name = "OFFLINE_CODE", Caption="脱机单据号", MaxLength = 50)]
        public string OfflineCode
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 POSID
        /// </summary>
        [Field(Name = "POS_ID", Caption="POSID", DataType=typeof(decimal), Nullable = false)]
        public string PosId
        {
            // POS_ID, STORAGE_ID, ITEM_ID and SALE_WAY are all declared Nullable = false. A row
            // that is missing any of them does not satisfy the attribute rules.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 出货仓库
        /// </summary>
        [Field(Name = "STORAGE_ID", Caption="出货仓库", DataType=typeof(decimal), Nullable = false)]
        public string StorageId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 商品ID
        /// </summary>
        [Field(Name = "ITEM_ID", Caption="商品ID", DataType=typeof(decimal), Nullable = false)]
        public string ItemId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 销售方式
        /// </summary>
        [Field(Name = "SALE_WAY", Caption="销售方式", DataType=typeof(decimal), Nullable = false)]
        public string SaleWay
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 原单退货数量
        /// </summary>
        [Field(Name = "ORDER_QTY", Caption="原单退货数量", DataType=typeof(decimal), DefaultValue = "0")]
        public string OrderQty
        {
            // ORDER_QTY defaults to "0" when no value is given. Most of the decimal amount columns
            // below carry the same "0" default.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 原价
        /// </summary>
        [Field(Name = "ORGI_PRICE", Caption="原价", DataType=typeof(decimal), DefaultValue = "0")]
        public string OrgiPrice
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 实价
        /// </summary>
        [Field(Name = "VALID_PRICE", Caption="实价", DataType=typeof(decimal), DefaultValue = "0")]
        public string ValidPrice
        {
            // VALID_PRICE and ORGI_PRICE both default to "0", so an unset price reads as zero
            // rather than empty wherever the default is applied.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 实际数量
        /// </summary>
        [Field(Name = "REAL_QTY", Caption="实际数量", DataType=typeof(decimal), DefaultValue = "0")]
        public string RealQty
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 优惠方式
        /// </summary>
        [Field(Name = "PRE_WAY", Caption="优惠方式", DataType=typeof(decimal))]
        public string PreWay
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 优惠金额
        /// </summary>
        [Field(Name = "PRE_AMT", Caption="优惠金额", DataType=typeof(decimal), DefaultValue = "0")]
        public string PreAmt
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 税率
        /// </summary>
        [Field(Name = "TAX", Caption="税率", DataType=typeof(decimal), DefaultValue = "0")]
        public string Tax
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 箱装数
        /// </summary>
        [Field(Name = "SPEC", Caption="箱装数", DataType=typeof(decimal), DefaultValue = "1")]
        public string Spec
        {
            // SPEC defaults to "1", not "0". Code that divides or multiplies by it therefore gets
            // a neutral factor when it is unset.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 提成比例
        /// </summary>
        [Field(Name = "RETURN_RATE", Caption="提成比例", DataType=typeof(decimal), DefaultValue = "0")]
        public string ReturnRate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 加权平均成本价
        /// </summary>
        [Field(Name = "AVG_COST", Caption="加权平均成本价", DataType=typeof(decimal), DefaultValue = "0")]
        public string AvgCost
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 营业员
        /// </summary>
        [Field(Name = "SALE_ID", Caption="营业员", DataType=typeof(decimal))]
        public string SaleId
        {
            // SALE_ID has no default and may be null. A row can carry no salesperson, and the
            // lookup columns SALE_CODE and SALE_NAME are then expected to be empty as well.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 促销模式
        /// </summary>
        [Field(Name = "PROM_MODE", Caption="促销模式", DataType=typeof(decimal))]
        public string PromMode
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 原单流水ID
        /// </summary>
        [Field(Name = "PARENT_FLOW_ID", Caption="原单流水ID", DataType=typeof(decimal))]
        public string ParentFlowId
        {
            // PARENT_FLOW_ID is nullable and has the same decimal type as FLOW_ID, so it can hold
            // another row's FLOW_ID value.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 创建者
        /// </summary>
        [Field(Name = "CREATE_BY", Caption="创建者", DataType=typeof(decimal))]
        public string CreateBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 创建时间
        /// </summary>
        [Field(Name = "CREATE_DATE", Caption="创建时间", DataType=typeof(DateTime))]
        public string CreateDate
        {
            // CREATE_DATE, UPDATE_DATE and FLOW_DATE are declared DateTime, yet they travel
            // through this class as strings. The text format has to be one the data layer can
            // convert.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 修改者
        /// </summary>
        [Field(Name = "UPDATE_BY", Caption="修改者", DataType=typeof(decimal))]
        public string UpdateBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 修改时间
        /// </summary>
        [Field(Name = "UPDATE_DATE", Caption="修改时间", DataType=typeof(DateTime))]
        public string UpdateDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 流水者
        /// </summary>
        [Field(Name = "FLOW_BY", Caption="流水者", DataType=typeof(decimal))]
        public string FlowBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 流水时间
        /// </summary>
        [Field(Name = "FLOW_DATE", Caption="流水时间", DataType=typeof(DateTime))]
        public string FlowDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 备注
        /// </summary>
        [Field(Name = "MEMO", Caption="备注", MaxLength = 200)]
        public string Memo
        {
            // MEMO and PROM_DESC allow up to 200 characters. The OTHER text columns allow 100
            // each.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 活动成本
        /// </summary>
        [Field(Name = "DYNA_COST", Caption="活动成本", DataType=typeof(decimal), DefaultValue = "0")]
        public string DynaCost
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 促销方案
        /// </summary>
        [Field(Name = "PROM_ACTIVITY", Caption="促销方案", DataType=typeof(decimal))]
        public string PromActivity
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 促销类型
        /// </summary>
        [Field(Name = "PROM_TYPE", Caption="促销类型", DataType=typeof(decimal))]
        public string PromType
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 促销说明
        /// </summary>
        [Field(Name = "PROM_DESC", Caption="促销说明", MaxLength = 200)]
        public string PromDesc
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 其它1
        /// </summary>
        [Field(Name = "OTHER1", Caption="其它1", MaxLength = 100)]
        public string Other1
        {
            // OTHER1 to OTHER9 are free text columns of up to 100 characters. The class gives them
            // no meaning.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 其它2
        /// </summary>
        [Field(Name = "OTHER2", Caption="其它2", MaxLength = 100)]
        public string Other2
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 其它3
        /// </summary>
        [Field(Name = "OTHER3", Caption="其它3", MaxLength = 100)]
        public string Other3
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 数字1
        /// </summary>
        [Field(Name = "NUM1", Caption="数字1", DataType=typeof(decimal))]
        public string Num1
        {
            // NUM1 to NUM9 are nullable decimal columns with no default and no meaning assigned
            // here.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 数字2
        /// </summary>
        [Field(Name = "NUM2", Caption="数字2", DataType=typeof(decimal))]
        public string Num2
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 数字3
        /// </summary>
        [Field(Name = "NUM3", Caption="数字3", DataType=typeof(decimal))]
        public string Num3
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 其它4
        /// </summary>
        [Field(Name = "OTHER4", Caption="其它4", MaxLength = 100)]
        public string Other4
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 其它5
        /// </summary>
        [Field(Name = "OTHER5", Caption="其它5", MaxLength = 100)]
        public string Other5
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 其它6
        /// </summary>
        [Field(Name = "OTHER6", Caption="其它6", MaxLength = 100)]
        public string Other6
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 数字4
        /// </summary>
        [Field(Name = "NUM4", Caption="数字4", DataType=typeof(decimal))]
        public string Num4
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 数字5
        /// </summary>
        [Field(Name = "NUM5", Caption="数字5", DataType=typeof(decimal))]
        public string Num5
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 数字6
        /// </summary>
        [Field(Name = "NUM6", Caption="数字6", DataType=typeof(decimal))]
        public string Num6
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 其它7
        /// </summary>
        [Field(Name = "OTHER7", Caption="其它7", MaxLength = 100)]
        public string Other7
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 其它8
        /// </summary>
        [Field(Name = "OTHER8", Caption="其它8", MaxLength = 100)]
        public string Other8
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 其它9
        /// </summary>
        [Field(Name = "OTHER9", Caption="其它9", MaxLength = 100)]
        public string Other9
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 数字7
        /// </summary>
        [Field(Name = "NUM7", Caption="数字7", DataType=typeof(decimal))]
        public string Num7
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 数字8
        /// </summary>
        [Field(Name = "NUM8", Caption="数字8", DataType=typeof(decimal))]
        public string Num8
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 数字9
        /// </summary>
        [Field(Name = "NUM9", Caption="数字9", DataType=typeof(decimal))]
        public string Num9
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 币种ID
        /// </summary>
        [Field(Name = "CURRENCY_ID", Caption="币种ID", DataType=typeof(decimal))]
        public string CurrencyId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 汇率
        /// </summary>
        [Field(Name = "CURRENCY_RATE", Caption="汇率", DataType=typeof(decimal), DefaultValue = "1")]
        public string CurrencyRate
        {
            // CURRENCY_RATE defaults to "1", which is the neutral value for a rate used as a
            // multiplier.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 外币原价
        /// </summary>
        [Field(Name = "CURRENCY_ORGI_PRICE", Caption="外币原价", DataType=typeof(decimal), DefaultValue = "0")]
        public string CurrencyOrgiPrice
        {
            // The CURRENCY_ price and tax columns default to "0" independently of the local
            // ORGI_PRICE and VALID_PRICE. Nothing in this class keeps the two sets of values in
            // step.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 外币单价
        /// </summary>
        [Field(Name = "CURRENCY_VALID_PRICE", Caption="外币单价", DataType=typeof(decimal), DefaultValue = "0")]
        public string CurrencyValidPrice
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 外币实价
        /// </summary>
        [Field(Name = "CURRENCY_REAL_PRICE", Caption="外币实价", DataType=typeof(decimal), DefaultValue = "0")]
        public string CurrencyRealPrice
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 外币税率
        /// </summary>
        [Field(Name = "CURRENCY_TAX", Caption="外币税率", DataType=typeof(decimal), DefaultValue = "0")]
        public string CurrencyTax
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 消费卡ID
        /// </summary>
        [Field(Name = "SALE_CARD_ID", Caption="消费卡ID", DataType=typeof(decimal))]
        public string SaleCardId
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        /// <summary>
        /// 字段 营业员编号
        /// </summary>
        [Field(Name = "SALE_CODE", Caption="营业员编号", MaxLength = 50, QueryOnlyCol = true)]
        public string SaleCode
        {
            // SALE_CODE and every column after it is marked QueryOnlyCol. These columns are filled
            // only from a query result and are not treated as part of the LT_POS_SALE_FLOW table
            // itself.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 营业员名称
        /// </summary>
        [Field(Name = "SALE_NAME", Caption="营业员名称", MaxLength = 100, QueryOnlyCol = true)]
        public string SaleName
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 商品货号
        /// </summary>
        [Field(Name = "ITEM_CODE", Caption="商品货号", MaxLength = 50, QueryOnlyCol = true)]
        public string ItemCode
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 商品名称
        /// </summary>
        [Field(Name = "ITEM_NAME", Caption="商品名称", MaxLength = 100, QueryOnlyCol = true)]
        public string ItemName
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 商品货号/名称
        /// </summary>
        [Field(Name = "ITEM_INFO", Caption="商品货号/名称", MaxLength = 150, QueryOnlyCol = true)]
        public string ItemInfo
        {
            // ITEM_INFO is query-only and may hold up to 150 characters, which is longer than
            // ITEM_CODE or ITEM_NAME alone.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 简称
        /// </summary>
        [Field(Name = "SHORT_NAME", Caption="简称", MaxLength = 100, QueryOnlyCol = true)]
        public string ShortName
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 库存
        /// </summary>
        [Field(Name = "STOCK_QTY", Caption="库存", DataType=typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
        public string StockQty
        {
            // STOCK_QTY is a query-only decimal that defaults to "0". An absent value therefore
            // reads as zero stock rather than as unknown.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 是否赠送
        /// </summary>
        [Field(Name = "IS_SEND", Caption="是否赠送", DataType=typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
        public string IsSend
        {
            // IS_SEND is a query-only flag that defaults to "0".
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 显示实际数量
        /// </summary>
        [Field(Name = "SHOW_REAL_QTY", Caption="显示实际数量", DataType=typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
        public string ShowRealQty
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 包装规格
        /// </summary>
        [Field(Name = "ITEM_SIZE", Caption="包装规格", MaxLength = 100, QueryOnlyCol = true)]
        public string ItemSize
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 单位
        /// </summary>
        [Field(Name = "UNIT", Caption="单位", DataType=typeof(decimal), QueryOnlyCol = true)]
        public string Unit
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 条形码
        /// </summary>
        [Field(Name = "BARCODE", Caption="条形码", MaxLength = 50, QueryOnlyCol = true)]
        public string Barcode
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 助记码
        /// </summary>
        [Field(Name = "SHORT_CODE", Caption="助记码", MaxLength = 50, QueryOnlyCol = true)]
        public string ShortCode
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 自编码
        /// </summary>
        [Field(Name = "CUSTOM_CODE", Caption="自编码", MaxLength = 50, QueryOnlyCol = true)]
        public string CustomCode
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 是否折扣
        /// </summary>
        [Field(Name = "IS_DISCOUNT", Caption="是否折扣", DataType=typeof(decimal), DefaultValue = "1", QueryOnlyCol = true)]
        public string IsDiscount
        {
            // IS_DISCOUNT defaults to "1", which is the opposite of the other query-only flags
            // that default to "0".
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 显示小计金额
        /// </summary>
        [Field(Name = "SHOW_SUB_AMT", Caption="显示小计金额", DataType=typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
        public string ShowSubAmt
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 商品类别
        /// </summary>
        [Field(Name = "CATE_ID", Caption="商品类别", DataType=typeof(decimal), QueryOnlyCol = true)]
        public string CateId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 主供应商
        /// </summary>
        [Field(Name = "SUP_ID", Caption="主供应商", DataType=typeof(decimal), QueryOnlyCol = true)]
        public string SupId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 品牌
        /// </summary>
        [Field(Name = "BRAND_ID", Caption="品牌", DataType=typeof(decimal), QueryOnlyCol = true)]
        public string BrandId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>
        /// 字段 是否选择
        /// </summary>
        [Field(Name = "IS_SELECT", Caption="是否选择", DataType=typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
        public string IsSelect
        {
            // IS_SELECT is query-only and defaults to "0".
            get { return Get(); }
            set { Set(value); }
        }
        
        /// <summary>
        /// 字段 FLOW_ID 的数据库名
        /// </summary>
        public static string FLOW_ID = "FLOW_ID";
        /// <summary>
        /// 字段 ORDER_ID 的数据库名
        /// </summary>
        public static string ORDER_ID = "ORDER_ID";
        /// <summary>
        /// 字段 SHEET_CODE 的数据库名
        /// </summary>
        public static string SHEET_CODE = "SHEET_CODE";
        /// <summary>
        /// 字段 ENCRYPT_CODE 的数据库名
        /// </summary>
        public static string ENCRYPT_CODE = "ENCRYPT_CODE";
        /// <summary>
        /// 字段 OFFLINE_CODE 的数据库名
        /// </summary>
        public static string OFFLINE_CODE = "OFFLINE_CODE";
        /// <summary>
        /// 字段 POS_ID 的数据库名
        /// </summary>
        public static string POS_ID = "POS_ID";
        /// <summary>
        /// 字段 STORAGE_ID 的数据库名
        /// </summary>
        public static string STORAGE_ID = "STORAGE_ID";
        /// <summary>
        /// 字段 ITEM_ID 的数据库名
        /// </summary>
        public static string ITEM_ID = "ITEM_ID";
        /// <summary>
        /// 字段 SALE_WAY 的数据库名
        /// </summary>
        public static string SALE_WAY = "SALE_WAY";
        /// <summary>
        /// 字段 ORDER_QTY 的数据库名
        /// </summary>
        public static string ORDER_QTY = "ORDER_QTY";
        /// <summary>
        /// 字段 ORGI_PRICE 的数据库名
        /// </summary>
        public static string ORGI_PRICE = "ORGI_PRICE";
        /// <summary>
        /// 字段 VALID_PRICE 的数据库名
        /// </summary>
        public static string VALID_PRICE = "VALID_PRICE";
        /// <summary>
        /// 字段 REAL_QTY 的数据库名
        /// </summary>
        public static string REAL_QTY = "REAL_QTY";
        /// <summary>
        /// 字段 PRE_WAY 的数据库名
        /// </summary>
        public static string PRE_WAY = "PRE_WAY";
        /// <summary>
        /// 字段 PRE_AMT 的数据库名
        /// </summary>
        public static string PRE_AMT = "PRE_AMT";
        /// <summary>
        /// 字段 TAX 的数据库名
        /// </summary>
        public static string TAX = "TAX";
        /// <summary>
        /// 字段 SPEC 的数据库名
        /// </summary>
        public static string SPEC = "SPEC";
        /// <summary>
        /// 字段 RETURN_RATE 的数据库名
        /// </summary>
        public static string RETURN_RATE = "RETURN_RATE";
        /// <summary>
        /// 字段 AVG_COST 的数据库名
        /// </summary>
        public static string AVG_COST = "AVG_COST";
        /// <summary>
        /// 字段 SALE_ID 的数据库名
        /// </summary>
        public static string SALE_ID = "SALE_ID";
        /// <summary>
        /// 字段 PROM_MODE 的数据库名
        /// </summary>
        public static string PROM_MODE = "PROM_MODE";
        /// <summary>
        /// 字段 PARENT_FLOW_ID 的数据库名
        /// </summary>
        public static string PARENT_FLOW_ID = "PARENT_FLOW_ID";
        /// <summary>
        /// 字段 CREATE_BY 的数据库名
        /// </summary>
        public static string CREATE_BY = "CREATE_BY";
        /// <summary>
        /// 字段 CREATE_DATE 的数据库名
        /// </summary>
        public static string CREATE_DATE = "CREATE_DATE";
        /// <summary>
        /// 字段 UPDATE_BY 的数据库名
        /// </summary>
        public static string UPDATE_BY = "UPDATE_BY";
        /// <summary>
        /// 字段 UPDATE_DATE 的数据库名
        /// </summary>
        public static string UPDATE_DATE = "UPDATE_DATE";
        /// <summary>
        /// 字段 FLOW_BY 的数据库名
        /// </summary>
        public static string FLOW_BY = "FLOW_BY";
        /// <summary>
        /// 字段 FLOW_DATE 的数据库名
        /// </summary>
        public static string FLOW_DATE = "FLOW_DATE";
        /// <summary>
        /// 字段 MEMO 的数据库名
        /// </summary>
        public static string MEMO = "MEMO";
        /// <summary>
        /// 字段 DYNA_COST 的数据库名
        /// </summary>
        public static string DYNA_COST = "DYNA_COST";
        /// <summary>
        /// 字段 PROM_ACTIVITY 的数据库名
        /// </summary>
        public static string PROM_ACTIVITY = "PROM_ACTIVITY";
        /// <summary>
        /// 字段 PROM_TYPE 的数据库名
        /// </summary>
        public static string PROM_TYPE = "PROM_TYPE";
        /// <summary>
        /// 字段 PROM_DESC 的数据库名
        /// </summary>
        public static string PROM_DESC = "PROM_DESC";
        /// <summary>
        /// 字段 OTHER1 的数据库名
        /// </summary>
        public static string OTHER1 = "OTHER1";
        /// <summary>
        /// 字段 OTHER2 的数据库名
        /// </summary>
        public static string OTHER2 = "OTHER2";
        /// <summary>
        /// 字段 OTHER3 的数据库名
        /// </summary>
        public static string OTHER3 = "OTHER3";
        /// <summary>
        /// 字段 NUM1 的数据库名
        /// </summary>
        public static string NUM1 = "NUM1";
        /// <summary>
        /// 字段 NUM2 的数据库名
        /// </summary>
        public static string NUM2 = "NUM2";
        /// <summary>
        /// 字段 NUM3 的数据库名
        /// </summary>
        public static string NUM3 = "NUM3";
        /// <summary>
        /// 字段 OTHER4 的数据库名
        /// </summary>
        public static string OTHER4 = "OTHER4";
        /// <summary>
        /// 字段 OTHER5 的数据库名
        /// </summary>
        public static string OTHER5 = "OTHER5";
        /// <summary>
        /// 字段 OTHER6 的数据库名
        /// </summary>
        public static string OTHER6 = "OTHER6";
        /// <summary>
        /// 字段 NUM4 的数据库名
        /// </summary>
        public static string NUM4 = "NUM4";
        /// <summary>
        /// 字段 NUM5 的数据库名
        /// </summary>
        public static string NUM5 = "NUM5";
        /// <summary>
        /// 字段 NUM6 的数据库名
        /// </summary>
        public static string NUM6 = "NUM6";
        /// <summary>
        /// 字段 OTHER7 的数据库名
        /// </summary>
        public static string OTHER7 = "OTHER7";
        /// <summary>
        /// 字段 OTHER8 的数据库名
        /// </summary>
        public static string OTHER8 = "OTHER8";
        /// <summary>
        /// 字段 OTHER9 的数据库名
        /// </summary>
        public static string OTHER9 = "OTHER9";
        /// <summary>
        /// 字段 NUM7 的数据库名
        /// </summary>
        public static string NUM7 = "NUM7";
        /// <summary>
        /// 字段 NUM8 的数据库名
        /// </summary>
        public static string NUM8 = "NUM8";
        /// <summary>
        /// 字段 NUM9 的数据库名
        /// </summary>
        public static string NUM9 = "NUM9";
        /// <summary>
        /// 字段 CURRENCY_ID 的数据库名
        /// </summary>
        public static string CURRENCY_ID = "CURRENCY_ID";
        /// <summary>
        /// 字段 CURRENCY_RATE 的数据库名
        /// </summary>
        public static string CURRENCY_RATE = "CURRENCY_RATE";
        /// <summary>
        /// 字段 CURRENCY_ORGI_PRICE 的数据库名
        /// </summary>
        public static string CURRENCY_ORGI_PRICE = "CURRENCY_ORGI_PRICE";
        /// <summary>
        /// 字段 CURRENCY_VALID_PRICE 的数据库名
        /// </summary>
        public static string CURRENCY_VALID_PRICE = "CURRENCY_VALID_PRICE";
        /// <summary>
        /// 字段 CURRENCY_REAL_PRICE 的数据库名
        /// </summary>
        public static string CURRENCY_REAL_PRICE = "CURRENCY_REAL_PRICE";
        /// <summary>
        /// 字段 CURRENCY_TAX 的数据库名
        /// </summary>
        public static string CURRENCY_TAX = "CURRENCY_TAX";
        /// <summary>
        /// 字段 SALE_CARD_ID 的数据库名
        /// </summary>
        public static string SALE_CARD_ID = "SALE_CARD_ID";
        /// <summary>
        /// 字段 SALE_CODE 的数据库名
        /// </summary>
        public static string SALE_CODE = "SALE_CODE";
        /// <summary>
        /// 字段 SALE_NAME 的数据库名
        /// </summary>
        public static string SALE_NAME = "SALE_NAME";
        /// <summary>
        /// 字段 ITEM_CODE 的数据库名
        /// </summary>
        public static string ITEM_CODE = "ITEM_CODE";
        /// <summary>
        /// 字段 ITEM_NAME 的数据库名
        /// </summary>
        public static string ITEM_NAME = "ITEM_NAME";
        /// <summary>
        /// 字段 ITEM_INFO 的数据库名
        /// </summary>
        public static string ITEM_INFO = "ITEM_INFO";
        /// <summary>
        /// 字段 SHORT_NAME 的数据库名
        /// </summary>
        public static string SHORT_NAME = "SHORT_NAME";
        /// <summary>
        /// 字段 STOCK_QTY 的数据库名
        /// </summary>
        public static string STOCK_QTY = "STOCK_QTY";
        /// <summary>
        /// 字段 IS_SEND 的数据库名
        /// </summary>
        public static string IS_SEND = "IS_SEND";
        /// <summary>
        /// 字段 SHOW_REAL_QTY 的数据库名
        /// </summary>
        public static string SHOW_REAL_QTY = "SHOW_REAL_QTY";
        /// <summary>
        /// 字段 ITEM_SIZE 的数据库名
        /// </summary>
        public static string ITEM_SIZE = "ITEM_SIZE";
        /// <summary>
        /// 字段 UNIT 的数据库名
        /// </summary>
        public static string UNIT = "UNIT";
        /// <summary>
        /// 字段 BARCODE 的数据库名
        /// </summary>
        public static string BARCODE = "BARCODE";
        /// <summary>
        /// 字段 SHORT_CODE 的数据库名
        /// </summary>
        public static string SHORT_CODE = "SHORT_CODE";
        /// <summary>
        /// 字段 CUSTOM_CODE 的数据库名
        /// </summary>
        public static string CUSTOM_CODE = "CUSTOM_CODE";
        /// <summary>
        /// 字段 IS_DISCOUNT 的数据库名
        /// </summary>
        public static string IS_DISCOUNT = "IS_DISCOUNT";
        /// <summary>
        /// 字段 SHOW_SUB_AMT 的数据库名
        /// </summary>
        public static string SHOW_SUB_AMT = "SHOW_SUB_AMT";
        /// <summary>
        /// 字段 CATE_ID 的数据库名
        /// </summary>
        public static string CATE_ID = "CATE_ID";
        /// <summary>
        /// 字段 SUP_ID 的数据库名
        /// </summary>
        public static string SUP_ID = "SUP_ID";
        /// <summary>
        /// 字段 BRAND_ID 的数据库名
        /// </summary>
        public static string BRAND_ID = "BRAND_ID";
        /// <summary>
        /// 字段 IS_SELECT 的数据库名
        /// </summary>
        public static string IS_SELECT = "IS_SELECT";
    }
}
