// Stand-in for the outside TWays framework: the TWays.Data access interface, its factory and the
// static TWays.Core.DBAccess.DataAdapter. DbType ORACLE is handed on to PostgreSQL (Npgsql), with
// the few Oracle rewrites nothing else can do; Db.SqlLite to Mono's SQLite provider.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Web.Configuration;
using Npgsql;
using NpgsqlTypes;
using TWays.Core;
using TWays.Data;

namespace TWays.Data
{
    public enum DBType { Oracle, MSSQL, MySQL }

    public interface IDataAccess : IDisposable
    {
        DBType DBType { get; }
        void Open(bool BeginTransaction = false);
        void Complete();
        int Execute(string sql, params object[] args);
        int Execute(string[] sqls);
        int Execute(string[] sqls, object[][] args);
        DataSet Query(string sql, params object[] args);
        DataSet Query(DataSet ds, string tableName, string sql, params object[] args);
        DataSet Query(DataSet ds, string[] sqls, object[][] args);
        string QueryScalar(string sql, params object[] args);
        byte[] QueryLob(string sql, params object[] args);
        DataSet SpExecute(string spName);
        DataSet SpExecute(DataSet spParams);
        DataSet SpExecute(DataSet spParams, string[][] values);
    }

    public static class DbFactory
    {
        /// <summary>dbType ORACLE (the deployment's) is served by PostgreSQL here.</summary>
        public static IDataAccess GetDbAccess(string dbType, string connectionString)
        {
            if (!string.Equals(dbType, "ORACLE", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("DbType not served: " + dbType);
            return new DbAccess(new NpgsqlConnection(connectionString), true);
        }

        internal static IDataAccess GetDbAccess(Db db, string connectionString)
        {
            if (db != Db.SqlLite) return GetDbAccess("ORACLE", connectionString);
            Type sqlite = Type.GetType("Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756", true);
            return new DbAccess((DbConnection)Activator.CreateInstance(sqlite, connectionString), false);
        }

        internal static IDataAccess GetDefault()
        {
            return GetDbAccess(WebConfigurationManager.AppSettings[Constant.CONFIG_DB_TYPE_KEY],
                Utils.AESDecrypt(WebConfigurationManager.AppSettings[Constant.CONFIG_CONNECTION_KEY]));
        }
    }

    /// <summary>
    /// One connection, opened on first use. Without Open(true) each statement commits on its own and
    /// hands the connection back to the pool; Open(true) begins a transaction that Complete() commits
    /// (handing the connection back) and Dispose() rolls back.
    /// </summary>
    internal class DbAccess : IDataAccess, ISaver
    {
        private static readonly Dictionary<string, string[]> Catalog = new Dictionary<string, string[]>();
        private static readonly System.Text.RegularExpressions.Regex Merge = new System.Text.RegularExpressions.Regex(@"^\s*MERGE\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        private readonly DbConnection conn;
        private readonly bool pg;
        private DbTransaction tx;

        public DbAccess(DbConnection conn, bool pg)
        {
            this.conn = conn;
            this.pg = pg;
        }

        public DBType DBType { get { return DBType.Oracle; } }

        public void Open(bool BeginTransaction = false)
        {
            if (conn.State != ConnectionState.Open) conn.Open();
            if (BeginTransaction && tx == null) tx = conn.BeginTransaction();
        }

        public void Complete()
        {
            if (tx == null) return;
            tx.Commit();
            tx = null;
            conn.Close();
        }

        public void Dispose()
        {
            if (tx != null) tx.Rollback();
            conn.Dispose();
        }

        /// <summary>
        /// Npgsql 4.1 does not read PostgreSQL's MERGE row count, so a MERGE runs inside ways_row_count()
        /// of the schema, with its bind values written in as (untyped) literals.
        /// </summary>
        public int Execute(string sql, params object[] args)
        {
            if (pg && Merge.IsMatch(sql))
                return int.Parse(QueryScalar("select ways_row_count(:1)", OracleSql.Inline(OracleSql.Rewrite(sql), args)));
            return Run(sql, args, cmd => cmd.ExecuteNonQuery());
        }

        public int Execute(string[] sqls)
        {
            return Execute(sqls, null);
        }

        public int Execute(string[] sqls, object[][] args)
        {
            int n = 0;
            for (int i = 0; i < sqls.Length; i++) n += Execute(sqls[i], args == null ? null : args[i]);
            return n;
        }

        public DataSet Query(string sql, params object[] args)
        {
            return Query(new DataSet(), "", sql, args);
        }

        public DataSet Query(DataSet ds, string tableName, string sql, params object[] args)
        {
            return Run(sql, args, cmd =>
            {
                DbDataAdapter ada = DbProviderFactories.GetFactory(conn).CreateDataAdapter();
                ada.SelectCommand = cmd;
                DataTable dt = string.IsNullOrEmpty(tableName) ? new DataTable("Table" + (ds.Tables.Count == 0 ? "" : ds.Tables.Count.ToString()))
                    : ds.Tables.Contains(tableName) ? ds.Tables[tableName] : new DataTable(tableName);
                ada.Fill(dt);
                // PostgreSQL gives unquoted column names in lower case and Oracle in upper case,
                // so names are upper-cased to match what callers read.
                foreach (DataColumn col in dt.Columns) col.ColumnName = col.ColumnName.ToUpperInvariant();
                if (!ds.Tables.Contains(dt.TableName)) ds.Tables.Add(dt);
                return ds;
            });
        }

        public DataSet Query(DataSet ds, string[] sqls, object[][] args)
        {
            for (int i = 0; i < sqls.Length; i++) Query(ds, "", sqls[i], args == null ? null : args[i]);
            return ds;
        }

        public string QueryScalar(string sql, params object[] args)
        {
            return Run(sql, args, cmd =>
            {
                object o = cmd.ExecuteScalar();
                return o == null ? null : Utils.ToString(o);
            });
        }

        public byte[] QueryLob(string sql, params object[] args)
        {
            return Run(sql, args, cmd => cmd.ExecuteScalar() as byte[]);
        }

        public DataSet SpExecute(string spName)
        {
            // Oracle would call a procedure; here the name is a PostgreSQL function whose result
            // is read as a row set.
            return Query("select * from " + spName + "()");
        }

        /// <summary>
        /// Calls the function the table names with the IN columns of row 0 as arguments, and writes
        /// the OUT columns (ExtendedProperties DIRCTION = OUT) back into row 0 from its result row.
        /// </summary>
        public DataSet SpExecute(DataSet spParams)
        {
            DataTable dt = spParams.Tables[0];
            List<object> args = new List<object>();
            List<DataColumn> outs = new List<DataColumn>();
            foreach (DataColumn col in dt.Columns)
            {
                if ("OUT".Equals(col.ExtendedProperties["DIRCTION"])) outs.Add(col);
                else args.Add(dt.Rows[0][col]);
            }
            StringBuilder sql = new StringBuilder("select * from " + dt.TableName + "(");
            for (int i = 1; i <= args.Count; i++) sql.Append(i == 1 ? ":1" : ", :" + i);
            DataSet result = Query(sql.Append(")").ToString(), args.ToArray());
            DataTable res = result.Tables[0];
            for (int i = 0; i < outs.Count && res.Rows.Count > 0; i++) dt.Rows[0][outs[i]] = res.Rows[0][i];
            return result;
        }

        public DataSet SpExecute(DataSet spParams, string[][] values)
        {
            DataSet result = null;
            foreach (string[] row in values)
            {
                int i = 0;
                foreach (DataColumn col in spParams.Tables[0].Columns)
                    if (!"OUT".Equals(col.ExtendedProperties["DIRCTION"]) && i < row.Length) spParams.Tables[0].Rows[0][col] = row[i++];
                result = SpExecute(spParams);
            }
            return result;
        }

        /// <summary>Writes the rows by state: Added insert, Modified update and Deleted delete by the table's key.</summary>
        public int Save(DataTable table)
        {
            string name = table.TableName;
            // PostgreSQL keeps unquoted table names in lower case, so the catalog is searched by
            // lower(name).
            HashSet<string> columns = new HashSet<string>(Names("select column_name from information_schema.columns where table_schema = current_schema() and table_name = lower(:1)", name), StringComparer.OrdinalIgnoreCase);
            if (columns.Count == 0) throw new InvalidOperationException("table not found: " + name);
            string[] key = KeyOf(table);
            int n = 0;
            foreach (DataRow row in table.Rows)
            {
                List<object> args = new List<object>();
                StringBuilder sql = new StringBuilder();
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        StringBuilder values = new StringBuilder();
                        foreach (DataColumn col in table.Columns)
                        {
                            if (!columns.Contains(col.ColumnName) || row[col] is DBNull) continue;
                            args.Add(row[col]);
                            sql.Append(args.Count == 1 ? "" : ", ").Append(col.ColumnName);
                            values.Append(args.Count == 1 ? ":" : ", :").Append(args.Count);
                        }
                        sql.Insert(0, "insert into " + name + " (").Append(") values (").Append(values).Append(")");
                        break;
                    case DataRowState.Modified:
                        foreach (DataColumn col in table.Columns)
                        {
                            if (!columns.Contains(col.ColumnName) || Array.IndexOf(key, col.ColumnName.ToUpperInvariant()) >= 0) continue;
                            args.Add(row[col]);
                            sql.Append(args.Count == 1 ? "" : ", ").Append(col.ColumnName).Append(" = :").Append(args.Count);
                        }
                        sql.Insert(0, "update " + name + " set ");
                        AppendKey(sql, key, row, args);
                        break;
                    case DataRowState.Deleted:
                        sql.Append("delete from " + name);
                        AppendKey(sql, key, row, args);
                        break;
                    default:
                        continue;
                }
                n += Execute(sql.ToString(), args.ToArray());
            }
            return n;
        }

        /// <summary>The table's primary key in the database, else the DataTable's own or its entity's.</summary>
        private string[] KeyOf(DataTable table)
        {
            string[] key = Names("select kcu.column_name from information_schema.table_constraints tc join information_schema.key_column_usage kcu on kcu.constraint_name = tc.constraint_name and kcu.table_schema = tc.table_schema where tc.constraint_type = 'PRIMARY KEY' and tc.table_schema = current_schema() and tc.table_name = lower(:1) order by kcu.ordinal_position", table.TableName);
            if (key.Length > 0) return key;
            List<string> own = new List<string>();
            foreach (DataColumn col in table.Columns)
                if (Array.IndexOf(table.PrimaryKey, col) >= 0 || col.ExtendedProperties.ContainsKey("IsPrimaryKey")) own.Add(col.ColumnName.ToUpperInvariant());
            return own.ToArray();
        }

        /// <summary>The upper-case column names a catalog query gives for a table, read once per query and table.</summary>
        private string[] Names(string sql, string table)
        {
            string[] names;
            string id = sql + "|" + table.ToUpperInvariant();
            lock (Catalog) Catalog.TryGetValue(id, out names);
            if (names != null) return names;
            List<string> cols = new List<string>();
            foreach (DataRow r in Query(sql, table).Tables[0].Rows) cols.Add(((string)r[0]).ToUpperInvariant());
            names = cols.ToArray();
            lock (Catalog) Catalog[id] = names;
            return names;
        }

        private static void AppendKey(StringBuilder sql, string[] key, DataRow row, List<object> args)
        {
            if (key.Length == 0) throw new InvalidOperationException("no key for " + row.Table.TableName);
            for (int i = 0; i < key.Length; i++)
            {
                args.Add(row[key[i], DataRowVersion.Original]);
                sql.Append(i == 0 ? " where " : " and ").Append(key[i]).Append(" = :").Append(args.Count);
            }
        }

        /// <summary>
        /// Runs one statement. Inside a transaction a failed statement is rolled back alone, as
        /// Oracle does, so that the caller may go on; outside one the connection goes back to the
        /// pool when the statement is done.
        /// </summary>
        private T Run<T>(string sql, object[] args, Func<DbCommand, T> action)
        {
            Open();
            try
            {
                return Statement(sql, args, action);
            }
            finally
            {
                if (tx == null) conn.Close();
            }
        }

        private T Statement<T>(string sql, object[] args, Func<DbCommand, T> action)
        {
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.Transaction = tx;
                cmd.CommandText = pg ? OracleSql.Rewrite(args == null ? sql : OracleSql.Positional(sql, args.Length)) : sql;
                for (int i = 0; args != null && i < args.Length; i++) cmd.Parameters.Add(Parameter(cmd, i + 1, args[i]));
                // PostgreSQL refuses every later statement of a transaction once one fails, until
                // it is rolled back, unlike Oracle, which undoes only the failed statement. The
                // savepoint around each statement gives Oracle's behaviour. SQLite, and any
                // statement outside a transaction, runs as it is.
                if (tx == null || !pg) return action(cmd);
                using (DbCommand sp = conn.CreateCommand())
                {
                    sp.Transaction = tx;
                    sp.CommandText = "savepoint ways_stmt";
                    sp.ExecuteNonQuery();
                    try
                    {
                        T result = action(cmd);
                        sp.CommandText = "release savepoint ways_stmt";
                        sp.ExecuteNonQuery();
                        return result;
                    }
                    catch (DbException)
                    {
                        sp.CommandText = "rollback to savepoint ways_stmt";
                        sp.ExecuteNonQuery();
                        throw;
                    }
                }
            }
        }

        /// <summary>Bind values go untyped as text, "" as NULL and bytes as bytea, for the server to convert as Oracle does.</summary>
        private DbParameter Parameter(DbCommand cmd, int position, object value)
        {
            DbParameter p = cmd.CreateParameter();
            p.ParameterName = ":" + position;
            // Oracle stores an empty string as NULL and PostgreSQL keeps it as '', so "" is bound
            // as NULL here.
            if (value == null || value is DBNull || (value is string s && s.Length == 0)) p.Value = DBNull.Value;
            else if (value is byte[] || !pg) p.Value = value;
            else p.Value = Utils.ToString(value);
            if (pg && !(value is byte[])) ((NpgsqlParameter)p).NpgsqlDbType = NpgsqlDbType.Unknown;
            return p;
        }
    }
}

namespace TWays.Core.DBAccess
{
    /// <summary>Each call on a connection of its own: the default one, or the (Db, connection) given.</summary>
    public static class DataAdapter
    {
        private static T With<T>(Db? db, string conn, Func<IDataAccess, T> action)
        {
            using (IDataAccess ada = db == null ? DbFactory.GetDefault() : DbFactory.GetDbAccess(db.Value, conn))
                return action(ada);
        }

