// Stand-in for the outside TWays framework: the TWays.Core types the service uses
// (the ORM base and saver, sequences, the clock, the config key names and the file logger).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using TWays.Core.ORM;
using TWays.Data;

namespace TWays.Core
{
    public enum Db { Oracle, MySql, SqlLite, DB2, SQLServer, Local, Cloud }

    /// <summary>The AppSettings keys of the default database.</summary>
    public static class Constant
    {
        public const string CONFIG_DB_TYPE_KEY = "DbType";
        public const string CONFIG_CONNECTION_KEY = "ConnectionString";
    }

    /// <summary>The current time as "yyyy-MM-dd HH:mm:ss"; every Db reads the same clock here.</summary>
    public class SysDate
    {
        public SysDate() { }
        public SysDate(Db db) { }
        public string Value { get { return Utils.SysDate; } }
    }

    /// <summary>A database sequence of the default connection, outside any caller transaction.</summary>
    public class Sequence
    {
        private readonly string name;

        public Sequence() { }
        public Sequence(string name) { this.name = name; }

        public Sequence this[string sequenceName] { get { return new Sequence(sequenceName); } }

        public string NextValue
        {
            get
            {
                using (IDataAccess ada = DbFactory.GetDefault())
                    return ada.QueryScalar("select " + name + ".nextval from dual");
            }
        }
    }

    /// <summary>Saves the rows of a DataTable, by row state, into the table its TableName names.</summary>
    public class Entity
    {
        public Entity(DataTable table) { EntitySet = table; }

        public DataTable EntitySet { get; private set; }

        public int Save(IDataAccess ada)
        {
            return ((ISaver)ada).Save(EntitySet);
        }
    }

    /// <summary>What a data access object does for Entity.Save.</summary>
    internal interface ISaver
    {
        int Save(DataTable table);
    }

    /// <summary>Typed entity over the rows of a DataTable built from the [Table]/[Field] attributes of T.</summary>
    public class BaseEntity<T>
    {
        private static readonly Dictionary<string, string> Columns = new Dictionary<string, string>();
        private DataRow currentRow;

        public BaseEntity()
        {
            TableAttribute table = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
            EntitySet = new DataTable(table != null ? table.Name : typeof(T).Name);
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                FieldAttribute field = (FieldAttribute)Attribute.GetCustomAttribute(p, typeof(FieldAttribute));
                if (field == null || EntitySet.Columns.Contains(field.Name)) continue;
                DataColumn col = EntitySet.Columns.Add(field.Name, field.DataType ?? typeof(string));
                if (!string.IsNullOrEmpty(field.DefaultValue)) col.DefaultValue = Convert.ChangeType(field.DefaultValue, col.DataType);
                lock (Columns) Columns[p.Name] = field.Name;
            }
        }

        public BaseEntity(DataRow row) : this(new[] { row }) { }

        public BaseEntity(DataRow[] rows)
        {
            EntitySet = rows.Length > 0 ? rows[0].Table : new DataTable();
            if (rows.Length > 0) currentRow = rows[0];
        }

        public DataTable EntitySet { get; private set; }

        public int Count { get { return EntitySet.Rows.Count; } }

        public int RowIndex
        {
            get { return currentRow == null ? -1 : EntitySet.Rows.IndexOf(currentRow); }
            set { currentRow = EntitySet.Rows[value]; }
        }

        /// <summary>The row the properties work on; a row of another table is copied into EntitySet.</summary>
        public DataRow CurrentRow
        {
            get { return currentRow; }
            set
            {
                if (value != null && value.Table != EntitySet)
                {
                    DataRow row = EntitySet.NewRow();
                    foreach (DataColumn col in EntitySet.Columns)
                        if (value.Table.Columns.Contains(col.ColumnName)) row[col] = value[col.ColumnName];
                    EntitySet.Rows.Add(row);
                    value = row;
                }
                currentRow = value;
            }
        }

        public void Add()
        {
            currentRow = EntitySet.NewRow();
            EntitySet.Rows.Add(currentRow);
        }

        public DataRow[] Select(string filter)
        {
            return EntitySet.Select(filter);
        }

        protected string Get([CallerMemberName] string propertyName = null)
        {
            return Utils.ToString(currentRow[ColumnOf(propertyName)]);
        }

        protected void Set(string value, [CallerMemberName] string propertyName = null)
        {
            currentRow[ColumnOf(propertyName)] = string.IsNullOrEmpty(value) ? (object)DBNull.Value : value;
        }

        private static string ColumnOf(string propertyName)
        {
            lock (Columns) return Columns.TryGetValue(propertyName, out string col) ? col : propertyName;
        }
    }

    /// <summary>Appends messages to a text file.</summary>
    public static class Loger
    {
        private static readonly object Sync = new object();

        public static void LogMessage(string file, string message, bool append)
        {
            lock (Sync)
            {
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine;
                if (append) File.AppendAllText(file, line, Encoding.UTF8);
                else File.WriteAllText(file, line, Encoding.UTF8);
            }
        }
    }
}

namespace TWays.Core.ORM
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class FieldAttribute : Attribute
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public Type DataType { get; set; }
        public int MaxLength { get; set; }
        public bool Nullable { get; set; }
        public string DefaultValue { get; set; }
        public bool QueryOnlyCol { get; set; }
        public bool IsPrimaryKey { get; set; }
    }
}
