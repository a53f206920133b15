/*
 * Maps one online-order record onto the OT_MTORDERN_MASTER table through BaseEntity. The record
 * covers order, delivery, refund, after-sales, reminder and locking data. Constructors pass an
 * optional DataRow or DataRow array straight to the base. The two indexers move the base's row
 * position and then return the same instance, so property reads can follow them directly. Every
 * property forwards to the inherited Get and Set with no argument and describes its column to the
 * ORM through its Field attribute. The public static strings repeat the column names for code that
 * addresses columns by name.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Core.ORM;
using TWays.Data;

namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    /// <summary>
    ///OtMtordernMaster
    /// </summary>
    [Table(Name = "OT_MTORDERN_MASTER")]
    public class OtMtordernMaster : BaseEntity<OtMtordernMaster>
    {
        #region 构造方法
        /// <summary>
        /// Hands nothing to the base, so whatever row state exists comes from BaseEntity's own
        /// parameterless constructor. Values reach this instance only through the property setters.
        /// </summary>
        public OtMtordernMaster()
        {
        }

        /// <summary>
        /// Passes one existing DataRow unchanged to the base constructor. This class adds no checks
        /// of its own, so a null row or a row lacking these columns is left entirely to BaseEntity.
        /// </summary>
        public OtMtordernMaster(DataRow drData)
            : base(drData)
        {
        }

        /// <summary>
        /// Passes an array of rows to the base. The int indexer below sets the base RowIndex, which
        /// is the shown way to step through more than one of these rows with this single instance.
        /// </summary>
        public OtMtordernMaster(DataRow[] drcData)
            : base(drcData)
        {
        }
        #endregion

        #region 类型转换

        /// <summary>
        /// Sets the base RowIndex and returns this same object, typed as OtMtordernMaster so a
        /// property can follow, as in entity[1].OrderId. No new object is created. After var a =
        /// entity[0]; var b = entity[1]; a and b are one object whose RowIndex is 1, so reads
        /// through a no longer refer to index 0. The index is not range-checked in this class.
        /// </summary>
        public new OtMtordernMaster this[int i]
        {
            // The assignment comes before the return, so the very next property access on the
            // returned object already works against the new index.
            get { base.RowIndex = i; return this; }
        }

        /// <summary>
        /// Points the base CurrentRow at the given DataRow and returns this instance, so one entity
        /// can read a row that need not be among those passed to a constructor. As with the int
        /// indexer, every earlier result of either indexer is this same object and follows the
        /// latest row.
        /// </summary>
        public new OtMtordernMaster this[DataRow drData]
        {
            get { base.CurrentRow = drData; return this; }
        }

        #endregion

        #region 属性列表
        /// <summary>
        /// Each value equals the Name in the matching Field attribute further down, so these can
        /// serve as DataRow or query column keys, for example row[OtMtordernMaster.ORDER_ID]. They
        /// are static fields rather than const, so they are read at run time and cannot appear in
        /// attribute arguments or switch case labels.
        /// </summary>
        public static string MASTER_ID = "MASTER_ID";//主ID;
        public static string SHEET_CODE = "SHEET_CODE";//单据号;
        public static string SHEET_TYPE = "SHEET_TYPE";//单据类型;
        public static string OPER_STATUS = "OPER_STATUS";//操作状态;
        /// <summary>
        /// The 0/1 meaning listed here pairs with the IoType property, which is non-nullable with
        /// DefaultValue "0". A row given no explicit value therefore counts as 0 under this list.
        /// </summary>
        public static string IO_TYPE = "IO_TYPE";//出入类型;(0-入,1-出);
        public static string ORDER_ID = "ORDER_ID";//订单号;
        public static string VM_ORDER_ID_VIEW = "VM_ORDER_ID_VIEW";//订单展示ID;
        public static string ORG_ID = "ORG_ID";//组织ID;
        public static string APP_POI_CODE = "APP_POI_CODE";//APP方门店ID;
        public static string VM_POI_NAME = "VM_POI_NAME";//商家门店名称;
        public static string VM_POI_ADDRESS = "VM_POI_ADDRESS";//商家门店地址;
        public static string VM_POI_PHONE = "VM_POI_PHONE";//商家门店联系电话;
        public static string RECIPIENT_ADDRESS = "RECIPIENT_ADDRESS";//订单收货人地址;
        public static string RECIPIENT_PHONE = "RECIPIENT_PHONE";//订单收货人联系电话;
        public static string BACKUP_RECIPIENT_PHONE = "BACKUP_RECIPIENT_PHONE";//备用隐私号;
        public static string RECIPIENT_NAME = "RECIPIENT_NAME";//订单收货人姓名;
        public static string SHIPPING_FEE = "SHIPPING_FEE";//门店配送费;
        public static string PACKAGE_BAG_MONEY_YUAN = "PACKAGE_BAG_MONEY_YUAN";//订单维度的打包袋金额;
        public static string ORIGINAL_PRICE = "ORIGINAL_PRICE";//订单的总原价;
        public static string POI_CHARGE = "POI_CHARGE";//商家活动支出;
        public static string MT_CHARGE = "MT_CHARGE";//平台活动支出;
        public static string TOTAL = "TOTAL";//订单的实际在线支付总价;
        public static string POI_SHARE_FEE = "POI_SHARE_FEE";//平台服务费;
        public static string LOGISTICS_FEE = "LOGISTICS_FEE";//履约服务费;
        public static string POI_RECEIVE = "POI_RECEIVE";//商家应收款;
        public static string CAUTION = "CAUTION";//订单备注信息;
        public static string SHIPPER_PHONE = "SHIPPER_PHONE";//配送员联系电话;
        public static string SHIPPER_NAME = "SHIPPER_NAME";//配送员姓名;
        /// <summary>
        /// The listed codes are 1, 2, 4, 8 and 9, with gaps between them, so a value such as 3 or 5
        /// matches none. Compare for equality rather than by range.
        /// </summary>
        public static string STATUS = "STATUS";//订单状态(1-用户已提交订单2-向商家推送订单4-商家已确认8-订单已完成9-订单已取消);
        public static string HAS_INVOICED = "HAS_INVOICED";//是否支持开发票(0-不支持1-支持);
        public static string INVOICE_TITLE = "INVOICE_TITLE";//发票抬头;
        public static string TAXPAYER_ID = "TAXPAYER_ID";//纳税人识别号;
        public static string CTIME = "CTIME";//订单创建时间;
        public static string UTIME = "UTIME";//订单更新时间;
        public static string DELIVERY_TIME = "DELIVERY_TIME";//预计送达时间;
        public static string PAY_TYPE = "PAY_TYPE";//支付类型(1-货到付款2-在线支付);
        public static string DAY_SEQ = "DAY_SEQ";//当日订单流水号;
        public static string ORDER_SEND_TIME = "ORDER_SEND_TIME";//用户下单完成支付的时间;
        public static string ORDER_RECEIVE_TIME = "ORDER_RECEIVE_TIME";//商家收到订单的时间;
        public static string ORDER_CONFIRM_TIME = "ORDER_CONFIRM_TIME";//商家确认订单(接单)的时间;
        public static string ORDER_CANCEL_TIME = "ORDER_CANCEL_TIME";//订单取消时间;
        public static string ORDER_COMPLETED_TIME = "ORDER_COMPLETED_TIME";//订单完成时间;
        public static string ESTIMATE_ARRIVAL_TIME = "ESTIMATE_ARRIVAL_TIME";//订单预计送达时间;
        public static string TOTAL_WEIGHT = "TOTAL_WEIGHT";//订单商品的总重量;
        public static string LOGISTICS_CODE = "LOGISTICS_CODE";//订单配送方式 如0000-商家自配、1001-美团加盟、2002-快送、3001-混合送（即美团专送+快送）、4015-企客全城送等;
        public static string PICK_TYPE = "PICK_TYPE";//取货类型：0-普通(配送),1-用户到店自取。;
        public static string INCMP_CODE = "INCMP_CODE";//订单数据状态标记;
        public static string INCMP_MODULES = "INCMP_MODULES";//有降级的数据模块的集合;
        public static string ORDER_PHONE_NUMBER = "ORDER_PHONE_NUMBER";//推送订单的预订人手机号;
        public static string SCAN_DELIVER_FLAG = "SCAN_DELIVER_FLAG";//该订单是否扫码配送，参考值：TURE-是，FALSE-否;
        public static string SCAN_DELIVER_QR_CONTENT = "SCAN_DELIVER_QR_CONTENT";//扫码配送的二维码内容;
        public static string ORDER_TAG_LIST = "ORDER_TAG_LIST";//订单标识：21或22-周期购订单;
        public static string IS_PRE_ORDER = "IS_PRE_ORDER";//是否为预订单;
        public static string IS_PRE_SALE_ORDER = "IS_PRE_SALE_ORDER";//是否为预售单;
        public static string LOGISTICS_STATUS = "LOGISTICS_STATUS";//配送状态，目前美团配送状态值有：0-配送单发往配送，5-配送侧压单，10-配送单已确认，15-骑手已到店，20-骑手已取货，40-骑手已送达，100-配送单已取消。;
        public static string REFUND_TYPE = "REFUND_TYPE";//退款类型：1 全额退款；2 部分退款；3 退差价;
        public static string NOTIFY_TYPE = "NOTIFY_TYPE";//通知类型，参考值：apply-发起退款；part-发起部分退款；agree-确认退款；reject-驳回退款；cancelRefund-用户取消退款申请；cancelRefundComplaint-用户取消退款申诉;
        public static string RES_TYPE = "RES_TYPE";//退款状态类型，参考值：0-等待处理中；1-商家驳回退款请求；2-商家同意退款；3-客服驳回退款请求；4-客服帮商家同意退款；5-超时未处理系统自动同意；6-系统自动确认；7-用户取消退款申请；8-用户取消退款申诉。;
        public static string RETURN_GOODS_STATUS = "RETURN_GOODS_STATUS";//售后单的状态类型 1-已申请10-初审已同意11-初审已驳回16-初审已申诉17-初审申诉已同意18-初审申诉已驳回20-终审已发起（用户已发货）21-终审已同意22-终审已驳回26-终审已申诉27-终审申诉已同意28-终审申诉已驳回30-已取消;
        /// <summary>
        /// Whole-refund outcomes are 3 and 4, and partial-refund outcomes are 13 and 14, so each
        /// partial code is the matching whole code plus 10. The RefundStatus property stores these
        /// as text.
        /// </summary>
        public static string REFUND_STATUS = "REFUND_STATUS";//退款状态：3-全部退款退款成功；4-全部退款失败；13-部分退款退款成功；14-部款退款失败;
        public static string TIP_TIMES = "TIP_TIMES";//消息提醒次数;
        public static string SERVICE_TYPE = "SERVICE_TYPE";//退款服务类型, 区分是否已开通退货退款售后业务。未开通的场景：0-退款流程或申诉流程 已开通场景：1-仅退款流程2-退款退货流程;
        public static string REASON_CODE = "REASON_CODE";//原因Code;
        public static string REASON = "REASON";//取消原因或退款原因;
        public static string OP_USER_TYPE = "OP_USER_TYPE";//取消操作人类型，1-用户 2-商家端 3-客服 4-BD 5-系统 6-开放平台;
        public static string EXPRESSCOMPANY = "EXPRESSCOMPANY";//物流公司名称;
        public static string EXPRESSNUMBER = "EXPRESSNUMBER";//物流订单号;
        public static string REFUND_REMARKS = "REFUND_REMARKS";//退货说明，用户寄回商品时填写的退货备注信息;
        public static string IS_APPEAL = "IS_APPEAL";//本次申请是否为用户申诉退款，参考值：0-否；1-是。目前部分退款不支持申诉。;
        public static string REFUND_FEE = "REFUND_FEE";//本次退款的合计金额，单位元;
        public static string APPLY_TIME = "APPLY_TIME";//退款申请时间;
        public static string PHOTOS = "PHOTOS";//用户部分退款提供的图片链接;
        public static string CANCEL_BY = "CANCEL_BY";//订单取消人;
        public static string REMIND_REPLAY = "REMIND_REPLAY";//催单回复;
        public static string HAS_REMIND = "HAS_REMIND";//是否催单;
        public static string REMIND_TIME = "REMIND_TIME";//催单时间;
        public static string ORG_CODE = "ORG_CODE";//店铺编码;
        public static string WORK_STATUS = "WORK_STATUS";//工作状态;
        public static string IS_LOCK = "IS_LOCK";//是否锁定;
        public static string LOCK_BY = "LOCK_BY";//锁定人;
        public static string LOCK_DATE = "LOCK_DATE";//锁定日期;
        public static string SHEET_AMT = "SHEET_AMT";//单据金额;
        public static string PRINT_NUM = "PRINT_NUM";//打印次数;
        public static string ORGI_ORDER_ID = "ORGI_ORDER_ID";//原订单ID;
        /// <summary>
        /// VOUCHER_ID is a decimal column and VOUCHER_CODE a text column, and ORGI_ORDER_ID above
        /// is a third, separate reference to an earlier order. Nothing in this class keeps the
        /// three consistent.
        /// </summary>
        public static string VOUCHER_ID = "VOUCHER_ID";//原单ID;
        public static string VOUCHER_CODE = "VOUCHER_CODE";//原单号;
        public static string TOTAL_QTY = "TOTAL_QTY";//总数量;
        public static string SHEET_QTY = "SHEET_QTY";//单据数量;
        public static string SALE_ID = "SALE_ID";//营业员ID;
        public static string SALE_CODE = "SALE_CODE";//营业员编码;
        public static string MEMO = "MEMO";//备注;
        public static string CREATE_BY = "CREATE_BY";//创建人;
        public static string CREATE_DATE = "CREATE_DATE";//创建日期;
        public static string UPDATE_BY = "UPDATE_BY";//修改人;
        public static string UPDATE_DATE = "UPDATE_DATE";//修改日期;
        /// <summary>
        /// NUM1 to NUM3 are decimal columns and OTHER1 to OTHER3 are text columns of up to 200
        /// characters. This class fixes no meaning for any of the six.
        /// </summary>
        public static string NUM1 = "NUM1";//数字1;
        public static string NUM2 = "NUM2";//数字2;
        public static string NUM3 = "NUM3";//数字3;
        public static string OTHER1 = "OTHER1";//其它1;
        public static string OTHER2 = "OTHER2";//其它2;
        public static string OTHER3 = "OTHER3";//其它3;
        /// <summary>
        /// IS_RETURN_GOODS, IS_CAN_RETURN_GOODS and IS_PART_REFUND each declare DefaultValue "0" in
        /// their Field attributes. A row that never sets them reads as not returned, not returnable
        /// and not a partial refund.
        /// </summary>
        public static string IS_RETURN_GOODS = "IS_RETURN_GOODS";//是否返货 0：否 1：是;
        public static string IS_CAN_RETURN_GOODS = "IS_CAN_RETURN_GOODS";//是否可以返货 0：否 1：是;
        /// <summary>
        /// ITEM_NAME, ITEM_CODE and ORDER_ID_N have no constant here. They appear only in the Field
        /// attributes of the query-only properties at the end of the class.
        /// </summary>
        public static string IS_PART_REFUND = "IS_PART_REFUND";//是否是部分退款 0：否 1：是;
        #endregion
        #region 属性

        ///<summary>
        ///消息提醒次数
        ///</summary>
        [Field(Name = "TIP_TIMES", Caption = "消息提醒次数", DataType = typeof(decimal), DefaultValue = "0")]
        public string TipTimes
        {
            // Every property in this class follows this shape. The getter calls the inherited Get
            // without naming a column, and the result is typed string even where the Field
            // attribute declares decimal or DateTime. TIP_TIMES is declared decimal with default
            // "0", so bumping the count means parsing the text, adding one and writing the new
            // text back: "2" becomes "3".
            get { return Get(); }
            // The setter hands the string to the inherited Set without converting it to the
            // declared type. A value such as "abc" for this decimal column is not rejected by this
            // class.
            set { Set(value); }
        }

        ///<summary>
        ///订单备注信息
        ///</summary>
        [Field(Name = "CAUTION", Caption = "订单备注信息", MaxLength = 500)]
        public string Caution
        {
            // Free text limited to 500 characters by its Field attribute. This property neither
            // trims nor checks length, so longer text passes through to the base unchanged.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///退货说明，用户寄回商品时填写的退货备注信息
        ///</summary>
        [Field(Name = "REFUND_REMARKS", Caption = "退货说明，用户寄回商品时填写的退货备注信息", MaxLength = 200)]
        public string RefundRemarks
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///是否锁定
        ///</summary>
        [Field(Name = "IS_LOCK", Caption = "是否锁定", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string IsLock
        {
            // One of seven columns marked Nullable = false, and one of only two of those (with
            // IoType) that also declare DefaultValue "0". LockBy and LockDate are separate
            // nullable columns that this class does not update alongside it.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///营业员编码
        ///</summary>
        [Field(Name = "SALE_CODE", Caption = "营业员编码", MaxLength = 50)]
        public string SaleCode
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///数字2
        ///</summary>
        [Field(Name = "NUM2", Caption = "数字2", DataType = typeof(decimal))]
        public string Num2
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///修改日期
        ///</summary>
        [Field(Name = "UPDATE_DATE", Caption = "修改日期", DataType = typeof(DateTime))]
        public string UpdateDate
        {
            // Declared DateTime but exposed as string, so callers parse the text themselves, for
            // example with DateTime.Parse. UpdateDate and Utime are distinct columns, and no
            // property here keeps them equal.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///退款状态类型，参考值：0-等待处理中；1-商家驳回退款请求；2-商家同意退款；3-客服驳回退款请求；4-客服帮商家同意退款；5-超时未处理系统自动同意；6-系统自动确认；7-用户取消退款申请；8-用户取消退款申诉。
        ///</summary>
        [Field(Name = "RES_TYPE", Caption = "退款状态类型，参考值：0-等待处理中；1-商家驳回退款请求；2-商家同意退款；3-客服驳回退款请求；4-客服帮商家同意退款；5-超时未处理系统自动同意；6-系统自动确认；7-用户取消退款申请；8-用户取消退款申诉。", DataType = typeof(decimal))]
        public string ResType
        {
            // A decimal column whose caption lists codes 0 to 8. Because the getter returns text,
            // compare against the text form such as "2", or parse first.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///是否支持开发票(0-不支持1-支持)
        ///</summary>
        [Field(Name = "HAS_INVOICED", Caption = "是否支持开发票(0-不支持1-支持)", DataType = typeof(decimal))]
        public string HasInvoiced
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///单据号
        ///</summary>
        [Field(Name = "SHEET_CODE", Caption = "单据号", MaxLength = 50, Nullable = false)]
        public string SheetCode
        {
            // Non-nullable with no DefaultValue, unlike IsLock and IoType. A row therefore has to
            // be given a sheet code before it meets the column's constraint. MaxLength 50 bounds
            // the value.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///单据类型
        ///</summary>
        [Field(Name = "SHEET_TYPE", Caption = "单据类型", DataType = typeof(decimal), Nullable = false)]
        public string SheetType
        {
            // Like SheetCode, this is non-nullable with no default, but it is declared decimal.
            // Any value written must parse as a number for that declared type, for example "1"
            // rather than "A1".
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///操作状态
        ///</summary>
        [Field(Name = "OPER_STATUS", Caption = "操作状态", DataType = typeof(decimal))]
        public string OperStatus
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单收货人地址
        ///</summary>
        [Field(Name = "RECIPIENT_ADDRESS", Caption = "订单收货人地址", MaxLength = 500)]
        public string RecipientAddress
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///锁定日期
        ///</summary>
        [Field(Name = "LOCK_DATE", Caption = "锁定日期", DataType = typeof(DateTime))]
        public string LockDate
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单的总原价
        ///</summary>
        [Field(Name = "ORIGINAL_PRICE", Caption = "订单的总原价", DataType = typeof(decimal))]
        public string OriginalPrice
        {
            // One of the decimal money columns, alongside ShippingFee, PackageBagMoneyYuan,
            // PoiCharge, MtCharge, Total, PoiShareFee, LogisticsFee and PoiReceive. This class
            // holds each independently and derives none of them from the others.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单数据状态标记
        ///</summary>
        [Field(Name = "INCMP_CODE", Caption = "订单数据状态标记", DataType = typeof(decimal))]
        public string IncmpCode
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///退款状态：3-全部退款退款成功；4-全部退款失败；13-部分退款退款成功；14-部款退款失败
        ///</summary>
        [Field(Name = "REFUND_STATUS", Caption = "退款状态：3-全部退款退款成功；4-全部退款失败；13-部分退款退款成功；14-部款退款失败", MaxLength = 50, DefaultValue = "0")]
        public string RefundStatus
        {
            // Stored as text of up to 50 characters although its codes are numbers. Its default is
            // the string "0", which is not among the listed codes 3, 4, 13 and 14. Comparisons
            // need the exact text: "13" matches, while "13.0" does not.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///退款服务类型, 区分是否已开通退货退款售后业务。未开通的场景：0-退款流程或申诉流程 已开通场景：1-仅退款流程2-退款退货流程
        ///</summary>
        [Field(Name = "SERVICE_TYPE", Caption = "退款服务类型, 区分是否已开通退货退款售后业务。未开通的场景：0-退款流程或申诉流程 已开通场景：1-仅退款流程2-退款退货流程", MaxLength = 50)]
        public string ServiceType
        {
            // Also a text column rather than decimal, so the caption's codes 0, 1 and 2 are
            // compared as strings.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///备用隐私号
        ///</summary>
        [Field(Name = "BACKUP_RECIPIENT_PHONE", Caption = "备用隐私号", MaxLength = 100)]
        public string BackupRecipientPhone
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///配送状态，目前美团配送状态值有：0-配送单发往配送，5-配送侧压单，10-配送单已确认，15-骑手已到店，20-骑手已取货，40-骑手已送达，100-配送单已取消。
        ///</summary>
        [Field(Name = "LOGISTICS_STATUS", Caption = "配送状态，目前美团配送状态值有：0-配送单发往配送，5-配送侧压单，10-配送单已确认，15-骑手已到店，20-骑手已取货，40-骑手已送达，100-配送单已取消。", DataType = typeof(decimal), DefaultValue = "0")]
        public string LogisticsStatus
        {
            // Declared decimal with default "0", which coincides with the first listed stage. The
            // codes rise with gaps (0, 5, 10, 15, 20, 40, 100), so a value like 30 matches none of
            // them.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///营业员ID
        ///</summary>
        [Field(Name = "SALE_ID", Caption = "营业员ID", DataType = typeof(decimal))]
        public string SaleId
        {
            // SaleId is decimal and SaleCode is text of up to 50 characters. Both refer to the
            // salesperson per their captions, and they are set independently.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///商家活动支出
        ///</summary>
        [Field(Name = "POI_CHARGE", Caption = "商家活动支出", DataType = typeof(decimal))]
        public string PoiCharge
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///创建人
        ///</summary>
        [Field(Name = "CREATE_BY", Caption = "创建人", DataType = typeof(decimal))]
        public string CreateBy
        {
            // CreateBy, UpdateBy and LockBy are decimal columns, while CancelBy is text of up to
            // 50 characters. User references are therefore not stored in one form across this
            // class.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///是否催单
        ///</summary>
        [Field(Name = "HAS_REMIND", Caption = "是否催单", DataType = typeof(decimal), DefaultValue = "0")]
        public string HasRemind
        {
            // A decimal flag defaulting to "0". RemindTime and RemindReplay are separate columns
            // that this property does not touch when it is set.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///物流公司名称
        ///</summary>
        [Field(Name = "EXPRESSCOMPANY", Caption = "物流公司名称", MaxLength = 200)]
        public string Expresscompany
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///是否可以返货 0：否 1：是
        ///</summary>
        [Field(Name = "IS_CAN_RETURN_GOODS", Caption = "是否可以返货 0：否 1：是", DataType = typeof(decimal), DefaultValue = "0")]
        public string IsCanReturnGoods
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///打印次数
        ///</summary>
        [Field(Name = "PRINT_NUM", Caption = "打印次数", DataType = typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
        public string PrintNum
        {
            // Declared decimal with default "0" and flagged QueryOnlyCol. The same flag appears on
            // exactly three other properties here: ItemName, ItemCode and OrderIdN.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///本次退款的合计金额，单位元
        ///</summary>
        [Field(Name = "REFUND_FEE", Caption = "本次退款的合计金额，单位元", DataType = typeof(decimal), DefaultValue = "0")]
        public string RefundFee
        {
            // A decimal amount with default "0". The matching constant's comment gives the unit as
            // yuan, the same unit named in PackageBagMoneyYuan.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///本次申请是否为用户申诉退款，参考值：0-否；1-是。目前部分退款不支持申诉。
        ///</summary>
        [Field(Name = "IS_APPEAL", Caption = "本次申请是否为用户申诉退款，参考值：0-否；1-是。目前部分退款不支持申诉。", DataType = typeof(decimal))]
        public string IsAppeal
        {
            // A decimal 0/1 flag that, unlike IsPartRefund and the return-goods flags, declares no
            // DefaultValue. An unset value is therefore not declared as 0.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///锁定人
        ///</summary>
        [Field(Name = "LOCK_BY", Caption = "锁定人", DataType = typeof(decimal))]
        public string LockBy
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///数字3
        ///</summary>
        [Field(Name = "NUM3", Caption = "数字3", DataType = typeof(decimal))]
        public string Num3
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///数字1
        ///</summary>
        [Field(Name = "NUM1", Caption = "数字1", DataType = typeof(decimal))]
        public string Num1
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///门店配送费
        ///</summary>
        [Field(Name = "SHIPPING_FEE", Caption = "门店配送费", DataType = typeof(decimal))]
        public string ShippingFee
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///备注
        ///</summary>
        [Field(Name = "MEMO", Caption = "备注", MaxLength = 500)]
        public string Memo
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///履约服务费
        ///</summary>
        [Field(Name = "LOGISTICS_FEE", Caption = "履约服务费", DataType = typeof(decimal))]
        public string LogisticsFee
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///平台服务费
        ///</summary>
        [Field(Name = "POI_SHARE_FEE", Caption = "平台服务费", DataType = typeof(decimal))]
        public string PoiShareFee
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///配送员姓名
        ///</summary>
        [Field(Name = "SHIPPER_NAME", Caption = "配送员姓名", MaxLength = 50)]
        public string ShipperName
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///物流订单号
        ///</summary>
        [Field(Name = "EXPRESSNUMBER", Caption = "物流订单号", MaxLength = 50)]
        public string Expressnumber
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单状态(1-用户已提交订单2-向商家推送订单4-商家已确认8-订单已完成9-订单已取消)
        ///</summary>
        [Field(Name = "STATUS", Caption = "订单状态(1-用户已提交订单2-向商家推送订单4-商家已确认8-订单已完成9-订单已取消)", DataType = typeof(decimal))]
        public string Status
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///当日订单流水号
        ///</summary>
        [Field(Name = "DAY_SEQ", Caption = "当日订单流水号", MaxLength = 50)]
        public string DaySeq
        {
            // Kept as text, so a sequence such as "007" keeps its leading zeros. Ordinal string
            // sorting puts "10" before "9", so parse to a number before ordering.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单取消时间
        ///</summary>
        [Field(Name = "ORDER_CANCEL_TIME", Caption = "订单取消时间", DataType = typeof(DateTime))]
        public string OrderCancelTime
        {
            // One of five order lifecycle times: OrderSendTime, OrderReceiveTime,
            // OrderConfirmTime, OrderCancelTime and OrderCompletedTime. Each is its own DateTime
            // column, and no property checks that they occur in order.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///总数量
        ///</summary>
        [Field(Name = "TOTAL_QTY", Caption = "总数量", DataType = typeof(decimal))]
        public string TotalQty
        {
            // Both TotalQty and SheetQty are decimal and neither is computed here. TotalQty has no
            // default, while SheetQty defaults to "0".
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单取消人
        ///</summary>
        [Field(Name = "CANCEL_BY", Caption = "订单取消人", MaxLength = 50)]
        public string CancelBy
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///创建日期
        ///</summary>
        [Field(Name = "CREATE_DATE", Caption = "创建日期", DataType = typeof(DateTime))]
        public string CreateDate
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单完成时间
        ///</summary>
        [Field(Name = "ORDER_COMPLETED_TIME", Caption = "订单完成时间", DataType = typeof(DateTime))]
        public string OrderCompletedTime
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///原单号
        ///</summary>
        [Field(Name = "VOUCHER_CODE", Caption = "原单号", MaxLength = 50)]
        public string VoucherCode
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///退款类型：1 全额退款；2 部分退款；3 退差价
        ///</summary>
        [Field(Name = "REFUND_TYPE", Caption = "退款类型：1 全额退款；2 部分退款；3 退差价", DataType = typeof(decimal))]
        public string RefundType
        {
            // Decimal, whereas RefundStatus is text. A value of 2 here and IsPartRefund set to "1"
            // each mark a partial refund, but the class does not keep the two in step.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///商家应收款
        ///</summary>
        [Field(Name = "POI_RECEIVE", Caption = "商家应收款", DataType = typeof(decimal))]
        public string PoiReceive
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///通知类型，参考值：apply-发起退款；part-发起部分退款；agree-确认退款；reject-驳回退款；cancelRefund-用户取消退款申请；cancelRefundComplaint-用户取消退款申诉
        ///</summary>
        [Field(Name = "NOTIFY_TYPE", Caption = "通知类型，参考值：apply-发起退款；part-发起部分退款；agree-确认退款；reject-驳回退款；cancelRefund-用户取消退款申请；cancelRefundComplaint-用户取消退款申诉", MaxLength = 50)]
        public string NotifyType
        {
            // Holds word codes such as "apply" or "cancelRefund" in a 50-character text column.
            // Matching is on the exact string, so differences in letter case count.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///配送员联系电话
        ///</summary>
        [Field(Name = "SHIPPER_PHONE", Caption = "配送员联系电话", MaxLength = 50)]
        public string ShipperPhone
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///平台活动支出
        ///</summary>
        [Field(Name = "MT_CHARGE", Caption = "平台活动支出", DataType = typeof(decimal))]
        public string MtCharge
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///取消操作人类型，1-用户 2-商家端 3-客服 4-BD 5-系统 6-开放平台
        ///</summary>
        [Field(Name = "OP_USER_TYPE", Caption = "取消操作人类型，1-用户 2-商家端 3-客服 4-BD 5-系统 6-开放平台", MaxLength = 50)]
        public string OpUserType
        {
            // Text rather than decimal, so the caption's codes 1 to 6 must be compared as strings.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///原单ID
        ///</summary>
        [Field(Name = "VOUCHER_ID", Caption = "原单ID", DataType = typeof(decimal))]
        public string VoucherId
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///支付类型(1-货到付款2-在线支付)
        ///</summary>
        [Field(Name = "PAY_TYPE", Caption = "支付类型(1-货到付款2-在线支付)", DataType = typeof(decimal))]
        public string PayType
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单商品的总重量
        ///</summary>
        [Field(Name = "TOTAL_WEIGHT", Caption = "订单商品的总重量", DataType = typeof(decimal))]
        public string TotalWeight
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单标识：21或22-周期购订单
        ///</summary>
        [Field(Name = "ORDER_TAG_LIST", Caption = "订单标识：21或22-周期购订单", DataType = typeof(decimal))]
        public string OrderTagList
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///退款申请时间
        ///</summary>
        [Field(Name = "APPLY_TIME", Caption = "退款申请时间", DataType = typeof(DateTime))]
        public string ApplyTime
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///取消原因或退款原因
        ///</summary>
        [Field(Name = "REASON", Caption = "取消原因或退款原因", MaxLength = 200)]
        public string Reason
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///纳税人识别号
        ///</summary>
        [Field(Name = "TAXPAYER_ID", Caption = "纳税人识别号", MaxLength = 200)]
        public string TaxpayerId
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///扫码配送的二维码内容
        ///</summary>
        [Field(Name = "SCAN_DELIVER_QR_CONTENT", Caption = "扫码配送的二维码内容", MaxLength = 500)]
        public string ScanDeliverQrContent
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///取货类型：0-普通(配送),1-用户到店自取。
        ///</summary>
        [Field(Name = "PICK_TYPE", Caption = "取货类型：0-普通(配送),1-用户到店自取。", DataType = typeof(decimal))]
        public string PickType
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///原订单ID
        ///</summary>
        [Field(Name = "ORGI_ORDER_ID", Caption = "原订单ID", MaxLength = 50)]
        public string OrgiOrderId
        {
            // Text of up to 50 characters, the same type and length as OrderId, so an order id
            // copies across without conversion. VoucherId, by contrast, is decimal.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单预计送达时间
        ///</summary>
        [Field(Name = "ESTIMATE_ARRIVAL_TIME", Caption = "订单预计送达时间", DataType = typeof(DateTime))]
        public string EstimateArrivalTime
        {
            // Both this and DeliveryTime carry an expected-arrival caption but are separate
            // DateTime columns. Nothing here keeps them equal.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///发票抬头
        ///</summary>
        [Field(Name = "INVOICE_TITLE", Caption = "发票抬头", MaxLength = 200)]
        public string InvoiceTitle
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单配送方式 如0000-商家自配、1001-美团加盟、2002-快送、3001-混合送（即美团专送+快送）、4015-企客全城送等
        ///</summary>
        [Field(Name = "LOGISTICS_CODE", Caption = "订单配送方式 如0000-商家自配、1001-美团加盟、2002-快送、3001-混合送（即美团专送+快送）、4015-企客全城送等", MaxLength = 50)]
        public string LogisticsCode
        {
            // Text, not decimal, which keeps codes such as "0000" intact. Stored as a decimal,
            // "0000" would become 0 while "1001" would survive unchanged, so only the leading-zero
            // codes would be altered.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单创建时间
        ///</summary>
        [Field(Name = "CTIME", Caption = "订单创建时间", DataType = typeof(DateTime))]
        public string Ctime
        {
            // Ctime and CreateDate are separate DateTime columns with different captions. Setting
            // one leaves the other unchanged.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///售后单的状态类型 1-已申请10-初审已同意11-初审已驳回16-初审已申诉17-初审申诉已同意18-初审申诉已驳回20-终审已发起（用户已发货）21-终审已同意22-终审已驳回26-终审已申诉27-终审申诉已同意28-终审申诉已驳回30-已取消
        ///</summary>
        [Field(Name = "RETURN_GOODS_STATUS", Caption = "售后单的状态类型 1-已申请10-初审已同意11-初审已驳回16-初审已申诉17-初审申诉已同意18-初审申诉已驳回20-终审已发起（用户已发货）21-终审已同意22-终审已驳回26-终审已申诉27-终审申诉已同意28-终审申诉已驳回30-已取消", MaxLength = 50, DefaultValue = "0")]
        public string ReturnGoodsStatus
        {
            // Text with default "0". Like RefundStatus, that default is not among the listed codes
            // 1 to 30, so a fresh row reads as none of the listed states.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///修改人
        ///</summary>
        [Field(Name = "UPDATE_BY", Caption = "修改人", DataType = typeof(decimal))]
        public string UpdateBy
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///其它2
        ///</summary>
        [Field(Name = "OTHER2", Caption = "其它2", MaxLength = 200)]
        public string Other2
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///商品名称
        ///</summary>
        [Field(Name = "ITEM_NAME", Caption = "商品名称", MaxLength = 200, QueryOnlyCol = true)]
        public string ItemName
        {
            // Flagged QueryOnlyCol and has no matching column constant at the top of the class, so
            // code addressing columns by name has to spell "ITEM_NAME" itself.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///用户部分退款提供的图片链接
        ///</summary>
        [Field(Name = "PHOTOS", Caption = "用户部分退款提供的图片链接", MaxLength = 500)]
        public string Photos
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单收货人姓名
        ///</summary>
        [Field(Name = "RECIPIENT_NAME", Caption = "订单收货人姓名", MaxLength = 500)]
        public string RecipientName
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///原因Code
        ///</summary>
        [Field(Name = "REASON_CODE", Caption = "原因Code", MaxLength = 50)]
        public string ReasonCode
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单号
        ///</summary>
        [Field(Name = "ORDER_ID", Caption = "订单号", MaxLength = 50, Nullable = false)]
        public string OrderId
        {
            // Non-nullable text with no DefaultValue. It shares type and length with OrgiOrderId
            // but is unrelated to the query-only OrderIdN.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///预计送达时间
        ///</summary>
        [Field(Name = "DELIVERY_TIME", Caption = "预计送达时间", DataType = typeof(DateTime))]
        public string DeliveryTime
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///APP方门店ID
        ///</summary>
        [Field(Name = "APP_POI_CODE", Caption = "APP方门店ID", MaxLength = 50)]
        public string AppPoiCode
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///商家门店地址
        ///</summary>
        [Field(Name = "VM_POI_ADDRESS", Caption = "商家门店地址", MaxLength = 200)]
        public string VmPoiAddress
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///组织ID
        ///</summary>
        [Field(Name = "ORG_ID", Caption = "组织ID", DataType = typeof(decimal), Nullable = false)]
        public string OrgId
        {
            // Non-nullable decimal with no default. OrgCode is a separate text column that this
            // property does not fill.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///是否为预订单
        ///</summary>
        [Field(Name = "IS_PRE_ORDER", Caption = "是否为预订单", DataType = typeof(decimal))]
        public string IsPreOrder
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///是否为预售单
        ///</summary>
        [Field(Name = "IS_PRE_SALE_ORDER", Caption = "是否为预售单", DataType = typeof(decimal))]
        public string IsPreSaleOrder
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///其它3
        ///</summary>
        [Field(Name = "OTHER3", Caption = "其它3", MaxLength = 200)]
        public string Other3
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///下单完成支付时间
        ///</summary>
        [Field(Name = "ORDER_SEND_TIME", Caption = "用户下单完成支付的时间", DataType = typeof(DateTime))]
        public string OrderSendTime
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///催单回复
        ///</summary>
        [Field(Name = "REMIND_REPLAY", Caption = "催单回复", MaxLength = 200)]
        public string RemindReplay
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///出入类型
        ///</summary>
        [Field(Name = "IO_TYPE", Caption = "出入类型", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
        public string IoType
        {
            // Non-nullable with DefaultValue "0". Under the 0/1 list on the IO_TYPE constant, that
            // default means the first of the two listed types.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///主ID
        ///</summary>
        [Field(Name = "MASTER_ID", Caption = "主ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
        public string MasterId
        {
            // The only property with IsPrimaryKey = true. It is decimal and non-nullable with no
            // default, so each row must be given its own value here before it meets that
            // constraint.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///商家门店联系方式
        ///</summary>
        [Field(Name = "VM_POI_PHONE", Caption = "商家门店联系电话", MaxLength = 50)]
        public string VmPoiPhone
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///其它1
        ///</summary>
        [Field(Name = "OTHER1", Caption = "其它1", MaxLength = 200)]
        public string Other1
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///是否返货 0：否 1：是
        ///</summary>
        [Field(Name = "IS_RETURN_GOODS", Caption = "是否返货 0：否 1：是", DataType = typeof(decimal), DefaultValue = "0")]
        public string IsReturnGoods
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///工作状态
        ///</summary>
        [Field(Name = "WORK_STATUS", Caption = "工作状态", DataType = typeof(decimal))]
        public string WorkStatus
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///是否是部分退款 0：否 1：是
        ///</summary>
        [Field(Name = "IS_PART_REFUND", Caption = "是否是部分退款 0：否 1：是", DataType = typeof(decimal), DefaultValue = "0")]
        public string IsPartRefund
        {
            // A 0/1 flag defaulting to "0". It is stored apart from RefundType and RefundStatus,
            // which also encode partial refunds.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///美团展示订单号
        ///</summary>
        [Field(Name = "VM_ORDER_ID_VIEW", Caption = "订单展示ID", MaxLength = 50)]
        public string VmOrderIdView
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///商家门店名称
        ///</summary>
        [Field(Name = "VM_POI_NAME", Caption = "商家门店名称", MaxLength = 500)]
        public string VmPoiName
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单收货人联系电话
        ///</summary>
        [Field(Name = "RECIPIENT_PHONE", Caption = "订单收货人联系电话", MaxLength = 50)]
        public string RecipientPhone
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单维度的打包袋金额
        ///</summary>
        [Field(Name = "PACKAGE_BAG_MONEY_YUAN", Caption = "订单维度的打包袋金额", DataType = typeof(decimal))]
        public string PackageBagMoneyYuan
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单的实际在线支付总价
        ///</summary>
        [Field(Name = "TOTAL", Caption = "订单的实际在线支付总价", DataType = typeof(decimal))]
        public string Total
        {
            // A decimal column with no default. Like the other money fields, it is set directly
            // and not summed from other columns in this class.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单更新时间
        ///</summary>
        [Field(Name = "UTIME", Caption = "订单更新时间", DataType = typeof(DateTime))]
        public string Utime
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///商家收到订单的时间
        ///</summary>
        [Field(Name = "ORDER_RECEIVE_TIME", Caption = "商家收到订单的时间", DataType = typeof(DateTime))]
        public string OrderReceiveTime
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///商家确认订单(接单)的时间
        ///</summary>
        [Field(Name = "ORDER_CONFIRM_TIME", Caption = "商家确认订单(接单)的时间", DataType = typeof(DateTime))]
        public string OrderConfirmTime
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///有降级的数据模块的集合
        ///</summary>
        [Field(Name = "INCMP_MODULES", Caption = "有降级的数据模块的集合", MaxLength = 200)]
        public string IncmpModules
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///推送订单的预订人手机号
        ///</summary>
        [Field(Name = "ORDER_PHONE_NUMBER", Caption = "推送订单的预订人手机号", MaxLength = 50)]
        public string OrderPhoneNumber
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///该订单是否扫码配送，参考值：TURE-是，FALSE-否
        ///</summary>
        [Field(Name = "SCAN_DELIVER_FLAG", Caption = "该订单是否扫码配送，参考值：TURE-是，FALSE-否", DataType = typeof(decimal))]
        public string ScanDeliverFlag
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///催单时间
        ///</summary>
        [Field(Name = "REMIND_TIME", Caption = "催单时间", DataType = typeof(DateTime))]
        public string RemindTime
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///店铺编码
        ///</summary>
        [Field(Name = "ORG_CODE", Caption = "店铺编码", MaxLength = 50)]
        public string OrgCode
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///单据金额
        ///</summary>
        [Field(Name = "SHEET_AMT", Caption = "单据金额", DataType = typeof(decimal), DefaultValue = "0")]
        public string SheetAmt
        {
            // SheetAmt and SheetQty both declare DefaultValue "0". Neither is recomputed here from
            // Total, TotalQty or any other amount.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///单据数量
        ///</summary>
        [Field(Name = "SHEET_QTY", Caption = "单据数量", DataType = typeof(decimal), DefaultValue = "0")]
        public string SheetQty
        {
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///商品货号
        ///</summary>
        [Field(Name = "ITEM_CODE", Caption = "商品货号", MaxLength = 50, QueryOnlyCol = true)]
        public string ItemCode
        {
            // The second query-only property without a column constant, paired by caption with
            // ItemName.
            get { return Get(); }
            set { Set(value); }
        }

        ///<summary>
        ///订单ID
        ///</summary>
        [Field(Name = "ORDER_ID_N", Caption = " 订单ID", MaxLength = 50, QueryOnlyCol = true)]
        public string OrderIdN
        {
            // The last query-only property. It uses column ORDER_ID_N, which is distinct from
            // ORDER_ID and has no constant.
            get { return Get(); }
            set { Set(value); }
        }
        #endregion
    }
}
