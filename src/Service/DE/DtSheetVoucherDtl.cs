/*
 * Describes the row shape of DT_SHEET_VOUCHER_DTL for the BaseEntity ORM layer. The Table and
 * Field attributes carry each column's name, declared type, nullability, length and primary-key
 * flag. Every property still exposes its value as a string through the inherited Get and Set
 * calls. The two indexers move the position on this same instance and return it, so callers chain
 * an indexer with a property read. The public static strings repeat the Field names for code that
 * refers to columns by text.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
    /// (DtSheetVoucherDtl)DT_SHEET_VOUCHER_DTL
	/// </summary>
	[Table(Name="DT_SHEET_VOUCHER_DTL")]
	public class DtSheetVoucherDtl : BaseEntity<DtSheetVoucherDtl>
	{
		/// <summary>
		/// The parameterless form leaves row state to the base defaults, while the DataRow and
		/// DataRow[] overloads pass their input straight to the matching base constructors.
		/// </summary>
		public DtSheetVoucherDtl()
		{
		}
		public DtSheetVoucherDtl(DataRow drData) : base(drData)
		{
		}
        public DtSheetVoucherDtl(DataRow[] drcData): base(drcData)
        {
        }
		/// <summary>
		/// This returns this rather than a copy, so entity[3].VoucherCode reads after RowIndex has
		/// been set to 3. The index stays set for later calls on the same object, because nothing
		/// here restores it.
		/// </summary>
		public DtSheetVoucherDtl this[int i]
		{
			get
			{
				RowIndex = i;
				return this;
			}
		}
		/// <summary>
		/// Same chaining pattern keyed by a DataRow: CurrentRow is assigned and kept, so any caller
		/// holding this instance sees the new row position.
		/// </summary>
		public DtSheetVoucherDtl this[DataRow drData]
		{
			get
			{
				CurrentRow = drData;
				return this;
			}
		}

        /// <summary>
        /// Each constant equals the Name in the matching Field attribute. Renaming a column means
        /// changing both, since nothing here ties them together.
        /// </summary>
        public static string FLOW_ID = "FLOW_ID";
        public static string ORDER_ID = "ORDER_ID";
        public static string MASTER_ID = "MASTER_ID";
        public static string VOUCHER_TYPE = "VOUCHER_TYPE";
        public static string VOUCHER_ID = "VOUCHER_ID";
        public static string VOUCHER_CODE = "VOUCHER_CODE";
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

		/// <summary>流水ID</summary>
		[Field(Name="FLOW_ID",Caption="流水ID",DataType=typeof(decimal),Nullable=false,IsPrimaryKey=true)]
		public string FlowId
		{
			// FLOW_ID is the only column flagged IsPrimaryKey and is non-nullable. Its Field type
			// is decimal, yet the property takes and returns a string such as "1001".
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>顺序ID</summary>
		[Field(Name="ORDER_ID",Caption="顺序ID",DataType=typeof(decimal),Nullable=false)]
		public string OrderId
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>主ID</summary>
		[Field(Name="MASTER_ID",Caption="主ID",DataType=typeof(decimal),Nullable=false)]
		public string MasterId
		{
			// MASTER_ID is required here, as is ORDER_ID above. The voucher columns that follow
			// may be left null.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>原单类型</summary>
		[Field(Name="VOUCHER_TYPE",Caption="原单类型",DataType=typeof(decimal))]
		public string VoucherType
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>原单ID</summary>
		[Field(Name="VOUCHER_ID",Caption="原单ID",DataType=typeof(decimal))]
		public string VoucherId
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>原单号</summary>
		[Field(Name="VOUCHER_CODE",Caption="原单号",MaxLength=50)]
		public string VoucherCode
		{
			// VOUCHER_CODE is the first text column, capped by MaxLength 50; VoucherType and
			// VoucherId above are decimal-typed.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>备注</summary>
		[Field(Name="MEMO",Caption="备注",MaxLength=200)]
		public string Memo
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>创建人</summary>
		[Field(Name="CREATE_BY",Caption="创建人",DataType=typeof(decimal))]
		public string CreateBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>创建时间</summary>
		[Field(Name="CREATE_DATE",Caption="创建时间",DataType=typeof(DateTime))]
		public string CreateDate
		{
			// Date columns are typed DateTime in the attribute but pass through the same string
			// Get and Set as every other property.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>修改人</summary>
		[Field(Name="UPDATE_BY",Caption="修改人",DataType=typeof(decimal))]
		public string UpdateBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>修改时间</summary>
		[Field(Name="UPDATE_DATE",Caption="修改时间",DataType=typeof(DateTime))]
		public string UpdateDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>其它1</summary>
		[Field(Name="OTHER1",Caption="其它1",MaxLength=100)]
		public string Other1
		{
			// OTHER1 to OTHER3 are nullable text up to 100 characters, and NUM1 to NUM3 below are
			// nullable decimals; no fixed meaning is given to any of them here.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>其它2</summary>
		[Field(Name="OTHER2",Caption="其它2",MaxLength=100)]
		public string Other2
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>其它3</summary>
		[Field(Name="OTHER3",Caption="其它3",MaxLength=100)]
		public string Other3
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>数字1</summary>
		[Field(Name="NUM1",Caption="数字1",DataType=typeof(decimal))]
		public string Num1
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>数字2</summary>
		[Field(Name="NUM2",Caption="数字2",DataType=typeof(decimal))]
		public string Num2
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>数字3</summary>
		[Field(Name="NUM3",Caption="数字3",DataType=typeof(decimal))]
		public string Num3
		{
			get { return Get(); }
			set { Set(value); }
		}

	}
}
