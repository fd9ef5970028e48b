using System.Collections.Generic;
using System.Web.Mvc;
using NORLENIA.Web.FrameWork.UI;

namespace NORLENIA.MVC.NET.Controllers
{
    /// <summary>
    /// Base of the back-office controllers: notifications that the back-office layout shows under
    /// the key "notifications.Success" or "notifications.Error".
    /// </summary>
    public abstract class AdminBaseController : Controller
    {
        /// <summary>
        /// A persisted notification is kept in TempData, so it is still shown after a redirect;
        /// otherwise it is shown by the view of this request only.
        /// </summary>
        protected void AddNotification(NotifyType type, string message, bool persistForTheNextRequest = true)
        {
            string key = "notifications." + type;
            IDictionary<string, object> store = persistForTheNextRequest ? (IDictionary<string, object>)TempData : ViewData;
            var messages = store.ContainsKey(key) ? store[key] as List<string> : null;
            if (messages == null)
            {
                messages = new List<string>();
                store[key] = messages;
            }
            messages.Add(message);
        }

        protected void SuccessNotification(string message, bool persistForTheNextRequest = true)
        {
            AddNotification(NotifyType.Success, message, persistForTheNextRequest);
        }
    }
}
