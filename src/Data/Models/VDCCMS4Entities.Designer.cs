using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;

namespace NORLENIA.Data.Models
{
    public class VDCCMS4Entities : ObjectContext
    {
        #region Constructors

        public VDCCMS4Entities()
            : base("name=VDCCMS4Entities", "VDCCMS4Entities")
        {
            this.ContextOptions.LazyLoadingEnabled = false;
        }

        public VDCCMS4Entities(string connectionString)
            : base(connectionString, "VDCCMS4Entities")
        {
            this.ContextOptions.LazyLoadingEnabled = false;
        }

        public VDCCMS4Entities(EntityConnection connection)
            : base(connection, "VDCCMS4Entities")
        {
            this.ContextOptions.LazyLoadingEnabled = false;
        }

        #endregion

        #region ObjectSet Properties
    
        private ObjectSet<AppAction> _AppActions;
        public ObjectSet<AppAction> AppActions
        {
            get {
                if ((_AppActions == null))
                {
                    _AppActions = base.CreateObjectSet<AppAction>("AppActions");
                }
                return _AppActions;
            }
        }
    
        private ObjectSet<AppRoleAction> _AppRoleActions;
        public ObjectSet<AppRoleAction> AppRoleActions
        {
            get {
                if ((_AppRoleActions == null))
                {
                    _AppRoleActions = base.CreateObjectSet<AppRoleAction>("AppRoleActions");
                }
                return _AppRoleActions;
            }
        }
    
        private ObjectSet<AppRole> _AppRoles;
        public ObjectSet<AppRole> AppRoles
        {
            get {
                if ((_AppRoles == null))
                {
                    _AppRoles = base.CreateObjectSet<AppRole>("AppRoles");
                }
                return _AppRoles;
            }
        }
    
        private ObjectSet<News_Menus> _News_Menus;
        public ObjectSet<News_Menus> News_Menus
        {
            get {
                if ((_News_Menus == null))
                {
                    _News_Menus = base.CreateObjectSet<News_Menus>("News_Menus");
                }
                return _News_Menus;
            }
        }
    
        private ObjectSet<News_Slider> _News_Slider;
        public ObjectSet<News_Slider> News_Slider
        {
            get {
                if ((_News_Slider == null))
                {
                    _News_Slider = base.CreateObjectSet<News_Slider>("News_Slider");
                }
                return _News_Slider;
            }
        }
    
        private ObjectSet<Sys_Message> _Sys_Message;
        public ObjectSet<Sys_Message> Sys_Message
        {
            get {
                if ((_Sys_Message == null))
                {
                    _Sys_Message = base.CreateObjectSet<Sys_Message>("Sys_Message");
                }
                return _Sys_Message;
            }
        }
    
        private ObjectSet<Sys_Route> _Sys_Route;
        public ObjectSet<Sys_Route> Sys_Route
        {
            get {
                if ((_Sys_Route == null))
                {
                    _Sys_Route = base.CreateObjectSet<Sys_Route>("Sys_Route");
                }
                return _Sys_Route;
            }
        }
    
        private ObjectSet<Sys_RouteParameter> _Sys_RouteParameter;
        public ObjectSet<Sys_RouteParameter> Sys_RouteParameter
        {
            get {
                if ((_Sys_RouteParameter == null))
                {
                    _Sys_RouteParameter = base.CreateObjectSet<Sys_RouteParameter>("Sys_RouteParameter");
                }
                return _Sys_RouteParameter;
            }
        }
    
        private ObjectSet<Sys_Setting> _Sys_Setting;
        public ObjectSet<Sys_Setting> Sys_Setting
        {
            get {
                if ((_Sys_Setting == null))
                {
                    _Sys_Setting = base.CreateObjectSet<Sys_Setting>("Sys_Setting");
                }
                return _Sys_Setting;
            }
        }
    
        private ObjectSet<Sys_SourceMessage> _Sys_SourceMessage;
        public ObjectSet<Sys_SourceMessage> Sys_SourceMessage
        {
            get {
                if ((_Sys_SourceMessage == null))
                {
                    _Sys_SourceMessage = base.CreateObjectSet<Sys_SourceMessage>("Sys_SourceMessage");
                }
                return _Sys_SourceMessage;
            }
        }
    
        private ObjectSet<Sys_fancyBox> _Sys_fancyBox;
        public ObjectSet<Sys_fancyBox> Sys_fancyBox
        {
            get {
                if ((_Sys_fancyBox == null))
                {
                    _Sys_fancyBox = base.CreateObjectSet<Sys_fancyBox>("Sys_fancyBox");
                }
                return _Sys_fancyBox;
            }
        }
    
