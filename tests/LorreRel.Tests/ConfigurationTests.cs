/*
 * The site's start and the CMS shell's menu, the configuration page with its checks and its save,
 * the user access rights that make it read-only, and the error log the services write.
 */
using LorreRel;
using Xunit;

namespace LorreRel.Tests;

/// <summary>
/// Both Reset and the assertions act on one shared site and database, so classes in this xUnit
/// collection are not run in parallel with each other.
/// </summary>
[Collection("site")]
public class ConfigurationTests
{
    private readonly TestSite _site;

    public ConfigurationTests(TestSite site)
    {
        _site = site;
        // xUnit builds a new instance of this class for every test, so each test starts from a
        // reset site.
        _site.Reset();
    }

    [Fact]
    public async Task MenuLeadsToConfigurationUntilOneIsStoredThenToCreateProject()
    {
        // Before any configuration is stored, the RWS menu entry points to the configuration page.
        // Its five children are listed whether or not a configuration exists.
        var home = await _site.GetAsync("/");
        Assert.Contains("<a href=\"/RWSConfiguration/Index\">RWS</a>", home);
        foreach (var child in new[] { "Create Project", "Project List", "Configuration", "Language Mapping", "User Access Rights" })
        {
            Assert.Contains(">" + child + "</a>", home);
        }

        await _site.SaveConfigurationAsync(propertyTypes: new[] { 4, 6 });
        ((ApplicationContext)_site.Services.GetService(typeof(ApplicationContext))).Configuration = null; // as after a restart

        // Once the configuration has been saved and reloaded, the same entry points to project
        // creation instead.
        Assert.Contains("<a href=\"/RWSCreateProject/Index\">RWS</a>", await _site.GetAsync("/"));
    }

    [Fact]
    public async Task ConfigurationIsValidatedCheckedAtTheServiceThenSavedAndUpdated()
    {
        // A blank client ID and a non-HTTP address are both reported from one post.
        var page = await _site.PostFormAsync("/RWSConfiguration/Index", ("ClientID", ""), ("ClientSecret", "x"), ("BaseUrl", "ftp://x"), ("Tenant", "t"), ("SelectedID", "4"));
        Assert.Contains("Client ID is Required", page);
        Assert.Contains("Invalid BaseUrl", page);

        // A wrong secret makes the service's token call answer 401, because no configured client
        // matches that ID and secret pair. That failure is written once to the exception log under
        // GetAuthorizeToken.
        Assert.Contains("Invalid Client Id/Client Secret/Audience URL.Please try again.", await _site.SaveConfigurationAsync(secret: "wrong", propertyTypes: new[] { 4 }));
        Assert.Equal(1L, TestSite.Scalar("SELECT count(*) FROM \"RWSExceptionLog\" WHERE \"ErrorMethod\" = 'GetAuthorizeToken'"));
        // With a wrong tenant a token is still issued. The next call is then refused with 403,
        // because the tenant header does not match the one stored for the token.
        Assert.Contains("Invalid Base Address/Trados Account Id.Please Try again", await _site.SaveConfigurationAsync(tenant: "wrong", propertyTypes: new[] { 4 }));
        // Neither failed attempt leaves a configuration row behind.
        Assert.Equal(0L, TestSite.Scalar("SELECT count(*) FROM \"RWSConfigurations\""));

        Assert.Contains("Configuration Details Saved Successfully!", await _site.SaveConfigurationAsync(propertyTypes: new[] { 4, 6 }));
        // One content-type row is stored for each selected property type.
        Assert.Equal(2L, TestSite.Scalar("SELECT count(*) FROM \"RWSPageBlockPropertiesContentTypes\""));

        // A second save updates the single existing row rather than adding one. The three selected
        // types replace the earlier two, and the CDATA flag is written as false.
        Assert.Contains("Configuration Details Updated Successfully!", await _site.SaveConfigurationAsync(cdata: false, propertyTypes: new[] { 4, 6, 8 }));
        Assert.Equal(1L, TestSite.Scalar("SELECT count(*) FROM \"RWSConfigurations\""));
        Assert.Equal(false, TestSite.Scalar("SELECT \"EnableCDATA\" FROM \"RWSConfigurations\""));
        Assert.Equal("String,StringList,XhtmlString", TestSite.Scalar("SELECT string_agg(\"PageBlockContentTypeName\", ',' ORDER BY \"PageBlockContentTypeName\") FROM \"RWSPageBlockPropertiesContentTypes\""));

        var stored = await _site.GetAsync("/RWSConfiguration/Index");
        Assert.Contains("value=\"lorrerel-client\"", stored);
        Assert.Contains("<option value=\"8\" selected=\"selected\">StringList</option>", stored);
    }

    [Fact]
    public async Task RemovingTheWriteRightMakesTheConfigurationReadOnlyAndGrantingItAgainRestoresIt()
    {
        var page = await _site.GetAsync("/RWSUserAccess/Index");
        Assert.Contains("WebAdmins", page);
        Assert.Contains("WebEditors", page);
        Assert.DoesNotContain("readOnlyMessage", await _site.GetAsync("/RWSConfiguration/Index"));

        (string, string)[] Rights(bool adminWrite) => new[]
        {
            ("ActionRoleList[0].ID", "1"), ("ActionRoleList[0].Name", "WebAdmins"),
            ("ActionRoleList[0].ActionTypeList[0].ID", "1"), ("ActionRoleList[0].ActionTypeList[1].ID", "2"),
            ("ActionRoleList[0].ActionTypeList[1].IsChecked", adminWrite.ToString()),
            ("ActionRoleList[1].ID", "2"), ("ActionRoleList[1].Name", "WebEditors"),
            ("ActionRoleList[1].ActionTypeList[0].ID", "1"), ("ActionRoleList[1].ActionTypeList[1].ID", "2")
        };

        Assert.Contains("Role Access Rights Saved Successfully", await _site.PostFormAsync("/RWSUserAccess/Index", Rights(false)));
        // With that right unchecked, two mappings remain. Checking it again at the end of the test
        // raises the count to three.
        Assert.Equal(2L, TestSite.Scalar("SELECT count(*) FROM RWSRoleActionMapping"));
        Assert.Contains("<fieldset disabled>", await _site.GetAsync("/RWSConfiguration/Index"));
        // The save is refused on the server as well, not only disabled in the page, so no
        // configuration row is written.
        Assert.Contains("You have read-only access to the configuration.", await _site.SaveConfigurationAsync(propertyTypes: new[] { 4 }));
        Assert.Equal(0L, TestSite.Scalar("SELECT count(*) FROM \"RWSConfigurations\""));

        await _site.PostFormAsync("/RWSUserAccess/Index", Rights(true));
        Assert.Equal(3L, TestSite.Scalar("SELECT count(*) FROM RWSRoleActionMapping"));
        Assert.DoesNotContain("<fieldset disabled>", await _site.GetAsync("/RWSConfiguration/Index"));
    }
}
