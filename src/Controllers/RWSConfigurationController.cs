/*
 * Serves the configuration page for the translation connection: the GET action shows the stored
 * settings and the page and block property lists split into selected and unselected, and the POST
 * action saves a submitted configuration. Both actions take the user's first role and allow edits
 * only when the role-action mapping links that role to action 2. The POST puts the submitted model
 * into the shared application context, asks the language cloud service for a token and a language
 * list, and puts the previous configuration back on failure. Each outcome of the POST, except an
 * invalid form, returns to the GET action as a redirect carrying an RWSStatusMessage, which the
 * page shows as Success or Error view data.
 */
using EPiServer;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using LorreRel.RWSHelperRepository;
using LorreRel.Constants;
using Microsoft.AspNetCore.Mvc;
using static LorreRel.RWSEntity.RWSConfiguration;
using static LorreRel.RWSModels.RWSConfigurationModel;
using LorreRel.RWSEntity;
using EPiServer.Security;
using System.Configuration;
using LorreRel;
using LorreRel.Controllers;
using Microsoft.Extensions.Logging;
using LorreRel.RWSModels;
using Newtonsoft.Json;
using LorreRel.RWSFilters;

namespace LorreRel.Controllers
{
    [TypeFilter(typeof(RWSGlobalExceptionFilters))]
    public class RWSConfigurationController : BaseController
    {
        private readonly RWSCommonDBService _rwsCommonDBService;
        private readonly RWSLanguageCloudAPIService _rwsLanguageCloudApiService;
        /// <summary>
        /// Static, so every controller instance and every request reads and writes the same
        /// reference; the constructor overwrites it with each injected ApplicationContext.
        /// </summary>
        private static ApplicationContext _applicationContext;
        private readonly ILogger<RWSConfigurationController> _logger;
        private readonly RWSCommonMethodService _rwsCommonMethodService;

        public RWSConfigurationController(RWSCommonDBService rwsCommonDBService, ILogger<RWSConfigurationController> logger, ApplicationContext applicationContext
            , RWSLanguageCloudAPIService rwsLanguageCloudApiService, RWSCommonMethodService rWSCommonMethodService)
        {
            _rwsCommonDBService = rwsCommonDBService;
            _logger = logger;
            _applicationContext = applicationContext;
            _rwsLanguageCloudApiService = rwsLanguageCloudApiService;
            _rwsCommonMethodService = rWSCommonMethodService;
        }

        /// <summary>
        /// Both actions share the route "Index" and are told apart only by HTTP verb.
        /// </summary>
        [HttpGet]
        [Route("[action]")]
        public ActionResult Index(RWSStatusMessage statusMessage)
        {
            // Lists start empty so the view gets non-null collections even when the queries below
            // return nothing.
            RWSConfiguration model = new RWSConfiguration
            {
                UnSelectedList = new List<RWSTblPropertyDefinitionType>(),
                SelectedList = new List<RWSTblPropertyDefinitionType>(),
            };
            var userIDPrincipal = PrincipalInfo.CurrentPrincipal.Identity.Name;
            var role = _rwsCommonDBService.GetRoleByUserName(userIDPrincipal);
            var userRoles = role?.FirstOrDefault();
            var rolebaseaction = _rwsCommonDBService.GetRoleActionMapping();
            // Only the first role is checked: a user with roles "Editors" then "Admins" is judged
            // by "Editors" alone. With no role at all, userRoles is null, so the check compares
            // against a null name.
            model.IsReadOnlyAccess = !rolebaseaction.Where(x => x.ActionId == 2).Any(x => x.RoleName == userRoles?.ToString());
           

            var pageBlockProperty = _rwsCommonDBService.GetConfigurationPageBlockProperties();

            var AllProperty = _rwsCommonDBService.GettblPropertiesDefinationType();
            // Strips properties already chosen for page or block translation by primary key; this
            // mutates the list returned by the service, so later uses of AllProperty see the
            // reduced list.
            AllProperty?.RemoveAll(x => pageBlockProperty.Any(y => y.PageBlockContentTypePKId == x.pkID));
            // Keeps the first property of each name, so two entries named "Title" show once in the
            // unselected list.
            IEnumerable<RWSTblPropertyDefinitionType> distinctlist = AllProperty.DistinctBy(p => p.Name);

            if (distinctlist.Any())
            {
                model.UnSelectedList = distinctlist.ToList();
            }
            // A stored configuration exists, so its values fill the form and the saved property
            // choices form the selected list.
            if (_applicationContext?.Configuration != null)
            {
                var SelectedIDs = new List<int>();
                var selectedList = new List<RWSTblPropertyDefinitionType>();
                model.BaseUrl = _applicationContext.Configuration.BaseUrl;
                model.ClientID = _applicationContext.Configuration.ClientID;
                model.ClientSecret = _applicationContext.Configuration.ClientSecret;
                model.Tenant = _applicationContext.Configuration.Tenant;
                model.SelectedTranslationActionType = _applicationContext.Configuration.SelectedTranslationActionType;
                model.EnableCDATA = _applicationContext.Configuration.EnableCDATA;
                model.AllowPageNameTranslation = _applicationContext.Configuration.AllowPageNameTranslation;
                model.AllowBlockNameTranslation = _applicationContext.Configuration.AllowBlockNameTranslation;
                foreach (var item in pageBlockProperty)
                {
                    SelectedIDs.Add(item.PageBlockContentTypePKId);
                    // Reassigned on every pass; after the loop it holds the keys of all saved
                    // properties in query order.
                    model.SelectedID = SelectedIDs.ToArray();
                    RWSTblPropertyDefinitionType rws = new RWSTblPropertyDefinitionType
                    {
                        pkID = item.PageBlockContentTypePKId,
                        Name = item.PageBlockContentTypeName,
                    };
                    selectedList.Add(rws);
                    // Duplicate keys keep their first occurrence, so a property saved twice
                    // appears once in the selected list.
                    IEnumerable<RWSTblPropertyDefinitionType> selectedDistinct = selectedList.DistinctBy(p => p.pkID);
                    if (selectedDistinct.Any())
                    {
                        model.SelectedList = selectedDistinct.ToList();
                    }
                    // Also drops properties whose name matches a saved one, catching same-named
                    // types with a different key that the RemoveAll above left in. The result is
                    // the same on every pass, since it depends only on the two full lists.
                    IEnumerable<RWSTblPropertyDefinitionType> unselectedDistinct = AllProperty.Where(c => !pageBlockProperty.Any(y => y.PageBlockContentTypeName == c.Name)).DistinctBy(p => p.Name);
                    if (unselectedDistinct != null && unselectedDistinct.Any())
                    {
                        model.UnSelectedList = unselectedDistinct.ToList();
                    }
                }
            }
            else
            {
                if (AllProperty!=null)
                {
                    IEnumerable<RWSTblPropertyDefinitionType> distinctToplist = AllProperty.DistinctBy(p => p.Name);
                    if (distinctToplist!=null && distinctToplist.Any())
                    {
                        model.UnSelectedList = distinctToplist.ToList();
                    }

                }

                // With no configuration stored yet the form defaults the translation action to
                // "Publish".
                model.SelectedTranslationActionType = "Publish";
            }            
            // The POST action's redirects pass the status as route values, which come back here as
            // query string values bound into statusMessage.
            if (statusMessage.Status)
            {
                ViewData["Success"] = statusMessage.Message;
            }
            else
            {
                ViewData["Error"] = statusMessage.Message;
            }
          
            return View(model);
        }

