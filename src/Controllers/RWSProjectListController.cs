/*
 * Serves an admin page that lists translation projects present both in the local database and in
 * Language Cloud, plus endpoints for per-language file progress, importing finished translations,
 * completing a project and cancelling an import. Each action builds ServiceCredentials from the
 * shared application configuration, gets a client from LanguageCloudClientProvider, and pages
 * through list results in steps of 100. Database bookkeeping and error logging go through
 * RWSCommonDBService, while language mapping, XML field parsing and writing translations into
 * pages go through RWSCommonMethodService. Each action catches its own failures and logs them,
 * then returns an empty view, null, false or the default status object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using LorreRel.RWSEntity;
using LorreRel.RWSFilters;
using LorreRel.RWSHelperRepository;
using LorreRel.RWSModels;
using Newtonsoft.Json;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Newtonsoft.Json.Linq;
using Rws.LanguageCloud.Sdk;
using Rws.LanguageCloud.Sdk.Authentication;
using LorreRel;
using Microsoft.Extensions.Logging;
using LorreRel.Constants;
using TargetFile = Rws.LanguageCloud.Sdk.TargetFile;
using Language = Rws.LanguageCloud.Sdk.Language;
using RWSProjectDetails = LorreRel.RWSEntity.RWSProjectDetails;

namespace LorreRel.Controllers
{
    /// <summary>
    /// Exceptions that escape an action go to RWSGlobalExceptionFilters, which TypeFilter resolves
    /// through dependency injection.
    /// </summary>
    [TypeFilter(typeof(RWSGlobalExceptionFilters))]
    public class RWSProjectListController : BaseController
    {
        private readonly RWSLanguageCloudAPIService _rwsLanguageCloudApiService;
        private readonly RWSCommonMethodService _rwsCommonMethodService;
        private readonly ILogger<RWSProjectListController> _logger;
        private readonly RWSCommonDBService _rwsCommonDBService;
        /// <summary>
        /// This field is static, so every controller instance reads the context assigned by the
        /// most recently constructed one. Its Configuration supplies the client ID, secret and
        /// tenant for every Language Cloud call below.
        /// </summary>
        private static ApplicationContext _applicationContext = null;

        /// <summary>
        /// All services come from dependency injection. The constructor only stores them and does
        /// no calls.
        /// </summary>
        public RWSProjectListController(RWSLanguageCloudAPIService rwsLanguageCloudApiService,
            RWSCommonMethodService rwsCommonMethodService,
            RWSCommonDBService rwsCommonDBService,
            ILogger<RWSProjectListController> logger,
            ApplicationContext applicationContext)
        {
            _rwsLanguageCloudApiService = rwsLanguageCloudApiService;
            _rwsCommonMethodService = rwsCommonMethodService;
            _logger = logger;
            _rwsCommonDBService = rwsCommonDBService;
            _applicationContext = applicationContext;
        }

        #region View Page
        /// <summary>
        /// Gets the projects from Language Cloud that are stored in the database and displays them in DataTable in View
        /// </summary>
        /// <returns>View with Project Information</returns>
        [Route("[action]")]
        [HttpGet]
        public async Task<IActionResult> Index()
        {
            List<RWSProjectListModel> projectListModels = new List<RWSProjectListModel>();
            // Only the token's Status is used here. The Language Cloud calls below authenticate
            // with ServiceCredentials, not with this token.
            var cloudToken = _rwsLanguageCloudApiService.GetAuthorizeToken().Result;
            ProjectDetailList projectDetailList = new ProjectDetailList();
            // On a failed token the empty ProjectDetailList is still passed, so the view renders
            // with just the error message.
            if (!cloudToken.Status)
            {
                _rwsCommonDBService.RWSLogErrorToDB("Token Generation failed,Please Provide Correct Correct Client Id,Client Secret and Audience URL Information in Configuration page:," + cloudToken.Message, "RWSProjectListController", "Index Token error");
                ViewData["Error"] = "Token Generation failed,Please Provide Correct Correct Client Id,Client Secret and Audience URL Information in Configuration page:";
                return View(projectDetailList);
            }
            try
            {
                ServiceCredentials credentials = new ServiceCredentials(_applicationContext.Configuration.ClientID, _applicationContext.Configuration.ClientSecret, _applicationContext.Configuration.Tenant);
                var usrClient = LanguageCloudClientProvider.GetUserClient(credentials);
                // The user's Location.Id from this call limits the project listing below to that
                // location.
                var user = await usrClient.GetMyUserAsync("location");
                var projectClient = LanguageCloudClientProvider.GetProjectClient(credentials);
                var skip = 0;
                var projectList = new List<Project>();
                var dbProjectList = _rwsCommonDBService.GetAllProjectListFromDB();
                // Keyed by ProjectCreationId, which holds the cloud project Id. ToDictionary
                // throws on a duplicate key, and the catch below then shows that message on the
                // page.
                Dictionary<string, RWSProject> dbProjectDictionary = dbProjectList.ToDictionary(x => x.ProjectCreationId, x => x);
                while (true)
                {
                    // The "-createdAt" sort lists the newest projects first. skip moves through
                    // the results page by page.
                    var projectResponse =
                        await projectClient.ListProjectsAsync(null, skip, new List<string> { user.Location.Id },
                            locationStrategy: LocationStrategy.Recursive, sort: "-createdAt", fields: ApiEndpointConstant.ListProjectsFields);

                    // Only cloud projects that have a database record are kept. Others on the page
                    // are dropped.
                    projectList.AddRange(projectResponse.Items.Where(x => dbProjectDictionary.ContainsKey(x.Id)));

                    // ItemCount is compared with skip like a total, so zero means the location
                    // holds no projects at all. That case is shown as an error.
                    if (projectResponse.ItemCount == 0)
                    {
                        _rwsCommonDBService.RWSLogErrorToDB("There is no Project for the user", "RWSProjectListController", "Index Get Project list Api failed");
                        ViewData["Error"] = "There is no Project for the user";
                        return View(projectDetailList);
                    }
                    // Paging trace: with ItemCount 250, skip goes 0 then 100 (250 > 100) then 200
                    // (250 > 200), and stops because 250 > 300 is false. That makes three
                    // requests.
                    if (projectResponse.ItemCount > skip + 100)
                    {
                        skip = skip + 100; // For skipping the result of first 100 projects and taking next 100 project
                    }
                    else
                    { break; }
                }

                var projectTemplateClient = LanguageCloudClientProvider.GetProjectTemplateClient(credentials);
                // The templates are fetched once so each project row can show the name of the
                // template it was created with.
                var listProjectTemplates =
                    await projectTemplateClient.ListProjectTemplatesAsync(null, null, null, null, null, null,
                        "name,languageDirections,location.id"); // get templates of project options
                // Cloud projects exist, but none of them is in the database. This is reported as a
                // success message, not an error.
                if (projectList.Count == 0)
                {
                    ViewData["Success"] = "There is no Project for the user";
                    return View(projectDetailList);
                }
                foreach (var projectResponse in projectList)
                {
                    // The indexer cannot miss, because projectList was filtered on ContainsKey
                    // against this same dictionary.
                    var dbProject = dbProjectDictionary[projectResponse.Id];
                    // The value GetRWSSeparatorSubString returns for index 0 and separator "|" of
                    // the stored option id is matched against template Ids. With no match,
                    // ProjectOption ends up null.
                    var projectTemplate = listProjectTemplates.Items.FirstOrDefault(opt => opt.Id == _rwsCommonMethodService.GetRWSSeparatorSubString(dbProject.SelectedProjectOptionId, 0, "|")); // get template information
                   
                    var status = (RWSEnumConfig.ProjectStatusEnum)projectResponse.Status;
                    // Missing dates fall back to the current time. customerStatus is read from
                    // AdditionalProperties, so a project lacking that key throws and the page
                    // drops to the catch. ImportStatus maps null to "No", "CANCELLED" to
                    // "Cancelled" and any other value to "Yes".
                    var projectStatus = new RWSProjectListModel()
                    {
                        ProjectId = projectResponse.Id,
                        ProjectCreationDate = projectResponse.CreatedAt ?? DateTime.Now,
                        ProjectName = projectResponse.Name,
                        ProjectDelivered = projectResponse.DeliveredBy ?? DateTime.Now,
                        ProjectDueDate = projectResponse.DueBy ?? DateTime.Now,
                        ProjectOption = projectTemplate?.Name,
                        StatusText = RWSCustomerStatusMap.CustomerStatusMap.ContainsKey(projectResponse.AdditionalProperties["customerStatus"].ToString()) ? RWSCustomerStatusMap.CustomerStatusMap[projectResponse.AdditionalProperties["customerStatus"].ToString()] : projectResponse.AdditionalProperties["customerStatus"].ToString(),
                        ImportStatus = dbProject.ImportStatus != null ? dbProject.ImportStatus == "CANCELLED" ? "Cancelled" : "Yes" : "No"
                    };
                    // Language becomes all target codes joined by commas, for example
                    // "de-DE,fr-FR" for a project with two target languages.
                    foreach (var ld in projectResponse?.LanguageDirections)
                    {
                        projectStatus.Language = string.Join(",", projectResponse.LanguageDirections.Select(ld => ld.TargetLanguage.LanguageCode));
                    }
                    projectListModels.Add(projectStatus);
                }
                projectDetailList.DetailList = projectListModels;
                // The same rows are serialized into ViewBag for the client-side table, while the
                // typed model goes to the view as well.
                ViewBag.TableViewItem = JsonConvert.SerializeObject(projectDetailList.DetailList);
                return View(projectDetailList);
            }
            catch (Exception exception)
            {
                // The stack trace goes to the database log, and the exception message is shown on
                // the page. A generic text is used only when the message is empty.
                _rwsCommonDBService.RWSLogErrorToDB(exception.StackTrace, nameof(RWSProjectListController), "Index Action");
                _logger.LogError("LorreRel Project List Exception :" + exception.Message);
                ViewData["Error"] = string.IsNullOrEmpty(exception.Message) ? "Something went wrong!! Please Contact with your System Administrator" : exception.Message;
                return View(projectDetailList);
            }
        }
        //Get the target langugage and import status of a project

        [Route("[action]")]
        [HttpGet]
        public async Task<JsonResult> GetTargetFileLanguageStatus(string projectId)
        {
            // Returns one entry per target language with file counts by status, for the
            // per-language progress display.
            try
            {
                var credentials =
                    new ServiceCredentials(_applicationContext.Configuration.ClientID, _applicationContext.Configuration.ClientSecret, _applicationContext.Configuration.Tenant);
                var trgfClient = LanguageCloudClientProvider.GetTargetFileClient(credentials);
                var skip = 0;
                var targetFileList = new List<TargetFile>();
                while (true)
                {
                    // pageSize is set to 100 to match the step of skip, so each request fetches
                    // the next block of 100 files.
                    var targetFileResponse =
                        await trgfClient.ListTargetFilesAsync(projectId, null, null, pageSize: 100, offset: skip,
                            fields: "status,languageDirection,name");
                    targetFileList.AddRange(targetFileResponse.Items);
                    if (targetFileResponse.ItemCount > skip + 100)
                    {
                        skip = skip + 100;
                    }
                    else
                    { break; }
                }
                // Example: five files for de-DE, three Completed, one InProgress and one Canceled,
                // give totalFileCount 5, completedFileCount 3, inProgressFiles 1 and
                // cancelledFiles 1. Files in other states count only toward the total.
                var targetLangGroups =
                    from x in targetFileList
                    group x by x.LanguageDirection.TargetLanguage.LanguageCode into g

                    select new
                    {
                        // The lower-case property names form the JSON the page script reads.
                        cultureCode = g.Key,
                        name = g.FirstOrDefault()?.LanguageDirection.TargetLanguage.EnglishName,
                        totalFileCount = g.Count(),
                        completedFileCount = g.Count(f => f.Status == TargetFileStatus.Completed),
                        inProgressFiles = g.Count(f => f.Status == TargetFileStatus.InProgress),
                        cancelledFiles = g.Count(f => f.Status == TargetFileStatus.Canceled)
                    };
                return Json(targetLangGroups);
            }
            catch (Exception e)
            {
                _rwsCommonDBService.RWSLogErrorToDB("Error fetching target file languages ," + e.Message, nameof(RWSProjectListController), nameof(GetTargetFileLanguageStatus));
                // On failure the error is logged and no JSON body is produced.
                return null;
            }
        }

        #endregion
        #region Button Actions
        /// <summary>
        /// Imports translated pages from Language Cloud
        /// </summary>
        /// <param name="projectId">Language Cloud Project Id</param>
        /// <param name="langs">Languages of the project to be imported, separated by comma.</param>
        /// <returns></returns>
        [Route("[action]")]
        [HttpPost]
        public async Task<string> ImportProjects(string projectId,string langs)
        {
            // langs must not be null. Split runs before the try, so a null value throws out of the
            // action to the exception filter.
            string[] languages = langs.Split(",");
            // Every requested language starts as false and turns true only after one of its pages
            // saves. For "de-DE,fr-FR" the start is {"de-DE":false,"fr-FR":false}. A language
            // repeated in langs makes JObject.Add throw outside the try. This object's string is
            // returned on every path.
            JObject LangImportStatusCollection = new JObject();
            foreach (var language in languages)
            {
                LangImportStatusCollection.Add(new JProperty(language,false));
            }
            try
            {
                // The lookup uses the cloud project id. With no database record, the all-false
                // statuses are returned unchanged.
                var rwsProject = _rwsCommonDBService.GetProjectFromDB(projectId);
                if (rwsProject == null)
                {
                    _rwsCommonDBService.RWSLogErrorToDB("There is no Project In Database Available for Translation", "LorreRelJob", "LorreRelJob");
                    return LangImportStatusCollection.ToString();
                }
                // This token takes no part in the import. Its Status appears only in the skip log
                // message further down.
                var cloudToken = await _rwsLanguageCloudApiService.GetAuthorizeToken();
                var targetFileList = new List<TargetFile>();
                var credentials =
                    new ServiceCredentials(_applicationContext.Configuration?.ClientID, _applicationContext.Configuration?.ClientSecret, _applicationContext.Configuration?.Tenant);
                var projectClient = LanguageCloudClientProvider.GetProjectClient(credentials);
                try
                {
                    // status records whether every download and save succeeded. It only chooses
                    // which summary line is logged, because every path returns the same status
                    // object.
                    var status = true;
                    int skip = 0;
                    var project = projectClient.GetProjectAsync(projectId,
                        ApiEndpointConstant.GetProjectFields).Result;
                    // These are the page records stored for the local ProjectId. Their TargetPages
                    // values are matched against the page link carried in each downloaded file.
                    System.Collections.Generic.List<RWSProjectDetails> dbProjectDetails=_rwsCommonDBService.GetProjectDetailsListFromDB(rwsProject.ProjectId);
                    var trgfClient = LanguageCloudClientProvider.GetTargetFileClient(credentials);
                    while (true)
                    {
                        // Same paging as the list actions: skip advances by 100 while ItemCount is
                        // greater than skip + 100.
                        var targetFileResponse =
                            await trgfClient.ListTargetFilesAsync(projectId, null, null, null, skip,
                                fields: "latestVersion,languageDirection,name,status");
                        targetFileList.AddRange(targetFileResponse.Items);
                        if (targetFileResponse.ItemCount > skip + 100)
                        {
                            skip = skip + 100;
                        }
                        else
                        { break; }
                    }
                    // The import needs the cloud project, at least one language direction and at
                    // least one stored page record. Otherwise a skip reason is logged and the
                    // all-false statuses are returned.
                    if (project != null && project.LanguageDirections?.Count > 0 && dbProjectDetails?.Count > 0)
                    {
                        // Requested languages are intersected with the project's target languages.
                        // A requested code that the project lacks is never visited and stays
                        // false.
                        List<Language> projectLanguageList = project.LanguageDirections.Where(x=>languages.Contains(x.TargetLanguage.LanguageCode)).Select(t => t.TargetLanguage).ToList();
                        foreach (var trgLang in projectLanguageList)
                        {
                            if (languages.Length != 0 && !languages.Contains(trgLang.LanguageCode))
                            {
                                continue;
                            }
                            // Cancelled files for this language are not imported. Their Ids are
                            // logged so the skipped files can be traced.
                            var cancelledBatch = targetFileList.Where(x => x.Status == TargetFileStatus.Canceled &&
                                    x.LanguageDirection.TargetLanguage.LanguageCode.Equals(trgLang.LanguageCode, StringComparison.OrdinalIgnoreCase)).Select(x => x.Id).ToList();
                            if (cancelledBatch.Any())
                            {
                                _rwsCommonDBService.RWSLogErrorToDB($"There are {cancelledBatch.Count} files for the Target Language {trgLang.LanguageCode} is cancelled ,{"Ids of cancelled files which got skipped"}  { string.Join(',', cancelledBatch)} for project Id {projectId} and Project {rwsProject.ProjectName}", "CancelledFiles",
                                "LorreRelJob");
                            }
                            // Only Completed files are imported, matched on language code without
                            // regard to case.
                            var targetFiles = targetFileList.Where(x => x.LanguageDirection.TargetLanguage.LanguageCode.Equals(trgLang.LanguageCode, StringComparison.OrdinalIgnoreCase)
                                && x.Status == TargetFileStatus.Completed);
                            foreach (var targetFile in targetFiles)
                            {
                                FileResponse downloadResponse;
                                // The file's LatestVersion is downloaded, so the newest delivered
                                // translation is imported.
                                downloadResponse = await trgfClient.DownloadFileVersionAsync(projectId,
                                    targetFile.Id, targetFile.LatestVersion.Id);
                                var xmlContent = string.Empty;
                                // With XmlResolver set to null, external resources referenced by
                                // the document are not fetched while it loads.
                                XmlDocument xmlDocument = new XmlDocument { XmlResolver = null };
                                // A failed download clears status and skips only this file. Other
                                // files can still mark the language true.
                                if (downloadResponse.StatusCode != 200)
                                {
                                    var message = $"Something went wrong while Downloading the file with Id :" + " " + targetFile.Id + " " + "having Project Id:"+rwsProject.ProjectId+",Project Name:"+rwsProject.ProjectName+ " for Target Language code is " +trgLang.LanguageCode;
                                    _rwsCommonDBService.RWSLogErrorToDB(message, "LorreRelJob", "Execute when download fails");
                                    _logger.LogError("LorreRel, RWS Message : " + message);
                                    status= false;
                                    continue;
                                }
                                using (StreamReader sr = new StreamReader(downloadResponse.Stream, Encoding.UTF8))
                                {
                                    xmlContent = sr.ReadToEnd();
                                }
                                // LoadXml throws on malformed content. The inner catch then ends
                                // the whole import and returns the statuses reached so far.
                                xmlDocument.LoadXml(xmlContent);//Downloaded file is xml
                                var translations = new Dictionary<string, string>();
                                var pageId = string.Empty;
                                // The cloud language code is turned into the CMS language through
                                // the first entry of GetMappedLanguage. An empty code or no
                                // mapping leaves the file for the else branch below.
                                var projectLanguage = targetFile.LanguageDirection.TargetLanguage.LanguageCode?.Length > 0 ? _rwsCommonMethodService.GetMappedLanguage(targetFile.LanguageDirection.TargetLanguage.LanguageCode)?.FirstOrDefault() : string.Empty; ;
                                if (xmlDocument!=null&&xmlDocument.DocumentElement != null && projectLanguage?.Trim().Length > 0)
                                {
                                    // Expected layout: document element, then its first child,
                                    // then an element whose NamespaceURI carries the page id, and
                                    // inside that a "fields" element holding one element per
                                    // translated field.
                                    var rootNode = xmlDocument.DocumentElement.ChildNodes[0];
                                    var isCdataEnabled = (rootNode.Attributes["isCDATAEnabled"]?.Value ?? "True") == "True";
                                    
                                    
                                    XmlElement pageLinkElement = (XmlElement)rootNode.FirstChild;
                                    pageId = pageLinkElement.NamespaceURI; // the page link is carried as namespace URI
                                    var pageContentTarget = pageLinkElement.FirstChild;
                                    // Field values are collected only when the page id matches a
                                    // stored TargetPages value without regard to case. Otherwise
                                    // nothing is saved and the file counts as failed below.
                                    var isTargetPage = dbProjectDetails.FirstOrDefault(pd => pd.TargetPages.ToString().Equals(pageId, StringComparison.OrdinalIgnoreCase)) != null;
                                    if (isTargetPage)
                                    {
                                        XmlElement contentProps = (XmlElement)pageContentTarget;
                                        if (contentProps.Name.Trim().Equals("fields", StringComparison.OrdinalIgnoreCase))
                                        {
                                            foreach (var field in contentProps)
                                            {
                                                // PrepareTranslationDictionary fills the shared
                                                // translations dictionary from each field element in
                                                // turn.
                                                _rwsCommonMethodService.PrepareTranslationDictionary(translations, (XmlElement)field);
                                            }
                                        }
                                        
                                    }
                                    // The page link must be an integer string, for example "1234"
                                    // for page 1234. A non-numeric value makes Convert.ToInt32
                                    // throw into the inner catch. The source language comes from
                                    // the file's own language direction.
                                    if (isTargetPage && _rwsCommonMethodService.TranslateAndSave(Convert.ToInt32(pageId), targetFile.LanguageDirection.SourceLanguage.LanguageCode, projectLanguage, translations))
                                    {
                                        // One saved page is enough to mark its whole language as
                                        // imported in the returned object.
                                        LangImportStatusCollection[trgLang.LanguageCode] = true;
                                        // The import status is saved per language with the flag
                                        // false. CancelProjectImport calls the same method with a
                                        // null language and the flag true.
                                        await _rwsCommonDBService.SaveImportStatus(projectId, trgLang.LanguageCode,false);
                                        _rwsCommonDBService.RWSLogErrorToDB($"Translation Completed for block/pageId" + " " + pageId + $" for Language {projectLanguage} for Project {rwsProject.ProjectName}", "LorreRelJob", "LorreRelJob");
                                    }
                                    else
                                    {
                                        // A failed save clears status, but the language keeps any
                                        // true value set by an earlier file.
                                        status = false;
                                        var message = $"The page/block id {pageId} failed to translate for language  {projectLanguage} having project name {rwsProject.ProjectName}";
                                        _rwsCommonDBService.RWSLogErrorToDB(message, "LorreRelJob", "LorreRelJob");
                                    }
                                    
                                }
                                else
                                {
                                    // Invalid structure or an unmapped language is logged with the
                                    // file and project ids, and the file is skipped.
                                    var message = $"XML content of file with Id : " + targetFile.Id + " having Project Id : " + rwsProject.ProjectId + " and Project Name:" + rwsProject.ProjectName + " is not correct";
                                    _rwsCommonDBService.RWSLogErrorToDB(message, "xml content error", "LorreRelJob");
                                    status = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        _logger.LogError($"LorreRel, RWS Message :  The project id:{rwsProject.ProjectId} and Name:{rwsProject.ProjectName} is skipped for translation ");
                        _rwsCommonDBService.RWSLogErrorToDB($"LorreRel, RWS Message :  The project id:{rwsProject.ProjectId} and Name:{rwsProject.ProjectName} is skipped for translation {"" +
                            $".The Reason for skipping Translation ,Project Status:{project?.Status},Project Details :{(project==null?"Null":"Not Null")},Project DetailsList from DB :{(dbProjectDetails==null?"Null":"Not Null")},Token Status :{cloudToken.Status}"}", "LorreRelJob", "LorreRelJob");
                        return LangImportStatusCollection.ToString();
                    }
                    // Both branches return the same object. Only the logged summary differs
                    // between full and partial success.
                    if (status)
                    {
                        _rwsCommonDBService.RWSLogErrorToDB($"Translation Completed for Project" + ": " + rwsProject.ProjectName + " having Project Id:" + projectId, "LorreRelJob", "LorreRelJob");
                        return LangImportStatusCollection.ToString();
                    }

                    _rwsCommonDBService.RWSLogErrorToDB($"Translation Failed for few of the page/blocks for Project" + " " + rwsProject.ProjectName + "," + rwsProject.ProjectCreationId , "LorreRelJob", "LorreRelJob");
                    return LangImportStatusCollection.ToString();
                }
                catch (Exception e)
                {
                    // Covers failures during paging, download, parsing or saving. The statuses
                    // gathered before the failure are still returned.
                    _logger.LogError($"LorreRel, Error message :  " + e.Message);
                    _rwsCommonDBService.RWSLogErrorToDB($"LorreRel, Error message :  " + e.StackTrace + "," + e.Message, "LorreRelJob", "LorreRelJob");
                    return LangImportStatusCollection.ToString();
                }
            }
            catch (Exception e)
            {
                // Covers failures before the import loop, such as the database lookup or the token
                // request.
                _logger.LogError("LorreRel, Error message :  " + e.Message);
                _rwsCommonDBService.RWSLogErrorToDB("LorreRel, Error message :  " + e.StackTrace, "LorreRelJob", "LorreRelJob");
                return LangImportStatusCollection.ToString();
            }
        }
        [Route("[action]")]
        [HttpGet]
        public async Task<JsonResult> GetProjectDetails(string projectId)
        {
            // Without a project id no lookup is attempted, and no JSON body is returned.
            if (string.IsNullOrWhiteSpace(projectId))
            {
                _rwsCommonDBService.RWSLogErrorToDB("ProjectID missing", "RWSProjectListController", "GetProjectDetails");
                return null;
            }
            try
            {
                var credentials = new ServiceCredentials(_applicationContext.Configuration.ClientID, _applicationContext.Configuration.ClientSecret, _applicationContext.Configuration.Tenant);
                var projectClient = LanguageCloudClientProvider.GetProjectClient(credentials);
                var project = await projectClient.GetProjectAsync(projectId, fields: ApiEndpointConstant.GetProjectDetailsFields);
                var dbProject = _rwsCommonDBService.GetProjectFromDB(projectId); // To display the import status
                // customerStatus is replaced by its mapped display text when RWSCustomerStatusMap
                // has that key. Otherwise the raw value is kept, as in the Index table.
                project.AdditionalProperties["customerStatus"] = RWSCustomerStatusMap.CustomerStatusMap.ContainsKey(project.AdditionalProperties["customerStatus"].ToString()) ? RWSCustomerStatusMap.CustomerStatusMap[project.AdditionalProperties["customerStatus"].ToString()] : project.AdditionalProperties["customerStatus"].ToString();// changing the customer status to the one diplayed in customer portal based on the enum
                // The local importStatus is added so the details view shows it with the cloud
                // data. A project missing from the database throws here and null is returned.
                project.AdditionalProperties.Add("importStatus", dbProject.ImportStatus);
                return Json(project);
            }
            catch (Exception ex)
            {
                _rwsCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, "RWSProjectListController", "GetProjectDetails");
                return null;
            }
        }
        [Route("[action]")]
        [HttpPost]
        public async Task<bool> CompleteProject(string projectId)
        {
            if (string.IsNullOrWhiteSpace(projectId))
            {
                _rwsCommonDBService.RWSLogErrorToDB("ProjectID missing", "RWSProjectListController", "CompleteProject");
                return false;
            }
            try
            {
                var credentials = new ServiceCredentials(_applicationContext.Configuration.ClientID, _applicationContext.Configuration.ClientSecret, _applicationContext.Configuration.Tenant);
                var projectClient = LanguageCloudClientProvider.GetProjectClient(credentials);
                // The cloud project is completed first. If that call throws, the database status
                // is left untouched and false is returned.
                await projectClient.CompleteProjectAsync(projectId);
                // The database status is then set to Completed (4) for this project.
                await _rwsCommonDBService.UpdateProjectStatus((int)RWSEnumConfig.ProjectStatusEnum.Completed, projectId).ConfigureAwait(false);

                return true;
            }
            catch (Exception ex)
            {
                _rwsCommonDBService.RWSLogErrorToDB("Error completing project ," + ex.Message, "RWSProjectListController", "CompleteProject");
                return false;
            }
        }
        [Route("[action]")]
        [HttpPost]
        public async Task<bool> CancelProjectImport(string projectId)
        {
            if (string.IsNullOrWhiteSpace(projectId))
            {
                _rwsCommonDBService.RWSLogErrorToDB("ProjectID missing", "RWSProjectListController", "CancelProjectImport");
                return false;
            }
            try
            {
                // Only the database changes here and no Language Cloud call is made. The status is
                // set to Cancelled (11) before the import status is saved with a null language and
                // the flag true.
                await _rwsCommonDBService.UpdateProjectStatus((int)RWSEnumConfig.ProjectStatusEnum.Cancelled, projectId).ConfigureAwait(false);
                await _rwsCommonDBService.SaveImportStatus(projectId, null,true);
                return true;
            }
            catch (Exception ex)
            {
                // Either database step can fail. The message is logged and false tells the page
                // that the cancel did not go through.
                _rwsCommonDBService.RWSLogErrorToDB("Error cancelling import ," + ex.Message, "RWSProjectListController", "CancelProjectImport");
                return false;
            }
        }

        #endregion
    }
}
