/*
 * Maps OT_ELMORDERN_PICK: one row per FLOW_ID key, with a required ORDER_ID and two
 * status-and-time pairs, one for picking and one for confirming. Each status is a required Decimal
 * code whose caption lists 0, 1 and 2 and whose attribute defaults to "0". Each pair's time sits
 * in its own DateTime column. Audit columns, MEMO, NUM1 to NUM3 and OTHER1 to OTHER3 follow.
 * Accessors defer to the inherited Get and Set, and the indexers reposition this same instance and
 * return it.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;


namespace Soldafen.DE
{
    [Table(Name = "OT_ELMORDERN_PICK")]
    public class OtElmordernPick : BaseEntity<OtElmordernPick>
    {
        #region 构造函数
        /// <summary>
        /// Constructors are empty and rely entirely on BaseEntity for row handling.
        /// </summary>
        public OtElmordernPick() { }
        public OtElmordernPick(DataRow drData) : base(drData) { }
        public OtElmordernPick(DataRow[] drcData) : base(drcData) { }
        #endregion		

        #region 属性访问

        /// <summary>
        /// 通过索引取值
        /// </summary>
        public OtElmordernPick this[int i]
        {
            // Sets RowIndex and hands back this object rather than a new one; a reference taken
            // from pick[0] carries index 3 after pick[3] is called.
            get { RowIndex = i; return this; }
        }

        /// <summary>
        /// 通过数据行取值
        /// </summary>
        public OtElmordernPick this[DataRow drData]
        {
            // Sets CurrentRow and returns this instance, shared with every earlier indexer result.
            get { CurrentRow = drData; return this; }
        }

        public static string FLOW_ID = "FLOW_ID";
        /// <summary>
        /// FLOW_ID 
        /// </summary>
        [Field (Name="FLOW_ID",Caption="FLOW_ID",DataType=typeof(Decimal),Nullable=false,IsPrimaryKey=true)]
        public string FlowId
        {
            // FLOW_ID is the primary key, declared Decimal and carried as a string.
            get { return Get(); }
            set { Set(value); }
        }
        public static string ORDER_ID = "ORDER_ID";
        /// <summary>
        /// 平台订单号 
        /// </summary>
        [Field (Name="ORDER_ID",Caption="平台订单号",MaxLength=50,Nullable=false)]
        public string OrderId
        {
            // ORDER_ID gives MaxLength 50 and no DataType, so unlike the Decimal ids in these
            // classes it is declared as text. It is required.
            get { return Get(); }
            set { Set(value); }
        }
        public static string PICK_STATUS = "PICK_STATUS";
        /// <summary>
        /// 拣货处理状态(0-未处理,1-处理失败,2-处理成功) 
        /// </summary>
        [Field (Name="PICK_STATUS",Caption="拣货处理状态(0-未处理,1-处理失败,2-处理成功)",DataType=typeof(Decimal),Nullable=false,DefaultValue="0")]
        public string PickStatus
        {
            // The attribute pairs Nullable=false with DefaultValue "0", which is the first code
            // listed in the caption.
            get { return Get(); }
            set { Set(value); }
        }
        public static string PICK_TIME = "PICK_TIME";
        /// <summary>
        /// 拣货时间 
        /// </summary>
        [Field (Name="PICK_TIME",Caption="拣货时间",DataType=typeof(DateTime))]
        public string PickTime
        {
            // PICK_TIME is a separate column; this class does not change it when PICK_STATUS is
            // set, or the reverse.
            get { return Get(); }
            set { Set(value); }
        }
        public static string CONFIRM_STATUS = "CONFIRM_STATUS";
        /// <summary>
        /// 接单处理状态(0-未处理,1-处理失败,2-处理成功) 
        /// </summary>
        [Field (Name="CONFIRM_STATUS",Caption="接单处理状态(0-未处理,1-处理失败,2-处理成功)",DataType=typeof(Decimal),Nullable=false,DefaultValue="0")]
        public string ConfirmStatus
        {
            // Same code set and default as PICK_STATUS but kept independent, so the two codes can
            // differ on one row.
            get { return Get(); }
            set { Set(value); }
        }
        public static string CONFIRM_TIME = "CONFIRM_TIME";
        /// <summary>
        /// 接单时间 
        /// </summary>
        [Field (Name="CONFIRM_TIME",Caption="接单时间",DataType=typeof(DateTime))]
        public string ConfirmTime
        {
            // CONFIRM_TIME, like PICK_TIME, is declared DateTime, exposed as a string and set
            // separately from its status.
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
        public static string CREATE_DATE = "CREATE_DATE";
        /// <summary>
        /// 创建时间 
        /// </summary>
        [Field (Name="CREATE_DATE",Caption="创建时间",DataType=typeof(DateTime))]
        public string CreateDate
        {
            // Audit dates are declared DateTime but read and written as strings.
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
        public static string NUM1 = "NUM1";
        /// <summary>
        /// 数字1 
        /// </summary>
        [Field (Name="NUM1",Caption="数字1",DataType=typeof(Decimal))]
        public string Num1
        {
            // NUM1 to NUM3 are Decimal and set no Nullable flag.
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
        public static string OTHER1 = "OTHER1";
        /// <summary>
        /// 其它1 
        /// </summary>
        [Field (Name="OTHER1",Caption="其它1",MaxLength=200)]
        public string Other1
        {
            // OTHER1 to OTHER3 allow 200 characters here, double the 100 allowed in GmMtOnlineItem
            // and GmMtOnlineOrg.
            get { return Get(); }
            set { Set(value); }
        }
        public static string OTHER2 = "OTHER2";
        /// <summary>
        /// 其它2 
        /// </summary>
        [Field (Name="OTHER2",Caption="其它2",MaxLength=200)]
        public string Other2
        {
            get { return Get(); }
            set { Set(value); }
        }
        public static string OTHER3 = "OTHER3";
        /// <summary>
        /// 其它3 
        /// </summary>
        [Field (Name="OTHER3",Caption="其它3",MaxLength=200)]
        public string Other3
        {
            get { return Get(); }
            set { Set(value); }
        }

        #endregion
    }
}