        private ObjectSet<News_Articles> _News_Articles;
        public ObjectSet<News_Articles> News_Articles
        {
            get {
                if ((_News_Articles == null))
                {
                    _News_Articles = base.CreateObjectSet<News_Articles>("News_Articles");
                }
                return _News_Articles;
            }
        }
    
        private ObjectSet<News_Categories> _News_Categories;
        public ObjectSet<News_Categories> News_Categories
        {
            get {
                if ((_News_Categories == null))
                {
                    _News_Categories = base.CreateObjectSet<News_Categories>("News_Categories");
                }
                return _News_Categories;
            }
        }
    
        private ObjectSet<SuportOnline_YM> _SuportOnline_YM;
        public ObjectSet<SuportOnline_YM> SuportOnline_YM
        {
            get {
                if ((_SuportOnline_YM == null))
                {
                    _SuportOnline_YM = base.CreateObjectSet<SuportOnline_YM>("SuportOnline_YM");
                }
                return _SuportOnline_YM;
            }
        }
    
        private ObjectSet<ImageMaketing> _ImageMaketings;
        public ObjectSet<ImageMaketing> ImageMaketings
        {
            get {
                if ((_ImageMaketings == null))
                {
                    _ImageMaketings = base.CreateObjectSet<ImageMaketing>("ImageMaketings");
                }
                return _ImageMaketings;
            }
        }
    
        private ObjectSet<BoxMail> _BoxMails;
        public ObjectSet<BoxMail> BoxMails
        {
            get {
                if ((_BoxMails == null))
                {
                    _BoxMails = base.CreateObjectSet<BoxMail>("BoxMails");
                }
                return _BoxMails;
            }
        }
    
        private ObjectSet<VideoMaketing> _VideoMaketings;
        public ObjectSet<VideoMaketing> VideoMaketings
        {
            get {
                if ((_VideoMaketings == null))
                {
                    _VideoMaketings = base.CreateObjectSet<VideoMaketing>("VideoMaketings");
                }
                return _VideoMaketings;
            }
        }

        #endregion
    
        public void AddToAppActions(AppAction appAction)
        {
            base.AddObject("AppActions", appAction);
        }
    
        public void AddToAppRoleActions(AppRoleAction appRoleAction)
        {
            base.AddObject("AppRoleActions", appRoleAction);
        }
    
        public void AddToAppRoles(AppRole appRole)
        {
            base.AddObject("AppRoles", appRole);
        }
    
        public void AddToNews_Menus(News_Menus news_Menus)
        {
            base.AddObject("News_Menus", news_Menus);
        }
    
        public void AddToNews_Slider(News_Slider news_Slider)
        {
            base.AddObject("News_Slider", news_Slider);
        }
    
        public void AddToSys_Message(Sys_Message sys_Message)
        {
            base.AddObject("Sys_Message", sys_Message);
        }
    
        public void AddToSys_Route(Sys_Route sys_Route)
        {
            base.AddObject("Sys_Route", sys_Route);
        }
    
        public void AddToSys_RouteParameter(Sys_RouteParameter sys_RouteParameter)
        {
            base.AddObject("Sys_RouteParameter", sys_RouteParameter);
        }
    
        public void AddToSys_Setting(Sys_Setting sys_Setting)
        {
            base.AddObject("Sys_Setting", sys_Setting);
        }
    
        public void AddToSys_SourceMessage(Sys_SourceMessage sys_SourceMessage)
        {
            base.AddObject("Sys_SourceMessage", sys_SourceMessage);
        }
    
        public void AddToSys_fancyBox(Sys_fancyBox sys_fancyBox)
        {
            base.AddObject("Sys_fancyBox", sys_fancyBox);
        }
    
        public void AddToNews_Articles(News_Articles news_Articles)
        {
            base.AddObject("News_Articles", news_Articles);
        }
    
        public void AddToNews_Categories(News_Categories news_Categories)
        {
            base.AddObject("News_Categories", news_Categories);
        }
    
        public void AddToSuportOnline_YM(SuportOnline_YM suportOnline_YM)
        {
            base.AddObject("SuportOnline_YM", suportOnline_YM);
        }
    
        public void AddToImageMaketings(ImageMaketing imageMaketing)
        {
            base.AddObject("ImageMaketings", imageMaketing);
        }
    
        public void AddToBoxMails(BoxMail boxMail)
        {
            base.AddObject("BoxMails", boxMail);
        }
    
        public void AddToVideoMaketings(VideoMaketing videoMaketing)
        {
            base.AddObject("VideoMaketings", videoMaketing);
        }
    }
}
