using System.Data.Objects.DataClasses;
using NORLENIA.Data.Models;

// Tells EF that this assembly's entity classes follow the attribute-based mapping of VDCCMS4Model.
[assembly: EdmSchema()]

// The associations that the navigation properties name, with the role names they spell.
[assembly: EdmRelationship("VDCCMS4Model", "FK_aspnet_RoleActions_aspnet_actions", "aspnet_Actions", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(AppAction), "aspnet_RoleActions", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(AppRoleAction), true)]
[assembly: EdmRelationship("VDCCMS4Model", "FK_aspnet_RoleActions_aspnet_Roles", "aspnet_Roles", System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(AppRole), "AppRoleAction", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(AppRoleAction), true)]
[assembly: EdmRelationship("VDCCMS4Model", "FK_Sys_Categories_Core_Menus", "News_Menus", System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(News_Menus), "News_Categories", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(News_Categories), true)]
[assembly: EdmRelationship("VDCCMS4Model", "FK_Sys_RouteParameter_Sys_Route", "Sys_Route", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(Sys_Route), "Sys_RouteParameter", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(Sys_RouteParameter), true)]
