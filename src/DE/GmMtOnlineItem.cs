/*
 * Maps rows of the GM_MT_ONLINE_ITEM table onto an entity built on BaseEntity. Each column appears
 * twice: once as a public static string holding its column name, and once as a string property
 * whose getter and setter hand off to the inherited Get and Set. The Field attribute on each
 * property records the column name, caption, declared type, length and key or null rules. The two
 * indexers only reposition the entity and return the same object, so one instance is moved between
 * rows instead of one object being made per row.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.DE
{
    [Table(Name = "GM_MT_ONLINE_ITEM")]
    public class GmMtOnlineItem : BaseEntity<GmMtOnlineItem>
	{
		#region 构造函数
		/// <summary>
		/// The DataRow and DataRow[] overloads pass their argument straight to BaseEntity with no
		/// checks here, so null or empty input is handled by the base class.
		/// </summary>
		public GmMtOnlineItem() { }
		public GmMtOnlineItem(DataRow drData) : base(drData) { }
		public GmMtOnlineItem(DataRow[] drcData) : base(drcData) { }
		#endregion		
		
		#region 属性访问
		
		/// <summary>
		/// 通过索引取值
		/// </summary>
		public GmMtOnlineItem this[int i]
		{
			// Sets RowIndex on this object and returns the object itself, not a copy. After a =
			// item[0]; b = item[1]; a and b are the same instance and both have RowIndex 1.
			get { RowIndex = i; return this; }
		}

		/// <summary>
		/// 通过数据行取值
		/// </summary>
		public GmMtOnlineItem this[DataRow drData]
		{
			// Replaces CurrentRow and returns this same instance, so any reference taken from an
			// earlier indexer call now has the new CurrentRow as well.
			get { CurrentRow = drData; return this; }
		}
		
		/// <summary>
		/// Each static string repeats the Name from the Field attribute that follows, giving the
		/// column name as a constant instead of a literal.
		/// </summary>
		public static string MAP_ID = "MAP_ID";
		/// <summary>
		/// 映射ID 
		/// </summary>
		[Field (Name="MAP_ID",Caption="映射ID",DataType=typeof(Decimal),Nullable=false,IsPrimaryKey=true)]
		public string MapId
		{
			// MAP_ID is the primary key and may not be null. The attribute declares Decimal but
			// the property is a string, so ids are read and written as text.
			get { return Get(); }
			set { Set(value); }
		}
		public static string ITEM_ID = "ITEM_ID";
		/// <summary>
		/// 商品ID 
		/// </summary>
		[Field (Name="ITEM_ID",Caption="商品ID",DataType=typeof(Decimal),Nullable=false)]
		public string ItemId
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
			// STATUS is required, and its attribute gives DefaultValue "1", itself written as a
			// string.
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
			// Declared DateTime in the attribute but exposed as a string, like every property in
			// this class.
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
			// The three OTHER columns are limited to 100 characters each, half the MEMO limit of
			// 200.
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
			// NUM1 to NUM3 are Decimal and set no Nullable flag, unlike the required id and status
			// columns.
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
		public static string ITEM_CODE = "ITEM_CODE";
		/// <summary>
		/// 商品货号 
		/// </summary>
		[Field (Name="ITEM_CODE",Caption="商品货号",MaxLength=50,QueryOnlyCol=true)]
		public string ItemCode
		{
			// ITEM_CODE, ITEM_NAME and CATE_ID are the only properties in this class flagged
			// QueryOnlyCol=true; no earlier column carries that flag.
			get { return Get(); }
			set { Set(value); }
		}
		public static string ITEM_NAME = "ITEM_NAME";
		/// <summary>
		/// 商品名称 
		/// </summary>
		[Field (Name="ITEM_NAME",Caption="商品名称",MaxLength=100,QueryOnlyCol=true)]
		public string ItemName
		{
			get { return Get(); }
			set { Set(value); }
		}
		public static string CATE_ID = "CATE_ID";
		/// <summary>
		/// 商品类别 
		/// </summary>
		[Field (Name="CATE_ID",Caption="商品类别",DataType=typeof(Decimal),QueryOnlyCol=true)]
		public string CateId
		{
			get { return Get(); }
			set { Set(value); }
		}

	    #endregion
    }
}
