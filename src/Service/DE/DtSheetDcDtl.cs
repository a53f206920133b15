/*
 * Wraps rows of the DT_SHEET_DC_DTL table in typed properties. Each property has a Field attribute
 * naming its column, and its accessors call BaseEntity's Get and Set without arguments, so the
 * base class reads and writes the row values. The object holds one DataRow or an array of them,
 * and both indexers move it to a row and return the same object, so an expression such as
 * entity[i].DcSheetCode picks the row before reading it. Every property is typed string whatever
 * DataType its attribute declares, so numbers and dates go in and out as text. The static fields
 * at the end repeat each column name, and each value equals the Name in the matching attribute.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DE
{
    /// <summary>
    /// 装箱单明细 DtSheetDcDtl类
    /// </summary>
    [Table(Name = "DT_SHEET_DC_DTL")]
    public class DtSheetDcDtl : BaseEntity<DtSheetDcDtl>
    {
        #region PK

        /// <summary>
        /// Parameterless form: this class attaches no row, so any row state here comes from
        /// BaseEntity alone.
        /// </summary>
        public DtSheetDcDtl() { }
        /// <summary>
        /// Passes a single row straight to the base constructor with no check here, so a null row
        /// reaches BaseEntity unchanged.
        /// </summary>
        public DtSheetDcDtl(DataRow drData) : base(drData) { }
        /// <summary>
        /// Passes a row array to the base constructor as given, with no null or empty check here;
        /// the int indexer below is this class's way of choosing among those rows.
        /// </summary>
        public DtSheetDcDtl(DataRow[] drcData) : base(drcData) { }

        /// <summary>
        /// Sets RowIndex and returns this same instance, not a copy. The chosen position stays on
        /// the object for later property reads through any reference to it, until it is set again.
        /// The value of i is not range-checked here.
        /// </summary>
        public DtSheetDcDtl this[int i]
        {
            get { RowIndex = i; return this; }
        }
        /// <summary>
        /// Points the instance at the given DataRow and returns itself, as the int indexer does.
        /// Both indexers only change state on the shared object, so two callers using one instance
        /// can move each other's current row.
        /// </summary>
        public DtSheetDcDtl this[DataRow drData]
        {
            get { CurrentRow = drData; return this; }
        }

        /// <summary>
        /// 流水ID
        /// </summary>
        [Field(Name = "FLOW_ID", Caption = "流水ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string FlowId
        {
            // FLOW_ID is the only column marked IsPrimaryKey, so a row is keyed by that column
            // alone. It is declared non-nullable decimal but exchanged here as a string, so
            // callers pass the number in text form. Neither accessor names the column, so
            // BaseEntity decides which column is read or written.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 顺序ID
        /// </summary>
        [Field(Name = "ORDER_ID", Caption = "顺序ID", DataType = typeof(decimal), Nullable = false)]
        public string OrderId
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 主ID
        /// </summary>
        [Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(decimal), Nullable = false)]
        public string MasterId
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 装箱单ID
        /// </summary>
        [Field(Name = "DC_MASTER_ID", Caption = "装箱单ID", DataType = typeof(decimal), Nullable = false)]
        public string DcMasterId
        {
            // DC_MASTER_ID is non-nullable. DC_SHEET_CODE, the next column, may be null and is
            // limited to 50 characters. These limits live only in the attributes; the setters pass
            // the value on unchecked.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 装箱单号
        /// </summary>
        [Field(Name = "DC_SHEET_CODE", Caption = "装箱单号", MaxLength = 50)]
        public string DcSheetCode
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [Field(Name = "MEMO", Caption = "备注", MaxLength = 200)]
        public string Memo
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 创建人
        /// </summary>
        [Field(Name = "CREATE_BY", Caption = "创建人", DataType = typeof(decimal))]
        public string CreateBy
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Field(Name = "CREATE_DATE", Caption = "创建时间", DataType = typeof(DateTime))]
        public string CreateDate
        {
            // Declared as a DateTime column but handled as a string. This class does no
            // conversion, so the text form of the date is whatever BaseEntity returns and accepts.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        [Field(Name = "UPDATE_BY", Caption = "修改人", DataType = typeof(decimal))]
        public string UpdateBy
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Field(Name = "UPDATE_DATE", Caption = "修改时间", DataType = typeof(DateTime))]
        public string UpdateDate
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 其它1
        /// </summary>
        [Field(Name = "OTHER1", Caption = "其它1", MaxLength = 100)]
        public string Other1
        {
            // OTHER1 to OTHER3 each allow 100 characters, half the 200 allowed for MEMO.
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 其它2
        /// </summary>
        [Field(Name = "OTHER2", Caption = "其它2", MaxLength = 100)]
        public string Other2
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 其它3
        /// </summary>
        [Field(Name = "OTHER3", Caption = "其它3", MaxLength = 100)]
        public string Other3
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 数字1
        /// </summary>
        [Field(Name = "NUM1", Caption = "数字1", DataType = typeof(decimal))]
        public string Num1
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 数字2
        /// </summary>
        [Field(Name = "NUM2", Caption = "数字2", DataType = typeof(decimal))]
        public string Num2
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }
        /// <summary>
        /// 数字3
        /// </summary>
        [Field(Name = "NUM3", Caption = "数字3", DataType = typeof(decimal))]
        public string Num3
        {
            get { return base.Get(); }
            set { base.Set(value); }
        }

        #endregion
        
        #region 列名

        // 流水ID
        public static string FLOW_ID = "FLOW_ID";

        // 顺序ID
        public static string ORDER_ID = "ORDER_ID";

        // 主ID
        public static string MASTER_ID = "MASTER_ID";

        // 装箱单ID
        public static string DC_MASTER_ID = "DC_MASTER_ID";

        // 装箱单号
        public static string DC_SHEET_CODE = "DC_SHEET_CODE";

        // 备注
        public static string MEMO = "MEMO";

        // 创建人
        public static string CREATE_BY = "CREATE_BY";

        // 创建时间
        public static string CREATE_DATE = "CREATE_DATE";

        // 修改人
        public static string UPDATE_BY = "UPDATE_BY";

        // 修改时间
        public static string UPDATE_DATE = "UPDATE_DATE";

        // 其它1
        public static string OTHER1 = "OTHER1";

        // 其它2
        public static string OTHER2 = "OTHER2";

        // 其它3
        public static string OTHER3 = "OTHER3";

        // 数字1
        public static string NUM1 = "NUM1";

        // 数字2
        public static string NUM2 = "NUM2";

        // 数字3
        public static string NUM3 = "NUM3";

        #endregion
    }
}
