/*
 * Maps the OT_ELMPLAT_STATUS_LOG table onto a BaseEntity subclass. Each string property is bound
 * to a column by its Field attribute and is read and written only through the base Get() and
 * Set(). Besides the LOG_ID primary key, each row needs a MASTER_ID and a LOG_TYPE. LOG_TYPE
 * defaults to "0" when no value is given. The two indexers reposition this same instance by
 * RowIndex or by CurrentRow and hand it back, so the row seen by later property reads is whichever
 * one the last indexer call picked.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;


namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    /// <summary>
    /// 饿了么订单状态日志表
    /// </summary>
    [Table(Name = "OT_ELMPLAT_STATUS_LOG")]
    public class OtElmplatStatusLog : BaseEntity<OtElmplatStatusLog>
    {
        #region 构造方法

        /// <summary>
        /// 默认构造方法
        /// </summary>
        public OtElmplatStatusLog() { }

        /// <summary>
        /// 带DataRow的构造方法
        /// </summary>
        /// <param name="drData">DataRow行数据</param>
        public OtElmplatStatusLog(DataRow drData) : base(drData) { }

        /// <summary>
        /// 带DataRow数组的构造方法
        /// </summary>
        /// <param name="drcData">DataRow行数据</param>
        public OtElmplatStatusLog(DataRow[] drcData) : base(drcData) { }

        #endregion

        #region 重写行索引和数据行方法

        /// <summary>
        /// 重写行索引方法
        /// </summary>
        /// <param name="i">行索引器默认为0</param>
        public new OtElmplatStatusLog this[int i] { get { RowIndex = i; return this; } }

        /// <summary>
        /// 重写数据行获取实体值方法
        /// </summary>
        /// <param name="drData">DataRow行数据</param>
        /// <returns>数据行实体</returns>
        public new OtElmplatStatusLog this[DataRow drData] { get { this.CurrentRow = drData; return this; } }

        #endregion

        #region 实体属性

        /// <summary>
        /// 日志ID
        /// </summary>
        [Field(Name = "LOG_ID", Caption = "日志ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string LogId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 主ID
        /// </summary>
        [Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(decimal), Nullable = false)]
        public string MasterId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 开始操作状态
        /// </summary>
        [Field(Name = "START_OPER_STATUS", Caption = "开始操作状态", DataType = typeof(decimal))]
        public string StartOperStatus { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 结束操作状态
        /// </summary>
        [Field(Name = "END_OPER_STATUS", Caption = "结束操作状态", DataType = typeof(decimal))]
        public string EndOperStatus { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 创建人
        /// </summary>
        [Field(Name = "CREATE_BY", Caption = "创建人", DataType = typeof(decimal))]
        public string CreateBy { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Field(Name = "CREATE_DATE", Caption = "创建日期", DataType = typeof(DateTime))]
        public string CreateDate { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 修改人
        /// </summary>
        [Field(Name = "UPDATE_BY", Caption = "修改人", DataType = typeof(decimal))]
        public string UpdateBy { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 修改日期
        /// </summary>
        [Field(Name = "UPDATE_DATE", Caption = "修改日期", DataType = typeof(DateTime))]
        public string UpdateDate { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 备注
        /// </summary>
        [Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
        public string Memo { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 日志类型 0:平台订单状态 1:ERP订单状态
        /// </summary>
        [Field(Name = "LOG_TYPE", Caption = "日志类型 0:平台订单状态 1:ERP订单状态", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string LogType { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 日志描述
        /// </summary>
        [Field(Name = "LOG_DESC", Caption = "日志描述", MaxLength = 500)]
        public string LogDesc { get { return Get(); } set { Set(value); } }

        #endregion

        #region 数据库字段静态名称

        /// <summary>
        /// Each string below matches a Field Name above and must change together with it. LOG_ID is
        /// the only primary key.
        /// </summary>
        public static string LOG_ID = "LOG_ID";
        /// <summary>
        /// MASTER_ID is a required decimal with the same name and type as OtElmplatMaster's primary
        /// key. It is not flagged IsPrimaryKey here.
        /// </summary>
        public static string MASTER_ID = "MASTER_ID";
        /// <summary>
        /// START_OPER_STATUS and END_OPER_STATUS are both nullable decimals, so a row may hold one
        /// without the other.
        /// </summary>
        public static string START_OPER_STATUS = "START_OPER_STATUS";
        public static string END_OPER_STATUS = "END_OPER_STATUS";
        public static string CREATE_BY = "CREATE_BY";
        public static string CREATE_DATE = "CREATE_DATE";
        public static string UPDATE_BY = "UPDATE_BY";
        public static string UPDATE_DATE = "UPDATE_DATE";
        public static string MEMO = "MEMO";
        /// <summary>
        /// LOG_TYPE is a decimal that may not be null and defaults to "0". Its allowed values
        /// appear only in the caption and summary; nothing in this class checks them.
        /// </summary>
        public static string LOG_TYPE = "LOG_TYPE";
        /// <summary>
        /// LOG_DESC allows 500 characters, more than MEMO's 200 in this table.
        /// </summary>
        public static string LOG_DESC = "LOG_DESC";

        #endregion
    }
}
