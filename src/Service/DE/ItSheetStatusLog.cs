/*
 * Maps rows of the IT_SHEET_STATUS_LOG table. Each row records a start and an end operation status
 * against a MASTER_ID, using the same BaseEntity pattern as ItSheetMaster: construct the entity
 * empty or from DataRows, position it with an indexer, then use the string properties. LogId is
 * the primary key. MasterId uses the same column name as ItSheetMaster's key but is not flagged as
 * a key here.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;
namespace Soldafen.Service.DE
{
    /// <summary>
    /// 单据操作状态日志(Database ORM)
    /// </summary>
    [Table(Name = "IT_SHEET_STATUS_LOG")]
    public class ItSheetStatusLog : BaseEntity<ItSheetStatusLog>
    {
        #region -- 构造函数 --
        /// <summary>无参构造函数</summary>
        public ItSheetStatusLog() : base() { }

        /// <summary>DataRow构造函数</summary>
        /// <param name="drData">DataRow</param>
        public ItSheetStatusLog(DataRow drData) : base(drData) { }

        /// <summary>DataRow[]构造函数</summary>
        /// <param name="drcData">DataRow[]</param>
        public ItSheetStatusLog(DataRow[] drcData) : base(drcData) { }
        #endregion

        #region -- 索引器 --
        /// <summary>
        /// 获取指定索引位置的对象
        /// </summary>
        public ItSheetStatusLog this[int i]
        {
            get 
            {
                // As in ItSheetMaster, the getter sets RowIndex on this instance and returns it.
                // If a caller holds log[0] and log[1] at once, both are one object positioned on
                // row 1.
                RowIndex = i;
                return this;
            }
        }

        /// <summary>
        /// 获取指定对象的包装对象
        /// </summary>
        /// <param name="drData"></param>
        /// <returns></returns>
        public ItSheetStatusLog this[DataRow drData]
        {
            get 
            {
                // Positions the shared instance on drData. No check is made here that drData is
                // non-null or has this table's columns.
                CurrentRow = drData;
                return this;
            }
        }
        #endregion

        #region -- 字段定义 --
        /// <summary>
        /// Each field's text equals its identifier and the Name in the matching property's Field
        /// attribute; for example, LOG_TYPE holds "LOG_TYPE", as used on LogType.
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

        #region -- 属性定义 --
        /// <summary>日志ID, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "LOG_ID", Caption = "日志ID",DataType=typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string LogId
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>日志类型(0-正常,1-结账), Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "LOG_TYPE", Caption = "日志类型(0-正常,1-结账)",DataType=typeof(decimal), Nullable = false,DefaultValue="0")]
        public string LogType
        {
            // Per its caption, LogType is 0 for normal and 1 for settlement, and it defaults to
            // "0", echoing the 0/1 settlement wording of ItSheetMaster.AcctStatus.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>主ID, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "MASTER_ID", Caption = "主ID",DataType=typeof(decimal), Nullable = false)]
        public string MasterId
        {
            // MasterId is not flagged IsPrimaryKey, so this mapping places no uniqueness on it. It
            // is a non-nullable decimal exposed as a string, like ItSheetMaster.MasterId.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>开始操作状态, Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "START_OPER_STATUS", Caption = "开始操作状态",DataType=typeof(decimal), Nullable = false)]
        public string StartOperStatus
        {
            // StartOperStatus and EndOperStatus are both non-nullable NUMBER(3,0) columns with no
            // default, the same type as ItSheetMaster's OperStatus, so each log row must be given
            // both values.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>结束操作状态, Oracle类型(NUMBER),长度(3,0), 不允许空</summary>
        [Field(Name = "END_OPER_STATUS", Caption = "结束操作状态",DataType=typeof(decimal), Nullable = false)]
        public string EndOperStatus
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>备注, Oracle类型(VARCHAR2),长度(200), 允许空</summary>
        [Field(Name = "MEMO", Caption = "备注",MaxLength=200)]
        public string Memo
        {
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>创建人, Oracle类型(NUMBER),长度(22), 不允许空</summary>
        [Field(Name = "CREATE_BY", Caption = "创建人",DataType=typeof(decimal), Nullable = false)]
        public string CreateBy
        {
            // CreateBy, CreateDate, UpdateBy and UpdateDate are non-nullable with no DefaultValue,
            // so this mapping supplies none of them on a new row.
            get { return Get(); }
            set { Set(value); }
        }
        /// <summary>创建时间, Oracle类型(DATE),长度(7), 不允许空</summary>
        [Field(Name = "CREATE_DATE", Caption = "创建时间",DataType=typeof(DateTime), Nullable = false)]
        public string CreateDate
        {
            // CreateDate and UpdateDate are declared DateTime but exposed as strings, so their
            // values cross these properties as text.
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
        /// <summary>其它1, Oracle类型(VARCHAR2),长度(100), 允许空</summary>
        [Field(Name = "OTHER1", Caption = "其它1",MaxLength=100)]
        public string Other1
        {
            // Other1 to Other3 (VARCHAR2 of 100) and Num1 to Num3 (NUMBER 22,6) are all nullable,
            // matching the same columns in ItSheetMaster.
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
        #endregion
    }
}
