/*
 * Defines the entity object for one controller-and-action entry, with its numeric key and its two
 * description texts. The factory builds an instance by going through the public setters, so the
 * same null checks and change notifications apply there as for later edits. Each scalar setter
 * brackets its write with changing and changed reports, so the Entity Framework change tracker
 * sees every edit. The AppRoleActions collection comes from the relationship manager, not from a
 * field in this class.
 */
namespace NORLENIA.Data.Models {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// IsReference keeps object identity during data-contract serialization, so an action and the
    /// related entities that point back to it serialize as shared references rather than looping.
    /// </summary>
    [DataContract(IsReference=true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="VDCCMS4Model", Name="AppAction")]
    public class AppAction : EntityObject {
        
        #region Factory Method
        
        /// <summary>
        /// Create a new AppAction object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="controller">Initial value of the Controller property.</param>
        /// <param name="action">Initial value of the Action property.</param>
        /// <param name="controllerDescription">Initial value of the ControllerDescription property.</param>
        /// <param name="actionDescription">Initial value of the ActionDescription property.</param>
        public static AppAction CreateAppAction(global::System.Int32 id, global::System.String controller, global::System.String action, global::System.String controllerDescription, global::System.String actionDescription) {
            // The arguments cover every non-nullable property, and each one passes through its
            // setter, so a null string argument fails here in SetValidValue rather than at save
            // time.
            AppAction appAction = new AppAction();
            appAction.ID = id;
            appAction.Controller = controller;
            appAction.Action = action;
            appAction.ControllerDescription = controllerDescription;
            appAction.ActionDescription = actionDescription;
            return appAction;
        }
        #endregion
        #region Primitive Properties
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // The key setter reports nothing when the value is unchanged, so assigning the
                // same ID again is harmless; a real change still reports through
                // ReportPropertyChanging, which the tracker rejects for a key of an entity it
                // already tracks.
                if (_ID != value)
                {
                    ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ID");
                }
            }
        }
        private int _ID;
        
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string Controller
        {
            get
            {
                return _Controller;
            }
            set
            {
                ReportPropertyChanging("Controller");
                // Passing false marks the column as non-nullable, so SetValidValue throws a
                // ConstraintException on null instead of storing it; the later
                // ReportPropertyChanged then never runs.
                _Controller = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Controller");
            }
        }
        private string _Controller;
        
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string Action
        {
            get
            {
                return _Action;
            }
            set
            {
                ReportPropertyChanging("Action");
                _Action = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Action");
            }
        }
        private string _Action;
        
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string ControllerDescription
        {
            get
            {
                return _ControllerDescription;
            }
            set
            {
                ReportPropertyChanging("ControllerDescription");
                _ControllerDescription = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ControllerDescription");
            }
        }
        private string _ControllerDescription;
        
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string ActionDescription
        {
            get
            {
                return _ActionDescription;
            }
            set
            {
                ReportPropertyChanging("ActionDescription");
                // Like the other string properties, this one is reported on every assignment, even
                // when the new text equals the old, which marks it modified for the tracker.
                _ActionDescription = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ActionDescription");
            }
        }
        private string _ActionDescription;
        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// The relationship is left out of XML and SOAP serialization but kept for data-contract
        /// serialization.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("VDCCMS4Model", "FK_aspnet_RoleActions_aspnet_actions", "aspnet_RoleActions")]
        public EntityCollection<AppRoleAction> AppRoleActions
        {
            get
            {
                // The collection is owned by the relationship manager and found by relationship
                // name and target role, so both strings must match the model's mapping exactly.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<AppRoleAction>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_actions", "aspnet_RoleActions");
            }
            set
            {
                // A null assignment is ignored; a non-null one seeds the manager's collection,
                // which lets deserializers restore the related items.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<AppRoleAction>("VDCCMS4Model.FK_aspnet_RoleActions_aspnet_actions", "aspnet_RoleActions", value);
                }
            }
        }

        #endregion
    }
}
