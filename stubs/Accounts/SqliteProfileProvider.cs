// Stands in for System.Web.Profile.SqlProfileProvider (needs SQL Server stored procedures): one
// row per user and property in aspnet_Profile, the value as an invariant string (type converter;
// XML for types without one, Base64 for SerializeAs=Binary). A property with no row comes back
// unset, so ASP.NET gives its default (0 for int, false for bool, null for string).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Web.Profile;
using System.Xml.Serialization;

namespace Stubs.Accounts
{
    public class SqliteProfileProvider : ProfileProvider
    {
        string cs, appName;
        Guid? appId;

        /// <summary>
        /// Unrecognized config attributes are ignored here, while SqlProfileProvider throws
        /// ProviderException for them.
        /// </summary>
        public override void Initialize(string name, NameValueCollection config)
        {
            if (config == null) throw new ArgumentNullException("config");
            base.Initialize(string.IsNullOrEmpty(name) ? "SqliteProfileProvider" : name, config);
            cs = AccountsDb.ConnectionString(config);
            appName = AccountsDb.AppName(config);
        }

        public override string ApplicationName { get { return appName; } set { appName = value; appId = null; } }

        AccountsDb Open() { return new AccountsDb(cs); }
        Guid App(AccountsDb db) { if (appId == null) appId = db.AppId(appName); return appId.Value; }

        static bool UsesConverter(SettingsProperty p, TypeConverter conv)
        {
            return p.SerializeAs != SettingsSerializeAs.Binary && p.SerializeAs != SettingsSerializeAs.Xml &&
                   conv.CanConvertFrom(typeof(string)) && conv.CanConvertTo(typeof(string));
        }

        static string Serialize(SettingsPropertyValue pv)
        {
            object v = pv.PropertyValue;
            if (v == null) return null;
            SettingsProperty p = pv.Property;
            if (p.SerializeAs == SettingsSerializeAs.Binary) return Convert.ToBase64String((byte[])pv.SerializedValue);
            if (v is string) return (string)v;
            var conv = TypeDescriptor.GetConverter(p.PropertyType);
            if (UsesConverter(p, conv)) return conv.ConvertToInvariantString(v);
            var w = new StringWriter();
            new XmlSerializer(p.PropertyType).Serialize(w, v);
            return w.ToString();
        }

        static void Deserialize(SettingsPropertyValue pv, string s)
        {
            SettingsProperty p = pv.Property;
            if (p.SerializeAs == SettingsSerializeAs.Binary) { pv.SerializedValue = Convert.FromBase64String(s); return; }
            if (p.PropertyType == typeof(string) || p.PropertyType == typeof(object)) pv.PropertyValue = s;
            else
            {
                var conv = TypeDescriptor.GetConverter(p.PropertyType);
                pv.PropertyValue = UsesConverter(p, conv) ? conv.ConvertFromInvariantString(s)
                                 : new XmlSerializer(p.PropertyType).Deserialize(new StringReader(s));
            }
            pv.IsDirty = false;
            pv.Deserialized = true;
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            var stored = new Dictionary<string, string>(StringComparer.Ordinal);
            string userName = context["UserName"] as string;
            if (!string.IsNullOrEmpty(userName))
                using (var db = Open())
                {
                    object id = db.UserId(App(db), userName);
                    if (id != null)
                        foreach (var kv in db.Query("SELECT PropertyName, PropertyValue FROM aspnet_Profile WHERE UserId=@0",
                                 r => new KeyValuePair<string, string>(AccountsDb.S(r[0]), AccountsDb.S(r[1])), AccountsDb.G(id)))
                            stored[kv.Key] = kv.Value;
                }
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty p in collection)
            {
                var pv = new SettingsPropertyValue(p);
                string s;
                if (stored.TryGetValue(p.Name, out s) && s != null)
                {
                    try { Deserialize(pv, s); }
                    catch (Exception) { if (p.ThrowOnErrorDeserializing) throw; pv = new SettingsPropertyValue(p); }
                }
                values.Add(pv);
            }
            return values;
        }

        /// <summary>Writes the changed values of an existing user (a null value deletes the row);
        /// does nothing for a user name that isn't a membership user.</summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            string userName = context["UserName"] as string;
            if (string.IsNullOrEmpty(userName)) return;
            using (var db = Open())
            {
                object o = db.UserId(App(db), userName);
                // SqlProfileProvider creates the missing user row and saves the values, so
                // anonymous profiles persist there; here they are dropped.
                if (o == null) return;
                Guid id = AccountsDb.G(o);
                DateTime now = DateTime.UtcNow;
                db.Begin();
                foreach (SettingsPropertyValue pv in collection)
                {
                    if (!pv.IsDirty) continue;
                    string s = Serialize(pv);
                    if (s == null) db.Exec("DELETE FROM aspnet_Profile WHERE UserId=@0 AND PropertyName=@1", id, pv.Name);
                    else db.Exec("INSERT OR REPLACE INTO aspnet_Profile (UserId, PropertyName, PropertyValue, LastUpdatedDate) VALUES (@0,@1,@2,@3)",
                                 id, pv.Name, s, now);
                }
                db.Commit();
                foreach (SettingsPropertyValue pv in collection) pv.IsDirty = false;
            }
        }

        public override int DeleteProfiles(string[] usernames)
        {
            int n = 0;
            using (var db = Open())
                foreach (string u in usernames)
                {
                    object id = db.UserId(App(db), u);
                    if (id != null && db.Exec("DELETE FROM aspnet_Profile WHERE UserId=@0", AccountsDb.G(id)) > 0) n++;
                }
            return n;
        }

        /// <summary>
        /// This overload and the inactive-profile and search methods below throw
        /// NotSupportedException, while SqlProfileProvider implements each of them.
        /// </summary>
        public override int DeleteProfiles(ProfileInfoCollection profiles) { throw new NotSupportedException(); }
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    }
}
