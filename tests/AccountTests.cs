/*
 * Drives the back office's account pages end to end through a Browser against a shared
 * SiteFixture: sign-in redirects, registering users, bulk delete, roles, per-action permissions,
 * and forgotten and changed passwords. Most tests start from Admin, which signs in as admin, and
 * use Register and AddRole to set up data. Both helpers assert their own success, so a broken
 * setup step fails where it happens. Names come from Token, so a test does not reuse data left on
 * the shared site by other tests or earlier runs. The forgotten-password test reads outgoing mail
 * through site.Mail and briefly rewrites the MailPort setting with SQL.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Sign-in, users, roles and permissions of the back office.
    /// </summary>
    [Collection("site")]
    public class AccountTests
    {
        /// <summary>
        /// In xUnit, every test class in the "site" collection shares one fixture, so users and
        /// roles created here stay on the site for the other tests.
        /// </summary>
        private readonly SiteFixture site;

        public AccountTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// "u" plus the first 10 hex digits of a new Guid gives an 11-character name, for example
        /// "u3f9a0c1b2d".
        /// </summary>
        private static string Token()
        {
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        private Browser Admin()
        {
            return new Browser(site).SignIn("admin", "admin123");
        }

        private static void Register(Browser admin, string userName, string role, string fullName = "", string phone = "")
        {
            admin.Post("/Account/Register", Browser.Form("IsNewRecord", "True", "UserName", userName, "Email", userName + "@x.test",
                "Role", role, "IsApproved", "true", "IsApproved", "false", "Profile.FullName", fullName, "Profile.Phone", phone,
                "Profile.ProvinceId", "7", "Profile.ZoneID", "3"));
            Assert.Equal("/Account/List", admin.Url);
        }

        /// <summary>
        /// Role names are "r" plus a Token, so they begin with "ru". The true flag is passed on
        /// every call that expects JSON back, and the new role must appear in that JSON.
        /// </summary>
        private static string AddRole(Browser admin)
        {
            string role = "r" + Token();
            admin.Post("/Account/_InsertRoleAjax", Browser.Form("roleName", role), true);
            Assert.Contains("\"RoleName\":\"" + role + "\"", admin.Html);
            return role;
        }

        [Fact]
        public void SignedOutVisitorComesBackAfterSignIn()
        {
            var browser = new Browser(site);
            browser.Get("/Account/RoleList");
            // The site URL-encodes the slashes of returnUrl as %2f. Posting the form back to that
            // same URL carries returnUrl along, and that is what brings the visitor back to
            // RoleList.
            Assert.Equal("/Account/LogOn?returnUrl=%2fAccount%2fRoleList", browser.Url);
            browser.Post(browser.Url, Browser.Form("UserName", "admin", "Password", "admin123"));
            Assert.Equal("/Account/RoleList", browser.Url);
            Assert.Contains("Log off", browser.Text);
        }

        [Fact]
        public void WrongPasswordAtLogOnShowsTheMessage()
        {
            string user = Token();
            Register(Admin(), user, "Administrator");
            // A wrong password leaves the browser on LogOn with the message, not on another page.
            var browser = new Browser(site).SignIn(user, "not-" + user);
            Assert.StartsWith("/Account/LogOn", browser.Url);
            Assert.Contains("The user name or password provided is incorrect.", browser.Text);
        }

        [Fact]
        public void RegisteredUserHasDefaultPasswordAndProfile()
        {
            string user = Token();
            var admin = Admin();
            Register(admin, user, "Registered", "Nguyễn Văn " + user, "0909123");
            admin.Get("/Account/Edit?userName=" + user);
            Assert.Contains("value=\"Nguyễn Văn " + user + "\"", admin.Html);
            Assert.Contains("value=\"0909123\"", admin.Html);
            Assert.Contains("<option selected=\"selected\">Registered</option>", admin.Html);

            // signed in, but the role Registered may not open the dashboard
            var browser = new Browser(site).SignIn(user, "123456a");
            // Signing in with "123456a" works even though no password was given at registration,
            // so it is the default. The Registered role is then sent to AccessDenied.
            Assert.Equal("/Account/AccessDenied", browser.Url);
        }

        [Fact]
        public void DeleteTickedNeverRemovesAdmin()
        {
            string user = Token();
            var admin = Admin();
            Register(admin, user, "Registered");
            // Ticks both admin and the new user for _delete. Afterwards the user is gone from the
            // list filtered by its name, and a second search shows admin still listed.
            admin.Post("/Account/List", Browser.Form("title", user, "events", "_delete", "btrap_checkitem", "admin", "btrap_checkitem", user));
            Assert.DoesNotContain("name=\"btrap_checkitem\" value=\"" + user + "\"", admin.Html);
            admin.Post("/Account/List", Browser.Form("title", "admin"));
            Assert.Contains("name=\"btrap_checkitem\" value=\"admin\"", admin.Html);
        }

        [Fact]
        public void RoleGetsUserAndAdministratorStays()
        {
            string user = Token();
            var admin = Admin();
            Register(admin, user, "Registered");
            string role = AddRole(admin);
            admin.Post("/Account/_InsertUserInRoleAjax", Browser.Form("userName", user, "roleName", role), true);
            admin.Get("/Account/_RoleForUserList?userName=" + user, true);
            Assert.Contains("\"RoleName\":\"" + role + "\"", admin.Html);

            // Deleting the Administrator role is refused: the reply still lists it.
            admin.Post("/Account/_DeleteRoleAjax", Browser.Form("roleName", "Administrator"), true);
            Assert.Contains("\"RoleName\":\"Administrator\"", admin.Html);
            admin.Post("/Account/_DeleteRoleAjax", Browser.Form("roleName", role), true);
            Assert.DoesNotContain(role, admin.Html);
        }

        [Fact]
        public void GrantedActionOpensPageForThatRoleOnly()
        {
            var admin = Admin();
            // GenerateAction lists actions not yet registered, each with ID 0. Saving Account/Edit
            // removes it from that list, and Permissions then shows the ID it was given, which the
            // regex captures.
            admin.Get("/Account/GenerateAction", true);
            Assert.Contains("{\"ID\":0,\"Action\":\"Edit\",\"Controller\":\"Account\"", admin.Html);
            admin.Post("/Account/_UpdateGenerateActionAjax", Browser.Form("updated[0].Controller", "Account", "updated[0].Action", "Edit",
                "updated[0].ControllerDescription", "Tài khoản", "updated[0].ActionDescription", "Sửa", "updated[0].Selected", "true"), true);
            Assert.DoesNotContain("\"Action\":\"Edit\",\"Controller\":\"Account\"", admin.Html);
            admin.Get("/Account/Permissions", true);
            string id = Regex.Match(admin.Html, "\"ID\":(\\d+),\"Action\":\"Edit\",\"Controller\":\"Account\"").Groups[1].Value;

            string granted = AddRole(admin), other = AddRole(admin), userA = Token(), userB = Token();
            Register(admin, userA, granted);
            Register(admin, userB, other);
            // Grants Account/Edit to the granted role only. The reply echoes the row with its
            // descriptions and Selected true.
            admin.Post("/Account/_UpdateRoleActionAjax", Browser.Form("roleName", granted, "updated[0].ID", id, "updated[0].Controller", "Account",
                "updated[0].Action", "Edit", "updated[0].Selected", "true"), true);
            Assert.Contains("\"ID\":" + id + ",\"Action\":\"Edit\",\"Controller\":\"Account\",\"ControllerDescription\":\"Tài khoản\",\"ActionDescription\":\"Sửa\",\"Selected\":true", admin.Html);

            // userA, in the granted role, stays on Edit. userB, in the other role, is sent to
            // AccessDenied.
            var a = new Browser(site).SignIn(userA, "123456a");
            a.Get("/Account/Edit?userName=" + userA);
            Assert.Equal("/Account/Edit?userName=" + userA, a.Url);
            var b = new Browser(site).SignIn(userB, "123456a");
            b.Get("/Account/Edit?userName=" + userB);
            Assert.Equal("/Account/AccessDenied", b.Url);
        }

        [Fact]
        public void ForgotPasswordMailsANewPasswordThatSignsIn()
        {
            string user = Token();
            Register(Admin(), user, "Administrator");
            var browser = new Browser(site);
            browser.Post("/Account/ForgotPassword", Browser.Form("Email", user + "@x.test"));
            Assert.Contains("Mật khẩu mới đã được gửi", browser.Text);

            // Looks in the captured mail for the one addressed to this user; the test fails if
            // none is found.
            string mail = site.Mail.WaitFor("To: " + user + "@x.test");
            Assert.NotNull(mail);
            // The text after the first blank line is taken as the body. Its line breaks are
            // stripped before base64 decoding, and the result is read as UTF-8. The new password
            // is the text inside the strong tag after the label.
            string body = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Split(mail, "\r?\n\r?\n")[1].Replace("\r", "").Replace("\n", "")));
            string password = Regex.Match(body, "Mật khẩu: <strong>([^<]+)</strong>").Groups[1].Value;
            browser.SignIn(user, password).Get("/Account/ChangePassword");
            Assert.Equal("/Account/ChangePassword", browser.Url);

            // A mail that can't be sent leaves the password as it was.
            string port = site.Sql("SELECT Value FROM Sys_Setting WHERE Name = 'MailPort'");
            // Sets MailPort to the port FreePort returns, and the finally block restores the old
            // value even if the post throws, so later tests still get mail. Signing in again with
            // the mailed password shows the failed request changed nothing.
            site.Sql("UPDATE Sys_Setting SET Value = '" + SiteFixture.FreePort() + "' WHERE Name = 'MailPort'");
            try
            {
                new Browser(site).Post("/Account/ForgotPassword", Browser.Form("Email", user + "@x.test"));
            }
            finally
            {
                site.Sql("UPDATE Sys_Setting SET Value = '" + port + "' WHERE Name = 'MailPort'");
            }
            var again = new Browser(site).SignIn(user, password);
            again.Get("/Account/ChangePassword");
            Assert.Equal("/Account/ChangePassword", again.Url);
        }

        [Fact]
        public void ChangePasswordRefusesWrongCurrentOne()
        {
            string user = Token();
            Register(Admin(), user, "Administrator");
            var browser = new Browser(site).SignIn(user, "123456a");
            browser.Post("/Account/ChangePassword", Browser.Form("OldPassword", "wrong1", "NewPassword", "newpass1", "ConfirmPassword", "newpass1"));
            Assert.Contains("The current password is incorrect", browser.Text);
            // After the refused change, "newpass1" does not sign in; the browser stays on LogOn.
            Assert.StartsWith("/Account/LogOn", new Browser(site).SignIn(user, "newpass1").Url);

            browser.Post("/Account/ChangePassword", Browser.Form("OldPassword", "123456a", "NewPassword", "newpass1", "ConfirmPassword", "newpass1"));
            Assert.Contains("Your password has been changed successfully.", browser.Text);
            // After the accepted change, signing in with "newpass1" leaves LogOn.
            Assert.DoesNotMatch("^/Account/LogOn", new Browser(site).SignIn(user, "newpass1").Url);
        }
    }
}
