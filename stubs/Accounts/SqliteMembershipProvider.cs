// Stands in for System.Web.Security.SqlMembershipProvider (needs SQL Server stored procedures):
// users in the SQLite table aspnet_Users, passwords Base64(SHA256(salt + UTF-8 password)),
// approval, lock-out after maxInvalidPasswordAttempts wrong passwords within
// passwordAttemptWindow minutes, reset and change of password. Only the members the site calls
// do real work.
using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;

namespace Stubs.Accounts
{
    public class SqliteMembershipProvider : MembershipProvider
    {
        const string Cols = "UserId, UserName, Email, Comment, IsApproved, IsLockedOut, CreateDate, LastLoginDate, " +
                            "LastActivityDate, LastPasswordChangedDate, LastLockoutDate";
        string cs, appName;
        Guid? appId;
        int minLength, minNonAlnum, maxAttempts, attemptWindow;
        bool uniqueEmail, enableReset;

        /// <summary>
        /// Unrecognized config attributes are ignored here, while SqlMembershipProvider throws
        /// ProviderException for any attribute it does not know.
        /// </summary>
        public override void Initialize(string name, NameValueCollection config)
        {
            if (config == null) throw new ArgumentNullException("config");
            base.Initialize(string.IsNullOrEmpty(name) ? "SqliteMembershipProvider" : name, config);
            cs = AccountsDb.ConnectionString(config);
            appName = AccountsDb.AppName(config);
            minLength = AccountsDb.Int(config, "minRequiredPasswordLength", 7);
            minNonAlnum = AccountsDb.Int(config, "minRequiredNonalphanumericCharacters", 1);
            maxAttempts = AccountsDb.Int(config, "maxInvalidPasswordAttempts", 5);
            attemptWindow = AccountsDb.Int(config, "passwordAttemptWindow", 10);
            uniqueEmail = AccountsDb.Bool(config, "requiresUniqueEmail", true);
            enableReset = AccountsDb.Bool(config, "enablePasswordReset", true);
        }

