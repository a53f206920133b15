/*
 * Describes a detail row of FT_CHARGE_ORG_DETAIL in the BaseEntity ORM layer. Field attributes
 * carry the column metadata, while the string properties read and write values through the
 * inherited Get and Set. The indexers reposition this one instance by index or by DataRow and
 * return it for chaining. The MASTER_ID column has the same name as the key of
 * FT_CHARGE_ORG_MASTER, and ORDER_ID sits beside it, so a master row and its detail rows can be
 * matched by name.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
    /// 往来单详细表(FtChargeOrgDetail)FT_CHARGE_ORG_DETAIL
	/// </summary>
	[Table(Name="FT_CHARGE_ORG_DETAIL")]
	public class FtChargeOrgDetail : BaseEntity<FtChargeOrgDetail>
	{
		/// <summary>
		/// Constructors only forward to BaseEntity; the DataRow[] overload exists for building the
		/// entity over several rows at once.
		/// </summary>
		public FtChargeOrgDetail()
		{
		}
		public FtChargeOrgDetail(DataRow drData) : base(drData)
		{
		}
        public FtChargeOrgDetail(DataRow[] drcData): base(drcData)
        {
        }
		/// <summary>
		/// Assigning RowIndex mutates this object and returns it, so entity[0].ChargeAmt and
		/// entity[1].ChargeAmt read after RowIndex is set to 0 and then 1. The last index used
		/// stays in effect.
		/// </summary>
		public FtChargeOrgDetail this[int i]
		{
			get
			{
				RowIndex = i;
				return this;
			}
		}
		/// <summary>
		/// Uses CurrentRow the same way as the int indexer: the row passed in stays current until
		/// changed again.
		/// </summary>
		public FtChargeOrgDetail this[DataRow drData]
		{
			get
			{
				CurrentRow = drData;
				return this;
			}
		}

        /// <summary>
        /// These strings must match the Field Name values exactly, because they are the text form
        /// of the same columns.
        /// </summary>
        public static string FLOW_ID = "FLOW_ID";
        public static string ORDER_ID = "ORDER_ID";
        public static string MASTER_ID = "MASTER_ID";
        public static string CHARGE_ID = "CHARGE_ID";
        public static string CHARGE_AMT = "CHARGE_AMT";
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

		/// <summary>流水号</summary>
		[Field(Name="FLOW_ID",Caption="流水号",DataType=typeof(decimal),Nullable=false,IsPrimaryKey=true)]
		public string FlowId
		{
			// FLOW_ID is the primary key and cannot be null, while its declared type is decimal
			// behind a string property.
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
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>往来费用</summary>
		[Field(Name="CHARGE_ID",Caption="往来费用",DataType=typeof(decimal),Nullable=false)]
		public string ChargeId
		{
			// CHARGE_ID is non-nullable, so a detail row needs it set along with FLOW_ID, ORDER_ID
			// and MASTER_ID.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>金额</summary>
		[Field(Name="CHARGE_AMT",Caption="金额",DataType=typeof(decimal),DefaultValue="0")]
		public string ChargeAmt
		{
			// CHARGE_AMT carries DefaultValue "0" in its attribute and is the only amount column
			// in this detail shape.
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
			// Date columns declare DateTime but are exchanged as strings like every other property
			// here.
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
			// The OTHER and NUM columns are nullable spare fields: text up to 100 characters, or
			// decimals.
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
