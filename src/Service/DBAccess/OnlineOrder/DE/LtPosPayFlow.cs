/*
 * Maps one row of a POS payment flow table to an entity on BaseEntity. Every property is a string
 * view over a column that is read and written through the base Get and Set. An instance can be
 * empty, wrap one DataRow or wrap a row array, and the indexers move its current row so one object
 * can walk a result set. Column-name constants mirror the FieldAttribute names for building
 * queries. The attributes carry each column's declared type, length, nullability, default and key
 * flag: eight columns are non-nullable, FLOW_ID is the only key, and three trailing columns are
 * marked query-only.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Data;
using TWays.Core.ORM;

namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    /// <summary>
    /// 对应LT_POS_PAY_FLOW表实体
    /// </summary>
    [TableAttribute(Name = "LT_POS_PAY_FLOW")]
    public class LtPosPayFlow : BaseEntity<LtPosPayFlow>
    {
    	#region 构造函数
        /// <summary>
        /// Creates an entity with no row. The columns whose attributes set Nullable to false still
        /// need values before the row is complete.
        /// </summary>
        public LtPosPayFlow()
            : base()
        {

        }
        /// <summary>
        /// Wraps one row, so every property reads from and writes to drData.
        /// </summary>
        public LtPosPayFlow(DataRow drData)
            : base(drData)
        {

        }
        /// <summary>
        /// Wraps a row array; the int indexer chooses which row the properties address.
        /// </summary>
        public LtPosPayFlow(DataRow[] drcData)
            : base(drcData)
        {
        }
        #endregion

        #region 索引器
        /// <summary>
        /// Returns this same instance after moving it, so two indexer results held at once are one
        /// object on the later row. For example, p[0] and then p[2] leaves both references on row
        /// 2.
        /// </summary>
        public LtPosPayFlow this[int i]
        {
            get
            {
                // No bounds check happens here, so an index outside the rows passed in reaches the
                // base unchecked.
                this.RowIndex = i;
                return this;
            }
        }

        public LtPosPayFlow this[DataRow drData]
        {
            get
            {
                // Sets the row directly, for callers that already hold a DataRow with these
                // columns.
                this.CurrentRow = drData;
                return this;
            }
        }
        #endregion
        			
		#region 所有列定义
		/// <summary>
		/// These constants repeat the Name of each FieldAttribute below, in the same order; keep
		/// both in step when a column changes.
		/// </summary>
		public static string FLOW_ID = "FLOW_ID";
		public static string ORDER_ID = "ORDER_ID";
		public static string SHEET_CODE = "SHEET_CODE";
		public static string ENCRYPT_CODE = "ENCRYPT_CODE";
		public static string OFFLINE_CODE = "OFFLINE_CODE";
		public static string POS_ID = "POS_ID";
		public static string STORAGE_ID = "STORAGE_ID";
		public static string PAY_WAY = "PAY_WAY";
		public static string SALE_WAY = "SALE_WAY";
		public static string SALE_AMT = "SALE_AMT";
		public static string PAY_AMT = "PAY_AMT";
		public static string PAY_CODE = "PAY_CODE";
		public static string SALE_CARD_ID = "SALE_CARD_ID";
		public static string SALE_CARD_RANK = "SALE_CARD_RANK";
		public static string IS_POINT = "IS_POINT";
		public static string SALE_POINT = "SALE_POINT";
		public static string PAY_CARD_ID = "PAY_CARD_ID";
		public static string PAY_CARD_RANK = "PAY_CARD_RANK";
		public static string PAY_POINT = "PAY_POINT";
		public static string COIN_ID = "COIN_ID";
		public static string VOUCHER_CODE = "VOUCHER_CODE";
		public static string SALE_ID = "SALE_ID";
		public static string PROM_MODE = "PROM_MODE";
		public static string CREATE_BY = "CREATE_BY";
		public static string CREATE_DATE = "CREATE_DATE";
		public static string UPDATE_BY = "UPDATE_BY";
		public static string UPDATE_DATE = "UPDATE_DATE";
		public static string FLOW_BY = "FLOW_BY";
		public static string FLOW_DATE = "FLOW_DATE";
		public static string MEMO = "MEMO";
		public static string PROM_ACTIVITY = "PROM_ACTIVITY";
		public static string PROM_TYPE = "PROM_TYPE";
		public static string PROM_DESC = "PROM_DESC";
		/// <summary>
		/// The spare columns come in three rounds of three text fields followed by three decimal
		/// fields. The text fields allow 100 characters, except OTHER8, which allows 200.
		/// </summary>
		public static string OTHER1 = "OTHER1";
		public static string OTHER2 = "OTHER2";
		public static string OTHER3 = "OTHER3";
		public static string NUM1 = "NUM1";
		public static string NUM2 = "NUM2";
		public static string NUM3 = "NUM3";
		public static string OTHER4 = "OTHER4";
		public static string OTHER5 = "OTHER5";
		public static string OTHER6 = "OTHER6";
		public static string NUM4 = "NUM4";
		public static string NUM5 = "NUM5";
		public static string NUM6 = "NUM6";
		public static string OTHER7 = "OTHER7";
		public static string OTHER8 = "OTHER8";
		public static string OTHER9 = "OTHER9";
		public static string NUM7 = "NUM7";
		public static string NUM8 = "NUM8";
		public static string NUM9 = "NUM9";
		public static string CURRENCY_ID = "CURRENCY_ID";
		public static string CURRENCY_RATE = "CURRENCY_RATE";
		public static string CURRENCY_SALE_AMT = "CURRENCY_SALE_AMT";
		public static string CURRENCY_PAY_AMT = "CURRENCY_PAY_AMT";
		public static string CURRENCY_CHECK_AMT = "CURRENCY_CHECK_AMT";
		public static string CURRENCY_TAX = "CURRENCY_TAX";
		public static string IS_INVOICE = "IS_INVOICE";
		/// <summary>
		/// These last three names belong to the columns flagged QueryOnlyCol, the only ones so
		/// marked in this entity.
		/// </summary>
		public static string PAY_WAY_CODE = "PAY_WAY_CODE";
		public static string PAY_WAY_NAME = "PAY_WAY_NAME";
		public static string SHOW_PAY_AMT = "SHOW_PAY_AMT";
		#endregion
		
		#region 属性定义

        /// <summary>
        /// 流水ID
        /// </summary>
        [FieldAttribute(Name="FLOW_ID", Caption="流水ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
		public string FlowId
		{
			// FlowId is the non-nullable key. Its column is decimal, but the property carries it
			// as a string, as every decimal and DateTime column here does.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 顺序ID
        /// </summary>
        [FieldAttribute(Name="ORDER_ID", Caption="顺序ID", DataType = typeof(decimal), Nullable = false)]
		public string OrderId
		{
			// OrderId is also non-nullable, but it carries no key flag; only FlowId has
			// IsPrimaryKey.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 单据号
        /// </summary>
        [FieldAttribute(Name="SHEET_CODE", Caption="单据号", MaxLength=50, Nullable = false)]
		public string SheetCode
		{
			// SheetCode is required text of up to 50 characters. EncryptCode and OfflineCode
			// beside it are optional codes of the same length.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 加密单据号
        /// </summary>
        [FieldAttribute(Name="ENCRYPT_CODE", Caption="加密单据号", MaxLength=50)]
		public string EncryptCode
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 脱机单据号
        /// </summary>
        [FieldAttribute(Name="OFFLINE_CODE", Caption="脱机单据号", MaxLength=50)]
		public string OfflineCode
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// POSID
        /// </summary>
        [FieldAttribute(Name="POS_ID", Caption="POSID", DataType = typeof(decimal), Nullable = false)]
		public string PosId
		{
			// PosId, StorageId, PayWay and SaleWay are all non-nullable decimals with no declared
			// default, so each needs an explicit value.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 出货仓库
        /// </summary>
        [FieldAttribute(Name="STORAGE_ID", Caption="出货仓库", DataType = typeof(decimal), Nullable = false)]
		public string StorageId
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 付款方式
        /// </summary>
        [FieldAttribute(Name="PAY_WAY", Caption="付款方式", DataType = typeof(decimal), Nullable = false)]
		public string PayWay
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 销售方式
        /// </summary>
        [FieldAttribute(Name="SALE_WAY", Caption="销售方式", DataType = typeof(decimal), Nullable = false)]
		public string SaleWay
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 销售金额
        /// </summary>
        [FieldAttribute(Name="SALE_AMT", Caption="销售金额", DataType = typeof(decimal), DefaultValue = "0")]
		public string SaleAmt
		{
			// SaleAmt and PayAmt are not marked non-nullable; instead they carry a declared
			// default of "0".
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 付款金额
        /// </summary>
        [FieldAttribute(Name="PAY_AMT", Caption="付款金额", DataType = typeof(decimal), DefaultValue = "0")]
		public string PayAmt
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 付款卡号(银行卡号等)
        /// </summary>
        [FieldAttribute(Name="PAY_CODE", Caption="付款卡号(银行卡号等)", MaxLength=50)]
		public string PayCode
		{
			// PayCode is free text of up to 50 characters, while the card IDs and ranks around it
			// are decimals.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 消费卡ID
        /// </summary>
        [FieldAttribute(Name="SALE_CARD_ID", Caption="消费卡ID", DataType = typeof(decimal))]
		public string SaleCardId
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 消费卡等级
        /// </summary>
        [FieldAttribute(Name="SALE_CARD_RANK", Caption="消费卡等级", DataType = typeof(decimal))]
		public string SaleCardRank
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 消费卡是否积分
        /// </summary>
        [FieldAttribute(Name="IS_POINT", Caption="消费卡是否积分", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
		public string IsPoint
		{
			// IsPoint is the only column here that is both non-nullable and given a default, "0".
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 消费积分
        /// </summary>
        [FieldAttribute(Name="SALE_POINT", Caption="消费积分", DataType = typeof(decimal), DefaultValue = "0")]
		public string SalePoint
		{
			// SalePoint declares a default of "0", like the amounts and PayPoint.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 付款卡ID
        /// </summary>
        [FieldAttribute(Name="PAY_CARD_ID", Caption="付款卡ID", DataType = typeof(decimal))]
		public string PayCardId
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 付款卡等级
        /// </summary>
        [FieldAttribute(Name="PAY_CARD_RANK", Caption="付款卡等级", DataType = typeof(decimal))]
		public string PayCardRank
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 付款积分
        /// </summary>
        [FieldAttribute(Name="PAY_POINT", Caption="付款积分", DataType = typeof(decimal), DefaultValue = "0")]
		public string PayPoint
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 币种
        /// </summary>
        [FieldAttribute(Name="COIN_ID", Caption="币种", DataType = typeof(decimal))]
		public string CoinId
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 原单号
        /// </summary>
        [FieldAttribute(Name="VOUCHER_CODE", Caption="原单号", MaxLength=50)]
		public string VoucherCode
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 营业员
        /// </summary>
        [FieldAttribute(Name="SALE_ID", Caption="营业员", DataType = typeof(decimal))]
		public string SaleId
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 促销模式
        /// </summary>
        [FieldAttribute(Name="PROM_MODE", Caption="促销模式", DataType = typeof(decimal))]
		public string PromMode
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 创建者
        /// </summary>
        [FieldAttribute(Name="CREATE_BY", Caption="创建者", DataType = typeof(decimal))]
		public string CreateBy
		{
			// CreateBy/CreateDate, UpdateBy/UpdateDate and FlowBy/FlowDate each pair a decimal
			// with a DateTime column. None of the six is non-nullable or has a default.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 创建时间
        /// </summary>
        [FieldAttribute(Name="CREATE_DATE", Caption="创建时间", DataType = typeof(DateTime))]
		public string CreateDate
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 修改者
        /// </summary>
        [FieldAttribute(Name="UPDATE_BY", Caption="修改者", DataType = typeof(decimal))]
		public string UpdateBy
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 修改时间
        /// </summary>
        [FieldAttribute(Name="UPDATE_DATE", Caption="修改时间", DataType = typeof(DateTime))]
		public string UpdateDate
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 流水者
        /// </summary>
        [FieldAttribute(Name="FLOW_BY", Caption="流水者", DataType = typeof(decimal))]
		public string FlowBy
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 流水时间
        /// </summary>
        [FieldAttribute(Name="FLOW_DATE", Caption="流水时间", DataType = typeof(DateTime))]
		public string FlowDate
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 备注
        /// </summary>
        [FieldAttribute(Name="MEMO", Caption="备注", MaxLength=200)]
		public string Memo
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 促销方案
        /// </summary>
        [FieldAttribute(Name="PROM_ACTIVITY", Caption="促销方案", DataType = typeof(decimal))]
		public string PromActivity
		{
			// PromActivity, PromType and PromMode are decimals, while PromDesc is text of up to
			// 200 characters.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 促销类型
        /// </summary>
        [FieldAttribute(Name="PROM_TYPE", Caption="促销类型", DataType = typeof(decimal))]
		public string PromType
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 促销说明
        /// </summary>
        [FieldAttribute(Name="PROM_DESC", Caption="促销说明", MaxLength=200)]
		public string PromDesc
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 其它1
        /// </summary>
        [FieldAttribute(Name="OTHER1", Caption="其它1", MaxLength=100)]
		public string Other1
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 其它2
        /// </summary>
        [FieldAttribute(Name="OTHER2", Caption="其它2", MaxLength=100)]
		public string Other2
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 其它3
        /// </summary>
        [FieldAttribute(Name="OTHER3", Caption="其它3", MaxLength=100)]
		public string Other3
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 数字1
        /// </summary>
        [FieldAttribute(Name="NUM1", Caption="数字1", DataType = typeof(decimal))]
		public string Num1
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 数字2
        /// </summary>
        [FieldAttribute(Name="NUM2", Caption="数字2", DataType = typeof(decimal))]
		public string Num2
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 数字3
        /// </summary>
        [FieldAttribute(Name="NUM3", Caption="数字3", DataType = typeof(decimal))]
		public string Num3
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 其它4
        /// </summary>
        [FieldAttribute(Name="OTHER4", Caption="其它4", MaxLength=100)]
		public string Other4
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 其它5
        /// </summary>
        [FieldAttribute(Name="OTHER5", Caption="其它5", MaxLength=100)]
		public string Other5
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 其它6
        /// </summary>
        [FieldAttribute(Name="OTHER6", Caption="其它6", MaxLength=100)]
		public string Other6
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 数字4
        /// </summary>
        [FieldAttribute(Name="NUM4", Caption="数字4", DataType = typeof(decimal))]
		public string Num4
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 数字5
        /// </summary>
        [FieldAttribute(Name="NUM5", Caption="数字5", DataType = typeof(decimal))]
		public string Num5
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 数字6
        /// </summary>
        [FieldAttribute(Name="NUM6", Caption="数字6", DataType = typeof(decimal))]
		public string Num6
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 其它7
        /// </summary>
        [FieldAttribute(Name="OTHER7", Caption="其它7", MaxLength=100)]
		public string Other7
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 其它8
        /// </summary>
        [FieldAttribute(Name="OTHER8", Caption="其它8", MaxLength=200)]
		public string Other8
		{
			// Other8 allows 200 characters, twice the limit of the other spare text columns.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 其它9
        /// </summary>
        [FieldAttribute(Name="OTHER9", Caption="其它9", MaxLength=100)]
		public string Other9
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 数字7
        /// </summary>
        [FieldAttribute(Name="NUM7", Caption="数字7", DataType = typeof(decimal))]
		public string Num7
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 数字8
        /// </summary>
        [FieldAttribute(Name="NUM8", Caption="数字8", DataType = typeof(decimal))]
		public string Num8
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 数字9
        /// </summary>
        [FieldAttribute(Name="NUM9", Caption="数字9", DataType = typeof(decimal))]
		public string Num9
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 币种ID
        /// </summary>
        [FieldAttribute(Name="CURRENCY_ID", Caption="币种ID", DataType = typeof(decimal))]
		public string CurrencyId
		{
			// CurrencyId is a decimal, like CoinId, and no attribute here ties the two together.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 汇率
        /// </summary>
        [FieldAttribute(Name="CURRENCY_RATE", Caption="汇率", DataType = typeof(decimal), DefaultValue = "1")]
		public string CurrencyRate
		{
			// CurrencyRate declares a default of "1", while the foreign-currency amounts and tax
			// below declare "0".
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 外币销售金额
        /// </summary>
        [FieldAttribute(Name="CURRENCY_SALE_AMT", Caption="外币销售金额", DataType = typeof(decimal), DefaultValue = "0")]
		public string CurrencySalePrice
		{
			// The property name ends in Price, but the attribute Name and the constant give the
			// column as CURRENCY_SALE_AMT, so search by either name when tracing it.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 外币付款金额
        /// </summary>
        [FieldAttribute(Name="CURRENCY_PAY_AMT", Caption="外币付款金额", DataType = typeof(decimal), DefaultValue = "0")]
		public string CurrencyPayPrice
		{
			// CurrencyPayPrice has the same naming split and is declared against CURRENCY_PAY_AMT.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 外币核销金额
        /// </summary>
        [FieldAttribute(Name="CURRENCY_CHECK_AMT", Caption="外币核销金额", DataType = typeof(decimal), DefaultValue = "0")]
		public string CurrencyCheckPrice
		{
			// CurrencyCheckPrice is declared against CURRENCY_CHECK_AMT, not a column ending in
			// PRICE.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 外币税率
        /// </summary>
        [FieldAttribute(Name="CURRENCY_TAX", Caption="外币税率", DataType = typeof(decimal), DefaultValue = "0")]
		public string CurrencyTax
		{
			// CurrencyTax is a decimal with a default of "0", like the foreign amounts above it.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 是否开票
        /// </summary>
        [FieldAttribute(Name="IS_INVOICE", Caption="是否开票", DataType = typeof(decimal), DefaultValue = "1")]
		public string IsInvoice
		{
			// IsInvoice declares a default of "1", unlike IsPoint's "0", and it is not marked
			// non-nullable.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 付款方式编号
        /// </summary>
        [FieldAttribute(Name="PAY_WAY_CODE", Caption="付款方式编号", MaxLength=50, QueryOnlyCol = true)]
		public string PayWayCode
		{
			// PayWayCode and PayWayName are text columns marked QueryOnlyCol, unlike the numeric
			// PayWay column near the top.
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 付款方式名称
        /// </summary>
        [FieldAttribute(Name="PAY_WAY_NAME", Caption="付款方式名称", MaxLength=100, QueryOnlyCol = true)]
		public string PayWayName
		{
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}

        /// <summary>
        /// 显示付款金额
        /// </summary>
        [FieldAttribute(Name="SHOW_PAY_AMT", Caption="显示付款金额", DataType = typeof(decimal), DefaultValue = "0", QueryOnlyCol = true)]
		public string ShowPayAmt
		{
			// ShowPayAmt combines QueryOnlyCol with a decimal type and a default of "0".
			get
			{
				return this.Get();
			}
			set
			{
				this.Set(value);
			}
		}
		#endregion
    }
}
