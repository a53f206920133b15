/*
 * Maps one detail row of the OT_ELMORDERN_DETAIL table onto an entity whose properties each read
 * and write through the inherited Get and Set, with the Field attributes declaring each column's
 * name, type, nullability, length and default. Every property is typed string, whatever its
 * DataType says, so numeric and date values cross this boundary as text. The two indexers move a
 * shared cursor inside the one instance, either by position in the rows it was built from or to an
 * explicit DataRow, and later property reads and writes act on that row.
 */
using System;
using System.Data;
using TWays.Core.ORM;
using TWays.Core;


namespace Soldafen.Service.DBAccess.OnlineOrder.DE{
	/// <summary>
	/// OtElmordernDetail Entity.
	/// 
	/// 推广订单商品明细
	/// </summary>
	[Table(Name="OT_ELMORDERN_DETAIL")]
	public class OtElmordernDetail:BaseEntity<OtElmordernDetail>{

		#region Constructors/Indexer/Current Row
		/// <summary>
		/// Creates an entity with no row supplied; all setup is left to the base constructor.
		/// </summary>
		public OtElmordernDetail():base(){}

		/// <summary>
		/// Wraps a single DataRow, which becomes the row the properties read from and write to.
		/// </summary>
		public OtElmordernDetail(DataRow drData):base(drData){}
		
		/// <summary>
		/// Wraps several rows at once; the int indexer then selects which of them the properties
		/// act on.
		/// </summary>
		public OtElmordernDetail(DataRow[] drcData):base(drcData){}

		/// <summary>
		/// Sets RowIndex on this same instance and returns it, so no new object is made: after var
		/// a = e[0]; var b = e[1]; both a and b are the same object positioned on row 1, and
		/// reading a.ItemId yields row 1's value. Read the values you need before moving the index
		/// again.
		/// </summary>
		public OtElmordernDetail this[int i]{ 
			get{ 
				base.RowIndex=i; 
				return this;
			}
		}

		/// <summary>
		/// Points the shared cursor at the given row by assigning CurrentRow and returns this
		/// instance, so earlier references obtained through either indexer follow the move as well.
		/// </summary>
		public OtElmordernDetail this[DataRow drData]{ 
			get{
				this.CurrentRow=drData;
				return this;
			}			
		}
		#endregion
	
		#region Model

