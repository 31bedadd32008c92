/*
 * Stand-in for the translation service SDK's clients: each one talks HTTP to the service whose
 * address LanguageCloudClientProvider.BaseUrl holds, with a bearer token from that service's
 * /oauth/token and the tenant header. Only the calls the add-on makes are here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rws.LanguageCloud.Sdk.Authentication;

namespace Rws.LanguageCloud.Sdk.Authentication
{
    public class ServiceCredentials
    {
        public ServiceCredentials(string clientId, string clientSecret, string tenant)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            Tenant = tenant;
        }

        public string ClientId { get; }
        public string ClientSecret { get; }
        public string Tenant { get; }
    }
}

namespace Rws.LanguageCloud.Sdk
{
    public interface IProjectClient
    {
        Task<Project> CreateProjectAsync(ProjectCreateRequest body);
        Task<Project> GetProjectAsync(string projectId, string fields = null, CancellationToken cancellationToken = default);
        Task<ProjectsListResponse> ListProjectsAsync(int? top = null, int? skip = null, IEnumerable<string> location = null, LocationStrategy? locationStrategy = null, string sort = null, string fields = null);
        Task StartProjectAsync(string projectId);
        Task CompleteProjectAsync(string projectId, CancellationToken cancellationToken = default);
    }

    public interface ISourceFileClient
    {
        Task<SourceFile> AddSourceFileAsync(string projectId, SourceFileRequest properties, FileParameter file);
    }

    public interface ITargetFileClient
    {
        Task<TargetFilesListResponse> ListTargetFilesAsync(string projectId, string languageDirectionId = null, string sort = null, int? pageSize = null, int? offset = null, string fields = null);
        Task<FileResponse> DownloadFileVersionAsync(string projectId, string targetFileId, string fileVersionId);
    }

    public interface IUserClient
    {
        Task<User> GetMyUserAsync(string fields = null);
    }

    public interface IProjectTemplateClient
    {
        Task<ProjectTemplatesListResponse> ListProjectTemplatesAsync(int? top = null, int? skip = null, IEnumerable<string> location = null, LocationStrategy? locationStrategy = null, string sort = null, string name = null, string fields = null);
    }

    public static class LanguageCloudClientProvider
    {
        /// <summary>The service's address; the site sets it from its settings.</summary>
        public static string BaseUrl { get; set; } = "http://127.0.0.1:5055";

        public static IProjectClient GetProjectClient(ServiceCredentials credentials) => new LanguageCloudClient(credentials);
        public static ISourceFileClient GetSourceFileClient(ServiceCredentials credentials) => new LanguageCloudClient(credentials);
        public static ITargetFileClient GetTargetFileClient(ServiceCredentials credentials) => new LanguageCloudClient(credentials);
        public static IUserClient GetUserClient(ServiceCredentials credentials) => new LanguageCloudClient(credentials);
        public static IProjectTemplateClient GetProjectTemplateClient(ServiceCredentials credentials) => new LanguageCloudClient(credentials);
    }

    internal class LanguageCloudClient : IProjectClient, ISourceFileClient, ITargetFileClient, IUserClient, IProjectTemplateClient
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly ServiceCredentials _credentials;
        private string _token;

        public LanguageCloudClient(ServiceCredentials credentials) => _credentials = credentials;

        public Task<Project> CreateProjectAsync(ProjectCreateRequest body)
            => SendAsync<Project>(HttpMethod.Post, "/projects", Json(body));

        /// <summary>
        /// The cancellation token is ignored in this stub, so the request can't be cancelled
        /// through it; the SDK passes it on to the HTTP request.
        /// </summary>
        public Task<Project> GetProjectAsync(string projectId, string fields = null, CancellationToken cancellationToken = default)
            => SendAsync<Project>(HttpMethod.Get, $"/projects/{Uri.EscapeDataString(projectId)}" + Query(("fields", fields)));

        public Task<ProjectsListResponse> ListProjectsAsync(int? top = null, int? skip = null, IEnumerable<string> location = null, LocationStrategy? locationStrategy = null, string sort = null, string fields = null)
            => SendAsync<ProjectsListResponse>(HttpMethod.Get, "/projects" + Query(("top", top?.ToString()), ("skip", skip?.ToString()),
                ("location", location == null ? null : string.Join(",", location)), ("locationStrategy", Camel(locationStrategy)), ("sort", sort), ("fields", fields)));

        public Task StartProjectAsync(string projectId)
            => SendAsync<JObject>(HttpMethod.Put, $"/projects/{Uri.EscapeDataString(projectId)}/start");

        /// <summary>
        /// As in GetProjectAsync, the cancellation token is not passed on, so this call can't be
        /// cancelled either.
        /// </summary>
        public Task CompleteProjectAsync(string projectId, CancellationToken cancellationToken = default)
            => SendAsync<JObject>(HttpMethod.Put, $"/projects/{Uri.EscapeDataString(projectId)}/complete");

        public Task<SourceFile> AddSourceFileAsync(string projectId, SourceFileRequest properties, FileParameter file)
        {
            var content = new MultipartFormDataContent
            {
                { new StringContent(JsonConvert.SerializeObject(properties), Encoding.UTF8, "application/json"), "properties" }
            };
            var fileContent = new StreamContent(file.Data);
            fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse(file.ContentType ?? "application/octet-stream");
            content.Add(fileContent, "file", file.FileName);
            return SendAsync<SourceFile>(HttpMethod.Post, $"/projects/{Uri.EscapeDataString(projectId)}/source-files", content);
        }

        public Task<TargetFilesListResponse> ListTargetFilesAsync(string projectId, string languageDirectionId = null, string sort = null, int? pageSize = null, int? offset = null, string fields = null)
            => SendAsync<TargetFilesListResponse>(HttpMethod.Get, $"/projects/{Uri.EscapeDataString(projectId)}/target-files"
                + Query(("languageDirectionId", languageDirectionId), ("sort", sort), ("top", pageSize?.ToString()), ("skip", offset?.ToString()), ("fields", fields)));

        public async Task<FileResponse> DownloadFileVersionAsync(string projectId, string targetFileId, string fileVersionId)
        {
            using var response = await SendRawAsync(HttpMethod.Get,
                $"/projects/{Uri.EscapeDataString(projectId)}/target-files/{Uri.EscapeDataString(targetFileId)}/versions/{Uri.EscapeDataString(fileVersionId)}/download", null).ConfigureAwait(false);
            var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new ApiException((int)response.StatusCode, Encoding.UTF8.GetString(bytes));
            }
            return new FileResponse((int)response.StatusCode, new MemoryStream(bytes));
        }

        public Task<User> GetMyUserAsync(string fields = null)
            => SendAsync<User>(HttpMethod.Get, "/users/me" + Query(("fields", fields)));

        public Task<ProjectTemplatesListResponse> ListProjectTemplatesAsync(int? top = null, int? skip = null, IEnumerable<string> location = null, LocationStrategy? locationStrategy = null, string sort = null, string name = null, string fields = null)
            => SendAsync<ProjectTemplatesListResponse>(HttpMethod.Get, "/project-templates" + Query(("top", top?.ToString()), ("skip", skip?.ToString()),
                ("location", location == null ? null : string.Join(",", location)), ("locationStrategy", Camel(locationStrategy)), ("sort", sort), ("name", name), ("fields", fields)));

        private async Task<T> SendAsync<T>(HttpMethod method, string path, HttpContent content = null)
        {
            using var response = await SendRawAsync(method, path, content).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new ApiException((int)response.StatusCode, text);
            }
            return string.IsNullOrWhiteSpace(text) ? default : JsonConvert.DeserializeObject<T>(text);
        }

        private async Task<HttpResponseMessage> SendRawAsync(HttpMethod method, string path, HttpContent content)
        {
            var request = new HttpRequestMessage(method, LanguageCloudClientProvider.BaseUrl.TrimEnd('/') + path) { Content = content };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await GetTokenAsync().ConfigureAwait(false));
            request.Headers.TryAddWithoutValidation("X-LC-Tenant", _credentials.Tenant);
            return await Http.SendAsync(request).ConfigureAwait(false);
        }

        private async Task<string> GetTokenAsync()
        {
            if (_token != null)
            {
                return _token;
            }
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "client_credentials",
                ["client_id"] = _credentials.ClientId ?? string.Empty,
                ["client_secret"] = _credentials.ClientSecret ?? string.Empty
            });
            using var response = await Http.PostAsync(LanguageCloudClientProvider.BaseUrl.TrimEnd('/') + "/oauth/token", form).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new ApiException((int)response.StatusCode, text);
            }
            return _token = (string)JObject.Parse(text)["access_token"];
        }

        private static StringContent Json(object body)
            => new StringContent(JsonConvert.SerializeObject(body, new JsonSerializerSettings
            {
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore
            }), Encoding.UTF8, "application/json");

        private static string Camel(Enum value)
            => value == null ? null : char.ToLowerInvariant(value.ToString()[0]) + value.ToString().Substring(1);

        private static string Query(params (string Name, string Value)[] parameters)
        {
            var pairs = parameters.Where(p => !string.IsNullOrEmpty(p.Value)).Select(p => $"{p.Name}={Uri.EscapeDataString(p.Value)}").ToList();
            return pairs.Count == 0 ? string.Empty : "?" + string.Join("&", pairs);
        }
    }
}
