/*
 * The create-project page and its content tree, creating a project, and the
 * project list with its file status, details, import, complete and cancel.
 */
using System.Text.Json;
using System.Xml;
using Xunit;

namespace LorreRel.Tests;

[Collection("site")]
public class ProjectTests
{
    private readonly TestSite _site;

    public ProjectTests(TestSite site)
    {
        _site = site;
        _site.Reset();
    }

    [Fact]
    public async Task CreateProjectPageShowsTheServiceOptionsAndTheContentTreeWithItsBlocks()
    {
        await _site.SaveConfigurationAsync(propertyTypes: new[] { 4 });
        var page = await _site.GetAsync("/RWSCreateProject/Index");
        // Project option values join template id and location id with "|", the form that
        // GetSourceTargetLanguage and the project form take.
        Assert.Contains("<option value=\"loc-1\">LorreRel Translations</option>", page);
        Assert.Contains("<option value=\"tpl-1|loc-1\">Standard translation</option>", page);

        var tree = await _site.GetAsync("/RWSCreateProject/GetEpiserverTreeData");
        // "(B)" marks a block in the tree text; one block sits in a content area and the other
        // inside an XHTML string.
        Assert.Contains("\"text\":\"Welcome teaser(B)\"", tree); // in the start page's content area
        Assert.Contains("\"text\":\"Opening hours(B)\"", tree); // embedded in its XHTML string
        Assert.DoesNotContain("Recycle Bin", tree);

        // Children are loaded per node id; node 6 holds the contact teaser block.
        var children = await _site.GetAsync("/RWSCreateProject/GetEpiserverTreeDataById?Id=6");
        Assert.Contains("\"text\":\"Contact teaser(B)\"", children);
    }

    [Fact]
    public async Task ProjectNamesAreCheckedBeforeAnythingIsCreated()
    {
        Assert.Contains("Project Name is Required", await _site.CreateProjectAsync("", TestSite.SpringItems));
        Assert.Contains("Project name cannot contain the following characters", await _site.CreateProjectAsync("Q1/Launch", TestSite.SpringItems));
        // Both name checks fail before any write: no project row and no RWSFilesManage folder
        // under Root.
        Assert.Equal(0L, TestSite.Scalar("SELECT count(*) FROM \"RWSProject\""));
        Assert.False(Directory.Exists(Path.Combine(TestSite.Root, "RWSFilesManage")));
    }

    [Fact]
    public async Task CreatingAProjectWritesOneXmlPerItemAndTheBlocksParentAndStartsItAtTheService()
    {
        // Chooses property types 4, 6 and 12; the field assertions below show which properties of
        // page 8 are written and which are left out.
        Assert.Contains("Project Created Successfully!", await _site.CreateProjectAsync("Spring launch", TestSite.SpringItems, 4, 6, 12));

        var files = Directory.GetFiles(Path.Combine(TestSite.Root, "RWSFilesManage", "UploadXMLFiles"));
        Assert.Equal(3, files.Length);
        // File names carry the content id followed by "_", so the prefix for 8 cannot match 80.
        var page = Load(files.Single(f => Path.GetFileName(f).StartsWith("SDL_TRANSLATE_8_")));
        // Fields are written in a namespace whose URI is the content id, here "8".
        Assert.Equal("8", page.SelectSingleNode("/articles/article/*").NamespaceURI);
        var fields = page.SelectSingleNode("/articles/article/*/*");
        // XmlNode's [localName, namespaceURI] indexer finds the field; EnableCDATA defaults to
        // true in SaveConfigurationAsync, so the value is wrapped in CDATA.
        Assert.Equal("<![CDATA[Our spring collection]]>", fields["Heading", "8"].InnerXml);
        Assert.NotNull(fields["RWSCustomProperty", "8"]); // the local block, chosen by its type
        Assert.Null(fields["Keywords", "8"]); // a string list, not chosen
        var block = Load(files.Single(f => Path.GetFileName(f).StartsWith("SDL_TRANSLATE_20_")));
        // The block's first field is its name, because the saved configuration allows block name
        // translation.
        Assert.Equal("Welcome teaser", block.SelectSingleNode("/articles/article/*/*").FirstChild.InnerText);
        // Page 5 was not chosen, but it is the block's parent in SpringItems, and a file is
        // written for it too.
        Assert.Contains(files, f => Path.GetFileName(f).StartsWith("SDL_TRANSLATE_5_"));

        // Status 0 right after creation; the source language is single, while the targets stay
        // comma-joined as posted.
        Assert.Equal("0|en-US|de-DE,sv-SE", TestSite.Scalar("SELECT \"ProjectStatus\" || '|' || \"SourceLanguageCode\" || '|' || \"TargetLanguageCode\" FROM \"RWSProject\""));
        // The cast to text lets string_agg join the integer ids of the detail rows.
        Assert.Equal("5,8,20", TestSite.Scalar("SELECT string_agg(\"TargetPages\"::text, ',' ORDER BY \"TargetPages\") FROM \"RWSProjectDetails\""));
        var status = await _site.GetAsync("/RWSProjectList/GetTargetFileLanguageStatus?projectId=" + TestSite.ProjectId("Spring launch"));
        // All three files per target language count as in progress until delivery.
        Assert.Contains("{\"cultureCode\":\"de-DE\",\"name\":\"German (Germany)\",\"totalFileCount\":3,\"completedFileCount\":0,\"inProgressFiles\":3,\"cancelledFiles\":0}", status);
    }

