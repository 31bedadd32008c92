/*
 * Calls the cloud translation service over HTTP. It gets a bearer token with a client-credentials
 * post, sends authorized GET and POST requests to the configured base URL, and downloads
 * target-file versions, which it saves as XML files in a download folder under the content root.
 * The configuration, logger and download path are held in static fields that each
 * constructor call overwrites. All instances, and the static GetBaseUrlFromDatabase, therefore
 * share the values from the latest construction, and GetBaseUrlFromDatabase needs a constructor to
 * have run first. Every public method catches its own exceptions, writes them to the database log
 * and reports failure through its return value instead of throwing.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using LorreRel;
using LorreRel.Constants;
using LorreRel.RWSHelperRepository;
using LorreRel.RWSModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace LorreRel.RWSHelperRepository
{
	public class RWSLanguageCloudAPIService
	{
		/// <summary>
		/// Token used by this instance's latest DownloadTargetFile call.
		/// </summary>
		private string accessToken = string.Empty; 
		private static LorreRel.ApplicationContext _applicationContext;
		private static IWebHostEnvironment _hostingEnvironment;
		private static string folderPathDownload;
		private static string baseurl;
		private static ILogger<RWSLanguageCloudAPIService> _logger;
		private readonly RWSCommonDBService _RWSCommonDBService;
		private static readonly string pageName = "RWSLanguageCloudAPIService";
		public RWSLanguageCloudAPIService(IWebHostEnvironment hostingEnvironment, ILogger<RWSLanguageCloudAPIService> logger, LorreRel.ApplicationContext applicationContext, RWSCommonDBService rWSCommonDBService)
		{
			_applicationContext = applicationContext;
			_hostingEnvironment = hostingEnvironment;
			_logger = logger;
			// File names are later appended to this path by string concatenation, so
			// DataConstant.DownloadFilePath must end with a separator for files to land inside the
			// folder.
			folderPathDownload = System.IO.Path.Combine(_hostingEnvironment.ContentRootPath, DataConstant.DownloadFilePath);
			baseurl = GetBaseUrlFromDatabase();
			_RWSCommonDBService = rWSCommonDBService;
		}

		#region  Translator Service(Translator service will get the Access token generated from the service)
		/// <summary>
		/// Returns the stored BaseUrl when a configuration exists and the built-in default only
		/// when the configuration is null; a configuration with an empty BaseUrl yields an empty
		/// string.
		/// </summary>
		public static string GetBaseUrlFromDatabase()
		{
			var configuration = _applicationContext.Configuration;
			if (configuration != null)
			{
				return configuration.BaseUrl;
			}
			return "https://languagecloud.sdl.com/tm4lc/api/v1";
		}

		/// <summary>
		/// On success, Message holds the access_token parsed from the JSON reply and Status is
		/// true. When the configuration is missing, the reply is not a success or any exception
		/// occurs, Message holds error text and Status is false, so callers must check Status
		/// before using Message as a token.
		/// </summary>
		public async Task<RWSStatusMessage> GetAuthorizeToken()
		{
			try
			{
				var configuration = _applicationContext.Configuration; 
				if (configuration != null)
				{
					using var httpClient = new HttpClient { BaseAddress = new Uri(ApiEndpointConstant.Auth0Url) };
					HttpContent content = new FormUrlEncodedContent(
						new[]
						{
				new KeyValuePair<string, string>("grant_type", "client_credentials"),
				new KeyValuePair<string, string>("client_id", configuration.ClientID),
				new KeyValuePair<string, string>("client_secret", configuration.ClientSecret),
				new KeyValuePair<string, string>("audience", ApiEndpointConstant.AudienceURL),
					   });
					// get the response and save it to response obj 
					var response = await httpClient.PostAsync(ApiEndpointConstant.Token, content);
					// A non-success status throws here, which sends the failure to the catch block
					// and its false Status.
					response.EnsureSuccessStatusCode();

					string accessString = await response.Content.ReadAsStringAsync();
					return new RWSStatusMessage() { Message = JsonConvert.DeserializeObject<RWSGetTokenResponse>(accessString).access_token, Status = true };
				}
				else
				{
					_RWSCommonDBService.RWSLogErrorToDB("There is no configuration available", pageName, "GetAuthorizeToken");

					return new RWSStatusMessage() { Message = "No data exists", Status = false };
				}

				
			}
			catch (Exception ex)
			{
				_RWSCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetAuthorizeToken");

				return new RWSStatusMessage() { Message = "Exception occurred: " + ex.Message + " and Inner Exception occurred : " + ex.InnerException, Status = false };

			}
		}
		#endregion
		#region  Language Cloud  GET Method
		/// <summary>
		/// Synchronous GET that appends the relative url to the configuration's BaseUrl, without
		/// the fallback used elsewhere, and adds the tenant header. It returns the response body on
		/// success and null otherwise; ErrorMsg then holds the error body or the exception message
		/// and stays empty on success.
		/// </summary>
		public string GetLanguageCloudService(string url, string token, out string ErrorMsg)
		{
			ErrorMsg = string.Empty;
			string result = null;
			var data =  _applicationContext.Configuration;

			try
			{
				using (var httpClient = new HttpClient())
				{
					using (var request = new HttpRequestMessage(HttpMethod.Get, _applicationContext.Configuration.BaseUrl + url))
					{
						request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
						request.Headers.TryAddWithoutValidation("Accept", "application/json");
						request.Headers.TryAddWithoutValidation("X-LC-Tenant", _applicationContext.Configuration.Tenant);

						var response = httpClient.Send(request);
						if (response.IsSuccessStatusCode)
						{
							result = response.Content.ReadAsStringAsync().Result;
						}
						else
						{
							ErrorMsg = response.Content.ReadAsStringAsync().Result;

							_RWSCommonDBService.RWSLogErrorToDB(ErrorMsg, pageName, "GetAuthorizeToken");
						}

					}
					
				}
			
			}
			
			catch (Exception ex)
			{
				ErrorMsg = ex.Message;
				_RWSCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetLCService with URL " + url);
				_logger.LogError("GetLCService: " + ex.Message);

			}
			return result;
		}
		#endregion

		#region  Language Cloud  POST Method
		/// <summary>
		/// Requests a new token on every call by blocking on GetAuthorizeToken, then posts the JSON
		/// content to the base URL plus url. The response body is returned whatever the status
		/// code, so an error reply comes back as text; an empty string is returned when the token
		/// request fails or an exception occurs.
		/// </summary>
		public async Task<string> PostLanguageCloudService(string url, string content)
		{
			string responseContentString = string.Empty;

			try
			{

				using var httpClient = new HttpClient();
				url = GetBaseUrlFromDatabase() + url;
				// default header settings
				var authorizeToken = GetAuthorizeToken().Result;
				if (!authorizeToken.Status)
				{
					return responseContentString;
				}
				httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authorizeToken.Message);
				AddCallerAppHeader(httpClient);
				var httpContent = new StringContent(content, Encoding.UTF8,  "application/json");
				var resp = await httpClient.PostAsync(url, httpContent).ConfigureAwait(false);
				responseContentString = resp.Content.ReadAsStringAsync().Result;
			}



			catch (Exception ex)
			{
				_RWSCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "PostLCService with URL " + url);
				_logger.LogError("PostLCService: " + ex.Message);

			}
			return responseContentString;

		}
		#endregion

		#region Language Cloud DOWNLOAD FILE Method
		/// <summary>
		/// Uses the given token, or a newly requested one when it is null or empty; when that request
		/// fails, nothing is downloaded. For project "p1", file "t9" and version "v2" it requests
		/// {base}/projects/p1/target-files/t9/versions/v2/download and writes folderPathDownload +
		/// "t9.xml". Returns targetFileID on success and an empty string on any failure.
		/// </summary>
		public async Task<string> DownloadTargetFile(string projectid, string targetFileID, string versionId, string token)
		{
			try
			{
				if (!System.IO.Directory.Exists(folderPathDownload))
				{
					System.IO.Directory.CreateDirectory(folderPathDownload);
				}
				var url = $"{GetBaseUrlFromDatabase()}/projects/{projectid}/target-files/{targetFileID}/versions/{versionId}/download";
				using var httpClient = new HttpClient();
				using var request = new HttpRequestMessage(HttpMethod.Get, url);
				if (String.IsNullOrEmpty(token))
				{
					var authorizeToken = GetAuthorizeToken().Result;
					if (!authorizeToken.Status)
					{
						return String.Empty;
					}
					token = authorizeToken.Message;
				}
				accessToken = token;
				request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
				request.Headers.TryAddWithoutValidation("Accept", "application/json");
				request.Headers.TryAddWithoutValidation("X-LC-Tenant", _applicationContext.Configuration.Tenant);
				using var response = await httpClient.SendAsync(request);
				response.EnsureSuccessStatusCode();
				string content = await response.Content.ReadAsStringAsync();
				// Path.Combine with one argument returns it unchanged, so the path is exactly the
				// concatenation.
				string strPath = System.IO.Path.Combine(folderPathDownload + targetFileID + ".xml");
				var xmlData = new XmlDocument();
				// The reply is parsed before saving, so a body that is not well-formed XML throws
				// and no file is written.
				xmlData.LoadXml(content);
				xmlData.Save(strPath);



				return targetFileID;
			}
			catch (Exception ex)
			{
				_logger.LogError("The job failed!(DownloadFile):" + ex.Message);
				_RWSCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "DownloadFile");

				return String.Empty;
			}
		}
		#endregion


		#region SaveXMLFile Method
		/// <summary>
		/// Uses the same folder-plus-id naming as DownloadTargetFile, so content saved for an
		/// existing id overwrites that file. Failures, including malformed XML, are only logged,
		/// and the caller gets no signal.
		/// </summary>
		public void SaveXMLFile(string fileId, string content)
		{
			try
			{

				string strPath = System.IO.Path.Combine(folderPathDownload + fileId + ".xml");
				var xmlData = new XmlDocument();
				xmlData.LoadXml(content);
				xmlData.Save(strPath);
			}
			catch (Exception ex)
			{
				_logger.LogError("The job failed!(SaveXMLFile):" + ex.Message);
				_RWSCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "SaveXMLFile");
			}
		}
		#endregion

		/// <summary>
		/// Adds the caller-app header to the client's default headers. PostLanguageCloudService creates
		/// a new client per call, so each request gets the header once.
		/// </summary>
		private static void AddCallerAppHeader(HttpClient request)
		{
			request.DefaultRequestHeaders.Add("X-LC-Caller-App", "Episerver12");
		}
	}


}