		/// <summary>
		/// 流水ID
		/// </summary>
		[Field(Name="FLOW_ID",Caption="流水ID",DataType=typeof(decimal),Nullable=false,IsPrimaryKey=true)]
		public string FlowId{
			// The getter and setter pass no column name; the Field attribute above ties this
			// property to FLOW_ID, which is the table's primary key and is declared non-nullable
			// decimal even though the property carries a string.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 单据顺序ID
		/// </summary>
		[Field(Name="ORDER_ID",Caption="单据顺序ID",DataType=typeof(decimal),Nullable=false)]
		public string OrderId{
			// A non-nullable decimal column exposed as a string; callers must parse it before
			// doing arithmetic or comparisons on it.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 主ID
		/// </summary>
		[Field(Name="MASTER_ID",Caption="主ID",DataType=typeof(decimal),Nullable=false)]
		public string MasterId{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 平台商品ID
		/// </summary>
		[Field(Name="BAIDU_PRODUCT_ID",Caption="平台商品ID",MaxLength=50)]
		public string BaiduProductId{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 子订单Id
		/// </summary>
		[Field(Name="SUB_BIZ_ORDER_ID",Caption="子订单Id",MaxLength=50)]
		public string SubBizOrderId{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 商品ID
		/// </summary>
		[Field(Name="ITEM_ID",Caption="商品ID",DataType=typeof(decimal),Nullable=false)]
		public string ItemId{
			// ItemId is the numeric, non-nullable item key, separate from the text ItemCode and
			// CustomCode columns further down.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 实际数量
		/// </summary>
		[Field(Name="REAL_QTY",Caption="实际数量",DataType=typeof(decimal),DefaultValue="0")]
		public string RealQty{
			// Quantity and price columns such as this one declare DefaultValue "0" on the
			// attribute; the property itself adds no conversion or default handling.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 实际箱数
		/// </summary>
		[Field(Name="LARGE_REAL_QTY",Caption="实际箱数",DataType=typeof(decimal),DefaultValue="0")]
		public string LargeRealQty{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 实价
		/// </summary>
		[Field(Name="VALID_PRICE",Caption="实价",DataType=typeof(decimal),DefaultValue="0")]
		public string ValidPrice{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 实箱价
		/// </summary>
		[Field(Name="LARGE_VALID_PRICE",Caption="实箱价",DataType=typeof(decimal),DefaultValue="0")]
		public string LargeValidPrice{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 备注
		/// </summary>
		[Field(Name="MEMO",Caption="备注",MaxLength=200)]
		public string Memo{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 创建人
		/// </summary>
		[Field(Name="CREATE_BY",Caption="创建人",DataType=typeof(decimal))]
		public string CreateBy{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 创建日期
		/// </summary>
		[Field(Name="CREATE_DATE",Caption="创建日期",DataType=typeof(DateTime))]
		public string CreateDate{
			// A DateTime column surfaced as a string, so its text form depends on how the stored
			// value is converted; parse it rather than comparing the text.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 修改人
		/// </summary>
		[Field(Name="UPDATE_BY",Caption="修改人",DataType=typeof(decimal))]
		public string UpdateBy{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 修改日期
		/// </summary>
		[Field(Name="UPDATE_DATE",Caption="修改日期",DataType=typeof(DateTime))]
		public string UpdateDate{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 商品状态
		/// </summary>
		[Field(Name="STATUS",Caption="商品状态",DataType=typeof(decimal))]
		public string Status{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 实付金额
		/// </summary>
		[Field(Name="PAY_AMT",Caption="实付金额",DataType=typeof(decimal),DefaultValue="0")]
		public string PayAmt{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 是否为赠品
		/// </summary>
		[Field(Name="IS_GIFT",Caption="是否为赠品",DataType=typeof(decimal))]
		public string IsGift{
			// A decimal column used as a yes/no flag, read and written as a string like the other
			// columns.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 真实价格
		/// </summary>
		[Field(Name="REAL_PRICE",Caption="真实价格",DataType=typeof(decimal),DefaultValue="0")]
		public string RealPrice{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 销售数量
		/// </summary>
		[Field(Name="SALE_QTY",Caption="销售数量",DataType=typeof(decimal),DefaultValue="0")]
		public string SaleQty{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 是否换货
		/// </summary>
		[Field(Name="IS_BARTERING",Caption="是否换货",DataType=typeof(decimal),DefaultValue="0")]
		public string IsBartering{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 上级流水ID
		/// </summary>
		[Field(Name="PARENT_FLOW_ID",Caption="上级流水ID",DataType=typeof(decimal))]
		public string ParentFlowId{
			// Holds another row's FLOW_ID value as a decimal column with no default and nullable,
			// so it may be empty.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 商品货号
		/// </summary>
		[Field(Name="ITEM_CODE",Caption="商品货号",MaxLength=50,QueryOnlyCol=true)]
		public string ItemCode{
			// From here through SalePrice every column carries QueryOnlyCol=true, unlike all the
			// columns above.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 商品名称
		/// </summary>
		[Field(Name="ITEM_NAME",Caption="商品名称",MaxLength=200,QueryOnlyCol=true)]
		public string ItemName{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		///  订单ID
		/// </summary>
		[Field(Name="ORDER_ID_N",Caption=" 订单ID",MaxLength=50,QueryOnlyCol=true)]
		public string OrderIdN{
			// Distinct from OrderId: this ORDER_ID_N column is a text value of up to 50 characters
			// flagged QueryOnlyCol, while ORDER_ID is a non-nullable decimal.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 退款申请时间
		/// </summary>
		[Field(Name="APPLY_TIME",Caption="退款申请时间",DataType=typeof(DateTime),QueryOnlyCol=true)]
		public string ApplyTime{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 自编码
		/// </summary>
		[Field(Name="CUSTOM_CODE",Caption="自编码",MaxLength=50,QueryOnlyCol=true)]
		public string CustomCode{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 单据号
		/// </summary>
		[Field(Name="SHEET_CODE",Caption="单据号",MaxLength=50,QueryOnlyCol=true)]
		public string SheetCode{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 箱装数
		/// </summary>
		[Field(Name="SPEC",Caption="箱装数",DataType=typeof(decimal),DefaultValue="1",QueryOnlyCol=true)]
		public string Spec{
			// The only column whose declared default is 1 rather than 0.
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 销项税
		/// </summary>
		[Field(Name="SALES_TAX",Caption="销项税",DataType=typeof(decimal),DefaultValue="0",QueryOnlyCol=true)]
		public string SalesTax{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 提成比例
		/// </summary>
		[Field(Name="RETURN_RATE",Caption="提成比例",DataType=typeof(decimal),DefaultValue="0",QueryOnlyCol=true)]
		public string ReturnRate{
			get{return Get(); }
			set{Set(value);}
		}

		/// <summary>
		/// 销售价
		/// </summary>
		[Field(Name="SALE_PRICE",Caption="销售价",DataType=typeof(decimal),QueryOnlyCol=true)]
		public string SalePrice{
			get{return Get(); }
			set{Set(value);}
		}
		#endregion

		#region Column Names
		/// <summary>
		/// Each constant repeats a Field Name string from the attributes above, so renaming a
		/// column means changing both the attribute and its constant here.
		/// </summary>
		public static string FLOW_ID = "FLOW_ID";
		public static string ORDER_ID = "ORDER_ID";
		public static string MASTER_ID = "MASTER_ID";
		public static string BAIDU_PRODUCT_ID = "BAIDU_PRODUCT_ID";
		public static string SUB_BIZ_ORDER_ID = "SUB_BIZ_ORDER_ID";
		public static string ITEM_ID = "ITEM_ID";
		public static string REAL_QTY = "REAL_QTY";
		public static string LARGE_REAL_QTY = "LARGE_REAL_QTY";
		public static string VALID_PRICE = "VALID_PRICE";
		public static string LARGE_VALID_PRICE = "LARGE_VALID_PRICE";
		public static string MEMO = "MEMO";
		public static string CREATE_BY = "CREATE_BY";
		public static string CREATE_DATE = "CREATE_DATE";
		public static string UPDATE_BY = "UPDATE_BY";
		public static string UPDATE_DATE = "UPDATE_DATE";
		public static string STATUS = "STATUS";
		public static string PAY_AMT = "PAY_AMT";
		public static string IS_GIFT = "IS_GIFT";
		public static string REAL_PRICE = "REAL_PRICE";
		public static string SALE_QTY = "SALE_QTY";
		public static string IS_BARTERING = "IS_BARTERING";
		public static string PARENT_FLOW_ID = "PARENT_FLOW_ID";
		public static string ITEM_CODE = "ITEM_CODE";
		public static string ITEM_NAME = "ITEM_NAME";
		public static string ORDER_ID_N = "ORDER_ID_N";
		public static string APPLY_TIME = "APPLY_TIME";
		public static string CUSTOM_CODE = "CUSTOM_CODE";
		public static string SHEET_CODE = "SHEET_CODE";
		public static string SPEC = "SPEC";
		public static string SALES_TAX = "SALES_TAX";
		public static string RETURN_RATE = "RETURN_RATE";
		public static string SALE_PRICE = "SALE_PRICE";
		#endregion

	}
}
