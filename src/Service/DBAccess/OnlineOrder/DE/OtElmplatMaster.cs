/*
 * Maps the OT_ELMPLAT_MASTER table onto a BaseEntity subclass. The Table attribute names the
 * table, and each Field attribute ties a string property to one column with its caption, declared
 * type, length, nullability, default and key flag. Every property body only calls the base Get()
 * or Set(), so values go in and out as strings whatever DataType the attribute declares. The two
 * indexers move this same instance, one by setting RowIndex and one by setting CurrentRow, and
 * return it, so property reads that follow depend on the last indexer call made on that object.
 * The static strings at the end repeat the column names for code that addresses columns by name.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;


namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    /// <summary>
    /// 饿了么主表
    /// </summary>
    [Table(Name = "OT_ELMPLAT_MASTER")]
    public class OtElmplatMaster : BaseEntity<OtElmplatMaster>
    {
        #region 构造方法

        /// <summary>
        /// 默认构造方法
        /// </summary>
        public OtElmplatMaster() { }

        /// <summary>
        /// 带DataRow的构造方法
        /// </summary>
        /// <param name="drData">DataRow行数据</param>
        public OtElmplatMaster(DataRow drData) : base(drData) { }

        /// <summary>
        /// 带DataRow数组的构造方法
        /// </summary>
        /// <param name="drcData">DataRow行数据</param>
        public OtElmplatMaster(DataRow[] drcData) : base(drcData) { }

        #endregion

        #region 重写行索引和数据行方法

        /// <summary>
        /// 重写行索引方法
        /// </summary>
        /// <param name="i">行索引器默认为0</param>
        public new OtElmplatMaster this[int i] { get { RowIndex = i; return this; } }

        /// <summary>
        /// 重写数据行获取实体值方法
        /// </summary>
        /// <param name="drData">DataRow行数据</param>
        /// <returns>数据行实体</returns>
        public new OtElmplatMaster this[DataRow drData] { get { this.CurrentRow = drData; return this; } }

        #endregion

        #region 实体属性

        /// <summary>
        /// 主ID
        /// </summary>
        [Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string MasterId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 平台订单号
        /// </summary>
        [Field(Name = "ORDER_ID", Caption = "平台订单号", MaxLength = 50, Nullable = false)]
        public string OrderId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 订单类型
        /// </summary>
        [Field(Name = "ORDER_TYPE", Caption = "订单类型")]
        public string OrderType { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 平台订单状态(1：待确认 5：已确认7：骑士已接单 8：骑士已取餐 9：已完成 10：已取消)
        /// </summary>
        [Field(Name = "ORDER_STATUS", Caption = "平台订单状态(1：待确认 5：已确认7：骑士已接单 8：骑士已取餐 9：已完成 10：已取消)", DataType = typeof(decimal))]
        public string OrderStatus { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 订单处理状态(0-未处理,1-处理失败,2-处理成功)
        /// </summary>
        [Field(Name = "OPER_STATUS", Caption = "订单处理状态(0-未处理,1-处理失败,2-处理成功)", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string OperStatus { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 处理人
        /// </summary>
        [Field(Name = "OPER_BY", Caption = "处理人", DataType = typeof(decimal))]
        public string OperBy { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 处理时间
        /// </summary>
        [Field(Name = "OPER_DATE", Caption = "处理时间", DataType = typeof(DateTime))]
        public string OperDate { get { return Get(); } set { Set(value); } }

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
        /// 备注
        /// </summary>
        [Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
        public string Memo { get { return Get(); } set { Set(value); } }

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
        /// 其它1
        /// </summary>
        [Field(Name = "OTHER1", Caption = "其它1", MaxLength = 200)]
        public string Other1 { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 其它2
        /// </summary>
        [Field(Name = "OTHER2", Caption = "其它2", MaxLength = 200)]
        public string Other2 { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// 其它3
        /// </summary>
        [Field(Name = "OTHER3", Caption = "其它3", MaxLength = 200)]
        public string Other3 { get { return Get(); } set { Set(value); } }

        #endregion

        #region 数据库字段静态名称

        /// <summary>
        /// Each static string below equals the Name in the matching Field attribute above, so
        /// renaming a column means changing both places. These are static fields rather than const,
        /// so callers read the value at run time instead of having it compiled in. MASTER_ID is the
        /// only column in this entity flagged IsPrimaryKey.
        /// </summary>
        public static string MASTER_ID = "MASTER_ID";
        /// <summary>
        /// ORDER_ID here is a string column of up to 50 characters. OtMtordernDetail also has an
        /// ORDER_ID, but there it is a decimal, so the two constants share a name but not a column
        /// type.
        /// </summary>
        public static string ORDER_ID = "ORDER_ID";
        public static string ORDER_TYPE = "ORDER_TYPE";
        public static string ORDER_STATUS = "ORDER_STATUS";
        /// <summary>
        /// OPER_STATUS is non-nullable with a default of "0". ORDER_STATUS just above declares
        /// neither Nullable = false nor a default, so it may be empty where OPER_STATUS may not.
        /// </summary>
        public static string OPER_STATUS = "OPER_STATUS";
        public static string OPER_BY = "OPER_BY";
        /// <summary>
        /// OPER_DATE, CREATE_DATE and UPDATE_DATE are declared DateTime, yet their properties still
        /// take and return strings.
        /// </summary>
        public static string OPER_DATE = "OPER_DATE";
        public static string CREATE_BY = "CREATE_BY";
        public static string CREATE_DATE = "CREATE_DATE";
        public static string UPDATE_BY = "UPDATE_BY";
        public static string UPDATE_DATE = "UPDATE_DATE";
        public static string MEMO = "MEMO";
        /// <summary>
        /// NUM1 to NUM3 are decimal columns and OTHER1 to OTHER3 are strings of up to 200
        /// characters. None of the six is marked non-nullable.
        /// </summary>
        public static string NUM1 = "NUM1";
        public static string NUM2 = "NUM2";
        public static string NUM3 = "NUM3";
        public static string OTHER1 = "OTHER1";
        public static string OTHER2 = "OTHER2";
        public static string OTHER3 = "OTHER3";

        #endregion
    }
}
