// Stand-in for ODP.NET: the connection, command, reader and BLOB members that
// Common.BusiManage.UploadItemPicture calls, handed on to the same PostgreSQL through the TWays data
// layer (so the client's Oracle SQL gets the same rewrites). The connection string is the service's
// decrypted one. A BLOB read through "select <col> from <table> where <cond> for update" remembers that
// row, and each Erase or Write stores the bytes back with "update <table> set <col> = :1 where <cond>".
using System;
using System.Data;
using System.Text.RegularExpressions;
using TWays.Data;

namespace Oracle.DataAccess.Client
{
    public class OracleConnection : IDisposable
    {
        internal readonly IDataAccess Access;

        public OracleConnection(string connectionString) { Access = DbFactory.GetDbAccess("ORACLE", connectionString); }
        public void Open() { Access.Open(); }
        public OracleTransaction BeginTransaction() { Access.Open(true); return new OracleTransaction(this); }
        public OracleCommand CreateCommand() { return new OracleCommand { Connection = this }; }
        public void Dispose() { Access.Dispose(); }
    }

    public class OracleTransaction
    {
        private readonly OracleConnection conn;
        internal OracleTransaction(OracleConnection conn) { this.conn = conn; }
        public void Commit() { conn.Access.Complete(); }
    }

    public class OracleCommand : IDisposable
    {
        public CommandType CommandType { get; set; }
        public int CommandTimeout { get; set; }
        public OracleConnection Connection { get; set; }
        public OracleTransaction Transaction { get; set; }
        public string CommandText { get; set; }
        public int ExecuteNonQuery() { return Connection.Access.Execute(CommandText); }
        public OracleDataReader ExecuteReader() { return new OracleDataReader(Connection.Access, CommandText); }
        public void Dispose() { }
    }

    public class OracleDataReader
    {
        private static readonly Regex Select = new Regex(@"^\s*select\s+(.+?)\s+from\s+(.+?)\s+where\s+(.+?)(\s+for\s+update\b.*)?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private readonly IDataAccess access;
        private readonly string sql;
        private readonly DataTable rows;
        private int row = -1;

        internal OracleDataReader(IDataAccess access, string sql)
        {
            this.access = access;
            this.sql = sql;
            rows = access.Query(sql).Tables[0];
        }

        public bool Read() { return ++row < rows.Rows.Count; }

        public Oracle.DataAccess.Types.OracleBlob GetOracleBlob(int i)
        {
            if (row < 0 || row >= rows.Rows.Count) throw new InvalidOperationException("No data exists for the row/column.");
            Match m = Select.Match(sql);
            if (!m.Success) throw new NotSupportedException("stand-in: a BLOB is written back only through select <col> from <table> where <cond>");
            string column = m.Groups[1].Value.Split(',')[i].Trim().Split(' ')[0];
            string update = "update " + m.Groups[2].Value + " set " + column + " = :1 where " + m.Groups[3].Value;
            return new Oracle.DataAccess.Types.OracleBlob(access, update, rows.Rows[row][i] as byte[]);
        }
    }
}

namespace Oracle.DataAccess.Types
{
    public class OracleBlob
    {
        private readonly IDataAccess access;
        private readonly string update;
        private byte[] value;
        private int position;

        internal OracleBlob(IDataAccess access, string update, byte[] value)
        {
            this.access = access;
            this.update = update;
            this.value = value ?? new byte[0];
        }

        /// <summary>As Oracle: the bytes become zeros, the length stays.</summary>
        public void Erase()
        {
            value = new byte[value.Length];
            access.Execute(update, value);
        }

        /// <summary>Writes at the current position, which moves on past the bytes written.</summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            if (position + count > value.Length) Array.Resize(ref value, position + count);
            Array.Copy(buffer, offset, value, position, count);
            position += count;
            access.Execute(update, value);
        }
    }
}
