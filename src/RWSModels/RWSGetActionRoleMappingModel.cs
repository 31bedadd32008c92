/*
 * One stored row linking a role to an action. RoleId is text and ActionId may be null.
 */
namespace LorreRel.RWSModels
{
    public class RWSGetActionRoleMappingModel
    {
        public int? MappingId { get; set; }
        public int? ActionId { get; set; }
        public string RoleName { get; set; }
        public string RoleId { get; set; }
        public string ActionName { get; set; }
    }
}
