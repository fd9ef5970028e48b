/*
 * Defines the Entity Framework entity for one route, holding an int key and the collection of its
 * Sys_RouteParameter rows from the FK_Sys_RouteParameter_Sys_Route association.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// Entity Framework entity for one route; its parameters are the other end of FK_Sys_RouteParameter_Sys_Route.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "Sys_Route")]
    public class Sys_Route : EntityObject
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int Id
        {
            get { return _Id; }
            set
            {
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        private int _Id;

        [EdmRelationshipNavigationProperty("VDCCMS4Model", "FK_Sys_RouteParameter_Sys_Route", "Sys_RouteParameter")]
        [DataMember()]
        public EntityCollection<Sys_RouteParameter> Sys_RouteParameter
        {
            // The RelationshipManager creates and keeps this collection; the relationship and role
            // names must match the assembly's EdmRelationship attribute or the lookup throws.
            get { return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Sys_RouteParameter>("VDCCMS4Model.FK_Sys_RouteParameter_Sys_Route", "Sys_RouteParameter"); }
            set
            {
                // Null is ignored and the current collection kept; a non-null one is handed to the
                // RelationshipManager to become this end's collection.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Sys_RouteParameter>("VDCCMS4Model.FK_Sys_RouteParameter_Sys_Route", "Sys_RouteParameter", value);
                }
            }
        }
    }
}
