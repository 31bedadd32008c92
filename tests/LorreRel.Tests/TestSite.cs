/*
 * The site as Program.cs joins it, on the test database (lorrerel_test) and the translation
 * service stand-in that .ci/run starts on 127.0.0.1:5055. Each test starts from Reset(): empty
 * add-on tables, the seeded role rights, no cached configuration and no XML files.
 */
using System.Net;
using System.Text.RegularExpressions;
using LorreRel;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using LorreRel.RWSDataContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace LorreRel.Tests;

/// <summary>
/// Binds the "site" name to TestSite; xUnit creates one TestSite for all classes in the collection
/// and disposes it after the last one.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<TestSite> { }

public class TestSite : WebApplicationFactory<Program>
{
    /// <summary>
    /// Used both as the site's service setting and as the base address for delivery calls.
    /// </summary>
    public const string ServiceUrl = "http://127.0.0.1:5055";
    private const string ConnectionString = "Host=127.0.0.1;Port=5432;Database=lorrerel_test;Username=postgres;Password=postgres";
    /// <summary>
    /// Created once per test process; it holds the content root, the CMS store file and the
    /// RWSFilesManage folder.
    /// </summary>
    public static readonly string Root = Directory.CreateTempSubdirectory("lorrerel-tests").FullName;
    public static readonly string StoreFile = Path.Combine(Root, "App_Data", "cms-store.json");
    /// <summary>
    /// Talks to the translation service directly, apart from the site's own client.
    /// </summary>
    private static readonly HttpClient Service = new HttpClient { BaseAddress = new Uri(ServiceUrl) };
    private HttpClient _client;

    /// <summary>
    /// Records the instance so the static Scalar and Execute can reach its services; this works
    /// only while one TestSite exists.
    /// </summary>
    public TestSite() => Current = this;

    public static TestSite Current { get; private set; }

