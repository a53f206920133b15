/*
 * Maps the DT_SHEET_MASTER table to an entity in which every column is a string property that
 * forwards to the base class's parameterless Get and Set. Each property's Field attribute records
 * the column name, caption, declared database type, and where given the length, nullability,
 * default, key flag or query-only mark. Converting between those declared types and the string
 * properties is therefore left to the base class. One instance is positioned on data through its
 * constructors and two indexers, and both indexers move and return that same object. Static fields
 * at the end repeat each column name as text.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
	/// <summary>
	/// DT_SHEET_MASTER:
	/// </summary>
	[Table(Name = "DT_SHEET_MASTER")]
	public class DtSheetMaster : BaseEntity<DtSheetMaster>
	{
		/// <summary>
		/// Passes no row to the base class; a row can still be attached afterwards through the
		/// DataRow indexer, which assigns CurrentRow on this instance.
		/// </summary>
		public DtSheetMaster() { }

		/// <summary>
		/// Wraps one existing DataRow by handing it unchanged to the base constructor; no check on
		/// the row or its columns is made in this class.
		/// </summary>
		public DtSheetMaster(DataRow drData)
			: base(drData)
		{ }

		/// <summary>
		/// Hands an array of rows unchanged to the base constructor; the int indexer below then
		/// sets RowIndex on this same instance, and the base class decides how that index relates
		/// to the array.
		/// </summary>
		public DtSheetMaster(DataRow[] drcData)
			: base(drcData)
		{ }

		/// <summary>
		/// Changes RowIndex and returns the instance itself, so a chained access such as
		/// entity[2].SheetCode runs right after the position is set; this indexer does not check i
		/// for range or sign.
		/// </summary>
		public DtSheetMaster this[int i]
		{
			get
			{
				this.RowIndex = i;
				// Returns the same object rather than a new one, so after x = entity[0]; y =
				// entity[1]; x and y are one instance whose RowIndex is 1.
				return this;
			}
		}

		/// <summary>
		/// Replaces CurrentRow with the given row and returns this instance, letting one entity be
		/// reused over rows from elsewhere, e.g. entity[row].MasterId.
		/// </summary>
		public DtSheetMaster this[DataRow drData]
		{
			get
			{
				this.CurrentRow = drData;
				// As with the int indexer, the returned object is this instance, so the row set
				// here replaces the one any earlier holder of the reference saw; a null drData is
				// assigned as given.
				return this;
			}
		}

		
		/// <summary>
		/// 主ID
		///</summary>
		[Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(System.Decimal), Nullable = false, IsPrimaryKey = true)]
		public System.String MasterId
		{
			// Declared as the non-nullable primary key with a Decimal database type, yet read and
			// written as a string; a column of the same name appears in DtSheetStatusLog, where it
			// is not a key.
			get		    {  return Get();}
			// Set receives only the value, with no column name from this setter; any check that
			// the text fits a Decimal is not made here.
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 单据号
		///</summary>
		[Field(Name = "SHEET_CODE", Caption = "单据号", MaxLength = 50, Nullable = false)]
		public System.String SheetCode
		{
			// Required and limited to 50 characters by the attribute; the length is declared, not
			// enforced, in this class.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 单据类型
		///</summary>
		[Field(Name = "SHEET_TYPE", Caption = "单据类型", DataType = typeof(System.Decimal), Nullable = false)]
		public System.String SheetType
		{
			// Required numeric column; unlike the status columns further down it has no
			// DefaultValue, so a new record needs it supplied.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 出入类型
		///</summary>
		[Field(Name = "IO_TYPE", Caption = "出入类型", DataType = typeof(System.Decimal))]
		public System.String IoType
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 加密单据号
		///</summary>
		[Field(Name = "ENCRYPT_CODE", Caption = "加密单据号", MaxLength = 50)]
		public System.String EncryptCode
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 调拨类型
		///</summary>
		[Field(Name = "DT_TYPE", Caption = "调拨类型", DataType = typeof(System.Decimal))]
		public System.String DtType
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 组织/仓库ID
		///</summary>
		[Field(Name = "STORAGE_ID", Caption = "组织/仓库ID", DataType = typeof(System.Decimal), Nullable = false)]
		public System.String StorageId
		{
			// Required source storage column, while its counterpart D_STORAGE_ID below is
			// nullable, so a sheet may have a storage without a destination.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 目的组织/仓库ID
		///</summary>
		[Field(Name = "D_STORAGE_ID", Caption = "目的组织/仓库ID", DataType = typeof(System.Decimal))]
		public System.String DStorageId
		{
			// Optional destination; its code and name appear later only as query-only columns
			// D_STORAGE_CODE and D_STORAGE_NAME.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 原单类型
		///</summary>
		[Field(Name = "VOUCHER_TYPE", Caption = "原单类型", DataType = typeof(System.Decimal))]
		public System.String VoucherType
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 原单ID
		///</summary>
		[Field(Name = "VOUCHER_ID", Caption = "原单ID", DataType = typeof(System.Decimal))]
		public System.String VoucherId
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 原单号
		///</summary>
		[Field(Name = "VOUCHER_CODE", Caption = "原单号", MaxLength = 50)]
		public System.String VoucherCode
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 目标ID
		///</summary>
		[Field(Name = "TARGET_ID", Caption = "目标ID", DataType = typeof(System.Decimal))]
		public System.String TargetId
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 业务员
		///</summary>
		[Field(Name = "ORDERMAN_ID", Caption = "业务员", DataType = typeof(System.Decimal))]
		public System.String OrdermanId
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 驾驶员1
		///</summary>
		[Field(Name = "DRIVER_BY1", Caption = "驾驶员1", DataType = typeof(System.Decimal))]
		public System.String DriverBy1
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 驾驶员2
		///</summary>
		[Field(Name = "DRIVER_BY2", Caption = "驾驶员2", DataType = typeof(System.Decimal))]
		public System.String DriverBy2
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 配货员1
		///</summary>
		[Field(Name = "PREPARE_BY1", Caption = "配货员1", DataType = typeof(System.Decimal))]
		public System.String PrepareBy1
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 配货员2
		///</summary>
		[Field(Name = "PREPARE_BY2", Caption = "配货员2", DataType = typeof(System.Decimal))]
		public System.String PrepareBy2
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 配货员3
		///</summary>
		[Field(Name = "PREPARE_BY3", Caption = "配货员3", DataType = typeof(System.Decimal))]
		public System.String PrepareBy3
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 配货员4
		///</summary>
		[Field(Name = "PREPARE_BY4", Caption = "配货员4", DataType = typeof(System.Decimal))]
		public System.String PrepareBy4
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 驾驶员人数
		///</summary>
		[Field(Name = "DRIVER_CNT", Caption = "驾驶员人数", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String DriverCnt
		{
			// Defaults to the text "0" rather than a number, matching the string type of the
			// property; PREPARE_CNT below follows the same pattern.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 配货员人数
		///</summary>
		[Field(Name = "PREPARE_CNT", Caption = "配货员人数", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String PrepareCnt
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 付款方式
		///</summary>
		[Field(Name = "PAY_WAY", Caption = "付款方式", DataType = typeof(System.Decimal))]
		public System.String PayWay
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 付款日期
		///</summary>
		[Field(Name = "PAY_DATE", Caption = "付款日期", DataType = typeof(System.DateTime))]
		public System.String PayDate
		{
			// Declared as DateTime in the attribute but exposed as a string, so callers pass and
			// receive dates as text; this class fixes no date format.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 发货日期
		///</summary>
		[Field(Name = "SEND_DATE", Caption = "发货日期", DataType = typeof(System.DateTime))]
		public System.String SendDate
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 创建组织
		///</summary>
		[Field(Name = "CREATE_ORG", Caption = "创建组织", DataType = typeof(System.Decimal))]
		public System.String CreateOrg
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
		/// 审核人
		///</summary>
		[Field(Name = "AUDIT_BY", Caption = "审核人", DataType = typeof(System.Decimal))]
		public System.String AuditBy
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 审核时间
		///</summary>
		[Field(Name = "AUDIT_DATE", Caption = "审核时间", DataType = typeof(System.DateTime))]
		public System.String AuditDate
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 操作状态
		///</summary>
		[Field(Name = "OPER_STATUS", Caption = "操作状态", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String OperStatus
		{
			// OPER_STATUS, WORK_STATUS, DT_STATUS and CHECK_STATUS are all nullable numeric
			// columns with default "0"; the status log table records start and end values under
			// the OPER_STATUS name pattern.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 工作状态
		///</summary>
		[Field(Name = "WORK_STATUS", Caption = "工作状态", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String WorkStatus
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 流转状态
		///</summary>
		[Field(Name = "DT_STATUS", Caption = "流转状态", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String DtStatus
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 核对状态
		///</summary>
		[Field(Name = "CHECK_STATUS", Caption = "核对状态", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String CheckStatus
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 是否锁定
		///</summary>
		[Field(Name = "IS_LOCK", Caption = "是否锁定", DataType = typeof(System.Decimal), Nullable = false, DefaultValue = "0")]
		public System.String IsLock
		{
			// One of the few required columns with a default, "0"; LOCK_BY and LOCK_DATE beside it
			// are optional.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 锁定人
		///</summary>
		[Field(Name = "LOCK_BY", Caption = "锁定人", DataType = typeof(System.Decimal))]
		public System.String LockBy
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 锁定时间
		///</summary>
		[Field(Name = "LOCK_DATE", Caption = "锁定时间", DataType = typeof(System.DateTime))]
		public System.String LockDate
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 订货有效期
		///</summary>
		[Field(Name = "VALID_DATE", Caption = "订货有效期", DataType = typeof(System.DateTime))]
		public System.String ValidDate
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 订金金额
		///</summary>
		[Field(Name = "ORDER_AMT", Caption = "订金金额", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String OrderAmt
		{
			// ORDER_AMT, SHEET_QTY, SHEET_AMT and PRINT_NUM default to "0" and are carried as
			// strings, so any arithmetic on them needs a conversion by the caller.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 单据数量
		///</summary>
		[Field(Name = "SHEET_QTY", Caption = "单据数量", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String SheetQty
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 单据金额
		///</summary>
		[Field(Name = "SHEET_AMT", Caption = "单据金额", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String SheetAmt
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 打印次数
		///</summary>
		[Field(Name = "PRINT_NUM", Caption = "打印次数", DataType = typeof(System.Decimal), DefaultValue = "0")]
		public System.String PrintNum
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
		/// 备注
		///</summary>
		[Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
		public System.String Memo
		{
			// Limited to 200 characters, twice the OTHER1 to OTHER3 columns below.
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
			

		
		/// <summary>
		/// 是否可发货
		///</summary>
		[Field(Name = "IS_SEND", Caption = "是否可发货", DataType = typeof(System.Decimal), Nullable = false, DefaultValue = "1")]
		public System.String IsSend
		{
			// The only column here whose default is "1" instead of "0"; it is also required.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 初审人
		///</summary>
		[Field(Name = "INIT_AUDIY_BY", Caption = "初审人", DataType = typeof(System.Decimal))]
		public System.String InitAudiyBy
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 初审时间
		///</summary>
		[Field(Name = "INIT_AUDIT_DATE", Caption = "初审时间", DataType = typeof(System.DateTime))]
		public System.String InitAuditDate
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 复审人
		///</summary>
		[Field(Name = "REVIEW_AUDIY_BY", Caption = "复审人", DataType = typeof(System.Decimal))]
		public System.String ReviewAudiyBy
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 复审时间
		///</summary>
		[Field(Name = "REVIEW_AUDIT_DATE", Caption = "复审时间", DataType = typeof(System.DateTime))]
		public System.String ReviewAuditDate
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 是否同步至SAP(0否,1是)
		///</summary>
		[Field(Name = "IS_SYNC_SAP", Caption = "是否同步至SAP(0否,1是)", DataType = typeof(System.Decimal), Nullable = false, DefaultValue = "0")]
		public System.String IsSyncSap
		{
			// Required with default "0"; the caption states 0 and 1 as its two values, and
			// SYNC_DATE and SYNC_SHEET_CODE below are its optional companions.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 同步时间
		///</summary>
		[Field(Name = "SYNC_DATE", Caption = "同步时间", DataType = typeof(System.DateTime))]
		public System.String SyncDate
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 由ERP同步下来的单号
		///</summary>
		[Field(Name = "SYNC_SHEET_CODE", Caption = "由ERP同步下来的单号", MaxLength = 50)]
		public System.String SyncSheetCode
		{
			// Text code of up to 50 characters, kept separate from SHEET_CODE.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 本方仓库编号
		///</summary>
		[Field(Name = "STORAGE_CODE", Caption = "本方仓库编号", MaxLength = 50, QueryOnlyCol = true)]
		public System.String StorageCode
		{
			// First property marked QueryOnlyCol; from here to IsReplace every property carries
			// that mark and holds codes, names or flags alongside the stored columns above.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 本方仓库名称
		///</summary>
		[Field(Name = "STORAGE_NAME", Caption = "本方仓库名称", MaxLength = 100, QueryOnlyCol = true)]
		public System.String StorageName
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 对方仓库编号
		///</summary>
		[Field(Name = "D_STORAGE_CODE", Caption = "对方仓库编号", MaxLength = 50, QueryOnlyCol = true)]
		public System.String DStorageCode
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 对方仓库名称
		///</summary>
		[Field(Name = "D_STORAGE_NAME", Caption = "对方仓库名称", MaxLength = 100, QueryOnlyCol = true)]
		public System.String DStorageName
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 本方组织ID
		///</summary>
		[Field(Name = "ORG_ID", Caption = "本方组织ID", DataType = typeof(System.Decimal), QueryOnlyCol = true)]
		public System.String OrgId
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 本方组织编号
		///</summary>
		[Field(Name = "ORG_CODE", Caption = "本方组织编号", MaxLength = 50, QueryOnlyCol = true)]
		public System.String OrgCode
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 本方组织名称
		///</summary>
		[Field(Name = "ORG_NAME", Caption = "本方组织名称", MaxLength = 100, QueryOnlyCol = true)]
		public System.String OrgName
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 对方组织编号
		///</summary>
		[Field(Name = "D_ORG_CODE", Caption = "对方组织编号", MaxLength = 50, QueryOnlyCol = true)]
		public System.String DOrgCode
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 对方组织名称
		///</summary>
		[Field(Name = "D_ORG_NAME", Caption = "对方组织名称", MaxLength = 100, QueryOnlyCol = true)]
		public System.String DOrgName
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 创建人名称
		///</summary>
		[Field(Name = "CREATE_BY_NAME", Caption = "创建人名称", MaxLength = 100, QueryOnlyCol = true)]
		public System.String CreateByName
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 审核人名称
		///</summary>
		[Field(Name = "AUDIT_BY_NAME", Caption = "审核人名称", MaxLength = 100, QueryOnlyCol = true)]
		public System.String AuditByName
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 是否选中
		///</summary>
		[Field(Name = "IS_CHECK", Caption = "是否选中", QueryOnlyCol = true)]
		public System.String IsCheck
		{
			// Has neither DataType nor MaxLength in its attribute, unlike the other query-only
			// columns; IS_REPLACE is declared the same way.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 退仓原因
		///</summary>
		[Field(Name = "RETURN_REASON", Caption = "退仓原因", MaxLength = 100, QueryOnlyCol = true)]
		public System.String ReturnReason
		{
			get		    {  return Get();}
			set		    {  Set(value);}
		}
			

		
		/// <summary>
		/// 是否替换
		///</summary>
		[Field(Name = "IS_REPLACE", Caption = "是否替换", QueryOnlyCol = true)]
		public System.String IsReplace
		{
			// Last property; the constant list below repeats every column name in the same order
			// as the properties.
			get		    {  return Get();}
			set		    {  Set(value);}
		}
		#region 字段名常量
		
		/// <summary>
		/// Each field holds the same text as one Field attribute Name above, so
		/// DtSheetMaster.SHEET_CODE can stand in for a literal when a DataRow or query names a
		/// column.
		/// </summary>
		public static string MASTER_ID = "MASTER_ID";
		public static string SHEET_CODE = "SHEET_CODE";
		public static string SHEET_TYPE = "SHEET_TYPE";
		public static string IO_TYPE = "IO_TYPE";
		public static string ENCRYPT_CODE = "ENCRYPT_CODE";
		public static string DT_TYPE = "DT_TYPE";
		public static string STORAGE_ID = "STORAGE_ID";
		public static string D_STORAGE_ID = "D_STORAGE_ID";
		public static string VOUCHER_TYPE = "VOUCHER_TYPE";
		public static string VOUCHER_ID = "VOUCHER_ID";
		public static string VOUCHER_CODE = "VOUCHER_CODE";
		public static string TARGET_ID = "TARGET_ID";
		public static string ORDERMAN_ID = "ORDERMAN_ID";
		public static string DRIVER_BY1 = "DRIVER_BY1";
		public static string DRIVER_BY2 = "DRIVER_BY2";
		public static string PREPARE_BY1 = "PREPARE_BY1";
		public static string PREPARE_BY2 = "PREPARE_BY2";
		public static string PREPARE_BY3 = "PREPARE_BY3";
		public static string PREPARE_BY4 = "PREPARE_BY4";
		public static string DRIVER_CNT = "DRIVER_CNT";
		public static string PREPARE_CNT = "PREPARE_CNT";
		public static string PAY_WAY = "PAY_WAY";
		public static string PAY_DATE = "PAY_DATE";
		public static string SEND_DATE = "SEND_DATE";
		public static string CREATE_ORG = "CREATE_ORG";
		public static string CREATE_BY = "CREATE_BY";
		public static string CREATE_DATE = "CREATE_DATE";
		public static string AUDIT_BY = "AUDIT_BY";
		public static string AUDIT_DATE = "AUDIT_DATE";
		public static string OPER_STATUS = "OPER_STATUS";
		public static string WORK_STATUS = "WORK_STATUS";
		public static string DT_STATUS = "DT_STATUS";
		public static string CHECK_STATUS = "CHECK_STATUS";
		public static string IS_LOCK = "IS_LOCK";
		public static string LOCK_BY = "LOCK_BY";
		public static string LOCK_DATE = "LOCK_DATE";
		public static string VALID_DATE = "VALID_DATE";
		public static string ORDER_AMT = "ORDER_AMT";
		public static string SHEET_QTY = "SHEET_QTY";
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
		public static string IS_SEND = "IS_SEND";
		public static string INIT_AUDIY_BY = "INIT_AUDIY_BY";
		public static string INIT_AUDIT_DATE = "INIT_AUDIT_DATE";
		public static string REVIEW_AUDIY_BY = "REVIEW_AUDIY_BY";
		public static string REVIEW_AUDIT_DATE = "REVIEW_AUDIT_DATE";
		public static string IS_SYNC_SAP = "IS_SYNC_SAP";
		public static string SYNC_DATE = "SYNC_DATE";
		public static string SYNC_SHEET_CODE = "SYNC_SHEET_CODE";
		/// <summary>
		/// From STORAGE_CODE to IS_REPLACE the names belong to properties marked QueryOnlyCol; the
		/// ones before belong to columns without that mark.
		/// </summary>
		public static string STORAGE_CODE = "STORAGE_CODE";
		public static string STORAGE_NAME = "STORAGE_NAME";
		public static string D_STORAGE_CODE = "D_STORAGE_CODE";
		public static string D_STORAGE_NAME = "D_STORAGE_NAME";
		public static string ORG_ID = "ORG_ID";
		public static string ORG_CODE = "ORG_CODE";
		public static string ORG_NAME = "ORG_NAME";
		public static string D_ORG_CODE = "D_ORG_CODE";
		public static string D_ORG_NAME = "D_ORG_NAME";
		public static string CREATE_BY_NAME = "CREATE_BY_NAME";
		public static string AUDIT_BY_NAME = "AUDIT_BY_NAME";
		public static string IS_CHECK = "IS_CHECK";
		public static string RETURN_REASON = "RETURN_REASON";
		/// <summary>
		/// A column added to the class needs both a property and a line here, since nothing in this
		/// file ties the attribute Name to these strings.
		/// </summary>
		public static string IS_REPLACE = "IS_REPLACE";
		#endregion
	}
}
