/*
 * Starts the site: console logging through RWSLoggerExtension, the CMS stand-in with its sign-in,
 * the translator's services, MVC views, the npm front-end files under /lib, and the
 * attribute-routed controllers. Settings point the translation service's SDK and sign-in at the
 * address in LanguageCloud:BaseUrl and LanguageCloud:Auth0Url.
 */
using EPiServer;
using LorreRel;
using Microsoft.Extensions.FileProviders;
using Serilog;

var builder = WebApplication.CreateBuilder(args);
RWSLoggerExtension.ConfigureSeriLogger(builder.Configuration);
builder.Logging.ClearProviders().AddSerilog();
Rws.LanguageCloud.Sdk.LanguageCloudClientProvider.BaseUrl = builder.Configuration["LanguageCloud:BaseUrl"];
LorreRel.Constants.ApiEndpointConstant.Auth0Url = builder.Configuration["LanguageCloud:Auth0Url"] ?? LorreRel.Constants.ApiEndpointConstant.Auth0Url;

builder.Services.AddCmsStandIn();
builder.Services.AddTranslatorServices();

var app = builder.Build();
var npmFiles = Path.Combine(app.Environment.ContentRootPath, "node_modules");
if (Directory.Exists(npmFiles))
{
    app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(npmFiles), RequestPath = "/lib" });
}
app.UseRouting();
app.UseAuthentication();
app.UseAuthorization();
app.UseCmsStandIn();
app.MapControllers();
app.Run();

public partial class Program { }