        public static DataSet Query(string sql, params object[] args) { return With(null, null, a => a.Query(sql, args)); }
        public static DataSet Query(string sql, Db db, string conn) { return With(db, conn, a => a.Query(sql)); }
        public static DataSet Query(string sql, object[] args, Db db, string conn) { return With(db, conn, a => a.Query(sql, args)); }
        public static DataSet Query(string table, string sql, object[] args, Db db, string conn) { return With(db, conn, a => a.Query(new DataSet(), table, sql, args)); }
        public static DataSet Query(string[] sqls, Db db, string conn) { return With(db, conn, a => a.Query(new DataSet(), sqls, null)); }
        public static DataSet Query(DataSet ds, string sql, Db db, string conn) { return With(db, conn, a => a.Query(ds, "", sql)); }
        public static DataSet Query(DataSet ds, string sql, object[] args, Db db, string conn) { return With(db, conn, a => a.Query(ds, "", sql, args)); }
        public static DataSet Query(DataSet ds, string table, string sql, object[] args, Db db, string conn) { return With(db, conn, a => a.Query(ds, table, sql, args)); }
        public static DataSet Query(DataSet ds, string[] sqls, object[][] args, Db db, string conn) { return With(db, conn, a => a.Query(ds, sqls, args)); }
        public static int Execute(string sql, params object[] args) { return With(null, null, a => a.Execute(sql, args)); }
        public static int Execute(string[] sqls) { return With(null, null, a => a.Execute(sqls)); }
        public static int Execute(string sql, Db db, string conn) { return With(db, conn, a => a.Execute(sql)); }
        public static int Execute(string sql, object[] args, Db db, string conn) { return With(db, conn, a => a.Execute(sql, args)); }
        public static int Execute(string[] sqls, Db db, string conn) { return With(db, conn, a => a.Execute(sqls)); }
        public static int Execute(string[] sqls, object[][] args, Db db, string conn) { return With(db, conn, a => a.Execute(sqls, args)); }
        public static string QueryScalar(string sql, object[] args, Db db, string conn) { return With(db, conn, a => a.QueryScalar(sql, args)); }
        public static void SpExecute(ref DataSet spParams) { DataSet ds = spParams; With(null, null, a => a.SpExecute(ds)); }
    }
}
