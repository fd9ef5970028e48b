// Stand-in for the ButtonHandler attribute of the MvcMultiButtonSampleApp sample (not to be had
// here), written from the site's calls: a form with several submit buttons posts to its page's
// own action, and the POST method named like the pressed button handles it.
using System.Reflection;
using System.Web.Mvc;

namespace MvcMultiButtonSampleApp
{
    public class ButtonHandlerAttribute : ActionNameSelectorAttribute
    {
        public override bool IsValidName(ControllerContext controllerContext, string actionName, MethodInfo methodInfo)
        {
            return controllerContext.HttpContext.Request.Form[methodInfo.Name] != null;
        }
    }
}