        [HttpPost]
        [Route("[action]")]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Index(RWSConfiguration model)
        {
            // Repeats the GET action's permission test, so a posted form from a read-only user is
            // refused even if the view let it through.
            var userRoles = _rwsCommonDBService.GetRoleByUserName(PrincipalInfo.CurrentPrincipal.Identity.Name)?.FirstOrDefault();
            if (!_rwsCommonDBService.GetRoleActionMapping().Where(x => x.ActionId == 2).Any(x => x.RoleName == userRoles?.ToString()))
            {
                return RedirectToAction("Index", new RWSStatusMessage { Message = "You have read-only access to the configuration.", Status = false });
            }
            RWSConfiguration existingConfiguration = null;
            try
            {
                List<RWSTblPropertyDefinitionType> AllProperty = _rwsCommonDBService.GettblPropertiesDefinationType();
                // Sorted by name, one entry per name, keeping the first in the original order
                // among equal names; for two "Title" entries with keys 5 then 9, key 5 is kept.
                AllProperty = AllProperty.OrderBy(s => s.Name).GroupBy(s => s.Name).Select(grp => grp.FirstOrDefault()).OrderBy(s => s.Name).ToList();
              
                if (ModelState.IsValid)
                {
                    // Copies the current settings field by field into a separate object so they
                    // can be restored after the live configuration is replaced.
                    if (_applicationContext?.Configuration != null)
                    {
                        existingConfiguration = new RWSConfiguration
                        {
                            BaseUrl = _applicationContext.Configuration.BaseUrl,
                            ClientID = _applicationContext.Configuration.ClientID,
                            ClientSecret = _applicationContext.Configuration.ClientSecret,
                            ID = _applicationContext.Configuration.ID,
                            ModifiedDate = _applicationContext.Configuration.ModifiedDate,
                            Tenant = _applicationContext.Configuration.Tenant,
                            SelectedTranslationActionType = _applicationContext.Configuration.SelectedTranslationActionType,
                            EnableCDATA = _applicationContext.Configuration.EnableCDATA,
                            AllowPageNameTranslation = _applicationContext.Configuration.AllowPageNameTranslation,
                            AllowBlockNameTranslation= _applicationContext.Configuration.AllowBlockNameTranslation,
                        };
                    }
                    // From here the submitted values are the live configuration for every request;
                    // each failure path below sets it back to existingConfiguration, which is null
                    // when nothing was stored before.
                    _applicationContext.Configuration = model;                  

                    // Blocks on the asynchronous token call rather than awaiting it.
                    var token = _rwsLanguageCloudApiService.GetAuthorizeToken().Result;
                    if (token != null && token.Status)
                    {
                        var error = string.Empty;

                        // An empty or null language list response is taken to mean the base
                        // address or account id is wrong, even though a token was issued.
                        if (string.IsNullOrEmpty(_rwsLanguageCloudApiService.GetLanguageCloudService(ApiEndpointConstant.LanguageList, token.Message, out error)))
                        {
                            _applicationContext.Configuration = existingConfiguration;
                            return RedirectToAction("Index", new RWSStatusMessage { Message = "Invalid Base Address/Trados Account Id.Please Try again", Status = false });
                        }
                    }
                   
                    // A token with Status false means the credentials were refused; its Status is
                    // passed on as the redirect's failure flag.
                    if (!token.Status)
                    {
                        _applicationContext.Configuration = existingConfiguration;
                        return RedirectToAction("Index", new RWSStatusMessage { Message = "Invalid Client Id/Client Secret/Audience URL.Please try again.", Status = token.Status });
                    }
                    // An existing configuration is updated under its own ID; otherwise a new one
                    // is saved.
                    if (existingConfiguration != null)
                    {
                        model.ID = existingConfiguration.ID;

                        // The service returns the stored configuration, and that result becomes
                        // the live configuration; a null result is treated as failure.
                        _applicationContext.Configuration = await _rwsCommonDBService.UpdateConfigurations(model, AllProperty).ConfigureAwait(false);
                       
                        if (_applicationContext.Configuration != null)
                        {
                            return RedirectToAction("Index", new RWSStatusMessage { Message = "Configuration Details Updated Successfully!", Status = true });
                        }
                        else
                        {
                            _applicationContext.Configuration = existingConfiguration;
                            return RedirectToAction("Index", new RWSStatusMessage { Message = "Something went wrong!! Please Contact with your System Administrator", Status = false });
                        }
                    }
                    else
                    {
                        _applicationContext.Configuration = await _rwsCommonDBService.SaveConfigurations(model, AllProperty).ConfigureAwait(false);         
                        if (_applicationContext.Configuration != null)
                        {
                            return RedirectToAction("Index", new RWSStatusMessage { Message = "Configuration Details Saved Successfully!", Status = true });
                        }
                        else
                        {
                            _applicationContext.Configuration = existingConfiguration;
                            return RedirectToAction("Index", new RWSStatusMessage { Message = "Something went wrong!! Please Contact with your System Administrator", Status = false });
                        }
                    }                    
                }
                else
                {
                    // Invalid form input: the view is shown again directly with the submitted
                    // values, not redirected, and the lists are rebuilt from the stored choices.
                    var pageBlockProperty = _rwsCommonDBService.GetConfigurationPageBlockProperties();
                    var selectedList = new List<RWSTblPropertyDefinitionType>();
                    if (pageBlockProperty != null && pageBlockProperty.Count != 0)
                    {
                        var SelectedIDs = new List<int>();
                        foreach (var item in pageBlockProperty)
                        {
                            SelectedIDs.Add(item.PageBlockContentTypePKId);
                            model.SelectedID = SelectedIDs.ToArray();
                            RWSTblPropertyDefinitionType rws = new RWSTblPropertyDefinitionType
                            {
                                pkID = item.PageBlockContentTypePKId,
                                Name = item.PageBlockContentTypeName,
                            };
                            selectedList.Add(rws);
                        }
                        model.SelectedList = selectedList;
                        // Here the unselected list is the full deduplicated list, not filtered
                        // against the selected properties as the GET action does.
                        model.UnSelectedList = AllProperty;
                        return View("Index", model);
                    }
                    else
                    {
                        model.SelectedList = selectedList ?? new List<RWSTblPropertyDefinitionType>();
                        model.UnSelectedList = AllProperty ?? new List<RWSTblPropertyDefinitionType>();
                        // Without stored choices the form falls back to the same "Publish" default
                        // as a first visit.
                        model.SelectedTranslationActionType = "Publish";
                        return View("Index", model);
                    }
                   
                }

                
            }
            catch (Exception ex)
            {

                var exception = "LorreRel:" + ex.Message;
                // The error goes both to the database log, with its stack trace, and to the
                // application logger.
                _rwsCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, "RWSConfigurationController", "Post Action");
                _logger.LogError(exception);
                // Restores the previous settings only while the live configuration still holds the
                // submitted model, that is when the failure came before a saved result replaced
                // it.
                if (_applicationContext.Configuration == model)
                {
                    _applicationContext.Configuration = existingConfiguration;
                }
                // ViewData is used only to build the message, since the redirect starts a new
                // request and the GET action reads the message from the route values instead.
                ViewData["Error"] = string.IsNullOrEmpty(ex.Message) ? "Something went wrong!!  Please Contact with your System Administrator" : ex.Message;
                return RedirectToAction("Index", new RWSStatusMessage { Message = ViewData["Error"].ToString(), Status = false });
            }
        }


    }
}
