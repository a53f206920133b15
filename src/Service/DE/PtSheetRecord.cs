// 模块: 采购预入库单记录表 Soldafen.Service.DE 
using System;
using System.Data;

using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
	/// Entity class PtSheetRecord
	/// </summary>
	[Table(Name = "PT_SHEET_RECORD")]
	public class PtSheetRecord : BaseEntity<PtSheetRecord>
	{
		/// <summary>
		/// Constructors with the same shape as PtSheetMaster's: each only forwards to
		/// BaseEntity&lt;PtSheetRecord&gt;.
		/// </summary>
		public PtSheetRecord()
			: base()
		{
		}

		public PtSheetRecord(DataRow drData)
			: base(drData)
		{
		}

		public PtSheetRecord(DataRow[] drcData)
			: base(drcData)
		{
		}

		/// <summary>
		/// The new modifier hides the base indexer so that the result is typed PtSheetRecord. A
		/// BaseEntity-typed reference still reaches the base version.
		/// </summary>
		public new PtSheetRecord this[int i]
		{
			get
			{
				// This moves RowIndex and returns this same instance. Records captured as rec[0]
				// and then rec[1] are one object left at index 1.
				this.RowIndex = i; return this;
			}
		}

		public new PtSheetRecord this[DataRow drData]
		{
			get
			{
				// Repoints the entity at the given DataRow. Earlier references returned by the
				// indexers follow it, because they are the same object.
				this.CurrentRow = drData; return this;
			}
		}

		/// <summary>
		/// Properity FlowId
		/// 流水ID
		/// </summary>
		[Field(Name="FLOW_ID", Caption="流水ID", DataType=typeof(decimal), Nullable=false, IsPrimaryKey=true)]
		public string FlowId
		{
			// The sole key of this table, required and exposed as a string.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity MasterId
		/// 主ID
		/// </summary>
		[Field(Name="MASTER_ID", Caption="主ID", DataType=typeof(decimal), Nullable=false)]
		public string MasterId
		{
			// Required but not a key here. It shares the column name MASTER_ID with the primary
			// key of PT_SHEET_MASTER. DetailFlowId below is also required.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity DetailFlowId
		/// 明细ID
		/// </summary>
		[Field(Name="DETAIL_FLOW_ID", Caption="明细ID", DataType=typeof(decimal), Nullable=false)]
		public string DetailFlowId
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity RealQty
		/// 数量
		/// </summary>
		[Field(Name="REAL_QTY", Caption="数量", DataType=typeof(decimal), DefaultValue="0")]
		public string RealQty
		{
			// RealQty and LargeRealQty default to "0", but unlike the master's quantities they are
			// nullable. Reading code should therefore handle a missing value as well as "0".
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity LargeRealQty
		/// 箱数
		/// </summary>
		[Field(Name="LARGE_REAL_QTY", Caption="箱数", DataType=typeof(decimal), DefaultValue="0")]
		public string LargeRealQty
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity Memo
		/// 备注
		/// </summary>
		[Field(Name="MEMO", Caption="备注", MaxLength=200)]
		public string Memo
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity CreateBy
		/// 创建人
		/// </summary>
		[Field(Name="CREATE_BY", Caption="创建人", DataType=typeof(decimal))]
		public string CreateBy
		{
			// CreateBy, CreateDate, UpdateBy and UpdateDate are all nullable here, whereas the
			// matching columns on PtSheetMaster are required.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity CreateDate
		/// 创建时间
		/// </summary>
		[Field(Name="CREATE_DATE", Caption="创建时间", DataType=typeof(DateTime))]
		public string CreateDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity UpdateBy
		/// 修改人
		/// </summary>
		[Field(Name="UPDATE_BY", Caption="修改人", DataType=typeof(decimal))]
		public string UpdateBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity UpdateDate
		/// 修改时间
		/// </summary>
		[Field(Name="UPDATE_DATE", Caption="修改时间", DataType=typeof(DateTime))]
		public string UpdateDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity Other1
		/// 其它1
		/// </summary>
		[Field(Name="OTHER1", Caption="其它1", MaxLength=100)]
		public string Other1
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity Other2
		/// 其它2
		/// </summary>
		[Field(Name="OTHER2", Caption="其它2", MaxLength=100)]
		public string Other2
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity Other3
		/// 其它3
		/// </summary>
		[Field(Name="OTHER3", Caption="其它3", MaxLength=100)]
		public string Other3
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity Num1
		/// 数字1
		/// </summary>
		[Field(Name="NUM1", Caption="数字1", DataType=typeof(decimal))]
		public string Num1
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity Num2
		/// 数字2
		/// </summary>
		[Field(Name="NUM2", Caption="数字2", DataType=typeof(decimal))]
		public string Num2
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity Num3
		/// 数字3
		/// </summary>
		[Field(Name="NUM3", Caption="数字3", DataType=typeof(decimal))]
		public string Num3
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Column names that match each Field attribute's Name. MASTER_ID, MEMO and several others
		/// repeat the strings on PtSheetMaster, but each constant belongs to its own class.
		/// </summary>
		public static string FLOW_ID = "FLOW_ID";
		public static string MASTER_ID = "MASTER_ID";
		public static string DETAIL_FLOW_ID = "DETAIL_FLOW_ID";
		public static string REAL_QTY = "REAL_QTY";
		public static string LARGE_REAL_QTY = "LARGE_REAL_QTY";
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

	}
	// -- PtSheetRecord.cs
}
