/*
 * Hosts an elFinder file manager for administrators: Index renders the page and Process serves as
 * the connector endpoint that the client-side manager calls with commands.
 */
using System;
using System.Web;
using System.Web.Mvc;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.Web.FrameWork.Controllers;
using ElFinder.Connector.Configuration;
using ElFinder.Connector;
using ElFinder.Connector.Handlers;
using ElFinder.Connector.Responses;
using System.Web.Script.Serialization;

namespace NORLENIA.Data.Controllers
{
    [AdminAuthorize]
    [AjaxAuthorize]
    public class FileManagerController : NORLENIA.MVC.NET.Controllers.AdminBaseController
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Process1()
        {
            return new EmptyResult();
        }

        public ActionResult Process()
        {
            // The connector configuration is initialised from the current context on every
            // request, before any command is dispatched.
            Configuration.Init(System.Web.HttpContext.Current);
            CommandDispatcher commandDispatcher = new CommandDispatcher(System.Web.HttpContext.Current.Request);
            Response response = commandDispatcher.DispatchCommand();
            switch (response.ContentType)
            {
                // JSON responses are serialized directly into the response body.
                case ContentType.Json:
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    Response.Write(serializer.Serialize(response));
                    break;
                // For data responses the request is ended at once, so nothing further is written.
                case ContentType.Data:
                    Response.End();
                    break;
            }
            // The output has already been written directly, so no view is rendered.
            return new EmptyResult();
        }
    }
}
