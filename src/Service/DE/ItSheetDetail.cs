/*
 * Maps rows of the IT_SHEET_DETAIL table to an entity whose column metadata lives in attributes
 * read by the TWays ORM base class. Each column appears twice: once as a public static string
 * holding its name, for code that refers to columns by name, and once as a string property tagged
 * with a Field attribute giving type, caption, nullability, default and length. The properties
 * keep no storage of their own; every getter and setter calls the inherited Get and Set. Instances
 * are built empty, from one DataRow or from an array of rows. The two indexers set the inherited
 * RowIndex or CurrentRow and hand back the same object, so an expression such as detail[2].ItemId
 * chooses a row and reads a property in one step.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;
namespace Soldafen.Service.DE {
    /// <summary>
    /// The Table attribute ties the class to IT_SHEET_DETAIL; every Field Name below is a column of
    /// that table.
    /// </summary>
    [Table(Name = "IT_SHEET_DETAIL")]
    public class ItSheetDetail : BaseEntity<ItSheetDetail> {
		/// <summary>
		/// Each static field's value is exactly the Name of the matching Field attribute further
		/// down, so renaming a column means changing both the constant and the attribute or the two
		/// drift apart.
		/// </summary>
		public static string FLOW_ID = "FLOW_ID";//流水ID
		public static string ORDER_ID = "ORDER_ID";//顺序ID
		public static string MASTER_ID = "MASTER_ID";//主ID
		public static string ITEM_ID = "ITEM_ID";//商品ID
		public static string PLACE_ID = "PLACE_ID";//库位ID
		/// <summary>
		/// Quantities come in pairs: the plain column counts single units and the LARGE_ column
		/// counts cases, with SPEC giving units per case; nothing in this class converts between
		/// the two or checks that they agree.
		/// </summary>
		public static string ORDER_QTY = "ORDER_QTY";//到货数量
		public static string LARGE_ORDER_QTY = "LARGE_ORDER_QTY";//到货箱数
		/// <summary>
		/// ORGI, REAL, CHECK and SEND describe the same line at different stages, namely original,
		/// actual, checked and gift amounts, each again with a case-count twin.
		/// </summary>
		public static string ORGI_QTY = "ORGI_QTY";//原数量
		public static string LARGE_ORGI_QTY = "LARGE_ORGI_QTY";//原箱数
		public static string REAL_QTY = "REAL_QTY";//实际数量
		public static string LARGE_REAL_QTY = "LARGE_REAL_QTY";//实际箱数
		public static string CHECK_QTY = "CHECK_QTY";//核对数量
		public static string LARGE_CHECK_QTY = "LARGE_CHECK_QTY";//核对箱数
		public static string SEND_QTY = "SEND_QTY";//赠送数量
		public static string LARGE_SEND_QTY = "LARGE_SEND_QTY";//赠送箱数
		/// <summary>
		/// Prices follow the same pairing as quantities: the plain column is a per-unit price and
		/// the LARGE_ column the per-case price.
		/// </summary>
		public static string ORGI_PRICE = "ORGI_PRICE";//原价
		public static string LARGE_ORGI_PRICE = "LARGE_ORGI_PRICE";//原箱价
		public static string VALID_PRICE = "VALID_PRICE";//实价
		public static string LARGE_VALID_PRICE = "LARGE_VALID_PRICE";//实箱价
		public static string ACCT_PRICE = "ACCT_PRICE";//结算价
		public static string LARGE_ACCT_PRICE = "LARGE_ACCT_PRICE";//结算箱价
		public static string SALE_PRICE = "SALE_PRICE";//零售价
		public static string LARGE_SALE_PRICE = "LARGE_SALE_PRICE";//零售箱价
		public static string PARENT_FLOW_ID = "PARENT_FLOW_ID";//上级流水ID
		public static string PURCHASE_TAX = "PURCHASE_TAX";//进项税
		public static string SALES_TAX = "SALES_TAX";//销项税
		public static string SPEC = "SPEC";//箱装数
		/// <summary>
		/// The codes for this column and for PRICE_TYPE are only documented in these comments and
		/// the matching captions; the class itself holds them as plain strings without validation.
		/// </summary>
		public static string RETURN_TYPE = "RETURN_TYPE";//提成方式(0-按额,1-按量)
		public static string RETURN_RATE = "RETURN_RATE";//提成比例
		public static string SUP_ID = "SUP_ID";//主供应商ID
		public static string SUP_RATE = "SUP_RATE";//联营扣率
		public static string AVG_COST = "AVG_COST";//加权平均成本价
		public static string LARGE_AVG_COST = "LARGE_AVG_COST";//加权平均箱成本价
		/// <summary>
		/// The V_ columns keep the earlier weighted average cost next to the current AVG_COST pair.
		/// </summary>
		public static string V_AVG_COST = "V_AVG_COST";//原加权平均成本价
		public static string LARGE_V_AVG_COST = "LARGE_V_AVG_COST";//原加权平均箱成本价
		public static string MAKE_DATE = "MAKE_DATE";//生产日期
		public static string VALID_DATE = "VALID_DATE";//商品有效期
		public static string BATCH_CODE = "BATCH_CODE";//批号
		public static string PRICE_TYPE = "PRICE_TYPE";//价格类型(0-基准价,1-约定价,2-促销价)
		public static string MEMO = "MEMO";//备注
		public static string CREATE_BY = "CREATE_BY";//创建人
		public static string CREATE_DATE = "CREATE_DATE";//创建时间
		public static string UPDATE_BY = "UPDATE_BY";//修改人
		public static string UPDATE_DATE = "UPDATE_DATE";//修改时间
		public static string OTHER1 = "OTHER1";//其它1
		public static string OTHER2 = "OTHER2";//其它2
		public static string OTHER3 = "OTHER3";//其它3
		public static string NUM1 = "NUM1";//数字1
		public static string NUM2 = "NUM2";//数字2
		public static string NUM3 = "NUM3";//数字3
		/// <summary>
		/// From ITEM_CODE to PLACE_CODE the constants name item, style, colour, size and location
		/// columns that the attributes below flag as QueryOnlyCol.
		/// </summary>
		public static string ITEM_CODE = "ITEM_CODE";//商品货号
		public static string ITEM_NAME = "ITEM_NAME";//商品名称
		public static string ITEM_SIZE = "ITEM_SIZE";//包装规格
		public static string UNIT = "UNIT";//单位
		public static string CUSTOM_CODE = "CUSTOM_CODE";//自编码
		public static string BARCODE = "BARCODE";//条形码
		public static string SHORT_CODE = "SHORT_CODE";//助记码
		public static string SUP_ITEM_CODE = "SUP_ITEM_CODE";//供应商货号
		public static string COLOR_ID = "COLOR_ID";//颜色
		public static string SIZE_ID = "SIZE_ID";//尺码
		public static string STAND_PRICE = "STAND_PRICE";//吊牌价
		public static string STYLE_CODE = "STYLE_CODE";//款号代码
		public static string STYLE_NAME = "STYLE_NAME";//款号名称
		public static string COLOR_ID_EX = "COLOR_ID_EX";//颜色追加
		public static string SIZE_ID_EX = "SIZE_ID_EX";//尺码追加
		public static string PLACE_CODE = "PLACE_CODE";//库位


        /// <summary>
        /// Creates a detail with no row attached, for code that fills properties one by one.
        /// </summary>
        public ItSheetDetail() { }

		/// <summary>
		/// Hands a single DataRow to the base constructor without touching it here.
		/// </summary>
		public ItSheetDetail(DataRow drData) : base(drData) { }

		/// <summary>
		/// Hands an array of rows to the base constructor; the int indexer below sets the inherited
		/// RowIndex on this same instance.
		/// </summary>
		public ItSheetDetail(DataRow[] drcData) : base(drcData) { }


        /// <summary>
        /// FLOW_ID is the primary key and may not be null; though declared decimal it is exposed as
        /// text, so a key of 1001 travels as "1001" and parsing is left to callers.
        /// </summary>
        [Field(Name = "FLOW_ID", Caption = "流水ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string FlowId {
            // Get and Set take no column argument here; only the base class decides which column
            // and row they touch, so a copied property still needs its own Field attribute to
            // describe the new column.
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// ORDER_ID, MASTER_ID and ITEM_ID are non-nullable with no DefaultValue, so nothing in
        /// this metadata supplies a value for them.
        /// </summary>
        [Field(Name = "ORDER_ID", Caption = "顺序ID", DataType = typeof(decimal), Nullable = false)]
        public string OrderId {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(decimal), Nullable = false)]
        public string MasterId {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "ITEM_ID", Caption = "商品ID", DataType = typeof(decimal), Nullable = false)]
        public string ItemId {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// PLACE_ID is nullable, since its attribute omits Nullable = false; the readable location
        /// text sits separately in the query-only PLACE_CODE.
        /// </summary>
        [Field(Name = "PLACE_ID", Caption = "库位ID", DataType = typeof(decimal))]
        public string PlaceId {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Each quantity column is non-nullable with DefaultValue "0", written as text to match the
        /// string properties even though DataType is decimal.
        /// </summary>
        [Field(Name = "ORDER_QTY", Caption = "到货数量", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string OrderQty {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_ORDER_QTY", Caption = "到货箱数", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeOrderQty {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "ORGI_QTY", Caption = "原数量", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string OrgiQty {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_ORGI_QTY", Caption = "原箱数", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeOrgiQty {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "REAL_QTY", Caption = "实际数量", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string RealQty {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_REAL_QTY", Caption = "实际箱数", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeRealQty {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "CHECK_QTY", Caption = "核对数量", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string CheckQty {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_CHECK_QTY", Caption = "核对箱数", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeCheckQty {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// SEND_QTY and its case twin count free goods on the line, defaulting to zero like the
        /// other quantities.
        /// </summary>
        [Field(Name = "SEND_QTY", Caption = "赠送数量", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string SendQty {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_SEND_QTY", Caption = "赠送箱数", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeSendQty {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Price columns share the quantity pattern of non-nullable decimal with default "0", so an
        /// unset price reads as zero rather than empty where the default is applied.
        /// </summary>
        [Field(Name = "ORGI_PRICE", Caption = "原价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string OrgiPrice {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_ORGI_PRICE", Caption = "原箱价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeOrgiPrice {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "VALID_PRICE", Caption = "实价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string ValidPrice {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_VALID_PRICE", Caption = "实箱价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeValidPrice {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "ACCT_PRICE", Caption = "结算价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string AcctPrice {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_ACCT_PRICE", Caption = "结算箱价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeAcctPrice {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "SALE_PRICE", Caption = "零售价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string SalePrice {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_SALE_PRICE", Caption = "零售箱价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeSalePrice {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// PARENT_FLOW_ID is nullable, unlike FLOW_ID, so a line with no parent can leave it empty.
        /// </summary>
        [Field(Name = "PARENT_FLOW_ID", Caption = "上级流水ID", DataType = typeof(decimal))]
        public string ParentFlowId {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Both tax columns are non-nullable decimals defaulting to "0", kept per line rather than
        /// per sheet.
        /// </summary>
        [Field(Name = "PURCHASE_TAX", Caption = "进项税", DataType = typeof(decimal), Nullable = false,DefaultValue="0")]
        public string PurchaseTax {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "SALES_TAX", Caption = "销项税", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string SalesTax {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// SPEC is the only column here whose default is "1" rather than "0", so a line created
        /// without a case size counts one unit per case.
        /// </summary>
        [Field(Name = "SPEC", Caption = "箱装数", DataType = typeof(decimal), Nullable = false, DefaultValue = "1")]
        public string Spec {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// With the default "0", a new line takes the first listed code for this column.
        /// </summary>
        [Field(Name = "RETURN_TYPE", Caption = "提成方式(0-按额,1-按量)", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string ReturnType {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "RETURN_RATE", Caption = "提成比例", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string ReturnRate {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// SUP_ID must be present and has no default, the same rule as the item and master
        /// identifiers.
        /// </summary>
        [Field(Name = "SUP_ID", Caption = "主供应商ID", DataType = typeof(decimal), Nullable = false)]
        public string SupId {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// SUP_RATE is stored beside SUP_ID on each line, defaulting to zero.
        /// </summary>
        [Field(Name = "SUP_RATE", Caption = "联营扣率", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string SupRate {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "AVG_COST", Caption = "加权平均成本价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string AvgCost {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_AVG_COST", Caption = "加权平均箱成本价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeAvgCost {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// VAvgCost and LargeVAvgCost hold the earlier cost figures, so an update can compare them
        /// with AvgCost and LargeAvgCost.
        /// </summary>
        [Field(Name = "V_AVG_COST", Caption = "原加权平均成本价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string VAvgCost {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "LARGE_V_AVG_COST", Caption = "原加权平均箱成本价", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LargeVAvgCost {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Date columns declare DateTime yet surface as strings; MAKE_DATE and VALID_DATE are
        /// nullable while the audit dates below are not.
        /// </summary>
        [Field(Name = "MAKE_DATE", Caption = "生产日期", DataType = typeof(DateTime))]
        public string MakeDate {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "VALID_DATE", Caption = "商品有效期", DataType = typeof(DateTime))]
        public string ValidDate {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// BATCH_CODE gives no DataType, only MaxLength 100, marking it as free text unlike the
        /// numeric columns around it.
        /// </summary>
        [Field(Name = "BATCH_CODE", Caption = "批号", MaxLength = 100)]
        public string BatchCode {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// With the default "0", an unset price type takes the first code listed in its caption.
        /// </summary>
        [Field(Name = "PRICE_TYPE", Caption = "价格类型(0-基准价,1-约定价,2-促销价)", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string PriceType {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
        public string Memo {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// The four audit columns are all non-nullable with no default; the creator and updater
        /// columns are numeric, the timestamps DateTime.
        /// </summary>
        [Field(Name = "CREATE_BY", Caption = "创建人", DataType = typeof(decimal), Nullable = false)]
        public string CreateBy {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "CREATE_DATE", Caption = "创建时间", DataType = typeof(DateTime), Nullable = false)]
        public string CreateDate {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "UPDATE_BY", Caption = "修改人", DataType = typeof(decimal), Nullable = false)]
        public string UpdateBy {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "UPDATE_DATE", Caption = "修改时间", DataType = typeof(DateTime), Nullable = false)]
        public string UpdateDate {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// OTHER1 to OTHER3 are spare text columns of up to 100 characters, and NUM1 to NUM3 spare
        /// nullable decimals.
        /// </summary>
        [Field(Name = "OTHER1", Caption = "其它1", MaxLength = 100)]
        public string Other1 {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "OTHER2", Caption = "其它2", MaxLength = 100)]
        public string Other2 {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "OTHER3", Caption = "其它3", MaxLength = 100)]
        public string Other3 {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "NUM1", Caption = "数字1", DataType = typeof(decimal))]
        public string Num1 {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "NUM2", Caption = "数字2", DataType = typeof(decimal))]
        public string Num2 {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "NUM3", Caption = "数字3", DataType = typeof(decimal))]
        public string Num3 {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Every column from here to PLACE_CODE is flagged QueryOnlyCol, setting it apart in the
        /// attribute metadata from the stored detail columns above.
        /// </summary>
        [Field(Name = "ITEM_CODE", Caption = "商品货号", MaxLength = 50, QueryOnlyCol=true)]
        public string ItemCode {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "ITEM_NAME", Caption = "商品名称", MaxLength = 100, QueryOnlyCol = true)]
        public string ItemName {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "ITEM_SIZE", Caption = "包装规格", MaxLength = 100, QueryOnlyCol = true)]
        public string ItemSize {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// UNIT is declared decimal although its neighbours are text, so it holds a numeric code
        /// rather than a unit name.
        /// </summary>
        [Field(Name = "UNIT", Caption = "单位", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string Unit {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "CUSTOM_CODE", Caption = "自编码", MaxLength = 50, QueryOnlyCol = true)]
        public string CustomCode {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "BARCODE", Caption = "条形码", MaxLength = 50, QueryOnlyCol = true)]
        public string Barcode {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "SHORT_CODE", Caption = "助记码", MaxLength = 50, QueryOnlyCol = true)]
        public string ShortCode {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "SUP_ITEM_CODE", Caption = "供应商货号", MaxLength = 50, QueryOnlyCol = true)]
        public string SupItemCode {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "COLOR_ID", Caption = "颜色", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string ColorId {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "SIZE_ID", Caption = "尺码", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string SizeId {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// STAND_PRICE is the only query-only column with a DefaultValue, "0".
        /// </summary>
        [Field(Name = "STAND_PRICE", Caption = "吊牌价", DataType = typeof(decimal), DefaultValue="0", QueryOnlyCol = true)]
        public string StandPrice {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "STYLE_CODE", Caption = "款号代码", MaxLength = 50, QueryOnlyCol = true)]
        public string StyleCode {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "STYLE_NAME", Caption = "款号名称", MaxLength = 100, QueryOnlyCol = true)]
        public string StyleName {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// COLOR_ID_EX and SIZE_ID_EX are numeric like COLOR_ID and SIZE_ID and sit next to them as
        /// separate query-only columns.
        /// </summary>
        [Field(Name = "COLOR_ID_EX", Caption = "颜色追加", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string ColorIdEx {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "SIZE_ID_EX", Caption = "尺码追加", DataType = typeof(decimal), QueryOnlyCol = true)]
        public string SizeIdEx {
            get { return Get(); }
            set { Set(value); }
        }

        [Field(Name = "PLACE_CODE", Caption = "库位", MaxLength = 100, QueryOnlyCol = true)]
        public string PlaceCode {
            get { return Get(); }
            set { Set(value); }
        }
		/// <summary>
		/// Returns this instance, not a copy, so after var a = d[0]; var b = d[1]; both a and b are
		/// one object whose RowIndex is 1; read the wanted properties right after indexing.
		/// </summary>
		public ItSheetDetail this[int i] {
			get {
				// RowIndex is set before the return so that any property read chained onto the
				// indexer runs after the change.
				RowIndex = i;
				return this;
			}
		}

		/// <summary>
		/// Like the int indexer, this sets state on the shared instance and returns it, so two
		/// results taken with different rows point at one object carrying the last row set.
		/// </summary>
		public ItSheetDetail this[DataRow drData] {
			get {
				// CurrentRow is assigned before returning so a chained property access follows the
				// change.
				CurrentRow = drData;
				return this;
			}
		}

    }
}
