/*
 * Sets up the site at start-up and ends the per-request state at each request's end.
 * Application_Start fills the route table first. It then puts a Unity container behind MVC's
 * dependency resolver, and that container maps each repository interface to its class, so
 * controllers and filters get repositories through DependencyResolver.Current. At each request's
 * end, the object contexts stored for that request are disposed, so entities do not outlive it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.Data.ObjectContextManagement;
using NORLENIA.Data.Services;
using Unity;

namespace NORLENIA.MVC.NET
{
    /// <summary>
    /// The start of the site: routes, the Unity container behind MVC's dependency resolver, and
    /// the end of each request's object context.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // Routes are tried in order, so these specific patterns come before Default. For
            // example, m3/c5/t7/abc.html gives m=3, c=5, t=7 and title=abc for news_detail, and
            // the namespace argument limits the controller search to NORLENIA.Data.Controllers.
            routes.MapRoute("NewsDetail", "m{m}/c{c}/t{t}/{title}.html",
                new { controller = "Frontend", action = "news_detail" }, new[] { "NORLENIA.Data.Controllers" });
            // Title is optional, so any one- or two-segment path whose first segment begins with m
            // matches here before Default: m3 gives m=3, and m3/abc adds title=abc.
            routes.MapRoute("News", "m{m}/{title}",
                new { controller = "Frontend", action = "news", title = UrlParameter.Optional }, new[] { "NORLENIA.Data.Controllers" });
            routes.MapRoute("Contact", "lien-he.html",
                new { controller = "Frontend", action = "contact" }, new[] { "NORLENIA.Data.Controllers" });
            // This route is last: an empty path gives Frontend/Index, and with no namespace
            // argument, controllers are looked up in every namespace.
            routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Frontend", action = "Index", id = UrlParameter.Optional });
        }

        /// <summary>
        /// No lifetime manager is given, so Unity's default transient lifetime builds a new
        /// repository on each resolve.
        /// </summary>
        public static IUnityContainer CreateContainer()
        {
            var container = new UnityContainer();
            container.RegisterType<IAppActionRepository, AppActionRepository>();
            container.RegisterType<IAppRoleActionRepository, AppRoleActionRepository>();
            container.RegisterType<IAppRoleRepository, AppRoleRepository>();
            container.RegisterType<IArticlesRepository, ArticlesRepository>();
            container.RegisterType<IBoxMailRepository, BoxMailRepository>();
            container.RegisterType<ICategoriesRepository, CategoriesRepository>();
            container.RegisterType<IFancyBoxRepository, FancyBoxRepository>();
            container.RegisterType<IImageMaketingRepository, ImageMaketingRepository>();
            container.RegisterType<IMenusRepository, MenusRepository>();
            container.RegisterType<IMessageRepository, MessageRepository>();
            container.RegisterType<IProductRepository, ProductRepository>();
            container.RegisterType<IRouteParameterRepository, RouteParameterRepository>();
            container.RegisterType<IRouteRepository, RouteRepository>();
            container.RegisterType<ISettingRepository, SettingRepository>();
            container.RegisterType<ISliderRepository, SliderRepository>();
            container.RegisterType<ISourceMessageRepository, SourceMessageRepository>();
            container.RegisterType<ISupportOnline_YMRepository, SupportOnline_YMRepository>();
            container.RegisterType<IVideoMaketingRepository, VideoMaketingRepository>();
            return container;
        }

        protected void Application_Start()
        {
            RegisterRoutes(RouteTable.Routes);
            DependencyResolver.SetResolver(new UnityDependencyResolver(CreateContainer()));
        }

        protected void Application_EndRequest()
        {
            // Although it is called through one closed type, it disposes every IDisposable item in
            // the request's items whose key has the ObjectContext: prefix, whatever its context
            // type.
            AspNetObjectContextManager<ExtendedVDCCMS4Entities>.DisposeRequestContexts(Context);
        }
    }

    /// <summary>
    /// MVC's dependency resolver over Unity. MVC also asks for its own optional services
    /// (IControllerFactory and others); for an interface or abstract type that is not registered
    /// this answers null, so MVC uses its defaults.
    /// </summary>
    public class UnityDependencyResolver : IDependencyResolver
    {
        private readonly IUnityContainer container;

        public UnityDependencyResolver(IUnityContainer container)
        {
            this.container = container;
        }

        public object GetService(Type serviceType)
        {
            // Unity throws when asked for an interface it cannot map, hence this check, which
            // gives null for unregistered services such as IControllerFactory so that MVC falls
            // back to its defaults. A concrete type, such as a controller, is still built by Unity
            // even without a registration, with its repository arguments resolved from the
            // mappings above.
            if ((serviceType.IsInterface || serviceType.IsAbstract) && !container.IsRegistered(serviceType))
                return null;
            return container.Resolve(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return container.ResolveAll(serviceType);
        }
    }
}
