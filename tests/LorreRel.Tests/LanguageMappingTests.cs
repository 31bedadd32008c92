/*
 * The language mapping page, and the source and target languages of a project option that it filters.
 */
using Xunit;

namespace LorreRel.Tests;

[Collection("site")]
public class LanguageMappingTests
{
    private readonly TestSite _site;

    public LanguageMappingTests(TestSite site)
    {
        _site = site;
        // Reset also clears the cached configuration, so the save below is what the mapping page
        // reads.
        _site.Reset();
    }

    [Fact]
    public async Task EveryEnabledLanguageMustBeMappedAndTheMappingIsReplacedOnSave()
    {
        await _site.SaveConfigurationAsync(propertyTypes: new[] { 4 });
        var page = await _site.GetAsync("/RWSLanguageMapping/Index");
        // en, de and sv each get a mapping row, while fi gets none; this test treats fi as a
        // disabled CMS language.
        foreach (var language in new[] { "en", "de", "sv" })
        {
            Assert.Contains($"id=\"language_{language}\"", page);
        }
        Assert.DoesNotContain("id=\"language_fi\"", page);
        // de-AT is one of the offered choices; the test later uses it to replace de-DE.
        Assert.Contains("<option value=\"de-AT\"", page);

        // One blank choice fails validation, and no rows are written, not even for en and de.
        Assert.Contains("Language Map is required", await _site.SaveLanguageMappingAsync(sv: ""));
        Assert.Equal(0L, TestSite.Scalar("SELECT count(*) FROM \"RWSLanguageMappingConfigurations\""));

        Assert.Contains("Language Mapping Details Saved Successfully!", await _site.SaveLanguageMappingAsync());
        // MappingRows sorts by the CMS code, so the joined string has the same order on every run.
        Assert.Equal("de:de-DE,en:en-US,sv:sv-SE", MappingRows());
        Assert.Contains("<option value=\"sv-SE\" selected=\"selected\"", await _site.GetAsync("/RWSLanguageMapping/Index"));

        await _site.SaveLanguageMappingAsync(de: "de-AT");
        Assert.Equal("de:de-AT,en:en-US,sv:sv-SE", MappingRows());
        // Three active rows remain after two saves, not six, so a save replaces the earlier
        // mapping for configuration 1.
        Assert.Equal(3L, TestSite.Scalar("SELECT count(*) FROM \"RWSLanguageMappingConfigurations\" WHERE \"IsActive\" AND \"ConfigurationRefId\" = 1"));
    }

    [Fact]
    public async Task ProjectOptionLanguagesAreOnlyThoseMappedToAnEnabledLanguage()
    {
        await _site.SaveConfigurationAsync(propertyTypes: new[] { 4 });
        await _site.SaveLanguageMappingAsync();
        // Inserted by SQL because the form offers only enabled languages; this row maps fi to
        // fr-FR.
        TestSite.Execute(@"INSERT INTO ""RWSLanguageMappingConfigurations"" (""ConfigurationRefId"", ""EpiLanguageCode"", ""RWSLanguageCode"", ""IsActive"", ""CreatedDate"", ""ModifiedDate"")
                           VALUES (1, 'fi', 'fr-FR', true, now(), now())"); // fi is a disabled CMS language

        // %7C is the encoded "|" that joins template id and location id in the option value.
        var languages = await _site.GetAsync("/RWSCreateProject/RWSNewProjects/GetSourceTargetLanguage?item=tpl-1%7Cloc-1");

        Assert.Contains("\"value\":\"en-US\"", languages);
        Assert.Contains("\"languageID\":\"de-DE\"", languages);
        Assert.Contains("\"languageID\":\"sv-SE\"", languages);
        // fr-FR is mapped only from fi, which is not enabled, so the response leaves it out.
        Assert.DoesNotContain("fr-FR", languages);
    }

    /// <summary>
    /// string_agg with ORDER BY turns the table into a single "cms:service" list sorted by CMS
    /// code.
    /// </summary>
    private static string MappingRows()
        => (string)TestSite.Scalar("SELECT string_agg(\"EpiLanguageCode\" || ':' || \"RWSLanguageCode\", ',' ORDER BY \"EpiLanguageCode\") FROM \"RWSLanguageMappingConfigurations\"");
}
