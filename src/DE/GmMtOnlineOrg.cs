/*
 * Maps the GM_MT_ONLINE_ORG table onto a BaseEntity subclass. Its columns match GmMtOnlineItem
 * except that ORG_ID takes the place of ITEM_ID, an OTHER4 column follows NUM3, the list ends with
 * ORG_CODE and ORG_NAME, and there is no CATE_ID. Every column name is held twice: as a static
 * string and in the Field attribute on its string property. Every accessor defers to the inherited
 * Get and Set. The indexers move the row position of this same instance and return it, so callers
 * never get a separate object per row.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;


namespace Soldafen.DE
{
    [Table(Name = "GM_MT_ONLINE_ORG")]
    public class GmMtOnlineOrg : BaseEntity<GmMtOnlineOrg>
    {
        #region 构造函数
        /// <summary>
        /// All three constructors have empty bodies, so any setup of rows or defaults comes from
        /// BaseEntity; the row overloads forward their argument unchanged.
        /// </summary>
        public GmMtOnlineOrg() { }
        public GmMtOnlineOrg(DataRow drData) : base(drData) { }
        public GmMtOnlineOrg(DataRow[] drcData) : base(drcData) { }
        #endregion		

        #region 属性访问

        /// <summary>
        /// 通过索引取值
        /// </summary>
        public GmMtOnlineOrg this[int i]
        {
            // Assigns RowIndex and yields this instance. org[2].OrgId followed by org[5].OrgId are
            // two reads on one object, the second after RowIndex has moved to 5. A reference kept
            // from the first call therefore carries index 5 afterwards.
            get { RowIndex = i; return this; }
        }

        /// <summary>
        /// 通过数据行取值
        /// </summary>
        public GmMtOnlineOrg this[DataRow drData]
        {
            // Points CurrentRow at the given DataRow and returns this instance. The row is passed
            // through as given, with no check in this class.
            get { CurrentRow = drData; return this; }
        }

        /// <summary>
        /// Static names match the Name in each Field attribute below, so they and the attributes
        /// must change together if a column is renamed.
        /// </summary>
        public static string MAP_ID = "MAP_ID";
        /// <summary>
        /// 映射ID 
        /// </summary>
        [Field (Name="MAP_ID",Caption="映射ID",DataType=typeof(Decimal),Nullable=false,IsPrimaryKey=true)]
        public string MapId
        {
            // Primary key, required, declared Decimal but carried as a string.
            get { return Get(); }
            set { Set(value); }
        }
        public static string ORG_ID = "ORG_ID";
        /// <summary>
        /// 组织ID 
        /// </summary>
        [Field (Name="ORG_ID",Caption="组织ID",DataType=typeof(Decimal),Nullable=false)]
        public string OrgId
        {
            // ORG_ID is required and declared Decimal; like every id in this class it is carried
            // as a string.
            get { return Get(); }
            set { Set(value); }
        }
        public static string STATUS = "STATUS";
        /// <summary>
        /// 状态 
        /// </summary>
        [Field (Name="STATUS",Caption="状态",DataType=typeof(Decimal),Nullable=false,DefaultValue="1")]
        public string Status
        {
            // Required status whose attribute supplies DefaultValue "1".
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
            get { return Get(); }
            set { Set(value); }
        }
        public static string CREATE_DATE = "CREATE_DATE";
        /// <summary>
        /// 创建时间 
        /// </summary>
        [Field (Name="CREATE_DATE",Caption="创建时间",DataType=typeof(DateTime))]
        public string CreateDate
        {
            // The audit dates are declared DateTime in the attribute and exposed as strings.
            get { return Get(); }
            set { Set(value); }
        }
        public static string CREATE_BY = "CREATE_BY";
        /// <summary>
        /// 创建者 
        /// </summary>
        [Field (Name="CREATE_BY",Caption="创建者",DataType=typeof(Decimal))]
        public string CreateBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string UPDATE_DATE = "UPDATE_DATE";
        /// <summary>
        /// 修改时间 
        /// </summary>
        [Field (Name="UPDATE_DATE",Caption="修改时间",DataType=typeof(DateTime))]
        public string UpdateDate
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string UPDATE_BY = "UPDATE_BY";
        /// <summary>
        /// 修改者 
        /// </summary>
        [Field (Name="UPDATE_BY",Caption="修改者",DataType=typeof(Decimal))]
        public string UpdateBy
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string OTHER1 = "OTHER1";
        /// <summary>
        /// 其它1 
        /// </summary>
        [Field (Name="OTHER1",Caption="其它1",MaxLength=100)]
        public string Other1
        {
            // OTHER1 to OTHER3 each allow 100 characters.
            get { return Get(); }
            set { Set(value); }
        }
        public static string OTHER2 = "OTHER2";
        /// <summary>
        /// 其它2 
        /// </summary>
        [Field (Name="OTHER2",Caption="其它2",MaxLength=100)]
        public string Other2
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string OTHER3 = "OTHER3";
        /// <summary>
        /// 其它3 
        /// </summary>
        [Field (Name="OTHER3",Caption="其它3",MaxLength=100)]
        public string Other3
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string NUM1 = "NUM1";
        /// <summary>
        /// 数字1 
        /// </summary>
        [Field (Name="NUM1",Caption="数字1",DataType=typeof(Decimal))]
        public string Num1
        {
            // NUM1 to NUM3 are Decimal with no Nullable setting, unlike MAP_ID, ORG_ID and STATUS.
            get { return Get(); }
            set { Set(value); }
        }
        public static string NUM2 = "NUM2";
        /// <summary>
        /// 数字2 
        /// </summary>
        [Field (Name="NUM2",Caption="数字2",DataType=typeof(Decimal))]
        public string Num2
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string NUM3 = "NUM3";
        /// <summary>
        /// 数字3 
        /// </summary>
        [Field (Name="NUM3",Caption="数字3",DataType=typeof(Decimal))]
        public string Num3
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string OTHER4 = "OTHER4";
        /// <summary>
        /// 其它4 
        /// </summary>
        [Field (Name="OTHER4",Caption="其它4",MaxLength=100)]
        public string Other4
        {
            // OTHER4 sits after NUM3 rather than beside OTHER1 to OTHER3 and has the same
            // 100-character limit. GmMtOnlineItem has no such column.
            get { return Get(); }
            set { Set(value); }
        }
        public static string ORG_CODE = "ORG_CODE";
        /// <summary>
        /// 组织代码 
        /// </summary>
        [Field (Name="ORG_CODE",Caption="组织代码",MaxLength=50,QueryOnlyCol=true)]
        public string OrgCode
        {
            // ORG_CODE (up to 50 characters) and ORG_NAME (up to 100) are the only QueryOnlyCol
            // columns in this class.
            get { return Get(); }
            set { Set(value); }
        }
        public static string ORG_NAME = "ORG_NAME";
        /// <summary>
        /// 组织名称 
        /// </summary>
        [Field (Name="ORG_NAME",Caption="组织名称",MaxLength=100,QueryOnlyCol=true)]
        public string OrgName
        {
            get { return Get(); }
            set { Set(value); }
        }

        #endregion
    }
}
