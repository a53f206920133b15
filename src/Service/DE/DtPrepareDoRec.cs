/*
 * Maps rows of DT_PREPARE_DO_REC onto a BaseEntity-derived type whose string properties read and
 * write columns through the base Get and Set, each column named by its Field attribute. Per its
 * columns and captions, each record ties a MASTER_ID and SHEET_CODE to a distribution order's
 * DO_MASTER_ID and DO_SHEET_CODE. The indexers move the same instance to another row rather than
 * returning new objects, and static strings at the end repeat the column names.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
	/// [DT_PREPARE_DO_REC]
	/// 备货管理单据调整记录
	/// </summary>
	[Table(Name = "DT_PREPARE_DO_REC")]
	public class DtPrepareDoRec : TWays.Core.BaseEntity<DtPrepareDoRec> 
	{
		#region 初始化
		public DtPrepareDoRec()
            : base()
		{
		}
			
		/// <summary>
		/// Hands one existing DataRow to the base constructor.
		/// </summary>
		public DtPrepareDoRec(DataRow drData) : base(drData)
		{
		}
			
		/// <summary>
		/// Hands an array of rows to the base constructor; the int indexer's RowIndex is the shown
		/// way to move between them.
		/// </summary>
		public DtPrepareDoRec(DataRow[] drcData) : base(drcData)
		{
		}
			
		/// <summary>
		/// Sets RowIndex and returns this same instance, so references kept from earlier index
		/// calls follow the latest position: after var a = r[0]; var b = r[1]; both are on row 1.
		/// </summary>
		public DtPrepareDoRec this[int i]
		{
		    get
		    {
		        RowIndex = i;
		        return this;
		    }
		}
			
		/// <summary>
		/// Sets CurrentRow to the given row and returns this instance, with the same sharing as the
		/// int indexer.
		/// </summary>
		public DtPrepareDoRec this[DataRow drData]
		{
		    get
		    {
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
			// The decimal primary key, surfaced as a string like every property here.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>顺序ID</summary>
		[Field(Name = "ORDER_ID", 
			Caption = "顺序ID", 
			DataType = typeof(decimal) )]
		public string OrderId
		{
			// Unlike ORDER_ID in DtPrepareDetail, this ORDER_ID leaves Nullable unset.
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
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>单据号</summary>
		[Field(Name = "SHEET_CODE", 
			Caption = "单据号", 
			MaxLength = 50, 
			Nullable = false )]
		public string SheetCode
		{
			// Non-null text up to 50 characters; the setter does no length check.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>配货单主ID</summary>
		[Field(Name = "DO_MASTER_ID", 
			Caption = "配货单主ID", 
			DataType = typeof(decimal), 
			Nullable = false )]
		public string DoMasterId
		{
			// Non-null decimal id; DO_SHEET_CODE beside it is not marked Nullable = false, so only
			// the id is declared required.
			get{ return Get(); }
			set { Set(value); }
		}
		/// <summary>配货单单号</summary>
		[Field(Name = "DO_SHEET_CODE", 
			Caption = "配货单单号", 
			MaxLength = 50 )]
		public string DoSheetCode
		{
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
			// Audit columns: creator and updater are decimal ids and the two times are DateTime;
			// none are filled in by this class.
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
		#endregion


		#region 表名和字段名
		/// <summary>
		/// Each string equals the Name in the matching Field attribute, and nothing links the two,
		/// so keep them in step. They are static fields, not const, so they cannot serve as case
		/// labels or attribute arguments.
		/// </summary>
		public static string FLOW_ID = "FLOW_ID";
		public static string ORDER_ID = "ORDER_ID";
		public static string MASTER_ID = "MASTER_ID";
		public static string SHEET_CODE = "SHEET_CODE";
		public static string DO_MASTER_ID = "DO_MASTER_ID";
		public static string DO_SHEET_CODE = "DO_SHEET_CODE";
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
		#endregion
	}
}
