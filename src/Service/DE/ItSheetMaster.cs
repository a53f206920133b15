/*
 * Maps rows of the IT_SHEET_MASTER table through a BaseEntity<ItSheetMaster> wrapper that is
 * created empty, from one DataRow, or from a DataRow array. The two indexers move the wrapper's
 * position, by index or by row, and return the same instance. The caller then reads or writes the
 * string properties. Each property forwards to the base Get and Set. Its Field attribute records
 * the column name, caption, declared database type, length, nullability, default value and key
 * flag. The static string fields repeat those column names for code that refers to columns by
 * text.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;
namespace Soldafen.Service.DE
{
    /// <summary>
    /// 单据主表(Database ORM)
    /// </summary>
    [Table(Name = "IT_SHEET_MASTER")]
    public class ItSheetMaster : BaseEntity<ItSheetMaster>
    {
        #region -- 构造函数 --
        /// <summary>无参构造函数</summary>
        public ItSheetMaster() : base() { }

        /// <summary>DataRow构造函数</summary>
        /// <param name="drData">DataRow</param>
        public ItSheetMaster(DataRow drData) : base(drData) { }

        /// <summary>DataRow[]构造函数</summary>
        /// <param name="drcData">DataRow[]</param>
        public ItSheetMaster(DataRow[] drcData) : base(drcData) { }
        #endregion

        #region -- 索引器 --
        /// <summary>
        /// 获取指定索引位置的对象
        /// </summary>
        public ItSheetMaster this[int i]
        {
            // The getter hands back this same object, not a new one, after setting RowIndex to i.
            // If a caller holds a = m[0] and b = m[1] at once, both are one object positioned on
            // row 1, so read a row's values before indexing again.
            get 
            {
                // No range check on i is made in this getter; a negative or too-large value goes
                // straight to RowIndex.
                RowIndex = i;
                return this;
            }
        }

        /// <summary>
        /// 获取指定对象的包装对象
        /// </summary>
        /// <param name="drData"></param>
        /// <returns></returns>
        public ItSheetMaster this[DataRow drData]
        {
            // Like the int indexer, this positions the shared instance and returns it. A caller
            // can point the entity at a row it obtained elsewhere without constructing a new
            // entity. No null check is made on drData here.
            get 
            {
                CurrentRow = drData;
                return this;
            }
        }
        #endregion

        #region -- 字段定义 --
        /// <summary>
        /// Each static field holds text equal to its own identifier and to the Name in the matching
        /// property's Field attribute; for example, SHEET_CODE holds "SHEET_CODE", which is also
        /// the Name on SheetCode. Renaming a column means changing both the field and the
        /// attribute.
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
        public static string IS_SYNC_SAP = "IS_SYNC_SAP";
        public static string SYNC_DATE = "SYNC_DATE";
        public static string SYNC_SHEET_CODE = "SYNC_SHEET_CODE";
        public static string ORG_ID = "ORG_ID";
        #endregion

        #region -- 属性定义 --
        /// <summary>主ID, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "MASTER_ID", Caption = "主ID",DataType=typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string MasterId
        {
            // MasterId is the only property in this class with IsPrimaryKey = true. The column is
            // declared decimal (Oracle NUMBER), yet the property is a string, so callers pass and
            // receive its value as text, such as "1001" rather than 1001m.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>单据号, Oracle类型(VARCHAR2),长度(50), 不允许空</summary>
        [Field(Name = "SHEET_CODE", Caption = "单据号",MaxLength=50, Nullable = false)]
        public string SheetCode
        {
            // SheetCode allows up to 50 characters and is Nullable = false with no DefaultValue,
            // so the attribute itself offers no fallback value.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>单据类型, Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "SHEET_TYPE", Caption = "单据类型",DataType=typeof(decimal), Nullable = false)]
        public string SheetType
        {
            // SheetType and StorageId are likewise non-nullable numbers with no DefaultValue,
            // unlike the status columns further down, which default to "0".
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>出入类型, Oracle类型(NUMBER),长度(3,0), 允许空</summary>
        [Field(Name = "IO_TYPE", Caption = "出入类型",DataType=typeof(decimal))]
        public string IoType
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>加密单据号, Oracle类型(VARCHAR2),长度(50), 允许空</summary>
        [Field(Name = "ENCRYPT_CODE", Caption = "加密单据号",MaxLength=50)]
        public string EncryptCode
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>仓库ID, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "STORAGE_ID", Caption = "仓库ID",DataType=typeof(decimal), Nullable = false)]
        public string StorageId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>目的仓库ID, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "D_STORAGE_ID", Caption = "目的仓库ID",DataType=typeof(decimal))]
        public string DStorageId
        {
            // DStorageId is nullable while StorageId is not, so a row can carry a source storage
            // without a destination storage.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>原单类型, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "VOUCHER_TYPE", Caption = "原单类型",DataType=typeof(decimal))]
        public string VoucherType
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>原单ID, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "VOUCHER_ID", Caption = "原单ID",DataType=typeof(decimal))]
        public string VoucherId
        {
            // VoucherType, VoucherId and VoucherCode are all nullable, so a sheet can exist with
            // no source document recorded; VoucherCode allows up to 50 characters, matching
            // SheetCode.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>原单号, Oracle类型(VARCHAR2),长度(50), 允许空</summary>
        [Field(Name = "VOUCHER_CODE", Caption = "原单号",MaxLength=50)]
        public string VoucherCode
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>目标ID, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "TARGET_ID", Caption = "目标ID",DataType=typeof(decimal))]
        public string TargetId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>业务员, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "ORDERMAN_ID", Caption = "业务员",DataType=typeof(decimal))]
        public string OrdermanId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>付款方式, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "PAY_WAY", Caption = "付款方式",DataType=typeof(decimal))]
        public string PayWay
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>付款日期, Oracle类型(DATE),长度(), 允许空</summary>
        [Field(Name = "PAY_DATE", Caption = "付款日期",DataType=typeof(DateTime))]
        public string PayDate
        {
            // PayDate is declared DateTime in the attribute but is a string here, so date values
            // cross this property as text. The same holds for every *_DATE property in this class.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>创建组织, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "CREATE_ORG", Caption = "创建组织",DataType=typeof(decimal), Nullable = false)]
        public string CreateOrg
        {
            // CreateOrg, CreateBy, CreateDate, SaveBy, SaveDate, UpdateBy and UpdateDate are all
            // non-nullable with no DefaultValue, so this mapping supplies no value for them on a
            // new row.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>创建人, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "CREATE_BY", Caption = "创建人",DataType=typeof(decimal), Nullable = false)]
        public string CreateBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>创建时间, Oracle类型(DATE),长度(7), 不允许空</summary>
        [Field(Name = "CREATE_DATE", Caption = "创建时间",DataType=typeof(DateTime), Nullable = false)]
        public string CreateDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>最后保存人, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "SAVE_BY", Caption = "最后保存人",DataType=typeof(decimal), Nullable = false)]
        public string SaveBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>最后保存时间, Oracle类型(DATE),长度(7), 不允许空</summary>
        [Field(Name = "SAVE_DATE", Caption = "最后保存时间",DataType=typeof(DateTime), Nullable = false)]
        public string SaveDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>审核人, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "AUDIT_BY", Caption = "审核人",DataType=typeof(decimal))]
        public string AuditBy
        {
            // AuditBy and AuditDate are nullable and separate from SaveBy and SaveDate, so saving
            // and auditing keep their own person and time.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>审核时间, Oracle类型(DATE),长度(7), 允许空</summary>
        [Field(Name = "AUDIT_DATE", Caption = "审核时间",DataType=typeof(DateTime))]
        public string AuditDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>删除人(作废人,终止人), Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "DELETE_BY", Caption = "删除人(作废人,终止人)",DataType=typeof(decimal))]
        public string DeleteBy
        {
            // DeleteBy and DeleteDate are nullable. Per their captions, they also record who
            // voided or terminated the sheet and when, not only who deleted it.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>删除时间(作废时间,终止时间), Oracle类型(DATE),长度(7), 允许空</summary>
        [Field(Name = "DELETE_DATE", Caption = "删除时间(作废时间,终止时间)",DataType=typeof(DateTime))]
        public string DeleteDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>结账状态,已结账价格就不能在修改(0-未结账,1-已结账), Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "ACCT_STATUS", Caption = "结账状态,已结账价格就不能在修改(0-未结账,1-已结账)",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string AcctStatus
        {
            // Per its caption, AcctStatus is 0 for not settled and 1 for settled, and it defaults
            // to "0". The caption also states that a settled sheet's price can no longer be
            // changed; nothing in this class checks that rule.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>结账人, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "ACCT_BY", Caption = "结账人",DataType=typeof(decimal))]
        public string AcctBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>结账时间, Oracle类型(DATE),长度(7), 允许空</summary>
        [Field(Name = "ACCT_DATE", Caption = "结账时间",DataType=typeof(DateTime))]
        public string AcctDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>操作状态, Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "OPER_STATUS", Caption = "操作状态",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string OperStatus
        {
            // OperStatus, WorkStatus and CheckStatus are each NUMBER(3,0), non-nullable, and
            // default to "0"; their captions give no meaning for other values. OperStatus has the
            // same type as START_OPER_STATUS and END_OPER_STATUS in ItSheetStatusLog.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>工作状态, Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "WORK_STATUS", Caption = "工作状态",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string WorkStatus
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>核对状态, Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "CHECK_STATUS", Caption = "核对状态",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string CheckStatus
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>是否锁定, Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "IS_LOCK", Caption = "是否锁定",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string IsLock
        {
            // IsLock is a non-nullable NUMBER(3,0) defaulting to "0", while LockBy and LockDate
            // are nullable, so a row at its default can leave both of them empty.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>锁定人, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "LOCK_BY", Caption = "锁定人",DataType=typeof(decimal))]
        public string LockBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>锁定时间, Oracle类型(DATE),长度(7), 允许空</summary>
        [Field(Name = "LOCK_DATE", Caption = "锁定时间",DataType=typeof(DateTime))]
        public string LockDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>订货有效期, Oracle类型(DATE),长度(7), 允许空</summary>
        [Field(Name = "VALID_DATE", Caption = "订货有效期",DataType=typeof(DateTime))]
        public string ValidDate
        {
            // ValidDate is a nullable date captioned as the order's validity period, so sheets
            // that are not orders can leave it empty.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>订金金额, Oracle类型(NUMBER),长度(22,4), 不允许空</summary>
        [Field(Name = "ORDER_AMT", Caption = "订金金额",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string OrderAmt
        {
            // OrderAmt, SheetAmt and AcctAmt are NUMBER(22,4), while SheetQty is NUMBER(22,6), and
            // all four default to "0". For example, "12.345678" fits the six decimal places of
            // SheetQty but has more than the four kept by the amount columns.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>单据数量, Oracle类型(NUMBER),长度(22,6), 不允许空</summary>
        [Field(Name = "SHEET_QTY", Caption = "单据数量",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string SheetQty
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>单据金额, Oracle类型(NUMBER),长度(22,4), 不允许空</summary>
        [Field(Name = "SHEET_AMT", Caption = "单据金额",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string SheetAmt
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>结算金额, Oracle类型(NUMBER),长度(22,4), 不允许空</summary>
        [Field(Name = "ACCT_AMT", Caption = "结算金额",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string AcctAmt
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>打印次数, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "PRINT_NUM", Caption = "打印次数",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string PrintNum
        {
            // PrintNum is non-nullable and defaults to "0", so a new row starts with a print count
            // of zero unless a value is set.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>修改人, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "UPDATE_BY", Caption = "修改人",DataType=typeof(decimal), Nullable = false)]
        public string UpdateBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>修改时间, Oracle类型(DATE),长度(7), 不允许空</summary>
        [Field(Name = "UPDATE_DATE", Caption = "修改时间",DataType=typeof(DateTime), Nullable = false)]
        public string UpdateDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>备注, Oracle类型(VARCHAR2),长度(200), 允许空</summary>
        [Field(Name = "MEMO", Caption = "备注",MaxLength=200)]
        public string Memo
        {
            // Memo allows 200 characters. Other1 to Other3 allow 100 each, and Num1 to Num3 are
            // nullable NUMBER(22,6) columns; all of them are nullable.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>其它1, Oracle类型(VARCHAR2),长度(100), 允许空</summary>
        [Field(Name = "OTHER1", Caption = "其它1",MaxLength=100)]
        public string Other1
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>其它2, Oracle类型(VARCHAR2),长度(100), 允许空</summary>
        [Field(Name = "OTHER2", Caption = "其它2",MaxLength=100)]
        public string Other2
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>其它3, Oracle类型(VARCHAR2),长度(100), 允许空</summary>
        [Field(Name = "OTHER3", Caption = "其它3",MaxLength=100)]
        public string Other3
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>数字1, Oracle类型(NUMBER),长度(22,6), 允许空</summary>
        [Field(Name = "NUM1", Caption = "数字1",DataType=typeof(decimal))]
        public string Num1
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>数字2, Oracle类型(NUMBER),长度(22,6), 允许空</summary>
        [Field(Name = "NUM2", Caption = "数字2",DataType=typeof(decimal))]
        public string Num2
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>数字3, Oracle类型(NUMBER),长度(22,6), 允许空</summary>
        [Field(Name = "NUM3", Caption = "数字3",DataType=typeof(decimal))]
        public string Num3
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>是否同步至SAP(0否,1是), Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "IS_SYNC_SAP", Caption = "是否同步至SAP(0否,1是)",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string IsSyncSap
        {
            // Per its caption, IsSyncSap is 0 for no and 1 for yes, and it defaults to "0".
            // SyncDate and SyncSheetCode are nullable, so an unsynchronised row leaves both empty.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>同步时间, Oracle类型(DATE),长度(7), 允许空</summary>
        [Field(Name = "SYNC_DATE", Caption = "同步时间",DataType=typeof(DateTime))]
        public string SyncDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>由ERP同步下来的单号, Oracle类型(VARCHAR2),长度(50), 允许空</summary>
        [Field(Name = "SYNC_SHEET_CODE", Caption = "由ERP同步下来的单号",MaxLength=50)]
        public string SyncSheetCode
        {
            // SyncSheetCode's caption says it holds the sheet number received from the ERP. It
            // allows 50 characters, the same as SheetCode and VoucherCode.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>组织ID, Oracle类型(NUMBER),长度(22), 允许空</summary>
        [Field(Name = "ORG_ID", Caption = "组织ID",DataType=typeof(decimal), QueryOnlyCol = true)]
        public string OrgId
        {
            // OrgId is the only property in this class flagged QueryOnlyCol = true. Unlike
            // CreateOrg, it is nullable.
            get { return Get(); }
            set { Set(value); }
        }
        #endregion
    }
}
