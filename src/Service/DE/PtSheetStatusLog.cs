/*
 * Maps rows of the PT_SHEET_STATUS_LOG table to a typed entity built on BaseEntity. An instance
 * wraps one DataRow or an array of rows. Its indexers move the current position, so that the
 * string properties, which read and write through the base Get and Set, act on the selected row.
 * Field attributes give each property its column name, declared type, nullability, key flag and
 * length, and the static constants repeat those column names.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
	/// The table name here and the Field attributes below are what tie this class to its database
	/// columns, so they must match the schema exactly.
	/// </summary>
	[Table(Name = "PT_SHEET_STATUS_LOG")]
	public class PtSheetStatusLog : BaseEntity<PtSheetStatusLog>
	{
		#region 普通构造函数
		/// <summary>
		/// The parameterless form starts with no row supplied, while the other two pass a single
		/// row or a set of rows to the base class to wrap.
		/// </summary>
		public PtSheetStatusLog() { }
		public PtSheetStatusLog(DataRow drData) : base(drData) { }
		public PtSheetStatusLog(DataRow[] drcData) : base(drcData) { }
		#endregion

		#region "普通索引器"
		/// <summary>
		/// This hides the base indexer so it returns this derived type. It stores the index and
		/// returns the same object rather than a new one, so after log[2] every later property
		/// access on that instance uses position 2 until it is moved again.
		/// </summary>
		public new PtSheetStatusLog this[int i] { get { RowIndex = i; return this; } }
		/// <summary>
		/// This also repositions the same instance in place, selecting the given row instead of an
		/// index. Holding the result in two variables does not give two independent rows.
		/// </summary>
		public new PtSheetStatusLog this[DataRow drData] { get { CurrentRow = drData; return this; } }
		
		#endregion

		#region 属性

		/// <summary>
        /// 日志ID
        /// </summary>
		[Field(Name = "LOG_ID", Caption = "日志ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
		public string LogId
		{
			// Every property is a string even when its Field attribute declares decimal or
			// DateTime, so callers convert values themselves, for example parsing LogType "1"
			// before comparing it numerically.
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 日志类型(0-正常,1-结账)
        /// </summary>
		[Field(Name = "LOG_TYPE", Caption = "日志类型(0-正常,1-结账)", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
		public string LogType
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 主ID
        /// </summary>
		[Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(decimal), Nullable = false)]
		public string MasterId
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 开始操作状态
        /// </summary>
		[Field(Name = "START_OPER_STATUS", Caption = "开始操作状态", DataType = typeof(decimal))]
		public string StartOperStatus
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 结束操作状态
        /// </summary>
		[Field(Name = "END_OPER_STATUS", Caption = "结束操作状态", DataType = typeof(decimal))]
		public string EndOperStatus
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 备注
        /// </summary>
		[Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
		public string Memo
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 创建人
        /// </summary>
		[Field(Name = "CREATE_BY", Caption = "创建人", DataType = typeof(decimal))]
		public string CreateBy
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 创建时间
        /// </summary>
		[Field(Name = "CREATE_DATE", Caption = "创建时间", DataType = typeof(DateTime))]
		public string CreateDate
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 修改人
        /// </summary>
		[Field(Name = "UPDATE_BY", Caption = "修改人", DataType = typeof(decimal))]
		public string UpdateBy
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 修改时间
        /// </summary>
		[Field(Name = "UPDATE_DATE", Caption = "修改时间", DataType = typeof(DateTime))]
		public string UpdateDate
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 其它1
        /// </summary>
		[Field(Name = "OTHER1", Caption = "其它1", MaxLength = 100)]
		public string Other1
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 其它2
        /// </summary>
		[Field(Name = "OTHER2", Caption = "其它2", MaxLength = 100)]
		public string Other2
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 其它3
        /// </summary>
		[Field(Name = "OTHER3", Caption = "其它3", MaxLength = 100)]
		public string Other3
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 数字1
        /// </summary>
		[Field(Name = "NUM1", Caption = "数字1", DataType = typeof(decimal))]
		public string Num1
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 数字2
        /// </summary>
		[Field(Name = "NUM2", Caption = "数字2", DataType = typeof(decimal))]
		public string Num2
		{
			get { return Get();	}
			set { Set(value);}
		}

		/// <summary>
        /// 数字3
        /// </summary>
		[Field(Name = "NUM3", Caption = "数字3", DataType = typeof(decimal))]
		public string Num3
		{
			get { return Get();	}
			set { Set(value);}
		}

		#endregion

		#region 字段名

		/// <summary>
		/// Each constant repeats the Name in the matching Field attribute, so renaming a column
		/// means changing both the attribute and the constant.
		/// </summary>
		public static string LOG_ID = "LOG_ID";
		public static string LOG_TYPE = "LOG_TYPE";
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
