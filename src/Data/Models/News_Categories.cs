/*
 * An Entity Framework entity for one news category row, with scalar columns and a many-to-one link
 * to a News_Menus entity. Each scalar setter wraps the assignment in ReportPropertyChanging and
 * ReportPropertyChanged so the object context's change tracker records the edit. Before storing,
 * StructuralObject.SetValidValue checks the value, and for strings its flag says whether null is
 * allowed. The News_Menus navigation property and the News_MenusReference property both resolve
 * through one private helper. That helper asks the RelationshipManager with the same relationship
 * and role names, so both properties read and write the same tracked reference.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace NORLENIA.Data.Models
{
    [Serializable]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "News_Categories")]
    [DataContract(IsReference = true)]
    public class News_Categories : EntityObject
    {
        /// <summary>
        /// These names must match the relationship and role in the
        /// EdmRelationshipNavigationProperty attribute on News_Menus, because the
        /// RelationshipManager looks the reference up by them.
        /// </summary>
        private const string MenuRelationshipName = "VDCCMS4Model.FK_Sys_Categories_Core_Menus";
        private const string MenuRoleName = "News_Menus";

        private int _CategoryID;
        private string _CultureId;
        private string _Title;
        private string _Description;
        private int? _OrderID;
        private int? _MenuID;
        private bool? _IsActive;
        private string _Target;
        private string _CategoryURL;
        private bool? _IsChoosen;
        private bool? _AllowGuest;
        private bool? _ShowMenuChildren;

        public News_Categories()
        {
        }

        /// <summary>
        /// Sets only the key and Title, the one non-nullable string; every other column keeps its
        /// default of null.
        /// </summary>
        public static News_Categories CreateNews_Categories(int categoryID, string title)
        {
            var category = new News_Categories();
            category.CategoryID = categoryID;
            category.Title = title;
            return category;
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        public int CategoryID
        {
            get { return _CategoryID; }
            set
            {
                // Assigning the value the key already holds is skipped, so no change notification
                // is raised for the key in that case.
                if (_CategoryID != value)
                {
                    ReportPropertyChanging("CategoryID");
                    _CategoryID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("CategoryID");
                }
            }
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public string CultureId
        {
            get { return _CultureId; }
            set
            {
                // Unlike the key, this and the other scalar setters report a change even when the
                // new value equals the old one.
                ReportPropertyChanging("CultureId");
                _CultureId = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CultureId");
            }
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        public string Title
        {
            get { return _Title; }
            set
            {
                ReportPropertyChanging("Title");
                // Passing false makes SetValidValue reject null, because Title is declared
                // non-nullable, while the other string columns pass true and accept null.
                _Title = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Title");
            }
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public string Description
        {
            get { return _Description; }
            set
            {
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
            }
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public int? OrderID
        {
            get { return _OrderID; }
            set
            {
                ReportPropertyChanging("OrderID");
                // For nullable value types SetValidValue takes no nullability flag, so null is
                // accepted here and stored as is.
                _OrderID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OrderID");
            }
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public int? MenuID
        {
            get { return _MenuID; }
            set
            {
                // This setter changes only the scalar; it does not touch the menu reference
                // exposed by News_Menus.
                ReportPropertyChanging("MenuID");
                _MenuID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MenuID");
            }
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public bool? IsActive
        {
            get { return _IsActive; }
            set
            {
                ReportPropertyChanging("IsActive");
                _IsActive = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsActive");
            }
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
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

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public string CategoryURL
        {
            get { return _CategoryURL; }
            set
            {
                ReportPropertyChanging("CategoryURL");
                _CategoryURL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CategoryURL");
            }
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public bool? IsChoosen
        {
            get { return _IsChoosen; }
            set
            {
                ReportPropertyChanging("IsChoosen");
                _IsChoosen = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsChoosen");
            }
        }

        [DataMember]
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public bool? AllowGuest
        {
            get { return _AllowGuest; }
            set
            {
                ReportPropertyChanging("AllowGuest");
                _AllowGuest = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AllowGuest");
            }
        }

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember]
        public bool? ShowMenuChildren
        {
            get { return _ShowMenuChildren; }
            set
            {
                ReportPropertyChanging("ShowMenuChildren");
                _ShowMenuChildren = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ShowMenuChildren");
            }
        }

        /// <summary>
        /// XmlIgnore and SoapIgnore keep the related menu out of XML and SOAP serialization, while
        /// DataMember still includes it in data contract serialization.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        [SoapIgnore]
        [EdmRelationshipNavigationProperty("VDCCMS4Model", "FK_Sys_Categories_Core_Menus", "News_Menus")]
        public News_Menus News_Menus
        {
            // Reads the related entity from the tracked reference, which is null when no menu is
            // related or loaded.
            get { return MenuReference.Value; }
            set { MenuReference.Value = value; }
        }

        [DataMember]
        [Browsable(false)]
        public EntityReference<News_Menus> News_MenusReference
        {
            get { return MenuReference; }
            set
            {
                // A null assignment is ignored and leaves the current reference in place. A
                // non-null reference is registered with this entity's RelationshipManager under
                // the same relationship and role names.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager
                        .InitializeRelatedReference<News_Menus>(MenuRelationshipName, MenuRoleName, value);
                }
            }
        }

        /// <summary>
        /// Looks the reference up from the RelationshipManager on each access instead of caching
        /// it, so both public properties always see the manager's current reference.
        /// </summary>
        private EntityReference<News_Menus> MenuReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager
                    .GetRelatedReference<News_Menus>(MenuRelationshipName, MenuRoleName);
            }
        }
    }
}
