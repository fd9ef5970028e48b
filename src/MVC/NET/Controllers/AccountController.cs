/*
 * Manages user accounts, roles and per-role action permissions for an admin area, built on the
 * ASP.NET Membership, Roles and Profile providers plus three repositories for actions, role-action
 * links and roles. Sign-in goes through MembershipService and FormsService, which Initialize fills
 * with defaults when nothing has assigned them. The Telerik grid actions change provider data and
 * then rebuild their whole data set through GetUserList, GetRoleList, GetUsersInRole or
 * GetRolesForUser. Permissions are AppAction rows: GenerateAction finds controller actions by
 * reflection that are not stored yet, and role permissions are shown as the full action list with
 * each row marked by whether the role has a link to it. Index, LogOn, LogOff, ForgotPassword,
 * AccessDenied and UpdateProfile have no AdminAuthorize attribute of their own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using MvcPaging;
using NORLENIA.Data.Models;
using NORLENIA.Data.ViewModels;
using Telerik.Web.Mvc;
using NORLENIA.MVC.NET.Models;
using NORLENIA.Web.FrameWork;
using NORLENIA.Web.FrameWork.Controllers;
using NORLENIA.Web.FrameWork.UI;
using System.Reflection;
using NORLENIA.Data.Interfaces;
using System.Net.Configuration;
using System.Configuration;

namespace NORLENIA.MVC.NET.Controllers
{
    /// <summary>
    /// Admin controller for users, roles and permissions; the repositories come from the
    /// constructor, while the two services are set in Initialize or by whoever assigns the
    /// properties before the request runs.
    /// </summary>
    public class AccountController : AdminBaseController
    {
        //
        // GET: /Account/
        private const int defaultPageSize = 10;       
        /// <summary>
        /// Stores AppAction rows, which hold controller/action name pairs with descriptions; the
        /// permission grids and the reflection scan read and write them.
        /// </summary>
        IAppActionRepository appActionRepository;       
        /// <summary>
        /// Holds the links between role ids and action ids; its cache is cleared after an action is
        /// deleted.
        /// </summary>
        IAppRoleActionRepository appRoleActionRepository;
        /// <summary>
        /// Turns a role name from the grid into the role record whose RoleId the role-action links
        /// use.
        /// </summary>
        IAppRoleRepository appRoleRepository;            
        /// <summary>
        /// The constructor leaves this null; Initialize supplies FormsAuthenticationService only
        /// when nothing was assigned earlier.
        /// </summary>
        public IFormsAuthenticationService FormsService { get; set; }
        /// <summary>
        /// Used for validation, user creation, password change and minimum password length; the
        /// default comes from Initialize.
        /// </summary>
        public IMembershipService MembershipService { get; set; }


        /// <summary>
        /// Runs before any action method, so both services are set before LogOn, Register or
        /// ChangePassword touch them.
        /// </summary>
        protected override void Initialize(System.Web.Routing.RequestContext requestContext)
        {
            if (FormsService == null) { FormsService = new FormsAuthenticationService(); }
            if (MembershipService == null) { MembershipService = new AccountMembershipService(); }

            base.Initialize(requestContext);
        }
        /// <summary>
        /// Stores the repositories without null checks, so a missing repository only shows up when
        /// a permission action calls it.
        /// </summary>
        public AccountController(IAppActionRepository appActionRepository, IAppRoleActionRepository appRoleActionRepository, IAppRoleRepository appRoleRepository)
        {          
            this.appActionRepository = appActionRepository;         
            this.appRoleActionRepository = appRoleActionRepository;
            this.appRoleRepository = appRoleRepository;
        }

        #region UpdateProfile

        /// <summary>
        /// For each row of table TEMPPHUONG1, looks up the profile of that row's username and sets
        /// its ZoneID from the position column. int.Parse throws on a non-numeric position, which
        /// stops the loop; profiles saved before that row keep their new value.
        /// </summary>
        public ActionResult UpdateProfile()
        {
            using (SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["ProjectManagementSystem"].ConnectionString))
            {
                connection.Open();
                SqlCommand command = new SqlCommand("select * from TEMPPHUONG1", connection);
                SqlDataReader reader = command.ExecuteReader();
                while(reader.Read())
                {
                    // A null result skips the row, so usernames without a profile are ignored.
                    var u = NORLENIA.MVC.NET.Models.UserProfile.GetUserProfile(reader["username"].ToString());
                    if(u != null)
                    {
                        u.ZoneID = int.Parse(reader["position"].ToString());
                        u.Save();
                    }
                }
                connection.Close();
            }
            return View("hello world");
        }
        #endregion
        #region User
        //
        // Index

        public ActionResult Index()
        {
            // The user list is the landing page of this controller.
            return RedirectToAction("List");
        }

        //
        // GET: /List User:

        [AdminAuthorize]
        [HttpGet]
        public ActionResult List(int? page)
        {
            ViewData["find_right"] = "";
            // The page number in the query starts at 1, while ToPagedList takes a zero-based
            // index: page=3 gives index 2, and a missing page gives 0.
            var currentPage = page.HasValue ? page.Value - 1 : 0;
            if (Request.IsAjaxRequest()) return View(GetUserList().ToPagedList(currentPage, defaultPageSize));
            else return View(GetUserList().ToPagedList(currentPage, defaultPageSize));
        }

        /// <summary>
        /// Postback of the user list form: first runs the chosen bulk event, then applies the
        /// search box and pages the result.
        /// </summary>
        [AdminAuthorize]
        [HttpPost]
        public ActionResult List(string title, string[] btrap_checkitem, string events, int? page)
        {
            ViewData["find_right"] = title;
            var currentPage = page.HasValue ? page.Value - 1 : 0;
            switch (events)
            {
                // Only the "_delete" event does anything; any other value just shows the list
                // again.
                case "_delete":
                    if (btrap_checkitem != null)
                    {
                        foreach (var item in btrap_checkitem)
                        {
                            // The user named "admin" is never deleted. The true argument also
                            // removes the user's related role and profile data.
                            if (item != "admin") Membership.DeleteUser(item, true);
                        }
                    }
                    break;
            }
            // The list is read after the deletions, so deleted users no longer appear.
            IEnumerable<UserViewModel> users = GetUserList();
            if (string.IsNullOrWhiteSpace(title))
            {
                users = users.ToPagedList(currentPage, defaultPageSize);
            }
            else
            {
              
                // Exact match ignoring case, not a substring search: "Admin" finds "admin", but
                // "adm" finds nothing. Paging then applies to the filtered list.
                users = users.Where(p => p.UserName.ToLower() == title.ToLower()).ToPagedList(currentPage, defaultPageSize);
            }

           
            return View(users);
        }
        
        /// <summary>
        /// Grid delete: same "admin" rule as the bulk delete, then returns the full, unpaged user
        /// list as grid data.
        /// </summary>
        [AdminAuthorize]
        [GridAction]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult _DeleteAjax(string userName)
        {
            if (userName != "admin") Membership.DeleteUser(userName, true);
            return View(new GridModel(GetUserList()));
        }
        [GridAction]
        [AdminAuthorize]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult _UpdateAjax(string userName)
        {
            // The "admin" account cannot be changed from the grid.
            if (userName != "admin")
            {
                // update in memberdhip provider
                var u = Membership.GetUser(userName);

                // update in user list
                var user = GetUserList().SingleOrDefault(o => o.UserName == userName);
                // Binds the posted grid fields onto the view model; only IsApproved is copied back
                // to the membership user, so other edited columns are not stored.
                TryUpdateModel(user);
                u.IsApproved = user.IsApproved;
                Membership.UpdateUser(u);
            }
            return View(new GridModel(GetUserList()));
        }
        /// <summary>
        /// Builds one view model per membership user with one Roles query per user. Only the first
        /// role is shown, and a user with no roles gets an empty string.
        /// </summary>
        private List<UserViewModel> GetUserList()
        {
            var memberShipUserList = Membership.GetAllUsers();
            var users = new List<UserViewModel>();
            foreach (MembershipUser u in memberShipUserList)
            {
                string role = "";
                string[] arrUserInRoles = Roles.GetRolesForUser(u.UserName);
                if (arrUserInRoles != null && arrUserInRoles.Length > 0) role = arrUserInRoles[0];
                var userModel = new UserViewModel
                {
                    Email = u.Email,
                    IsApproved = u.IsApproved,
                    IsOnline = u.IsOnline,
                    UserName = u.UserName,
                    Role = role,
                    IsLocked = u.IsLockedOut
                };

                users.Add(userModel);
            }
            return users;
        }
        #endregion

        #region LogOn Required
        //
        // GET: /LogOn

        public ActionResult LogOn()
        {
            return View();
        }

        //
        // POST: /LogOn

        [HttpPost]
        public ActionResult LogOn(LogOnModel model, string returnUrl)
        {
            // Invalid model state skips the credential check and shows the form again.
            if (ModelState.IsValid)
            {
                if (MembershipService.ValidateUser(model.UserName, model.Password))
                {
                    // Issues the forms ticket; RememberMe chooses a persistent cookie.
                    FormsService.SignIn(model.UserName, model.RememberMe);
                    // Only a returnUrl that stays on this site is followed; anything else goes to
                    // Home.
                    if (IsLocalReturnUrl(returnUrl))
                    {
                        return Redirect(returnUrl);
                    }
                    else
                    {
                        return RedirectToAction("", "Home");
                    }
                }
                else
                {
                    // The same message is put both in ViewBag and in the notification list.
                    string message = Translate.T("app.account", "The user name or password provided is incorrect.");
                    ViewBag.ErrorMessage = message;
                    AddNotification(NotifyType.Error, message);
                }
            }

            // If we got this far, something failed, redisplay form
            return View(model);
        }
        private static bool IsLocalReturnUrl(string url)
        {
            if (String.IsNullOrEmpty(url)) return false;
            if (url[0] == '/') return url.Length == 1 || (url[1] != '/' && url[1] != '\\');
            return url.Length > 1 && url[0] == '~' && url[1] == '/';
        }
        public ActionResult LogOff()
        {
            FormsService.SignOut();

            return RedirectToAction("Index", "Home");
        }
        #endregion

        #region Register and Edit
        //
        // GET: /Register
        [AdminAuthorize]
        public ActionResult Register()
        {
            // Sets defaults for a new account: IsNewRecord and IsApproved are true, and Profile is
            // non-null so the view can bind its fields.
            ViewData["PasswordLength"] = MembershipService.MinPasswordLength;

            ViewBag.menuleftCreate = "create";
            RegisterModel model = new RegisterModel();
            model.Profile = new ProfileModel();
            model.IsNewRecord = true;
            model.IsApproved = true;
            return View(model);
        }

        //
        // POST: /Register

        [HttpPost]
        [AdminAuthorize]
        public ActionResult Register(RegisterModel model)
        {

            if (ModelState.IsValid)
            {
                // Attempt to register the user

                string macdinh = System.Configuration.ConfigurationManager.AppSettings["matkhaumacdinh"];
                // The password comes from the matkhaumacdinh app setting, not from the form, so
                // every account created here starts with that configured value.
                MembershipCreateStatus createStatus = MembershipService.CreateUser(model.UserName, macdinh, model.Email,model.IsApproved);

                if (createStatus == MembershipCreateStatus.Success)
                {
                    var profile = model.Profile;
                    // The profile provider must be set up with UserProfile as its type; otherwise
                    // the as-cast yields null.
                    var up = ProfileBase.Create(model.UserName) as UserProfile;
                    up.CopyFromModel(profile);
                    up.Save();
                    // The role is added only after creation and profile save succeed; a failed
                    // create leaves no profile or role behind.
                    Roles.AddUserToRole(model.UserName, model.Role);
                    return RedirectToAction("List", "Account");
                }
                else
                {
                    // Turns the provider status, such as a duplicate name or email, into readable
                    // text.
                    AddNotification(NotifyType.Error, AccountValidation.ErrorCodeToString(createStatus));
                }
            }
            // If we got this far, something failed, redisplay form
            ViewData["PasswordLength"] = MembershipService.MinPasswordLength;
            return View(model);
        }

        // GET: /Edit
        [AdminAuthorize]
        public ActionResult Edit(string userName)
        {
            // Loads the membership user to prefill email, approval and lockout; the form shows
            // only the first of the user's roles.
            var u = Membership.GetUser(userName);
            var model = new RegisterModel
            {
                UserName = userName,
                Email = u.Email,
                IsNewRecord = false,
                IsApproved = u.IsApproved,
                IsLockedOut = u.IsLockedOut
            };
            string[] arrUserInRoles = Roles.GetRolesForUser(userName);
            if (arrUserInRoles != null && arrUserInRoles.Length > 0)
            {
                model.Role = arrUserInRoles[0];
            }

            var profile = new ProfileModel(userName);
            model.Profile = profile;
            ViewBag.menuleftCreate = "create";
            return View(model);
        }

        //
        // POST: /Edit

        [HttpPost]
        [AdminAuthorize]
        public ActionResult Edit(RegisterModel model)
        {
            // Order of saving: unlock, then email and approval through UpdateUser, then the
            // profile, then the roles.
            if (ModelState.IsValid)
            {

                var u = Membership.GetUser(model.UserName);
                // Clearing the locked box unlocks the user. Checking it changes nothing, since
                // this code only ever unlocks.
                if (!model.IsLockedOut)
                    u.UnlockUser();
                u.Email = model.Email;
                u.IsApproved = model.IsApproved;
                Membership.UpdateUser(u);
                var profile = model.Profile;
                var v = UserProfile.GetUserProfile(model.UserName);
                v.CopyFromModel(profile);
                v.Save();
                string[] arrUserInRoles = Roles.GetRolesForUser(model.UserName);
                // All current roles are removed before the single chosen role is added, so a user
                // who had several roles ends up with one.
                if (arrUserInRoles != null && arrUserInRoles.Length > 0) Roles.RemoveUserFromRoles(model.UserName, arrUserInRoles);
                Roles.AddUserToRole(model.UserName, model.Role);
                return RedirectToAction("List", "Account");
            }

            ViewData["PasswordLength"] = MembershipService.MinPasswordLength;
            return View(model);
        }


        #endregion
        #region Change and Reset Password

        // GET: /Account/ChangePassword
        [AdminAuthorize]
        public ActionResult ChangePassword()
        {
            return View();
        }

        // POST: /Account/ChangePassword
        [AdminAuthorize]
        [HttpPost]
        public ActionResult ChangePassword(ChangePasswordModel model)
        {
            if (ModelState.IsValid)
            {
                // Changes the password of the signed-in identity, not of a name in the form; the
                // old password must match.
                if (MembershipService.ChangePassword(User.Identity.Name, model.OldPassword, model.NewPassword))
                {
                    AddNotification(NotifyType.Success, Translate.T("app.account", "Your password has been changed successfully."));
                }
                else
                {
                    AddNotification(NotifyType.Error, Translate.T("app.account", "The current password is incorrect or the new password is invalid."));
                }
            }

            // The form comes back with the model in both cases, and the outcome is shown as a
            // notification.
            return View(model);
        }

        // GET: /Account/ForgotPassword
        public ActionResult ForgotPassword()
        {
            return View();
        }

        // POST: /Account/ForgotPassword
        [HttpPost]
        public ActionResult ForgotPassword(ForgotPasswordModel model)
        {
            if (ModelState.IsValid)
            {
                // Resolves the account from the email address; null means no user has that
                // address.
                string userName = Membership.GetUserNameByEmail(model.Email);
                if (userName != null)
                {
                    MembershipUser user = Membership.GetUser(userName);
                    // Locked-out accounts get an error and no new password.
                    if (user.IsLockedOut)
                    {
                        AddNotification(NotifyType.Error, "Tài khoản đã bị khóa. Vui lòng liên hệ ban quản trị");
                    }
                    else
                    {
                        // Case-insensitive check that the posted email matches the stored email of
                        // the user that was found.
                        if (model.Email.ToLower() == user.Email.ToLower())
                        {
                            Mailing m = new Mailing();
                            string messageErr = "";
                            // The new password is only set once the mail that carries it is sent.
                            string newPassword = Guid.NewGuid().ToString("N").Substring(0, 10);
                            StringBuilder sb = new StringBuilder();
                            sb.AppendLine("<div style='font-size:12pt; font-family : Georgia,Times,'Times New Roman',serif ;color: #666666'>");
                            sb.AppendLine("<h2 align='center' style='color:#DF591E;'>Hệ Thống Quản Trị Hồ Sơ Công Trình - Sơn Valdalor</h2>");
                            sb.AppendLine("<p style='line-height: 1.8em; margin: 0 0 1.5em; text-align: justify;'>");
                            sb.AppendLine("Xin chào bạn: <strong>" + user.UserName + "</strong><br/>");
                            sb.AppendLine("Tài khoản của bạn đã được reset lại mật khẩu với thông tin : <br/>");
                            sb.AppendLine("Tên đăng nhập : <strong>" + user.UserName + "</strong><br/>");
                            sb.AppendLine("Mật khẩu: <strong>" + newPassword + "</strong><br/>");
                            sb.AppendLine("Email: <strong>" + model.Email + "</strong><br/>");
                            sb.AppendLine("Hãy đăng nhập vào hệ thống theo link sau và đổi mật khẩu ngay lần đầu tiên sử dụng: <a href='http://portal.example/'>http://portal.example/</a> <br/>");
                            sb.AppendLine("Chúc bạn ngày làm việc vui vẻ!<br/>Trân trọng!</p></div>");
                            // SendMail returns false on failure and puts the reason in messageErr
                            // through the ref parameter.
                            bool kq = m.SendMail(model.Email, "Valdalor", "Thông tin tài khoản hệ thống", sb.ToString(), ref messageErr);
                            if (!kq)
                            {
                                AddNotification(NotifyType.Error, messageErr);
                            }
                            else
                            {
                                // ResetPassword produces a provider-generated password that serves
                                // as the old password, so ChangePassword can set the mailed one
                                // without knowing the current password.
                                user.ChangePassword(user.ResetPassword(), newPassword);
                                AddNotification(NotifyType.Success, "Mật khẩu mới đã được gửi tới email của bạn. Vui lòng check mail và thử lại thông tin đăng nhập");
                            }
                        }
                    }
                }
                else
                {
                    AddNotification(NotifyType.Error, "Địa chỉ email không tồn tại trong hệ thống");
                }
            }

            // Returns the view without a model, so the email field is empty after the post.
            return View();
        }

        #endregion



        #region Role

        /// <summary>
        /// The user list in ViewBag feeds the role page; Ajax grid requests get the role names as
        /// grid data.
        /// </summary>
        [AdminAuthorize]
        [GridAction]
        public ActionResult RoleList()
        {
            ViewBag.UserList = GetUserList();
            if (Request.IsAjaxRequest()) return View(new GridModel(GetRoleList()));
            else return View();
        }
        [AdminAuthorize]
        [AcceptVerbs(HttpVerbs.Post)]
        [GridAction]
        public ActionResult _DeleteRoleAjax(string roleName)
        {
            // The three built-in role names can't be deleted. The true argument makes DeleteRole
            // throw when the role still has members.
            if (roleName != "Administrator" && roleName != "Super Administrator" && roleName != "Registered")
            {
                Roles.DeleteRole(roleName, true);
            }
            return View(new GridModel(GetRoleList()));
        }
        [GridAction]
        [AcceptVerbs(HttpVerbs.Post)]
        [AdminAuthorize]
        public ActionResult _InsertRoleAjax(string roleName)
        {
            // Creating an existing role name is ignored, so double submits do no harm.
            if (!Roles.RoleExists(roleName))
            {
                Roles.CreateRole(roleName);
            }
            return View(new GridModel(GetRoleList()));
        }
        /// <summary>
        /// Lazy iterator: Roles.GetAllRoles runs only when the grid model enumerates the result,
        /// and each role name becomes a model with only RoleName set.
        /// </summary>
        IEnumerable<RoleViewModel> GetRoleList()
        {
            string[] arrRole = Roles.GetAllRoles();

            foreach (string roleName in arrRole)
            {
                RoleViewModel role = new NORLENIA.Data.ViewModels.RoleViewModel();
                role.RoleName = roleName;
                yield return role;
            }

        }
        [GridAction]
        [AdminAuthorize]
        public ActionResult _UserInRoleList(string roleName)
        {
            // Lists the members of one role for the nested grid.
            return View(new GridModel(GetUsersInRole(roleName)));
        }
        /// <summary>
        /// Maps member names to view models with only UserName set.
        /// </summary>
        List<UserAndRoleViewModel> GetUsersInRole(string roleName)
        {
            string[] arrUsers = Roles.GetUsersInRole(roleName);
            List<UserAndRoleViewModel> users = new List<UserAndRoleViewModel>();
            foreach (string u in arrUsers)
            {
                users.Add(new UserAndRoleViewModel { UserName = u });
            }
            return users;
        }
        [GridAction]
        [AcceptVerbs(HttpVerbs.Post)]
        [AdminAuthorize]
        public ActionResult _DeleteUserInRoleAjax(string userName, string roleName)
        {
            // Removes one membership and returns the updated member list of that role.
            Roles.RemoveUserFromRole(userName, roleName);
            return View(new GridModel(GetUsersInRole(roleName)));
        }
        [GridAction]
        [AcceptVerbs(HttpVerbs.Post)]
        [AdminAuthorize]
        public ActionResult _InsertUserInRoleAjax(string userName, string roleName)
        {
            // Only existing users are added, and the Contains check skips users already in the
            // role, since AddUserToRole throws on an existing membership.
            if (Membership.FindUsersByName(userName).Count > 0)
            {
                if (!Roles.GetUsersInRole(roleName).Contains(userName)) Roles.AddUserToRole(userName, roleName);
            }
            return View(new GridModel(GetUsersInRole(roleName)));
        }
        [AdminAuthorize]
        [GridAction]
        public ActionResult _RoleForUserList(string userName)
        {
            // Lists the roles of one user for the nested grid on the user side.
            return View(new GridModel(GetRolesForUser(userName)));
        }
        /// <summary>
        /// Maps role names to view models with only RoleName set.
        /// </summary>
        List<UserAndRoleViewModel> GetRolesForUser(string userName)
        {
            string[] arrRoles = Roles.GetRolesForUser(userName);
            List<UserAndRoleViewModel> roles = new List<UserAndRoleViewModel>();
            foreach (string r in arrRoles)
            {
                roles.Add(new UserAndRoleViewModel { RoleName = r });
            }
            return roles;
        }
        [AdminAuthorize]
        [GridAction]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult _DeleteRoleForUserAjax(string userName, string roleName)
        {
            // Same removal as _DeleteUserInRoleAjax, but returns the user's roles instead of the
            // role's members.
            Roles.RemoveUserFromRole(userName, roleName);
            return View(new GridModel(GetRolesForUser(userName)));
        }
        [GridAction]
        [AcceptVerbs(HttpVerbs.Post)]
        [AdminAuthorize]
        public ActionResult _InsertRoleForUserAjax(string userName, string roleName)
        {
            // Same existence and duplicate checks as _InsertUserInRoleAjax, viewed from the user's
            // side.
            if (Membership.FindUsersByName(userName).Count > 0)
            {
                if (!Roles.GetUsersInRole(roleName).Contains(userName)) Roles.AddUserToRole(userName, roleName);
            }
            return View(new GridModel(GetRolesForUser(userName)));
        }


        #endregion

        #region Permissions

        [GridAction]
        [AdminAuthorize]
        public ActionResult Permissions()
        {
            // Ajax grid requests get all stored actions; a normal request renders the page shell.
            if (Request.IsAjaxRequest()) return View(new GridModel(GetAppAction()));
            else return View();
        }

        [GridAction]
        [AcceptVerbs(HttpVerbs.Post)]
        [AdminAuthorize]
        public ActionResult _DeletePermission(int id)
        {
            // An unknown id is ignored; the role-action cache is cleared only when something was
            // deleted, and only after the save.
            AppAction appAction = appActionRepository.GetById(id);
            if (appAction != null)
            {
                appActionRepository.Delete(appAction);
                appActionRepository.SaveChanges();
                appRoleActionRepository.ClearCache();
            }
            return View(new GridModel(GetAppAction()));
        }

        /// <summary>
        /// Projects every stored AppAction to a grid row; the Select is deferred until the grid
        /// enumerates it.
        /// </summary>
        protected IEnumerable<PermissionViewModel> GetAppAction()
        {
            return appActionRepository.GetAll().Select(o => new NORLENIA.Data.ViewModels.PermissionViewModel
            {
                Controller = o.Controller,
                Action = o.Action,
                ID = o.ID,
                ActionDescription = o.ActionDescription,
                ControllerDescription = o.ControllerDescription
            });
        }
        [GridAction]
        [AdminAuthorize]
        public ActionResult GenerateAction()
        {
            // Ajax requests get the controller actions found by reflection that are not yet
            // stored.
            if (Request.IsAjaxRequest()) return View(new GridModel(GetAppActionMethods()));
            else return View();
        }
        /// <summary>
        /// Loads the executing assembly from its file and scans every type assignable to
        /// Controller. A method is picked only if it is a public instance method whose declared
        /// return type is exactly ActionResult, so methods declared as ViewResult or JsonResult are
        /// skipped. GetAction runs once per such method.
        /// </summary>
        protected IEnumerable<PermissionViewModel> GetAppActionMethods()
        {
            // update action
            var actions = new List<PermissionViewModel>();
            // get all type of controller
            foreach (var t in Assembly.LoadFile(Assembly.GetExecutingAssembly().Location).GetTypes().Where(t => typeof(Controller).IsAssignableFrom(t)))
            {
                // get all public action
                foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.ReturnType == typeof(ActionResult)))
                {
                    // Replace removes every occurrence of "Controller" from the type name, for
                    // example "AccountController" becomes "Account".
                    string controller = t.Name.Replace("Controller", "");

                    // if not exist in database, add to view
                    if (actions.SingleOrDefault(o => o.Controller == controller && o.Action == method.Name) == null && appActionRepository.GetAction(controller, method.Name) == null)
                    {
                        actions.Add(new PermissionViewModel { Controller = controller, Action = method.Name });
                    }
                }
            }

            return actions;
        }
        [GridAction]
        [AdminAuthorize]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult _UpdateGenerateActionAjax([Bind(Prefix = "updated")]IEnumerable<PermissionViewModel> selectedPermission)
        {

            // Only the rows the grid posts under the "updated" prefix arrive; rows marked Selected
            // are added, and all of them are saved in one SaveChanges.
            if (selectedPermission != null)
            {
                foreach (var p in selectedPermission)
                {
                    if (p.Selected) appActionRepository.Add(new AppAction
                    {
                        Controller = p.Controller,
                        Action = p.Action,
                        ActionDescription = p.ActionDescription,
                        ControllerDescription = p.ControllerDescription
                    });
                }
                appActionRepository.SaveChanges();
            }

            // The returned list is scanned again, so the rows just saved disappear from it.
            return View(new GridModel(GetAppActionMethods()));
        }

        /// <summary>
        /// Returns every stored action with Selected set when the role has a link to it. An unknown
        /// role name gives every row Selected false. SingleOrDefault expects at most one link per
        /// action for the role.
        /// </summary>
        protected IEnumerable<PermissionViewModel> GetRoleActions(string roleName)
        {
            var role = appRoleRepository.GetByRoleName(roleName);

            IEnumerable<AppRoleAction> roleActions = new List<AppRoleAction>();

            if (role != null)
            {
                roleActions = appRoleActionRepository.GetRoleActions(role.RoleId);
            }

            var selectedList = new List<PermissionViewModel>();
            var list = appActionRepository.GetAll();
            foreach (var a in list)
            {
                AppRoleAction roleAction = roleActions.SingleOrDefault(o => o.ActionId == a.ID);
                selectedList.Add(new PermissionViewModel
                {
                    Action = a.Action,
                    Controller = a.Controller,
                    Selected = roleAction != null,
                    ID = a.ID,
                    ControllerDescription = a.ControllerDescription,
                    ActionDescription = a.ActionDescription
                });
            }
            return selectedList;
        }
        [AdminAuthorize]
        [GridAction]
        public ActionResult _RoleActionListAjax(string roleName)
        {

            // Feeds the permission checkboxes for the role picked in the grid.
            return View(new GridModel(GetRoleActions(roleName)));
        }
        [GridAction]
        [AcceptVerbs(HttpVerbs.Post)]
        [AdminAuthorize]
        public ActionResult _UpdateRoleActionAjax([Bind(Prefix = "updated")]IEnumerable<PermissionViewModel> selectedPermission, string roleName)
        {

            // An unknown role name changes nothing and still returns the grid rows, all
            // unselected.
            var role = appRoleRepository.GetByRoleName(roleName);
            if (role != null)
            {
                if (selectedPermission != null)
                {
                    foreach (var p in selectedPermission)
                    {
                        // Only the posted rows are touched: checked rows add a link, and unchecked
                        // rows delete the link if one exists. All changes are saved together in
                        // one SaveChanges.
                        if (p.Selected)
                        {
                            appRoleActionRepository.Add(new AppRoleAction
                            {
                                ActionId = p.ID,
                                RoleId = role.RoleId
                            });
                        }
                        else
                        {
                            AppRoleAction actionRoleRemove = appRoleActionRepository.GetRoleAction(role.RoleId, p.ID);
                            if (actionRoleRemove != null)
                            {
                                appRoleActionRepository.Delete(actionRoleRemove);
                            }
                        }
                    }
                    appRoleActionRepository.SaveChanges();
                }
            }
            return View(new GridModel(GetRoleActions(roleName)));
        }

        // GET: /Account/AccessDenied
        public ActionResult AccessDenied()
        {

            // Shown when authorization fails; the message is looked up through Translate under
            // "app.account".
            AddNotification(NotifyType.Error, Translate.T("app.account", "You do not have permission to access this page!"));

            return View();
        }
        #endregion
    }
}
