/*
 * Maps one table of app accounts and their token pair to an entity built on BaseEntity. Every
 * property reads and writes the wrapped DataRow data through the base Get and Set. An instance can
 * start empty, from one row or from a row array, and the two indexers move its current row before
 * properties are read, so one object works as a cursor over a whole result set. Static column-name
 * strings repeat the names given in each FieldAttribute, for code that builds queries or reads
 * rows by name.
 */
using System;
using System.Data;
using TWays.Core;
using TWays.Data;
using TWays.Core.ORM;

namespace Soldafen.Service.DBAccess.OnlineOrder.DE
{
    /// <summary>
    /// 对应GM_ELM_ACCT表实体
    /// </summary>
    [TableAttribute(Name = "GM_ELM_ACCT")]
    public class GmElmAcct : BaseEntity<GmElmAcct>
    {
    	#region 构造函数
        /// <summary>
        /// Creates an entity with no row and leaves the row state to the base constructor.
        /// </summary>
        public GmElmAcct()
            : base()
        {

        }
        /// <summary>
        /// Wraps a single existing row, so property reads and writes go to drData.
        /// </summary>
        public GmElmAcct(DataRow drData)
            : base(drData)
        {

        }
        /// <summary>
        /// Wraps several rows; use the int indexer to choose which one the properties act on.
        /// </summary>
        public GmElmAcct(DataRow[] drcData)
            : base(drcData)
        {
        }
        #endregion

        #region 索引器
        /// <summary>
        /// Both indexers change state on this same instance and return it. After a = e[0] and b =
        /// e[1], a and b are one object positioned on row 1, so read what you need before indexing
        /// again.
        /// </summary>
        public GmElmAcct this[int i]
        {
            get
            {
                // The index goes to RowIndex with no range check here; any bound check is left to
                // the base.
                this.RowIndex = i;
                return this;
            }
        }

        public GmElmAcct this[DataRow drData]
        {
            get
            {
                // Selects a row by reference instead of by position, for callers that already hold
                // the DataRow.
                this.CurrentRow = drData;
                return this;
            }
        }
        #endregion
        			
		#region 所有列定义
		/// <summary>
		/// Each constant must equal the Name in the matching FieldAttribute below, so renaming a
		/// column means changing both.
		/// </summary>
		public static string ELM_ID = "ELM_ID";
		public static string ELM_NAME = "ELM_NAME";
		public static string APP_ID = "APP_ID";
		public static string APP_SECRET = "APP_SECRET";
		public static string CODE = "CODE";
		public static string ACCESS_TOKEN = "ACCESS_TOKEN";
		public static string EXPIRES_IN = "EXPIRES_IN";
		public static string ACCESS_TOKEN_TIMEOUT = "ACCESS_TOKEN_TIMEOUT";
		public static string REFRESH_TOKEN = "REFRESH_TOKEN";
		public static string REFRESH_TOKEN_TIMEOUT = "REFRESH_TOKEN_TIMEOUT";
		public static string STATUS = "STATUS";
		public static string MEMO = "MEMO";
		public static string CREATE_DATE = "CREATE_DATE";
		public static string CREATE_BY = "CREATE_BY";
		public static string UPDATE_DATE = "UPDATE_DATE";
		public static string UPDATE_BY = "UPDATE_BY";
		public static string BRAND_ID = "BRAND_ID";
		#endregion
		
		#region 属性定义

        /// <summary>
        /// 饿了么应用ID
        /// </summary>
        [FieldAttribute(Name="ELM_ID", Caption="饿了么应用ID", DataType = typeof(decimal), Nullable = false, IsPrimaryKey = true)]
		public string ElmId
		{
			// ElmId is the non-nullable primary key. Its column is declared decimal, but the
			// property carries it as a string.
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
        /// 饿了么应用名称
        /// </summary>
        [FieldAttribute(Name="ELM_NAME", Caption="饿了么应用名称", MaxLength=100, Nullable = false)]
		public string ElmName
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
        /// AppID
        /// </summary>
        [FieldAttribute(Name="APP_ID", Caption="AppID", MaxLength=50, Nullable = false)]
		public string AppId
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
        /// AppSecret
        /// </summary>
        [FieldAttribute(Name="APP_SECRET", Caption="AppSecret", MaxLength=50, Nullable = false)]
		public string AppSecret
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
        /// 临时令牌
        /// </summary>
        [FieldAttribute(Name="CODE", Caption="临时令牌", MaxLength=50)]
		public string Code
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
        /// 用户授权令牌
        /// </summary>
        [FieldAttribute(Name="ACCESS_TOKEN", Caption="用户授权令牌", MaxLength=50)]
		public string AccessToken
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
        /// AT有效秒数
        /// </summary>
        [FieldAttribute(Name="EXPIRES_IN", Caption="AT有效秒数", DataType = typeof(decimal))]
		public string ExpiresIn
		{
			// ExpiresIn is a decimal count of seconds. The two timeout columns below are plain
			// text of up to 50 characters, not DateTime, so any expiry comparison works on strings
			// unless the caller parses them.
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
        /// AT过期时间
        /// </summary>
        [FieldAttribute(Name="ACCESS_TOKEN_TIMEOUT", Caption="AT过期时间", MaxLength=50)]
		public string AccessTokenTimeout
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
        /// 长时令牌
        /// </summary>
        [FieldAttribute(Name="REFRESH_TOKEN", Caption="长时令牌", MaxLength=50)]
		public string RefreshToken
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
        /// RT过期时间
        /// </summary>
        [FieldAttribute(Name="REFRESH_TOKEN_TIMEOUT", Caption="RT过期时间", MaxLength=50)]
		public string RefreshTokenTimeout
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
        /// 状态
        /// </summary>
        [FieldAttribute(Name="STATUS", Caption="状态", DataType = typeof(decimal), Nullable = false, DefaultValue = "0")]
		public string Status
		{
			// Status is non-nullable, and its attribute declares a default of "0".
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
        /// 创建者
        /// </summary>
        [FieldAttribute(Name="CREATE_BY", Caption="创建者", DataType = typeof(decimal))]
		public string CreateBy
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
        /// 品牌ID
        /// </summary>
        [FieldAttribute(Name="BRAND_ID", Caption="品牌ID", DataType = typeof(decimal))]
		public string BrandId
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
		#endregion
    }
}
