/*
 * Maps rows of the DT_PREPARE_DETAIL table onto a typed entity built on TWays.Core.BaseEntity.
 * Each property is tied to a column by the Name in its Field attribute and reads or writes through
 * the base class's Get and Set. Every property is a string whatever DataType the attribute
 * declares, so callers convert numbers and dates themselves. An instance can be built over one
 * DataRow or an array of rows. The two indexers move that same instance to another row rather than
 * creating a new one, and the static strings at the end repeat column names for use in code.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
	/// [DT_PREPARE_DETAIL]
	/// 备货清单
	/// </summary>
	[Table(Name = "DT_PREPARE_DETAIL")]
	public class DtPrepareDetail : TWays.Core.BaseEntity<DtPrepareDetail> 
	{
		#region 初始化
		/// <summary>
		/// Builds an entity with no row supplied; what backing storage exists then is decided by
		/// the base constructor.
		/// </summary>
		public DtPrepareDetail()
            : base()
		{
		}
			
		/// <summary>
		/// Hands a single existing DataRow to the base constructor, for an entity over a row
		/// already loaded, such as one from a query result.
		/// </summary>
		public DtPrepareDetail(DataRow drData) : base(drData)
		{
		}
			
		/// <summary>
		/// Hands an array of rows to the base constructor; setting RowIndex through the int indexer
		/// below is the shown way to move between them.
		/// </summary>
		public DtPrepareDetail(DataRow[] drcData) : base(drcData)
		{
		}
			
		/// <summary>
		/// Positions the entity on row i by setting RowIndex and returns this same instance, not a
		/// new object. After var a = e[0]; var b = e[1]; both a and b are one object sitting on row
		/// 1, so read what is needed from one row before indexing again.
		/// </summary>
		public DtPrepareDetail this[int i]
		{
		    get
		    {
		        // No bounds check is made here; what an index outside the rows does is up to
		        // RowIndex in the base class.
		        RowIndex = i;
		        return this;
		    }
		}
			
		/// <summary>
		/// Points the entity at any DataRow by setting CurrentRow, again returning the same
		/// instance. Keeping a reference from entity[rowA] and then indexing with rowB leaves both
		/// references on rowB.
		/// </summary>
		public DtPrepareDetail this[DataRow drData]
		{
		    get
		    {
		        // Nothing here checks that drData has this table's columns or comes from the rows
		        // given to the constructor.
		        CurrentRow = drData;
		        return this;
		    }
		}
		#endregion
		#region 字段
		/// <summary>流水ID</summary>
		[Field(Name = "FLOW_ID", 
			Caption = "流水ID", 
			DataType = typeof(decimal), 
			Nullable = false, 
			IsPrimaryKey = true)]
		public string FlowId
		{
			// Declared as the decimal primary key but surfaced as a string, like every property
			// here. Get and Set take no column name, so the Field attribute above is the only
			// visible link between this property and FLOW_ID.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>顺序ID</summary>
		[Field(Name = "ORDER_ID", 
			Caption = "顺序ID", 
			DataType = typeof(decimal), 
			Nullable = false )]
		public string OrderId
		{
			// ORDER_ID is a separate non-null decimal from FLOW_ID, and unlike the quantity
			// columns below it has no DefaultValue; the class assigns neither id itself.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>主ID</summary>
		[Field(Name = "MASTER_ID", 
			Caption = "主ID", 
			DataType = typeof(decimal), 
			Nullable = false )]
		public string MasterId
		{
			// Non-null decimal with no DefaultValue, like ORG_ID and ITEM_ID that follow.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>组织ID</summary>
		[Field(Name = "ORG_ID", 
			Caption = "组织ID", 
			DataType = typeof(decimal), 
			Nullable = false )]
		public string OrgId
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>商品ID</summary>
		[Field(Name = "ITEM_ID", 
			Caption = "商品ID", 
			DataType = typeof(decimal), 
			Nullable = false )]
		public string ItemId
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>到货数量</summary>
		[Field(Name = "ORDER_QTY", 
			Caption = "到货数量", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string OrderQty
		{
			// Quantities come in pairs, a unit amount and a LARGE_ box amount (captions 到货数量 and
			// 到货箱数). Nothing in this class computes one from the other or checks either against
			// Spec, so any relation between them is left to callers.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>到货箱数</summary>
		[Field(Name = "LARGE_ORDER_QTY", 
			Caption = "到货箱数", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeOrderQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>原数量</summary>
		[Field(Name = "ORGI_QTY", 
			Caption = "原数量", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string OrgiQty
		{
			// The ORGI_ pair holds the original amounts per the captions 原数量 and 原箱数; like every
			// quantity pair above and below, both are non-null with default "0".
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>原箱数</summary>
		[Field(Name = "LARGE_ORGI_QTY", 
			Caption = "原箱数", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeOrgiQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>实际数量</summary>
		[Field(Name = "REAL_QTY", 
			Caption = "实际数量", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string RealQty
		{
			// The REAL_ pair holds the actual amounts per the captions 实际数量 and 实际箱数.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>实际箱数</summary>
		[Field(Name = "LARGE_REAL_QTY", 
			Caption = "实际箱数", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeRealQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>已配货数量</summary>
		[Field(Name = "TRANS_QTY", 
			Caption = "已配货数量", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string TransQty
		{
			// The TRANS_ pair holds the amount already distributed (已配货); nothing here caps it
			// against REAL_QTY or ORDER_QTY.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>已配货箱数</summary>
		[Field(Name = "LARGE_TRANS_QTY", 
			Caption = "已配货箱数", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeTransQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>核对数量</summary>
		[Field(Name = "CHECK_QTY", 
			Caption = "核对数量", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string CheckQty
		{
			// The CHECK_ pair holds the checked amounts (核对).
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>核对箱数</summary>
		[Field(Name = "LARGE_CHECK_QTY", 
			Caption = "核对箱数", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeCheckQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>赠送数量</summary>
		[Field(Name = "SEND_QTY", 
			Caption = "赠送数量", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string SendQty
		{
			// The SEND_ pair holds gift amounts (赠送) as a separate pair of columns.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>赠送箱数</summary>
		[Field(Name = "LARGE_SEND_QTY", 
			Caption = "赠送箱数", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeSendQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>原价</summary>
		[Field(Name = "ORGI_PRICE", 
			Caption = "原价", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string OrgiPrice
		{
			// Prices follow the same unit/box pairing as the quantities: ORGI_, VALID_, SALE_ and
			// TRANS_ each have a LARGE_ counterpart, and all eight are non-null decimals
			// defaulting to "0". No box price is derived from a unit price here.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>原箱价</summary>
		[Field(Name = "LARGE_ORGI_PRICE", 
			Caption = "原箱价", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeOrgiPrice
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>实价</summary>
		[Field(Name = "VALID_PRICE", 
			Caption = "实价", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string ValidPrice
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>实箱价</summary>
		[Field(Name = "LARGE_VALID_PRICE", 
			Caption = "实箱价", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeValidPrice
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>零售价</summary>
		[Field(Name = "SALE_PRICE", 
			Caption = "零售价", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string SalePrice
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>零售箱价</summary>
		[Field(Name = "LARGE_SALE_PRICE", 
			Caption = "零售箱价", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeSalePrice
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>配送价</summary>
		[Field(Name = "TRANS_PRICE", 
			Caption = "配送价", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string TransPrice
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>配送箱价</summary>
		[Field(Name = "LARGE_TRANS_PRICE", 
			Caption = "配送箱价", 
			DataType = typeof(decimal), 
			Nullable = false , 
			DefaultValue = "0")]
		public string LargeTransPrice
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>上级流水ID</summary>
		[Field(Name = "PARENT_FLOW_ID", 
			Caption = "上级流水ID", 
			DataType = typeof(decimal))]
		public string ParentFlowId
		{
			// The first field that leaves Nullable unset, and every field from here to the end of
			// the class does the same.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>税率</summary>
		[Field(Name = "TAX", 
			Caption = "税率", 
			DataType = typeof(decimal), 
			DefaultValue = "0")]
		public string Tax
		{
			// Tax rate, defaulting to "0"; whether it holds a fraction or a percent is not fixed
			// by this class.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>箱装数</summary>
		[Field(Name = "SPEC", 
			Caption = "箱装数", 
			DataType = typeof(decimal), 
			DefaultValue = "1")]
		public string Spec
		{
			// Caption 箱装数 gives units per box. Unlike the other numeric defaults it is "1", so the
			// declared default never supplies a zero units-per-box figure.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>提成比例</summary>
		[Field(Name = "RETURN_RATE", 
			Caption = "提成比例", 
			DataType = typeof(decimal), 
			DefaultValue = "0")]
		public string ReturnRate
		{
			// Commission ratio per caption 提成比例, defaulting to "0"; as with Tax, its scale is not
			// fixed here.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>加权平均成本价</summary>
		[Field(Name = "AVG_COST", 
			Caption = "加权平均成本价", 
			DataType = typeof(decimal), 
			DefaultValue = "0")]
		public string AvgCost
		{
			// Weighted average cost per unit, with LARGE_AVG_COST beside it per box. Both default
			// to "0" and are not computed here.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>加权平均箱成本价</summary>
		[Field(Name = "LARGE_AVG_COST", 
			Caption = "加权平均箱成本价", 
			DataType = typeof(decimal), 
			DefaultValue = "0")]
		public string LargeAvgCost
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>原加权平均成本价</summary>
		[Field(Name = "V_AVG_COST", 
			Caption = "原加权平均成本价", 
			DataType = typeof(decimal), 
			DefaultValue = "0")]
		public string VAvgCost
		{
			// The V_ pair holds the earlier weighted average costs per the caption 原加权平均成本价;
			// nothing here copies AVG_COST into it before a change.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>原加权平均箱成本价</summary>
		[Field(Name = "LARGE_V_AVG_COST", 
			Caption = "原加权平均箱成本价", 
			DataType = typeof(decimal), 
			DefaultValue = "0")]
		public string LargeVAvgCost
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>商品有效期</summary>
		[Field(Name = "VALID_DATE", 
			Caption = "商品有效期", 
			DataType = typeof(DateTime))]
		public string ValidDate
		{
			// Declared DateTime but surfaced as a string, so its text form depends on how the base
			// Get renders dates. Parse before comparing, since text order need not match date
			// order.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>批号</summary>
		[Field(Name = "BATCH_CODE", 
			Caption = "批号", 
			MaxLength = 100  )]
		public string BatchCode
		{
			// MaxLength 100 is only declared in the attribute; the setter passes the value
			// straight to Set without trimming or checking length.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>备注</summary>
		[Field(Name = "MEMO", 
			Caption = "备注", 
			MaxLength = 200  )]
		public string Memo
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>创建人</summary>
		[Field(Name = "CREATE_BY", 
			Caption = "创建人", 
			DataType = typeof(decimal))]
		public string CreateBy
		{
			// Audit columns: creator and updater are decimal ids and the two times are DateTime.
			// This class fills none of them in.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>创建时间</summary>
		[Field(Name = "CREATE_DATE", 
			Caption = "创建时间", 
			DataType = typeof(DateTime))]
		public string CreateDate
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>修改人</summary>
		[Field(Name = "UPDATE_BY", 
			Caption = "修改人", 
			DataType = typeof(decimal))]
		public string UpdateBy
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>修改时间</summary>
		[Field(Name = "UPDATE_DATE", 
			Caption = "修改时间", 
			DataType = typeof(DateTime))]
		public string UpdateDate
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>其它1</summary>
		[Field(Name = "OTHER1", 
			Caption = "其它1", 
			MaxLength = 100  )]
		public string Other1
		{
			// OTHER1 to OTHER3 are text up to 100 characters, and NUM1 to NUM3 are decimals; this
			// class gives none of them a meaning.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>其它2</summary>
		[Field(Name = "OTHER2", 
			Caption = "其它2", 
			MaxLength = 100  )]
		public string Other2
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>其它3</summary>
		[Field(Name = "OTHER3", 
			Caption = "其它3", 
			MaxLength = 100  )]
		public string Other3
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>数字1</summary>
		[Field(Name = "NUM1", 
			Caption = "数字1", 
			DataType = typeof(decimal))]
		public string Num1
		{
			// The NUM fields have no DefaultValue, unlike the quantity and price columns.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>数字2</summary>
		[Field(Name = "NUM2", 
			Caption = "数字2", 
			DataType = typeof(decimal))]
		public string Num2
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>数字3</summary>
		[Field(Name = "NUM3", 
			Caption = "数字3", 
			DataType = typeof(decimal))]
		public string Num3
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>商品货号</summary>
		[Field(Name = "ITEM_CODE", 
			Caption = "商品货号", 
			MaxLength = 50,
			QueryOnlyCol = true )]
		public string ItemCode
		{
			// From here on every field sets QueryOnlyCol = true, and no field above does. What the
			// flag changes is decided by the ORM code that reads the attribute.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>商品名称</summary>
		[Field(Name = "ITEM_NAME", 
			Caption = "商品名称", 
			MaxLength = 100,
			QueryOnlyCol = true )]
		public string ItemName
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>包装规格</summary>
		[Field(Name = "ITEM_SIZE", 
			Caption = "包装规格", 
			MaxLength = 100,
			QueryOnlyCol = true )]
		public string ItemSize
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>单位</summary>
		[Field(Name = "UNIT", 
			Caption = "单位", 
			DataType = typeof(decimal),
			QueryOnlyCol = true )]
		public string Unit
		{
			// Unit is declared decimal, so it holds a number rather than text, unlike ITEM_SIZE
			// above.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>自编码</summary>
		[Field(Name = "CUSTOM_CODE", 
			Caption = "自编码", 
			MaxLength = 50,
			QueryOnlyCol = true )]
		public string CustomCode
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>条形码</summary>
		[Field(Name = "BARCODE", 
			Caption = "条形码", 
			MaxLength = 50,
			QueryOnlyCol = true )]
		public string Barcode
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>助记码</summary>
		[Field(Name = "SHORT_CODE", 
			Caption = "助记码", 
			MaxLength = 50,
			QueryOnlyCol = true )]
		public string ShortCode
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>供应商货号</summary>
		[Field(Name = "SUP_ITEM_CODE", 
			Caption = "供应商货号", 
			MaxLength = 50,
			QueryOnlyCol = true )]
		public string SupItemCode
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>库位名称</summary>
		[Field(Name = "PLACE_NAME", 
			Caption = "库位名称", 
			MaxLength = 100,
			QueryOnlyCol = true )]
		public string PlaceName
		{
			// Storage location name (库位名称), text up to 100 characters.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>组织代码</summary>
		[Field(Name = "ORG_CODE", 
			Caption = "组织代码", 
			MaxLength = 50,
			QueryOnlyCol = true )]
		public string OrgCode
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>组织名称</summary>
		[Field(Name = "ORG_NAME", 
			Caption = "组织名称", 
			MaxLength = 100,
			QueryOnlyCol = true )]
		public string OrgName
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>可用库存</summary>
		[Field(Name = "ROUTE_QTY", 
			Caption = "可用库存", 
			DataType = typeof(decimal),
			QueryOnlyCol = true , 
			DefaultValue = "0")]
		public string RouteQty
		{
			// Caption 可用库存 (available stock), as opposed to STOCK_QTY below with caption 实际库存
			// (actual stock); both default to "0".
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>实际库存</summary>
		[Field(Name = "STOCK_QTY", 
			Caption = "实际库存", 
			DataType = typeof(decimal),
			QueryOnlyCol = true , 
			DefaultValue = "0")]
		public string StockQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>颜色</summary>
		[Field(Name = "COLOR_ID", 
			Caption = "颜色", 
			DataType = typeof(decimal),
			QueryOnlyCol = true )]
		public string ColorId
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>尺码</summary>
		[Field(Name = "SIZE_ID", 
			Caption = "尺码", 
			DataType = typeof(decimal),
			QueryOnlyCol = true )]
		public string SizeId
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>是否警示</summary>
		[Field(Name = "IS_ALERT", 
			Caption = "是否警示", 
			DataType = typeof(decimal),
			QueryOnlyCol = true , 
			DefaultValue = "0")]
		public string IsAlert
		{
			// A decimal flag defaulting to "0"; this class does not define what non-zero values
			// mean.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>销售数量</summary>
		[Field(Name = "SALE_QTY", 
			Caption = "销售数量", 
			DataType = typeof(decimal),
			QueryOnlyCol = true , 
			DefaultValue = "0")]
		public string SaleQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>在途数量</summary>
		[Field(Name = "IN_TRANS_QTY", 
			Caption = "在途数量", 
			DataType = typeof(decimal),
			QueryOnlyCol = true , 
			DefaultValue = "0")]
		public string InTransQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>库存上限</summary>
		[Field(Name = "MAX_QTY", 
			Caption = "库存上限", 
			DataType = typeof(decimal),
			QueryOnlyCol = true , 
			DefaultValue = "0")]
		public string MaxQty
		{
			// MAX_QTY and MIN_QTY are the stock upper and lower limits per their captions; nothing
			// here keeps MIN_QTY at or below MAX_QTY.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>库存下限</summary>
		[Field(Name = "MIN_QTY", 
			Caption = "库存下限", 
			DataType = typeof(decimal),
			QueryOnlyCol = true , 
			DefaultValue = "0")]
		public string MinQty
		{
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>差异数量</summary>
		[Field(Name = "DIFF_QTY", 
			Caption = "差异数量", 
			DataType = typeof(decimal),
			QueryOnlyCol = true , 
			DefaultValue = "0")]
		public string DiffQty
		{
			// A difference figure defaulting to "0"; nothing here computes it from the other
			// quantities.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>吊牌价</summary>
		[Field(Name = "STAND_PRICE", 
			Caption = "吊牌价", 
			DataType = typeof(decimal),
			DefaultValue = "0",
			QueryOnlyCol = true )]
		public string StandPrice
		{
			// Tag price per caption 吊牌价; unlike the earlier price columns it is a QueryOnlyCol
			// field and leaves Nullable unset.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>款号代码</summary>
		[Field(Name = "STYLE_CODE", 
			Caption = "款号代码", 
			MaxLength = 50,
			QueryOnlyCol = true )]
		public string StyleCode
		{
			// Style code and name are text up to 50 and 100 characters, the last two QueryOnlyCol
			// fields.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>款号名称</summary>
		[Field(Name = "STYLE_NAME", 
			Caption = "款号名称", 
			MaxLength = 100,
			QueryOnlyCol = true )]
		public string StyleName
		{
			get{ return Get(); }
			set { Set(value); }
		}
		#endregion


		#region 表名和字段名
		/// <summary>
		/// Column names as static strings, each equal to the Name in the matching Field attribute.
		/// Nothing links the two, so renaming a column means changing both. These are static
		/// fields, not const, so they cannot be used as switch case labels or attribute arguments.
		/// </summary>
		public static string FLOW_ID = "FLOW_ID";
		public static string ORDER_ID = "ORDER_ID";
		public static string MASTER_ID = "MASTER_ID";
		public static string ORG_ID = "ORG_ID";
		public static string ITEM_ID = "ITEM_ID";
		public static string ORDER_QTY = "ORDER_QTY";
		public static string LARGE_ORDER_QTY = "LARGE_ORDER_QTY";
		public static string ORGI_QTY = "ORGI_QTY";
		public static string LARGE_ORGI_QTY = "LARGE_ORGI_QTY";
		public static string REAL_QTY = "REAL_QTY";
		public static string LARGE_REAL_QTY = "LARGE_REAL_QTY";
		public static string TRANS_QTY = "TRANS_QTY";
		public static string LARGE_TRANS_QTY = "LARGE_TRANS_QTY";
		public static string CHECK_QTY = "CHECK_QTY";
		public static string LARGE_CHECK_QTY = "LARGE_CHECK_QTY";
		public static string SEND_QTY = "SEND_QTY";
		public static string LARGE_SEND_QTY = "LARGE_SEND_QTY";
		public static string ORGI_PRICE = "ORGI_PRICE";
		public static string LARGE_ORGI_PRICE = "LARGE_ORGI_PRICE";
		public static string VALID_PRICE = "VALID_PRICE";
		public static string LARGE_VALID_PRICE = "LARGE_VALID_PRICE";
		public static string SALE_PRICE = "SALE_PRICE";
		public static string LARGE_SALE_PRICE = "LARGE_SALE_PRICE";
		public static string TRANS_PRICE = "TRANS_PRICE";
		public static string LARGE_TRANS_PRICE = "LARGE_TRANS_PRICE";
		/// <summary>
		/// PARENT_FLOW_ID names the column behind ParentFlowId, the first column whose attribute
		/// leaves Nullable unset.
		/// </summary>
		public static string PARENT_FLOW_ID = "PARENT_FLOW_ID";
		public static string TAX = "TAX";
		public static string SPEC = "SPEC";
		public static string RETURN_RATE = "RETURN_RATE";
		public static string AVG_COST = "AVG_COST";
		public static string LARGE_AVG_COST = "LARGE_AVG_COST";
		public static string V_AVG_COST = "V_AVG_COST";
		public static string LARGE_V_AVG_COST = "LARGE_V_AVG_COST";
		public static string VALID_DATE = "VALID_DATE";
		public static string BATCH_CODE = "BATCH_CODE";
		public static string MEMO = "MEMO";
		public static string CREATE_BY = "CREATE_BY";
		public static string CREATE_DATE = "CREATE_DATE";
		public static string UPDATE_BY = "UPDATE_BY";
		public static string UPDATE_DATE = "UPDATE_DATE";
		public static string OTHER1 = "OTHER1";
		public static string OTHER2 = "OTHER2";
		public static string OTHER3 = "OTHER3";
		public static string NUM1 = "NUM1";
		public static string NUM2 = "NUM2";
		public static string NUM3 = "NUM3";
		/// <summary>
		/// Names from ITEM_CODE onward belong to the fields marked QueryOnlyCol.
		/// </summary>
		public static string ITEM_CODE = "ITEM_CODE";
		public static string ITEM_NAME = "ITEM_NAME";
		public static string ITEM_SIZE = "ITEM_SIZE";
		public static string UNIT = "UNIT";
		public static string CUSTOM_CODE = "CUSTOM_CODE";
		public static string BARCODE = "BARCODE";
		public static string SHORT_CODE = "SHORT_CODE";
		public static string SUP_ITEM_CODE = "SUP_ITEM_CODE";
		public static string PLACE_NAME = "PLACE_NAME";
		public static string ORG_CODE = "ORG_CODE";
		public static string ORG_NAME = "ORG_NAME";
		public static string ROUTE_QTY = "ROUTE_QTY";
		public static string STOCK_QTY = "STOCK_QTY";
		public static string COLOR_ID = "COLOR_ID";
		public static string SIZE_ID = "SIZE_ID";
		public static string STAND_PRICE = "STAND_PRICE";
		public static string STYLE_CODE = "STYLE_CODE";
		public static string STYLE_NAME = "STYLE_NAME";
		#endregion
	}
}
