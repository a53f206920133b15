/*
 * Maps one order record of the OT_ELMORDERN_MASTER table onto a typed entity built on BaseEntity.
 * Each column appears twice. It has a public static string holding the column name, for code that
 * addresses columns by text. It also has a property whose Field attribute gives that name plus the
 * caption, database type, length, nullability and default. Every property passes strings through
 * the base class Get and Set, even where the column is declared decimal or DateTime. The two
 * indexers move the entity's row position and return the same instance, so the chosen position is
 * shared by every reference to it.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;
using System.Linq.Expressions;

namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
	/// <summary>
	/// Table binds the class to OT_ELMORDERN_MASTER, and passing the class itself as BaseEntity's
	/// type argument lets the base refer to this concrete entity type.
	/// </summary>
	[Table(Name="OT_ELMORDERN_MASTER")]
	public class OtElmordernMaster: BaseEntity<OtElmordernMaster>
	{
	
	  /// <summary>
	  /// Builds an entity without supplying any DataRow, for example to fill in a new record
	  /// property by property.
	  /// </summary>
	  public OtElmordernMaster() : base() { }
	  /// <summary>
	  /// Wraps a single existing DataRow, such as one read from this table, and hands it to the
	  /// base class unchanged.
	  /// </summary>
	  public OtElmordernMaster(DataRow drData) : base(drData) { }
	  /// <summary>
	  /// Hands an array of rows to the base class; together with the int indexer, which sets
	  /// RowIndex, this is the form that has several positions to move between.
	  /// </summary>
	  public OtElmordernMaster(DataRow[] drcData) : base(drcData) { }

	  /// <summary>
	  /// Positional indexer that sets RowIndex and returns this object rather than a copy. After
	  /// var a = e[0]; var b = e[1]; both a and b are the same instance, with RowIndex 1.
	  /// </summary>
	  public OtElmordernMaster this[int i]
      {
          get
          {
              // i is passed on without a bounds check here, so any range rule lives in the
              // RowIndex setter of the base class.
              RowIndex = i;
              // Returning this lets a call such as e[2].SheetCode select and read in one
              // expression.
              return this;
          }
      }
      /// <summary>
      /// Row indexer that points the entity at the given DataRow through CurrentRow and returns
      /// this same instance, so the switch is visible to every holder of the reference.
      /// </summary>
      public OtElmordernMaster this[DataRow drData]
      {
          get
          {
              // drData is forwarded unchecked, so what happens with null or with a row from
              // another table is up to the CurrentRow setter.
              CurrentRow = drData;
              return this;
          }
      }


		
    	
		/// <summary>
		/// 主ID
		/// </summary>
		public static string  MASTER_ID = "MASTER_ID";		
    	
		/// <summary>
		/// Primary key and non-nullable; declared decimal in the database but carried as a string,
		/// so callers convert when they need the number.
		/// </summary>
		[Field(Name="MASTER_ID",Caption="主ID",DataType=typeof(decimal),Nullable=false,IsPrimaryKey=true)]
		public string MasterId
		{
			// Get is called with no column argument, as in every property below, and resolving
			// MASTER_ID is left to the base class. Keep the property name, its Field attribute and
			// the static constant in step when editing.
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 单据号
		/// </summary>
		public static string  SHEET_CODE = "SHEET_CODE";		
    	
		/// <summary>
		/// SheetCode is one of six non-nullable columns here, with MasterId, SheetType, OrgId,
		/// OrderId and IsLock, and it holds at most 50 characters.
		/// </summary>
		[Field(Name="SHEET_CODE",Caption="单据号",MaxLength=50,Nullable=false)]
		public string SheetCode
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 单据类型
		/// </summary>
		public static string  SHEET_TYPE = "SHEET_TYPE";		
    	
		/// <summary>
		/// SheetType is a required numeric code, and no list of its values is given in this class.
		/// </summary>
		[Field(Name="SHEET_TYPE",Caption="单据类型",DataType=typeof(decimal),Nullable=false)]
		public string SheetType
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 出入类型
		/// </summary>
		public static string  IO_TYPE = "IO_TYPE";		
    	
		/// <summary>
		/// IoType may be null but declares the default text "0", the same form every DefaultValue
		/// in this class uses.
		/// </summary>
		[Field(Name="IO_TYPE",Caption="出入类型",DataType=typeof(decimal), DefaultValue="0")]
		public string IoType
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 合作方门店ID
		/// </summary>
		public static string  ORG_ID = "ORG_ID";		
    	
		/// <summary>
		/// OrgId is required and numeric, while OrgCode further down is nullable text of up to 50
		/// characters, and nothing here keeps the two in agreement.
		/// </summary>
		[Field(Name="ORG_ID",Caption="合作方门店ID",DataType=typeof(decimal),Nullable=false)]
		public string OrgId
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 平台门店ID
		/// </summary>
		public static string  BAIDU_SHOP_ID = "BAIDU_SHOP_ID";		
    	
		/// <summary>
		/// BaiduShopId is nullable text of up to 50 characters, unlike the numeric, required OrgId
		/// above.
		/// </summary>
		[Field(Name="BAIDU_SHOP_ID",Caption="平台门店ID",MaxLength=50)]
		public string BaiduShopId
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 订单ID
		/// </summary>
		public static string  ORDER_ID = "ORDER_ID";		
    	
		/// <summary>
		/// OrderId is required and typed as text of up to 50 characters rather than decimal, so
		/// identifiers with letters or leading zeros keep their exact form.
		/// </summary>
		[Field(Name="ORDER_ID",Caption="订单ID",MaxLength=50,Nullable=false)]
		public string OrderId
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 客户名称
		/// </summary>
		public static string  USER_NAME = "USER_NAME";		
    	
		/// <summary>
		/// Customer name and address allow 500 characters, ten times the 50 allowed for phone,
		/// province, city and district.
		/// </summary>
		[Field(Name="USER_NAME",Caption="客户名称",MaxLength=500)]
		public string UserName
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 客户性别(1-男2-女0-未知)
		/// </summary>
		public static string  USER_GENDER = "USER_GENDER";		
    	
		/// <summary>
		/// UserGender is text of up to 50 characters, not decimal like the other coded columns, so
		/// its codes are held and compared as strings such as "1".
		/// </summary>
		[Field(Name="USER_GENDER",Caption="客户性别(1-男2-女0-未知)",MaxLength=50)]
		public string UserGender
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 客户手机号
		/// </summary>
		public static string  USER_PHONE = "USER_PHONE";		
    	
		[Field(Name="USER_PHONE",Caption="客户手机号",MaxLength=50)]
		public string UserPhone
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 客户所在省份
		/// </summary>
		public static string  USER_PROVINCE = "USER_PROVINCE";		
    	
		[Field(Name="USER_PROVINCE",Caption="客户所在省份",MaxLength=50)]
		public string UserProvince
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 客户所在城市
		/// </summary>
		public static string  USER_CITY = "USER_CITY";		
    	
		[Field(Name="USER_CITY",Caption="客户所在城市",MaxLength=50)]
		public string UserCity
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 客户所在区域
		/// </summary>
		public static string  USER_DISTRICT = "USER_DISTRICT";		
    	
		[Field(Name="USER_DISTRICT",Caption="客户所在区域",MaxLength=50)]
		public string UserDistrict
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 客户所在地址
		/// </summary>
		public static string  USER_ADDRESS = "USER_ADDRESS";		
    	
		[Field(Name="USER_ADDRESS",Caption="客户所在地址",MaxLength=500)]
		public string UserAddress
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 订单来源(1 饿了么星选 2饿了么)
		/// </summary>
		public static string  ORDER_FROM = "ORDER_FROM";		
    	
		/// <summary>
		/// OrderFrom is a numeric code, and nothing in this class rejects values other than the two
		/// listed in the caption.
		/// </summary>
		[Field(Name="ORDER_FROM",Caption="订单来源(1 饿了么星选 2饿了么)",DataType=typeof(decimal))]
		public string OrderFrom
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 支付状态(1:未支付;2:已支付)
		/// </summary>
		public static string  PAY_STATUS = "PAY_STATUS";		
    	
		/// <summary>
		/// PayStatus and PayType both use the codes 1 and 2 but with different meanings, so a value
		/// of 2 must be read against the right column.
		/// </summary>
		[Field(Name="PAY_STATUS",Caption="支付状态(1:未支付;2:已支付)",DataType=typeof(decimal))]
		public string PayStatus
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 支付类型(1:线下支付;2:在线支付)
		/// </summary>
		public static string  PAY_TYPE = "PAY_TYPE";		
    	
		[Field(Name="PAY_TYPE",Caption="支付类型(1:线下支付;2:在线支付)",DataType=typeof(decimal))]
		public string PayType
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 到店时间
		/// </summary>
		public static string  ATSHOP_TIME = "ATSHOP_TIME";		
    	
		/// <summary>
		/// Every time column from AtshopTime to SendTime is declared DateTime but exposed as
		/// string, so parsing and formatting happen in callers or in the base Get and Set.
		/// </summary>
		[Field(Name="ATSHOP_TIME",Caption="到店时间",DataType=typeof(DateTime))]
		public string AtshopTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 订单取消时间
		/// </summary>
		public static string  CANCEL_TIME = "CANCEL_TIME";		
    	
		[Field(Name="CANCEL_TIME",Caption="订单取消时间",DataType=typeof(DateTime))]
		public string CancelTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 确认时间
		/// </summary>
		public static string  CONFIRM_TIME = "CONFIRM_TIME";		
    	
		[Field(Name="CONFIRM_TIME",Caption="确认时间",DataType=typeof(DateTime))]
		public string ConfirmTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 创建时间
		/// </summary>
		public static string  CREATE_TIME = "CREATE_TIME";		
    	
		[Field(Name="CREATE_TIME",Caption="创建时间",DataType=typeof(DateTime))]
		public string CreateTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 送餐时间
		/// </summary>
		public static string  DELIVERY_TIME = "DELIVERY_TIME";		
    	
		[Field(Name="DELIVERY_TIME",Caption="送餐时间",DataType=typeof(DateTime))]
		public string DeliveryTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 用户期望最晚送达时间
		/// </summary>
		public static string  LATEST_SEND_TIME = "LATEST_SEND_TIME";		
    	
		/// <summary>
		/// LatestSendTime and SendTime give the two ends of the wanted delivery window, and no
		/// check here ensures SendTime is the earlier one.
		/// </summary>
		[Field(Name="LATEST_SEND_TIME",Caption="用户期望最晚送达时间",DataType=typeof(DateTime))]
		public string LatestSendTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 完成时间
		/// </summary>
		public static string  FINISHED_TIME = "FINISHED_TIME";		
    	
		[Field(Name="FINISHED_TIME",Caption="完成时间",DataType=typeof(DateTime))]
		public string FinishedTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 骑手取货时间
		/// </summary>
		public static string  PICKUP_TIME = "PICKUP_TIME";		
    	
		[Field(Name="PICKUP_TIME",Caption="骑手取货时间",DataType=typeof(DateTime))]
		public string PickupTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 用户期望最早送达时间
		/// </summary>
		public static string  SEND_TIME = "SEND_TIME";		
    	
		[Field(Name="SEND_TIME",Caption="用户期望最早送达时间",DataType=typeof(DateTime))]
		public string SendTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 冷链费用
		/// </summary>
		public static string  COLD_BOX_FEE = "COLD_BOX_FEE";		
    	
		/// <summary>
		/// The fee columns are independent decimals that this class never derives from one another.
		/// A TotalFee of 50 with a DiscountFee of 8 leaves UserFee as whatever was stored, not 42.
		/// </summary>
		[Field(Name="COLD_BOX_FEE",Caption="冷链费用",DataType=typeof(decimal))]
		public string ColdBoxFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 佣金
		/// </summary>
		public static string  COMMISSION = "COMMISSION";		
    	
		[Field(Name="COMMISSION",Caption="佣金",DataType=typeof(decimal))]
		public string Commission
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 平台承担费用
		/// </summary>
		public static string  PLATFORM_DELIVERY_FEE = "PLATFORM_DELIVERY_FEE";		
    	
		[Field(Name="PLATFORM_DELIVERY_FEE",Caption="平台承担费用",DataType=typeof(decimal))]
		public string PlatformDeliveryFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 商户承担费用
		/// </summary>
		public static string  SHOP_DELIVERY_FEE = "SHOP_DELIVERY_FEE";		
    	
		[Field(Name="SHOP_DELIVERY_FEE",Caption="商户承担费用",DataType=typeof(decimal))]
		public string ShopDeliveryFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 优惠总金额
		/// </summary>
		public static string  DISCOUNT_FEE = "DISCOUNT_FEE";		
    	
		[Field(Name="DISCOUNT_FEE",Caption="优惠总金额",DataType=typeof(decimal))]
		public string DiscountFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 配送费
		/// </summary>
		public static string  SEND_FEE = "SEND_FEE";		
    	
		[Field(Name="SEND_FEE",Caption="配送费",DataType=typeof(decimal))]
		public string SendFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 包装费
		/// </summary>
		public static string  PACKAGE_FEE = "PACKAGE_FEE";		
    	
		[Field(Name="PACKAGE_FEE",Caption="包装费",DataType=typeof(decimal))]
		public string PackageFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 商户应收金额
		/// </summary>
		public static string  SHOP_FEE = "SHOP_FEE";		
    	
		/// <summary>
		/// ShopFee is stored as given, like UserFee below; neither is computed from the commission
		/// or delivery fees in this class.
		/// </summary>
		[Field(Name="SHOP_FEE",Caption="商户应收金额",DataType=typeof(decimal))]
		public string ShopFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 订单总金额
		/// </summary>
		public static string  TOTAL_FEE = "TOTAL_FEE";		
    	
		[Field(Name="TOTAL_FEE",Caption="订单总金额",DataType=typeof(decimal))]
		public string TotalFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 用户实付金额
		/// </summary>
		public static string  USER_FEE = "USER_FEE";		
    	
		[Field(Name="USER_FEE",Caption="用户实付金额",DataType=typeof(decimal))]
		public string UserFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 是否需要发票(1是0否)
		/// </summary>
		public static string  NEED_INVOICE = "NEED_INVOICE";		
    	
		/// <summary>
		/// NeedInvoice is a 1/0 flag, while InvoiceTitle and TaxerId below are nullable text of up
		/// to 200 characters each and are not tied to it here.
		/// </summary>
		[Field(Name="NEED_INVOICE",Caption="是否需要发票(1是0否)",DataType=typeof(decimal))]
		public string NeedInvoice
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 发票抬头
		/// </summary>
		public static string  INVOICE_TITLE = "INVOICE_TITLE";		
    	
		[Field(Name="INVOICE_TITLE",Caption="发票抬头",MaxLength=200)]
		public string InvoiceTitle
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 纳税人识别号
		/// </summary>
		public static string  TAXER_ID = "TAXER_ID";		
    	
		[Field(Name="TAXER_ID",Caption="纳税人识别号",MaxLength=200)]
		public string TaxerId
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 取货类型(0-外卖到家,1-用户到店自提)
		/// </summary>
		public static string  BUSINESS_TYPE = "BUSINESS_TYPE";		
    	
		/// <summary>
		/// BusinessType selects delivery or self pickup, but PickUpCode below is nullable and not
		/// linked to it in this class.
		/// </summary>
		[Field(Name="BUSINESS_TYPE",Caption="取货类型(0-外卖到家,1-用户到店自提)",DataType=typeof(decimal))]
		public string BusinessType
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 自提取货码
		/// </summary>
		public static string  PICK_UP_CODE = "PICK_UP_CODE";		
    	
		[Field(Name="PICK_UP_CODE",Caption="自提取货码",MaxLength=50)]
		public string PickUpCode
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 物流类型(1蜂鸟 2蜂鸟自配送 3蜂鸟众包 4饿了么众包 5蜂鸟配送 6饿了么自配送 7全城送 8快递配送)
		/// </summary>
		public static string  DELIVERY_PARTY = "DELIVERY_PARTY";		
    	
		/// <summary>
		/// DeliveryParty is numeric with codes 1 to 8 listed in the caption, and no validation of
		/// the code happens here.
		/// </summary>
		[Field(Name="DELIVERY_PARTY",Caption="物流类型(1蜂鸟 2蜂鸟自配送 3蜂鸟众包 4饿了么众包 5蜂鸟配送 6饿了么自配送 7全城送 8快递配送)",DataType=typeof(decimal))]
		public string DeliveryParty
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 骑士手机号
		/// </summary>
		public static string  DELIVERY_PHONE = "DELIVERY_PHONE";		
    	
		[Field(Name="DELIVERY_PHONE",Caption="骑士手机号",MaxLength=50)]
		public string DeliveryPhone
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 备注
		/// </summary>
		public static string  MEMO = "MEMO";		
    	
		[Field(Name="MEMO",Caption="备注",MaxLength=500)]
		public string Memo
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 创建人
		/// </summary>
		public static string  CREATE_BY = "CREATE_BY";		
    	
		/// <summary>
		/// CreateBy, UpdateBy and LockBy are numeric, whereas CancelBy further down is text of up
		/// to 50 characters, so the same person need not be stored in the same form across them.
		/// </summary>
		[Field(Name="CREATE_BY",Caption="创建人",DataType=typeof(decimal))]
		public string CreateBy
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 创建日期
		/// </summary>
		public static string  CREATE_DATE = "CREATE_DATE";		
    	
		[Field(Name="CREATE_DATE",Caption="创建日期",DataType=typeof(DateTime))]
		public string CreateDate
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 操作状态 取数据字典 0 自动接单、1手工接单、2已备货、3已发货、4、已取消、5部分退款成功、6顾客发起整单取消、7顾客操作部分退款、8商家拒绝
		/// </summary>
		public static string  OPER_STATUS = "OPER_STATUS";		
    	
		/// <summary>
		/// OperStatus codes 0 to 8 come from the caption; the column is numeric, has no default and
		/// is not validated here.
		/// </summary>
		[Field(Name="OPER_STATUS",Caption="操作状态 取数据字典 0 自动接单、1手工接单、2已备货、3已发货、4、已取消、5部分退款成功、6顾客发起整单取消、7顾客操作部分退款、8商家拒绝",DataType=typeof(decimal))]
		public string OperStatus
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 工作状态
		/// </summary>
		public static string  WORK_STATUS = "WORK_STATUS";		
    	
		[Field(Name="WORK_STATUS",Caption="工作状态",DataType=typeof(decimal))]
		public string WorkStatus
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 是否锁定
		/// </summary>
		public static string  IS_LOCK = "IS_LOCK";		
    	
		/// <summary>
		/// IsLock is the only flag that is both non-nullable and defaulted to "0". LockBy and
		/// LockDate below stay nullable and are not set or cleared together with it by this class.
		/// </summary>
		[Field(Name="IS_LOCK",Caption="是否锁定",DataType=typeof(decimal),Nullable=false, DefaultValue="0")]
		public string IsLock
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 锁定人
		/// </summary>
		public static string  LOCK_BY = "LOCK_BY";		
    	
		[Field(Name="LOCK_BY",Caption="锁定人",DataType=typeof(decimal))]
		public string LockBy
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 锁定日期
		/// </summary>
		public static string  LOCK_DATE = "LOCK_DATE";		
    	
		[Field(Name="LOCK_DATE",Caption="锁定日期",DataType=typeof(DateTime))]
		public string LockDate
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 单据金额
		/// </summary>
		public static string  SHEET_AMT = "SHEET_AMT";		
    	
		[Field(Name="SHEET_AMT",Caption="单据金额",DataType=typeof(decimal), DefaultValue="0")]
		public string SheetAmt
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 打印次数
		/// </summary>
		public static string  PRINT_NUM = "PRINT_NUM";		
    	
		/// <summary>
		/// PrintNum and TipTimes are the only two columns in this class flagged QueryOnlyCol=true;
		/// otherwise they match the other counters defaulted to "0".
		/// </summary>
		[Field(Name="PRINT_NUM",Caption="打印次数",DataType=typeof(decimal), DefaultValue="0", QueryOnlyCol=true)]
		public string PrintNum
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 修改人
		/// </summary>
		public static string  UPDATE_BY = "UPDATE_BY";		
    	
		[Field(Name="UPDATE_BY",Caption="修改人",DataType=typeof(decimal))]
		public string UpdateBy
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 修改日期
		/// </summary>
		public static string  UPDATE_DATE = "UPDATE_DATE";		
    	
		[Field(Name="UPDATE_DATE",Caption="修改日期",DataType=typeof(DateTime))]
		public string UpdateDate
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 原订单ID
		/// </summary>
		public static string  ORGI_ORDER_ID = "ORGI_ORDER_ID";		
    	
		/// <summary>
		/// OrgiOrderId is text of up to 50 characters, the same form as OrderId, so the two can be
		/// compared directly as strings.
		/// </summary>
		[Field(Name="ORGI_ORDER_ID",Caption="原订单ID",MaxLength=50)]
		public string OrgiOrderId
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 原单ID
		/// </summary>
		public static string  VOUCHER_ID = "VOUCHER_ID";		
    	
		/// <summary>
		/// VoucherId is numeric while VoucherCode below is text of up to 50 characters, and the two
		/// are stored separately with no check that they describe the same sheet.
		/// </summary>
		[Field(Name="VOUCHER_ID",Caption="原单ID",DataType=typeof(decimal))]
		public string VoucherId
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 原单号
		/// </summary>
		public static string  VOUCHER_CODE = "VOUCHER_CODE";		
    	
		[Field(Name="VOUCHER_CODE",Caption="原单号",MaxLength=50)]
		public string VoucherCode
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 商户实退金额
		/// </summary>
		public static string  REFUND_FEE = "REFUND_FEE";		
    	
		/// <summary>
		/// RefundFee declares the default "0", unlike the fee columns above, which declare no
		/// default.
		/// </summary>
		[Field(Name="REFUND_FEE",Caption="商户实退金额",DataType=typeof(decimal), DefaultValue="0")]
		public string RefundFee
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 退款申请时间
		/// </summary>
		public static string  APPLY_TIME = "APPLY_TIME";		
    	
		[Field(Name="APPLY_TIME",Caption="退款申请时间",DataType=typeof(DateTime))]
		public string ApplyTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 总数量
		/// </summary>
		public static string  TOTAL_QTY = "TOTAL_QTY";		
    	
		/// <summary>
		/// TotalQty has no default, while SheetQty below defaults to "0", so the two can differ on
		/// a fresh record.
		/// </summary>
		[Field(Name="TOTAL_QTY",Caption="总数量",DataType=typeof(decimal))]
		public string TotalQty
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 单据数量
		/// </summary>
		public static string  SHEET_QTY = "SHEET_QTY";		
    	
		[Field(Name="SHEET_QTY",Caption="单据数量",DataType=typeof(decimal), DefaultValue="0")]
		public string SheetQty
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 订单取消人
		/// </summary>
		public static string  CANCEL_BY = "CANCEL_BY";		
    	
		/// <summary>
		/// CancelBy is text of up to 50 characters; CancelReason below allows 200 and CancelTime
		/// sits with the other time columns above.
		/// </summary>
		[Field(Name="CANCEL_BY",Caption="订单取消人",MaxLength=50)]
		public string CancelBy
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 订单取消原因
		/// </summary>
		public static string  CANCEL_REASON = "CANCEL_REASON";		
    	
		[Field(Name="CANCEL_REASON",Caption="订单取消原因",MaxLength=200)]
		public string CancelReason
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 营业员ID
		/// </summary>
		public static string  SALE_ID = "SALE_ID";		
    	
		[Field(Name="SALE_ID",Caption="营业员ID",DataType=typeof(decimal))]
		public string SaleId
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 营业员编码
		/// </summary>
		public static string  SALE_CODE = "SALE_CODE";		
    	
		[Field(Name="SALE_CODE",Caption="营业员编码",MaxLength=50)]
		public string SaleCode
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 运单状态
		/// </summary>
		public static string  DELIVERY_STATUS = "DELIVERY_STATUS";		
    	
		/// <summary>
		/// DeliveryStatus defaults to "0", and no list of its codes is given in this class.
		/// </summary>
		[Field(Name="DELIVERY_STATUS",Caption="运单状态",DataType=typeof(decimal), DefaultValue="0")]
		public string DeliveryStatus
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 催单回复
		/// </summary>
		public static string  REMIND_REPLAY = "REMIND_REPLAY";		
    	
		[Field(Name="REMIND_REPLAY",Caption="催单回复",MaxLength=200)]
		public string RemindReplay
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 是否催单
		/// </summary>
		public static string  HAS_REMIND = "HAS_REMIND";		
    	
		/// <summary>
		/// HasRemind defaults to "0", while RemindTime and RemindReplay stay nullable and are set
		/// independently of it.
		/// </summary>
		[Field(Name="HAS_REMIND",Caption="是否催单",DataType=typeof(decimal), DefaultValue="0")]
		public string HasRemind
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 催单时间
		/// </summary>
		public static string  REMIND_TIME = "REMIND_TIME";		
    	
		[Field(Name="REMIND_TIME",Caption="催单时间",DataType=typeof(DateTime))]
		public string RemindTime
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 是否责任承担方 0 :否 1 ： 是
		/// </summary>
		public static string  RESPONSIBLE_PARTY = "RESPONSIBLE_PARTY";		
    	
		[Field(Name="RESPONSIBLE_PARTY",Caption="是否责任承担方 0 :否 1 ： 是",DataType=typeof(decimal), DefaultValue="0")]
		public string ResponsibleParty
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 区分订单完成前用户全单取消或订单完成后全单退款流程。 1表示订单完成前用户全单取消申请流程， 2表示订单完成后用户全单退款申请流程
		/// </summary>
		public static string  CANCEL_TYPE = "CANCEL_TYPE";		
    	
		/// <summary>
		/// CancelType takes 1 or 2 per the caption, has no default, and may be null.
		/// </summary>
		[Field(Name="CANCEL_TYPE",Caption="区分订单完成前用户全单取消或订单完成后全单退款流程。 1表示订单完成前用户全单取消申请流程， 2表示订单完成后用户全单退款申请流程",DataType=typeof(decimal))]
		public string CancelType
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 拒绝原因
		/// </summary>
		public static string  REFUSE_REASON = "REFUSE_REASON";		
    	
		[Field(Name="REFUSE_REASON",Caption="拒绝原因",MaxLength=200)]
		public string RefuseReason
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 申请取消附加原因
		/// </summary>
		public static string  ADDITION_REASON = "ADDITION_REASON";		
    	
		[Field(Name="ADDITION_REASON",Caption="申请取消附加原因",MaxLength=200)]
		public string AdditionReason
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 取消/退款消息类型。10:发起申请,20:客服介入, 30:客服拒绝,40:客服同意, 50:商户拒绝,60:商户同意,70:申请失效
		/// </summary>
		public static string  MSG_TYPE = "MSG_TYPE";		
    	
		/// <summary>
		/// MsgType codes step by ten from 10 to 70, so they are identifiers rather than a dense
		/// range or an ordering of steps.
		/// </summary>
		[Field(Name="MSG_TYPE",Caption="取消/退款消息类型。10:发起申请,20:客服介入, 30:客服拒绝,40:客服同意, 50:商户拒绝,60:商户同意,70:申请失效",DataType=typeof(decimal))]
		public string MsgType
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 部分退款状态: 10表示商家 / 用户发起部分退款申请 20表示部分退款成功 30用户申请仲裁,客服介入 40表示部分退款失败 50表示商家拒绝用户发起的部分退款申请
		/// </summary>
		public static string  PARTREFUND_STATUS = "PARTREFUND_STATUS";		
    	
		/// <summary>
		/// PartrefundStatus also uses multiples of ten with its own meanings. For example, 20 means
		/// partial refund succeeded here, but service intervention in MsgType above.
		/// </summary>
		[Field(Name="PARTREFUND_STATUS",Caption="部分退款状态: 10表示商家 / 用户发起部分退款申请 20表示部分退款成功 30用户申请仲裁,客服介入 40表示部分退款失败 50表示商家拒绝用户发起的部分退款申请",DataType=typeof(decimal))]
		public string PartrefundStatus
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 部分退款类型 1表示商户发起的部分退款 2表示用户发起的部分退款 3表示客服直接发起的部分退款
		/// </summary>
		public static string  REFUND_USER_TYPE = "REFUND_USER_TYPE";		
    	
		/// <summary>
		/// RefundUserType is numeric with codes 1 to 3 from the caption, and it has no default.
		/// </summary>
		[Field(Name="REFUND_USER_TYPE",Caption="部分退款类型 1表示商户发起的部分退款 2表示用户发起的部分退款 3表示客服直接发起的部分退款",DataType=typeof(decimal))]
		public string RefundUserType
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 部分退款原因码
		/// </summary>
		public static string  REFUND_REASON_TYPE = "REFUND_REASON_TYPE";		
    	
		[Field(Name="REFUND_REASON_TYPE",Caption="部分退款原因码",DataType=typeof(decimal))]
		public string RefundReasonType
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 用户部分退款提供的图片链接
		/// </summary>
		public static string  PHOTOS = "PHOTOS";		
    	
		/// <summary>
		/// Photos holds all image links in one text column of at most 500 characters, so several
		/// links together must fit that length.
		/// </summary>
		[Field(Name="PHOTOS",Caption="用户部分退款提供的图片链接",MaxLength=500)]
		public string Photos
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 是否全部退完 默认值 0 :否 1 ： 是
		/// </summary>
		public static string  IS_REFUND_ALL = "IS_REFUND_ALL";		
    	
		/// <summary>
		/// IsRefundAll is a 0/1 flag with the declared default "0".
		/// </summary>
		[Field(Name="IS_REFUND_ALL",Caption="是否全部退完 默认值 0 :否 1 ： 是",DataType=typeof(decimal), DefaultValue="0")]
		public string IsRefundAll
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 部分退类型：0按件数退，1按照金额退（不传默认0，按件数退）
		/// </summary>
		public static string  REFUND_WAY = "REFUND_WAY";		
    	
		/// <summary>
		/// The caption's fallback of 0 (by count) is not declared as DefaultValue, so readers treat
		/// a null here as 0 themselves.
		/// </summary>
		[Field(Name="REFUND_WAY",Caption="部分退类型：0按件数退，1按照金额退（不传默认0，按件数退）",DataType=typeof(decimal))]
		public string RefundWay
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 退单类型: 0 全单取消 1 部分退款 2 售后退货
		/// </summary>
		public static string  REFUND_TYPE = "REFUND_TYPE";		
    	
		/// <summary>
		/// RefundType distinguishes the three flows named in the caption, codes 0 to 2, and carries
		/// no default.
		/// </summary>
		[Field(Name="REFUND_TYPE",Caption="退单类型: 0 全单取消 1 部分退款 2 售后退货",DataType=typeof(decimal))]
		public string RefundType
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 退货单状态
		/// </summary>
		public static string  REFUND_STATUS = "REFUND_STATUS";		
    	
		/// <summary>
		/// RefundStatus defaults to "0", and no list of its codes is given in this class.
		/// </summary>
		[Field(Name="REFUND_STATUS",Caption="退货单状态",DataType=typeof(decimal), DefaultValue="0")]
		public string RefundStatus
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 店铺编码
		/// </summary>
		public static string  ORG_CODE = "ORG_CODE";		
    	
		[Field(Name="ORG_CODE",Caption="店铺编码",MaxLength=50)]
		public string OrgCode
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 是否退货标志 0：否 1：是
		/// </summary>
		public static string  IS_RETURN_GOODS = "IS_RETURN_GOODS";		
    	
		/// <summary>
		/// IsReturnGoods is a 0/1 flag defaulted to "0".
		/// </summary>
		[Field(Name="IS_RETURN_GOODS",Caption="是否退货标志 0：否 1：是",DataType=typeof(decimal), DefaultValue="0")]
		public string IsReturnGoods
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 数字1
		/// </summary>
		public static string  NUM1 = "NUM1";		
    	
		/// <summary>
		/// Num1 to Num3 are spare nullable decimals with neutral captions, so their meaning comes
		/// only from the code that writes them.
		/// </summary>
		[Field(Name="NUM1",Caption="数字1",DataType=typeof(decimal))]
		public string Num1
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 数字2
		/// </summary>
		public static string  NUM2 = "NUM2";		
    	
		[Field(Name="NUM2",Caption="数字2",DataType=typeof(decimal))]
		public string Num2
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 数字3
		/// </summary>
		public static string  NUM3 = "NUM3";		
    	
		[Field(Name="NUM3",Caption="数字3",DataType=typeof(decimal))]
		public string Num3
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 其它1
		/// </summary>
		public static string  OTHER1 = "OTHER1";		
    	
		/// <summary>
		/// Other1 to Other3 are spare nullable text columns of up to 200 characters each, with
		/// neutral captions like the Num columns.
		/// </summary>
		[Field(Name="OTHER1",Caption="其它1",MaxLength=200)]
		public string Other1
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 其它2
		/// </summary>
		public static string  OTHER2 = "OTHER2";		
    	
		[Field(Name="OTHER2",Caption="其它2",MaxLength=200)]
		public string Other2
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 其它3
		/// </summary>
		public static string  OTHER3 = "OTHER3";		
    	
		[Field(Name="OTHER3",Caption="其它3",MaxLength=200)]
		public string Other3
		{
			get { return Get(); }
			set { Set(value); }
		}
		
    	
		/// <summary>
		/// 消息提醒次数
		/// </summary>
		public static string  TIP_TIMES = "TIP_TIMES";		
    	
		/// <summary>
		/// TipTimes counts reminders, defaults to "0", and shares the QueryOnlyCol flag only with
		/// PrintNum.
		/// </summary>
		[Field(Name="TIP_TIMES",Caption="消息提醒次数",DataType=typeof(decimal), DefaultValue="0", QueryOnlyCol=true)]
		public string TipTimes
		{
			get { return Get(); }
			set { Set(value); }
		}
			
	}
	
}
