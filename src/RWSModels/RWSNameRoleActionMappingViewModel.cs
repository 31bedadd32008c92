/*
 * Form model for the role access page: each role with the full action list and its ticks.
 */
using System.Collections.Generic;

namespace LorreRel.RWSModels
{
    public class RWSRole
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public List<RWSActionType> ActionTypeList { get; set; }
    }
    public class RWSNameRoleActionMappingViewModel
    {
        public List<RWSRole> ActionRoleList { get; set; }
    }
}
