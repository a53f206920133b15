/*
 * Describes a status-change record in FT_CHARGE_ORG_STATUS_LOG for the BaseEntity ORM layer. Each
 * row has its own LOG_ID key, a required MASTER_ID naming the header it belongs to, and an
 * optional pair of start and end operation-status values. All values pass through string
 * properties backed by the inherited Get and Set. The indexers reposition this instance and return
 * it for chained reads.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
    /// 往来单主表状态日志(FtChargeOrgStatusLog)FT_CHARGE_ORG_STATUS_LOG
	/// </summary>
	[Table(Name="FT_CHARGE_ORG_STATUS_LOG")]
	public class FtChargeOrgStatusLog : BaseEntity<FtChargeOrgStatusLog>
	{
		/// <summary>
		/// Constructors forward directly to BaseEntity for an empty entity, one DataRow or a
		/// DataRow array.
		/// </summary>
		public FtChargeOrgStatusLog()
		{
		}
		public FtChargeOrgStatusLog(DataRow drData) : base(drData)
		{
		}
        public FtChargeOrgStatusLog(DataRow[] drcData): base(drcData)
        {
        }
		/// <summary>
		/// Assigns RowIndex on this object and returns it, so log[5].EndOperStatus reads after
		/// RowIndex has been set to 5. The setting stays for later calls.
		/// </summary>
		public FtChargeOrgStatusLog this[int i]
		{
			get
			{
				RowIndex = i;
				return this;
			}
		}
		/// <summary>
		/// Keeps the given DataRow as CurrentRow on this shared instance until the next change.
		/// </summary>
		public FtChargeOrgStatusLog this[DataRow drData]
		{
			get
			{
				CurrentRow = drData;
				return this;
			}
		}

        /// <summary>
        /// Each constant equals the Name of its Field attribute and must be kept in step with it.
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

		/// <summary>日志ID</summary>
		[Field(Name="LOG_ID",Caption="日志ID",DataType=typeof(decimal),Nullable=false,IsPrimaryKey=true)]
		public string LogId
		{
			// LOG_ID is the primary key, non-nullable and declared decimal, though handled as a
			// string.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>主ID</summary>
		[Field(Name="MASTER_ID",Caption="主ID",DataType=typeof(decimal),Nullable=false)]
		public string MasterId
		{
			// MASTER_ID is required, so a log row cannot be stored without naming its header.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>开始操作状态</summary>
		[Field(Name="START_OPER_STATUS",Caption="开始操作状态",DataType=typeof(decimal))]
		public string StartOperStatus
		{
			// START_OPER_STATUS and END_OPER_STATUS are both nullable decimals. A transition from
			// status 0 to 1 would be held as "0" and "1".
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>结束操作状态</summary>
		[Field(Name="END_OPER_STATUS",Caption="结束操作状态",DataType=typeof(decimal))]
		public string EndOperStatus
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>备注</summary>
		[Field(Name="MEMO",Caption="备注",MaxLength=200)]
		public string Memo
		{
			// MEMO allows up to 200 characters.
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
			// CREATE_DATE and UPDATE_DATE declare DateTime but use the same string accessors as
			// every other column.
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
			// nullable decimals with no fixed meaning here.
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
