/*
 * Maps OT_ELMORDER_STATUS_LOG rows. Each row is keyed by LOG_ID and tied to a required MASTER_ID,
 * with START_OPER_STATUS and END_OPER_STATUS recording a starting and an ending operation status.
 * Audit columns and MEMO follow, and no column is QueryOnlyCol. As in the other classes here, the
 * properties are strings that defer to the inherited Get and Set, and the indexers move this
 * instance's row position and return it.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;


namespace Soldafen.DE
{
    [Table(Name = "OT_ELMORDER_STATUS_LOG")]
    public class OtElmorderStatusLog : BaseEntity<OtElmorderStatusLog>
    {
        #region 构造函数
        /// <summary>
        /// Empty constructors; the row overloads forward straight to BaseEntity.
        /// </summary>
        public OtElmorderStatusLog() { }
        public OtElmorderStatusLog(DataRow drData) : base(drData) { }
        public OtElmorderStatusLog(DataRow[] drcData) : base(drcData) { }
        #endregion		

        #region 属性访问

        /// <summary>
        /// 通过索引取值
        /// </summary>
        public OtElmorderStatusLog this[int i]
        {
            // Returns this instance after setting RowIndex, so every result of the indexer is one
            // shared object.
            get { RowIndex = i; return this; }
        }

        /// <summary>
        /// 通过数据行取值
        /// </summary>
        public OtElmorderStatusLog this[DataRow drData]
        {
            // Sets CurrentRow and returns the same instance.
            get { CurrentRow = drData; return this; }
        }

        public static string LOG_ID = "LOG_ID";
        /// <summary>
        /// 日志ID 
        /// </summary>
        [Field (Name="LOG_ID",Caption="日志ID",DataType=typeof(Decimal),Nullable=false,IsPrimaryKey=true)]
        public string LogId
        {
            // LOG_ID is the primary key, required, declared Decimal and carried as text.
            get { return Get(); }
            set { Set(value); }
        }
        public static string MASTER_ID = "MASTER_ID";
        /// <summary>
        /// 主ID 
        /// </summary>
        [Field (Name="MASTER_ID",Caption="主ID",DataType=typeof(Decimal),Nullable=false)]
        public string MasterId
        {
            // MASTER_ID is required, so every row must carry a value here.
            get { return Get(); }
            set { Set(value); }
        }
        public static string START_OPER_STATUS = "START_OPER_STATUS";
        /// <summary>
        /// 开始操作状态 
        /// </summary>
        [Field (Name="START_OPER_STATUS",Caption="开始操作状态",DataType=typeof(Decimal))]
        public string StartOperStatus
        {
            // Neither status column sets Nullable or DefaultValue, unlike MASTER_ID.
            get { return Get(); }
            set { Set(value); }
        }
        public static string END_OPER_STATUS = "END_OPER_STATUS";
        /// <summary>
        /// 结束操作状态 
        /// </summary>
        [Field (Name="END_OPER_STATUS",Caption="结束操作状态",DataType=typeof(Decimal))]
        public string EndOperStatus
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string CREATE_BY = "CREATE_BY";
        /// <summary>
        /// 创建人 
        /// </summary>
        [Field (Name="CREATE_BY",Caption="创建人",DataType=typeof(Decimal))]
        public string CreateBy
        {
            // Here CREATE_BY comes before CREATE_DATE and UPDATE_BY before UPDATE_DATE, the
            // reverse of the declaration order in the GM_MT classes.
            get { return Get(); }
            set { Set(value); }
        }
        public static string CREATE_DATE = "CREATE_DATE";
        /// <summary>
        /// 创建日期 
        /// </summary>
        [Field (Name="CREATE_DATE",Caption="创建日期",DataType=typeof(DateTime))]
        public string CreateDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string UPDATE_BY = "UPDATE_BY";
        /// <summary>
        /// 修改人 
        /// </summary>
        [Field (Name="UPDATE_BY",Caption="修改人",DataType=typeof(Decimal))]
        public string UpdateBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string UPDATE_DATE = "UPDATE_DATE";
        /// <summary>
        /// 修改日期 
        /// </summary>
        [Field (Name="UPDATE_DATE",Caption="修改日期",DataType=typeof(DateTime))]
        public string UpdateDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string MEMO = "MEMO";
        /// <summary>
        /// 备注 
        /// </summary>
        [Field (Name="MEMO",Caption="备注",MaxLength=200)]
        public string Memo
        {
            // MEMO allows up to 200 characters.
            get { return Get(); }
            set { Set(value); }
        }

        #endregion
    }
}
