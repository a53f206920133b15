/*
 * Defines the ORM entity for table BM_BASE_CODE, with one string property per column and a
 * matching static column-name constant. The entity holds a set of rows and one current-row cursor
 * shared by every property: the two indexers move that cursor and return the same instance, and
 * each property then reads or writes through base.Get() or base.Set() against whichever row is
 * current. Four columns are flagged QueryOnlyCol; they carry values returned by queries alongside
 * the table's own columns.
 */
using TWays.Core;
using TWays.Core.ORM;
 
using System.Data;
namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
	/// <summary>
	/// TableAttribute binds the class to BM_BASE_CODE. Each FieldAttribute Name below must match a
	/// real column, and each one is repeated in the Column Name constants at the end of the class.
	/// </summary>
	[TableAttribute(Name="BM_BASE_CODE")]
	public class BmBaseCode: BaseEntity<BmBaseCode>
	{
		#region Constructor

		/// <summary>
		/// 构造函数
		/// </summary>
		public BmBaseCode()
			: base() { }
		/// <summary>
		/// 数据集单行数据构造函数
		/// </summary>
		/// <param name="drData">数据集单行数据</param>
		public BmBaseCode(DataRow drData)
			: base(drData) { }
		/// <summary>
		/// 数据集单行数据构造函数
		/// </summary>
		/// <param name="drData">数据集单行数据</param>
		public BmBaseCode(DataRow[] drcData)
			: base(drcData) { }

		#endregion

		#region Public Property
		
		/// <summary>
		/// 当前记录索引，默认为0
		/// </summary>
        public new BmBaseCode this[int i]
		{
			// Sets the base RowIndex and hands back this same object rather than a copy. After
			// entity[2].CodeName, the cursor stays on row 2 for every later property access until
			// something moves it again.
			get 
            {
                // The index is passed through unchecked here, so range handling is whatever
                // RowIndex does with it.
                RowIndex = i;
                return this;
            }
        }
		/// <summary>
		/// 指定DataRow，自动加入EntitySet
		/// </summary>
        public new BmBaseCode this[DataRow drData]
        {
            // Points the shared cursor at the given DataRow and returns this, so
            // entity[dr].CodeCode reads that row's CODE_CODE.
            get 
			{
				// Every indexer call overwrites CurrentRow, so two callers that use the same
				// instance move the same cursor.
				base.CurrentRow = drData;
				return this;
            }
        }


		#endregion
		

		/// <summary>
		/// 基础代码ID
		/// </summary>
		[FieldAttribute(Name="CODE_ID",Caption="基础代码ID",DataType=typeof(decimal),Nullable=false,IsPrimaryKey=true)]
		public string CodeId
		{
			// DebuggerStepThrough makes the debugger step over these one-line accessors. The
			// attribute declares CODE_ID as decimal and as primary key, while the property is
			// string and the getter is a plain (string) cast of base.Get().
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 基础代码类型ID
		/// </summary>
		[FieldAttribute(Name="TYPE_ID",Caption="基础代码类型ID",DataType=typeof(decimal),Nullable=false)]
		public string TypeId
		{
			// TYPE_ID is declared decimal and non-nullable but is exposed as string, the same
			// pattern as CodeId.
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 基础代码编码
		/// </summary>
		[FieldAttribute(Name="CODE_CODE",Caption="基础代码编码",MaxLength=50,Nullable=false)]
		public string CodeCode
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 基础代码名称
		/// </summary>
		[FieldAttribute(Name="CODE_NAME",Caption="基础代码名称",MaxLength=200,Nullable=false)]
		public string CodeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 过滤
		/// </summary>
		[FieldAttribute(Name="FILTER",Caption="过滤",MaxLength=200)]
		public string Filter
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 状态
		/// </summary>
		[FieldAttribute(Name="STATUS",Caption="状态",DataType=typeof(decimal),Nullable=false,DefaultValue="1")]
		public string Status
		{
			// STATUS declares DefaultValue "1" as a string, matching the string property type
			// rather than the decimal DataType.
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 是否可见
		/// </summary>
		[FieldAttribute(Name="IS_VISIBLE",Caption="是否可见",DataType=typeof(decimal),Nullable=false,DefaultValue="1")]
		public string IsVisible
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 是否默认记录
		/// </summary>
		[FieldAttribute(Name="IS_DEFAULT",Caption="是否默认记录",DataType=typeof(decimal),Nullable=false,DefaultValue="0")]
		public string IsDefault
		{
			// IS_DEFAULT defaults to "0", while STATUS and IS_VISIBLE default to "1".
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 比率
		/// </summary>
		[FieldAttribute(Name="RATE",Caption="比率",DataType=typeof(decimal),DefaultValue="1")]
		public string Rate
		{
			// RATE is the only decimal column here with a default ("1") and no Nullable=false, so
			// it may be left empty.
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 备注
		/// </summary>
		[FieldAttribute(Name="MEMO",Caption="备注",MaxLength=200)]
		public string Memo
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 创建者
		/// </summary>
		[FieldAttribute(Name="CREATE_BY",Caption="创建者",DataType=typeof(decimal))]
		public string CreateBy
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 创建时间
		/// </summary>
		[FieldAttribute(Name="CREATE_DATE",Caption="创建时间",DataType=typeof(System.DateTime))]
		public string CreateDate
		{
			// CREATE_DATE is declared as DateTime in the attribute but is read and written as a
			// string through the same cast.
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 修改者
		/// </summary>
		[FieldAttribute(Name="UPDATE_BY",Caption="修改者",DataType=typeof(decimal))]
		public string UpdateBy
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 修改时间
		/// </summary>
		[FieldAttribute(Name="UPDATE_DATE",Caption="修改时间",DataType=typeof(System.DateTime))]
		public string UpdateDate
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 是否积分
		/// </summary>
		[FieldAttribute(Name="NUM1",Caption="是否积分",DataType=typeof(decimal))]
		public string Num1
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 类型代码 - 用于查询返回列
		/// </summary>
		[FieldAttribute(Name="TYPE_CODE",Caption="类型代码",MaxLength=50,QueryOnlyCol = true)]
		public string TypeCode
		{
			// TYPE_CODE and the three properties after it are marked QueryOnlyCol, which sets them
			// apart from the stored columns above.
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 类型名称 - 用于查询返回列
		/// </summary>
		[FieldAttribute(Name="TYPE_NAME",Caption="类型名称",MaxLength=100,QueryOnlyCol = true)]
		public string TypeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 外币付款方式状态 - 用于查询返回列
		/// </summary>
		[FieldAttribute(Name="CRY_STATUS",Caption="外币付款方式状态",DataType=typeof(decimal),DefaultValue="1",QueryOnlyCol = true)]
		public string CryStatus
		{
			// CRY_STATUS is query-only yet still declares a decimal DataType and a default of "1",
			// as IS_INVOICE does.
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		/// <summary>
		/// 是否开票 - 用于查询返回列
		/// </summary>
		[FieldAttribute(Name="IS_INVOICE",Caption="是否开票",DataType=typeof(decimal),DefaultValue="1",QueryOnlyCol = true)]
		public string IsInvoice
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return (string)base.Get();}
			[System.Diagnostics.DebuggerStepThrough]
			set { base.Set(value); }
		}

		#region Column Name

		/// <summary>
		/// These constants repeat the FieldAttribute names so callers can index DataRow columns by
		/// name, as in row[BmBaseCode.CODE_ID]. They are plain static fields, not const, so
		/// renaming a column means editing both the attribute and this string.
		/// </summary>
		public static string CODE_ID = "CODE_ID";
		public static string TYPE_ID = "TYPE_ID";
		public static string CODE_CODE = "CODE_CODE";
		public static string CODE_NAME = "CODE_NAME";
		public static string FILTER = "FILTER";
		public static string STATUS = "STATUS";
		public static string IS_VISIBLE = "IS_VISIBLE";
		public static string IS_DEFAULT = "IS_DEFAULT";
		public static string RATE = "RATE";
		public static string MEMO = "MEMO";
		public static string CREATE_BY = "CREATE_BY";
		public static string CREATE_DATE = "CREATE_DATE";
		public static string UPDATE_BY = "UPDATE_BY";
		public static string UPDATE_DATE = "UPDATE_DATE";
		public static string NUM1 = "NUM1";
		public static string TYPE_CODE = "TYPE_CODE";
		public static string TYPE_NAME = "TYPE_NAME";
		public static string CRY_STATUS = "CRY_STATUS";
		public static string IS_INVOICE = "IS_INVOICE";

		#endregion
	}
}
