/*
 * Describes the header row of FT_CHARGE_ORG_MASTER in the BaseEntity ORM layer. MASTER_ID is the
 * primary key here and also appears by name in the detail and status-log shapes. Every column
 * value goes through string properties backed by the inherited Get and Set. The Field attributes
 * record declared types, limits, required flags and the "0" defaults for the status, lock, amount,
 * print-count and sync columns. The indexers reposition this single instance by index or by
 * DataRow and return it for chained reads.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
    /// 往来单主表(FtChargeOrgMaster)FT_CHARGE_ORG_MASTER
	/// </summary>
	[Table(Name="FT_CHARGE_ORG_MASTER")]
	public class FtChargeOrgMaster : BaseEntity<FtChargeOrgMaster>
	{
		/// <summary>
		/// Constructors forward to BaseEntity unchanged: empty, one DataRow, or an array of
		/// DataRows.
		/// </summary>
		public FtChargeOrgMaster()
		{
		}
		public FtChargeOrgMaster(DataRow drData) : base(drData)
		{
		}
        public FtChargeOrgMaster(DataRow[] drcData): base(drcData)
        {
        }
		/// <summary>
		/// Sets RowIndex on this object and returns it, so master[2].SheetCode reads after RowIndex
		/// has been set to 2. The index persists for later calls on the same instance.
		/// </summary>
		public FtChargeOrgMaster this[int i]
		{
			get
			{
				RowIndex = i;
				return this;
			}
		}
		/// <summary>
		/// Uses CurrentRow the same way as the int indexer, so the DataRow passed in stays current
		/// until something changes it.
		/// </summary>
		public FtChargeOrgMaster this[DataRow drData]
		{
			get
			{
				CurrentRow = drData;
				return this;
			}
		}

        /// <summary>
        /// Column-name constants; each must stay identical to the Name in its Field attribute,
        /// including the three sync columns at the end.
        /// </summary>
        public static string MASTER_ID = "MASTER_ID";
        public static string SHEET_CODE = "SHEET_CODE";
        public static string SHEET_TYPE = "SHEET_TYPE";
        public static string ENCRYPT_CODE = "ENCRYPT_CODE";
        public static string TARGET_ID = "TARGET_ID";
        public static string ACCT_TYPE = "ACCT_TYPE";
        public static string PAY_WAY = "PAY_WAY";
        public static string PAY_DATE = "PAY_DATE";
        public static string CREATE_ORG = "CREATE_ORG";
        public static string CREATE_BY = "CREATE_BY";
        public static string CREATE_DATE = "CREATE_DATE";
        public static string AUDIT_BY = "AUDIT_BY";
        public static string AUDIT_DATE = "AUDIT_DATE";
        public static string OPER_STATUS = "OPER_STATUS";
        public static string WORK_STATUS = "WORK_STATUS";
        public static string IS_LOCK = "IS_LOCK";
        public static string LOCK_BY = "LOCK_BY";
        public static string LOCK_DATE = "LOCK_DATE";
        public static string SHEET_AMT = "SHEET_AMT";
        public static string PRINT_NUM = "PRINT_NUM";
        public static string UPDATE_BY = "UPDATE_BY";
        public static string UPDATE_DATE = "UPDATE_DATE";
        public static string MEMO = "MEMO";
        public static string OTHER1 = "OTHER1";
        public static string OTHER2 = "OTHER2";
        public static string OTHER3 = "OTHER3";
        public static string NUM1 = "NUM1";
        public static string NUM2 = "NUM2";
        public static string NUM3 = "NUM3";
        public static string IS_SYNC_SAP = "IS_SYNC_SAP";
        public static string SYNC_DATE = "SYNC_DATE";
        public static string SYNC_SHEET_CODE = "SYNC_SHEET_CODE";

		/// <summary>主ID</summary>
		[Field(Name="MASTER_ID",Caption="主ID",DataType=typeof(decimal),Nullable=false,IsPrimaryKey=true)]
		public string MasterId
		{
			// MASTER_ID is the only IsPrimaryKey column and is non-nullable, although it is
			// declared decimal and exposed as a string.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>单据号</summary>
		[Field(Name="SHEET_CODE",Caption="单据号",MaxLength=50,Nullable=false)]
		public string SheetCode
		{
			// SHEET_CODE is required text up to 50 characters, whereas ENCRYPT_CODE below has the
			// same limit but may be null.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>单据类型</summary>
		[Field(Name="SHEET_TYPE",Caption="单据类型",DataType=typeof(decimal),Nullable=false)]
		public string SheetType
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>加密单据号</summary>
		[Field(Name="ENCRYPT_CODE",Caption="加密单据号",MaxLength=50)]
		public string EncryptCode
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>组织ID</summary>
		[Field(Name="TARGET_ID",Caption="组织ID",DataType=typeof(decimal),Nullable=false)]
		public string TargetId
		{
			// TARGET_ID is required and typed decimal.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>应收付类型(0-付,1-收)</summary>
		[Field(Name="ACCT_TYPE",Caption="应收付类型(0-付,1-收)",DataType=typeof(decimal),Nullable=false)]
		public string AcctType
		{
			// ACCT_TYPE is required, and its caption gives the codes: 0 means pay and 1 means
			// receive. Because the property is a string, a receivable row holds "1" here.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>付款方式</summary>
		[Field(Name="PAY_WAY",Caption="付款方式",DataType=typeof(decimal))]
		public string PayWay
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>付款日期</summary>
		[Field(Name="PAY_DATE",Caption="付款日期",DataType=typeof(DateTime))]
		public string PayDate
		{
			// PAY_WAY and PAY_DATE are both optional, so a header can exist before payment details
			// are known.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>创建组织</summary>
		[Field(Name="CREATE_ORG",Caption="创建组织",DataType=typeof(decimal))]
		public string CreateOrg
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
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>审核人</summary>
		[Field(Name="AUDIT_BY",Caption="审核人",DataType=typeof(decimal))]
		public string AuditBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>审核时间</summary>
		[Field(Name="AUDIT_DATE",Caption="审核时间",DataType=typeof(DateTime))]
		public string AuditDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>操作状态</summary>
		[Field(Name="OPER_STATUS",Caption="操作状态",DataType=typeof(decimal),DefaultValue="0")]
		public string OperStatus
		{
			// OPER_STATUS and WORK_STATUS both default to "0" in their attributes. OPER_STATUS has
			// the same column name as the status pair kept in FT_CHARGE_ORG_STATUS_LOG.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>工作状态</summary>
		[Field(Name="WORK_STATUS",Caption="工作状态",DataType=typeof(decimal),DefaultValue="0")]
		public string WorkStatus
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>是否锁定</summary>
		[Field(Name="IS_LOCK",Caption="是否锁定",DataType=typeof(decimal),Nullable=false,DefaultValue="0")]
		public string IsLock
		{
			// IS_LOCK is required with default "0", while LOCK_BY and LOCK_DATE below are
			// nullable, so a row can be marked unlocked without any lock holder recorded.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>锁定人</summary>
		[Field(Name="LOCK_BY",Caption="锁定人",DataType=typeof(decimal))]
		public string LockBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>锁定时间</summary>
		[Field(Name="LOCK_DATE",Caption="锁定时间",DataType=typeof(DateTime))]
		public string LockDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>单据金额</summary>
		[Field(Name="SHEET_AMT",Caption="单据金额",DataType=typeof(decimal),DefaultValue="0")]
		public string SheetAmt
		{
			// SHEET_AMT defaults to "0" and is a decimal header amount. Nothing here computes it
			// from the detail rows' CHARGE_AMT.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>打印次数</summary>
		[Field(Name="PRINT_NUM",Caption="打印次数",DataType=typeof(decimal),DefaultValue="0")]
		public string PrintNum
		{
			// PRINT_NUM defaults to "0" and is declared decimal, like every other numeric column.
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

		/// <summary>备注</summary>
		[Field(Name="MEMO",Caption="备注",MaxLength=200)]
		public string Memo
		{
			// MEMO allows 200 characters, twice the 100 allowed for the OTHER text columns that
			// follow.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>其它1</summary>
		[Field(Name="OTHER1",Caption="其它1",MaxLength=100)]
		public string Other1
		{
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
			// NUM1 to NUM3 are nullable decimal spare columns with no fixed meaning given here.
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

		/// <summary>是否同步至SAP(0否,1是)</summary>
		[Field(Name="IS_SYNC_SAP",Caption="是否同步至SAP(0否,1是)",DataType=typeof(decimal),Nullable=false,DefaultValue="0")]
		public string IsSyncSap
		{
			// IS_SYNC_SAP is required with default "0", and its caption reads 0 as no and 1 as
			// yes. SYNC_DATE below is the nullable time paired with it.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>同步时间</summary>
		[Field(Name="SYNC_DATE",Caption="同步时间",DataType=typeof(DateTime))]
		public string SyncDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>由ERP同步下来的单号</summary>
		[Field(Name="SYNC_SHEET_CODE",Caption="由ERP同步下来的单号",MaxLength=50)]
		public string SyncSheetCode
		{
			// SYNC_SHEET_CODE holds a sheet number from the synced external system, up to 50
			// characters, separate from SHEET_CODE.
			get { return Get(); }
			set { Set(value); }
		}
	}
}
