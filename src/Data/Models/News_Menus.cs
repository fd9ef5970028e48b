/*
 * Defines an entity tracked by the Entity Framework ObjectContext change tracker. Each scalar
 * property keeps its value in a private field and wraps every write in ReportPropertyChanging and
 * ReportPropertyChanged, so the framework can record the old and new values. Instances come either
 * from the CreateNews_Menus factory, which fills only the key, or from the framework when it
 * materializes rows. The News_Categories property has no field of its own; it reads and wires the
 * related collection through the entity's RelationshipManager, using the relationship and role
 * names given in its attribute.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// IsReference = true makes DataContract serialization write each entity once and refer back to
    /// it, so an object reachable twice, such as through a navigation collection, is not
    /// duplicated.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "News_Menus")]
    public class News_Menus : EntityObject
    {
        /// <summary>
        /// Sets only the key, so every nullable property stays null. Because _MenuID starts at 0,
        /// CreateNews_Menus(0) skips the key setter's notifications and leaves MenuID at 0, while
        /// CreateNews_Menus(7) reports the change and stores 7.
        /// </summary>
        public static News_Menus CreateNews_Menus(int menuID)
        {
            News_Menus news_Menus = new News_Menus();
            news_Menus.MenuID = menuID;
            return news_Menus;
        }

        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int MenuID
        {
            get { return _MenuID; }
            set
            {
                // Only the key setter compares first. Assigning the current value raises no change
                // notifications, so re-setting an unchanged MenuID never reaches the change
                // tracker.
                if (_MenuID != value)
                {
                    ReportPropertyChanging("MenuID");
                    _MenuID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("MenuID");
                }
            }
        }
        private int _MenuID;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string CultureId
        {
            get { return _CultureId; }
            // Unlike MenuID, non-key setters report a change even when the new value equals the
            // old one, so any assignment still notifies the change tracker.
            set
            {
                ReportPropertyChanging("CultureId");
                // The true argument lets null through. The string is stored as given, so an empty
                // string and null stay distinct.
                _CultureId = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CultureId");
            }
        }
        private string _CultureId;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Title
        {
            get { return _Title; }
            set
            {
                ReportPropertyChanging("Title");
                _Title = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Title");
            }
        }
        private string _Title;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string MenuUrl
        {
            get { return _MenuUrl; }
            set
            {
                ReportPropertyChanging("MenuUrl");
                _MenuUrl = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MenuUrl");
            }
        }
        private string _MenuUrl;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string ImageUrl
        {
            get { return _ImageUrl; }
            set
            {
                ReportPropertyChanging("ImageUrl");
                _ImageUrl = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ImageUrl");
            }
        }
        private string _ImageUrl;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<System.DateTime> AddedDate
        {
            get { return _AddedDate; }
            set
            {
                ReportPropertyChanging("AddedDate");
                // Nullable DateTime, Guid, int and bool values pass through SetValidValue
                // unchanged, null included; the same holds for each Nullable property below.
                _AddedDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AddedDate");
            }
        }
        private Nullable<System.DateTime> _AddedDate;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<System.Guid> AddedBy
        {
            get { return _AddedBy; }
            set
            {
                ReportPropertyChanging("AddedBy");
                _AddedBy = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AddedBy");
            }
        }
        private Nullable<System.Guid> _AddedBy;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<int> OrderID
        {
            get { return _OrderID; }
            set
            {
                ReportPropertyChanging("OrderID");
                _OrderID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OrderID");
            }
        }
        private Nullable<int> _OrderID;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> IsActive
        {
            get { return _IsActive; }
            set
            {
                ReportPropertyChanging("IsActive");
                _IsActive = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsActive");
            }
        }
        private Nullable<bool> _IsActive;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> IsChoosen
        {
            get { return _IsChoosen; }
            set
            {
                ReportPropertyChanging("IsChoosen");
                _IsChoosen = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsChoosen");
            }
        }
        private Nullable<bool> _IsChoosen;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Target
        {
            get { return _Target; }
            set
            {
                ReportPropertyChanging("Target");
                _Target = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Target");
            }
        }
        private string _Target;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> IsMainMenu
        {
            get { return _IsMainMenu; }
            set
            {
                ReportPropertyChanging("IsMainMenu");
                _IsMainMenu = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsMainMenu");
            }
        }
        private Nullable<bool> _IsMainMenu;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> AllowGuest
        {
            get { return _AllowGuest; }
            set
            {
                ReportPropertyChanging("AllowGuest");
                _AllowGuest = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AllowGuest");
            }
        }
        private Nullable<bool> _AllowGuest;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> ShowMenuChildren
        {
            get { return _ShowMenuChildren; }
            set
            {
                ReportPropertyChanging("ShowMenuChildren");
                _ShowMenuChildren = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ShowMenuChildren");
            }
        }
        private Nullable<bool> _ShowMenuChildren;

        /// <summary>
        /// XmlIgnore and SoapIgnore keep this collection out of XML and SOAP serialization, while
        /// DataMember keeps it in DataContract serialization.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("VDCCMS4Model", "FK_Sys_Categories_Core_Menus", "News_Categories")]
        public EntityCollection<News_Categories> News_Categories
        {
            get
            {
                // There is no backing field: each get asks the RelationshipManager for the
                // collection registered under this relationship name and role name, so both
                // strings must match the model.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<News_Categories>("VDCCMS4Model.FK_Sys_Categories_Core_Menus", "News_Categories");
            }
            set
            {
                // A null value is ignored without error, so assigning null never clears the
                // relationship. A non-null collection is attached as this entity's related
                // collection under the same names the getter uses.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<News_Categories>("VDCCMS4Model.FK_Sys_Categories_Core_Menus", "News_Categories", value);
                }
            }
        }
    }
}
