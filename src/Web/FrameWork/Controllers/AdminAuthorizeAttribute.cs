using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using NORLENIA.Data.Interfaces;

namespace NORLENIA.Web.FrameWork.Controllers
{
    /// <summary>
    /// Back-office gate. A signed-out visitor goes to Account/LogOn with the page as returnUrl. A
    /// signed-in user passes with the role Administrator or Super Administrator, or when one of the
    /// user's roles was granted the stored action of this controller and action; anyone else goes
    /// to Account/AccessDenied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
    public class AdminAuthorizeAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// Runs after AjaxAuthorize, so that an Ajax request from a signed-out visitor gets its 401.
        /// </summary>
        public AdminAuthorizeAttribute()
        {
            Order = 0;
        }

        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            return httpContext.User != null && httpContext.User.Identity.IsAuthenticated;
        }

        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            base.OnAuthorization(filterContext);
            if (filterContext.Result != null) return;

            var user = filterContext.HttpContext.User;
            if (user.IsInRole("Administrator") || user.IsInRole("Super Administrator")) return;

            if (!IsGranted(filterContext.ActionDescriptor.ControllerDescriptor.ControllerName,
                           filterContext.ActionDescriptor.ActionName, System.Web.Security.Roles.GetRolesForUser(user.Identity.Name)))
                filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary { { "controller", "Account" }, { "action", "AccessDenied" } });
        }

        private static bool IsGranted(string controller, string actionName, string[] userRoles)
        {
            var resolver = DependencyResolver.Current;
            var action = resolver.GetService<IAppActionRepository>().GetAction(controller, actionName);
            if (action == null) return false;

            var roleRepository = resolver.GetService<IAppRoleRepository>();
            var roleIds = userRoles.Select(r => roleRepository.GetByRoleName(r)).Where(r => r != null).Select(r => r.RoleId).ToList();
            return resolver.GetService<IAppRoleActionRepository>().GetRoleActions(roleIds).Any(ra => ra.ActionId == action.ID);
        }

        protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
        {
            var request = filterContext.HttpContext.Request;
            filterContext.Result = new RedirectResult(FormsAuthentication.LoginUrl + "?returnUrl=" + HttpUtility.UrlEncode(request.RawUrl));
        }
    }
}
