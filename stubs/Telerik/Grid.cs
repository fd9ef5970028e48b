// Stand-in for the grid server side of Telerik.Web.Mvc (not to be had here), written from the
// site's calls: [GridAction] turns a view result holding a GridModel into JSON for an Ajax request.
using System.Collections;
using System.Linq;
using System.Web.Mvc;

namespace Telerik.Web.Mvc
{
    /// <summary>
    /// The rows a grid action answers with.
    /// </summary>
    public class GridModel
    {
        public GridModel(IEnumerable data)
        {
            Data = data.Cast<object>().ToList();
            Total = ((IList)Data).Count;
        }

        public IEnumerable Data { get; private set; }
        public int Total { get; private set; }
    }

    /// <summary>
    /// An Ajax request whose action returns a view of a GridModel gets the model as JSON.
    /// </summary>
    public class GridActionAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            var view = filterContext.Result as ViewResultBase;
            if (view != null && view.ViewData.Model is GridModel && filterContext.HttpContext.Request.IsAjaxRequest())
                filterContext.Result = new JsonResult { Data = view.ViewData.Model, JsonRequestBehavior = JsonRequestBehavior.AllowGet };
        }
    }
}
