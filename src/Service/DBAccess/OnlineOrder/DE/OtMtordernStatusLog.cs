/*
 * Maps rows of table OT_MTORDERN_STATUS_LOG, the mall sales order status log, onto BaseEntity;
 * each property reads and writes its column through Get and Set, with the column described by its
 * Field attribute. An instance can be built empty, from one DataRow or from an array of rows. The
 * two indexers set the row position BaseEntity keeps, RowIndex or CurrentRow, and return the same
 * instance rather than a new one. Static string fields hold the column names for code that
 * addresses columns by name.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    /// <summary>
    /// Soldafen.Service.DBAccess.OnlineOrder.DE.OT_MTORDERN_STATUS_LOG
    /// 商城-销售订单状态日志
    /// </summary>
    [Table(Name = "OT_MTORDERN_STATUS_LOG")]
    public class OtMtordernStatusLog : BaseEntity<OtMtordernStatusLog>
    {
        #region construct
        
        /// <summary>构造函数
        /// </summary>
        public OtMtordernStatusLog() {
        }
            
        /// <summary>构造函数
        /// </summary>
        /// <param name="drData">实体数据行</param>
        public OtMtordernStatusLog(DataRow drData) : base(drData) {
        }
            
        /// <summary>构造函数
        /// </summary>
        /// <param name="drcData">实体数据行集</param>
        public OtMtordernStatusLog(DataRow[] drcData) : base(drcData) {
        }
        #endregion
     
        #region indexer

        /// <summary>索引器
        /// </summary>
        /// <param name="i">索引器行号</param>
        /// <returns>结果</returns>
        public OtMtordernStatusLog this[int i] {
            get {
                // Because the indexer returns this, log[2].Memo sets RowIndex to 2 on the shared
                // instance and then reads Memo; the position stays 2 for later calls until it is
                // changed again.
                RowIndex = i;
                return this;
            }
        }
        
        /// <summary>索引器
        /// </summary>
        /// <param name="drData">DataRow</param>
        /// <returns>结果</returns>
        public OtMtordernStatusLog this[ DataRow drData ] 
        {
            get {
                // Same pattern with a DataRow: the given row becomes CurrentRow of this instance,
                // and the indexer itself creates no new entity.
                CurrentRow = drData;
                return this;
            }
        }
        #endregion
    
        #region public fields

        /// <summary>LOG_ID</summary>
        public static string LOG_ID = "LOG_ID";
    
        /// <summary>MASTER_ID</summary>
        public static string MASTER_ID = "MASTER_ID";
    
        /// <summary>START_OPER_STATUS</summary>
        public static string START_OPER_STATUS = "START_OPER_STATUS";
    
        /// <summary>END_OPER_STATUS</summary>
        public static string END_OPER_STATUS = "END_OPER_STATUS";
    
        /// <summary>CREATE_BY</summary>
        public static string CREATE_BY = "CREATE_BY";
    
        /// <summary>CREATE_DATE</summary>
        public static string CREATE_DATE = "CREATE_DATE";
    
        /// <summary>UPDATE_BY</summary>
        public static string UPDATE_BY = "UPDATE_BY";
    
        /// <summary>UPDATE_DATE</summary>
        public static string UPDATE_DATE = "UPDATE_DATE";
    
        /// <summary>MEMO</summary>
        public static string MEMO = "MEMO";
    
        /// <summary>LOG_TYPE</summary>
        public static string LOG_TYPE = "LOG_TYPE";
    
        /// <summary>LOG_DESC</summary>
        public static string LOG_DESC = "LOG_DESC";
        #endregion

        /// <summary>日志ID
        /// </summary>
        [Field(Name = "LOG_ID", Caption = "日志ID", DataType = typeof(Decimal), Nullable = false, IsPrimaryKey = true)]
        public string LogId {
            // LOG_ID is the non-nullable primary key. Although its column is declared Decimal, the
            // property exposes it as a string, as every property here does, including the DateTime
            // columns.
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>主ID
        /// </summary>
        [Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(Decimal), Nullable = false)]
        public string MasterId {
            // MASTER_ID is required (Nullable = false), like LOG_ID and LOG_TYPE; all other
            // columns here may be left empty.
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>开始操作状态
        /// </summary>
        [Field(Name = "START_OPER_STATUS", Caption = "开始操作状态", DataType = typeof(Decimal))]
        public string StartOperStatus {
            // Paired with END_OPER_STATUS: the status at the start and at the end of the logged
            // operation, both optional Decimal columns.
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>结束操作状态
        /// </summary>
        [Field(Name = "END_OPER_STATUS", Caption = "结束操作状态", DataType = typeof(Decimal))]
        public string EndOperStatus {
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>创建人
        /// </summary>
        [Field(Name = "CREATE_BY", Caption = "创建人", DataType = typeof(Decimal))]
        public string CreateBy {
            // CREATE_BY and UPDATE_BY are declared Decimal columns, not text columns like MEMO.
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>创建日期
        /// </summary>
        [Field(Name = "CREATE_DATE", Caption = "创建日期", DataType = typeof(DateTime))]
        public string CreateDate {
            // CREATE_DATE and UPDATE_DATE are DateTime columns exposed as strings.
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>修改人
        /// </summary>
        [Field(Name = "UPDATE_BY", Caption = "修改人", DataType = typeof(Decimal))]
        public string UpdateBy {
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>修改日期
        /// </summary>
        [Field(Name = "UPDATE_DATE", Caption = "修改日期", DataType = typeof(DateTime))]
        public string UpdateDate {
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>备注
        /// </summary>
        [Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
        public string Memo {
            // MEMO allows up to 200 characters, per MaxLength.
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>1:ERP订单状态 
        /// 2:ERP订单处理状态 3:ERP退单状态  5:平台退单状态
        /// </summary>
        [Field(Name = "LOG_TYPE", Caption = "1:ERP订单状态 2:ERP订单处理状态 3:ERP退单状态 5:平台退单状态", DataType = typeof(Decimal), Nullable = false, DefaultValue = "0")]
        public string LogType {
            // The declared default 0 is none of the listed codes 1, 2, 3 and 5, so a row stored
            // without LogType set carries type 0 whenever that default is applied.
            get { return Get(); }
            set { Set(value); }
        }
    
        /// <summary>日志描述
        /// </summary>
        [Field(Name = "LOG_DESC", Caption = "日志描述", MaxLength = 500)]
        public string LogDesc {
            // LOG_DESC is the longer free-text column, MaxLength 500 against 200 for MEMO.
            get { return Get(); }
            set { Set(value); }
        }

    }
}
