// Stand-in for an Entity Framework 4 store provider for SQLite: no package that can be had here
// is an EF4 (System.Data.Entity) provider for SQLite. This file wraps Mono.Data.Sqlite's command
// and data reader so each column reaches EF as the CLR type the command tree expects: SQLite
// hands back Int64 for every integer, text for dates and blobs for Guids, and EF refuses an Int64
// for an Int32 key.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace Stubs.Sqlite
{
    /// <summary>The prototype command of a command definition; EF clones it for each execution.</summary>
    public sealed class SqliteEfCommand : DbCommand, ICloneable
    {
        private readonly SqliteCommand inner;
        private readonly Type[] columnTypes;

        internal SqliteEfCommand(SqliteCommand inner, Type[] columnTypes)
        {
            this.inner = inner;
            this.columnTypes = columnTypes ?? new Type[0];
        }

        public object Clone()
        {
            var copy = new SqliteCommand(inner.CommandText);
            copy.CommandType = inner.CommandType;
            copy.CommandTimeout = inner.CommandTimeout;
            foreach (SqliteParameter p in inner.Parameters)
            {
                var q = new SqliteParameter(p.ParameterName, p.DbType);
                q.Value = p.Value;
                q.Direction = p.Direction;
                q.IsNullable = p.IsNullable;
                copy.Parameters.Add(q);
            }
            if (inner.Connection != null) copy.Connection = inner.Connection;
            if (inner.Transaction != null) copy.Transaction = inner.Transaction;
            return new SqliteEfCommand(copy, columnTypes);
        }

        public override string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        /// <summary>
        /// The getter always gives false and the setter drops its value, where SqliteCommand keeps
        /// the value it is given.
        /// </summary>
        public override bool DesignTimeVisible { get { return false; } set { } }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }

        protected override DbConnection DbConnection
        {
            get { return inner.Connection; }
            set { inner.Connection = value is SqliteEfConnection ? ((SqliteEfConnection)value).Inner : (SqliteConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { if (value != null || inner.Transaction != null) inner.Transaction = (SqliteTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        public override void Cancel() { inner.Cancel(); }
        public override void Prepare() { inner.Prepare(); }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }
        public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }

        /// <summary>
        /// Unlike SqliteCommand.ExecuteScalar, this reads through SqliteEfDataReader, so column 0
        /// comes back converted to the first expected column type. No row, or no column, gives
        /// null.
        /// </summary>
        public override object ExecuteScalar()
        {
            using (var r = ExecuteDbDataReader(CommandBehavior.Default))
                return r.Read() && r.FieldCount > 0 ? r.GetValue(0) : null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // SequentialAccess buys nothing here and would forbid reading a column twice.
            return new SqliteEfDataReader(inner.ExecuteReader(behavior & ~CommandBehavior.SequentialAccess), columnTypes);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Hands each column on as the CLR type EF expects at that ordinal.</summary>
    public sealed class SqliteEfDataReader : DbDataReader
    {
        private readonly DbDataReader inner;
        private readonly Type[] types;

        internal SqliteEfDataReader(DbDataReader inner, Type[] types)
        {
            this.inner = inner;
            this.types = types;
        }

        private Type Expected(int i) { return i < types.Length ? types[i] : null; }

        public override object GetValue(int i) { return Convert(inner.GetValue(i), Expected(i)); }

        /// <summary>value as type t: int from Int64, bool from 0/1, DateTime from text, Guid from a blob...</summary>
        internal static object Convert(object value, Type t)
        {
            // A null from the inner reader comes out as DBNull.Value. With no expected type, that
            // is a column past the end of types or a null entry, the raw SQLite value passes on
            // unchanged.
            if (value == null || value is DBNull || t == null || t.IsInstanceOfType(value)) return value ?? DBNull.Value;
            var inv = CultureInfo.InvariantCulture;
            if (t == typeof(Guid))
            {
                var bytes = value as byte[];
                if (bytes != null && bytes.Length == 16) return new Guid(bytes);
                return new Guid(System.Convert.ToString(value, inv));
            }
            if (t == typeof(DateTime))
            {
                var s = value as string;
                if (s != null) return DateTime.Parse(s, inv, DateTimeStyles.AllowWhiteSpaces);
                if (value is double) return DateTime.FromOADate((double)value - 2415018.5); // a julian day number
                return System.Convert.ToDateTime(value, inv);
            }
            if (t == typeof(bool))
            {
                var s = value as string;
                if (s != null) return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
                return System.Convert.ToInt64(value, inv) != 0;
            }
            if (t == typeof(string))
            {
                var bytes = value as byte[];
                if (bytes != null) return System.Text.Encoding.UTF8.GetString(bytes);
                return System.Convert.ToString(value, inv);
            }
            if (t == typeof(byte[]))
            {
                if (value is Guid) return ((Guid)value).ToByteArray();
                return System.Text.Encoding.UTF8.GetBytes(System.Convert.ToString(value, inv));
            }
            if (t == typeof(DateTimeOffset)) return DateTimeOffset.Parse(System.Convert.ToString(value, inv), inv);
            if (t == typeof(TimeSpan)) return TimeSpan.Parse(System.Convert.ToString(value, inv), inv);
            if (value is bool) value = (bool)value ? 1 : 0;
            return System.Convert.ChangeType(value, t, inv);
        }

        private T Get<T>(int i) { return (T)Convert(inner.GetValue(i), typeof(T)); }

        public override bool GetBoolean(int i) { return Get<bool>(i); }
        public override byte GetByte(int i) { return Get<byte>(i); }
        public override char GetChar(int i) { return Get<char>(i); }
        public override DateTime GetDateTime(int i) { return Get<DateTime>(i); }
        public override decimal GetDecimal(int i) { return Get<decimal>(i); }
        public override double GetDouble(int i) { return Get<double>(i); }
        public override float GetFloat(int i) { return Get<float>(i); }
        public override Guid GetGuid(int i) { return Get<Guid>(i); }
        public override short GetInt16(int i) { return Get<short>(i); }
        public override int GetInt32(int i) { return Get<int>(i); }
        public override long GetInt64(int i) { return Get<long>(i); }
        public override string GetString(int i) { return Get<string>(i); }
        /// <summary>
        /// GetBytes and GetChars read the raw column with no conversion, unlike GetValue and the
        /// typed getters.
        /// </summary>
        public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(i, fieldOffset, buffer, bufferOffset, length); }
        public override long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(i, fieldOffset, buffer, bufferOffset, length); }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override bool IsDBNull(int i) { return inner.IsDBNull(i); }
        /// <summary>
        /// The type named here is the expected CLR type when there is one, while GetSchemaTable,
        /// GetDataTypeName and IsDBNull still answer for the raw SQLite column.
        /// </summary>
        public override Type GetFieldType(int i) { return Expected(i) ?? inner.GetFieldType(i); }
        public override string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
        public override string GetName(int i) { return inner.GetName(i); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public override object this[int i] { get { return GetValue(i); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override int Depth { get { return inner.Depth; } }
        public override bool Read() { return inner.Read(); }
        public override bool NextResult() { return inner.NextResult(); }
        public override void Close() { inner.Close(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
