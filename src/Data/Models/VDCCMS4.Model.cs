/*
 * Defines Entity Framework change-tracked entity classes for the VDCCMS4Model conceptual model:
 * route parameters, settings, source messages and video marketing items. Each class derives from
 * EntityObject and keeps its column values in private fields. Each value is exposed through a
 * property whose setter calls ReportPropertyChanging before the write and ReportPropertyChanged
 * after it, so the owning ObjectContext can track edits. Static Create methods build an instance
 * and assign only the properties marked non-nullable, so a fresh object already satisfies the null
 * checks that SetValidValue applies. Sys_RouteParameter alone carries a relationship, reaching its
 * Sys_Route through the RelationshipManager rather than through a field of its own.
 */
namespace NORLENIA.Data.Models
{
    /// <summary>
    /// DataContract with IsReference=true makes data-contract serialization keep object identity,
    /// so an object reached twice in a graph, or through a cycle, is written once and referenced
    /// after that.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="VDCCMS4Model", Name="Sys_RouteParameter")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class Sys_RouteParameter : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Fills the three non-nullable columns and leaves DefaultValue, Type and Constraint null;
        /// a null name throws from the Name setter, because that setter validates with nullability
        /// false.
        /// </summary>
        public static Sys_RouteParameter CreateSys_RouteParameter(int id, int route, string name)
        {
            // Assigning through the properties rather than the fields means even a new object goes
            // through the same validation and change reporting as later edits.
            Sys_RouteParameter sys_RouteParameter = new Sys_RouteParameter();
            sys_RouteParameter.Id = id;
            sys_RouteParameter.Route = route;
            sys_RouteParameter.Name = name;
            return sys_RouteParameter;
        }
        /// <summary>
        /// Backing field for the entity key; Id is the only member that writes it, so every change
        /// passes through the tracking calls.
        /// </summary>
        private int _Id;
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Only a value that actually differs is reported, because reporting a key change
                // on an entity the context already tracks raises an error, so re-assigning the
                // same Id must stay a no-op.
                if (_Id != value)
                {
                    // The string passed to ReportPropertyChanging and ReportPropertyChanged must
                    // equal the property name exactly; renaming the property without these strings
                    // breaks change tracking for it.
                    ReportPropertyChanging("Id");
                    _Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        private int _Route;
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Route
        {
            get
            {
                return _Route;
            }
            set
            {
                // Unlike the key, Route has no equality guard, so the context is notified on every
                // assignment, even of the value it already holds.
                ReportPropertyChanging("Route");
                // For a plain int, SetValidValue has nothing to check and returns the value
                // unchanged.
                _Route = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Route");
            }
        }
        private string _Name;
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                // Passing false makes SetValidValue throw on null, matching the non-nullable
                // column; an empty string passes.
                _Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }
        private string _DefaultValue;
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
            set
            {
                ReportPropertyChanging("DefaultValue");
                // DefaultValue, Type and Constraint are nullable columns, so their setters pass
                // true and any string, null included, is stored as given.
                _DefaultValue = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("DefaultValue");
            }
        }
        private string _Type;
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                ReportPropertyChanging("Type");
                _Type = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Type");
            }
        }
        private string _Constraint;
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Constraint
        {
            get
            {
                return _Constraint;
            }
            set
            {
                ReportPropertyChanging("Constraint");
                _Constraint = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Constraint");
            }
        }
    
        /// <summary>
        /// XmlIgnore and SoapIgnore keep the related route out of XML and SOAP serialization, while
        /// DataMember keeps it in data-contract serialization; reads and writes go through the
        /// EntityReference for the Sys_Route end of FK_Sys_RouteParameter_Sys_Route.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("VDCCMS4Model", "FK_Sys_RouteParameter_Sys_Route", "Sys_Route")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Sys_Route Sys_Route
        {
            get
            {
                // The relationship name is qualified with the model namespace and must match the
                // one in the navigation attribute above; Value is whatever the reference currently
                // holds.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Sys_Route>("VDCCMS4Model.FK_Sys_RouteParameter_Sys_Route", "Sys_Route").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Sys_Route>("VDCCMS4Model.FK_Sys_RouteParameter_Sys_Route", "Sys_Route").Value = value;
            }
        }
        /// <summary>
        /// Exposes the EntityReference itself, whose Load and IsLoaded let callers fetch and check
        /// the related route explicitly; Browsable(false) hides it from designers and property
        /// grids.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<Sys_Route> Sys_RouteReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Sys_Route>("VDCCMS4Model.FK_Sys_RouteParameter_Sys_Route", "Sys_Route");
            }
            set
            {
                // A null assignment is ignored; a non-null reference is passed to
                // InitializeRelatedReference, which binds it to this entity, so data-contract
                // deserialization can restore the reference it serialized.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Sys_Route>("VDCCMS4Model.FK_Sys_RouteParameter_Sys_Route", "Sys_Route", value);
                }
            }
        }    }
    
    /// <summary>
    /// A name and value pair; both strings are non-nullable, so the factory and the setters reject
    /// null for either one.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="VDCCMS4Model", Name="Sys_Setting")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class Sys_Setting : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new Sys_Setting object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="value">Initial value of the Value property.</param>
        public static Sys_Setting CreateSys_Setting(int id, string name, string value)
        {
            Sys_Setting sys_Setting = new Sys_Setting();
            sys_Setting.Id = id;
            sys_Setting.Name = name;
            sys_Setting.Value = value;
            return sys_Setting;
        }
        private int _Id;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // The same equality guard as the other keys keeps an unchanged Id from being
                // reported on a tracked entity.
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        private string _Name;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                _Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }
        private string _Value;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                ReportPropertyChanging("Value");
                // Value validates with nullability false like Name, so a setting can never hold
                // null, though it may hold an empty string.
                _Value = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Value");
            }
        }
    }
    
    /// <summary>
    /// Only ID is required; Category and Message are nullable and stay null after the factory runs.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="VDCCMS4Model", Name="Sys_SourceMessage")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class Sys_SourceMessage : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new Sys_SourceMessage object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        public static Sys_SourceMessage CreateSys_SourceMessage(int id)
        {
            Sys_SourceMessage sys_SourceMessage = new Sys_SourceMessage();
            sys_SourceMessage.ID = id;
            return sys_SourceMessage;
        }
        private int _ID;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // This key property is spelled ID, not Id, and the names reported to the context
                // must use that exact spelling.
                if (_ID != value)
                {
                    ReportPropertyChanging("ID");
                    _ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ID");
                }
            }
        }
        private string _Category;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Category
        {
            get
            {
                return _Category;
            }
            set
            {
                ReportPropertyChanging("Category");
                _Category = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Category");
            }
        }
        private string _Message;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                ReportPropertyChanging("Message");
                _Message = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Message");
            }
        }
    }
    
    /// <summary>
    /// Every column except Id is nullable, including the bool flags and OrderID, so null here means
    /// the value was never set, not false or zero.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="VDCCMS4Model", Name="VideoMaketing")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class VideoMaketing : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new VideoMaketing object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        public static VideoMaketing CreateVideoMaketing(int id)
        {
            // The factory sets only the key; the URL, description, image and flag columns stay
            // null until assigned.
            VideoMaketing videoMaketing = new VideoMaketing();
            videoMaketing.Id = id;
            return videoMaketing;
        }
        private int _Id;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        private string _YoutubeUrl;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string YoutubeUrl
        {
            get
            {
                return _YoutubeUrl;
            }
            set
            {
                ReportPropertyChanging("YoutubeUrl");
                // YoutubeUrl, Description and ImageUrl are stored as given; SetValidValue with
                // true does not check content or format.
                _YoutubeUrl = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("YoutubeUrl");
            }
        }
        private string _Description;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                ReportPropertyChanging("Description");
                _Description = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
            }
        }
        private string _ImageUrl;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ImageUrl
        {
            get
            {
                return _ImageUrl;
            }
            set
            {
                ReportPropertyChanging("ImageUrl");
                _ImageUrl = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ImageUrl");
            }
        }
        private global::System.Nullable<bool> _Status;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<bool> Status
        {
            get
            {
                return _Status;
            }
            set
            {
                ReportPropertyChanging("Status");
                // For a Nullable<bool>, SetValidValue returns the value unchanged, and null is a
                // valid result.
                _Status = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Status");
            }
        }
        private global::System.Nullable<bool> _ShowPathHome;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<bool> ShowPathHome
        {
            get
            {
                return _ShowPathHome;
            }
            set
            {
                ReportPropertyChanging("ShowPathHome");
                _ShowPathHome = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ShowPathHome");
            }
        }
        private global::System.Nullable<int> _OrderID;
    	
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> OrderID
        {
            get
            {
                return _OrderID;
            }
            set
            {
                // OrderID is nullable, so code that sorts or takes a maximum over it has to allow
                // for rows where it is null.
                ReportPropertyChanging("OrderID");
                _OrderID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OrderID");
            }
        }
    }
}
