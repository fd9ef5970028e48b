// Stands in for System.Web.Security.SqlRoleProvider (needs SQL Server stored procedures): roles in
// aspnet_Roles (the table the EF entity AppRole maps), members in aspnet_UsersInRoles, users in
// the membership provider's aspnet_Users. Deleting a role also deletes its aspnet_RoleActions rows.
using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Linq;
using System.Web.Security;

namespace Stubs.Accounts
{
    public class SqliteRoleProvider : RoleProvider
    {
        string cs, appName;
        Guid? appId;

        /// <summary>
        /// Unrecognized config attributes are ignored here, while SqlRoleProvider throws
        /// ProviderException for them.
        /// </summary>
        public override void Initialize(string name, NameValueCollection config)
        {
            if (config == null) throw new ArgumentNullException("config");
            base.Initialize(string.IsNullOrEmpty(name) ? "SqliteRoleProvider" : name, config);
            cs = AccountsDb.ConnectionString(config);
            appName = AccountsDb.AppName(config);
        }

        public override string ApplicationName { get { return appName; } set { appName = value; appId = null; } }

        AccountsDb Open() { return new AccountsDb(cs); }
        Guid App(AccountsDb db) { if (appId == null) appId = db.AppId(appName); return appId.Value; }
        static string Lower(string s) { return (s ?? "").ToLowerInvariant(); }

        object RoleId(AccountsDb db, string roleName)
        {
            return db.Scalar("SELECT RoleId FROM aspnet_Roles WHERE ApplicationId=@0 AND LoweredRoleName=@1", App(db), Lower(roleName));
        }

        const string Members = " FROM aspnet_UsersInRoles ur JOIN aspnet_Users u ON u.UserId=ur.UserId " +
                               "JOIN aspnet_Roles r ON r.RoleId=ur.RoleId WHERE r.ApplicationId=@0 AND u.ApplicationId=@0";

        public override void CreateRole(string roleName)
        {
            if (string.IsNullOrWhiteSpace(roleName) || roleName.Contains(",")) throw new ArgumentException("Bad role name.", "roleName");
            using (var db = Open())
            {
                if (RoleId(db, roleName) != null) throw new ProviderException("The role '" + roleName + "' already exists.");
                db.Exec("INSERT INTO aspnet_Roles (RoleId, ApplicationId, RoleName, LoweredRoleName) VALUES (@0,@1,@2,@3)",
                        Guid.NewGuid(), App(db), roleName, Lower(roleName));
            }
        }

        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
        {
            using (var db = Open())
            {
                object o = RoleId(db, roleName);
                if (o == null) return false;
                Guid id = AccountsDb.G(o);
                if (throwOnPopulatedRole && db.Scalar("SELECT 1 FROM aspnet_UsersInRoles WHERE RoleId=@0", id) != null)
                    throw new ProviderException("This role cannot be deleted because there are users present in it.");
                db.Begin();
                db.Exec("DELETE FROM aspnet_UsersInRoles WHERE RoleId=@0", id);
                db.Exec("DELETE FROM aspnet_RoleActions WHERE RoleId=@0", id);
                db.Exec("DELETE FROM aspnet_Roles WHERE RoleId=@0", id);
                db.Commit();
                return true;
            }
        }

        public override bool RoleExists(string roleName)
        {
            using (var db = Open()) return RoleId(db, roleName) != null;
        }

        public override string[] GetAllRoles()
        {
            using (var db = Open())
                return db.Query("SELECT RoleName FROM aspnet_Roles WHERE ApplicationId=@0 ORDER BY LoweredRoleName",
                                r => AccountsDb.S(r[0]), App(db)).ToArray();
        }

        /// <summary>Role names in name order (the site reads the first as the user's role).</summary>
        public override string[] GetRolesForUser(string username)
        {
            using (var db = Open())
                return db.Query("SELECT r.RoleName" + Members + " AND u.LoweredUserName=@1 ORDER BY r.LoweredRoleName",
                                r => AccountsDb.S(r[0]), App(db), Lower(username)).ToArray();
        }

        /// <summary>User names in name order; none for a role that doesn't exist.</summary>
        public override string[] GetUsersInRole(string roleName)
        {
            // SqlRoleProvider throws ProviderException for a role that does not exist, instead of
            // returning an empty array.
            using (var db = Open())
                return db.Query("SELECT u.UserName" + Members + " AND r.LoweredRoleName=@1 ORDER BY u.LoweredUserName",
                                r => AccountsDb.S(r[0]), App(db), Lower(roleName)).ToArray();
        }

        public override string[] FindUsersInRole(string roleName, string usernameToMatch)
        {
            // An unknown role gives an empty array here, while SqlRoleProvider throws
            // ProviderException.
            using (var db = Open())
                return db.Query("SELECT u.UserName" + Members + " AND r.LoweredRoleName=@1 AND u.LoweredUserName LIKE @2 ORDER BY u.LoweredUserName",
                                r => AccountsDb.S(r[0]), App(db), Lower(roleName), Lower(usernameToMatch)).ToArray();
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            using (var db = Open())
                return db.Scalar("SELECT 1" + Members + " AND u.LoweredUserName=@1 AND r.LoweredRoleName=@2",
                                 App(db), Lower(username), Lower(roleName)) != null;
        }

        /// <summary>An unknown user or role throws ProviderException; a user already in the role is
        /// left as is.</summary>
        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            using (var db = Open())
            {
                Guid app = App(db);
                var users = usernames.Select(n => { object o = db.UserId(app, n); if (o == null) throw new ProviderException("The user '" + n + "' was not found."); return AccountsDb.G(o); }).ToList();
                var roles = roleNames.Select(n => { object o = RoleId(db, n); if (o == null) throw new ProviderException("The role '" + n + "' was not found."); return AccountsDb.G(o); }).ToList();
                db.Begin();
                foreach (var u in users)
                    foreach (var r in roles)
                        db.Exec("INSERT OR IGNORE INTO aspnet_UsersInRoles (UserId, RoleId) VALUES (@0,@1)", u, r);
                db.Commit();
            }
        }

        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            using (var db = Open())
            {
                Guid app = App(db);
                db.Begin();
                // Unknown users or roles, and users not in a role, are skipped without error;
                // SqlRoleProvider throws ProviderException for each of these cases.
                foreach (var u in usernames)
                    foreach (var r in roleNames)
                        db.Exec("DELETE FROM aspnet_UsersInRoles WHERE UserId=(SELECT UserId FROM aspnet_Users WHERE ApplicationId=@0 AND LoweredUserName=@1) " +
                                "AND RoleId=(SELECT RoleId FROM aspnet_Roles WHERE ApplicationId=@0 AND LoweredRoleName=@2)", app, Lower(u), Lower(r));
                db.Commit();
            }
        }
    }
}
