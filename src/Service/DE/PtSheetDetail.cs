/*
 * Maps one detail line of the PT_SHEET_DETAIL table onto a typed entity, layering named properties
 * over the row handling it inherits from BaseEntity. The constructors and the two indexers only
 * pass a DataRow, a DataRow array, a position or a row on to the base. Apart from that, the class
 * keeps no state of its own beyond what the base holds. Every property is a string that forwards
 * to the base Get and Set. The FieldAttribute on each property carries the column name and
 * caption, and where given the declared data type, length, nullability, default, primary key and
 * query-only flags. The static fields at the end repeat those column names as plain strings, for
 * code that refers to columns by name.
 */
namespace Soldafen.Service.DE
{
    using System;
	using System.Data;
	using TWays.Core;
	using TWays.Core.ORM;

	/// <summary>
	/// 实例化 - 单据明细表 获取表[pt_sheet_detail]结构及内容
	/// </summary>
	[TableAttribute(Name="PT_SHEET_DETAIL")]
    public class PtSheetDetail : BaseEntity<PtSheetDetail>
	{
        /// <summary>
        /// Creates an entity with no row attached. All setup is left to the parameterless
        /// BaseEntity constructor.
        /// </summary>
        public PtSheetDetail() : base() { }

        /// <summary>
        /// Wraps a single DataRow by passing it straight to the base. This class does no checking
        /// of which columns the row actually has.
        /// </summary>
        public PtSheetDetail(DataRow drData) : base(drData) { }

        /// <summary>
        /// Takes several rows at once, such as the array DataTable.Select returns. The int indexer
        /// below sets RowIndex on this same object, and a caller moves among the rows by calling
        /// that indexer.
        /// </summary>
        public PtSheetDetail(DataRow[] drcData) : base(drcData) { }

        /// <summary>
        /// Hides the base indexer with new so that the result is typed as PtSheetDetail, and its
        /// properties can be used directly without a cast, as in detail[2].ItemId.
        /// </summary>
        public new PtSheetDetail this[int i]
            {
            // No bounds check is made here. A negative or too-large i goes straight to the
            // RowIndex setter of the base, and whatever that setter does decides the outcome.
            get
                {
                // Moves a position instead of creating a new object. After d[0] and then d[1],
                // both results are d itself and RowIndex ends at 1. A reference kept from the
                // first call therefore does not keep its own index.
                this.RowIndex = i;
                return this;
                }
            }

        /// <summary>
        /// Binds this same object to a given DataRow instead of a position, so a caller can use a
        /// row found elsewhere, for example through DataTable.Select, without knowing its index.
        /// </summary>
        public new PtSheetDetail this[DataRow drData]
            {
            get
                {
                // Like the int indexer, this changes and returns the same instance. Two results
                // taken with different rows are one object, and it holds the row that was set
                // last.
                this.CurrentRow = drData;
                return this;
                }
            }

        #region 表结构加载

