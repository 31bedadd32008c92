/*
 * Shows and saves which actions each editor role may perform. The GET action loads the full action
 * list and the stored role-action rows, groups the rows by role, and gives each role its own copy
 * of every action, ticked where a row exists. The POST action writes every posted role and action
 * pair back through RWSCreateUpdateRoleActionMapping, then shows the same view with a success or
 * error message. In both actions, action ID 1 is always ticked.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using LorreRel.RWSFilters;
using LorreRel.RWSHelperRepository;
using LorreRel.RWSModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreRel.Controllers
{
    /// <summary>
    /// Exceptions not caught inside an action, including any thrown by the GET action, go to
    /// RWSGlobalExceptionFilters.
    /// </summary>
    [TypeFilter(typeof(RWSGlobalExceptionFilters))]
    public class RWSUserAccessController : BaseController
    {
        private readonly RWSCommonDBService _rwsCommonDBService;

        public RWSUserAccessController(RWSCommonDBService rwsCommonDBService)
        {
            _rwsCommonDBService = rwsCommonDBService;
        }

        [Route("[action]")]
        [HttpGet]
        public ActionResult Index()
        {
            List<RWSActionType> allActionTypes = _rwsCommonDBService.GetActionMasterData();
            RWSNameRoleActionMappingViewModel actionRole = new RWSNameRoleActionMappingViewModel();
            actionRole.ActionRoleList = new List<RWSRole>();
            List<RWSGetActionRoleMappingModel> existingActionRoles = _rwsCommonDBService.GetRoleActionMapping();
            // A role appears only if it has at least one stored mapping row. If the service
            // returns null or an empty list, the view gets an empty ActionRoleList.
            if (existingActionRoles?.Count > 0)
            {
                // Makes one entry per distinct RoleId and RoleName pair. Every entry points to the
                // same allActionTypes list.
                var roleActions = existingActionRoles.GroupBy(x => new { x.RoleId, x.RoleName }).Select(g => new
                {
                    RoleName = g.Key.RoleName,
                    RoleId = g.Key.RoleId,
                    ActionType = allActionTypes
                }).ToList();

                foreach (var rolemappingitem in roleActions)
                {
                    RWSRole rwsRole = new RWSRole();
                    rwsRole.ActionTypeList = new List<RWSActionType>();
                    // New objects are needed because IsChecked is set per role. Ticking the shared
                    // master objects would carry one role's ticks into the next role.
                    foreach (var data in rolemappingitem.ActionType)
                    {
                        RWSActionType rWSActionType = new RWSActionType()
                        {
                            ID = data.ID,
                            Name = data.Name
                        };
                        rwsRole.ActionTypeList.Add(rWSActionType);
                    }

                    rwsRole.ID = rolemappingitem.RoleId;
                    rwsRole.Name = rolemappingitem.RoleName;

                    foreach (var actionType in rwsRole.ActionTypeList)
                    {
                        // Example: with rows (role A, action 2) and (role B, action 3), role A
                        // shows actions 1 and 2 ticked and action 3 unticked.
                        bool isExist = existingActionRoles.Any(x => x.ActionId == actionType.ID && x.RoleId == rolemappingitem.RoleId);
                        actionType.IsChecked = (actionType.ID == 1) || isExist;
                    }
                    actionRole.ActionRoleList.Add(rwsRole);
                }
            }
            return View(actionRole);
        }

        [Route("[action]")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(RWSNameRoleActionMappingViewModel model)
        {
            try
            {
                foreach (var role in model.ActionRoleList)
                {
                    foreach (var actionItem in role.ActionTypeList)
                    {
                        actionItem.IsChecked = actionItem.ID == 1 || actionItem.IsChecked; //By default Read action should be checked
                        // Every pair is written, ticked or not, so cleared boxes reach the service
                        // as false. There is one call per role per action.
                        _rwsCommonDBService.RWSCreateUpdateRoleActionMapping(actionItem.ID, role.ID, actionItem.IsChecked);
                    }
                }
                ViewData["Success"] = "Role Access Rights Saved Successfully";
                return View("Index", model);
            }
            catch (Exception ex)
            {
                //Log to DB
                _rwsCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, "RWSUserAccessController", "Index Post Action");
                // The posted model is shown again so the editor keeps their selections.
                ViewData["Error"] = ex.Message;
                return View("Index", model);
            }
        }
    }
}
