/*
 * Wraps rows of the DT_SHEET_DETAIL table in typed string properties. BaseEntity's parameterless
 * Get and Set store the values, and each property's Field attribute gives its column name, type,
 * length, nullability and default. The first block maps the table's own columns: keys, piece and
 * LARGE_ quantity and price pairs, costs, dates, batch, audit and price-change fields. From GbCode
 * on, every attribute carries QueryOnlyCol = true, which marks the item, place, organisation,
 * stock, colour, size and style columns apart from the table's own. The indexers pick the current
 * row by position or by reference and return the same object, so the row is selected before a
 * property is read. The static name fields repeat every column name but list GB_CODE last, so
 * lookups should go by name, not position.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
    /// <summary>
    /// 单据明细 DtSheetDetail类
    /// </summary>
    [Table(Name = "DT_SHEET_DETAIL")]
    public class DtSheetDetail : BaseEntity<DtSheetDetail>
    {
        #region PK

        /// <summary>
        /// Parameterless form: this class attaches no row, so anything read before a row is set
        /// depends on BaseEntity alone.
        /// </summary>
        public DtSheetDetail() { }
        /// <summary>
        /// Hands a single DataRow to the base constructor with no null check here.
        /// </summary>
        public DtSheetDetail(DataRow drData) : base(drData) { }
        /// <summary>
        /// Hands a row array to BaseEntity as given. Empty or null arrays are not rejected in this
        /// class, and the int indexer is how callers move between the rows.
        /// </summary>
        public DtSheetDetail(DataRow[] drcData) : base(drcData) { }

        /// <summary>
        /// Assigns RowIndex and returns this, not a new object, so the position persists on the
        /// shared instance after the call. Each later property access reads whichever row was last
        /// selected. This indexer does not range-check i.
        /// </summary>
        public DtSheetDetail this[int i]
        {
            get { RowIndex = i; return this; }
        }
        /// <summary>
        /// Sets CurrentRow to the given row and returns the same instance. Like the int indexer, it
        /// mutates shared state, so code passing the entity around should reselect a row before
        /// reading.
        /// </summary>
        public DtSheetDetail this[DataRow drData]
        {
            get { CurrentRow = drData; return this; }
        }

        /// <summary>
        /// 流水ID
        /// </summary>
        [Field(Name = "FLOW_ID", Caption = "流水ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string FlowId
        {
            // FLOW_ID is the only IsPrimaryKey column, so this table is keyed by one column. The
            // column is a non-nullable decimal, but this property moves it as text. Neither
            // accessor names its column; that lookup happens inside BaseEntity.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 顺序ID
        /// </summary>
        [Field(Name = "ORDER_ID", Caption = "顺序ID", DataType = typeof(decimal), Nullable = false)]
        public string OrderId
        {
            // ORDER_ID is non-nullable but not part of the key, so two rows with the same ORDER_ID
            // are not ruled out by the attributes here.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 主ID
        /// </summary>
        [Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(decimal), Nullable = false)]
        public string MasterId
        {
            // MASTER_ID is one of four non-nullable columns in this table, with FLOW_ID, ORDER_ID
            // and ITEM_ID.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 商品ID
        /// </summary>
        [Field(Name = "ITEM_ID", Caption = "商品ID", DataType = typeof(decimal), Nullable = false)]
        public string ItemId
        {
            // ITEM_ID is required, while PLACE_ID below may be null. A row must name an item but
            // need not name a place.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 库位ID
        /// </summary>
        [Field(Name = "PLACE_ID", Caption = "库位ID", DataType = typeof(decimal))]
        public string PlaceId
        {
            // PLACE_ID is the only place column that belongs to the table itself. PLACE_NAME and
            // PLACE_CODE further down are QueryOnlyCol, so saving a row carries the id and not the
            // name or code.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 到货数量
        /// </summary>
        [Field(Name = "ORDER_QTY", Caption = "到货数量", DataType = typeof(decimal), DefaultValue = "0")]
        public string OrderQty
        {
            // ORDER_QTY begins the quantity pairs. ORDER, ORGI, REAL, CHECK and SEND each have a
            // matching LARGE_ column, and all ten default to "0". Each setter writes only its own
            // column, so setting a piece quantity leaves its LARGE_ partner as it was.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 到货箱数
        /// </summary>
        [Field(Name = "LARGE_ORDER_QTY", Caption = "到货箱数", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeOrderQty
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 原数量
        /// </summary>
        [Field(Name = "ORGI_QTY", Caption = "原数量", DataType = typeof(decimal), DefaultValue = "0")]
        public string OrgiQty
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 原箱数
        /// </summary>
        [Field(Name = "LARGE_ORGI_QTY", Caption = "原箱数", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeOrgiQty
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 实际数量
        /// </summary>
        [Field(Name = "REAL_QTY", Caption = "实际数量", DataType = typeof(decimal), DefaultValue = "0")]
        public string RealQty
        {
            // REAL_QTY and LARGE_REAL_QTY are separate stored values like the other pairs. Nothing
            // in this class computes one from the other or from SPEC.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 实际箱数
        /// </summary>
        [Field(Name = "LARGE_REAL_QTY", Caption = "实际箱数", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeRealQty
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 核对数量
        /// </summary>
        [Field(Name = "CHECK_QTY", Caption = "核对数量", DataType = typeof(decimal), DefaultValue = "0")]
        public string CheckQty
        {
            // CHECK_QTY belongs to the table itself, whereas CURR_CHECK_QTY and DIFF_QTY further
            // down are QueryOnlyCol and are not among the table's own columns.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 核对箱数
        /// </summary>
        [Field(Name = "LARGE_CHECK_QTY", Caption = "核对箱数", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeCheckQty
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 赠送数量
        /// </summary>
        [Field(Name = "SEND_QTY", Caption = "赠送数量", DataType = typeof(decimal), DefaultValue = "0")]
        public string SendQty
        {
            // SEND_QTY and LARGE_SEND_QTY default to "0" like the other quantities, so an unset
            // value falls back to a zero default rather than null under the attribute.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 赠送箱数
        /// </summary>
        [Field(Name = "LARGE_SEND_QTY", Caption = "赠送箱数", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeSendQty
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 原价
        /// </summary>
        [Field(Name = "ORGI_PRICE", Caption = "原价", DataType = typeof(decimal), DefaultValue = "0")]
        public string OrgiPrice
        {
            // ORGI_PRICE begins the price pairs. ORGI, VALID, SALE and TRANS each have a LARGE_
            // column, every one declared decimal with default "0". As with the quantities, the
            // setters write one column each, so keeping a price and its LARGE_ twin consistent is
            // up to the caller.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 原箱价
        /// </summary>
        [Field(Name = "LARGE_ORGI_PRICE", Caption = "原箱价", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeOrgiPrice
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 实价
        /// </summary>
        [Field(Name = "VALID_PRICE", Caption = "实价", DataType = typeof(decimal), DefaultValue = "0")]
        public string ValidPrice
        {
            // VALID_PRICE and LARGE_VALID_PRICE are stored independently of ORGI_PRICE. Setting
            // one price column here does not touch IS_MODIFY_PRICE or BEFORE_MODIFY_PRICE.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 实箱价
        /// </summary>
        [Field(Name = "LARGE_VALID_PRICE", Caption = "实箱价", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeValidPrice
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 零售价
        /// </summary>
        [Field(Name = "SALE_PRICE", Caption = "零售价", DataType = typeof(decimal), DefaultValue = "0")]
        public string SalePrice
        {
            // SALE_PRICE and its LARGE_ partner are table columns. STAND_PRICE, further down, is
            // the only price column flagged QueryOnlyCol.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 零售箱价
        /// </summary>
        [Field(Name = "LARGE_SALE_PRICE", Caption = "零售箱价", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeSalePrice
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 配送价
        /// </summary>
        [Field(Name = "TRANS_PRICE", Caption = "配送价", DataType = typeof(decimal), DefaultValue = "0")]
        public string TransPrice
        {
            // TRANS_PRICE and LARGE_TRANS_PRICE close the price pairs; like the others, they are
            // moved as strings with a declared default of "0".
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 配送箱价
        /// </summary>
        [Field(Name = "LARGE_TRANS_PRICE", Caption = "配送箱价", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeTransPrice
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 上级流水ID
        /// </summary>
        [Field(Name = "PARENT_FLOW_ID", Caption = "上级流水ID", DataType = typeof(decimal))]
        public string ParentFlowId
        {
            // PARENT_FLOW_ID is an optional decimal with no DefaultValue, unlike the price and
            // quantity columns around it. The attributes give it no link to FLOW_ID, and nothing
            // in this class checks it.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 税率
        /// </summary>
        [Field(Name = "TAX", Caption = "税率", DataType = typeof(decimal), DefaultValue = "0")]
        public string Tax
        {
            // TAX defaults to "0" and, like every numeric column here, is read and written as
            // text, so rate arithmetic needs parsing outside this class.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 箱装数
        /// </summary>
        [Field(Name = "SPEC", Caption = "箱装数", DataType = typeof(decimal), DefaultValue = "1")]
        public string Spec
        {
            // SPEC is the only column in this file whose DefaultValue is "1"; every other declared
            // default is "0".
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 提成比例
        /// </summary>
        [Field(Name = "RETURN_RATE", Caption = "提成比例", DataType = typeof(decimal), DefaultValue = "0")]
        public string ReturnRate
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 加权平均成本价
        /// </summary>
        [Field(Name = "AVG_COST", Caption = "加权平均成本价", DataType = typeof(decimal), DefaultValue = "0")]
        public string AvgCost
        {
            // AVG_COST, LARGE_AVG_COST, V_AVG_COST and LARGE_V_AVG_COST form two more pairs with
            // default "0". Each is a plain stored value here and is not derived from the quantity
            // or price columns.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 加权平均箱成本价
        /// </summary>
        [Field(Name = "LARGE_AVG_COST", Caption = "加权平均箱成本价", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeAvgCost
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 原加权平均成本价
        /// </summary>
        [Field(Name = "V_AVG_COST", Caption = "原加权平均成本价", DataType = typeof(decimal), DefaultValue = "0")]
        public string VAvgCost
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 原加权平均箱成本价
        /// </summary>
        [Field(Name = "LARGE_V_AVG_COST", Caption = "原加权平均箱成本价", DataType = typeof(decimal), DefaultValue = "0")]
        public string LargeVAvgCost
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 商品有效期
        /// </summary>
        [Field(Name = "VALID_DATE", Caption = "商品有效期", DataType = typeof(DateTime))]
        public string ValidDate
        {
            // VALID_DATE is declared DateTime but passed as a string. No format is applied in this
            // class, so the date's text is whatever BaseEntity gives and accepts.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 批号
        /// </summary>
        [Field(Name = "BATCH_CODE", Caption = "批号", MaxLength = 100)]
        public string BatchCode
        {
            // BATCH_CODE allows 100 characters and may be null. The length limit is only declared
            // in the attribute; the setter forwards any string.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
        public string Memo
        {
            // MEMO allows 200 characters, twice the 100 allowed for BATCH_CODE and OTHER1 to
            // OTHER3.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 创建人
        /// </summary>
        [Field(Name = "CREATE_BY", Caption = "创建人", DataType = typeof(decimal))]
        public string CreateBy
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Field(Name = "CREATE_DATE", Caption = "创建时间", DataType = typeof(DateTime))]
        public string CreateDate
        {
            // CREATE_DATE and UPDATE_DATE are DateTime columns handled as text, like VALID_DATE.
            // CREATE_BY and UPDATE_BY are decimals, also moved as strings.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        [Field(Name = "UPDATE_BY", Caption = "修改人", DataType = typeof(decimal))]
        public string UpdateBy
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Field(Name = "UPDATE_DATE", Caption = "修改时间", DataType = typeof(DateTime))]
        public string UpdateDate
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 其它1
        /// </summary>
        [Field(Name = "OTHER1", Caption = "其它1", MaxLength = 100)]
        public string Other1
        {
            // OTHER1 to OTHER3 are optional 100-character text columns with no default.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 其它2
        /// </summary>
        [Field(Name = "OTHER2", Caption = "其它2", MaxLength = 100)]
        public string Other2
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 其它3
        /// </summary>
        [Field(Name = "OTHER3", Caption = "其它3", MaxLength = 100)]
        public string Other3
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 数字1
        /// </summary>
        [Field(Name = "NUM1", Caption = "数字1", DataType = typeof(decimal))]
        public string Num1
        {
            // NUM1 to NUM3 are optional decimals with no DefaultValue, unlike most numeric columns
            // in this table.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 数字2
        /// </summary>
        [Field(Name = "NUM2", Caption = "数字2", DataType = typeof(decimal))]
        public string Num2
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 数字3
        /// </summary>
        [Field(Name = "NUM3", Caption = "数字3", DataType = typeof(decimal))]
        public string Num3
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 是否修改过价格
        /// </summary>
        [Field(Name = "IS_MODIFY_PRICE", Caption = "是否修改过价格", DataType = typeof(decimal), DefaultValue = "0")]
        public string IsModifyPrice
        {
            // The flag is a decimal column defaulting to "0" rather than a boolean, and this
            // property returns it as a string. Callers therefore test it by its text or after
            // parsing.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 修改前价格
        /// </summary>
        [Field(Name = "BEFORE_MODIFY_PRICE", Caption = "修改前价格", DataType = typeof(decimal), DefaultValue = "0")]
        public string BeforeModifyPrice
        {
            // BEFORE_MODIFY_PRICE and BEFORE_MODIFY_QTY change only when set directly. No price or
            // quantity setter in this class copies the old value into them.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 修改前数量
        /// </summary>
        [Field(Name = "BEFORE_MODIFY_QTY", Caption = "修改前数量", DataType = typeof(decimal), DefaultValue = "0")]
        public string BeforeModifyQty
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 国标码
        /// </summary>
        [Field(Name = "GB_CODE", Caption = "国标码", MaxLength = 100, QueryOnlyCol = true)]
        public string GbCode
        {
            // First QueryOnlyCol column; every property from here to the end has that flag and
            // none above it does. In the static name list, GB_CODE sits last instead of here.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 商品货号
        /// </summary>
        [Field(Name = "ITEM_CODE", Caption = "商品货号", MaxLength = 50, QueryOnlyCol = true)]
        public string ItemCode
        {
            // ITEM_CODE and ITEM_NAME are query-only. ITEM_ID stays the table's stored link to the
            // item, so changing these texts on a row does not change which item the row names.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 商品名称
        /// </summary>
        [Field(Name = "ITEM_NAME", Caption = "商品名称", MaxLength = 100, QueryOnlyCol = true)]
        public string ItemName
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 包装规格
        /// </summary>
        [Field(Name = "ITEM_SIZE", Caption = "包装规格", MaxLength = 100, QueryOnlyCol = true)]
        public string ItemSize
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 单位
        /// </summary>
        [Field(Name = "UNIT", Caption = "单位", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string Unit
        {
            // UNIT is declared decimal, not text, although it sits among the item's text columns;
            // like the rest, it is returned as a string.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 自编码
        /// </summary>
        [Field(Name = "CUSTOM_CODE", Caption = "自编码", MaxLength = 50, QueryOnlyCol = true)]
        public string CustomCode
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 条形码
        /// </summary>
        [Field(Name = "BARCODE", Caption = "条形码", MaxLength = 50, QueryOnlyCol = true)]
        public string Barcode
        {
            // BARCODE, SHORT_CODE and CUSTOM_CODE share a 50-character limit, half that of
            // ITEM_NAME.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 助记码
        /// </summary>
        [Field(Name = "SHORT_CODE", Caption = "助记码", MaxLength = 50, QueryOnlyCol = true)]
        public string ShortCode
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 供应商货号
        /// </summary>
        [Field(Name = "SUP_ITEM_CODE", Caption = "供应商货号", MaxLength = 50, QueryOnlyCol = true)]
        public string SupItemCode
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 库位名称
        /// </summary>
        [Field(Name = "PLACE_NAME", Caption = "库位名称", MaxLength = 100, QueryOnlyCol = true)]
        public string PlaceName
        {
            // PLACE_NAME is query-only, whereas PLACE_ID near the top is a table column.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 差异数量
        /// </summary>
        [Field(Name = "DIFF_QTY", Caption = "差异数量", DataType = typeof(decimal), QueryOnlyCol = true, DefaultValue = "0")]
        public string DiffQty
        {
            // DIFF_QTY is query-only with default "0", so it is not among the table's own columns,
            // unlike CHECK_QTY.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 当前核对数量
        /// </summary>
        [Field(Name = "CURR_CHECK_QTY", Caption = "当前核对数量", DataType = typeof(decimal), QueryOnlyCol = true, DefaultValue = "0")]
        public string CurrCheckQty
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 组织ID
        /// </summary>
        [Field(Name = "ORG_ID", Caption = "组织ID", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string OrgId
        {
            // ORG_ID, ORG_CODE and ORG_NAME are all query-only; the table's own columns include no
            // organisation field.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 组织代码
        /// </summary>
        [Field(Name = "ORG_CODE", Caption = "组织代码", MaxLength = 50, QueryOnlyCol = true)]
        public string OrgCode
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 组织名称
        /// </summary>
        [Field(Name = "ORG_NAME", Caption = "组织名称", MaxLength = 100, QueryOnlyCol = true)]
        public string OrgName
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 可用库存
        /// </summary>
        [Field(Name = "ROUTE_QTY", Caption = "可用库存", DataType = typeof(decimal), QueryOnlyCol = true, DefaultValue = "0")]
        public string RouteQty
        {
            // ROUTE_QTY and STOCK_QTY are query-only quantities with default "0", kept apart from
            // the table's own quantity pairs.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 实际库存
        /// </summary>
        [Field(Name = "STOCK_QTY", Caption = "实际库存", DataType = typeof(decimal), QueryOnlyCol = true, DefaultValue = "0")]
        public string StockQty
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 颜色
        /// </summary>
        [Field(Name = "COLOR_ID", Caption = "颜色", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string ColorId
        {
            // COLOR_ID and SIZE_ID are query-only decimals, each followed by its code and name
            // columns.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 颜色编码
        /// </summary>
        [Field(Name = "COLOR_CODE", Caption = "颜色编码", MaxLength = 50, QueryOnlyCol = true)]
        public string ColorCode
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 颜色名称
        /// </summary>
        [Field(Name = "COLOR_NAME", Caption = "颜色名称", MaxLength = 100, QueryOnlyCol = true)]
        public string ColorName
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 尺码
        /// </summary>
        [Field(Name = "SIZE_ID", Caption = "尺码", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string SizeId
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 尺码编码
        /// </summary>
        [Field(Name = "SIZE_CODE", Caption = "尺码编码", MaxLength = 50, QueryOnlyCol = true)]
        public string SizeCode
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 尺码名称
        /// </summary>
        [Field(Name = "SIZE_NAME", Caption = "尺码名称", MaxLength = 1000, QueryOnlyCol = true)]
        public string SizeName
        {
            // SIZE_NAME allows 1000 characters, ten times the 100 allowed for COLOR_NAME,
            // STYLE_NAME and the other name columns.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 吊牌价
        /// </summary>
        [Field(Name = "STAND_PRICE", Caption = "吊牌价", DataType = typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
        public string StandPrice
        {
            // STAND_PRICE is the only price column marked QueryOnlyCol; unlike the table's price
            // pairs, it has no LARGE_ partner.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 款ID
        /// </summary>
        [Field(Name = "STYLE_ID", Caption = "款ID", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string StyleId
        {
            // STYLE_ID, STYLE_CODE and STYLE_NAME are query-only, like the colour and size
            // columns.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 款号代码
        /// </summary>
        [Field(Name = "STYLE_CODE", Caption = "款号代码", MaxLength = 50, QueryOnlyCol = true)]
        public string StyleCode
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 款号名称
        /// </summary>
        [Field(Name = "STYLE_NAME", Caption = "款号名称", MaxLength = 100, QueryOnlyCol = true)]
        public string StyleName
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 库位编码
        /// </summary>
        [Field(Name = "PLACE_CODE", Caption = "库位编码", MaxLength = 100, QueryOnlyCol = true)]
        public string PlaceCode
        {
            // Last property; its static name field sits just before GB_CODE at the end of the name
            // list. PLACE_CODE allows 100 characters, as PLACE_NAME does.
            get { return base.Get(); }
            set { base.Set(value); }
        }

        #endregion
        
        #region 列名

        // 流水ID
        public static string FLOW_ID = "FLOW_ID";

        // 顺序ID
        public static string ORDER_ID = "ORDER_ID";

        // 主ID
        public static string MASTER_ID = "MASTER_ID";

        // 商品ID
        public static string ITEM_ID = "ITEM_ID";

        // 库位ID
        public static string PLACE_ID = "PLACE_ID";

        // 到货数量
        public static string ORDER_QTY = "ORDER_QTY";

        // 到货箱数
        public static string LARGE_ORDER_QTY = "LARGE_ORDER_QTY";

        // 原数量
        public static string ORGI_QTY = "ORGI_QTY";

        // 原箱数
        public static string LARGE_ORGI_QTY = "LARGE_ORGI_QTY";

        // 实际数量
        public static string REAL_QTY = "REAL_QTY";

        // 实际箱数
        public static string LARGE_REAL_QTY = "LARGE_REAL_QTY";

        // 核对数量
        public static string CHECK_QTY = "CHECK_QTY";

        // 核对箱数
        public static string LARGE_CHECK_QTY = "LARGE_CHECK_QTY";

        // 赠送数量
        public static string SEND_QTY = "SEND_QTY";

        // 赠送箱数
        public static string LARGE_SEND_QTY = "LARGE_SEND_QTY";

        // 原价
        public static string ORGI_PRICE = "ORGI_PRICE";

        // 原箱价
        public static string LARGE_ORGI_PRICE = "LARGE_ORGI_PRICE";

        // 实价
        public static string VALID_PRICE = "VALID_PRICE";

        // 实箱价
        public static string LARGE_VALID_PRICE = "LARGE_VALID_PRICE";

        // 零售价
        public static string SALE_PRICE = "SALE_PRICE";

        // 零售箱价
        public static string LARGE_SALE_PRICE = "LARGE_SALE_PRICE";

        // 配送价
        public static string TRANS_PRICE = "TRANS_PRICE";

        // 配送箱价
        public static string LARGE_TRANS_PRICE = "LARGE_TRANS_PRICE";

        // 上级流水ID
        public static string PARENT_FLOW_ID = "PARENT_FLOW_ID";

        // 税率
        public static string TAX = "TAX";

        // 箱装数
        public static string SPEC = "SPEC";

        // 提成比例
        public static string RETURN_RATE = "RETURN_RATE";

        // 加权平均成本价
        public static string AVG_COST = "AVG_COST";

        // 加权平均箱成本价
        public static string LARGE_AVG_COST = "LARGE_AVG_COST";

        // 原加权平均成本价
        public static string V_AVG_COST = "V_AVG_COST";

        // 原加权平均箱成本价
        public static string LARGE_V_AVG_COST = "LARGE_V_AVG_COST";

        // 商品有效期
        public static string VALID_DATE = "VALID_DATE";

        // 批号
        public static string BATCH_CODE = "BATCH_CODE";

        // 备注
        public static string MEMO = "MEMO";

        // 创建人
        public static string CREATE_BY = "CREATE_BY";

        // 创建时间
        public static string CREATE_DATE = "CREATE_DATE";

        // 修改人
        public static string UPDATE_BY = "UPDATE_BY";

        // 修改时间
        public static string UPDATE_DATE = "UPDATE_DATE";

        // 其它1
        public static string OTHER1 = "OTHER1";

        // 其它2
        public static string OTHER2 = "OTHER2";

        // 其它3
        public static string OTHER3 = "OTHER3";

        // 数字1
        public static string NUM1 = "NUM1";

        // 数字2
        public static string NUM2 = "NUM2";

        // 数字3
        public static string NUM3 = "NUM3";

        // 是否修改过价格
        public static string IS_MODIFY_PRICE = "IS_MODIFY_PRICE";

        // 修改前价格
        public static string BEFORE_MODIFY_PRICE = "BEFORE_MODIFY_PRICE";

        // 修改前数量
        public static string BEFORE_MODIFY_QTY = "BEFORE_MODIFY_QTY";

        // 商品货号
        public static string ITEM_CODE = "ITEM_CODE";

        // 商品名称
        public static string ITEM_NAME = "ITEM_NAME";

        // 包装规格
        public static string ITEM_SIZE = "ITEM_SIZE";

        // 单位
        public static string UNIT = "UNIT";

        // 自编码
        public static string CUSTOM_CODE = "CUSTOM_CODE";

        // 条形码
        public static string BARCODE = "BARCODE";

        // 助记码
        public static string SHORT_CODE = "SHORT_CODE";

        // 供应商货号
        public static string SUP_ITEM_CODE = "SUP_ITEM_CODE";

        // 库位名称
        public static string PLACE_NAME = "PLACE_NAME";

        // 差异数量
        public static string DIFF_QTY = "DIFF_QTY";

        // 当前核对数量
        public static string CURR_CHECK_QTY = "CURR_CHECK_QTY";

        // 组织ID
        public static string ORG_ID = "ORG_ID";

        // 组织代码
        public static string ORG_CODE = "ORG_CODE";

        // 组织名称
        public static string ORG_NAME = "ORG_NAME";

        // 可用库存
        public static string ROUTE_QTY = "ROUTE_QTY";

        // 实际库存
        public static string STOCK_QTY = "STOCK_QTY";

        // 颜色
        public static string COLOR_ID = "COLOR_ID";

        // 颜色编码
        public static string COLOR_CODE = "COLOR_CODE";

        // 颜色名称
        public static string COLOR_NAME = "COLOR_NAME";

        // 尺码
        public static string SIZE_ID = "SIZE_ID";

        // 尺码编码
        public static string SIZE_CODE = "SIZE_CODE";

        // 尺码名称
        public static string SIZE_NAME = "SIZE_NAME";

        // 吊牌价
        public static string STAND_PRICE = "STAND_PRICE";

        // 款ID
        public static string STYLE_ID = "STYLE_ID";

        // 款号代码
        public static string STYLE_CODE = "STYLE_CODE";

        // 款号名称
        public static string STYLE_NAME = "STYLE_NAME";

        // 库位编码
        public static string PLACE_CODE = "PLACE_CODE";

        // 国标码
        public static string GB_CODE = "GB_CODE";
        #endregion
    }
}
