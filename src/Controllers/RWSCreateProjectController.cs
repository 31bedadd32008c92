/*
 * Serves the translation project screen. The GET Index gets an access token, loads the project
 * options for the user's location and builds both a nested tree and a flat table of CMS content
 * for the view. Two JSON actions return the same tree data and the children of one node. The POST
 * Index adds the parents of selected blocks and creates a project with one language direction per
 * target language. It then writes each item's configured language-specific properties to an XML
 * file, uploads it, and starts the project only after every upload succeeds and the project
 * details are saved. GetSourceTargetLanguage lists the source and target languages of one project
 * option that map to an enabled CMS language.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using LorreRel;
using LorreRel.Constants;
using LorreRel.RWSModels;
using Castle.Core.Logging;
using EPiServer.Core;
using Microsoft.AspNetCore.Http;
using EPiServer.DataAbstraction;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Rws.LanguageCloud.Sdk;
using Newtonsoft.Json.Linq;
using LorreRel.RWSEntity;
using LorreRel.RWSHelperRepository;
using Path = System.IO.Path;
using File = System.IO.File;
using LorreRel.RWSFilters;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using EPiServer.Web;
using EPiServer;
using EPiServer.ServiceLocation;
using System.Threading.Tasks;

namespace LorreRel.Controllers
{
    /// <summary>
    /// TypeFilter builds an RWSGlobalExceptionFilters instance through dependency injection for
    /// every action of this controller, so unhandled exceptions from the actions below reach that
    /// filter.
    /// </summary>
    [TypeFilter(typeof(RWSGlobalExceptionFilters))]
    public class RWSCreateProjectController : BaseController
    {
        private readonly RWSCommonDBService _rwsCommonDBService;
        private readonly RWSCommonMethodService _rwsCommonMethodService;
        private readonly RWSLanguageCloudAPIService _rwsLanguageCloudApiService;
        /// <summary>
        /// Static but assigned in the constructor, so every new controller instance overwrites it
        /// and all instances share the context of the latest one; the POST Index reads the client
        /// credentials from it.
        /// </summary>
        private static LorreRel.ApplicationContext _applicationContext;
        /// <summary>
        /// Resolved once when the type is first used, so the service locator must already be set up
        /// by then.
        /// </summary>
        private static readonly IContentLoader _contentLoader = ServiceLocator.Current.GetInstance<IContentLoader>();
        private readonly IContentRepository _contentRepository = ServiceLocator.Current.GetInstance<IContentRepository>();

        private static readonly Lazy<ISiteDefinitionRepository> _siteDefinitionRepo =
            new Lazy<ISiteDefinitionRepository>(() =>
                ServiceLocator.Current.GetInstance<ISiteDefinitionRepository>());
        public RWSCreateProjectController(RWSCommonDBService rwsCommonDBService, RWSCommonMethodService rWSCommonMethodService, RWSLanguageCloudAPIService rwsLanguageCloudApiService, LorreRel.ApplicationContext applicationContext)
        {
            _rwsCommonDBService = rwsCommonDBService;
            _rwsCommonMethodService = rWSCommonMethodService;
            _rwsLanguageCloudApiService = rwsLanguageCloudApiService;
            _applicationContext = applicationContext;
        }

        /// <summary>
        /// Renders the creation form. The project option list and the location list are filled only
        /// when the token and the options call succeed; on an error the view gets the empty model
        /// and an error message.
        /// </summary>
        [Route("[action]")]
        [HttpGet]
        public IActionResult Index(string message)
        {
            RWSProjectModel model = new RWSProjectModel();
            ViewBag.IsTableView = model.IsTableView;
            string error = string.Empty;
            // Blocks on the async call. Message carries the token when Status is true and the
            // error text when it is false, which is how both branches below use it.
            RWSStatusMessage cloudToken = _rwsLanguageCloudApiService.GetAuthorizeToken().Result;
            string projectOptions = string.Empty;
            if (cloudToken != null && cloudToken.Status)
            {
                // The user profile is read only to take its location.id, which scopes the project
                // option request that follows; its error is shown like that request's.
                var profileResponse = _rwsLanguageCloudApiService.GetLanguageCloudService(ApiEndpointConstant.SelfUserDetails, cloudToken.Message, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    ViewData["Error"] = ((dynamic)JObject.Parse(error)).Message;
                    return View(model);
                }
                JObject profile = JObject.Parse(profileResponse);
                projectOptions = _rwsLanguageCloudApiService.GetLanguageCloudService($"{ApiEndpointConstant.ProjectOptions}&location={profile.SelectToken("location.id")}&locationStrategy=lineage", cloudToken.Message, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    // The error body is parsed as JSON and its Message property is shown to the
                    // editor.
                    ViewData["Error"] = ((dynamic)JObject.Parse(error)).Message;
                    return View(model);
                }
            }
            else
            {
                ViewData["Error"] = cloudToken.Message;
                return View(model);
            }
            
            if (!string.IsNullOrEmpty(projectOptions))
            {
                // The options response keeps its entries under "items"; a missing key or an empty
                // list leaves both dropdowns unset.
                List<RWSLCProjectOptions> projectOptionDetails = JObject.Parse(projectOptions)["items"].ToObject<List<RWSLCProjectOptions>>();
                if (projectOptionDetails.Count > 0)
                {
                    // Each value joins template id and location id with a pipe, for example id
                    // "a1" in location "L9" gives "a1|L9", which the POST action splits again by
                    // index.
                    model.ProjectOption = projectOptionDetails.ConvertAll(a =>
                    {
                        return new SelectListItem()
                        {
                            Text = a.Name,
                            Value = a.Id +"|"+a.Location.Id
                        };
                    }).ToList();

                    // Options are grouped by location id so each location appears once, for
                    // example three options spread over two locations give two entries, named
                    // after the first option in each group.
                    model.Location = projectOptionDetails
                    .GroupBy(x => x.Location.Id)
                    .Select(po => new SelectListItem
                                    {                                        
                                        Text = po.First().Location.Name,
                                        Value = po.First().Location.Id,
                                    }).ToList();
                }
            }
            var getTreeData = RWSCommonMethodService.GetAllContentTypes();

            // The nested tree is flattened into one sequence for the table view, with parents
            // copied onto each row.
            var nodes = RWSCommonMethodService.FlattenNestedData(getTreeData);
            var newNodeList = new List<TreeViewNodeSingleNode>();
            foreach (var node in nodes)
            {
                var newNode = new TreeViewNodeSingleNode()
                {
                    Id = node.Id,
                    Text = node.Text,
                    ItemType = node.ItemType,
                    IsChecked = node.IsChecked,
                    Parent = node.Parent,
                    ParentName = node.ParentName
                };
                // The parent name is looked up among rows already added, so it is filled only when
                // the parent came earlier in the flattened sequence and is empty otherwise.
                if (newNode.Parent != null)
                {
                    var parentData = newNodeList.Where(x => x.Id == newNode.Parent).FirstOrDefault();
                    newNode.ParentName = parentData?.Text ?? string.Empty;
                    // Block rows have the "(B)" marker removed from their text in the table; tree
                    // nodes keep their text unchanged.
                    if (newNode.ItemType.Equals("Block", StringComparison.OrdinalIgnoreCase))
                    {
                        newNode.Text = newNode.Text.Replace("(B)",string.Empty);
                    }
                }
                newNodeList.Add(newNode);

            }

            model.TableViewList = newNodeList;
            // Duplicate ids in the nested data are collapsed, keeping the first node of each id.
            IEnumerable<TreeViewNode> JsonList = getTreeData.GroupBy(y => y.Id).Select(y => y.First());


            // Both lists are handed to the view as JSON strings for client-side rendering.
            ViewBag.JsonItem = JsonConvert.SerializeObject(JsonList);
            ViewBag.TableViewItem = JsonConvert.SerializeObject(model.TableViewList);
            if (!string.IsNullOrEmpty(message))
            {
                ViewData["Success"] = message;
            }
            return View(model);
        }

        /// <summary>
        /// Returns the same flat table as Index, but ordered by id, together with the lazily loaded
        /// tree from GetTreeLazyContentTypes, deduplicated by id.
        /// </summary>
        [Route("[action]")]
        [HttpGet]
        public ActionResult GetEpiserverTreeData()
        {
            var nodes = RWSCommonMethodService.FlattenNestedData(RWSCommonMethodService.GetAllContentTypes()).OrderBy(x => x.Id);
            var JsonList = RWSCommonMethodService.GetTreeLazyContentTypes();
            var newNodeList = new List<TreeViewNodeSingleNode>();
            foreach (var node in nodes)
            {
                var newNode = new TreeViewNodeSingleNode()
                {
                    Id = node.Id,
                    Text = node.Text,
                    ItemType = node.ItemType,
                    IsChecked = node.IsChecked,
                    Parent = node.Parent,
                    ParentName = node.ParentName
                };
                if (newNode.Parent != null)
                {
                    // Ordering by id means a parent is found here only when its id is lower than
                    // its child's.
                    var parentData = newNodeList.Where(x => x.Id == newNode.Parent)?.FirstOrDefault();
                    newNode.ParentName = parentData?.Text ?? "";
                    if (newNode.ItemType.Equals("Block", StringComparison.OrdinalIgnoreCase))
                    {
                        newNode.Text = newNode.Text.Replace("(B)", string.Empty);
                    }
                }
                newNodeList.Add(newNode);
            }
            var jsonItemData = JsonList.GroupBy(y => y.Id).Select(y => y.First()).ToList();

            var treeViewData = new TreeViewData()
            {
                JsonItem = jsonItemData,
                TableViewItem = newNodeList
            };

            return Json(treeViewData);
        }

        /// <summary>
        /// Serves lazy tree expansion by returning the child nodes of the content with the given
        /// id.
        /// </summary>
        [Route("[action]")]
        [HttpGet]
        public ActionResult GetEpiserverTreeDataById(int Id)
        {
            var data = RWSCommonMethodService.GetChildNodes(Id);

            return Json(data);
        }

        /// <summary>
        /// Creates the project, uploads one XML file per selected item, then saves and starts the
        /// project. An invalid model goes back to the form, and every other outcome redirects to
        /// the GET Index with a message in the query string.
        /// </summary>
        [Route("[action]")]
        [HttpPost]
        public async Task<ActionResult> Index(RWSProjectModel model)
        {
            ViewBag.IsTableView = model.IsTableView;
            var cloudToken = _rwsLanguageCloudApiService.GetAuthorizeToken().Result;
            if (ModelState.IsValid)
            {

                var configuration = await _rwsCommonDBService.GetConfigurations().ConfigureAwait(false);

                // With no stored configuration, CDATA output and page and block name translation
                // all default to enabled.
                var isCDATAEnabled = configuration?.EnableCDATA ?? true;
                var isPageNameTranslationEnabled = configuration?.AllowPageNameTranslation ?? true;
                var isBlockNameTranslationEnabled = configuration?.AllowBlockNameTranslation ?? true;

                // TargetPages holds the selection as a JSON array; repeated ids are dropped before
                // the parents of blocks are added.
                List<TreeViewNode> originalPageList = JsonConvert.DeserializeObject<List<TreeViewNode>>(model.TargetPages);
                var distinctPages = originalPageList.DistinctBy(x => x.Id).ToList();

                distinctPages = GetTargetList(distinctPages);
                model.TargetPages = JsonConvert.SerializeObject(distinctPages);
                model.TargetPagesList = distinctPages;
                // The property types chosen in the translation settings, used further down to
                // filter each item's properties.
                var selectedPropertyTypeForTranslationList = _rwsCommonDBService.GetConfigurationPageBlockProperties();
                var credentials = new Rws.LanguageCloud.Sdk.Authentication.ServiceCredentials(
              _applicationContext.Configuration.ClientID,
              _applicationContext.Configuration.ClientSecret,
              _applicationContext.Configuration.Tenant);
                IProjectClient projectClient = LanguageCloudClientProvider.GetProjectClient(credentials);

                var list = new Collection<Rws.LanguageCloud.Sdk.LanguageDirectionRequest>();

                // One direction per comma-separated target. For example, source "en-US" with
                // "de-DE,fr-FR" gives en-US to de-DE and en-US to fr-FR.
                foreach (var ele in model.SelectedLanguagesID.Split(","))
                {
                    var language = new LanguageDirectionRequest()
                    {
                        SourceLanguage = new SourceLanguageRequest()
                        {
                            LanguageCode = model.SelectedSourceLanguageId
                        },
                        TargetLanguage = new TargetLanguageRequest()
                        {
                            LanguageCode = ele
                        }
                    };
                    list.Add(language);
                }
                // Index 0 of the "template|location" option value becomes the template id and
                // index 1 the location.
                var projectrequest = new ProjectCreateRequest()
                {
                    Name = model.ProjectName,
                    Description = model.ProjectDescription,
                    DueBy = model.DueDate,
                    ProjectTemplate = new ObjectIdRequest()
                    {
                        Id = _rwsCommonMethodService.GetRWSSeparatorSubString(model.SelectedProjectOptionId,0)
                    },
                    LanguageDirections = list,
                    Location = _rwsCommonMethodService.GetRWSSeparatorSubString(model.SelectedProjectOptionId, 1)
                };
                // The project is created before any file exists, because each upload needs its id.
                var projectCreateResponse = await projectClient.CreateProjectAsync(projectrequest);

                foreach (var value in distinctPages)
                {
                    // The invariant value is translated when page name translation is off, or,
                    // through the block check below, when the item is a block and block name
                    // translation is on; in that case the block's name is also passed on to the
                    // XML writer.
                    bool isTranslateInvariantValue = isPageNameTranslationEnabled == false;
                    var blockPageName = string.Empty;

                    PageReference id = new PageReference(value.Id);
                    List<PropertyData> props = _contentLoader.Get<IContent>(id).Property.ToList();

                    if (value.ItemType.Equals("Block", StringComparison.OrdinalIgnoreCase) & isBlockNameTranslationEnabled)
                    {
                        blockPageName = _contentLoader.Get<IContent>(id).Name;
                        isTranslateInvariantValue = true;
                    }
                    //Get all properties configured in Translation settings
                    var propertyDefinitionTypes = ServiceLocator.Current.GetInstance<IPropertyDefinitionTypeRepository>().List().Where(x => selectedPropertyTypeForTranslationList.Any(sp => sp.PageBlockContentTypePKId == x.ID));
                    // The property definitions of this item's content type whose type is one of
                    // the configured property types.
                    var configurationproperties = ServiceLocator.Current.GetInstance<IPropertyDefinitionRepository>().List(_contentLoader.Get<IContent>(id).ContentTypeID).Where(pd => propertyDefinitionTypes.Any(pdt => pdt.ID == pd.Type.ID));

                    // A property is kept if it matches one of those definitions, or if it is
                    // PageName whatever the configuration says.
                    var filterProperties = props.Where(p => configurationproperties.Any(cp => cp.ID == p.PropertyDefinitionID) || p.Name == "PageName");

                    //Fetch only language specific
                    filterProperties = filterProperties.Where(x => x.IsLanguageSpecific);

                    // Writes the filtered properties of one item to an XML file and returns its
                    // path for the upload below.
                    var filepath = _rwsCommonMethodService.CreateXMLFile(value.Id, filterProperties, blockPageName, isCDATAEnabled, isTranslateInvariantValue);

                    //Uploading files to Lanugage cloud
                    ISourceFileClient sourceFileClient = LanguageCloudClientProvider.GetSourceFileClient(credentials);
                    // Uploading Source Files to Language Cloud
                    var uploadSourceFile = await _rwsCommonMethodService.UploadFileToLC(sourceFileClient, filepath, model.SelectedSourceLanguageId, projectCreateResponse.Id).ConfigureAwait(false);
                    // The loop stops at the first failed upload, so later items are not uploaded
                    // and the project is neither saved nor started.
                    if (uploadSourceFile == null)
                    {
                        ViewData["Error"] = "Project creation failed as few files failed to Upload";
                        return RedirectToAction("Index", new { message = "Project creation failed as few files failed to Upload" });
                    }
                }

                // The project is saved locally first and started at the service only when saving
                // returns true.
                if (!string.IsNullOrEmpty(projectCreateResponse?.Id))
                {
                    var jobAction = _rwsCommonDBService.SaveProjectDetailsLCAsync(projectCreateResponse, model);
                    if (jobAction)
                    {
                        await projectClient.StartProjectAsync(projectCreateResponse.Id).ConfigureAwait(false);
                        ViewData["Success"] = "Project Created Successfully!";
                        return RedirectToAction("Index", new { message = "Project Created Successfully!" });
                    }
                    ViewData["Error"] = "Something Went Wrong While Creating the Project";
                    return RedirectToAction("Index", new { message = "Configuration details are invalid !!" });
                }
                ViewData["Error"] = "Something Went Wrong While Creating the Project";
                return RedirectToAction("Index", new { message = "Something Went Wrong While Creating the Project" });
            }
            // An invalid model re-renders Index with the posted values.
            return View("Index", model);
        }

        /// <summary>
        /// Returns the selection plus, for each selected block that has a parent, that parent as a
        /// top-level node. Example: block 42 under page 10, with page 10 not selected, adds node 10
        /// with Parent null, the page's name and the block's Items.
        /// </summary>
        private List<TreeViewNode> GetTargetList(List<TreeViewNode> targetPageList)
        {
            var newList = new List<TreeViewNode>();
            // The returned list starts as a copy, so adding parents never changes the list being
            // iterated.
            newList.AddRange(targetPageList);

            foreach (var item in targetPageList)
            {

                ContentReference contentRef = new ContentReference(item.Id);
                var block = _contentRepository.Get<IContent>(contentRef);
                // Only items that load as BlockData pull in a parent; selected pages are left as
                // they are.
                if (block is BlockData && item.Parent!=null)
                {
                    contentRef = new ContentReference(item.Parent.Value);

                    var parentData = _contentRepository.Get<IContent>(contentRef);
                    // The check runs against the growing list, so a parent shared by several
                    // blocks, or already selected, is added only once.
                    if (!newList.Any(y => y.Id == item.Parent))
                    {
                        newList.Add(new TreeViewNode()
                        {
                            Id = item.Parent.Value,
                            Parent = null,
                            Text = parentData.Name,
                            ItemType = parentData is BlockData ? "Block" : "Page",
                            Items = item.Items
                        });
                    }
                }
            }

            return newList;
        }

        /// <summary>
        /// Called with the chosen project option value, in the "template|location" form, to list
        /// the languages of that option.
        /// </summary>
        [Route("RWSNewProjects/GetSourceTargetLanguage")]
        public JsonResult GetSourceTargetLanguage(string item)
        {
            string error = string.Empty;
            RWSStatusMessage cloudToken = _rwsLanguageCloudApiService.GetAuthorizeToken().Result;
            if (!cloudToken.Status)
            {
                return Json(new { data = cloudToken.Message });
            }

            // This request carries no location parameter, unlike the one in Index.
            var languageOptions = _rwsLanguageCloudApiService.GetLanguageCloudService(ApiEndpointConstant.ProjectOptions, cloudToken.Message, out error);            

            RWSProject model = new RWSProject();
            if (!string.IsNullOrEmpty(error))
            {
                // The error is returned to the caller as the raw response text in the data field.
                ViewData["Error"] = string.Format("{0} {1}", "Configuration details are invalid !!", ((dynamic)JObject.Parse(error)).Message);
                return Json(new { data = error});
            }
            else
            {
                if (!string.IsNullOrEmpty(languageOptions))
                {
                    var projectOptions = JObject.Parse(languageOptions)["items"].ToObject<List<RWSLCProjectOptions>>();

                    // Only the template id part of the value is used to find the option.
                    var selecteProjectOptionId = _rwsCommonMethodService.GetRWSSeparatorSubString(item, 0);

                    var projectOption = projectOptions.Where(b => b.Id == selecteProjectOptionId).FirstOrDefault();
                    var configurations = _rwsCommonDBService.GetLanguageMappingConfigurations();
                    var allowedLanguages = ServiceLocator.Current.GetInstance<ILanguageBranchRepository>().ListEnabled();
                    // Language mappings are kept only when their CMS language code is one of the
                    // enabled language branches.
                    configurations = configurations != null
                    ? configurations.Where(x =>
                        allowedLanguages.Any(y => y.LanguageID == x.EpiLanguageCode)
                    ).ToList()
                    : new List<RWSLanguageMappingConfiguration>();

                    foreach (var languageDirection in projectOption.LanguageDirections)
                    {
                        // A direction counts only when its source language is mapped; the source
                        // is listed once, compared case-insensitively.
                        if (configurations.Any(dl => dl.RWSLanguageCode == languageDirection.SourceLanguage.LanguageCode))
                        {
                            if (!model.SourceLanguage.Any(x => x.Value.Equals(languageDirection.SourceLanguage.LanguageCode, StringComparison.OrdinalIgnoreCase)))
                            {
                                model.SourceLanguage.Add(new SelectListItem() { Text = languageDirection.SourceLanguage.EnglishName, Value = languageDirection.SourceLanguage.LanguageCode });
                            }                            
                            // The target is added only when it is mapped too and not already
                            // listed; for example, directions en to de and fr to de give one entry
                            // for de if both sources are mapped.
                            if (configurations.Any(dl => dl.RWSLanguageCode == languageDirection.TargetLanguage.LanguageCode)
                            && !model.UnSelectedLanguages.Any(x => x.LanguageID.Equals(languageDirection.TargetLanguage.LanguageCode, StringComparison.OrdinalIgnoreCase)))
                            {
                                model.UnSelectedLanguages.Add(new RWSLanguages { LanguageName = languageDirection.TargetLanguage.EnglishName, LanguageID = languageDirection.TargetLanguage.LanguageCode, Selected = false });
                            }                            
                        }

                    }
                }

            }
            // Targets are returned as unselected entries, leaving the choice to the editor.
            return Json(new { data = model });
        }

    }
}
