/*
 * Holds the read models for the debug view: project details, projects, configuration rows and
 * exception logs. Each paginated class pairs one list with a separate Total count.
 */
using LorreRel.RWSEntity;
using System;
using System.Collections.Generic;

namespace LorreRel.RWSModels
{
    /// <summary>
    /// One detail row. ProjectRefId is a nullable link to a project, and ProjectRef holds that
    /// project when loaded.
    /// </summary>
    public class RWSProjectDetailsModel
    {
        public int ProjectDetailId { get; set; }
        public int TargetPages { get; set; }
        public int? ProjectRefId { get; set; }
        public RWSProject ProjectRef { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// Collects the four debug lists so one model can carry them to the view.
    /// </summary>
    public class RWSDebugModel
    {
        public List<RWSProjectDetailsModel> RWSDebugProjectDetailList { get; set; }

        public List<RWSDebugProjectModel> RWSDebugProjectList { get; set; }

        public List<RWSConfigurationDetails> RWSConfigurationDetails { get; set; }

        public List<RWSGetExceptionLogModel> RWSExceptionLogDetails { get; set; }
    }
    public class FileListModel
    {
        public List<string> UploadFolderFiles { get; set; }
        public List<string> DownloadFolderFiles { get; set; }
    }
    public class RWSDebugProjectModel
    {
        public int ProjectId { get; set; }

        public string ProjectName { get; set; }

        public string ProjectDescription { get; set; }

        public string ProjectOption { get; set; }

        public string SourceLanguage { get; set; }

        public string TargetLanguage { get; set; }

        /// <summary>
        /// Text here, while RWSProjectDetailsModel holds TargetPages as an int.
        /// </summary>
        public string TargetPages { get; set; }

        /// <summary>
        /// A numeric status code, unlike the text customer statuses mapped in RWSCustomerStatusMap.
        /// </summary>
        public int ProjectStatus { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// ID is nullable, so a row not yet saved can be told apart from one that has been saved.
    /// </summary>
    public class RWSConfigurationDetails
    {
        public int? ID { get; set; }
        public string ClientID { get; set; }
        public string ClientSecret { get; set; }
        public string BaseUrl { get; set; }
        public string Tenant { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string SelectedTranslationActionType { get; set; }
    }
    public class RWSGetExceptionLogModel
    {
        public int? ID { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorMethod { get; set; }
        public string ErrorPage { get; set; }
        /// <summary>
        /// Text here, while the RWSExceptionLog table keeps a DateTime, so values need converting
        /// between the two.
        /// </summary>
        public string DateErrorRaised { get; set; }       
    }

    public class RWSGetExceptionLogsPaginatedModel
    {
        public int Total { get; set; }
        /// <summary>
        /// Holds table entities directly rather than RWSGetExceptionLogModel, so dates stay
        /// DateTime.
        /// </summary>
        public List<RWSExceptionLog> ExceptionLogs { get; set; }
    }

    /// <summary>
    /// Total is kept apart from the list, so it need not equal the list's length.
    /// </summary>
    public class ProjectListFromDBPaginatedModel
    {
        public int Total { get; set; }
        public List<RWSDebugProjectModel> ProjectListFromDB { get; set; }
    }

    public class ProjectDetailsListFromDBPaginatedModel
    {
        public int Total { get; set; }
        public List<RWSProjectDetailsModel> ProjectDetailsListFromDB { get; set; }
    }

    public class ConfigurationDetailsDebugListFromDBPaginated
    {
        public int Total { get; set; }
        public List<RWSConfigurationDetails> ConfigurationDetailsListFromDB { get; set; }
    }
}
