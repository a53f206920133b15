/*
 * Converts a request held in a DataSet into SQL for Oracle, SQL Server or MySQL and runs it.
 * SetDataSource loads the request: in write mode it reads the POST_HEAD and POST_CONTEXT tables,
 * in read mode GET_HEAD and GET_FILTER, and copies header values into public fields that every
 * builder later reads. Reads go through GetSelectSql or GetSelectCnt, which add the WHERE clause
 * built by GetWhereSql from filter rows plus per-database paging; QueryDatSet and GetQueryTotQty
 * run them on a connection opened from configuration. Writes go through Save, Delete or
 * DeleteAndSave, which build numbered-parameter INSERT, UPDATE or DELETE statements per DtContext
 * row and execute them on a connection the caller passes in. Statements can also be logged to text
 * files and to the database.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.IO;

using System.Collections.Generic;
using System.Text;
using System.Globalization;

using TWays;
using TWays.Data;
using System.Web.Configuration;
using Newtonsoft.Json;

namespace Soldafen.Service
{
    /// <summary>
    /// Holds one request at a time, so the SQL builders produce meaningful text only after
    /// SetDataSource has been called with the read-only flag that matches the request. Writes use
    /// the caller's connection; reads open their own from configuration.
    /// </summary>
    public class WebHelper : IDisposable
    {
        #region Constant

        /// <summary>
        /// Thrown by RunDelete and RunUpdate when isHit is true and the executed count differs from
        /// the number of statements; the text tells the user the data was changed and asks them to
        /// refresh and retry.
        /// </summary>
        private const string MSG_DELETE_FAIL = "删除失败，您提交的数据已被修改，请刷新后重试。";
        private const string MSG_UPDATE_FAIL = "更新失败，您提交的数据已被修改，请刷新后重试。";
        private const string MSG_READONLY = "该实体具有只读属性，不能Fill和Save";
        private const string CST_SELECT_IDENTITY = "select @@identity";
        private const string CST_SELECT_IDENTITY_MYSQL = "select last_insert_id()";

        #region Post

        /// <summary>
        /// Names read from the write-mode tables. TABLE_NAME, POST_METHOD and PRIMARY_KEY must
        /// exist in the head table, SEQ_CODE and IS_REC_LOG are optional, and UPDATE_BY is read
        /// from the head row whenever a statement is built or logged.
        /// </summary>
        private const string TB_POST_HEAD = "POST_HEAD";
        private const string TB_POST_CONTEXT = "POST_CONTEXT";
        private const string COL_TABLE_NAME = "TABLE_NAME";
        private const string COL_POST_METHOD = "POST_METHOD";
        private const string COL_UPDATE_BY = "UPDATE_BY";
        private const string COL_PRIMARY_KEY = "PRIMARY_KEY";
        private const string COL_SEQ_CODE = "SEQ_CODE";
        private const string COL_IS_REC_LOG = "IS_REC_LOG";
        #endregion Post

        #region Get

        /// <summary>
        /// Names read from the read-mode tables. GET_TABLE and GET_METHOD must exist in the head
        /// table and the other header columns are optional; EXPORT_FIELD is an optional extra table
        /// that QueryDatSet looks for.
        /// </summary>
        private const string TB_GET_HEAD = "GET_HEAD";
        private const string COL_GET_TABLE = "GET_TABLE";
        private const string COL_GET_METHOD = "GET_METHOD";
        /// <summary>
        /// Although the column is BEGIN_ROW_NO, its value goes into PageNo and the paging SQL
        /// treats it as a 1-based page number, not a row offset: page 1 starts at offset 0.
        /// </summary>
        private const string COL_PAGE_NO = "BEGIN_ROW_NO";
        private const string COL_PAGE_SIZE = "GET_ROW_CNT";
        private const string COL_SORT_FIELD = "SORT_FIELD";
        private const string COL_WHERE_SQL = "WHERE_SQL";
        private const string COL_GROUP_SQL = "GROUP_SQL";
        private const string TB_GET_FILTER = "GET_FILTER";
        private const string COL_RET_TAB_STRUCT = "RET_TAB_STRUCT";
        private const string TB_EXPORT_FIELD = "EXPORT_FIELD";
        #endregion Get

        #endregion Constant

        #region Public Field

        /// <summary>
        /// Request state filled by SetDataSource. DrHead is always row 0 of DtHead. The column list
        /// of DtContext drives every INSERT, UPDATE and DELETE column list, and its rows are the
        /// filters or the records to write.
        /// </summary>
        public DataSet DsDataSource;
        public DataTable DtHead;
        public DataRow DrHead;
        public DataTable DtContext;//过滤条件Table或POST数据Table

        /// <summary>
        /// Assigned by QueryDatSet only when the request contains an EXPORT_FIELD table.
        /// </summary>
        public DataTable DtExport;

        /// <summary>
        /// PostMethod picks the write operation: 1 inserts, 2 updates, 3 deletes. The default of -1
        /// matches none of them, so the Run methods do nothing. A PageNo or PageSize of 0 turns off
        /// paging.
        /// </summary>
        public string TableName = string.Empty;
        public int PostMethod = -1;
        public int GetMethod = -1;
        public string PrimaryKey = string.Empty;
        public string SeqCode = string.Empty;
        public int PageNo = 0;
        public int PageSize = 0;
        public string SortField = string.Empty;

        /// <summary>
        /// For GetMethod 1 GetTable is a bare table or view name. For 2 and 3 it is a complete
        /// SELECT statement. WhereSql and GroupSql are added only for GetMethod 3.
        /// </summary>
        public string GetTable = string.Empty;
        public string GroupSql = string.Empty;
        public string WhereSql = string.Empty;




        #endregion Public Field         

        #region Framework Field

        protected bool ReadOnly = false;//WebMethod是否只读
        protected bool RetTabStruct = true;//返回表字段属性
        protected bool IsRecLog = false;

        /// <summary>
        /// Used only as arguments to DataUtils.InsertApiRecLog. SetDataSource never sets them, so
        /// the caller assigns them before a write that has IsRecLog on.
        /// </summary>
        public string ApiServiceType = string.Empty;
        public string ApiGuidCode = string.Empty;
        public string ApiKey = string.Empty;



        #endregion Framework Field

        /// <summary>
        /// Field initializers run on every construction, so each instance reads the database type
        /// and the decrypted connection string from the application settings again.
        /// </summary>
        string _DefaultDbType = System.Web.Configuration.WebConfigurationManager.AppSettings[TWays.Core.Constant.CONFIG_DB_TYPE_KEY];
        string _DefaultDbConn = TWays.Utils.AESDecrypt(System.Web.Configuration.WebConfigurationManager.AppSettings[TWays.Core.Constant.CONFIG_CONNECTION_KEY]);
        /// <summary>
        /// Filled by ConfigDbConn just before a query opens its connection.
        /// </summary>
        string _DbType = string.Empty;
        string _DbConn = string.Empty;

        /// <summary>
        /// Only the exact string "1" turns on file logging: of SELECT and COUNT text for the first
        /// setting, and of write statements with their parameters for the second.
        /// </summary>
        string _IsRecQuerySql = System.Web.Configuration.WebConfigurationManager.AppSettings["REC_QUERY_SQL"];
        string _IsRecExecSql = System.Web.Configuration.WebConfigurationManager.AppSettings["REC_EXEC_SQL"];

        /// <summary>
        /// Leaves every request field at its default; SetDataSource must run before any query or
        /// write.
        /// </summary>
        public WebHelper()
        { }

        public WebHelper(DataSet dataSource, bool readOnly)
        {
            SetDataSource(dataSource, readOnly);
        }

        #region Add for WebService

        /// <summary>
        /// In write mode it reads only the write-side fields and in read mode only the read-side
        /// fields; fields of the other mode keep whatever values they already had. An empty head
        /// table throws when row 0 is read, and a DBNull method or page value throws in
        /// Convert.ToInt32.
        /// </summary>
        public void SetDataSource(DataSet dataSource, bool readOnly)
        {
            //Set Data, readOnly
            ReadOnly = readOnly;
            if (!ReadOnly)
            {
                DsDataSource = dataSource;
                DtHead = DsDataSource.Tables[TB_POST_HEAD];
                DtContext = DsDataSource.Tables[TB_POST_CONTEXT];
                DrHead = DtHead.Rows[0];

                TableName = DrHead[COL_TABLE_NAME].ToString();
                PostMethod = Convert.ToInt32(DrHead[COL_POST_METHOD]);
                PrimaryKey = DrHead[COL_PRIMARY_KEY].ToString();
                // SeqCode is cleared on every write-mode load, while IsRecLog keeps its earlier
                // value when the optional IS_REC_LOG column is absent.
                SeqCode = string.Empty;
                if (DtHead.Columns.Contains(COL_SEQ_CODE))
                { SeqCode = DrHead[COL_SEQ_CODE].ToString(); }
                if (DtHead.Columns.Contains(COL_IS_REC_LOG))
                {
                    // Only the text "1" sets logging on; "true", "Y" or any other value counts as
                    // off.
                    IsRecLog = DrHead[COL_IS_REC_LOG].ToString() == "1" ? true : false;
                }
            }
            else
            {
                DsDataSource = dataSource;
                DtHead = DsDataSource.Tables[TB_GET_HEAD];
                DtContext = DsDataSource.Tables[TB_GET_FILTER];
                DrHead = DtHead.Rows[0];

                GetTable = DrHead[COL_GET_TABLE].ToString();
                GetMethod = Convert.ToInt32(DrHead[COL_GET_METHOD]);
                // PageNo and PageSize must both end up non-zero for GetSelectSql to page; one
                // missing column leaves that value at 0 and the full result is returned.
                if (DtHead.Columns.Contains(COL_PAGE_NO))
                { PageNo = Convert.ToInt32(DrHead[COL_PAGE_NO]); }
                if (DtHead.Columns.Contains(COL_PAGE_SIZE))
                { PageSize = Convert.ToInt32(DrHead[COL_PAGE_SIZE]); }
                if (DtHead.Columns.Contains(COL_SORT_FIELD))
                { SortField = DrHead[COL_SORT_FIELD].ToString(); }
                if (DtHead.Columns.Contains(COL_WHERE_SQL))
                { WhereSql = DrHead[COL_WHERE_SQL].ToString(); }
                if (DtHead.Columns.Contains(COL_GROUP_SQL))
                { GroupSql = DrHead[COL_GROUP_SQL].ToString(); }

                if (DtHead.Columns.Contains(COL_RET_TAB_STRUCT))
                { RetTabStruct = DrHead[COL_RET_TAB_STRUCT].ToString() == "1" ? true : false; }
                if (DtHead.Columns.Contains(COL_IS_REC_LOG))
                { IsRecLog = DrHead[COL_IS_REC_LOG].ToString() == "1" ? true : false; }
            }
        }

        /// <summary>
        /// 初始化用户信息的密码
        /// 放在这个地方来设置
        /// 是因为在存储过程中加密字符串的md5值，但是在.net和android里面不太一样。所以放在业务层来做
        /// </summary>
        public void UsrInitPwd()
        {
            // Runs only for insert requests. It overwrites each row's PASSWORD with
            // TWays.Utils.EncryptString of the current value, so it must run once before
            // RunInsert: a second call would encrypt the already encrypted text. DtContext must
            // have a PASSWORD column.
            const int CST_METHOD_INSERT = 1;
            if (PostMethod == CST_METHOD_INSERT)
            {
                foreach (System.Data.DataRow drNew in DtContext.Rows)
                {
                    string userPwd = TWays.Utils.ToString(drNew["PASSWORD"]);
                    drNew["PASSWORD"] = TWays.Utils.EncryptString(userPwd);
                }
            }
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="strLog"></param>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        private void WriteLog(string strLog, string path = "", string fileName = "")
        {
            // Appends two lines to BaseDirectory\Log\path\yyyyMMdd+fileName.txt: first the text,
            // then the current time. For example, path "QueryData" and fileName "Query" write to
            // Log\QueryData\yyyyMMddQuery.txt. Every exception is swallowed, so a logging failure
            // never interrupts a query or a write.
            try
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory + "\\Log";
                if (!string.IsNullOrEmpty(path))
                {
                    dir += "\\" + path;
                }

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                string fler = DateTime.Now.ToString("yyyyMMdd") + fileName + ".txt";
                File.AppendAllText(dir + "\\" + fler, strLog + "\r\n");
                File.AppendAllText(dir + "\\" + fler, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n");
            }
            catch
            { }
        }

        #endregion Add for WebService

        #region Common

        private void ConfigDbConn(string DbType, string DbConn)
        {
            // An empty argument falls back to the configured default. Both query methods pass two
            // empty strings, so reads always use the configured database.
            _DbType = DbType;
            _DbConn = DbConn;
            if (string.IsNullOrEmpty(_DbType))
            { _DbType = _DefaultDbType; }
            if (string.IsNullOrEmpty(_DbConn))
            { _DbConn = _DefaultDbConn; }
        }

        /// <summary>
        /// Doubles every single quote so the value stays one literal inside '...'; for example,
        /// it's becomes it''s. Null is returned unchanged.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
            { return value; }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Allows letters and digits (any script, by char.IsLetterOrDigit), '_', '.', '$' and the
        /// characters in extraChars; any other character throws. Null or empty passes silently. For
        /// example, the sort field "NAME DESC, ID" passes when extraChars is " ,", but "A-B"
        /// throws.
        /// </summary>
        private static void CheckSqlName(string name, string extraChars)
        {
            if (string.IsNullOrEmpty(name))
            { return; }
            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '.' && c != '$' && extraChars.IndexOf(c) < 0)
                { throw new Exception("无效的名称：" + name); }
            }
        }

        /// <summary>
        /// Uses the invariant culture with NumberStyles.Float: "-3", "1.5", " 2 " and "1e3" pass,
        /// while "1,000" and "" throw. The caller then inserts the original text, not the parsed
        /// decimal.
        /// </summary>
        private static void CheckSqlNumber(string value)
        {
            decimal number;
            if (!decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            { throw new Exception("无效的数值：" + value); }
        }

        /// <summary>
        /// MySQL aliases go in backticks, the others in double quotes, with the quote character
        /// doubled inside. For example, a"b becomes "a""b" and a`b becomes `a``b`.
        /// </summary>
        private static string QuoteSqlAlias(string alias, DBType dbType)
        {
            if (dbType == DBType.MySQL)
            { return "`" + alias.Replace("`", "``") + "`"; }
            return "\"" + alias.Replace("\"", "\"\"") + "\"";
        }

        private static string ParamName(DBType dbType, int index)
        {
            if (dbType == DBType.Oracle)
            { return ":" + index.ToString(); }
            if (dbType == DBType.MSSQL)
            { return "@" + index.ToString(); }
            return "?" + index.ToString();
        }

        /// <summary>
        /// Checks every identifier that the write builders splice into SQL text, including each
        /// DtContext column name. The builders call it before building anything.
        /// </summary>
        private void CheckPostNames()
        {
            CheckSqlName(TableName, "");
            CheckSqlName(PrimaryKey, "");
            CheckSqlName(SeqCode, "");
            foreach (DataColumn dc in DtContext.Columns)
            { CheckSqlName(dc.ColumnName, ""); }
        }

        /// <summary>
        /// Starts with " (  1=1" and closes with " ) ", so each filter just appends " AND ..." and
        /// zero filter rows yield a clause that is always true. FILTER_TYPE is compared as an exact
        /// string ("01" matches nothing), and an unknown type adds nothing. Both values are
        /// quote-escaped before any type uses them.
        /// </summary>
        private string GetWhereSql(DBType dbType)
        {
            string sqlWhere = string.Empty;
            sqlWhere += " (  1=1";
            foreach (System.Data.DataRow drFilter in DtContext.Rows)
            {
                string filterField = TWays.Utils.ToString(drFilter["FILTER_FIELD"]);
                string filterType = TWays.Utils.ToString(drFilter["FILTER_TYPE"]);
                // Types 13 to 15 list several fields in FILTER_FIELD separated by '#', so '#' is
                // allowed in the name only for those types.
                CheckSqlName(filterField, (filterType == "13" || filterType == "14" || filterType == "15") ? "#" : "");
                string filterValue1 = EscapeSqlValue(TWays.Utils.ToString(drFilter["FILTER_VALUE1"]));
                string filterValue2 = EscapeSqlValue(TWays.Utils.ToString(drFilter["FILTER_VALUE2"]));
                // Type 1 compares with a quoted string; type 2 compares with a bare number that
                // CheckSqlNumber has checked.
                if (filterType.Equals("1"))
                { sqlWhere += " AND " + filterField + "='" + filterValue1 + "'"; }
                if (filterType.Equals("2"))
                { CheckSqlNumber(filterValue1); sqlWhere += " AND " + filterField + "=" + filterValue1; }
                if (filterType.Equals("3"))
                {
                    //--当日期是yyyy-MM-dd，自动转换为yyyy-MM-dd 23:59:59.999;是yyyy-MM-dd HH:mm:ss，则自动转换为yyyy-MM-dd HH:mm:ss.999

                    if (!string.IsNullOrEmpty(filterValue2))
                    {
                        // Convert.ToDateTime uses the current culture and throws on text it cannot
                        // parse. An end value at exactly midnight, whether it was typed as a date
                        // or as 00:00:00, is pushed to the last moment of that day so the whole
                        // day is included.
                        if (Convert.ToDateTime(filterValue2).ToString("HH:mm:ss").Equals("00:00:00"))
                        {
                            if (dbType == DBType.Oracle)
                            {
                                // Oracle gets no fraction, because the TO_DATE mask used below has
                                // no fractional-seconds part.
                                filterValue2 = Convert.ToDateTime(filterValue2).ToString("yyyy-MM-dd") + " 23:59:59";
                            }
                            else
                            {
                                filterValue2 = Convert.ToDateTime(filterValue2).ToString("yyyy-MM-dd") + " 23:59:59.999";
                            }
                        }
                    }

                    // The branch depends on which ends are present: only a start gives >=, only an
                    // end gives <=, and both give BETWEEN, which includes both ends.
                    if (string.IsNullOrEmpty(filterValue2))
                    {
                        if (dbType == DBType.Oracle)
                        {
                            sqlWhere += " AND " + filterField + " >= TO_DATE('" + Convert.ToDateTime(filterValue1).ToString("yyyy-MM-dd HH:mm:ss") + "','YYYY-MM-DD HH24:MI:SS')";
                        }
                        else
                        {//SQL SERVER 和 MYSQL都支持
                            // Outside Oracle the text is sent as a quoted literal, and the server
                            // converts it to a date.
                            sqlWhere += " AND " + filterField + " >= '" + filterValue1 + "'";
                        }

                    }
                    else if (string.IsNullOrEmpty(filterValue1))
                    {
                        if (dbType == DBType.Oracle)
                        {
                            sqlWhere += " AND " + filterField + " <= TO_DATE('" + Convert.ToDateTime(filterValue2).ToString("yyyy-MM-dd HH:mm:ss") + "','YYYY-MM-DD HH24:MI:SS')";
                        }
                        else
                        {//SQL SERVER 和 MYSQL都支持
                            sqlWhere += " AND " + filterField + " <= '" + filterValue2 + "'";
                        }
                    }
                    else
                    {
                        if (dbType == DBType.Oracle)
                        {
                            sqlWhere += " AND " + filterField + " BETWEEN TO_DATE('" + Convert.ToDateTime(filterValue1).ToString("yyyy-MM-dd HH:mm:ss") + "','YYYY-MM-DD HH24:MI:SS') AND TO_DATE('" + Convert.ToDateTime(filterValue2).ToString("yyyy-MM-dd HH:mm:ss") + "','YYYY-MM-DD HH24:MI:SS')";
                        }
                        else
                        {
                            sqlWhere += " AND " + filterField + " BETWEEN '" + filterValue1 + "' AND '" + filterValue2 + "'";
                        }
                    }
                }
                // Type 4 is a contains match; % and _ in the value keep their LIKE meaning.
                if (filterType.Equals("4"))
                { sqlWhere += " AND " + filterField + " LIKE '%" + filterValue1 + "%'"; }
                if (filterType.Equals("5"))
                {
                    // Type 5 turns "a#b" into IN ('a','b'). Split always returns at least one
                    // piece, so an empty value gives IN ('').
                    string[] ss = filterValue1.Split('#');
                    string ssValue = string.Empty;
                    for (int i = 0; i < ss.Length; i++)
                    { ssValue = ssValue + "'" + ss[i] + "',"; }
                    if (ssValue.Length > 0) { ssValue = ssValue.Substring(0, ssValue.Length - 1); }
                    sqlWhere += " AND " + filterField + " IN (" + ssValue + ")";
                }
                if (filterType.Equals("6"))
                {
                    // Type 6 is the numeric form. Each '#' piece may itself hold comma-separated
                    // numbers, and each is checked, so "1#2,3" gives IN (1,2,3).
                    string[] ss = filterValue1.Split('#');
                    string ssValue = string.Empty;
                    for (int i = 0; i < ss.Length; i++)
                    { foreach (string n in ss[i].Split(',')) { CheckSqlNumber(n); } ssValue = ssValue + ss[i] + ","; }
                    if (ssValue.Length > 0) { ssValue = ssValue.Substring(0, ssValue.Length - 1); }
                    sqlWhere += " AND " + filterField + " IN (" + ssValue + ")";
                }
                if (filterType.Equals("7"))
                { sqlWhere += " AND " + filterField + "<>'" + filterValue1 + "'"; }
                if (filterType.Equals("8"))
                { CheckSqlNumber(filterValue1); sqlWhere += " AND " + filterField + "<>" + filterValue1; }
                // Types 9 and 10 ignore both values.
                if (filterType.Equals("9"))
                { sqlWhere += " AND " + filterField + " IS NULL "; }
                if (filterType.Equals("10"))
                { sqlWhere += " AND " + filterField + " IS NOT NULL "; }
                //相同字段OR
                if (filterType.Equals("11"))
                {
                    // Type 11 ORs one field against several strings: "a#b" on field F gives (F='a'
                    // OR F='b'). The Length check always passes, because Split returns at least
                    // one element.
                    string[] ss = filterValue1.Split('#');
                    if (ss.Length > 0)
                    {
                        string ssValue = " (";
                        for (int i = 0; i < ss.Length; i++)
                        {
                            ssValue = ssValue + filterField + "='" + ss[i] + "'";
                            if (i == ss.Length - 1)
                            {
                                ssValue += ") ";
                            }
                            else
                            {
                                ssValue += " OR ";
                            }
                        }

                        sqlWhere += " AND " + ssValue;
                    }
                }
                //相同字段OR
                if (filterType.Equals("12"))
                {
                    // Type 12 is the numeric version of type 11, checking each piece: "1#2" gives
                    // (F=1 OR F=2).
                    string[] ss = filterValue1.Split('#');
                    if (ss.Length > 0)
                    {
                        string ssValue = " (";
                        for (int i = 0; i < ss.Length; i++)
                        {
                            CheckSqlNumber(ss[i]);
                            ssValue = ssValue + filterField + "=" + ss[i];
                            if (i == ss.Length - 1)
                            {
                                ssValue += ") ";
                            }
                            else
                            {
                                ssValue += " OR ";
                            }
                        }

                        sqlWhere += " AND " + ssValue;
                    }
                }
                //B字段=A字符串 OR
                if (filterType.Equals("13"))
                {
                    // Type 13 reverses the roles: the fields come from FILTER_FIELD and the single
                    // value from FILTER_VALUE1, so "A#B" with value v gives (A='v' OR B='v').
                    string[] ss = filterField.Split('#');
                    if (ss.Length > 0)
                    {
                        string ssValue = " (";
                        for (int i = 0; i < ss.Length; i++)
                        {
                            ssValue = ssValue + ss[i] + "='" + filterValue1 + "'";
                            if (i == ss.Length - 1)
                            {
                                ssValue += ") ";
                            }
                            else
                            {
                                ssValue += " OR ";
                            }
                        }

                        sqlWhere += " AND " + ssValue;
                    }
                }
                //B字段=A数字 OR
                if (filterType.Equals("14"))
                {
                    // Type 14 is the numeric form of type 13. The same value is checked once per
                    // field, which has no effect on the result.
                    string[] ss = filterField.Split('#');
                    if (ss.Length > 0)
                    {
                        string ssValue = " (";
                        for (int i = 0; i < ss.Length; i++)
                        {
                            CheckSqlNumber(filterValue1);
                            ssValue = ssValue + ss[i] + "=" + filterValue1;
                            if (i == ss.Length - 1)
                            {
                                ssValue += ") ";
                            }
                            else
                            {
                                ssValue += " OR ";
                            }
                        }

                        sqlWhere += " AND " + ssValue;
                    }
                }
                //B字段LIKE A字段 OR
                if (filterType.Equals("15"))
                {
                    // Type 15 ORs a contains match of one value across several fields: "A#B" with
                    // v gives (A LIKE '%v%' OR B LIKE '%v%').
                    string[] ss = filterField.Split('#');
                    if (ss.Length > 0)
                    {
                        string ssValue = " (";
                        for (int i = 0; i < ss.Length; i++)
                        {
                            ssValue = ssValue + ss[i] + " LIKE '%" + filterValue1 + "%'";
                            if (i == ss.Length - 1)
                            {
                                ssValue += ") ";
                            }
                            else
                            {
                                ssValue += " OR ";
                            }
                        }

                        sqlWhere += " AND " + ssValue;
                    }
                }

                //在user_org与gm_user表中获取org_id
                if (filterType == "101")
                {
                    // Type 101 takes a numeric user id and keeps rows whose field is one of that
                    // user's organisations: those in GR_USER_ORG with IS_CHECK = 1, plus the one
                    // in GM_USER. Duplicates from UNION ALL do not matter inside IN.
                    CheckSqlNumber(filterValue1);
                    sqlWhere += string.Format(@" AND  {0}  IN (SELECT ORG_ID
                                                                                FROM GR_USER_ORG GUO
				                                                                WHERE USER_ID = {1}
                                                                                AND IS_CHECK = 1
				                                                               UNION ALL
				                                                               SELECT ORG_ID
                                                                                FROM GM_USER
				                                                                WHERE USER_ID = {1})",
                                                                              filterField,
                                                                              filterValue1);
                }
            }
            sqlWhere += " ) ";
            return sqlWhere;
        }

        /// <summary>
        /// Builds the count query for the same request that GetSelectSql serves. GetMethod 1 counts
        /// the table. GetMethod 2 replaces everything between the first SELECT and the last FROM
        /// with COUNT(*), so "select a,b from t where x=1" becomes "select COUNT(*) CNT from t
        /// where x=1". GetMethod 3 wraps the whole query. Any other value uses GetTable as it
        /// stands.
        /// </summary>
        private string GetSelectCnt(DBType dbType)
        {
            const int CST_GET_TABLE = 1;
            const int CST_GET_PROCEDURE = 2;
            const int CST_GET_SQL = 3;
            string sqlQueryCnt = "";
            if (GetMethod == CST_GET_TABLE)
            {
                sqlQueryCnt = "SELECT COUNT(*) CNT  FROM " + GetTable;
            }
            else if (GetMethod == CST_GET_PROCEDURE)
            {
                int indexS = GetTable.ToUpper().IndexOf("SELECT");
                int indexF = GetTable.ToUpper().LastIndexOf("FROM");

                sqlQueryCnt = GetTable.Substring(0, indexS + 6) + " COUNT(*) CNT " + GetTable.Substring(indexF);
            }
            else
            {
                sqlQueryCnt = GetTable;
            }

            string sqlWhere = GetWhereSql(dbType);
            if (GetMethod == CST_GET_SQL)
            {
                // For GetMethod 3, WhereSql is added before the filters, so a WHERE inside it
                // makes the filter clause join with AND instead of starting a second WHERE.
                sqlQueryCnt += " " + WhereSql + " ";
            }
            if (DtContext.Rows.Count > 0)
            {
                // The test is a case-insensitive text search over the whole statement, so a WHERE
                // inside a subquery, or a name that contains WHERE, also leads to AND.
                if (sqlQueryCnt.ToUpper().IndexOf("WHERE") == -1)
                {
                    sqlQueryCnt += " WHERE " + sqlWhere;
                }
                else
                {
                    sqlQueryCnt += " AND " + sqlWhere;
                }
            }
            if (GetMethod == CST_GET_SQL)
            {
                sqlQueryCnt += " " + GroupSql + " ";
            }

            if (GetMethod == CST_GET_SQL)
            {
                // Wrapping after GroupSql makes CNT count groups rather than rows; for example, a
                // query grouped into 5 departments counts 5.
                sqlQueryCnt = string.Format("SELECT COUNT(*) CNT FROM ({0}) TEMPCOUNT ", sqlQueryCnt);
            }
            if (_IsRecQuerySql == "1")
            {
                WriteLog(sqlQueryCnt, "QueryData", "Query");
            }
            return sqlQueryCnt;
        }

        private string GetSelectSql(DBType dbType)
        {
            const int CST_GET_TABLE = 1;
            const int CST_GET_SQL = 3;
            string sqlQuery = "";
            // Spaces and commas are allowed here so the sort field can hold "A DESC, B".
            CheckSqlName(SortField, " ,");
            if (GetMethod == CST_GET_TABLE)
            {
                sqlQuery = "SELECT * FROM " + GetTable;
            }
            else
            {
                // GetMethod 2 and 3 both use GetTable verbatim here; only the count query treats
                // them differently.
                sqlQuery = GetTable;
            }

            string sqlWhere = GetWhereSql(dbType);
            if (GetMethod == CST_GET_SQL)
            {
                sqlQuery += " " + WhereSql + " ";
            }
            if (DtContext.Rows.Count > 0)
            {
                if (sqlQuery.ToUpper().IndexOf("WHERE") == -1)
                {
                    sqlQuery += " WHERE " + sqlWhere;
                }
                else
                {
                    sqlQuery += " AND " + sqlWhere;
                }
            }
            if (GetMethod == CST_GET_SQL)
            {
                sqlQuery += " " + GroupSql + " ";
            }

            // Paging needs both PageNo and PageSize. Every paged form puts SortField inside an
            // ORDER BY, so paged requests need a sort field. Other database types get neither
            // paging nor ordering in this branch.
            if ((PageNo != 0) && (PageSize != 0))
            {
                if (dbType == DBType.Oracle)
                {
                    string sqlFormat = @" SELECT *
                        FROM 
                        (
                        SELECT ROWNUM RN,T1.*
                        FROM ({2} ORDER BY {3}) T1 WHERE ROWNUM <= {0}*{1} 
                        ) TR
                        WHERE TR.RN > ({0}-1)*{1}";
                    // Example with page 3 and size 20: the inner query keeps ROWNUM <= 60 and the
                    // outer one keeps RN > 40, giving rows 41 to 60. The RN column is part of the
                    // returned rows.
                    sqlQuery = string.Format(sqlFormat, PageNo, PageSize, sqlQuery, SortField);
                }
                else if (dbType == DBType.MSSQL)
                {
                    string sqlFormat = @"SELECT TOP {1} *
                    FROM(SELECT  ROW_NUMBER() OVER(ORDER BY {3}) AS RN, T.* FROM ({2}) T ) TR
                    WHERE RN > (({0} - 1) * {1})";
                    // With page 3 and size 20, ROW_NUMBER keeps RN > 40 and TOP 20 caps the result
                    // at row 60. RN is returned as an extra column.
                    sqlQuery = string.Format(sqlFormat, PageNo, PageSize, sqlQuery, SortField);
                }
                else if (dbType == DBType.MySQL)
                {
                    // With page 3 and size 20, this appends LIMIT 40, 20, because MySQL takes a
                    // zero-based offset and then a count.
                    int beginIndex = (PageNo - 1) * (PageSize);
                    string sqlFormat = string.Format(" ORDER BY {2} LIMIT {0}, {1}", beginIndex, PageSize, SortField);
                    sqlQuery += sqlFormat;
                }
            }
            else
            { if (!string.IsNullOrEmpty(SortField)) { sqlQuery += " ORDER BY " + SortField; } }
            if (_IsRecQuerySql == "1")
            {
                WriteLog(sqlQuery, "QueryData", "Query");
            }
            return sqlQuery;
        }

        #endregion Common

        #region WebService

        /// <summary>
        /// 查询获取总记录数
        /// </summary>
        public int GetQueryTotQty()
        {
            // Opens its own connection from the configured settings and reads CNT from the first
            // row of the count query; an empty result gives 0. The using block disposes the
            // connection even when the query throws.
            int totQty = 0;
            ConfigDbConn(string.Empty, string.Empty);
            DataSet ds = new DataSet();

            using (IDataAccess ada = DbFactory.GetDbAccess(_DbType, _DbConn))
            {
                ada.Open(true);
                ada.Query(ds, "DATA_CNT", GetSelectCnt(ada.DBType), (object[])null);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    totQty = Convert.ToInt32(ds.Tables[0].Rows[0]["CNT"]);
                }
            }
            return totQty; ;
        }


        /// <summary>
        /// 查询用DataSet
        /// </summary>
        /// <returns></returns>
        public String Query()
        {
            // The result is indented JSON in which each table becomes a property holding an array
            // of row objects (DATA_LIST, and FILE_LIST when it is returned). Date values are
            // written in the form yyyy-MM-dd HH:mm:ss.
            string returnStr = string.Empty;
            DataSet ds = QueryDatSet();

            Newtonsoft.Json.Converters.IsoDateTimeConverter timeConverter = new Newtonsoft.Json.Converters.IsoDateTimeConverter();
            timeConverter.DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            returnStr = JsonConvert.SerializeObject(ds, Newtonsoft.Json.Formatting.Indented, timeConverter);

            return returnStr;
        }

        /// <summary>
        /// 查询用DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet QueryDatSet()
        {
            // Builds the SELECT first and, when EXPORT_FIELD is present, wraps it. The request
            // must have been loaded in read mode, because GetSelectSql reads the filter table and
            // GET_* fields.
            ConfigDbConn(string.Empty, string.Empty);
            DataSet ds = new DataSet();

            using (IDataAccess ada = DbFactory.GetDbAccess(_DbType, _DbConn))
            {
                ada.Open(true);
                string sqlQuery = GetSelectSql(ada.DBType);

                //重组SQL，按导出字段的顺序进行返回，并替换字段名为TITLE名
                if (DsDataSource.Tables.Contains(TB_EXPORT_FIELD))
                {
                    DtExport = DsDataSource.Tables[TB_EXPORT_FIELD];
                    string sqlField = string.Empty;
                    // Each export row adds one column in table order, aliased to FIELD_TITLE or,
                    // when that is empty, to LANG_CODE. For example, NAME with title "Name" on
                    // MySQL becomes NAME as `Name`.
                    foreach (System.Data.DataRow drFilter in DtExport.Rows)
                    {
                        string filterField = TWays.Utils.ToString(drFilter["FIELD_NAME"]);
                        string fieldTitle = TWays.Utils.ToString(drFilter["FIELD_TITLE"]);
                        string langCode = TWays.Utils.ToString(drFilter["LANG_CODE"]);

                        if (string.IsNullOrEmpty(fieldTitle))
                        {
                            fieldTitle = langCode;
                        }

                        CheckSqlName(filterField, "");
                        sqlField += filterField + " as " + QuoteSqlAlias(fieldTitle, ada.DBType) + ",";
                    }

                    if (sqlField.Length > 0)
                    {
                        sqlField = sqlField.Substring(0, sqlField.Length - 1);
                    }

                    // The wrap happens after paging, so the export keeps the page limits and only
                    // renames and reorders the columns.
                    sqlQuery = "SELECT " + sqlField + " FROM (" + sqlQuery + ") T";
                }

                // Results always land in a table named DATA_LIST; QueryDatSet and the structure
                // block below rely on that name.
                ada.Query(ds, "DATA_LIST", sqlQuery, (object[])null);
            }

            #region Add 返回表结构(表名,字段名,属性,最大长度)

            if (RetTabStruct)
            {
                // FILE_LIST gets one row per DATA_LIST column with its name, caption, .NET type
                // name and MaxLength, which DataColumn reports as -1 when no length is set. Paged
                // Oracle and SQL Server results include the RN column here too.
                DataTable dt3 = new DataTable("FILE_LIST");
                dt3.Columns.Add("FIELD_NAME");
                dt3.Columns.Add("CAPTION");
                dt3.Columns.Add("DATA_TYPE");
                dt3.Columns.Add("MAX_LENGTH");

                for (int iTemp = 0; iTemp <= ds.Tables["DATA_LIST"].Columns.Count - 1; iTemp++)
                {
                    DataColumn dc = ds.Tables["DATA_LIST"].Columns[iTemp];
                    DataRow dr = dt3.NewRow();
                    dr["FIELD_NAME"] = dc.ColumnName;
                    dr["CAPTION"] = dc.Caption;
                    dr["DATA_TYPE"] = dc.DataType.Name;
                    dr["MAX_LENGTH"] = dc.MaxLength.ToString();
                    dt3.Rows.Add(dr);
                }
                ds.Tables.Add(dt3);
            }

            #endregion Add 返回表结构(表名,字段名,属性,最大长度)

            return ds;
        }

        #region Save

        private string InsertSql(DBType dbType)
        {

            // The INSERT text depends only on the columns, so it is built once and reused for
            // every row. Save, Delete and DeleteAndSave clear the cache; calling RunInsert
            // directly reuses whatever text is still cached.
            if (string.IsNullOrEmpty(sqlInsert))
            { sqlInsert = GetInsertSql(dbType); }
            return sqlInsert;
        }

        private string GetInsertSql(DBType dbType)
        {
            CheckPostNames();
            System.Text.StringBuilder sqlInsert = new StringBuilder();
            System.Text.StringBuilder sqlValues = new StringBuilder();


            int iPara = 1;
            sqlInsert.Append("INSERT INTO ");
            sqlInsert.Append(TableName);
            sqlInsert.Append(" (");
            sqlValues.Append(") VALUES (");

            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                System.Data.DataColumn drColumn = DtContext.Columns[i];
                sqlInsert.Append(drColumn.ColumnName);
                sqlInsert.Append(",");
                if (dbType == DBType.Oracle)
                {
                    // Dates travel as text (see GetInsertParams), so each database wraps its
                    // DateTime placeholders in a conversion whose mask matches that text format.
                    if (drColumn.DataType.ToString() == "System.DateTime")
                    {
                        sqlValues.Append("To_Date(:");
                        sqlValues.Append(iPara.ToString());
                        sqlValues.Append(",'YYYY-MM-DD HH24:MI:SS'),");
                    }
                    else
                    {
                        sqlValues.Append(":");
                        sqlValues.Append(iPara.ToString());
                        sqlValues.Append(",");
                    }
                }
                else if (dbType == DBType.MSSQL)
                {
                    if (drColumn.DataType.ToString() == "System.DateTime")
                    {
                        sqlValues.Append("CAST(@");
                        sqlValues.Append(iPara.ToString());
                        sqlValues.Append(" AS DATETIME),");
                    }
                    else
                    {
                        sqlValues.Append("@");
                        sqlValues.Append(iPara.ToString());
                        sqlValues.Append(",");
                    }
                }
                else if (dbType == DBType.MySQL)
                {
                    if (drColumn.DataType.ToString() == "System.DateTime")
                    {
                        sqlValues.Append("str_to_date(?");
                        sqlValues.Append(iPara.ToString());
                        sqlValues.Append(",'%Y-%m-%d %H:%i:%s'),");
                    }
                    else
                    {
                        sqlValues.Append("?");
                        sqlValues.Append(iPara.ToString());
                        sqlValues.Append(",");
                    }
                }
                iPara += 1;
            }

            // Only on Oracle, and only when the rows do not carry the key, the key is filled from
            // the sequence named in SeqCode. NEXTVAL is not a parameter, so the numbering for
            // CREATE_BY is unchanged.
            if (dbType == DBType.Oracle)
            {
                if (!DtContext.Columns.Contains(PrimaryKey))
                {
                    if (!string.IsNullOrEmpty(SeqCode))
                    {
                        sqlInsert.Append(PrimaryKey);
                        sqlInsert.Append(",");
                        sqlValues.Append(SeqCode + ".NEXTVAL");
                        sqlValues.Append(",");
                    }
                }
            }
            sqlInsert.Append("CREATE_BY");
            sqlInsert.Append(",");
            // iPara is now one past the last column, which matches GetInsertParams adding the
            // UPDATE_BY value twice after the column values.
            sqlValues.Append(ParamName(dbType, iPara));
            sqlValues.Append(",");
            sqlInsert.Append(COL_UPDATE_BY);
            sqlInsert.Append(",");
            sqlValues.Append(ParamName(dbType, iPara + 1));
            sqlValues.Append(",");

            sqlInsert.Append("CREATE_DATE");
            sqlInsert.Append(",");
            if (dbType == DBType.Oracle)
            {
                sqlValues.Append("SYSDATE");
                sqlValues.Append(",");
            }
            else if (dbType == DBType.MSSQL)
            {
                sqlValues.Append("GETDATE()");
                sqlValues.Append(",");
            }
            else if (dbType == DBType.MySQL)
            {
                sqlValues.Append("SYSDATE()");
                sqlValues.Append(",");
            }

            sqlInsert.Append("UPDATE_DATE");
            sqlInsert.Append(",");
            if (dbType == DBType.Oracle)
            {
                sqlValues.Append("SYSDATE");
                sqlValues.Append(",");
            }
            else if (dbType == DBType.MSSQL)
            {
                sqlValues.Append("GETDATE()");
                sqlValues.Append(",");
            }
            else if (dbType == DBType.MySQL)
            {
                sqlValues.Append("SYSDATE()");
                sqlValues.Append(",");
            }

            // Each builder ends with a comma, and removing it here lets every step above append
            // its comma without special-casing the last one.
            sqlInsert.Remove(sqlInsert.Length - 1, 1);
            sqlValues.Remove(sqlValues.Length - 1, 1);
            sqlValues.Append(")");
            return sqlInsert.ToString() + sqlValues.ToString();
        }

        /// <summary>
        /// Returns one value per DtContext column in the same order as GetInsertSql, then the
        /// header UPDATE_BY twice, so the count always equals the number of placeholders. An empty
        /// or DBNull date is sent as "". Other dates are formatted to match that database's
        /// conversion mask; SQL Server also gets milliseconds.
        /// </summary>
        private object[] GetInsertParams(DataRow drNew, DBType dbType)
        {
            ArrayList paramList = new ArrayList();

            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                System.Data.DataColumn drColumn = DtContext.Columns[i];
                if (drColumn.DataType.ToString() == "System.DateTime")
                {
                    if (drNew[drColumn.ColumnName].ToString().Length == 0)
                    {
                        paramList.Add(System.String.Empty);
                    }
                    else
                    {
                        if (dbType == DBType.Oracle)
                        {
                            paramList.Add(((System.DateTime)drNew[drColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss"));
                        }
                        else if (dbType == DBType.MSSQL)
                        {
                            paramList.Add(((System.DateTime)drNew[drColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss.fff"));
                        }
                        else if (dbType == DBType.MySQL)
                        {
                            //OK-1:yyyy-MM-dd HH:mm:ss.fff str_to_date(8,'%Y-%m-%d %H:%i:%s.%f')
                            //OK-2:yyyy-MM-dd HH:mm:ss str_to_date(8,'%Y-%m-%d %H:%i:%s')
                            paramList.Add(((System.DateTime)drNew[drColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss"));
                        }
                    }
                }
                else
                { paramList.Add(drNew[drColumn.ColumnName].ToString()); }
            }
            paramList.Add(DrHead[COL_UPDATE_BY].ToString());
            paramList.Add(DrHead[COL_UPDATE_BY].ToString());
            return paramList.ToArray();
        }

        #endregion Save

        #region Delete

        /// <summary>
        /// Returns the values in placeholder order, followed by the DELETE text as the last
        /// element; RunDelete relies on that layout. An unrecognized database type gets an empty
        /// list.
        /// </summary>
        private ArrayList GetDeleteSql(DataRow drDelete, DBType dbType)
        {
            CheckPostNames();
            if (dbType == DBType.Oracle)
            {
                return GetOracleDeleteSql(drDelete);
            }
            else if (dbType == DBType.MSSQL)
            {
                return GetSqlDeleteSql(drDelete);
            }
            else if (dbType == DBType.MySQL)
            {
                return GetSqlDeleteMySql(drDelete);
            }
            else
                return new ArrayList();
        }

        /// <summary>
        /// The WHERE clause matches every column of the row, not only the key, so a row whose
        /// stored values have since changed matches nothing. An empty string value matches NULL or
        /// '', other empty values match IS NULL, and neither uses a placeholder. For example, ID=5
        /// with an empty NOTE gives DELETE T WHERE ID=:1 and (NOTE is null or NOTE='') with ["5"].
        /// </summary>
        private ArrayList GetOracleDeleteSql(DataRow drDelete)
        {
            StringBuilder sqlString = new StringBuilder();
            ArrayList paramList = new ArrayList();

            int iPara = 1;
            sqlString.Append("DELETE ");
            sqlString.Append(TableName);
            sqlString.Append(" WHERE ");

            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                System.Data.DataColumn drColumn = DtContext.Columns[i];
                if (drDelete[drColumn.ColumnName].ToString().Length == 0)
                {
                    if (drColumn.DataType.ToString() == "System.String")
                    {
                        sqlString.Append("(");
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append(" is null or ");
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("='') and ");
                    }
                    else
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append(" is null and ");
                    }
                }
                else if (drColumn.DataType.ToString() == "System.DateTime")
                {
                    sqlString.Append(drColumn.ColumnName);
                    sqlString.Append("=To_Date(:");
                    sqlString.Append(iPara.ToString());
                    sqlString.Append(",'YYYY-MM-DD HH24:MI:SS') and ");
                    iPara += 1;
                    paramList.Add(((System.DateTime)drDelete[drColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss"));
                }
                else
                {
                    sqlString.Append(drColumn.ColumnName);
                    sqlString.Append("=:");
                    sqlString.Append(iPara.ToString());
                    sqlString.Append(" and ");
                    iPara += 1;
                    paramList.Add(drDelete[drColumn.ColumnName].ToString());
                }
            }

            // Dropping the last four characters removes the trailing "and ", leaving a harmless
            // space.
            paramList.Add(sqlString.ToString().Substring(0, sqlString.Length - 4));
            return paramList;
        }

        private ArrayList GetSqlDeleteSql(DataRow drDelete)
        {
            StringBuilder sqlString = new StringBuilder();
            ArrayList paramList = new ArrayList();

            int iPara = 1;
            sqlString.Append("DELETE ");
            sqlString.Append(TableName);
            sqlString.Append(" WHERE ");

            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                System.Data.DataColumn drColumn = DtContext.Columns[i];
                if (drDelete[drColumn.ColumnName].ToString().Length == 0)
                {
                    if (drColumn.DataType.ToString() == "System.String")
                    {
                        sqlString.Append("(");
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append(" is null or ");
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("='') and ");
                    }
                    else
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append(" is null and ");
                    }
                }
                else if (drColumn.DataType.ToString() == "System.DateTime")
                {
                    sqlString.Append(drColumn.ColumnName);
                    sqlString.Append("=@");
                    sqlString.Append(iPara.ToString());
                    sqlString.Append(" and ");
                    iPara += 1;
                    paramList.Add(((System.DateTime)drDelete[drColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss.fff"));
                }
                else
                {
                    sqlString.Append(drColumn.ColumnName);
                    sqlString.Append("=@");
                    sqlString.Append(iPara.ToString());
                    sqlString.Append(" and ");
                    iPara += 1;
                    paramList.Add(drDelete[drColumn.ColumnName].ToString());
                }
            }

            paramList.Add(sqlString.ToString().Substring(0, sqlString.Length - 4));
            return paramList;
        }

        /// <summary>
        /// Same shape again, with DELETE FROM, ?n placeholders and str_to_date on dates, which are
        /// sent without fractions.
        /// </summary>
        private ArrayList GetSqlDeleteMySql(DataRow drDelete)
        {
            StringBuilder sqlString = new StringBuilder();
            ArrayList paramList = new ArrayList();

            int iPara = 1;
            sqlString.Append("DELETE FROM ");
            sqlString.Append(TableName);
            sqlString.Append(" WHERE ");

            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                System.Data.DataColumn drColumn = DtContext.Columns[i];
                if (drDelete[drColumn.ColumnName].ToString().Length == 0)
                {
                    if (drColumn.DataType.ToString() == "System.String")
                    {
                        sqlString.Append("(");
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append(" is null or ");
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("='') and ");
                    }
                    else
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append(" is null and ");
                    }
                }
                else if (drColumn.DataType.ToString() == "System.DateTime")
                {
                    sqlString.Append(drColumn.ColumnName);
                    sqlString.Append("=str_to_date(?");
                    sqlString.Append(iPara.ToString());
                    sqlString.Append(",'%Y-%m-%d %H:%i:%s') and ");
                    iPara += 1;
                    paramList.Add(((System.DateTime)drDelete[drColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss"));
                }
                else
                {
                    sqlString.Append(drColumn.ColumnName);
                    sqlString.Append("=?");
                    sqlString.Append(iPara.ToString());
                    sqlString.Append(" and ");
                    iPara += 1;
                    paramList.Add(drDelete[drColumn.ColumnName].ToString());
                }
            }

            paramList.Add(sqlString.ToString().Substring(0, sqlString.Length - 4));
            return paramList;
        }

        #endregion Delete

        #region Update

        /// <summary>
        /// Returns the SET values, then the key values, then the UPDATE text as the last element.
        /// An unrecognized database type gets an empty list.
        /// </summary>
        private ArrayList GetUpdataSql(DataRow drUpdate, DBType dbType)
        {
            CheckPostNames();
            if (dbType == DBType.Oracle)
            {
                return GetOracleUpdateSql(drUpdate);
            }
            else if (dbType == DBType.MSSQL)
            {
                return GetSqlUpdateSql(drUpdate);
            }
            else if (dbType == DBType.MySQL)
            {
                return GetMySqlUpdateSql(drUpdate);
            }
            else
                return new ArrayList();
        }

        /// <summary>
        /// Sets every column except PrimaryKey (exact, case-sensitive name match); an empty value
        /// becomes =null with no placeholder. For example, ID=7 as the key, NAME "x" and an empty
        /// MEMO give UPDATE T SET NAME=:1,MEMO=null,UPDATE_BY=:2,UPDATE_DATE=SYSDATE WHERE ID=:3
        /// with ["x", user, "7"].
        /// </summary>
        private ArrayList GetOracleUpdateSql(DataRow drUpdate)
        {
            StringBuilder sqlString = new StringBuilder();
            StringBuilder sqlWhere = new StringBuilder();
            ArrayList paramList = new ArrayList();
            ArrayList paramListWhere = new ArrayList();

            int iPara = 1;
            int iParaWhere = 0;

            sqlString.Append("UPDATE ");
            sqlString.Append(TableName);
            sqlString.Append(" SET ");

            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                System.Data.DataColumn drColumn = DtContext.Columns[i];
                if (drColumn.ColumnName != PrimaryKey)
                {
                    if (drUpdate[drColumn.ColumnName].ToString().Length == 0)
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("=null,");
                    }
                    else if (drColumn.DataType.ToString() == "System.DateTime")
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("=To_Date(:");
                        sqlString.Append(iPara.ToString());
                        sqlString.Append(",'YYYY-MM-DD HH24:MI:SS'),");

                        paramList.Add(((System.DateTime)drUpdate[drColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss"));
                        iPara++;
                    }
                    else
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("=:");
                        sqlString.Append(iPara.ToString());
                        sqlString.Append(",");
                        paramList.Add(drUpdate[drColumn.ColumnName].ToString());
                        iPara++;
                    }
                }
            }
            sqlString.Append("UPDATE_BY=:" + iPara.ToString());
            paramList.Add(DrHead[COL_UPDATE_BY].ToString());
            iPara++;
            sqlString.Append(",");
            sqlString.Append("UPDATE_DATE=SYSDATE");
            sqlString.Append(",");

            // Key placeholders continue the numbering after UPDATE_BY. PrimaryKey must be one of
            // DtContext's columns, or the Substring on the empty WHERE builder throws.
            iParaWhere = iPara;
            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                DataColumn drColumn = DtContext.Columns[i];
                if (drColumn.ColumnName == PrimaryKey)
                {
                    sqlWhere.Append(drColumn.ColumnName);
                    sqlWhere.Append("=:");
                    sqlWhere.Append(iParaWhere.ToString());
                    sqlWhere.Append(" and ");

                    paramListWhere.Add(drUpdate[drColumn.ColumnName].ToString());
                    iParaWhere += 1;
                }
            }

            // The key values are appended after the SET values, so the list order follows the
            // placeholder numbers.
            paramList.AddRange(paramListWhere);

            paramList.Add(sqlString.Remove(sqlString.Length - 1, 1)?.ToString() +
                " WHERE " + sqlWhere.ToString().Substring(0, sqlWhere.Length - 4));

            return paramList;
        }

        private ArrayList GetSqlUpdateSql(DataRow drUpdate)
        {
            StringBuilder sqlString = new StringBuilder();
            StringBuilder sqlWhere = new StringBuilder();
            ArrayList paramList = new ArrayList();
            ArrayList paramListWhere = new ArrayList();

            int iPara = 1;
            int iParaWhere = 0;

            sqlString.Append("UPDATE ");
            sqlString.Append(TableName);
            sqlString.Append(" SET ");

            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                System.Data.DataColumn drColumn = DtContext.Columns[i];
                if (drColumn.ColumnName != PrimaryKey)
                {
                    if (drUpdate[drColumn.ColumnName].ToString().Length == 0)
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("=null,");
                    }
                    else if (drColumn.DataType.ToString() == "System.DateTime")
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("=@");
                        sqlString.Append(iPara.ToString());
                        sqlString.Append(",");

                        paramList.Add(((System.DateTime)drUpdate[drColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss.fff"));
                        iPara++;
                    }
                    else
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("=@");
                        sqlString.Append(iPara.ToString());
                        sqlString.Append(",");
                        paramList.Add(drUpdate[drColumn.ColumnName].ToString());
                        iPara++;
                    }
                }
            }
            sqlString.Append("UPDATE_BY=@" + iPara.ToString());
            paramList.Add(DrHead[COL_UPDATE_BY].ToString());
            iPara++;
            sqlString.Append(",");
            sqlString.Append("UPDATE_DATE=GETDATE()");
            sqlString.Append(",");

            iParaWhere = iPara;
            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                DataColumn drColumn = DtContext.Columns[i];
                if (drColumn.ColumnName == PrimaryKey)
                {
                    sqlWhere.Append(drColumn.ColumnName);
                    sqlWhere.Append("=@");
                    sqlWhere.Append(iParaWhere.ToString());
                    sqlWhere.Append(" and ");

                    paramListWhere.Add(drUpdate[drColumn.ColumnName].ToString());
                    iParaWhere += 1;
                }
            }

            paramList.AddRange(paramListWhere);

            paramList.Add(sqlString.Remove(sqlString.Length - 1, 1)?.ToString() +
                " WHERE " + sqlWhere.ToString().Substring(0, sqlWhere.Length - 4));

            return paramList;
        }

        /// <summary>
        /// MySQL form: ?n placeholders, str_to_date around date values sent without fractions, and
        /// SYSDATE() for UPDATE_DATE.
        /// </summary>
        private ArrayList GetMySqlUpdateSql(DataRow drUpdate)
        {
            StringBuilder sqlString = new StringBuilder();
            StringBuilder sqlWhere = new StringBuilder();
            ArrayList paramList = new ArrayList();
            ArrayList paramListWhere = new ArrayList();

            int iPara = 1;
            int iParaWhere = 0;

            sqlString.Append("UPDATE ");
            sqlString.Append(TableName);
            sqlString.Append(" SET ");

            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                System.Data.DataColumn drColumn = DtContext.Columns[i];
                if (drColumn.ColumnName != PrimaryKey)
                {
                    if (drUpdate[drColumn.ColumnName].ToString().Length == 0)
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("=null,");
                    }
                    else if (drColumn.DataType.ToString() == "System.DateTime")
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("=str_to_date(?");
                        sqlString.Append(iPara.ToString());
                        sqlString.Append(",'%Y-%m-%d %H:%i:%s'),");

                        paramList.Add(((System.DateTime)drUpdate[drColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss"));
                        iPara++;
                    }
                    else
                    {
                        sqlString.Append(drColumn.ColumnName);
                        sqlString.Append("=?");
                        sqlString.Append(iPara.ToString());
                        sqlString.Append(",");
                        paramList.Add(drUpdate[drColumn.ColumnName].ToString());
                        iPara++;
                    }
                }
            }
            sqlString.Append("UPDATE_BY=?" + iPara.ToString());
            paramList.Add(DrHead[COL_UPDATE_BY].ToString());
            iPara++;
            sqlString.Append(",");
            sqlString.Append("UPDATE_DATE=SYSDATE()");
            sqlString.Append(",");

            iParaWhere = iPara;
            for (int i = 0; i <= DtContext.Columns.Count - 1; i++)
            {
                DataColumn drColumn = DtContext.Columns[i];
                if (drColumn.ColumnName == PrimaryKey)
                {
                    sqlWhere.Append(drColumn.ColumnName);
                    sqlWhere.Append("=?");
                    sqlWhere.Append(iParaWhere.ToString());
                    sqlWhere.Append(" and ");

                    paramListWhere.Add(drUpdate[drColumn.ColumnName].ToString());
                    iParaWhere += 1;
                }
            }

            paramList.AddRange(paramListWhere);

            paramList.Add(sqlString.Remove(sqlString.Length - 1, 1)?.ToString() +
                " WHERE " + sqlWhere.ToString().Substring(0, sqlWhere.Length - 4));

            return paramList;
        }

        #endregion Update

        /// <summary>
        /// Cache for InsertSql. It is reset only by the three entry methods below.
        /// </summary>
        private string sqlInsert = string.Empty;

        /// <summary>
        /// 删除方法（RunDelete本身不带却日志；DeleteAndSave带却日志；未使用Save方法保存日志;）
        /// </summary>
        /// <param name="ada"></param>
        /// <returns></returns>
        public int Delete(IDataAccess ada)
        {
            // Returns 0 unless PostMethod is 3. The isHit check is not used here, so changed rows
            // are simply not deleted.
            sqlInsert = string.Empty;
            int iRet1 = 0;//删除返回影响行数（保存返回影响行数）；删除0，0，保存3，0；如果需要影响返回影响行数请使用DeleteAndSave方法
            iRet1 += RunDelete(ada);
            return iRet1;
        }

        /// <summary>
        /// 保存方法（RunDelete本身不带却日志；DeleteAndSave带却日志；未使用Save方法保存日志;）
        /// </summary>
        /// <param name="ada"></param>
        /// <returns></returns>
        public int Save(IDataAccess ada)
        {
            // Update runs before insert, but PostMethod holds one value, so at most one of them
            // does any work and the total comes from that one.
            sqlInsert = string.Empty;
            int iRet1 = 0;//删除返回影响行数（保存返回影响行数）；删除0，0，保存3，0；如果需要影响返回影响行数请使用DeleteAndSave方法
            iRet1 += RunUpdate(ada);
            iRet1 += RunInsert(ada);
            return iRet1;
        }

        /// <summary>
        /// 删除和保存方法（Save方法未考虑删除！）
        /// </summary>
        /// <param name="ada"></param>
        /// <returns></returns>
        public int DeleteAndSave(IDataAccess ada)
        {
            // Runs all three operations, but only the one whose code matches PostMethod executes,
            // so the order matters only for readability.
            sqlInsert = string.Empty;
            int iRet1 = 0;
            iRet1 += RunDelete(ada);
            iRet1 += RunUpdate(ada);
            iRet1 += RunInsert(ada);

            return iRet1;
        }

        #region WebMethod

        /// <summary>
        /// 执行Delete
        /// </summary>
        /// <param name="ada"></param>
        public int RunDelete(IDataAccess ada)
        {
            // Runs without the count check, so rows that no longer match are skipped silently.
            return RunDelete(ada, false);
        }

        /// <summary>
        /// 执行Delete
        /// </summary>
        /// <param name="ada"></param>
        /// <param name="isHit">是否匹配提示</param>
        public int RunDelete(IDataAccess ada, bool isHit)
        {
            // Builds one statement and one parameter array per row and runs them all in a single
            // Execute call. When isHit is true and the returned total differs from the statement
            // count (for example, 3 rows but 2 matched), it throws. The throw comes after Execute
            // has run.
            const int CST_POST_DELETE = 3;
            if (PostMethod == CST_POST_DELETE)
            {
                ArrayList sqlDeleteList = new ArrayList();
                ArrayList paramListDeleteList = new ArrayList();
                foreach (DataRow drDelete in DtContext.Rows)
                {
                    ArrayList oneRowList = GetDeleteSql(drDelete, ada.DBType);
                    // Takes the SQL from the end of the builder's list and leaves only the
                    // parameters; every element is a string, so the typed ToArray succeeds.
                    sqlDeleteList.Add(oneRowList[oneRowList.Count - 1].ToString());

                    oneRowList.RemoveAt(oneRowList.Count - 1);
                    paramListDeleteList.Add(oneRowList.ToArray(typeof(string)));
                }

                string[] sqlDelete = (string[])sqlDeleteList.ToArray(typeof(string));
                string[][] paramListDelete = (string[][])paramListDeleteList.ToArray(typeof(string[]));


                if (_IsRecExecSql == "1")
                {
                    //记录写日志sql
                    for (int i = 0; i < sqlDelete.Length; i++)
                    {
                        this.WriteLog(sqlDelete[i], "ExecData", "Save");
                        this.WriteLog(JsonConvert.SerializeObject(paramListDelete[i]), "ExecData", "Save");
                    }
                }

                int iRet1 = 0;
                iRet1 = ada.Execute(sqlDelete, paramListDelete);
                if (isHit)
                {
                    if (iRet1 != sqlDelete.Length)
                    { throw (new Exception(MSG_DELETE_FAIL)); }
                }


                //记录日志，写数据库里面
                if (IsRecLog)
                {
                    for (int i = 0; i < sqlDelete.Length; i++)
                    {
                        DataUtils.InsertApiRecLog(ada, "delete", ApiServiceType, sqlDelete[i], JsonConvert.SerializeObject(paramListDelete[i]), ApiGuidCode, ApiKey, DrHead[COL_UPDATE_BY].ToString());
                    }
                }

                return iRet1;
            }
            else
                return 0;
        }

        /// <summary>
        /// 执行Update
        /// </summary>
        /// <param name="ada"></param>
        public int RunUpdate(IDataAccess ada)
        {
            // Runs without the count check.
            return RunUpdate(ada, false);
        }

        /// <summary>
        /// 执行Update
        /// </summary>
        /// <param name="ada"></param>
        public int RunUpdate(IDataAccess ada, bool isHit)
        {
            // The WHERE clause covers only the key, so the isHit count check detects rows whose
            // key no longer exists.
            const int CST_POST_MODIFY = 2;
            if (PostMethod == CST_POST_MODIFY)
            {
                ArrayList sqlUpdateList = new ArrayList();
                ArrayList paramListUpdateList = new ArrayList();
                foreach (DataRow drUpdate in DtContext.Rows)
                {
                    ArrayList oneRowList = GetUpdataSql(drUpdate, ada.DBType);
                    sqlUpdateList.Add(oneRowList[oneRowList.Count - 1].ToString());

                    oneRowList.RemoveAt(oneRowList.Count - 1);
                    paramListUpdateList.Add(oneRowList.ToArray(typeof(string)));

                }
                string[] sqlUpdate = (string[])sqlUpdateList.ToArray(typeof(string));
                string[][] paramListUpdate = (string[][])paramListUpdateList.ToArray(typeof(string[]));

                if (_IsRecExecSql == "1")
                {
                    //记录写日志sql
                    for (int i = 0; i < sqlUpdate.Length; i++)
                    {
                        this.WriteLog(sqlUpdate[i], "ExecData", "Save");
                        this.WriteLog(JsonConvert.SerializeObject(paramListUpdate[i]), "ExecData", "Save");
                    }
                }

                int iRet1 = 0;
                iRet1 = ada.Execute(sqlUpdate, paramListUpdate);
                if (isHit)
                {
                    if (iRet1 != sqlUpdate.Length)
                    { throw (new Exception(MSG_UPDATE_FAIL)); }
                }

                //记录日志，写数据库里面
                if (IsRecLog)
                {
                    for (int i = 0; i < sqlUpdate.Length; i++)
                    {
                        DataUtils.InsertApiRecLog(ada, "update", ApiServiceType, sqlUpdate[i], JsonConvert.SerializeObject(paramListUpdate[i]), ApiGuidCode, ApiKey, DrHead[COL_UPDATE_BY].ToString());
                    }
                }
                return iRet1;
            }
            else
                return 0;
        }

        /// <summary>
        /// 执行Insert
        /// </summary>
        /// <param name="ada"></param>
        public int RunInsert(IDataAccess ada)
        {
            // Uses the cached INSERT text for every row and runs a separate Execute per row,
            // adding up the returned counts. No count check is made, and each row is logged to the
            // database right after it executes.
            const int CST_POST_ADD = 1;
            if (PostMethod == CST_POST_ADD)
            {
                int iRet1 = 0;
                string sqlSave = InsertSql(ada.DBType);
                foreach (DataRow drNew in DtContext.Rows)
                {
                    object[] paramListSave = GetInsertParams(drNew, ada.DBType);
                    if (_IsRecExecSql == "1")
                    {
                        //记录写日志sql
                        this.WriteLog(sqlSave, "ExecData", "Save");
                        this.WriteLog(JsonConvert.SerializeObject(paramListSave), "ExecData", "Save");
                    }

                    iRet1 += ada.Execute(sqlSave, paramListSave);
                    //记录日志，写数据库里面
                    if (IsRecLog)
                    {
                        DataUtils.InsertApiRecLog(ada, "insert", ApiServiceType, sqlSave, JsonConvert.SerializeObject(paramListSave), ApiGuidCode, ApiKey, DrHead[COL_UPDATE_BY].ToString());
                    }

                }
                return iRet1;
            }
            else
                return 0;
        }

        #endregion WebMethod

        #endregion WebService

        #region IDisposable 成员

        public void Dispose()
        {
            // Disposes only the request DataSet; the table and row fields still refer to its
            // contents afterwards.
            DsDataSource.Dispose();
        }

        #endregion IDisposable 成员
    }
}
