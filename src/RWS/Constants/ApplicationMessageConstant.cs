/*
 * Holds fixed texts for job status, logs and user messages. Several end in a colon or a trailing
 * space so that an id, a count or detail text can follow.
 */
namespace RWS.Constants
{
    public static class ApplicationMessageConstant
    {
        /// <summary>
        /// Job name used to identify the scheduled translation job.
        /// </summary>
        public const string RWSTranslationJobName = "LorreRelJob";
        public const string NoProjectForTranslationMessage = "No project is ready for translation";
        public const string AllProjectFetchedMessage = "All the projects which are ready for translation has been executed successfully";
        public const string ErrorProjectFetchMessage = "There is some error while fetching Projects.";
        public const string ErrorSavingData = "There is some error while updating Project Data.";
        public const string JobStopped = "LorreRel Job stopped forcefully";
        public const string ProjectCreateMessage = "Project Created Successfully!";
        public const string WrongConfigurationDetails = "Configuration details are invalid !!";
        public const string TranslatorDescription = "Fetch and import the translated projects";
        public const string TranslatorNameInLog = "LorreRel";
        public const string ErrorWhileCreatingProject = "Something Went Wrong While Creating the Project";
        /// <summary>
        /// Same text as the success message the role access controller sets directly. Changing one
        /// does not change the other.
        /// </summary>
        public const string RoleMappingSaved = "Role Access Rights Saved Successfully";
        public const string ConfigurationUpdated = "Configuration Details Updated Successfully!";
        public const string ConfigurationSaved = "Configuration Details Saved Successfully!";
        public const string CommonMessage = "Something went wrong!! Please Contact with your System Administrator";
        public const string NoProjectMessage = "There is no Project In Database Available for Translation";
        public const string CancelledFileMessage = "Ids of cancelled files which got skipped";
        /// <summary>
        /// The 20 minutes appear only in this text. Nothing here sets a timer.
        /// </summary>
        public const string TokenRefreshMessage = "Token Refreshed After completion of 20 minutes";
        /// <summary>
        /// Ends with a colon so that the file id can follow.
        /// </summary>
        public const string DownloadFileError = "Something went wrong while Downloading the file with Id :";
        public const string NoContentToRead = "Unable to read file or there is no content in file ";
        public const string TranslationBegins = "Translation started for block/pageId";
        public const string TranslationEnds = "Translation Completed for block/pageId";
        public const string ProjectTranslationBegins = "Translation started for Project";
        public const string ProjectTranslationEnds = "Translation Completed for Project";
        public const string ProjectTranslationFailed = "Translation Failed for few of the page/blocks for Project";
        /// <summary>
        /// Ends with "Id " so that the id can follow.
        /// </summary>
        public const string NoPageExistMessage = "There is no Source page/block available with Id ";
        public const string LanguageMappingDetails = "Language Mapping Details Saved Successfully!";
        /// <summary>
        /// These two end with a colon so that a count can follow.
        /// </summary>
        public const string ProjectSuccessfulTranslationMessage = "Total number of project translated  successfully is:";        
        public const string ProjectFailedTranslationMessage = "Total number of project translation  failed is:";
        public const string NoProjectForUserMessage = "There is no Project for the user";

        /// <summary>
        /// Ends with a colon so that detail text can follow.
        /// </summary>
        public const string TokenGenerationErrorMessage =  "Token Generation failed,Please Provide Correct Correct Client Id,Client Secret and Audience URL Information in Configuration page:";
        public const string FileUploadError = "Project creation failed as few files failed to Upload";
    }
}