    [Fact]
    public async Task DeliveredLanguagesAreImportedIntoNewLanguageBranchesAndTheProjectIsCompletedOrCancelled()
    {
        // No property types are passed, so CreateProjectAsync saves AllTextTypes.
        await _site.CreateProjectAsync("Import launch", TestSite.SpringItems);
        var projectId = TestSite.ProjectId("Import launch");
        var list = await _site.GetAsync("/RWSProjectList/Index");
        Assert.Contains("\"ProjectName\":\"Import launch\",", list);
        Assert.Contains("\"ProjectOption\":\"Standard translation\",", list);
        Assert.Contains("\"Language\":\"de-DE,sv-SE\",\"StatusText\":\"In Progress\",\"ImportStatus\":\"No\"", list);

        // With no language given, every target language of the project is delivered.
        await TestSite.DeliverAsync(projectId);
        Assert.Contains("\"StatusText\":\"Available For Download\"", await _site.GetAsync("/RWSProjectList/Index"));
        Assert.Contains("\"completedFileCount\":3,\"inProgressFiles\":0", await _site.GetAsync("/RWSProjectList/GetTargetFileLanguageStatus?projectId=" + projectId));

        // Compact re-serializes the JSON without whitespace, so the result compares as an exact
        // string; the map gives a success flag per requested language.
        Assert.Equal("{\"de-DE\":true}", Compact(await Post($"/RWSProjectList/ImportProjects?projectId={projectId}&langs=de-DE")));
        // The CMS store file is read directly and each content item is keyed by its Id.
        var store = JsonDocument.Parse(File.ReadAllText(TestSite.StoreFile)).RootElement.GetProperty("Content").EnumerateArray().ToDictionary(c => c.GetProperty("Id").GetInt32());
        var german = store[8].GetProperty("Branches").GetProperty("de");
        Assert.Equal("Published", german.GetProperty("Status").GetString());
        var values = german.GetProperty("Values");
        // Delivered values carry a "[de-DE] " prefix, which lets each assertion tell imported text
        // from the source text in rich text, lists, nested blocks and link titles.
        Assert.StartsWith("[de-DE] <p>The new", values.GetProperty("MainBody").GetString());
        Assert.Equal("[de-DE] spring", values.GetProperty("Keywords")[0].GetString());
        Assert.StartsWith("[de-DE] ", values.GetProperty("Notes")[0].GetString());
        Assert.Equal("[de-DE] Spring is here", values.GetProperty("PageTeaser").GetProperty("Heading").GetString());
        Assert.Equal("[de-DE] Do you deliver?", values.GetProperty("Faq")[1].GetProperty("Question").GetString());
        Assert.Equal("[de-DE] News", values.GetProperty("RelatedLinks")[0].GetProperty("Title").GetString());
        Assert.Equal("[de-DE] About", store[5].GetProperty("Branches").GetProperty("de").GetProperty("Values").GetProperty("FooterLinks")[0].GetProperty("Title").GetString());
        Assert.Equal("[de-DE] Welcome teaser", store[20].GetProperty("Branches").GetProperty("de").GetProperty("Name").GetString());
        // ImportStatus stores the imported language codes, and the list shows "Yes" once any
        // language is in.
        Assert.Equal("de-DE", TestSite.Scalar("SELECT \"ImportStatus\" FROM \"RWSProject\""));
        Assert.Contains("\"ImportStatus\":\"Yes\"", await _site.GetAsync("/RWSProjectList/Index"));

        // A language the project lacks reports false and leaves ImportStatus unchanged.
        Assert.Equal("{\"xx-XX\":false}", Compact(await Post($"/RWSProjectList/ImportProjects?projectId={projectId}&langs=xx-XX")));
        Assert.Equal("de-DE", TestSite.Scalar("SELECT \"ImportStatus\" FROM \"RWSProject\""));

        var details = JsonDocument.Parse(await _site.GetAsync("/RWSProjectList/GetProjectDetails?projectId=" + projectId)).RootElement;
        Assert.Equal("Import launch", details.GetProperty("name").GetString());
        Assert.Equal("Standard translation", details.GetProperty("projectTemplate").GetProperty("name").GetString());
        Assert.Equal("Available For Download", details.GetProperty("additionalProperties").GetProperty("customerStatus").GetString());
        Assert.Equal("de-DE", details.GetProperty("additionalProperties").GetProperty("importStatus").GetString());

        Assert.Equal("true", await Post("/RWSProjectList/CompleteProject?projectId=" + projectId));
        // Complete sets status 4, which the list shows as Completed.
        Assert.Equal(4, TestSite.Scalar("SELECT \"ProjectStatus\" FROM \"RWSProject\""));
        Assert.Contains("\"StatusText\":\"Completed\"", await _site.GetAsync("/RWSProjectList/Index"));

        Assert.Equal("true", await Post("/RWSProjectList/CancelProjectImport?projectId=" + projectId));
        // Cancel still succeeds after completion; it sets status 11 and ImportStatus CANCELLED,
        // which the list shows as Cancelled.
        Assert.Equal("11|CANCELLED", TestSite.Scalar("SELECT \"ProjectStatus\" || '|' || \"ImportStatus\" FROM \"RWSProject\""));
        Assert.Contains("\"ImportStatus\":\"Cancelled\"", await _site.GetAsync("/RWSProjectList/Index"));
    }

    /// <summary>
    /// Posts an empty body and returns the response text whatever the status code.
    /// </summary>
    private async Task<string> Post(string url) => await (await _site.Client.PostAsync(url, null)).Content.ReadAsStringAsync();

    /// <summary>
    /// Parsing and re-serializing drops the whitespace and indentation of the response.
    /// </summary>
    private static string Compact(string json) => JsonSerializer.Serialize(JsonDocument.Parse(json).RootElement);

    private static XmlDocument Load(string file)
    {
        var document = new XmlDocument();
        // Loads from disk with no schema, so lookups depend only on element names and namespaces.
        document.Load(file);
        return document;
    }
}
