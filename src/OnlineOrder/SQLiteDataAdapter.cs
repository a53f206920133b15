/*
 * Sends every database call in this module to one local SQLite file, result.db3 in the application
 * root, by passing SQL text and parameters to DataAdapter along with the SqlLite provider value
 * and a connection string. The file path and connection string are worked out on first use and
 * then kept in static fields for the life of the process. Callers check a table with IsExistTable
 * and build it with CreateTable from the SQLiteText scripts before they query or execute against
 * it.
 */
using System.Data;
using System.IO;
using TWays.Core.DBAccess;

namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// Every member is static, so all callers share the same cached path and connection string.
    /// </summary>
    public class SQLiteDataAdapter
    {
        /// <summary>
        /// Stays empty until DBFileName is first read; the empty string marks the path as not
        /// resolved yet.
        /// </summary>
        private static string _DBFileName = string.Empty;
        private static string _DBConnection = string.Empty;

        public static string DBConnection
        {
            get
            {
                if (string.IsNullOrEmpty(_DBConnection))
                {
                    // Built from DBFileName, so reading DBConnection first also resolves the file
                    // path; with a root of C:\site\ the result is "data source =
                    // C:\site\result.db3".
                    _DBConnection = "data source = " + DBFileName;
                }
                return _DBConnection;
            }
        }

        public static string DBFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_DBFileName))
                {
                    // The root comes from Utils.GetRootPath, which depends on whether an HTTP
                    // request is current at first access; whichever root is seen then is kept,
                    // because later reads return the cached value.
                    _DBFileName = Path.Combine(Utils.GetRootPath(), "result.db3");
                }
                return _DBFileName;
            }
        }


        #region SQLite数据库操作

        /// <summary>
        /// 判断表是否存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static bool IsExistTable(string tableName)
        {
            // Fills the table name into the sqlite_master template; for ELM_LOCAL_PROC_LOG the
            // query yields one row only when that table exists.
            string strSql = string.Format(SQLiteText.SQL_IS_EXISTS_TABLE, tableName);
            DataSet ds = DataAdapter.Query(strSql, TWays.Core.Db.SqlLite, DBConnection);
            // Expects the query to return at least one result table; any row means the table
            // exists, and an empty table gives false.
            if (ds.Tables[0].Rows.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 创建表
        /// </summary>
        /// <param name="cretabSqlText"></param>
        public static void CreateTable(string cretabSqlText)
        {
            // The SQLiteText scripts use plain CREATE TABLE, which SQLite rejects for a table that
            // already exists, so call this only after IsExistTable has returned false.
            DataAdapter.Execute(cretabSqlText, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL查询,返回字种数据
        /// </summary>
        /// <param name="SqlText"></param>
        /// <returns>返回字符串</returns>
        public static string QueryScalar(string SqlText)
        {
            // Passes null as the parameter array, so the SQL text must be complete as given.
            return DataAdapter.QueryScalar(SqlText, null, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL查询
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <param name="Params">参数</param>
        /// <returns>返回字符串</returns>
        public static string QueryScalar(string SqlText, object[] Params)
        {
            return DataAdapter.QueryScalar(SqlText, Params, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL查询
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <returns>返回DataSet</returns>
        public static DataSet Query(string SqlText)
        {
            return DataAdapter.Query(SqlText, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL查询
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <param name="Params">参数</param>
        /// <returns>返回</returns>
        public static DataSet Query(string SqlText, object[] Params)
        {
            return DataAdapter.Query(SqlText, Params, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL查询
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <param name="Params">参数</param>
        /// <param name="TableName">赋予结果集中的表格名称</param>
        /// <returns>返回DataSet</returns>
        public static DataSet Query(string TableName, string SqlText, object[] Params)
        {
            return DataAdapter.Query(TableName, SqlText, Params, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL查询
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <returns>返回数据集</returns>
        public static DataSet Query(string[] SqlText)
        {
            return DataAdapter.Query(SqlText, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL查询
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <param name="Params">参数</param>
        /// <returns>返回表格集</returns>
        public static DataSet Query(string[] SqlText, object[][] Params)
        {
            // Unlike the other array overload, this one creates a new DataSet itself and passes it
            // on, so each call starts from an empty set rather than one supplied by the caller.
            DataSet ds = new DataSet();
            return DataAdapter.Query(ds, SqlText, Params, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="dsResult">数据集</param>
        /// <param name="SqlText">SQL语句</param>
        /// <returns>返回数据集</returns>
        public static DataSet Query(DataSet dsResult, string SqlText)
        {
            // The caller's DataSet is passed straight through, which lets several calls target one
            // DataSet; what is added to it is decided by DataAdapter.
            return DataAdapter.Query(dsResult, SqlText, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="dsResult">数据集</param>
        /// <param name="SqlText">SQL语句</param>
        /// <param name="Params">参数</param>
        /// <returns>返回数据集</returns>
        public static DataSet Query(DataSet dsResult, string SqlText, object[] Params)
        {
            return DataAdapter.Query(dsResult, SqlText, Params, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="dsResult">数据集</param>
        /// <param name="SqlText">SQL语句</param>
        /// <param name="Params">参数</param>
        /// <param name="TableName">赋予结果集中的表格名称</param>
        /// <returns></returns>
        public static DataSet Query(DataSet dsResult, string TableName, string SqlText, object[] Params)
        {
            return DataAdapter.Query(dsResult, TableName, SqlText, Params, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <returns>返回影响行数</returns>
        public static int Execute(string SqlText)
        {
            return DataAdapter.Execute(SqlText, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <param name="Params">参数</param>
        /// <returns>返回影响行数</returns>
        public static int Execute(string SqlText, object[] Params)
        {
            return DataAdapter.Execute(SqlText, Params, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <returns>返回影响行数</returns>
        public static int Execute(string[] SqlText)
        {
            return DataAdapter.Execute(SqlText, TWays.Core.Db.SqlLite, DBConnection);
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SqlText">SQL语句</param>
        /// <param name="Params">参数</param>
        /// <returns>返回影响行数</returns>
        public static int Execute(string[] SqlText, object[][] Params)
        {
            return DataAdapter.Execute(SqlText, Params, TWays.Core.Db.SqlLite, DBConnection);
        }
        #endregion
    }
}
