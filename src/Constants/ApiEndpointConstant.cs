/*
 * Holds the relative API paths, field selections and identity URLs used to call the
 * translation service; Program.cs points Auth0Url at the LanguageCloud:Auth0Url setting.
 */
namespace LorreRel.Constants
{
    public static class ApiEndpointConstant
    {
        /// <summary>
        /// This is a relative path, while Auth0Url below is a full token endpoint.
        /// </summary>
        public static readonly string Token = "/oauth/token";
        public static readonly string Projects = "/projects";
        public static readonly string ProjectOptions = "/project-templates?fields=name,languageDirections,location";
        public static readonly string FileUplaod = "/files/";
        public static readonly string LanguageList = "/languages/";
        /// <summary>
        /// These three are comma-separated field names, not paths. Each lists the project fields
        /// wanted for one kind of project request.
        /// </summary>
        public static readonly string GetProjectFields = "status,id,name,customerStatus,languageDirections";
        public static readonly string ListProjectsFields = "status,id,name,customerStatus,languageDirections,dueBy,deliveredBy,createdAt";
        public static readonly string GetProjectDetailsFields = "name,languageDirections,status,description,createdAt,dueBy,projectTemplate,customerStatus,deliveredBy";
        public static readonly string SelfUserDetails = "/users/me?fields=firstName,lastName,location,email";
        /// <summary>
        /// Unlike the relative entries above, these are absolute URLs.
        /// </summary>
        public static readonly string AudienceURL = "https://api.sdl.com";
        public static string Auth0Url = "https://sdl-prod.eu.auth0.com/oauth/token";



    }
}
