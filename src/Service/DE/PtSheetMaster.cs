// 模块: 采购预入库单主表 Soldafen.Service.DE 
using System;
using System.Data;

using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
	/// Entity class PtSheetMaster
	/// </summary>
	[Table(Name = "PT_SHEET_MASTER")]
	public class PtSheetMaster : BaseEntity<PtSheetMaster>
	{
		/// <summary>
		/// Builds an entity without a row. All three constructors only forward to
		/// BaseEntity&lt;PtSheetMaster&gt;, so this class adds no setup of its own.
		/// </summary>
		public PtSheetMaster()
			: base()
		{
		}

		/// <summary>
		/// Wraps one existing DataRow. The properties below then read and write through Get and Set
		/// rather than through fields of their own.
		/// </summary>
		public PtSheetMaster(DataRow drData)
			: base(drData)
		{
		}

		/// <summary>
		/// Array form for several rows at once. It pairs with the int indexer below, which chooses
		/// a position by setting RowIndex.
		/// </summary>
		public PtSheetMaster(DataRow[] drcData)
			: base(drcData)
		{
		}

		/// <summary>
		/// The new modifier hides BaseEntity's indexer, so e[i] is typed PtSheetMaster and
		/// e[i].SheetCode compiles without a cast. A call made through a
		/// BaseEntity&lt;PtSheetMaster&gt; reference binds to the base indexer instead, because
		/// hiding is not overriding.
		/// </summary>
		public new PtSheetMaster this[int i]
		{
			get
			{
				// This moves RowIndex and returns this same object, not a copy. After var a =
				// e[0]; var b = e[1];, a and b are one instance positioned at index 1, so
				// a.SheetCode reads index 1. Read what you need from one position before indexing
				// again.
				this.RowIndex = i; return this;
			}
		}

		/// <summary>
		/// Repoints this entity at an arbitrary DataRow, not only at one of the rows it was built
		/// with. Like the int indexer, it returns the entity itself.
		/// </summary>
		public new PtSheetMaster this[DataRow drData]
		{
			get
			{
				// The same shared-instance rule applies here. After e[rowX], every reference
				// obtained earlier from either indexer also addresses rowX, because they are all
				// this one object.
				this.CurrentRow = drData; return this;
			}
		}

		/// <summary>
		/// Properity MasterId
		/// 主ID
		/// </summary>
		[Field(Name="MASTER_ID", Caption="主ID", DataType=typeof(decimal), Nullable=false, IsPrimaryKey=true)]
		public string MasterId
		{
			// The sole key column, and it is required. The Field attribute declares decimal, but
			// the property is string, so callers assign text such as "1001" rather than 1001m. The
			// same holds for every decimal and DateTime column in this class.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity SheetCode
		/// 单据号
		/// </summary>
		[Field(Name="SHEET_CODE", Caption="单据号", MaxLength=50, Nullable=false)]
		public string SheetCode
		{
			// Required text column with a declared MaxLength of 50. EncryptCode and VoucherCode
			// carry the same limit.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity SheetType
		/// 单据类型
		/// </summary>
		[Field(Name="SHEET_TYPE", Caption="单据类型", DataType=typeof(decimal), Nullable=false)]
		public string SheetType
		{
			// Required numeric code. Its permitted values are not listed in this class, unlike the
			// status columns further down.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity IoType
		/// 出入类型
		/// </summary>
		[Field(Name="IO_TYPE", Caption="出入类型", DataType=typeof(decimal))]
		public string IoType
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity EncryptCode
		/// 加密单据号
		/// </summary>
		[Field(Name="ENCRYPT_CODE", Caption="加密单据号", MaxLength=50)]
		public string EncryptCode
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity StorageId
		/// 仓库ID
		/// </summary>
		[Field(Name="STORAGE_ID", Caption="仓库ID", DataType=typeof(decimal), Nullable=false)]
		public string StorageId
		{
			// StorageId is required, while DStorageId below is nullable. A sheet therefore always
			// names a storage ID but may leave the destination storage ID empty.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity DStorageId
		/// 目的仓库ID
		/// </summary>
		[Field(Name="D_STORAGE_ID", Caption="目的仓库ID", DataType=typeof(decimal))]
		public string DStorageId
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity VoucherType
		/// 原单类型
		/// </summary>
		[Field(Name="VOUCHER_TYPE", Caption="原单类型", DataType=typeof(decimal))]
		public string VoucherType
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity VoucherId
		/// 原单ID
		/// </summary>
		[Field(Name="VOUCHER_ID", Caption="原单ID", DataType=typeof(decimal))]
		public string VoucherId
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity VoucherCode
		/// 原单号
		/// </summary>
		[Field(Name="VOUCHER_CODE", Caption="原单号", MaxLength=50)]
		public string VoucherCode
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity TargetId
		/// 供应商ID
		/// </summary>
		[Field(Name="TARGET_ID", Caption="供应商ID", DataType=typeof(decimal), Nullable=false)]
		public string TargetId
		{
			// Required, like StorageId. By contrast, VoucherType, VoucherId and OrdermanId above
			// are all nullable.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity OrdermanId
		/// 采购员
		/// </summary>
		[Field(Name="ORDERMAN_ID", Caption="采购员", DataType=typeof(decimal))]
		public string OrdermanId
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity PayWay
		/// 付款方式
		/// </summary>
		[Field(Name="PAY_WAY", Caption="付款方式", DataType=typeof(decimal))]
		public string PayWay
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity PayDate
		/// 付款日期
		/// </summary>
		[Field(Name="PAY_DATE", Caption="付款日期", DataType=typeof(DateTime))]
		public string PayDate
		{
			// A DateTime column that is exposed as a string. The text format it takes is not fixed
			// by anything in this class, so parse it before comparing dates.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity CreateOrg
		/// 创建组织
		/// </summary>
		[Field(Name="CREATE_ORG", Caption="创建组织", DataType=typeof(decimal), Nullable=false)]
		public string CreateOrg
		{
			// CreateOrg, CreateBy, CreateDate, SaveBy and SaveDate are all Nullable=false. The
			// audit, delete and account columns that follow are all nullable, so a sheet that has
			// been saved but not audited can leave them empty.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity CreateBy
		/// 创建人
		/// </summary>
		[Field(Name="CREATE_BY", Caption="创建人", DataType=typeof(decimal), Nullable=false)]
		public string CreateBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity CreateDate
		/// 创建时间
		/// </summary>
		[Field(Name="CREATE_DATE", Caption="创建时间", DataType=typeof(DateTime), Nullable=false)]
		public string CreateDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity SaveBy
		/// 最后保存人
		/// </summary>
		[Field(Name="SAVE_BY", Caption="最后保存人", DataType=typeof(decimal), Nullable=false)]
		public string SaveBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity SaveDate
		/// 最后保存时间
		/// </summary>
		[Field(Name="SAVE_DATE", Caption="最后保存时间", DataType=typeof(DateTime), Nullable=false)]
		public string SaveDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity AuditBy
		/// 审核人
		/// </summary>
		[Field(Name="AUDIT_BY", Caption="审核人", DataType=typeof(decimal))]
		public string AuditBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity AuditDate
		/// 审核时间
		/// </summary>
		[Field(Name="AUDIT_DATE", Caption="审核时间", DataType=typeof(DateTime))]
		public string AuditDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity DeleteBy
		/// 删除人(作废人,终止人)
		/// </summary>
		[Field(Name="DELETE_BY", Caption="删除人(作废人,终止人)", DataType=typeof(decimal))]
		public string DeleteBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity DeleteDate
		/// 删除时间(作废时间,终止时间)
		/// </summary>
		[Field(Name="DELETE_DATE", Caption="删除时间(作废时间,终止时间)", DataType=typeof(DateTime))]
		public string DeleteDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity AcctStatus
		/// 结账状态,已结账价格就不能在修改(0-未结账,1-已结账)
		/// </summary>
		[Field(Name="ACCT_STATUS", Caption="结账状态,已结账价格就不能在修改(0-未结账,1-已结账)", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string AcctStatus
		{
			// A 0/1 flag with DefaultValue "0". According to its caption, prices are locked once
			// the flag is 1. The setter here calls Set without checking this flag or OperStatus.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity AcctBy
		/// 结账人
		/// </summary>
		[Field(Name="ACCT_BY", Caption="结账人", DataType=typeof(decimal))]
		public string AcctBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity AcctDate
		/// 结账时间
		/// </summary>
		[Field(Name="ACCT_DATE", Caption="结账时间", DataType=typeof(DateTime))]
		public string AcctDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity OperStatus
		/// 操作状态(0-保存未审核,1-已删除,2-已审核,3-已作废,4-已终止)
		/// </summary>
		[Field(Name="OPER_STATUS", Caption="操作状态(0-保存未审核,1-已删除,2-已审核,3-已作废,4-已终止)", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string OperStatus
		{
			// The codes are not ordered by progress. 1 (deleted) sits between 0 (saved) and 2
			// (audited), so test for a specific value rather than a range. For example, OperStatus
			// >= 2 would also match 3 (voided) and 4 (terminated).
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity WorkStatus
		/// 工作状态(0-未处理,1-部分处理,2-全部处理)
		/// </summary>
		[Field(Name="WORK_STATUS", Caption="工作状态(0-未处理,1-部分处理,2-全部处理)", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string WorkStatus
		{
			// WorkStatus and CheckStatus use the same three-step scale: 0 none, 1 partial, 2 all.
			// Both default to "0".
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity CheckStatus
		/// 核对状态(0-未核对,1-部分核对,2-全部核对)
		/// </summary>
		[Field(Name="CHECK_STATUS", Caption="核对状态(0-未核对,1-部分核对,2-全部核对)", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string CheckStatus
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity IsLock
		/// 是否锁定
		/// </summary>
		[Field(Name="IS_LOCK", Caption="是否锁定", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string IsLock
		{
			// A required flag defaulting to "0", while LockBy and LockDate are nullable. An
			// unlocked sheet can therefore carry empty lock details.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity LockBy
		/// 锁定人
		/// </summary>
		[Field(Name="LOCK_BY", Caption="锁定人", DataType=typeof(decimal))]
		public string LockBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity LockDate
		/// 锁定时间
		/// </summary>
		[Field(Name="LOCK_DATE", Caption="锁定时间", DataType=typeof(DateTime))]
		public string LockDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity IsMat
		/// 是否代垫
		/// </summary>
		[Field(Name="IS_MAT", Caption="是否代垫", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string IsMat
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity ActivityId
		/// 方案ID
		/// </summary>
		[Field(Name="ACTIVITY_ID", Caption="方案ID", DataType=typeof(decimal))]
		public string ActivityId
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity ActivityCode
		/// 方案单号
		/// </summary>
		[Field(Name="ACTIVITY_CODE", Caption="方案单号", MaxLength=200)]
		public string ActivityCode
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity ValidDate
		/// 订货有效期
		/// </summary>
		[Field(Name="VALID_DATE", Caption="订货有效期", DataType=typeof(DateTime))]
		public string ValidDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity OrderAmt
		/// 订金金额
		/// </summary>
		[Field(Name="ORDER_AMT", Caption="订金金额", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string OrderAmt
		{
			// OrderAmt, SheetQty, SheetAmt and AcctAmt are required, default to "0" and are
			// exposed as strings. Parse them before doing arithmetic: "5" + "3" concatenates to
			// "53" instead of adding to 8.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity SheetQty
		/// 单据数量
		/// </summary>
		[Field(Name="SHEET_QTY", Caption="单据数量", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string SheetQty
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity SheetAmt
		/// 单据金额
		/// </summary>
		[Field(Name="SHEET_AMT", Caption="单据金额", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string SheetAmt
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity AcctAmt
		/// 结算金额
		/// </summary>
		[Field(Name="ACCT_AMT", Caption="结算金额", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string AcctAmt
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity PrintNum
		/// 打印次数
		/// </summary>
		[Field(Name="PRINT_NUM", Caption="打印次数", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string PrintNum
		{
			// Required counter defaulting to "0". Incrementing it means parsing the string, adding
			// one, and assigning the result back as text.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity UpdateBy
		/// 修改人
		/// </summary>
		[Field(Name="UPDATE_BY", Caption="修改人", DataType=typeof(decimal), Nullable=false)]
		public string UpdateBy
		{
			// UpdateBy and UpdateDate are required here, as are SaveBy and SaveDate.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity UpdateDate
		/// 修改时间
		/// </summary>
		[Field(Name="UPDATE_DATE", Caption="修改时间", DataType=typeof(DateTime), Nullable=false)]
		public string UpdateDate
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
		/// Properity Other1
		/// 其它1
		/// </summary>
		[Field(Name="OTHER1", Caption="其它1", MaxLength=100)]
		public string Other1
		{
			// Other1 to Other3 are nullable text columns capped at 100. Num1 to Num3 below are
			// nullable numeric columns. None of these carries a caption beyond its name.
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
		/// Properity InitAuditStatus
		/// 初始审核状态
		/// </summary>
		[Field(Name="INIT_AUDIT_STATUS", Caption="初始审核状态", DataType=typeof(decimal), Nullable=false, DefaultValue="0")]
		public string InitAuditStatus
		{
			// Required flag defaulting to "0". Its companion InitAuditDate and InitAuditBy are
			// nullable.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity InitAuditDate
		/// 初始审核时间
		/// </summary>
		[Field(Name="INIT_AUDIT_DATE", Caption="初始审核时间", DataType=typeof(DateTime))]
		public string InitAuditDate
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity InitAuditBy
		/// 初始审核人
		/// </summary>
		[Field(Name="INIT_AUDIT_BY", Caption="初始审核人", DataType=typeof(decimal))]
		public string InitAuditBy
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity OrgId
		/// 组织ID
		/// </summary>
		[Field(Name="ORG_ID", Caption="组织ID", DataType=typeof(decimal), QueryOnlyCol=true)]
		public string OrgId
		{
			// From here on, every property carries QueryOnlyCol=true, which separates it from the
			// table columns declared above.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity SupCode
		/// 供应商编号
		/// </summary>
		[Field(Name="SUP_CODE", Caption="供应商编号", MaxLength=50, QueryOnlyCol=true)]
		public string SupCode
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity SupName
		/// 供应商名称
		/// </summary>
		[Field(Name="SUP_NAME", Caption="供应商名称", MaxLength=100, QueryOnlyCol=true)]
		public string SupName
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity StorageCode
		/// 仓库编码
		/// </summary>
		[Field(Name="STORAGE_CODE", Caption="仓库编码", MaxLength=50, QueryOnlyCol=true)]
		public string StorageCode
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity StorageName
		/// 仓库名称
		/// </summary>
		[Field(Name="STORAGE_NAME", Caption="仓库名称", MaxLength=100, QueryOnlyCol=true)]
		public string StorageName
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity IsUpdate
		/// 是否更新
		/// </summary>
		[Field(Name="IS_UPDATE", Caption="是否更新", QueryOnlyCol=true)]
		public string IsUpdate
		{
			// Unlike the other QueryOnlyCol properties, IsUpdate and IsCheck declare neither a
			// DataType nor a MaxLength.
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity CreateByName
		/// 创建人名称
		/// </summary>
		[Field(Name="CREATE_BY_NAME", Caption="创建人名称", MaxLength=100, QueryOnlyCol=true)]
		public string CreateByName
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity AuditByName
		/// 审核人名称
		/// </summary>
		[Field(Name="AUDIT_BY_NAME", Caption="审核人名称", MaxLength=100, QueryOnlyCol=true)]
		public string AuditByName
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity IsCheck
		/// 是否选中
		/// </summary>
		[Field(Name="IS_CHECK", Caption="是否选中", QueryOnlyCol=true)]
		public string IsCheck
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Properity DeleteByName
		/// 删除人名称
		/// </summary>
		[Field(Name="DELETE_BY_NAME", Caption="删除人名称", MaxLength=100, QueryOnlyCol=true)]
		public string DeleteByName
		{
			get { return Get(); }
			set { Set(value); }
		}

		/// <summary>
		/// Column-name strings that match the Name in each Field attribute. They are for code that
		/// addresses a row by column rather than through a property. They include the QueryOnlyCol
		/// names, so keep each one in step with its attribute when a column is renamed.
		/// </summary>
		public static string MASTER_ID = "MASTER_ID";
		public static string SHEET_CODE = "SHEET_CODE";
		public static string SHEET_TYPE = "SHEET_TYPE";
		public static string IO_TYPE = "IO_TYPE";
		public static string ENCRYPT_CODE = "ENCRYPT_CODE";
		public static string STORAGE_ID = "STORAGE_ID";
		public static string D_STORAGE_ID = "D_STORAGE_ID";
		public static string VOUCHER_TYPE = "VOUCHER_TYPE";
		public static string VOUCHER_ID = "VOUCHER_ID";
		public static string VOUCHER_CODE = "VOUCHER_CODE";
		public static string TARGET_ID = "TARGET_ID";
		public static string ORDERMAN_ID = "ORDERMAN_ID";
		public static string PAY_WAY = "PAY_WAY";
		public static string PAY_DATE = "PAY_DATE";
		public static string CREATE_ORG = "CREATE_ORG";
		public static string CREATE_BY = "CREATE_BY";
		public static string CREATE_DATE = "CREATE_DATE";
		public static string SAVE_BY = "SAVE_BY";
		public static string SAVE_DATE = "SAVE_DATE";
		public static string AUDIT_BY = "AUDIT_BY";
		public static string AUDIT_DATE = "AUDIT_DATE";
		public static string DELETE_BY = "DELETE_BY";
		public static string DELETE_DATE = "DELETE_DATE";
		public static string ACCT_STATUS = "ACCT_STATUS";
		public static string ACCT_BY = "ACCT_BY";
		public static string ACCT_DATE = "ACCT_DATE";
		public static string OPER_STATUS = "OPER_STATUS";
		public static string WORK_STATUS = "WORK_STATUS";
		public static string CHECK_STATUS = "CHECK_STATUS";
		public static string IS_LOCK = "IS_LOCK";
		public static string LOCK_BY = "LOCK_BY";
		public static string LOCK_DATE = "LOCK_DATE";
		public static string IS_MAT = "IS_MAT";
		public static string ACTIVITY_ID = "ACTIVITY_ID";
		public static string ACTIVITY_CODE = "ACTIVITY_CODE";
		public static string VALID_DATE = "VALID_DATE";
		public static string ORDER_AMT = "ORDER_AMT";
		public static string SHEET_QTY = "SHEET_QTY";
		public static string SHEET_AMT = "SHEET_AMT";
		public static string ACCT_AMT = "ACCT_AMT";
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
		public static string INIT_AUDIT_STATUS = "INIT_AUDIT_STATUS";
		public static string INIT_AUDIT_DATE = "INIT_AUDIT_DATE";
		public static string INIT_AUDIT_BY = "INIT_AUDIT_BY";
		public static string ORG_ID = "ORG_ID";
		public static string SUP_CODE = "SUP_CODE";
		public static string SUP_NAME = "SUP_NAME";
		public static string STORAGE_CODE = "STORAGE_CODE";
		public static string STORAGE_NAME = "STORAGE_NAME";
		public static string IS_UPDATE = "IS_UPDATE";
		public static string CREATE_BY_NAME = "CREATE_BY_NAME";
		public static string AUDIT_BY_NAME = "AUDIT_BY_NAME";
		public static string IS_CHECK = "IS_CHECK";
		public static string DELETE_BY_NAME = "DELETE_BY_NAME";

	}
	// -- PtSheetMaster.cs
}