        /// <summary>
        /// FLOW_ID - 流水ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "FLOW_ID",
            Caption = "流水ID",
            DataType = typeof(System.Decimal),
            Nullable = false,
            IsPrimaryKey = true)]
        public string FlowId
            {
            // FLOW_ID is the only column marked IsPrimaryKey. It is declared Decimal and
            // non-nullable with no DefaultValue, yet like every property here it is exposed as a
            // string. Callers therefore pass the number as text, for example "1024".
            get { return this.Get(); }
            // The setter hands the value to the base unchanged. This class does not check it
            // against the attribute's DataType, Nullable or MaxLength; any such check would sit in
            // the base or the ORM.
            set { this.Set(value); }
            }

        /// <summary>
        /// order_id - 顺序ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "ORDER_ID",
            Caption = "顺序ID",
            DataType = typeof(System.Decimal),
            Nullable = false)]
        public string OrderId
            {
            // ORDER_ID is declared non-nullable without a DefaultValue, as are MASTER_ID and
            // ITEM_ID. Unlike the quantity and price columns further down, the attribute offers
            // these no fallback value, so a new line needs them set explicitly.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// master_id - 主ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "MASTER_ID",
            Caption = "主ID",
            DataType = typeof(System.Decimal),
            Nullable = false)]
        public string MasterId
            {
            // MASTER_ID carries the same Decimal, non-nullable, no-default declaration as
            // ORDER_ID. Nothing in this class checks that it refers to an existing record.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// item_id - 商品ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "ITEM_ID",
            Caption = "商品ID",
            DataType = typeof(System.Decimal),
            Nullable = false)]
        public string ItemId
            {
            // ITEM_ID is the only item reference held as a regular column. The item's code, name,
            // size, barcode and other descriptive values appear further down as separate
            // query-only columns.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// place_id - 库位ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "PLACE_ID",
            Caption = "库位ID",
            DataType = typeof(System.Decimal))]
        public string PlaceId
            {
            // PLACE_ID sets neither Nullable nor DefaultValue, unlike ITEM_ID. Its code and name
            // are declared separately as the query-only PLACE_CODE and PLACE_NAME.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// order_qty - 到货数量
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "ORDER_QTY",
            Caption = "到货数量",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string OrderQty
            {
            // From ORDER_QTY through LARGE_SEND_QTY, the quantities come in pairs: a unit count
            // and a LARGE_ case count, according to the captions. Each is Decimal, non-nullable
            // and defaults to "0". The two halves of a pair are set independently, because nothing
            // in this class derives one from the other.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// large_order_qty - 到货箱数
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_ORDER_QTY",
            Caption = "到货箱数",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeOrderQty
            {
            // LARGE_ORDER_QTY is the case-count half of the ORDER_QTY pair. Writing one does not
            // update the other.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// orgi_qty - 原数量
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "ORGI_QTY",
            Caption = "原数量",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string OrgiQty
            {
            // ORGI_QTY and LARGE_ORGI_QTY hold the original quantity according to their captions.
            // They sit beside the ordered, real and checked quantities as separate fields, and
            // comparing them is left to callers.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// large_orgi_qty - 原箱数
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_ORGI_QTY",
            Caption = "原箱数",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeOrgiQty
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// real_qty - 实际数量
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "REAL_QTY",
            Caption = "实际数量",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string RealQty
            {
            // REAL_QTY is held apart from ORDER_QTY and CHECK_QTY. The DIFF_QTY column declared
            // further down is query-only, and this class computes no difference between any two
            // quantities.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// large_real_qty - 实际箱数
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_REAL_QTY",
            Caption = "实际箱数",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeRealQty
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// check_qty - 核对数量
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "CHECK_QTY",
            Caption = "核对数量",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string CheckQty
            {
            // CHECK_QTY and LARGE_CHECK_QTY follow the same Decimal, non-nullable, default "0"
            // pattern as the other quantity pairs.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// large_check_qty - 核对箱数
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_CHECK_QTY",
            Caption = "核对箱数",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeCheckQty
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// send_qty - 赠送数量
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SEND_QTY",
            Caption = "赠送数量",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string SendQty
            {
            // SEND_QTY and LARGE_SEND_QTY record the gift quantity according to the caption. They
            // are separate fields and are not added into REAL_QTY by this class.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// large_send_qty - 赠送箱数
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_SEND_QTY",
            Caption = "赠送箱数",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeSendQty
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// orgi_price - 原价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "ORGI_PRICE",
            Caption = "原价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string OrgiPrice
            {
            // The prices follow the same unit and LARGE_ case pairing as the quantities: original,
            // valid, settlement and retail price, eight columns in all. Each is Decimal,
            // non-nullable and defaults to "0".
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// large_orgi_price - 原箱价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_ORGI_PRICE",
            Caption = "原箱价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeOrgiPrice
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// VALID_price - 实价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "VALID_PRICE",
            Caption = "实价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string ValidPrice
            {
            // Because every price is a string, a value such as "12.50" passes through as text.
            // Nothing in this class parses, rounds or multiplies it by a quantity.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// LARGE_VALID_price - 实箱价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_VALID_PRICE",
            Caption = "实箱价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeValidPrice
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// acct_price - 结算价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "ACCT_PRICE",
            Caption = "结算价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string AcctPrice
            {
            // ACCT_PRICE and LARGE_ACCT_PRICE hold the settlement price pair, set independently of
            // the valid and retail prices.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// large_acct_price - 结算箱价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_ACCT_PRICE",
            Caption = "结算箱价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeAcctPrice
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// sale_price - 零售价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SALE_PRICE",
            Caption = "零售价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string SalePrice
            {
            // SALE_PRICE and LARGE_SALE_PRICE close the price pairs. The query-only IN_PRICE,
            // STAND_PRICE and TRANS_PRICE further down are single columns with no LARGE_
            // counterpart.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// large_sale_price - 零售箱价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_SALE_PRICE",
            Caption = "零售箱价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeSalePrice
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// parent_flow_id - 上级流水ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "PARENT_FLOW_ID",
            Caption = "上级流水ID",
            DataType = typeof(System.Decimal))]
        public string ParentFlowId
            {
            // PARENT_FLOW_ID is Decimal like FLOW_ID, but sets neither Nullable nor DefaultValue.
            // This class does not check that its value names an existing FLOW_ID.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// purchase_tax - 进项税
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "PURCHASE_TAX",
            Caption = "进项税",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string PurchaseTax
            {
            // PURCHASE_TAX and SALES_TAX are held as given, each defaulting to "0". No tax is
            // derived here from a price, a rate or a quantity.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// sales_tax - 销项税
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SALES_TAX",
            Caption = "销项税",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string SalesTax
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// spec - 箱装数
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SPEC",
            Caption = "箱装数",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "1")]
        public string Spec
            {
            // SPEC, the case size according to its caption, is the only column here whose
            // DefaultValue is "1". The other numeric columns default to "0" or declare no default.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// return_type - 提成方式(0-按额,1-按量)
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "RETURN_TYPE",
            Caption = "提成方式(0-按额,1-按量)",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string ReturnType
            {
            // The caption lists the codes 0 and 1, and the default "0" picks the first listed.
            // Nothing here rejects any other value.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// return_rate - 提成比例
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "RETURN_RATE",
            Caption = "提成比例",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string ReturnRate
            {
            // RETURN_RATE is a plain Decimal defaulting to "0". Whether ReturnType makes it apply
            // to an amount or a quantity is not decided in this class.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// sup_id - 主供应商ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SUP_ID",
            Caption = "主供应商ID",
            DataType = typeof(System.Decimal),
            Nullable = false)]
        public string SupId
            {
            // SUP_ID is non-nullable without a default, like ITEM_ID. Its code and name are
            // declared separately as the query-only SUP_CODE and SUP_NAME.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// sup_rate - 联营扣率
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SUP_RATE",
            Caption = "联营扣率",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string SupRate
            {
            // SUP_RATE is held independently of SUP_ID and the prices, and defaults to "0".
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// avg_cost - 加权平均成本价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "AVG_COST",
            Caption = "加权平均成本价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string AvgCost
        {
            // AVG_COST and V_AVG_COST are a current and a prior weighted average cost according to
            // their captions. Each is again split into a unit and a LARGE_ case value, four
            // columns in all, each defaulting to "0".
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// large_avg_cost - 加权平均箱成本价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_AVG_COST",
            Caption = "加权平均箱成本价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeAvgCost
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// V_AVG_COST - 原加权平均成本价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "V_AVG_COST",
            Caption = "原加权平均成本价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string VAvgCost
        {
            // V_AVG_COST sits beside AVG_COST as a separate field. Writing AVG_COST does not move
            // the old value here.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// LARGE_V_AVG_COST - 原加权平均箱成本价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "LARGE_V_AVG_COST",
            Caption = "原加权平均箱成本价",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string LargeVAvgCost
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// make_date - 生产日期
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "MAKE_DATE",
            Caption = "生产日期",
            DataType = typeof(System.DateTime))]
        public string MakeDate
            {
            // MAKE_DATE is declared DateTime but read and written as a string, so no conversion
            // between text and DateTime takes place in this class. It sets no Nullable or
            // DefaultValue, and neither does VALID_DATE.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// valid_date - 商品有效期
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "VALID_DATE",
            Caption = "商品有效期",
            DataType = typeof(System.DateTime))]
        public string ValidDate
            {
            // VALID_DATE is another DateTime column exposed as text. Nothing here compares it with
            // MAKE_DATE.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// BATCH_CODE - 批号
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "BATCH_CODE",
            Caption = "批号",
            MaxLength = 100)]
        public string BatchCode
            {
            // BATCH_CODE declares no DataType, only a MaxLength of 100. The query-only IS_BATCH
            // further down is a separate column, and this class does not link the two.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// price_type - 价格类型(0-基准价,1-约定价,2-促销价)
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "PRICE_TYPE",
            Caption = "价格类型(0-基准价,1-约定价,2-促销价)",
            DataType = typeof(System.Decimal),
            Nullable = false,
            DefaultValue = "0")]
        public string PriceType
        {
            // The caption lists the codes 0, 1 and 2, and the default "0" is the first listed.
            // Other values are not rejected here.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// MEMO - 备注
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "MEMO",
            Caption = "备注",
            MaxLength = 200)]
        public string Memo
            {
            // MEMO allows up to 200 characters according to its MaxLength, the largest limit
            // declared in this class.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// create_by - 创建人
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "CREATE_BY",
            Caption = "创建人",
            DataType = typeof(System.Decimal),
            Nullable = false)]
        public string CreateBy
            {
            // CREATE_BY, CREATE_DATE, UPDATE_BY and UPDATE_DATE are all non-nullable without a
            // DefaultValue. The attributes give them no fallback, and this class never fills them
            // itself.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// create_date - 创建时间
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "CREATE_DATE",
            Caption = "创建时间",
            DataType = typeof(System.DateTime),
            Nullable = false)]
        public string CreateDate
            {
            // CREATE_DATE is a DateTime column handled as a string, like MAKE_DATE.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// update_by - 修改人
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "UPDATE_BY",
            Caption = "修改人",
            DataType = typeof(System.Decimal),
            Nullable = false)]
        public string UpdateBy
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// update_date - 修改时间
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "UPDATE_DATE",
            Caption = "修改时间",
            DataType = typeof(System.DateTime),
            Nullable = false)]
        public string UpdateDate
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// OTHER1 - 其它1
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "OTHER1",
            Caption = "其它1",
            MaxLength = 100)]
        public string Other1
            {
            // OTHER1 to OTHER3 are free text of up to 100 characters, and NUM1 to NUM3 are free
            // Decimal slots. None of the six sets Nullable or DefaultValue.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// OTHER2 - 其它2
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "OTHER2",
            Caption = "其它2",
            MaxLength = 100)]
        public string Other2
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// OTHER3 - 其它3
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "OTHER3",
            Caption = "其它3",
            MaxLength = 100)]
        public string Other3
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// NUM1 - 数字1
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "NUM1",
            Caption = "数字1",
            DataType = typeof(System.Decimal))]
        public string Num1
            {
            // NUM1 is typed Decimal but, like all numeric columns here, is passed as a string.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// NUM2 - 数字2
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "NUM2",
            Caption = "数字2",
            DataType = typeof(System.Decimal))]
        public string Num2
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// NUM3 - 数字3
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "NUM3",
            Caption = "数字3",
            DataType = typeof(System.Decimal))]
        public string Num3
            {
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// place_code - 库位编码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "PLACE_CODE",
            Caption = "库位编码",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string PlaceCode
            {
            // From PLACE_CODE onward, every column carries QueryOnlyCol = true, which none of the
            // columns above carry. Most of them repeat codes and names for IDs held above, such as
            // PLACE_CODE and PLACE_NAME for PLACE_ID.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// gb_code - 国标码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "GB_CODE",
            Caption = "国标码",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string GBCode
            {
            // GB_CODE is query-only text of up to 100 characters, with no matching ID column in
            // this class.
            get { return this.Get(); }
            set { this.Set(value); }
            }

        /// <summary>
        /// diff_qty - 差异数量
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "DIFF_QTY",
            Caption = "差异数量",
            DataType = typeof(System.Decimal),
            QueryOnlyCol = true,
            DefaultValue = "0")]
        public string DiffQty
            {
            // DIFF_QTY is one of four query-only columns with a DefaultValue of "0", the others
            // being IN_PRICE, STAND_PRICE and TRANS_PRICE.
            get { return this.Get(); }
            set { this.Set(value); }
            }
        /// <summary>
        /// STORAGE_CODE - 仓库编码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "STORAGE_CODE",
            Caption = "仓库编码",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string StorageCode
        {
            // STORAGE_CODE and STORAGE_NAME have no matching ID property in this class, unlike the
            // supplier, place and item columns.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// STORAGE_NAME - 仓库名称
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "STORAGE_NAME",
            Caption = "仓库名称",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string StorageName
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// SUP_CODE - 供应商编码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SUP_CODE",
            Caption = "供应商编码",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string SupCode
        {
            // SUP_CODE and SUP_NAME describe SUP_ID, with the usual 50-character code and
            // 100-character name limits.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// SUP_NAME - 供应商名称
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SUP_NAME",
            Caption = "供应商名称",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string SupName
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// STYLE_CODE - 款号代码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "STYLE_CODE",
            Caption = "款号代码",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string StyleCode
        {
            // STYLE_CODE and STYLE_NAME, like CATE_CODE and CATE_NAME, have no ID property here
            // and are query-only text.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// STYLE_NAME - 款号名称
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "STYLE_NAME",
            Caption = "款号名称",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string StyleName
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// CATE_CODE - 类别编码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "CATE_CODE",
            Caption = "类别编码",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string CateCode
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// CATE_NAME - 类别名称
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "CATE_NAME",
            Caption = "类别名称",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string CateName
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// ITEM_CODE - 商品货号
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "ITEM_CODE",
            Caption = "商品货号",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string ItemCode
        {
            // ITEM_CODE, ITEM_NAME, ITEM_SIZE, CUSTOM_CODE, BARCODE, SHORT_CODE and SUP_ITEM_CODE
            // describe the ITEM_ID above according to their captions. Codes are limited to 50
            // characters, and names and sizes to 100.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// ITEM_NAME - 商品名称
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "ITEM_NAME",
            Caption = "商品名称",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string ItemName
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// ITEM_SIZE - 包装规格
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "ITEM_SIZE",
            Caption = "包装规格",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string ItemSize
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// UNIT - 单位
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "UNIT",
            Caption = "单位",
            QueryOnlyCol = true,
            DataType=typeof(System.Decimal))]
        public string Unit
        {
            // UNIT is declared Decimal with no MaxLength, unlike the descriptive text columns
            // around it.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// CUSTOM_CODE - 自编码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "CUSTOM_CODE",
            Caption = "自编码",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string CustomCode
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// BARCODE - 条形码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "BARCODE",
            Caption = "条形码",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string Barcode
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// SHORT_CODE - 助记码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SHORT_CODE",
            Caption = "助记码",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string ShortCode
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// SUP_ITEM_CODE - 供应商货号
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SUP_ITEM_CODE",
            Caption = "供应商货号",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string SupItemCode
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// IN_PRICE - 标准价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "IN_PRICE",
            Caption = "标准价",
            QueryOnlyCol = true,
            DataType=typeof(System.Decimal),
            DefaultValue="0")]
        public string InPrice
        {
            // IN_PRICE, STAND_PRICE and TRANS_PRICE are query-only Decimal prices defaulting to
            // "0". They are single values, not unit and LARGE_ case pairs.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// STAND_PRICE - 吊牌价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "STAND_PRICE",
            Caption = "吊牌价",
            QueryOnlyCol = true,
            DataType=typeof(System.Decimal),
            DefaultValue="0")]
        public string StandPrice
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// TRANS_PRICE - 配送价
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "TRANS_PRICE",
            Caption = "配送价",
            QueryOnlyCol = true,
            DataType = typeof(System.Decimal),
            DefaultValue = "0")]
        public string TransPrice
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }
        /// <summary>
        /// PLACE_NAME - 库位名称
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "PLACE_NAME",
            Caption = "库位名称",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string PlaceName
        {
            // PLACE_NAME completes PLACE_CODE for PLACE_ID, but is declared after the price
            // columns, not next to PLACE_CODE.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// BRAND_ID - 品牌ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "BRAND_ID",
            Caption = "品牌ID",
            QueryOnlyCol = true,
            DataType=typeof(System.Decimal))]
        public string BrandId
        {
            // BRAND_ID, COLOR_ID and SIZE_ID are Decimal IDs, but unlike ITEM_ID and SUP_ID they
            // are query-only. Each sits beside its own query-only name, and COLOR_ID and SIZE_ID
            // also beside a code.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// BRAND_NAME - 品牌名称
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "BRAND_NAME",
            Caption = "品牌名称",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string BrandName
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// IS_BATCH - 是否批次商品
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "IS_BATCH",
            Caption = "是否批次商品",
            QueryOnlyCol = true,
            DataType=typeof(System.Decimal))]
        public string IsBatch
        {
            // IS_BATCH is declared Decimal and query-only, and it is exposed as text like the
            // other flags and codes.
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// COLOR_ID - 颜色ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "COLOR_ID",
            Caption = "颜色ID",
            QueryOnlyCol = true,
            DataType=typeof(System.Decimal))]
        public string ColorId
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// COLOR_CODE - 颜色编码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "COLOR_CODE",
            Caption = "颜色编码",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string ColorCode
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// COLOR_NAME - 颜色名称
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "COLOR_NAME",
            Caption = "颜色名称",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string ColorName
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// SIZE_ID - 尺码ID
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SIZE_ID",
            Caption = "尺码ID",
            QueryOnlyCol = true,
            DataType=typeof(System.Decimal))]
        public string SizeId
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// SIZE_CODE - 尺码编码
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SIZE_CODE",
            Caption = "尺码编码",
            MaxLength = 50,
            QueryOnlyCol = true)]
        public string SizeCode
        {
            get { return this.Get(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// SIZE_NAME - 尺码名称
        ///  所属表[pt_sheet_detail]
        /// </summary>
        [FieldAttribute
            (Name = "SIZE_NAME",
            Caption = "尺码名称",
            MaxLength = 100,
            QueryOnlyCol = true)]
        public string SizeName
        {
            // The getter is split over two lines, but it makes the same base Get call as every
            // other property.
            get { return this 
                .Get(); }
            set { this.Set(value); }
        }

        #region 栏位名称定义

        /// <summary>
        /// These strings repeat the Name of the FieldAttribute on the matching property, so code
        /// can write PtSheetDetail.ITEM_ID instead of a literal. A column rename has to touch both
        /// places, because nothing in code ties the field to the attribute.
        /// </summary>
        public static string FLOW_ID = "FLOW_ID";
        public static string ORDER_ID = "ORDER_ID";
        public static string MASTER_ID = "MASTER_ID";
        public static string ITEM_ID = "ITEM_ID";
        public static string PLACE_ID = "PLACE_ID";
        public static string ORDER_QTY = "ORDER_QTY";
        public static string LARGE_ORDER_QTY = "LARGE_ORDER_QTY";
        public static string ORGI_QTY = "ORGI_QTY";
        public static string LARGE_ORGI_QTY = "LARGE_ORGI_QTY";
        public static string REAL_QTY = "REAL_QTY";
        public static string LARGE_REAL_QTY = "LARGE_REAL_QTY";
        public static string CHECK_QTY = "CHECK_QTY";
        public static string LARGE_CHECK_QTY = "LARGE_CHECK_QTY";
        public static string SEND_QTY = "SEND_QTY";
        public static string LARGE_SEND_QTY = "LARGE_SEND_QTY";
        public static string ORGI_PRICE = "ORGI_PRICE";
        public static string LARGE_ORGI_PRICE = "LARGE_ORGI_PRICE";
        public static string VALID_PRICE = "VALID_PRICE";
        public static string LARGE_VALID_PRICE = "LARGE_VALID_PRICE";
        public static string ACCT_PRICE = "ACCT_PRICE";
        public static string LARGE_ACCT_PRICE = "LARGE_ACCT_PRICE";
        public static string SALE_PRICE = "SALE_PRICE";
        public static string LARGE_SALE_PRICE = "LARGE_SALE_PRICE";
        public static string PARENT_FLOW_ID = "PARENT_FLOW_ID";
        public static string PURCHASE_TAX = "PURCHASE_TAX";
        public static string SALES_TAX = "SALES_TAX";
        /// <summary>
        /// SPEC is named here like any other column; its default of "1" lives only in the attribute
        /// above.
        /// </summary>
        public static string SPEC = "SPEC";
        public static string RETURN_TYPE = "RETURN_TYPE";
        public static string RETURN_RATE = "RETURN_RATE";
        public static string SUP_ID = "SUP_ID";
        public static string SUP_RATE = "SUP_RATE";
        public static string AVG_COST= "AVG_COST";
        public static string LARGE_AVG_COST = "LARGE_AVG_COST";
        public static string V_AVG_COST = "V_AVG_COST";
        public static string LARGE_V_AVG_COST = "LARGE_V_AVG_COST";
        public static string MAKE_DATE = "MAKE_DATE";
        public static string VALID_DATE = "VALID_DATE";    
        public static string BATCH_CODE = "BATCH_CODE";
        public static string PRICE_TYPE = "PRICE_TYPE";    
        public static string MEMO = "MEMO";
        public static string CREATE_BY = "CREATE_BY";
        public static string CREATE_DATE = "CREATE_DATE";
        public static string UPDATE_BY = "UPDATE_BY";
        public static string UPDATE_DATE = "UPDATE_DATE";
        public static string OTHER1 = "OTHER1";
        public static string OTHER2 = "OTHER2";
        public static string OTHER3 = "OTHER3";
        public static string NUM1 = "NUM1";
        public static string NUM2 = "NUM2";
        public static string NUM3 = "NUM3";

        /// <summary>
        /// The names of the query-only columns follow, in an order that differs from their
        /// properties. The order of static fields has no effect on how they are used.
        /// </summary>
        public static string STORAGE_CODE = "STORAGE_CODE";
        public static string STORAGE_NAME = "STORAGE_NAME";
        public static string SUP_CODE = "SUP_CODE";
        public static string SUP_NAME = "SUP_NAME";
        public static string STYLE_CODE = "STYLE_CODE";
        public static string STYLE_NAME = "STYLE_NAME";
        public static string CATE_CODE = "CATE_CODE";
        public static string CATE_NAME = "CATE_NAME";
        public static string ITEM_CODE = "ITEM_CODE";
        public static string ITEM_NAME = "ITEM_NAME";
        public static string ITEM_SIZE = "ITEM_SIZE";
        public static string UNIT = "UNIT";
        public static string CUSTOM_CODE = "CUSTOM_CODE";
        public static string BARCODE = "BARCODE";
        public static string SHORT_CODE = "SHORT_CODE";
        public static string SUP_ITEM_CODE = "SUP_ITEM_CODE";
        public static string IN_PRICE = "IN_PRICE";
        public static string STAND_PRICE = "STAND_PRICE";
        public static string TRANS_PRICE = "TRANS_PRICE";
        public static string PLACE_NAME = "PLACE_NAME";
        public static string BRAND_ID ="BRAND_ID";
        public static string BRAND_NAME ="BRAND_NAME";
        public static string IS_BATCH ="IS_BATCH";
        public static string COLOR_ID ="COLOR_ID";
        public static string COLOR_CODE = "COLOR_CODE";
        public static string COLOR_NAME = "COLOR_NAME";
        public static string SIZE_ID ="SIZE_ID";
        public static string SIZE_CODE = "SIZE_CODE";
        public static string SIZE_NAME = "SIZE_NAME";
        /// <summary>
        /// DIFF_QTY, PLACE_CODE and GB_CODE come last here, though their properties sit before the
        /// other query-only columns above.
        /// </summary>
        public static string DIFF_QTY = "DIFF_QTY";

        public static string PLACE_CODE = "PLACE_CODE";
        public static string GB_CODE = "GB_CODE";

        #endregion

        #endregion

        }
    }