    /// <summary>
    /// CreateClient starts the server on first use; reusing one client keeps its cookies, including
    /// the anti-forgery cookie that PostFormAsync's token must match.
    /// </summary>
    public HttpClient Client => _client ??= CreateClient();

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // The tests look for RWSFilesManage under Root, so both the current directory and the
        // content root point there.
        Directory.SetCurrentDirectory(Root);
        // These settings override the site's own configuration for the database, the service URLs
        // and the store file.
        builder.UseSetting(WebHostDefaults.ContentRootKey, Root)
            .UseSetting("DBName", "LorreRelDB")
            .UseSetting("ConnectionStrings:LorreRelDB", ConnectionString)
            .UseSetting("LanguageCloud:BaseUrl", ServiceUrl)
            .UseSetting("LanguageCloud:Auth0Url", ServiceUrl + "/oauth/token")
            .UseSetting("Cms:StoreFile", StoreFile);
    }

    public void Reset()
    {
        // RESTART IDENTITY resets ids to 1, so tests can use configuration 1 and ids counted from
        // 1; role rights are deleted and re-seeded instead of truncated.
        Execute(@"TRUNCATE ""RWSProjectDetails"", ""RWSProject"", ""RWSLanguageMappingConfigurations"", ""RWSPageBlockPropertiesContentTypes"",
                  ""RWSExceptionLog"", ""RWSTblPropertyDefinitionType"", ""RWSConfigurations"" RESTART IDENTITY CASCADE;
                  DELETE FROM RWSRoleActionMapping;
                  INSERT INTO RWSRoleActionMapping (RoleId, ActionId) VALUES ('1', 1), ('1', 2), ('2', 1);");
        ((ApplicationContext)Services.GetService(typeof(ApplicationContext))).Configuration = null;
        if (Directory.Exists(Path.Combine(Root, "RWSFilesManage")))
        {
            // Deleted recursively so the file counts and folder checks in the tests start from
            // nothing.
            Directory.Delete(Path.Combine(Root, "RWSFilesManage"), true);
        }
    }

    /// <summary>Runs SQL through the site's own database context, as the site connects.</summary>
    public static void Execute(string sql) => Scalar(sql);

    /// <summary>
    /// Runs on a fresh scope's context connection; ExecuteScalar returns the first column of the
    /// first row, and count(*) comes back as a long, hence the 0L and 3L comparisons.
    /// </summary>
    public static object Scalar(string sql, string name = null)
    {
        using var scope = Current.Services.CreateScope();
        var connection = scope.ServiceProvider.GetRequiredService<RWSDBContext>().Database.GetDbConnection();
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        // Binds @name only when a value is given, so SQL without the parameter runs unchanged.
        if (name != null)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = "name";
            parameter.Value = name;
            command.Parameters.Add(parameter);
        }
        return command.ExecuteScalar();
    }

    /// <summary>
    /// GetStringAsync throws on a non-success status, so a page that fails to load fails the test.
    /// </summary>
    public Task<string> GetAsync(string url) => Client.GetStringAsync(url);

    /// <summary>Opens the form page, then posts the fields with its anti-forgery token; returns the page shown after.</summary>
    public async Task<string> PostFormAsync(string url, params (string Name, string Value)[] fields)
    {
        var page = await GetAsync(url);
        // Takes the token from the page's hidden input; it must pair with the cookie this same
        // client received.
        var token = Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        // FormUrlEncodedContent keeps repeated names, so several SelectedID fields bind as a list.
        var response = await Client.PostAsync(url, new FormUrlEncodedContent(
            fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value)).Append(new("__RequestVerificationToken", token))));
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// propertyTypes comes last as params, so callers pass it by name along with the other
    /// arguments.
    /// </summary>
    public Task<string> SaveConfigurationAsync(string secret = "lorrerel-secret", string tenant = "lorrerel-tenant", bool cdata = true, params int[] propertyTypes)
        => PostFormAsync("/RWSConfiguration/Index", new[]
            {
                ("ClientID", "lorrerel-client"), ("ClientSecret", secret), ("BaseUrl", ServiceUrl), ("Tenant", tenant),
                ("SelectedTranslationActionType", "Publish"), ("EnableCDATA", cdata.ToString()),
                ("AllowPageNameTranslation", "true"), ("AllowBlockNameTranslation", "true")
            }.Concat(propertyTypes.Select(id => ("SelectedID", id.ToString()))).ToArray());

    /// <summary>
    /// Indexed names bind as a list of three rows; a blank value lets tests trigger the
    /// required-field check.
    /// </summary>
    public Task<string> SaveLanguageMappingAsync(string en = "en-US", string de = "de-DE", string sv = "sv-SE")
        => PostFormAsync("/RWSLanguageMapping/Index",
            ("UnSelectedMapRWSLanguageList[0].EpiEnabledLanguageCode", "en"), ("UnSelectedMapRWSLanguageList[0].SelectedLanguageCode", en),
            ("UnSelectedMapRWSLanguageList[1].EpiEnabledLanguageCode", "de"), ("UnSelectedMapRWSLanguageList[1].SelectedLanguageCode", de),
            ("UnSelectedMapRWSLanguageList[2].EpiEnabledLanguageCode", "sv"), ("UnSelectedMapRWSLanguageList[2].SelectedLanguageCode", sv));

    /// <summary>Every property type the sample site uses.</summary>
    public static readonly int[] AllTextTypes = { 4, 5, 6, 8, 9, 10, 11, 12, 13 };

    /// <summary>A saved configuration and language mapping, then a project of the given items; returns the page shown after.</summary>
    public async Task<string> CreateProjectAsync(string name, string targetPagesJson, params int[] propertyTypes)
    {
        // An empty propertyTypes falls back to AllTextTypes.
        await SaveConfigurationAsync(propertyTypes: propertyTypes.Length > 0 ? propertyTypes : AllTextTypes);
        await SaveLanguageMappingAsync();
        // Target languages are posted as one comma-joined value; due date and location are fixed
        // for every project.
        return await PostFormAsync("/RWSCreateProject/Index",
            ("ProjectName", name), ("ProjectDescription", "Made by a test"), ("DueDate", "2030-01-31T12:00"),
            ("SelectedLocation", "loc-1"), ("SelectedProjectOptionId", "tpl-1|loc-1"), ("SelectedSourceLanguageId", "en-US"),
            ("SelectedLanguagesID", "de-DE,sv-SE"), ("TargetPages", targetPagesJson), ("IsTableView", "false"));
    }

    /// <summary>A child page (8) and a block on the start page (20).</summary>
    public const string SpringItems = "[{\"id\":8,\"parent\":7,\"text\":\"Spring collection\",\"itemType\":\"Page\"},{\"id\":20,\"parent\":5,\"text\":\"Welcome teaser(B)\",\"itemType\":\"Block\"}]";

    public static string ProjectId(string name) => (string)Scalar("SELECT \"ProjectCreationId\" FROM \"RWSProject\" WHERE \"ProjectName\" = @name", name);

    /// <summary>The service stand-in's delivery step.</summary>
    public static async Task DeliverAsync(string projectId, string language = null)
    {
        // With no language, the query string is left off and every target language is delivered.
        var response = await Service.PostAsync($"/projects/{projectId}/deliver" + (language == null ? "" : "?language=" + language), null);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
    }
}
