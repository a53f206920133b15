/*
 * Maps DT_SHEET_STATUS_LOG in the same shape as DtSheetMaster: string properties forwarding to the
 * base class's Get and Set, Field attributes describing each column, and static column-name
 * fields. LOG_ID is the key, MASTER_ID is required, and START_OPER_STATUS and END_OPER_STATUS are
 * two nullable decimal columns with no default.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
	/// DT_SHEET_STATUS_LOG:单据状态日志
	/// </summary>
	[Table(Name = "DT_SHEET_STATUS_LOG")]
	public class DtSheetStatusLog : BaseEntity<DtSheetStatusLog>
	{
		public DtSheetStatusLog() { }

		public DtSheetStatusLog(DataRow drData)
			: base(drData)
		{ }

		public DtSheetStatusLog(DataRow[] drcData)
			: base(drcData)
		{ }

		/// <summary>
		/// Sets RowIndex and returns this same instance, so entries fetched by position share one
		/// object and the last index applied wins.
		/// </summary>
		public DtSheetStatusLog this[int i]
		{
			get
			{
				this.RowIndex = i;
				return this;
			}
		}

		/// <summary>
		/// Same pattern with a DataRow: CurrentRow on this instance is replaced, then the instance
		/// is returned.
		/// </summary>
		public DtSheetStatusLog this[DataRow drData]
		{
			get
			{
				this.CurrentRow = drData;
				return this;
			}
		}

		
		/// <summary>
		/// 日志ID
		///</summary>
		[Field(Name = "LOG_ID", Caption = "日志ID", DataType = typeof(System.Decimal), Nullable = false, IsPrimaryKey = true)]
		public System.String LogId
		{
			// Non-nullable primary key with a Decimal database type, carried as a string like
			// every property here.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 主ID
		///</summary>
		[Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(System.Decimal), Nullable = false)]
		public System.String MasterId
		{
			// Required, with the same column name and declared type as DtSheetMaster.MasterId, but
			// not marked as a key here.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 开始操作状态
		///</summary>
		[Field(Name = "START_OPER_STATUS", Caption = "开始操作状态", DataType = typeof(System.Decimal))]
		public System.String StartOperStatus
		{
			// Both status columns are nullable and have no default, unlike the master's
			// OPER_STATUS, which defaults to "0".
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 结束操作状态
		///</summary>
		[Field(Name = "END_OPER_STATUS", Caption = "结束操作状态", DataType = typeof(System.Decimal))]
		public System.String EndOperStatus
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 备注
		///</summary>
		[Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
		public System.String Memo
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 创建人
		///</summary>
		[Field(Name = "CREATE_BY", Caption = "创建人", DataType = typeof(System.Decimal))]
		public System.String CreateBy
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 创建时间
		///</summary>
		[Field(Name = "CREATE_DATE", Caption = "创建时间", DataType = typeof(System.DateTime))]
		public System.String CreateDate
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 修改人
		///</summary>
		[Field(Name = "UPDATE_BY", Caption = "修改人", DataType = typeof(System.Decimal))]
		public System.String UpdateBy
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 修改时间
		///</summary>
		[Field(Name = "UPDATE_DATE", Caption = "修改时间", DataType = typeof(System.DateTime))]
		public System.String UpdateDate
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 其它1
		///</summary>
		[Field(Name = "OTHER1", Caption = "其它1", MaxLength = 100)]
		public System.String Other1
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 其它2
		///</summary>
		[Field(Name = "OTHER2", Caption = "其它2", MaxLength = 100)]
		public System.String Other2
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 其它3
		///</summary>
		[Field(Name = "OTHER3", Caption = "其它3", MaxLength = 100)]
		public System.String Other3
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 数字1
		///</summary>
		[Field(Name = "NUM1", Caption = "数字1", DataType = typeof(System.Decimal))]
		public System.String Num1
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 数字2
		///</summary>
		[Field(Name = "NUM2", Caption = "数字2", DataType = typeof(System.Decimal))]
		public System.String Num2
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 数字3
		///</summary>
		[Field(Name = "NUM3", Caption = "数字3", DataType = typeof(System.Decimal))]
		public System.String Num3
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
		#region 字段名常量
		
		/// <summary>
		/// Each class keeps its own copy of shared names such as MASTER_ID and MEMO, so changing
		/// one here leaves DtSheetMaster's field as it was.
		/// </summary>
		public static string LOG_ID = "LOG_ID";
		public static string MASTER_ID = "MASTER_ID";
		public static string START_OPER_STATUS = "START_OPER_STATUS";
		public static string END_OPER_STATUS = "END_OPER_STATUS";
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
