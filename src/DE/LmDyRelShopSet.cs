/*
 * Maps LM_DY_REL_SHOP_SET. Each row, keyed by SET_ID, pairs a USE_ORG_ID with a VERIF_ORG_ID, and
 * both are required. Unlike the GM_MT classes it has no OTHER or NUM spare columns. After the
 * audit columns come four QueryOnlyCol properties: a code and a name for each of the two
 * organizations. Accessors delegate to the inherited Get and Set, and the indexers reposition this
 * same instance and return it.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;


namespace Soldafen.DE
{
    [Table(Name = "LM_DY_REL_SHOP_SET")]
    public class LmDyRelShopSet : BaseEntity<LmDyRelShopSet>
    {
        #region 构造函数
        /// <summary>
        /// Constructors add nothing beyond the BaseEntity call; row or array handling, including
        /// empty input, happens there.
        /// </summary>
        public LmDyRelShopSet() { }
        public LmDyRelShopSet(DataRow drData) : base(drData) { }
        public LmDyRelShopSet(DataRow[] drcData) : base(drcData) { }
        #endregion		

        #region 属性访问

        /// <summary>
        /// 通过索引取值
        /// </summary>
        public LmDyRelShopSet this[int i]
        {
            // Moves RowIndex and returns this object, so set[0] and set[1] give one shared
            // instance positioned at 1 after the second call.
            get { RowIndex = i; return this; }
        }

        /// <summary>
        /// 通过数据行取值
        /// </summary>
        public LmDyRelShopSet this[DataRow drData]
        {
            // Swaps CurrentRow on this instance and returns it; earlier references share the
            // change.
            get { CurrentRow = drData; return this; }
        }

        /// <summary>
        /// The static column-name strings repeat the Name in the Field attribute that follows each
        /// one.
        /// </summary>
        public static string SET_ID = "SET_ID";
        /// <summary>
        /// 设置ID 
        /// </summary>
        [Field (Name="SET_ID",Caption="设置ID",DataType=typeof(Decimal),Nullable=false,IsPrimaryKey=true)]
        public string SetId
        {
            // SET_ID is the primary key, required and declared Decimal, but handled as a string.
            get { return Get(); }
            set { Set(value); }
        }
        public static string USE_ORG_ID = "USE_ORG_ID";
        /// <summary>
        /// 使用门店 
        /// </summary>
        [Field (Name="USE_ORG_ID",Caption="使用门店",DataType=typeof(Decimal),Nullable=false)]
        public string UseOrgId
        {
            // Both organization ids are required and declared Decimal. This class adds no rule
            // linking the two values.
            get { return Get(); }
            set { Set(value); }
        }
        public static string VERIF_ORG_ID = "VERIF_ORG_ID";
        /// <summary>
        /// 核销门店 
        /// </summary>
        [Field (Name="VERIF_ORG_ID",Caption="核销门店",DataType=typeof(Decimal),Nullable=false)]
        public string VerifOrgId
        {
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
            // Status is required and its attribute defaults it to "1".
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
            // Audit columns declare DateTime or Decimal but are exposed as strings.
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
        public static string USE_ORG_CODE = "USE_ORG_CODE";
        /// <summary>
        /// 使用组织编码 
        /// </summary>
        [Field (Name="USE_ORG_CODE",Caption="使用组织编码",MaxLength=50,QueryOnlyCol=true)]
        public string UseOrgCode
        {
            // The four trailing columns are flagged QueryOnlyCol=true. Codes are limited to 50
            // characters and names to 100.
            get { return Get(); }
            set { Set(value); }
        }
        public static string USE_ORG_NAME = "USE_ORG_NAME";
        /// <summary>
        /// 使用组织名称 
        /// </summary>
        [Field (Name="USE_ORG_NAME",Caption="使用组织名称",MaxLength=100,QueryOnlyCol=true)]
        public string UseOrgName
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string VERIF_ORG_CODE = "VERIF_ORG_CODE";
        /// <summary>
        /// 核销组织编码 
        /// </summary>
        [Field (Name="VERIF_ORG_CODE",Caption="核销组织编码",MaxLength=50,QueryOnlyCol=true)]
        public string VerifOrgCode
        {
            // The VERIF_ORG pair uses the same length limits as the USE_ORG pair.
            get { return Get(); }
            set { Set(value); }
        }
        public static string VERIF_ORG_NAME = "VERIF_ORG_NAME";
        /// <summary>
        /// 核销组织名称 
        /// </summary>
        [Field (Name="VERIF_ORG_NAME",Caption="核销组织名称",MaxLength=100,QueryOnlyCol=true)]
        public string VerifOrgName
        {
            get { return Get(); }
            set { Set(value); }
        }

        #endregion
    }
}
