// Stand-in for ODP.NET: the connection, command, reader and BLOB members that
// Common.BusiManage.UploadItemPicture calls. The hand-on to PostgreSQL comes with the master-data work.
using System;
using System.Data;

namespace Oracle.DataAccess.Client
{
    public class OracleConnection : IDisposable
    {
        public OracleConnection(string connectionString) { }
        public void Open() { throw new NotSupportedException(); }
        public OracleTransaction BeginTransaction() { throw new NotSupportedException(); }
        public OracleCommand CreateCommand() { throw new NotSupportedException(); }
        public void Dispose() { }
    }

    public class OracleTransaction
    {
        public void Commit() { throw new NotSupportedException(); }
    }

    public class OracleCommand : IDisposable
    {
        public CommandType CommandType { get; set; }
        public int CommandTimeout { get; set; }
        public OracleConnection Connection { get; set; }
        public OracleTransaction Transaction { get; set; }
        public string CommandText { get; set; }
        public int ExecuteNonQuery() { throw new NotSupportedException(); }
        public OracleDataReader ExecuteReader() { throw new NotSupportedException(); }
        public void Dispose() { }
    }

    public class OracleDataReader
    {
        public bool Read() { throw new NotSupportedException(); }
        public Oracle.DataAccess.Types.OracleBlob GetOracleBlob(int i) { throw new NotSupportedException(); }
    }
}

namespace Oracle.DataAccess.Types
{
    public class OracleBlob
    {
        public void Erase() { throw new NotSupportedException(); }
        public void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
    }
}
