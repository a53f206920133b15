/*
 * Maps the OT_ELMPLAT_SERVICE_ERR_LOG table onto a BaseEntity subclass, using the same pattern as
 * the other entities here: Field attributes bind string properties to columns, and every getter
 * and setter goes through the base Get() and Set(). Only four columns are declared non-nullable:
 * LOG_ID (the primary key), LOG_TYPE, GUID_CODE and METHOD_NAME. A row must therefore carry those
 * four before it meets its own schema, while every other column may stay empty. The int indexer
 * sets RowIndex and the DataRow indexer sets CurrentRow on this same object and return it, so
 * repositioning one reference repositions every holder of that instance.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;


namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    /// <summary>
    /// 饿了么WebService错误日志表
    /// </summary>
    [Table(Name = "OT_ELMPLAT_SERVICE_ERR_LOG")]
    public class OtElmplatServiceErrLog : BaseEntity<OtElmplatServiceErrLog>
    {
        #region 构造方法

        /// <summary>
        /// 默认构造方法
        /// </summary>
        public OtElmplatServiceErrLog() { }

        /// <summary>
        /// 带DataRow的构造方法
        /// </summary>
        /// <param name="drData">DataRow行数据</param>
        public OtElmplatServiceErrLog(DataRow drData) : base(drData) { }

        /// <summary>
        /// 带DataRow数组的构造方法
        /// </summary>
        /// <param name="drcData">DataRow行数据</param>
        public OtElmplatServiceErrLog(DataRow[] drcData) : base(drcData) { }

        #endregion

        #region 重写行索引和数据行方法

        /// <summary>
        /// 重写行索引方法
        /// </summary>
        /// <param name="i">行索引器默认为0</param>
        public new OtElmplatServiceErrLog this[int i] { get { RowIndex = i; return this; } }

        /// <summary>
        /// 重写数据行获取实体值方法
        /// </summary>
        /// <param name="drData">DataRow行数据</param>
        /// <returns>数据行实体</returns>
        public new OtElmplatServiceErrLog this[DataRow drData] { get { this.CurrentRow = drData; return this; } }

        #endregion

        #region 实体属性

        /// <summary>
        /// 日志ID
        /// </summary>
        [Field(Name = "LOG_ID", Caption = "日志ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string LogId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 日志类型(0-调用,1-返回,2-打包实体)
        /// </summary>
        [Field(Name = "LOG_TYPE", Caption = "日志类型(0-调用,1-返回,2-打包实体)", DataType = typeof(decimal), Nullable = false)]
        public string LogType { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// GUID
        /// </summary>
        [Field(Name = "GUID_CODE", Caption = "GUID", MaxLength = 100, Nullable = false)]
        public string GuidCode { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 调用方法
        /// </summary>
        [Field(Name = "METHOD_NAME", Caption = "调用方法", MaxLength = 100, Nullable = false)]
        public string MethodName { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 单据号
        /// </summary>
        [Field(Name = "SHEET_CODE", Caption = "单据号", MaxLength = 50)]
        public string SheetCode { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 日志描述
        /// </summary>
        [Field(Name = "LOG_DESC", Caption = "日志描述", MaxLength = 200)]
        public string LogDesc { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 日志错误代码
        /// </summary>
        [Field(Name = "LOG_CODE", Caption = "日志错误代码", MaxLength = 100)]
        public string LogCode { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 日志错误内容
        /// </summary>
        [Field(Name = "LOG_CONTENT", Caption = "日志错误内容", MaxLength = 4000)]
        public string LogContent { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 备注
        /// </summary>
        [Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
        public string Memo { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 创建者
        /// </summary>
        [Field(Name = "CREATE_BY", Caption = "创建者", DataType = typeof(decimal))]
        public string CreateBy { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 创建时间
        /// </summary>
        [Field(Name = "CREATE_DATE", Caption = "创建时间", DataType = typeof(DateTime))]
        public string CreateDate { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 修改者
        /// </summary>
        [Field(Name = "UPDATE_BY", Caption = "修改者", DataType = typeof(decimal))]
        public string UpdateBy { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 修改时间
        /// </summary>
        [Field(Name = "UPDATE_DATE", Caption = "修改时间", DataType = typeof(DateTime))]
        public string UpdateDate { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 数字1
        /// </summary>
        [Field(Name = "NUM1", Caption = "数字1", DataType = typeof(decimal))]
        public string Num1 { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 数字2
        /// </summary>
        [Field(Name = "NUM2", Caption = "数字2", DataType = typeof(decimal))]
        public string Num2 { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 数字3
        /// </summary>
        [Field(Name = "NUM3", Caption = "数字3", DataType = typeof(decimal))]
        public string Num3 { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 其他1
        /// </summary>
        [Field(Name = "OTHER1", Caption = "其他1", MaxLength = 100)]
        public string Other1 { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 其他2
        /// </summary>
        [Field(Name = "OTHER2", Caption = "其他2", MaxLength = 100)]
        public string Other2 { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 其他3
        /// </summary>
        [Field(Name = "OTHER3", Caption = "其他3", MaxLength = 100)]
        public string Other3 { get { return Get(); } set { Set(value); } }

        #endregion

        #region 数据库字段静态名称

        /// <summary>
        /// Each string below matches the Name of a Field attribute above; changing a column name
        /// needs both edits. LOG_ID is the only column flagged IsPrimaryKey.
        /// </summary>
        public static string LOG_ID = "LOG_ID";
        public static string LOG_TYPE = "LOG_TYPE";
        /// <summary>
        /// GUID_CODE is a required string of up to 100 characters, and METHOD_NAME on the next line
        /// has the same limit and is also required.
        /// </summary>
        public static string GUID_CODE = "GUID_CODE";
        public static string METHOD_NAME = "METHOD_NAME";
        /// <summary>
        /// SHEET_CODE allows up to 50 characters and may be empty, unlike the GUID and method-name
        /// columns above it.
        /// </summary>
        public static string SHEET_CODE = "SHEET_CODE";
        public static string LOG_DESC = "LOG_DESC";
        public static string LOG_CODE = "LOG_CODE";
        /// <summary>
        /// LOG_CONTENT allows 4000 characters, the widest column in these entities, whereas
        /// LOG_DESC allows 200 and LOG_CODE allows 100. Text longer than 200 characters fits here
        /// but not in LOG_DESC.
        /// </summary>
        public static string LOG_CONTENT = "LOG_CONTENT";
        public static string MEMO = "MEMO";
        public static string CREATE_BY = "CREATE_BY";
        public static string CREATE_DATE = "CREATE_DATE";
        public static string UPDATE_BY = "UPDATE_BY";
        public static string UPDATE_DATE = "UPDATE_DATE";
        /// <summary>
        /// NUM1 to NUM3 are nullable decimals, like their counterparts in OtElmplatMaster.
        /// </summary>
        public static string NUM1 = "NUM1";
        public static string NUM2 = "NUM2";
        public static string NUM3 = "NUM3";
        /// <summary>
        /// OTHER1 to OTHER3 allow 100 characters here but 200 in OtElmplatMaster. A value copied
        /// from the master table into this one must fit the smaller limit.
        /// </summary>
        public static string OTHER1 = "OTHER1";
        public static string OTHER2 = "OTHER2";
        public static string OTHER3 = "OTHER3";

        #endregion
    }
}
