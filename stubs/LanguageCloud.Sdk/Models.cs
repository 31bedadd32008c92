/*
 * Stand-in for the translation service SDK's models: only the members the add-on reads or sets.
 * Fields the service sends that a model does not declare are kept in AdditionalProperties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Rws.LanguageCloud.Sdk
{
    public abstract class ExtensibleModel
    {
        [JsonExtensionData]
        public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();

        /// <summary>Plain values instead of JSON tokens, so any serializer can write them again.</summary>
        [OnDeserialized]
        internal void UnwrapTokens(StreamingContext context)
        {
            foreach (var key in new List<string>(AdditionalProperties.Keys))
            {
                if (AdditionalProperties[key] is JToken token)
                {
                    AdditionalProperties[key] = Plain(token);
                }
            }
        }

        private static object Plain(JToken token) => token switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
            JArray a => a.Select(Plain).ToList(),
            JValue v => v.Value,
            _ => token.ToString()
        };
    }

    public class Language : ExtensibleModel
    {
        public string LanguageCode { get; set; }
        public string EnglishName { get; set; }
    }

    public class LanguageDirection : ExtensibleModel
    {
        public Language SourceLanguage { get; set; }
        public Language TargetLanguage { get; set; }
    }

    public class Location : ExtensibleModel
    {
        public string Id { get; set; }
    }

    public class User : ExtensibleModel
    {
        public Location Location { get; set; }
    }

    [JsonConverter(typeof(StringEnumConverter), typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public enum ProjectStatus
    {
        Created,
        InProgress,
        Completed
    }

    public class ObjectId : ExtensibleModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class Project : ExtensibleModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ProjectStatus Status { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? DueBy { get; set; }
        public DateTime? DeliveredBy { get; set; }
        public ObjectId ProjectTemplate { get; set; }
        public ICollection<LanguageDirection> LanguageDirections { get; set; }
    }

    public class ProjectTemplate : ExtensibleModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class ListResponse<T>
    {
        public int ItemCount { get; set; }
        public ICollection<T> Items { get; set; } = new List<T>();
    }

    public class ProjectsListResponse : ListResponse<Project> { }

    public class ProjectTemplatesListResponse : ListResponse<ProjectTemplate> { }

    public class TargetFilesListResponse : ListResponse<TargetFile> { }

    public enum TargetFileStatus
    {
        [EnumMember(Value = "inProgress")] InProgress,
        [EnumMember(Value = "finished")] Completed,
        [EnumMember(Value = "cancelled")] Canceled
    }

    public class FileVersion : ExtensibleModel
    {
        public string Id { get; set; }
    }

    public class TargetFile : ExtensibleModel
    {
        public string Id { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public TargetFileStatus Status { get; set; }
        public LanguageDirection LanguageDirection { get; set; }
        public FileVersion LatestVersion { get; set; }
    }

    public class SourceFile : ExtensibleModel { }

    public class ObjectIdRequest
    {
        public string Id { get; set; }
    }

    public class SourceLanguageRequest
    {
        public string LanguageCode { get; set; }
    }

    public class TargetLanguageRequest
    {
        public string LanguageCode { get; set; }
    }

    public class LanguageDirectionRequest
    {
        public SourceLanguageRequest SourceLanguage { get; set; }
        public TargetLanguageRequest TargetLanguage { get; set; }
    }

    public class ProjectCreateRequest
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime? DueBy { get; set; }
        public ObjectIdRequest ProjectTemplate { get; set; }
        public Collection<LanguageDirectionRequest> LanguageDirections { get; set; }
        public string Location { get; set; }
    }

    [JsonConverter(typeof(StringEnumConverter), typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public enum SourceFileRequestRole
    {
        Translate
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum SourceFileRequestType
    {
        @default
    }

    public class SourceFileRequest
    {
        public string Name { get; set; }
        public SourceFileRequestRole Role { get; set; }
        public SourceFileRequestType Type { get; set; }
        public string Language { get; set; }
    }

    public enum LocationStrategy
    {
        Recursive
    }

    public class FileParameter
    {
        public FileParameter(Stream data, string fileName, string contentType)
        {
            Data = data;
            FileName = fileName;
            ContentType = contentType;
        }

        public Stream Data { get; }
        public string FileName { get; }
        public string ContentType { get; }
    }

    public class FileResponse
    {
        public FileResponse(int statusCode, Stream stream)
        {
            StatusCode = statusCode;
            Stream = stream;
        }

        public int StatusCode { get; }
        public Stream Stream { get; }
    }

    public class ApiException : Exception
    {
        /// <summary>
        /// In this stub the status code and the response body exist only inside the message text;
        /// the SDK's ApiException also exposes them as StatusCode and Response properties.
        /// </summary>
        public ApiException(int statusCode, string response) : base($"HTTP {statusCode}: {response}") { }
    }
}
