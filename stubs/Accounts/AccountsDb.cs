// Shared by the SQLite stand-ins for SqlMembershipProvider, SqlRoleProvider and SqlProfileProvider
// (System.Web.Security / System.Web.Profile): one connection, positional parameters @0, @1, ...
// Guids are bound as DbType.Guid (16-byte blobs, Mono.Data.Sqlite's BinaryGUID); dates are UTC.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Provider;
using System.Data;
using Mono.Data.Sqlite;

namespace Stubs.Accounts
{
    internal sealed class AccountsDb : IDisposable
    {
        public static readonly DateTime Never = new DateTime(1754, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        readonly SqliteConnection conn;
        SqliteTransaction tx;

        public AccountsDb(string connectionString)
        {
            conn = new SqliteConnection(connectionString);
            conn.Open();
        }

        /// <summary>Connection string named by the provider's connectionStringName attribute.
        /// Mono.Data.Sqlite expands |DataDirectory| itself (AppDomain "DataDirectory", which
        /// ASP.NET sets to App_Data).</summary>
        public static string ConnectionString(NameValueCollection config)
        {
            string name = config["connectionStringName"];
            if (string.IsNullOrEmpty(name)) throw new ProviderException("connectionStringName is required.");
            var cs = ConfigurationManager.ConnectionStrings[name];
            if (cs == null || string.IsNullOrEmpty(cs.ConnectionString))
                throw new ProviderException("Connection string '" + name + "' was not found.");
            return cs.ConnectionString;
        }

        public static int Int(NameValueCollection config, string key, int dflt)
        {
            string v = config[key];
            return string.IsNullOrEmpty(v) ? dflt : int.Parse(v);
        }

        public static bool Bool(NameValueCollection config, string key, bool dflt)
        {
            string v = config[key];
            return string.IsNullOrEmpty(v) ? dflt : bool.Parse(v);
        }

        public static string AppName(NameValueCollection config)
        {
            string v = config["applicationName"];
            return string.IsNullOrEmpty(v) ? "/" : v;
        }

        public void Begin() { tx = conn.BeginTransaction(); }
        public void Commit() { tx.Commit(); tx.Dispose(); tx = null; }

        SqliteCommand Cmd(string sql, object[] args)
        {
            var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            if (tx != null) cmd.Transaction = tx;
            for (int i = 0; i < args.Length; i++)
            {
                var p = cmd.CreateParameter();
                p.ParameterName = "@" + i;
                object v = args[i];
                if (v is Guid) p.DbType = DbType.Guid;
                else if (v is DateTime) { p.DbType = DbType.DateTime; v = DateTime.SpecifyKind((DateTime)v, DateTimeKind.Unspecified); }
                else if (v is bool) { p.DbType = DbType.Int32; v = (bool)v ? 1 : 0; }
                p.Value = v ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        public int Exec(string sql, params object[] args)
        {
            using (var cmd = Cmd(sql, args)) return cmd.ExecuteNonQuery();
        }

        public object Scalar(string sql, params object[] args)
        {
            using (var cmd = Cmd(sql, args))
            {
                object o = cmd.ExecuteScalar();
                return o == DBNull.Value ? null : o;
            }
        }

        public List<T> Query<T>(string sql, Func<IDataRecord, T> map, params object[] args)
        {
            var list = new List<T>();
            using (var cmd = Cmd(sql, args))
            using (var r = cmd.ExecuteReader())
                while (r.Read()) list.Add(map(r));
            return list;
        }

        /// <summary>ApplicationId of the application name; the row is made on first use.</summary>
        public Guid AppId(string appName)
        {
            string lowered = appName.ToLowerInvariant();
            const string sel = "SELECT ApplicationId FROM aspnet_Applications WHERE LoweredApplicationName=@0";
            object o = Scalar(sel, lowered);
            if (o != null) return G(o);
            Exec("INSERT OR IGNORE INTO aspnet_Applications (ApplicationId, ApplicationName, LoweredApplicationName) VALUES (@0,@1,@2)",
                 Guid.NewGuid(), appName, lowered);
            return G(Scalar(sel, lowered));
        }

        public object UserId(Guid appId, string userName)
        {
            return Scalar("SELECT UserId FROM aspnet_Users WHERE ApplicationId=@0 AND LoweredUserName=@1",
                          appId, (userName ?? "").ToLowerInvariant());
        }

        public static Guid G(object o)
        {
            if (o is Guid) return (Guid)o;
            var b = o as byte[];
            if (b != null) return new Guid(b);
            return new Guid(Convert.ToString(o));
        }

        public static bool B(object o) { return o != null && o != DBNull.Value && Convert.ToBoolean(o); }
        public static int I(object o) { return o == null || o == DBNull.Value ? 0 : Convert.ToInt32(o); }
        public static string S(object o) { return o == null || o == DBNull.Value ? null : Convert.ToString(o); }

        public static DateTime D(object o)
        {
            if (o == null || o == DBNull.Value) return Never;
            DateTime d = o is DateTime ? (DateTime)o : DateTime.Parse(Convert.ToString(o), System.Globalization.CultureInfo.InvariantCulture);
            return DateTime.SpecifyKind(d, DateTimeKind.Utc);
        }

        public void Dispose()
        {
            if (tx != null) tx.Dispose();
            conn.Dispose();
        }
    }
}