        public override string ApplicationName { get { return appName; } set { appName = value; appId = null; } }
        public override int MinRequiredPasswordLength { get { return minLength; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return minNonAlnum; } }
        public override int MaxInvalidPasswordAttempts { get { return maxAttempts; } }
        public override int PasswordAttemptWindow { get { return attemptWindow; } }
        public override bool RequiresUniqueEmail { get { return uniqueEmail; } }
        public override bool EnablePasswordReset { get { return enableReset; } }
        /// <summary>
        /// Password retrieval, question-and-answer, password format and the strength expression are
        /// fixed values here, whereas SqlMembershipProvider reads each of them from its config
        /// attributes.
        /// </summary>
        public override bool EnablePasswordRetrieval { get { return false; } }
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Hashed; } }
        public override string PasswordStrengthRegularExpression { get { return ""; } }

        AccountsDb Open() { return new AccountsDb(cs); }
        Guid App(AccountsDb db) { if (appId == null) appId = db.AppId(appName); return appId.Value; }
        static string Lower(string s) { return s == null ? null : s.ToLowerInvariant(); }

        static string NewSalt()
        {
            var b = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(b);
            return Convert.ToBase64String(b);
        }

        internal static string Hash(string salt, string password)
        {
            byte[] s = Convert.FromBase64String(salt), p = Encoding.UTF8.GetBytes(password);
            var all = new byte[s.Length + p.Length];
            Buffer.BlockCopy(s, 0, all, 0, s.Length);
            Buffer.BlockCopy(p, 0, all, s.Length, p.Length);
            using (var h = SHA256.Create()) return Convert.ToBase64String(h.ComputeHash(all));
        }

        bool PasswordOk(string userName, string password, bool isNewUser)
        {
            if (string.IsNullOrEmpty(password) || password.Length < minLength) return false;
            int nonAlnum = 0;
            foreach (char c in password) if (!char.IsLetterOrDigit(c)) nonAlnum++;
            if (nonAlnum < minNonAlnum) return false;
            var e = new ValidatePasswordEventArgs(userName, password, isNewUser);
            OnValidatingPassword(e);
            return !e.Cancel;
        }

        MembershipUser Map(IDataRecord r)
        {
            return new MembershipUser(Name, AccountsDb.S(r[1]), AccountsDb.G(r[0]), AccountsDb.S(r[2]), null,
                AccountsDb.S(r[3]), AccountsDb.B(r[4]), AccountsDb.B(r[5]), AccountsDb.D(r[6]), AccountsDb.D(r[7]),
                AccountsDb.D(r[8]), AccountsDb.D(r[9]), AccountsDb.D(r[10]));
        }

        MembershipUserCollection Collect(AccountsDb db, string where, int pageIndex, int pageSize, out int total, params object[] args)
        {
            if (pageIndex < 0 || pageSize < 1) throw new ArgumentException("Bad page index or size.");
            var a = new object[args.Length + 3];
            a[0] = App(db);
            args.CopyTo(a, 1);
            total = AccountsDb.I(db.Scalar("SELECT COUNT(*) FROM aspnet_Users WHERE ApplicationId=@0" + where, a));
            a[args.Length + 1] = (long)pageSize;
            a[args.Length + 2] = (long)pageIndex * pageSize;
            var users = new MembershipUserCollection();
            foreach (var u in db.Query("SELECT " + Cols + " FROM aspnet_Users WHERE ApplicationId=@0" + where +
                     " ORDER BY LoweredUserName LIMIT @" + (args.Length + 1) + " OFFSET @" + (args.Length + 2), Map, a))
                users.Add(u);
            return users;
        }

        /// <summary>
        /// passwordQuestion and passwordAnswer are accepted but never stored, unlike in
        /// SqlMembershipProvider.
        /// </summary>
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion,
            string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            if (string.IsNullOrWhiteSpace(username) || username.Length > 256 || username.Contains(","))
            { status = MembershipCreateStatus.InvalidUserName; return null; }
            if (!PasswordOk(username, password, true)) { status = MembershipCreateStatus.InvalidPassword; return null; }
            if (providerUserKey != null && !(providerUserKey is Guid))
            { status = MembershipCreateStatus.InvalidProviderUserKey; return null; }
            if (uniqueEmail && string.IsNullOrWhiteSpace(email)) { status = MembershipCreateStatus.InvalidEmail; return null; }
            Guid id = providerUserKey == null ? Guid.NewGuid() : (Guid)providerUserKey;
            using (var db = Open())
            {
                Guid app = App(db);
                db.Begin();
                if (db.UserId(app, username) != null) { status = MembershipCreateStatus.DuplicateUserName; return null; }
                if (db.Scalar("SELECT 1 FROM aspnet_Users WHERE UserId=@0", id) != null)
                { status = MembershipCreateStatus.DuplicateProviderUserKey; return null; }
                if (uniqueEmail && db.Scalar("SELECT 1 FROM aspnet_Users WHERE ApplicationId=@0 AND LoweredEmail=@1", app, Lower(email)) != null)
                { status = MembershipCreateStatus.DuplicateEmail; return null; }
                DateTime now = DateTime.UtcNow;
                string salt = NewSalt();
                db.Exec("INSERT INTO aspnet_Users (UserId, ApplicationId, UserName, LoweredUserName, Email, LoweredEmail, Password, " +
                        "PasswordSalt, IsApproved, IsLockedOut, CreateDate, LastLoginDate, LastActivityDate, LastPasswordChangedDate, " +
                        "LastLockoutDate, FailedPasswordAttemptCount, FailedPasswordAttemptWindowStart) " +
                        "VALUES (@0,@1,@2,@3,@4,@5,@6,@7,@8,0,@9,@9,@9,@9,@10,0,@10)",
                        id, app, username, Lower(username), email, Lower(email), Hash(salt, password), salt, isApproved, now, AccountsDb.Never);
                db.Commit();
            }
            status = MembershipCreateStatus.Success;
            return GetUser(id, false);
        }

        /// <summary>Checks the password of an unlocked (and, if asked, approved) user. A wrong one
        /// counts towards lock-out (ASP.NET membership's rule); a right one resets the count.</summary>
        bool CheckPassword(AccountsDb db, string username, string password, bool requireApproved)
        {
            var row = db.Query("SELECT UserId, Password, PasswordSalt, IsApproved, IsLockedOut, FailedPasswordAttemptCount, " +
                               "FailedPasswordAttemptWindowStart FROM aspnet_Users WHERE ApplicationId=@0 AND LoweredUserName=@1",
                               r => new object[] { AccountsDb.G(r[0]), AccountsDb.S(r[1]), AccountsDb.S(r[2]), AccountsDb.B(r[3]),
                                                   AccountsDb.B(r[4]), AccountsDb.I(r[5]), AccountsDb.D(r[6]) },
                               App(db), Lower(username));
            if (row.Count == 0 || password == null) return false;
            object[] u = row[0];
            if ((bool)u[4] || (requireApproved && !(bool)u[3])) return false;
            DateTime now = DateTime.UtcNow;
            if (Hash((string)u[2], password) != (string)u[1])
            {
                int count = (int)u[5];
                DateTime start = (DateTime)u[6];
                if (count == 0 || now > start.AddMinutes(attemptWindow)) { count = 1; start = now; }
                else count++;
                if (count >= maxAttempts)
                    db.Exec("UPDATE aspnet_Users SET IsLockedOut=1, LastLockoutDate=@1, FailedPasswordAttemptCount=@2, " +
                            "FailedPasswordAttemptWindowStart=@3 WHERE UserId=@0", u[0], now, count, start);
                else
                    db.Exec("UPDATE aspnet_Users SET FailedPasswordAttemptCount=@1, FailedPasswordAttemptWindowStart=@2 WHERE UserId=@0",
                            u[0], count, start);
                return false;
            }
            if ((int)u[5] != 0)
                db.Exec("UPDATE aspnet_Users SET FailedPasswordAttemptCount=0, FailedPasswordAttemptWindowStart=@1 WHERE UserId=@0",
                        u[0], AccountsDb.Never);
            return true;
        }

        public override bool ValidateUser(string username, string password)
        {
            using (var db = Open())
            {
                if (!CheckPassword(db, username, password, true)) return false;
                DateTime now = DateTime.UtcNow;
                db.Exec("UPDATE aspnet_Users SET LastLoginDate=@2, LastActivityDate=@2 WHERE ApplicationId=@0 AND LoweredUserName=@1",
                        App(db), Lower(username), now);
                return true;
            }
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            // A null name gives null in this stub, unlike SqlMembershipProvider, which throws
            // ArgumentNullException.
            if (username == null) return null;
            using (var db = Open())
            {
                Guid app = App(db);
                if (userIsOnline)
                    db.Exec("UPDATE aspnet_Users SET LastActivityDate=@2 WHERE ApplicationId=@0 AND LoweredUserName=@1",
                            app, Lower(username), DateTime.UtcNow);
                var l = db.Query("SELECT " + Cols + " FROM aspnet_Users WHERE ApplicationId=@0 AND LoweredUserName=@1", Map, app, Lower(username));
                return l.Count == 0 ? null : l[0];
            }
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            // A key that is not a Guid is parsed from its string form, and a null or unparseable
            // key gives null; SqlMembershipProvider throws ArgumentNullException for null and
            // ArgumentException for any key that is not a Guid.
            Guid id;
            if (providerUserKey is Guid) id = (Guid)providerUserKey;
            else if (providerUserKey == null || !Guid.TryParse(providerUserKey.ToString(), out id)) return null;
            using (var db = Open())
            {
                if (userIsOnline) db.Exec("UPDATE aspnet_Users SET LastActivityDate=@1 WHERE UserId=@0", id, DateTime.UtcNow);
                var l = db.Query("SELECT " + Cols + " FROM aspnet_Users WHERE UserId=@0", Map, id);
                return l.Count == 0 ? null : l[0];
            }
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            using (var db = Open()) return Collect(db, "", pageIndex, pageSize, out totalRecords);
        }

        /// <summary>Exact name, or a LIKE pattern when it holds '%'.</summary>
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            // SqlMembershipProvider always matches the name with LIKE, even without a '%'.
            string op = usernameToMatch != null && usernameToMatch.Contains("%") ? " LIKE " : "=";
            using (var db = Open())
                return Collect(db, " AND LoweredUserName" + op + "@1", pageIndex, pageSize, out totalRecords, Lower(usernameToMatch ?? ""));
        }

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            // As with names, this is an exact match unless the text holds '%', whereas
            // SqlMembershipProvider always matches with LIKE.
            string op = emailToMatch != null && emailToMatch.Contains("%") ? " LIKE " : "=";
            using (var db = Open())
                return Collect(db, " AND LoweredEmail" + op + "@1", pageIndex, pageSize, out totalRecords, Lower(emailToMatch ?? ""));
        }

        /// <summary>
        /// Where several users share the address, this returns the first by name;
        /// SqlMembershipProvider throws ProviderException in that case when requiresUniqueEmail is
        /// set.
        /// </summary>
        public override string GetUserNameByEmail(string email)
        {
            using (var db = Open())
                return email == null
                    ? AccountsDb.S(db.Scalar("SELECT UserName FROM aspnet_Users WHERE ApplicationId=@0 AND Email IS NULL ORDER BY LoweredUserName LIMIT 1", App(db)))
                    : AccountsDb.S(db.Scalar("SELECT UserName FROM aspnet_Users WHERE ApplicationId=@0 AND LoweredEmail=@1 ORDER BY LoweredUserName LIMIT 1", App(db), Lower(email)));
        }

        /// <summary>Saves Email, IsApproved and Comment.</summary>
        public override void UpdateUser(MembershipUser user)
        {
            if (user == null) throw new ArgumentNullException("user");
            using (var db = Open())
            {
                Guid app = App(db);
                object id = db.UserId(app, user.UserName);
                if (id == null) throw new ProviderException("The user '" + user.UserName + "' was not found.");
                if (uniqueEmail && db.Scalar("SELECT 1 FROM aspnet_Users WHERE ApplicationId=@0 AND LoweredEmail=@1 AND UserId<>@2",
                                             app, Lower(user.Email), AccountsDb.G(id)) != null)
                    throw new ProviderException("The E-mail supplied is invalid.");
                // Only these fields are written, while SqlMembershipProvider also saves
                // LastLoginDate and LastActivityDate from the user object.
                db.Exec("UPDATE aspnet_Users SET Email=@1, LoweredEmail=@2, IsApproved=@3, Comment=@4 WHERE UserId=@0",
                        AccountsDb.G(id), user.Email, Lower(user.Email), user.IsApproved, user.Comment);
            }
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            using (var db = Open())
            {
                object o = db.UserId(App(db), username);
                if (o == null) return false;
                Guid id = AccountsDb.G(o);
                db.Begin();
                if (deleteAllRelatedData)
                {
                    db.Exec("DELETE FROM aspnet_UsersInRoles WHERE UserId=@0", id);
                    db.Exec("DELETE FROM aspnet_Profile WHERE UserId=@0", id);
                    db.Exec("DELETE FROM aspnet_RoleActions WHERE UserId=@0", id);
                }
                db.Exec("DELETE FROM aspnet_Users WHERE UserId=@0", id);
                db.Commit();
                return true;
            }
        }

        /// <summary>False when the old password is wrong (it counts towards lock-out) or the new one
        /// is too weak.</summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            using (var db = Open())
            {
                // A new password that is too short or has too few non-alphanumeric characters
                // makes this return false, whereas SqlMembershipProvider throws ArgumentException
                // for either case.
                if (!CheckPassword(db, username, oldPassword, false) || !PasswordOk(username, newPassword, false)) return false;
                string salt = NewSalt();
                return db.Exec("UPDATE aspnet_Users SET Password=@2, PasswordSalt=@3, LastPasswordChangedDate=@4 " +
                               "WHERE ApplicationId=@0 AND LoweredUserName=@1",
                               App(db), Lower(username), Hash(salt, newPassword), salt, DateTime.UtcNow) > 0;
            }
        }

        /// <summary>New random password (letters, digits and MinRequiredNonAlphanumericCharacters of
        /// "!@#$*-_"), stored hashed and returned. The answer is ignored.</summary>
        public override string ResetPassword(string username, string answer)
        {
            if (!enableReset) throw new NotSupportedException("Password reset is not enabled.");
            using (var db = Open())
            {
                Guid app = App(db);
                object locked = db.Scalar("SELECT IsLockedOut FROM aspnet_Users WHERE ApplicationId=@0 AND LoweredUserName=@1", app, Lower(username));
                if (locked == null) throw new ProviderException("The user '" + username + "' was not found.");
                if (AccountsDb.B(locked)) throw new MembershipPasswordException("The user account is locked out.");
                string password = RandomPassword();
                string salt = NewSalt();
                db.Exec("UPDATE aspnet_Users SET Password=@2, PasswordSalt=@3, LastPasswordChangedDate=@4, FailedPasswordAttemptCount=0 " +
                        "WHERE ApplicationId=@0 AND LoweredUserName=@1", app, Lower(username), Hash(salt, password), salt, DateTime.UtcNow);
                return password;
            }
        }

        string RandomPassword()
        {
            const string alnum = "abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789", other = "!@#$*-_";
            int length = Math.Max(10, minLength);
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            var sb = new StringBuilder();
            for (int i = 0; i < length; i++)
                sb.Append(i < minNonAlnum ? other[bytes[i] % other.Length] : alnum[bytes[i] % alnum.Length]);
            return sb.ToString();
        }

        public override bool UnlockUser(string userName)
        {
            using (var db = Open())
                return db.Exec("UPDATE aspnet_Users SET IsLockedOut=0, FailedPasswordAttemptCount=0, LastLockoutDate=@2, " +
                               "FailedPasswordAttemptWindowStart=@2 WHERE ApplicationId=@0 AND LoweredUserName=@1",
                               App(db), Lower(userName), AccountsDb.Never) > 0;
        }

        /// <summary>
        /// This method and GetNumberOfUsersOnline below throw NotSupportedException here, while
        /// SqlMembershipProvider implements both.
        /// </summary>
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer)
        { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
    }
}
