/*
 * Defines an Entity Framework ObjectContext entity that links an action to a role or a user. It
 * holds an integer key, a required action id and optional role and user GUIDs. Scalar setters wrap
 * each write in ReportPropertyChanging and ReportPropertyChanged so the context's change tracking
 * sees it. The AppAction and AppRole navigation properties keep no field of their own; each read
 * and write goes through the RelationshipManager, located by a relationship name and target role
 * that must match the model.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [EdmEntityTypeAttribute(NamespaceName="VDCCMS4Model", Name="AppRoleAction")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class AppRoleAction : EntityObject
    {
        /// <summary>
        /// Create a new AppRoleAction object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="actionId">Initial value of the ActionId property.</param>
        public static AppRoleAction CreateAppRoleAction(int id, int actionId)
        {
            return new AppRoleAction {ID = id, ActionId = actionId};
        }
        #region Primitive Properties
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // The key setter reports a change only when the value differs, so assigning the
                // same ID again raises no notifications.
                if (_ID != value)
                {
                    this.ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ID");
                }
            }
        }
        private int _ID;
    
        /// <summary>
        /// Nothing in this class requires RoleId or UserId to be set; either, both or neither may
        /// hold a value.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> RoleId
        {
            get
            {
                return _RoleId;
            }
            set
            {
                // Unlike ID, this setter and the other scalar setters notify on every assignment,
                // even when the new value equals the old one.
                this.ReportPropertyChanging("RoleId");
                _RoleId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("RoleId");
            }
        }
        private Nullable<global::System.Guid> _RoleId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                this.ReportPropertyChanging("UserId");
                _UserId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("UserId");
            }
        }
        private Nullable<global::System.Guid> _UserId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int ActionId
        {
            get
            {
                return _ActionId;
            }
            set
            {
                this.ReportPropertyChanging("ActionId");
                _ActionId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ActionId");
            }
        }
        private int _ActionId;

        #endregion

        #region Navigation Properties
        
        /// <summary>
        /// XmlIgnore and SoapIgnore leave the related entity out of XML and SOAP serialization,
        /// while DataMember keeps it in data-contract serialization, where IsReference on the class
        /// lets shared or cyclic references be written once.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("VDCCMS4Model", "FK_aspnet_RoleActions_aspnet_actions", "aspnet_Actions")]
        public global::NORLENIA.Data.Models.AppAction AppAction
        {
            get
            {
                // Returns the Value of the entity reference, which is null when the related action
                // is neither loaded nor attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::NORLENIA.Data.Models.AppAction>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_actions", "aspnet_Actions").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::NORLENIA.Data.Models.AppAction>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_actions", "aspnet_Actions").Value = value;
            }
        }
        
        /// <summary>
        /// Exposes the EntityReference itself, so callers can load it or check whether it is
        /// loaded; the Browsable attribute hides it from designers.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<global::NORLENIA.Data.Models.AppAction> AppActionReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::NORLENIA.Data.Models.AppAction>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_actions", "aspnet_Actions");
            }
            set
            {
                // A null assignment is ignored and the current reference kept; a non-null one is
                // registered under the same relationship and role names the getter uses.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::NORLENIA.Data.Models.AppAction>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_actions", "aspnet_Actions", value);
                }
            }
        }
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("VDCCMS4Model", "FK_aspnet_RoleActions_aspnet_Roles", "aspnet_Roles")]
        public global::NORLENIA.Data.Models.AppRole AppRole
        {
            get
            {
                // Same pattern as AppAction, over the role relationship; the strings here must
                // stay identical in the getter, both setters and the attribute.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::NORLENIA.Data.Models.AppRole>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_Roles", "aspnet_Roles").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::NORLENIA.Data.Models.AppRole>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_Roles", "aspnet_Roles").Value = value;
            }
        }
        
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<global::NORLENIA.Data.Models.AppRole> AppRoleReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::NORLENIA.Data.Models.AppRole>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_Roles", "aspnet_Roles");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::NORLENIA.Data.Models.AppRole>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_Roles", "aspnet_Roles", value);
                }
            }
        }

        #endregion
    }
}
