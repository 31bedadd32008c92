/*
 * The debug page's paged lists, the file list with its downloads, and the error log that
 * the exception filter and the services write.
 */
using System.IO.Compression;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace LorreRel.Tests;

/// <summary>
/// Joins the "site" collection, so this class shares the one TestSite fixture with the other test
/// classes, and xUnit runs the tests of a collection one after another, never side by side.
/// </summary>
[Collection("site")]
public class DebugAndFileListTests
{
    private readonly TestSite _site;

    public DebugAndFileListTests(TestSite site)
    {
        _site = site;
        // xUnit builds a new instance of the class for each test, so Reset runs before every test
        // and the counts and ids asserted below start from empty tables.
        _site.Reset();
    }

    [Fact]
    public async Task ExceptionLogIsPagedNewestFirstWithTheTableTotal()
    {
        // The test saves the configuration with a wrong secret and expects the newest log entry on
        // page 1 to name GetAuthorizeToken.
        await _site.SaveConfigurationAsync(secret: "wrong", propertyTypes: new[] { 4 });
        var first = JsonDocument.Parse(await _site.GetAsync("/RWSDebug/GetExceptionLogs?take=5&skip=0&page=1&pageSize=5")).RootElement;
        Assert.Equal("GetAuthorizeToken", first.GetProperty("exceptionLogs")[0].GetProperty("errorMethod").GetString());

        for (var i = 0; i < 6; i++)
        {
            await _site.Client.PostAsync("/RWSProjectList/CompleteProject", null); // logs "ProjectID missing"
        }
        // The total is read from the table itself, so the page's total is checked against however
        // many rows the save and the six posts wrote.
        var total = (long)TestSite.Scalar("SELECT count(*) FROM \"RWSExceptionLog\"");
        var page2 = JsonDocument.Parse(await _site.GetAsync("/RWSDebug/GetExceptionLogs?take=5&skip=5&page=2&pageSize=5")).RootElement;
        Assert.Equal(total, page2.GetProperty("total").GetInt32());
        var ids = page2.GetProperty("exceptionLogs").EnumerateArray().Select(e => e.GetProperty("id").GetInt32()).ToList();
        // Reset restarts the identity at 1, so newest-first order runs from total down to 1; with
        // a total of 8, page 2 (skip 5, take 5) expects ids 3, 2, 1.
        Assert.Equal(Enumerable.Range(1, (int)total).Reverse().Skip(5).Take(5), ids);

        // Two saves have now run, yet the list below expects a single configuration row.
        await _site.SaveConfigurationAsync(propertyTypes: new[] { 4 });
        var configurations = await _site.GetAsync("/RWSDebug/GetConfigurationDetailsDebugListFromDB?take=10&skip=0&page=1&pageSize=10");
        Assert.Contains("\"total\":1", configurations);
        Assert.Contains("\"clientID\":\"lorrerel-client\"", configurations);
        Assert.Equal(HttpStatusCode.OK, (await _site.Client.GetAsync("/RWSDebug/Index")).StatusCode);
    }

    [Fact]
    public async Task FileListLinksDownloadTheWrittenFilesAndEachFolderAsAZip()
    {
        await _site.CreateProjectAsync("File launch", TestSite.SpringItems, 4);
        Assert.Contains("\"total\":1", await _site.GetAsync("/RWSDebug/GetProjectListFromDB?take=10&skip=0&page=1&pageSize=10"));
        // Two items were chosen but three detail rows are expected; ProjectTests shows these are
        // 5, 8 and 20, with the block's parent page 5 included.
        Assert.Contains("\"total\":3", await _site.GetAsync("/RWSDebug/GetAllProjectDetailsDebugListFromDB?take=10&skip=0&page=1&pageSize=10"));

        var page = await _site.GetAsync("/RWSFileList/Index");
        // Captures each upload-folder download link from the single-quoted hrefs on the page.
        var links = Regex.Matches(page, "href='(/RWSFileList/download/[^']+/upload)'").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(3, links.Count);
        var panel = page.Substring(page.IndexOf("<div id=\"uploadFiles\">"));
        var depth = 0;
        // Walks every opening and closing div with a running depth; the first tag that brings
        // depth back to 0 closes the uploadFiles div, so its index bounds the tab. For "<div
        // id=uploadFiles><div></div></div>" depths run 1, 2, 1, 0.
        var panelEnd = Regex.Matches(panel, "</?div").First(tag => (depth += tag.Value == "<div" ? 1 : -1) == 0).Index;
        Assert.Equal(3, Regex.Matches(panel.Substring(0, panelEnd), "/RWSFileList/download/").Count); // every link inside its tab
        Assert.Contains("<articles>", await _site.GetAsync(links[0]));

        // The upload folder's zip holds one entry per written XML file.
        var zip = new ZipArchive(await _site.Client.GetStreamAsync("/RWSFileList/downloadzip/upload"));
        Assert.Equal(3, zip.Entries.Count);
        // No download folder is filled in this test, so the zip route for it answers 404 with a
        // text body.
        var missing = await _site.Client.GetAsync("/RWSFileList/downloadzip/download");
        Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
        Assert.Contains("Folder not found.", await missing.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task AnActionThatThrowsAnswers500WithItsMessageAndLogsTheAction()
    {
        // No project exists, so the action fails with a null reference; the test expects a 500
        // that carries the exception message.
        var response = await _site.Client.PostAsync("/RWSProjectList/ImportProjects?projectId=x", null);

        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("Object reference not set to an instance of an object.", await response.Content.ReadAsStringAsync());
        // Uses >= 1, so extra log rows for the same failure do not fail the test; ErrorPage holds
        // "Controller.Action".
        Assert.True((long)TestSite.Scalar("SELECT count(*) FROM \"RWSExceptionLog\" WHERE \"ErrorPage\" LIKE '%RWSProjectListController.ImportProjects%'") >= 1);
    }
}
