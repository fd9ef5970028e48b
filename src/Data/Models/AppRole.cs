/*
 * Defines the entity object for a role, keyed by RoleId and tied to an application by
 * ApplicationId. The factory fills every required field through the public setters, which check
 * for null and report each change to the Entity Framework change tracker. Only the key setter
 * skips unchanged values; the others report on every assignment. Related AppRoleAction entities
 * are reached through the relationship manager under a relationship distinct from the one
 * AppAction uses.
 */
namespace NORLENIA.Data.Models {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    [DataContract(IsReference=true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="VDCCMS4Model", Name="AppRole")]
    public class AppRole : EntityObject {
        
        #region Factory Method
        
        /// <summary>
        /// Create a new AppRole object.
        /// </summary>
        /// <param name="applicationId">Initial value of the ApplicationId property.</param>
        /// <param name="roleId">Initial value of the RoleId property.</param>
        /// <param name="roleName">Initial value of the RoleName property.</param>
        /// <param name="loweredRoleName">Initial value of the LoweredRoleName property.</param>
        public static AppRole CreateAppRole(global::System.Guid applicationId, global::System.Guid roleId, global::System.String roleName, global::System.String loweredRoleName) {
            // Description is not a parameter because it is nullable, so a role created here starts
            // with a null Description until it is set separately.
            AppRole appRole = new AppRole();
            appRole.ApplicationId = applicationId;
            appRole.RoleId = roleId;
            appRole.RoleName = roleName;
            appRole.LoweredRoleName = loweredRoleName;
            return appRole;
        }
        #endregion
        #region Primitive Properties
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public System.Guid ApplicationId
        {
            get
            {
                return _ApplicationId;
            }
            set
            {
                // ApplicationId is not part of the key, so it has no equality guard and is
                // reported as changed even when the same Guid is assigned again.
                ReportPropertyChanging("ApplicationId");
                _ApplicationId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ApplicationId");
            }
        }
        private global::System.Guid _ApplicationId;
        
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid RoleId
        {
            get
            {
                return _RoleId;
            }
            set
            {
                // Only RoleId is the entity key; an unchanged value is skipped so reassigning it
                // raises no notification, while a real change on a tracked role is rejected by the
                // tracker.
                if (_RoleId != value)
                {
                    ReportPropertyChanging("RoleId");
                    _RoleId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("RoleId");
                }
            }
        }
        private global::System.Guid _RoleId;
        
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string RoleName
        {
            get
            {
                return _RoleName;
            }
            set
            {
                ReportPropertyChanging("RoleName");
                // With nullability set to false, a null role name throws a ConstraintException and
                // leaves the previous value in place.
                _RoleName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("RoleName");
            }
        }
        private string _RoleName;
        
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string LoweredRoleName
        {
            get
            {
                return _LoweredRoleName;
            }
            set
            {
                ReportPropertyChanging("LoweredRoleName");
                _LoweredRoleName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("LoweredRoleName");
            }
        }
        private string _LoweredRoleName;
        
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                ReportPropertyChanging("Description");
                // True here matches the nullable column, so null is accepted and stored as is.
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
            }
        }
        private string _Description;
        #endregion
        #region Navigation Properties
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("VDCCMS4Model", "FK_aspnet_RoleActions_aspnet_Roles", "AppRoleAction")]
        public EntityCollection<AppRoleAction> AppRoleActions
        {
            get
            {
                // The role name in this relationship is AppRoleAction, while AppAction reaches the
                // same type under a different relationship, so the two strings must each match
                // their own mapping.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<AppRoleAction>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_Roles", "AppRoleAction");
            }
            set
            {
                // Null is ignored so that assigning nothing never clears the tracked collection;
                // only a non-null value initializes it.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<AppRoleAction>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_Roles", "AppRoleAction", value);
                }
            }
        }

        #endregion
    }
}
