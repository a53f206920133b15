/*
 * Maps rows of the LT_POS_PROM_FLOW table to a typed entity through the Table and Field
 * attributes, built on BaseEntity<LtPosPromFlow>. An instance is created empty, from one DataRow
 * or from a DataRow array. Its two indexers move it onto a row and return the same instance, so a
 * property can be read in the same expression, as in entity[2].SheetCode. Each column property
 * forwards to Get and Set. The public static strings repeat the column names for code that
 * addresses columns by name.
 */
using System;
using System.Data;

using TWays.Core;
using TWays.Core.ORM;

namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    [Table(Name="LT_POS_PROM_FLOW")]
    public class LtPosPromFlow : BaseEntity<LtPosPromFlow>
    {
        /// <summary>
        /// These names copy the Name of each Field attribute below. Keep each one in step with its
        /// attribute, or code that looks a column up by name will miss the column the property maps
        /// to.
        /// </summary>
        public static String FLOW_ID = "FLOW_ID";
        public static String ORDER_ID = "ORDER_ID";
        public static String SHEET_CODE = "SHEET_CODE";
        public static String OFFLINE_CODE = "OFFLINE_CODE";
        public static String ITEM_ID = "ITEM_ID";
        public static String ORGI_PRICE = "ORGI_PRICE";
        public static String VALID_PRICE = "VALID_PRICE";
        public static String REAL_PRICE = "REAL_PRICE";
        public static String REAL_QTY = "REAL_QTY";
        public static String PRE_WAY = "PRE_WAY";
        public static String PRE_AMT = "PRE_AMT";
        public static String PROM_ACTIVITY = "PROM_ACTIVITY";
        public static String PROM_MODE = "PROM_MODE";
        public static String PROM_TYPE = "PROM_TYPE";
        public static String PROM_DESC = "PROM_DESC";
        public static String CREATE_BY = "CREATE_BY";
        public static String CREATE_DATE = "CREATE_DATE";
        public static String UPDATE_BY = "UPDATE_BY";
        public static String UPDATE_DATE = "UPDATE_DATE";
        public static String FLOW_BY = "FLOW_BY";
        public static String FLOW_DATE = "FLOW_DATE";
        public static String MEMO = "MEMO";
        public static String OTHER1 = "OTHER1";
        public static String OTHER2 = "OTHER2";
        public static String OTHER3 = "OTHER3";
        public static String NUM1 = "NUM1";
        public static String NUM2 = "NUM2";
        public static String NUM3 = "NUM3";
        /// <summary>
        /// Builds an entity with no row attached.
        /// </summary>
        public LtPosPromFlow()
        {
        }

        /// <summary>
        /// Wraps a single row.
        /// </summary>
        public LtPosPromFlow(DataRow drData)
            : base(drData)
        {
        }

        /// <summary>
        /// Wraps a set of rows. The Int32 indexer then selects among them by position.
        /// </summary>
        public LtPosPromFlow(DataRow[] drcData)
            : base(drcData)
        {
        }

        /// <summary>
        /// Sets RowIndex and returns this, not a new object. After var a = e[0]; var b = e[1];, a
        /// and b are the same reference and both stand at index 1. Read what you need from one
        /// position before moving to the next.
        /// </summary>
        public LtPosPromFlow this[Int32 i]
        {
            get
            {
                this.RowIndex = i;
                return this;
            }
        }

        /// <summary>
        /// Like the Int32 indexer, but it points the same instance at a given DataRow through
        /// CurrentRow. Every earlier reference obtained from an indexer follows the move.
        /// </summary>
        public LtPosPromFlow this[DataRow drData]
        {
            get
            {
                this.CurrentRow = drData;
                return this;
            }
        }

        /// <summary>
        /// Primary key and not nullable. The attribute declares Decimal but the property is String,
        /// so callers read and write the key as text, for example "1024".
        /// </summary>
        [Field(Name="FLOW_ID", Caption="流水ID", DataType=typeof(Decimal), Nullable=false, IsPrimaryKey=true)]
        public String FlowId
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
        /// Required, like FlowId, and also declared Decimal while exposed as text.
        /// </summary>
        [Field(Name="ORDER_ID", Caption="顺序ID", DataType=typeof(Decimal), Nullable=false)]
        public String OrderId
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
        /// Required text column of at most 50 characters, the sheet number per its caption.
        /// </summary>
        [Field(Name="SHEET_CODE", Caption="单据号", MaxLength=50, Nullable=false)]
        public String SheetCode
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
        /// Optional counterpart of SheetCode with the same 50-character limit. Its caption marks it
        /// as the offline sheet number.
        /// </summary>
        [Field(Name="OFFLINE_CODE", Caption="脱机单据号", MaxLength=50)]
        public String OfflineCode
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
        /// Nullable item reference, declared Decimal.
        /// </summary>
        [Field(Name="ITEM_ID", Caption="商品ID", DataType=typeof(Decimal))]
        public String ItemId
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
        /// The three price columns each default to "0": original price, unit price and actual price
        /// per their captions. An unset price therefore reads as zero rather than empty.
        /// </summary>
        [Field(Name="ORGI_PRICE", Caption="原价", DataType=typeof(Decimal), DefaultValue="0")]
        public String OrgiPrice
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

        [Field(Name="VALID_PRICE", Caption="单价", DataType=typeof(Decimal), DefaultValue="0")]
        public String ValidPrice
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

        [Field(Name="REAL_PRICE", Caption="实价", DataType=typeof(Decimal), DefaultValue="0")]
        public String RealPrice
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
        /// Quantity, also defaulting to "0".
        /// </summary>
        [Field(Name="REAL_QTY", Caption="数量", DataType=typeof(Decimal), DefaultValue="0")]
        public String RealQty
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
        /// The caption defines the codes. 0 is a unit-price discount, 1 is a gifted item and 2 is a
        /// money discount. No default is declared, so the column can stay empty.
        /// </summary>
        [Field(Name="PRE_WAY", Caption="优惠方式(0-单价优惠,1-赠送商品,2-优惠钱)", DataType=typeof(Decimal))]
        public String PreWay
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
        /// Discount amount, defaulting to "0". For a row with PreWay 2 this is where the money off
        /// is recorded.
        /// </summary>
        [Field(Name="PRE_AMT", Caption="优惠金额", DataType=typeof(Decimal), DefaultValue="0")]
        public String PreAmt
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
        /// PromActivity, PromMode and PromType are numeric codes with no default. Their captions
        /// name them as promotion plan, mode and type.
        /// </summary>
        [Field(Name="PROM_ACTIVITY", Caption="促销方案", DataType=typeof(Decimal))]
        public String PromActivity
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

        [Field(Name="PROM_MODE", Caption="促销模式", DataType=typeof(Decimal))]
        public String PromMode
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

        [Field(Name="PROM_TYPE", Caption="促销类型", DataType=typeof(Decimal))]
        public String PromType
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
        /// Free-text promotion description, capped at 200 characters.
        /// </summary>
        [Field(Name="PROM_DESC", Caption="促销说明", MaxLength=200)]
        public String PromDesc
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
        /// CreateBy, UpdateBy and FlowBy are declared Decimal, so they hold numeric user references
        /// rather than names.
        /// </summary>
        [Field(Name="CREATE_BY", Caption="创建人", DataType=typeof(Decimal))]
        public String CreateBy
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
        /// Declared DateTime but exposed as String, as are UpdateDate and FlowDate. Callers pass
        /// dates as text.
        /// </summary>
        [Field(Name="CREATE_DATE", Caption="创建时间", DataType=typeof(DateTime))]
        public String CreateDate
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

        [Field(Name="UPDATE_BY", Caption="修改人", DataType=typeof(Decimal))]
        public String UpdateBy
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

        [Field(Name="UPDATE_DATE", Caption="修改时间", DataType=typeof(DateTime))]
        public String UpdateDate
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
        /// FlowBy and FlowDate record who produced the flow entry and when, per their captions.
        /// They are separate from the create and update pair.
        /// </summary>
        [Field(Name="FLOW_BY", Caption="流水人", DataType=typeof(Decimal))]
        public String FlowBy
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

        [Field(Name="FLOW_DATE", Caption="流水时间", DataType=typeof(DateTime))]
        public String FlowDate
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
        /// Remark column, capped at 200 characters.
        /// </summary>
        [Field(Name="MEMO", Caption="备注", MaxLength=200)]
        public String Memo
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
        /// Other1 to Other3 are spare text columns of at most 100 characters each.
        /// </summary>
        [Field(Name="OTHER1", Caption="其它1", MaxLength=100)]
        public String Other1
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

        [Field(Name="OTHER2", Caption="其它2", MaxLength=100)]
        public String Other2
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

        [Field(Name="OTHER3", Caption="其它3", MaxLength=100)]
        public String Other3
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
        /// Num1 to Num3 are spare Decimal columns with no default, so unlike the price fields they
        /// can read as empty.
        /// </summary>
        [Field(Name="NUM1", Caption="数字1", DataType=typeof(Decimal))]
        public String Num1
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

        [Field(Name="NUM2", Caption="数字2", DataType=typeof(Decimal))]
        public String Num2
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

        [Field(Name="NUM3", Caption="数字3", DataType=typeof(Decimal))]
        public String Num3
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
    }
}
