// Stand-in for an Entity Framework 4 store provider for SQLite: no package that can be had here
// is an EF4 (System.Data.Entity) provider for SQLite, so this one hands the ADO.NET work on to
// Mono.Data.Sqlite and generates the SQL from EF's command trees itself.
using System;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Stubs.Sqlite
{
    /// <summary>
    /// The ADO.NET factory registered under the invariant name "Stubs.Sqlite"
    /// (type "Stubs.Sqlite.SqliteProviderFactory, Stubs"). EF finds the provider services through
    /// IServiceProvider.
    /// </summary>
    public sealed class SqliteProviderFactory : DbProviderFactory, IServiceProvider
    {
        public const string InvariantName = "Stubs.Sqlite";

        public static readonly SqliteProviderFactory Instance = new SqliteProviderFactory();

        static SqliteProviderFactory()
        {
            // Mono's System.Data.Entity.dll embeds none of EF's System.Data.Resources.*.xsd, so every
            // metadata load would die in XmlSchema.Read. This assembly embeds stand-ins under the
            // same names; GetManifestResourceStream asks here when its own assembly has none.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            // SQLite's lower()/upper() know ASCII only; ToLower/ToUpper in queries use these instead
            // (bound to every connection opened from now on).
            SqliteFunction.RegisterFunction(typeof(EfLower));
            SqliteFunction.RegisterFunction(typeof(EfUpper));
        }

        private SqliteProviderFactory() { }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            var name = args.Name ?? "";
            if (!name.StartsWith("System.Data.Resources.", StringComparison.Ordinal)) return null;
            var self = typeof(SqliteProviderFactory).Assembly;
            if (Environment.GetEnvironmentVariable("STUBS_SQLITE_TRACE") != null)
                Console.Error.WriteLine("Stubs.Sqlite resource asked: " + name);
            return self.GetManifestResourceInfo(name) != null ? self : null;
        }

        /// <summary>Makes sure the static constructor (the resource handler) has run.</summary>
        public static void Register() { }

        public override DbConnection CreateConnection() { return new SqliteEfConnection(); }
        public override DbCommand CreateCommand() { return new SqliteCommand(); }
        public override DbParameter CreateParameter() { return new SqliteParameter(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new SqliteConnectionStringBuilder(); }
        public override DbCommandBuilder CreateCommandBuilder() { return new SqliteCommandBuilder(); }
        public override DbDataAdapter CreateDataAdapter() { return new SqliteDataAdapter(); }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(System.Data.Common.DbProviderServices) ? SqliteProviderServices.Instance : null;
        }
    }

    /// <summary>
    /// A SQLite connection that turns on the checking of the schema's foreign keys (off by default
    /// in SQLite) each time it opens, before EF can begin a transaction (where the pragma would do
    /// nothing), so a delete that would leave rows pointing nowhere is refused. SqliteConnection is
    /// sealed and runs no command from its StateChange event, hence the wrapper.
    /// </summary>
    public sealed class SqliteEfConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public SqliteEfConnection() { Inner.StateChange += (sender, e) => OnStateChange(e); }

        public override string ConnectionString { get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        protected override DbProviderFactory DbProviderFactory { get { return SqliteProviderFactory.Instance; } }

        public override void Open()
        {
            Inner.Open();
            using (var command = Inner.CreateCommand())
            {
                command.CommandText = "PRAGMA foreign_keys = ON";
                command.ExecuteNonQuery();
            }
        }

        public override void Close() { Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return Inner.CreateCommand(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>ef_lower(x): String.ToLowerInvariant, for all of Unicode.</summary>
    [SqliteFunction(Name = "ef_lower", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class EfLower : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            var s = args[0] as string;
            return s == null ? args[0] : s.ToLowerInvariant();
        }
    }

    /// <summary>ef_upper(x): String.ToUpperInvariant, for all of Unicode.</summary>
    [SqliteFunction(Name = "ef_upper", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class EfUpper : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            var s = args[0] as string;
            return s == null ? args[0] : s.ToUpperInvariant();
        }
    }
}
