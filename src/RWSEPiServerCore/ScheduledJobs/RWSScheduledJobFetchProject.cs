/*
 * Imports finished translations as a stoppable scheduled job. It reads pending projects from the
 * database and fetches each project, plus its paged target-file list, from the cloud translation
 * service. For each target language it downloads every allowed file, parses the XML, and has
 * TranslateAndSave write the fields into a new language branch of the page or block whose id the
 * file carries. Per-language counters feed an HTML results table, and per-project outcomes feed a
 * summary. Project status is then advanced in both the service and the database. All async calls
 * are blocked on synchronously.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.PlugIn;
using EPiServer.Scheduler;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rws.LanguageCloud.Sdk;
using LorreRel;
using LorreRel.Constants;
using LorreRel.RWSEntity;
using LorreRel.RWSHelperRepository;
using LorreRel.RWSModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using System.Text;
using RWS.Core.Extension;
using EPiServer.Cms.Shell;
using TargetFile = LorreRel.RWSModels.TargetFile;
using Language = Rws.LanguageCloud.Sdk.Language;
using RWSProjectDetails = LorreRel.RWSEntity.RWSProjectDetails;

namespace RWSEPiServerCore.ScheduledJobs
{
    [ScheduledPlugIn(DisplayName = "LorreRelJob", GUID = "be811335-d92f-4efd-957e-047009438d65", Description = "Fetch and import the translated projects")]
    public partial class RWSScheduledJobFetchProject : ScheduledJobBase
    {
        #region Poperties

        /// <summary>
        /// Set by Stop. Execute checks it only after every project has been processed, so a stop
        /// request swaps the summary for a stopped message but does not cut the project loop short.
        /// </summary>
        private bool _stopSignaled;

        private readonly RWSCommonDBService _RWSCommonDBService;

        private readonly RWSCommonMethodService _RWSCommonMethodService;

        private readonly IWebHostEnvironment _env;

        private readonly RWSLanguageCloudAPIService _rwsLanguageCloudApiService;

        private readonly string _folderPath;

        private readonly ILogger<RWSScheduledJobFetchProject> _logger;

        /// <summary>
        /// This field is static, so each construction of the job overwrites the one shared value.
        /// Execute reads the client id, secret and tenant from its Configuration to build the
        /// project client.
        /// </summary>
        private static ApplicationContext _applicationContext;

        /// <summary>
        /// Read once at construction. TranslateAndSave treats "Publish" (any case) as
        /// SaveAction.Publish and every other value, including the "Save" fallback, as
        /// SaveAction.Default.
        /// </summary>
        private readonly string translationActionType;

        /// <summary>
        /// Resolved through the service locator when the field is initialized, not through the
        /// constructor. Used by TranslateAndSave to load content and create language branches.
        /// </summary>
        private readonly IContentRepository _contentRepository = ServiceLocator.Current.GetInstance<IContentRepository>();

        #endregion Poperties

        #region Constructor

        /// <summary>
        /// The configuration read at the end of the constructor blocks on an async call, so a
        /// database failure there surfaces while the job instance is being built.
        /// </summary>
        public RWSScheduledJobFetchProject(IWebHostEnvironment env, RWSCommonDBService rwsCommonDBService,
            RWSLanguageCloudAPIService rwsLanguageCloudApiService, ILogger<RWSScheduledJobFetchProject> logger,
            ApplicationContext applicationContext, RWSCommonMethodService rWSCommonMethodService)
        {
            // Without this the scheduler will not call Stop, and the admin UI cannot request a
            // stop.
            IsStoppable = true;

            _env = env;

            _logger = logger;

            _RWSCommonDBService = rwsCommonDBService;

            _rwsLanguageCloudApiService = rwsLanguageCloudApiService;

            _applicationContext = applicationContext;

            // Download folder under the content root. ReadXMLFile receives each file id together
            // with this folder to load the translated XML.
            _folderPath = Path.Combine(_env.ContentRootPath, DataConstant.DownloadFilePath);

            _RWSCommonMethodService = rWSCommonMethodService;

            var rWSConfiguration = _RWSCommonDBService.GetConfigurations().Result;

            // When no configuration row exists, "Save" is used, which later maps to the default
            // save action instead of publishing.
            translationActionType = rWSConfiguration != null ? rWSConfiguration.SelectedTranslationActionType : "Save";
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Only raises the flag. The running Execute finishes all projects before reacting to it.
        /// </summary>
        public override void Stop()
        {
            _stopSignaled = true;
        }

        /// <summary>
        /// called when a job is executed
        /// </summary>
        /// <returns>A status message to be stored in the database log and visible from admin mode</returns>
        public override string Execute()
        {
            OnStatusChanged("LorreRelJob Started");

            // Per-language counters. importedFileCount counts imported files; failedFileCount counts
            // files that failed download, parsing or import. Both are reset for each target language
            // and become one results row.
            int importedFileCount = 0;
            int failedFileCount = 0;

            StringBuilder builder = new StringBuilder();

            // Markup fragments reused by the results table and the summary table. The returned
            // string is HTML that appears as the job's status message.
            string headerStyle = "<th style='background-color: #B8DBFD;border: 1px solid #ccc'>";
            string subHeaderStyle = "<td style='width:100px;border: 1px solid #ccc'>";
            string closingTag = "</th>";

            builder.Append("<u><b>Results</b></u>");
            builder.Append("<table cellpadding='5' cellspacing='0' style='border: 1px solid #ccc;font-size: 9pt;font-family:Arial;width:100%'>");
            builder.Append("<tr>");
            builder.Append($"{headerStyle} Project Name {closingTag}");
            builder.Append($"{headerStyle} Successful Imports {closingTag}");
            builder.Append($"{headerStyle} Failed Imports {closingTag}");
            builder.Append($"{headerStyle} Language {closingTag}");
            builder.Append("</tr>");

            // successfulProjectCount counts projects whose files all imported without a flagged
            // error, and failedProjectCount counts projects with at least one flagged error. Skipped
            // projects and projects that throw land in neither, so the two can add up to fewer than
            // the number of projects read.
            int successfulProjectCount = 0;
            int failedProjectCount = 0;

            try
            {
                //Required files from DB
                List<RWSProject> requiredFiles = _RWSCommonDBService.GetNonTranslatedProjectListFromDB();

                // An empty list ends the job at once with a plain message and no tables.
                if (requiredFiles?.Count == 0)
                {
                    _RWSCommonDBService.RWSLogErrorToDB("There is no Project In Database Available for Translation", DataConstant.RWSScheduledTranslatorJob_LorreRelJob, DataConstant.RWSScheduledTranslatorJob_LorreRelJob);

                    OnStatusChanged("There is no Project In Database Available for Translation");

                    return "There is no Project In Database Available for Translation";
                }

                string error = string.Empty;

                // Service-side customer statuses meaning translated files can be collected. They
                // are compared case-insensitively with the project's customerStatus.
                List<string> completedProjectStatus = new() { "partialDownload", "forDownload", "Completed" };

                // Only files in one of these statuses are downloaded. A "cancelled" file, for
                // example, is reported separately and never downloaded.
                List<string> allowedFileStatus = new() { "forDownload", "finished" };

                //Get Language Cloud access token
                RWSStatusMessage authorizeTokenStatus = _rwsLanguageCloudApiService.GetAuthorizeToken().GetAwaiter().GetResult();

                IProjectClient projectClient = LanguageCloudClientProvider.GetProjectClient(new Rws.LanguageCloud.Sdk.Authentication.ServiceCredentials(_applicationContext.Configuration?.ClientID, _applicationContext.Configuration?.ClientSecret, _applicationContext.Configuration?.Tenant));

                // Each project has its own try block, so an exception in one project is logged and
                // the loop moves on to the next project.
                foreach (var requiredFile in requiredFiles)
                {
                    try
                    {
                        //Boolean flag to check for translation
                        bool operationErrorOccured = false;

                        string projectFetchStatus = string.Empty;

                        int pageCount = 0;

                        int index = 0;

                        int loopCount = 0;

                        List<TargetFile> targetFiles = new List<TargetFile>();

                        // Get Project based on CreationId
                        Project response = projectClient.GetProjectAsync(requiredFile.ProjectCreationId, ApiEndpointConstant.GetProjectFields, CancellationToken.None).Result;

                        // Get Project Details based on  ProjectId From DB
                        List<RWSProjectDetails> getProjectDetails = _RWSCommonDBService.GetProjectDetailsListFromDB(requiredFile.ProjectId);

                        // Pages through the target-file list 100 at a time using skip. Example:
                        // ItemCount 250 gives pageCount 2 + 1 = 3, so requests use skip 0, 100 and
                        // 200, and the loop ends when loopCount reaches 3.
                        do
                        {
                            index = loopCount * 100;
                            var restString = $"/projects/{requiredFile.ProjectCreationId}/target-files?skip={index}&fields=latestVersion,languageDirection,name,status";

                            // Returns the JSON body as a string, which is parsed into
                            // TargetFileResponse and appended to the accumulated list.
                            var responseData = _rwsLanguageCloudApiService.GetLanguageCloudService(restString, authorizeTokenStatus.Message!, out error);

                            TargetFileResponse targetFileResult = JObject.Parse(responseData).ToObject<TargetFileResponse>();

                            targetFiles.AddRange(targetFileResult.Items);

                            //Get total available page
                            pageCount = (targetFileResult.ItemCount / 100) + 1;

                            loopCount = loopCount + 1;
                        } while (pageCount > loopCount);

                        //Get project status
                        string? projectStatus = response.AdditionalProperties["customerStatus"].ToString();

                        //Check for project status

                        if (completedProjectStatus.Contains(projectStatus, StringComparer.OrdinalIgnoreCase)
                            && response != null && response.LanguageDirections?.Count is > 0 && getProjectDetails?.Count > 0 && authorizeTokenStatus.Status)
                        {
                            //Message for project started getting handled

                            string projectStatusMessage = "Translation started for Project" + $": {requiredFile.ProjectName} having Project Id: {requiredFile.ProjectCreationId}";

                            OnStatusChanged(projectStatusMessage);

                            // One pass per target language of the project. Files are matched to a
                            // language by target language code, compared case-insensitively.
                            List<Language> targetList = response.LanguageDirections.Select(t => new Language { LanguageCode = t.TargetLanguage.LanguageCode }).ToList();

                            foreach (var targetLanguage in targetList)
                            {
                                failedFileCount = 0;
                                importedFileCount = 0;

                                // Cancelled files are only reported, once per language. The status
                                // filter below already excludes them from download.
                                var cancelledFilesInTargetLanguage = targetFiles.Where(x => x.Status.Equals("cancelled", StringComparison.OrdinalIgnoreCase) && x.LanguageDirection.TargetLanguage.LanguageCode.Equals(targetLanguage.LanguageCode, StringComparison.OrdinalIgnoreCase)).Select(x => x.Id).ToList();

                                if (cancelledFilesInTargetLanguage.Any())
                                {
                                    var cancelledFileMessage = $"There are {cancelledFilesInTargetLanguage.Count} files for the Target Language {targetLanguage.LanguageCode} is cancelled ," +
                                        $"Ids of cancelled files which got skipped" +
                                        $"  {string.Join(',', cancelledFilesInTargetLanguage)} for project Id {requiredFile.ProjectCreationId} and Project {requiredFile.ProjectName}";
                                    _RWSCommonDBService.RWSLogErrorToDB(cancelledFileMessage, $"CancelledFiles", DataConstant.RWSScheduledTranslatorJob_LorreRelJob);
                                    OnStatusChanged(cancelledFileMessage);
                                }

                                OnStatusChanged($"{projectStatusMessage} for Target Language {targetLanguage.LanguageCode}");

                                //---Get number of files handled for translation of  matched project
                                var targetFileList = targetFiles.Where(x => x.LanguageDirection.TargetLanguage.LanguageCode.Equals(targetLanguage.LanguageCode, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(x.Id) && allowedFileStatus.Contains(x.Status, StringComparer.OrdinalIgnoreCase)).ToList();

                                foreach (TargetFile item in targetFileList)
                                {
                                    // An empty download result counts as failure. The file is
                                    // counted as failed, the project is flagged, and the loop
                                    // moves to the next file without parsing.
                                    if (string.IsNullOrEmpty(_rwsLanguageCloudApiService.DownloadTargetFile(requiredFile.ProjectCreationId, item.Id, item.LatestVersion.Id, authorizeTokenStatus.Message!).Result.ToString()))
                                    {
                                        failedFileCount++;

                                        string downloadErrorMessage = $"Something went wrong while Downloading the file with Id :" +
                                            $" {item.Id} having Project Id:{requiredFile.ProjectId},Project Name:{requiredFile.ProjectName}" +
                                            $" for Target Language code is {targetLanguage.LanguageCode}";

                                        OnStatusChanged(downloadErrorMessage);

                                        _RWSCommonDBService.RWSLogErrorToDB(downloadErrorMessage, "LorreRelJob", "Execute when download fails");

                                        _logger.LogError($"LorreRel, RWS Message : {downloadErrorMessage}");

                                        operationErrorOccured = true;

                                        continue;
                                    }

                                    Dictionary<string, string> translatedArticleNodeValues = new();

                                    var translatedArticleNodeId = string.Empty;

                                    //Parse the translated file

                                    var languageCode = item.LanguageDirection.TargetLanguage.LanguageCode?.Length > 0 ? _RWSCommonMethodService.GetMappedLanguage(item.LanguageDirection.TargetLanguage.LanguageCode).FirstOrDefault() : string.Empty;

                                    XmlDocument translatedxmlDoc = _RWSCommonMethodService.ReadXMLFile(item.Id, _folderPath);

                                    XmlElement? rootElement = translatedxmlDoc?.DocumentElement;

                                    // The XML error branch counts the file as failed and sets
                                    // operationErrorOccured, so the project is not completed and
                                    // the file is fetched again on the next run.
                                    if (translatedxmlDoc != null && rootElement != null && languageCode?.Trim().Length > 0)
                                    {
                                        OnStatusChanged(projectStatusMessage + ","
                                            + $"Translation started for block/pageId" + $"  {translatedArticleNodeId} for Language {languageCode}");

                                        // Expected layout: the root's first child holds an element
                                        // whose namespace URI carries the page or block id. That
                                        // element's own first child is a "fields" element listing
                                        // the translated properties.
                                        XmlNode? rootNode = rootElement.ChildNodes[0];

                                        XmlElement? pageLinkElement = (XmlElement?)rootNode.FirstChild;

                                        // The id comes from the namespace URI, not from element
                                        // text or attributes. Convert.ToInt32 later needs it to be
                                        // numeric; otherwise the per-project catch logs the
                                        // exception, and the rest of that project's files are
                                        // abandoned.
                                        translatedArticleNodeId = pageLinkElement.NamespaceURI;

                                        var fieldsNode = pageLinkElement.FirstChild;

                                        OnStatusChanged($"Translation started for block/pageId" + $" {translatedArticleNodeId} of project {requiredFile.ProjectName} having project id {requiredFile.ProjectCreationId} for Language {languageCode}");

                                        //Parse only the required file for translation

                                        // A file whose id is not among the project's target pages is
                                        // not saved and counts as failed.
                                        var isTargetPage = getProjectDetails.Where(x => x.TargetPages.ToString().Equals(translatedArticleNodeId, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() != null;
                                        if (isTargetPage)
                                        {
                                            XmlElement? xmlElement = (XmlElement?)fieldsNode;

                                            if (xmlElement.Name.Trim().Equals("fields", StringComparison.OrdinalIgnoreCase))
                                            {
                                                foreach (XmlElement fields in xmlElement)
                                                {
                                                    // Each child element of "fields" is added to the
                                                    // dictionary by PrepareTranslationDictionary.
                                                    _RWSCommonMethodService.PrepareTranslationDictionary(translatedArticleNodeValues, fields);
                                                }
                                            }
                                        }

                                        //Translate and save process
                                        if (!isTargetPage || !TranslateAndSave(Convert.ToInt32(translatedArticleNodeId), item.LanguageDirection.SourceLanguage.LanguageCode, languageCode, translatedArticleNodeValues))
                                        {
                                            failedFileCount++;
                                            //Some error occured while translating
                                            operationErrorOccured = true;
                                            string failedMessage = $"The page/block id {translatedArticleNodeId} failed to translate for language  {languageCode} having project name {requiredFile.ProjectName}";
                                            OnStatusChanged(failedMessage);
                                            _RWSCommonDBService.RWSLogErrorToDB(failedMessage, DataConstant.RWSScheduledTranslatorJob_LorreRelJob, DataConstant.RWSScheduledTranslatorJob_LorreRelJob);
                                        }
                                        else
                                        {
                                            importedFileCount++;
                                            //Update the Completed Item
                                            _RWSCommonDBService.SaveImportStatus(requiredFile.ProjectCreationId, targetLanguage.LanguageCode, false).GetAwaiter().GetResult();
                                            string importedmessage = $"Translation Completed for block/pageId" + $" {translatedArticleNodeId} for Language {languageCode} for Project {requiredFile.ProjectName}";
                                            OnStatusChanged(importedmessage);
                                            _RWSCommonDBService.RWSLogErrorToDB(importedmessage, DataConstant.RWSScheduledTranslatorJob_LorreRelJob, DataConstant.RWSScheduledTranslatorJob_LorreRelJob);
                                        }
                                    }
                                    else
                                    {
                                        failedFileCount++;
                                        string failedMessage = $"XML content of file with Id : {item.Id}" + $" having Project Id : {requiredFile.ProjectId} and Project Name:{requiredFile.ProjectName} is not correct";
                                        OnStatusChanged(failedMessage);
                                        _RWSCommonDBService.RWSLogErrorToDB(failedMessage, "xml content error", "LorreRelJob");
                                        operationErrorOccured = true;
                                    }
                                }

                                // One row per project and target language. The row is written even
                                // when the language had no matching files, in which case both
                                // counts are 0.
                                builder.Append("<tr>");
                                builder.Append($"{subHeaderStyle} {System.Net.WebUtility.HtmlEncode(requiredFile.ProjectName)} </td>");
                                builder.Append($"{subHeaderStyle} {importedFileCount} </td>");
                                builder.Append($"{subHeaderStyle} {failedFileCount}</td>");
                                builder.Append($"{subHeaderStyle} {targetLanguage.LanguageCode}</td>");
                                builder.Append("</tr>");
                            }

                            // Reached only after every language was processed. A project with no
                            // flagged error counts as successful.
                            if (!operationErrorOccured)
                            {
                                successfulProjectCount++;

                                //Chaange project status to complete status only when project status is forDownload and Completed
                                if ((projectStatus.Equals("forDownload", StringComparison.OrdinalIgnoreCase)) ||
                                    (projectStatus.Equals("completed", StringComparison.OrdinalIgnoreCase)))
                                {
                                    //Update project status to complete in Language Cloud
                                    projectClient.CompleteProjectAsync(requiredFile.ProjectCreationId, CancellationToken.None).GetAwaiter().GetResult();

                                    _RWSCommonDBService.UpdateProjectStatus((int)ProjectDownloadStatus.Exported, requiredFile.ProjectCreationId).GetAwaiter().GetResult();
                                }
                                else if (projectStatus == "partialDownload")
                                {
                                    _RWSCommonDBService.UpdateProjectStatus((int)ProjectDownloadStatus.PartialExport, requiredFile.ProjectCreationId).GetAwaiter().GetResult();
                                }

                                string completed = $"Translation Completed for Project" + $": {requiredFile.ProjectName} having Project Id:{requiredFile.ProjectCreationId}";

                                OnStatusChanged(completed);

                                _RWSCommonDBService.RWSLogErrorToDB(completed, DataConstant.RWSScheduledTranslatorJob_LorreRelJob, DataConstant.RWSScheduledTranslatorJob_LorreRelJob);
                                continue;
                            }
                            else
                            {
                                //If any error occured in during translation
                                failedProjectCount = failedProjectCount + 1;

                                OnStatusChanged($"Translation Failed for few of the page/blocks for Project" + $" {requiredFile.ProjectName },{requiredFile.ProjectId}");

                                _RWSCommonDBService.RWSLogErrorToDB("Translation Failed for few of the page/blocks for Project" + $" {requiredFile.ProjectName },{requiredFile.ProjectCreationId}", DataConstant.RWSScheduledTranslatorJob_LorreRelJob, DataConstant.RWSScheduledTranslatorJob_LorreRelJob);

                                continue;
                            }
                        }

                        //Skip if project status is not forDownload or Completed

                        string skippedMessage = "LorreRel" + $", RWS Message :  The project id:{requiredFile.ProjectId} and Name:{requiredFile.ProjectName} is skipped for translation ";

                        string projectDetails = response == null ? "Null" : "Not Null";

                        string projectDetailList = getProjectDetails == null ? "Null" : "Not Null";

                        // response.Status here is the SDK status, while the gate used
                        // customerStatus.
                        string detailedSkippedMessage = $"{skippedMessage}" + $".The Reason for skipping Translation ,Project Status:{response.Status},Project Details :{projectDetails}" + $",Project DetailsList from DB :{projectDetailList},Token Status :{authorizeTokenStatus.Status}";

                        _logger.LogError(skippedMessage);

                        _RWSCommonDBService.RWSLogErrorToDB(detailedSkippedMessage, DataConstant.RWSScheduledTranslatorJob_LorreRelJob, DataConstant.RWSScheduledTranslatorJob_LorreRelJob);
                    }
                    catch (Exception ex)
                    {
                        string ErrorMessage = "LorreRel" + $", Error message :  {ex.StackTrace},{ex.Message}";

                        _logger.LogError($"LorreRel, Error message :  {ex.Message}");

                        _RWSCommonDBService.RWSLogErrorToDB(ErrorMessage, DataConstant.RWSScheduledTranslatorJob_LorreRelJob, DataConstant.RWSScheduledTranslatorJob_LorreRelJob);
                    }
                }

                //Add Job status only if the Job is not Stopped
                if (_stopSignaled)
                {
                    // Returned in place of the tables, so a stopped run shows no per-project
                    // results.
                    return "LorreRel Job stopped forcefully";
                }

                builder.Append("</table>");

                // Example: 3 clean projects and 1 with a flagged failure give Attempted 4,
                // Successful 3, Failed 1.
                int totalAttemptProjects = successfulProjectCount + failedProjectCount;

                builder.AppendLine($"<u><b>Summary</b></u>");
                builder.AppendLine($"<table cellpadding='5' cellspacing='0' style='border: 1px solid #ccc;font-size: 9pt;font-family:Arial;width:100%'>");
                builder.AppendLine($"<tr>");
                builder.AppendLine($"{headerStyle}Attempted Projects{closingTag}");
                builder.AppendLine($"{headerStyle}Successful Imports{closingTag}");
                builder.AppendLine($"{headerStyle}Failed Imports{closingTag}");
                builder.AppendLine($"</tr>");
                builder.AppendLine($"<tr>");
                builder.AppendLine($"{subHeaderStyle}{totalAttemptProjects}</td>");
                builder.AppendLine($"{subHeaderStyle}{successfulProjectCount}</td>");
                builder.AppendLine($"{subHeaderStyle}{failedProjectCount}</td>");
                builder.AppendLine($"</tr>");
                builder.AppendLine($"</table>");

                return builder.ToString();
            }
            catch (Exception ex)
            {
                // Failures outside per-project handling, such as reading the project list, the
                // token call or client creation, land here. They are logged and returned as the
                // job message instead of being rethrown.
                string keyName = "LorreRel";
                string jobName = DataConstant.RWSScheduledTranslatorJob_LorreRelJob;
                var exception = $"{keyName}, Error message: {ex.StackTrace}";

                _logger.LogError("{Context}, Error message: {Message}", keyName, ex.Message);

                _RWSCommonDBService.RWSLogErrorToDB(exception, jobName, jobName);

                return "There is some error while fetching Projects. " + ex.Message;
            }
        }

        #endregion Methods

        #region Private

        /// <summary>
        /// To Translate and Save the content in A particular native language
        /// </summary>
        /// <param name="targetPageId">Id of the page or block to translate</param>
        /// <param name="srcCulture">Source language code</param>
        /// <param name="tgtCulture">Target language code</param>
        /// <param name="translatedArticleNodeValues">Translated property values</param>
        /// <returns>False when the translation failed</returns>
        private bool TranslateAndSave(int targetPageId, string srcCulture, string tgtCulture, Dictionary<string, string> translatedArticleNodeValues)
        {
            try
            {
                // Decided per call from the configured action type read in the constructor.
                var saveAction = string.Equals(this.translationActionType, "Publish", StringComparison.OrdinalIgnoreCase) ? SaveAction.Publish : SaveAction.Default;

                var mappedLanguages = _RWSCommonMethodService.GetMappedLanguage(srcCulture);

                // tgtCulture must be a valid culture name. An invalid name throws into the general
                // catch, and the method returns false.
                var culture = new CultureInfo(tgtCulture);

                var blockOrPageContentReference = new ContentReference(targetPageId);

                // Loads the content in its default language. A missing id throws
                // ContentNotFoundException, which is treated as success, so the file is not
                // counted as failed.
                var parentBlockOrPage = _contentRepository!.Get<IContent>(blockOrPageContentReference);

                // Root pages and non-translatable types are logged and reported as success without
                // creating a branch, so Execute counts the file as imported.
                if (RWSCommonMethodService.IsRootPage(parentBlockOrPage) || RWSCommonMethodService.IsNonTranslatableType(parentBlockOrPage))
                {
                    _RWSCommonDBService.RWSLogErrorToDB($"Non translatable type,Target Page id is {targetPageId}", "LorreRelJob", "TranslateAndSavePage");

                    return true;
                }

                // existingVersion is the version in the content's own language branch. It serves as
                // the template for the new branch.
                var currentLanguage = new CultureInfo(parentBlockOrPage.LanguageBranch());

                var existingVersion = _contentRepository!.Get<IContent>(blockOrPageContentReference, currentLanguage);

                // Create the new block or page language branch.
                IContent? targetBlockOrPage = null;

                // When no version exists in that branch, the content is logged as unavailable and
                // true is returned.
                if (existingVersion != null)
                {
                    // Blocks and pages use different CreateLanguageBranch type arguments. Content
                    // that is neither leaves targetBlockOrPage null, so the call below throws into
                    // the general catch, giving false.
                    if (parentBlockOrPage is BlockData)
                    {
                        targetBlockOrPage = _contentRepository.CreateLanguageBranch<IContent>(blockOrPageContentReference, culture);
                    }
                    else if (parentBlockOrPage is PageData)
                    {
                        targetBlockOrPage = _contentRepository.CreateLanguageBranch<PageData>(blockOrPageContentReference, culture);
                    }

                    //Copy necessary default properties

                    targetBlockOrPage!.InitializeDefaultPropertyData(existingVersion);

                    // The name is copied only when the content link is writable.
                    if (!targetBlockOrPage.ContentLink.IsReadOnly)
                    {
                        targetBlockOrPage.Name = existingVersion.Name;
                    }

                    //if translatedArticleNodeValues count is zero .skip the translation
                    if (translatedArticleNodeValues?.Count == 0)
                    {
                        _RWSCommonDBService.RWSLogErrorToDB($"Version for page/block having id:{targetPageId} is created,No translation needed for the page as it contains 0 item for translation", "LorreRelJob", "TranslateAndSavePage");

                        return true;
                    }

                    // Passes "page" or "block" as the label according to the created branch type.
                    // Its result becomes this method's result.
                    return targetBlockOrPage is PageData ? _RWSCommonMethodService.TranslateAndSavePage(targetPageId, tgtCulture, translatedArticleNodeValues, saveAction, culture, blockOrPageContentReference, targetBlockOrPage, "page") : _RWSCommonMethodService.TranslateAndSavePage(targetPageId, tgtCulture, translatedArticleNodeValues, saveAction, culture, blockOrPageContentReference, targetBlockOrPage, "block");
                }

                _RWSCommonDBService.RWSLogErrorToDB($"There is no Source page/block available with Id  with the id:{targetPageId},So it is skipped for translation", DataConstant.RWSScheduledTranslatorJob_LorreRelJob, "Translate And Save Method");

                return true;
            }
            catch (ContentNotFoundException)
            {
                // This catch also covers a missing language version, and it returns true so the
                // file does not flag its project.
                _RWSCommonDBService.RWSLogErrorToDB("There is no Source page/block available with Id ", DataConstant.RWSScheduledTranslatorJob_LorreRelJob, "Translate And Save Method");

                return true;
            }
            catch (Exception ex)
            {
                // Only this catch returns false, which makes Execute count the file as failed and
                // flag the whole project.
                string ErrorMessage = "LorreRel" + $", Error message :  {ex.StackTrace},{ex.Message}";

                _RWSCommonDBService.RWSLogErrorToDB($"{ErrorMessage},Page Id :{targetPageId} failed  for {tgtCulture}", DataConstant.RWSScheduledTranslatorJob_LorreRelJob, "Translate And Save Method");

                _logger.LogError($"LorreRel, Error message :  {ex.Message}");

                return false;
            }
        }
        #endregion Private
    }
}
