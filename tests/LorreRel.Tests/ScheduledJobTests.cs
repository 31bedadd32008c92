/*
 * The import job LorreRelJob, started from the CMS shell's scheduled-jobs page.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using RWSEPiServerCore.ScheduledJobs;
using Xunit;

namespace LorreRel.Tests;

[Collection("site")]
public class ScheduledJobTests
{
    private readonly TestSite _site;

    public ScheduledJobTests(TestSite site)
    {
        _site = site;
        _site.Reset();
    }

    [Fact]
    public async Task JobImportsDeliveredLanguagesAndCompletesTheProjectOnceAllAreIn()
    {
        // The first run expects the message for an empty project table.
        await _site.GetAsync("/"); // the shell loads the configuration, as a visitor would
        Assert.Contains("There is no Project In Database Available for Translation", await RunJobAsync());

        await _site.CreateProjectAsync("Job launch", TestSite.SpringItems);
        var projectId = TestSite.ProjectId("Job launch");
        // Nothing is delivered yet, so no project is attempted; the job logs a skip entry by
        // project name and keeps status 0.
        Assert.Contains("<td style='width:100px;border: 1px solid #ccc'>0</td>", await RunJobAsync()); // no attempted project
        Assert.Equal(1L, TestSite.Scalar("SELECT count(*) FROM \"RWSExceptionLog\" WHERE \"ErrorMessage\" LIKE '%Name:Job launch is skipped for translation%'"));
        Assert.Equal(0, TestSite.Scalar("SELECT \"ProjectStatus\" FROM \"RWSProject\""));

        // Only de-DE is delivered, so the project stays open after this run.
        await TestSite.DeliverAsync(projectId, "de-DE");
        var result = await RunJobAsync();
        // The row lists the project name, 3 in the first count column, 0 in the second, and the
        // language; the unmapped case below swaps the counts.
        Assert.Matches("Job launch </td><td[^>]*> 3 </td><td[^>]*> 0</td><td[^>]*> de-DE</td>", result);
        // Each "\s*.*" pair steps one line down past the "Attempted Projects" heading to the
        // summary row: 1 attempted, 1 in the first count and 0 in the second.
        Assert.Matches("Attempted Projects.*\\s*.*\\s*.*\\s*.*\\s*<tr>\\s*<td[^>]*>1</td>\\s*<td[^>]*>1</td>\\s*<td[^>]*>0</td>", result);
        // Status 5 after a partial import; status 4 follows once every target language is in.
        Assert.Equal(5, TestSite.Scalar("SELECT \"ProjectStatus\" FROM \"RWSProject\""));
        // Importing de-DE writes one downloaded file per item, three in all.
        Assert.Equal(3, Directory.GetFiles(Path.Combine(TestSite.Root, "RWSFilesManage", "DownloadXMLFiles")).Length);
        Assert.Contains("\"de\": {", File.ReadAllText(TestSite.StoreFile));

        await TestSite.DeliverAsync(projectId, "sv-SE");
        Assert.Matches("Job launch </td><td[^>]*> 3 </td><td[^>]*> 0</td><td[^>]*> sv-SE</td>", await RunJobAsync());
        Assert.Equal("4|de-DE,sv-SE", TestSite.Scalar("SELECT \"ProjectStatus\" || '|' || \"ImportStatus\" FROM \"RWSProject\""));
        Assert.Contains("\"StatusText\":\"Completed\"", await _site.GetAsync("/RWSProjectList/Index"));
        // A completed project is no longer picked up, so the job reports none available again.
        Assert.Contains("There is no Project In Database Available for Translation", await RunJobAsync());
    }

    [Fact]
    public async Task AFileWhoseLanguageIsNoLongerMappedKeepsTheProjectOpen()
    {
        await _site.CreateProjectAsync("Spring & summer", TestSite.SpringItems);
        await TestSite.DeliverAsync(TestSite.ProjectId("Spring & summer"));
        // Remapping de to de-AT after delivery leaves the delivered de-DE files with no matching
        // mapping.
        await _site.SaveLanguageMappingAsync(de: "de-AT");

        var result = await RunJobAsync();
        Assert.Matches("Spring &amp; summer </td><td[^>]*> 0 </td><td[^>]*> 3</td><td[^>]*> de-DE</td>", result);
        Assert.Matches("Attempted Projects.*\\s*.*\\s*.*\\s*.*\\s*<tr>\\s*<td[^>]*>1</td>\\s*<td[^>]*>0</td>\\s*<td[^>]*>1</td>", result);
        // A run with failed files keeps status 0.
        Assert.Equal(0, TestSite.Scalar("SELECT \"ProjectStatus\" FROM \"RWSProject\""));
    }

    [Fact]
    public async Task StopDuringARunEndsItWithTheStoppedMessage()
    {
        await _site.CreateProjectAsync("Stopped launch", TestSite.SpringItems);
        using var scope = _site.Services.CreateScope();
        // Builds the job with services from a fresh scope, calling it directly without the
        // scheduled-jobs page.
        var job = ActivatorUtilities.CreateInstance<RWSScheduledJobFetchProject>(scope.ServiceProvider);

        // Stop is called before Execute, and the test expects Execute to return the stopped
        // message and no result table.
        job.Stop();

        Assert.Equal("LorreRel Job stopped forcefully", job.Execute());
    }

    /// <summary>Starts the job on the scheduled-jobs page and waits for its result there.</summary>
    private async Task<string> RunJobAsync()
    {
        // Start answers as soon as the job is started, so the result is read by polling the jobs
        // page.
        var start = await _site.Client.PostAsync("/EPiServer/ScheduledJobs/RWSScheduledJobFetchProject/start", null);
        Assert.Equal(HttpStatusCode.OK, start.StatusCode);
        // Up to 100 polls 100 ms apart, about ten seconds, before timing out.
        for (var attempt = 0; attempt < 100; attempt++)
        {
            var page = await _site.GetAsync("/EPiServer/ScheduledJobs");
            if (page.Contains("<p class=\"status\">Finished</p>"))
            {
                // Singleline lets "." span line breaks; the greedy group runs to the last
                // "</div></section>" on the page.
                return Regex.Match(page, "<div class=\"result\">(.*)</div></section>", RegexOptions.Singleline).Groups[1].Value;
            }
            await Task.Delay(100);
        }
        throw new TimeoutException("LorreRelJob did not finish");
    }
}
