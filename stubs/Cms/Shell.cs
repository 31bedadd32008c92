/*
 * Stand-in for the CMS host around the add-on: service location, the current principal, the
 * admin menu (every [MenuProvider]'s items), scheduled jobs, and a sign-in that signs every
 * request in as the user and roles that the settings name (Cms:SignIn:User, Cms:SignIn:Roles).
 * AddCmsStandIn registers it; UseCmsStandIn serves the shell's home page and scheduled-jobs page.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Reflection;
using System.Security.Claims;
using System.Security.Principal;
using System.Text;
using System.Text.Encodings.Web;
using EPiServer.DataAbstraction;
using EPiServer.PlugIn;
using EPiServer.Scheduler;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Modules;
using EPiServer.Shell.Navigation;
using EPiServer.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace EPiServer.ServiceLocation
{
    /// <summary>
    /// Hosts the add-on without the CMS. The service locator wraps the app's provider, and Current
    /// stays null until UseCmsStandIn calls SetProvider. Scheduled jobs are found by reflection and
    /// run only when started from the jobs page, with no schedule and no stored history, unlike the
    /// CMS scheduler.
    /// </summary>
    public interface IServiceLocator
    {
        T GetInstance<T>();
    }

    public static class ServiceLocator
    {
        public static IServiceLocator Current { get; private set; }

        public static void SetProvider(IServiceProvider provider) => Current = new ProviderLocator(provider);

        private class ProviderLocator : IServiceLocator
        {
            private readonly IServiceProvider _provider;
            public ProviderLocator(IServiceProvider provider) => _provider = provider;
            public T GetInstance<T>() => _provider.GetRequiredService<T>();
        }
    }
}

namespace EPiServer.Security
{
    public static class PrincipalInfo
    {
        public static IPrincipal CurrentPrincipal
            => ServiceLocator.Current.GetInstance<IHttpContextAccessor>().HttpContext?.User ?? new GenericPrincipal(new GenericIdentity(string.Empty), Array.Empty<string>());
    }
}

namespace EPiServer.Shell.Modules
{
    public class ModuleTable { }
}

namespace EPiServer.Shell.Navigation
{
    [AttributeUsage(AttributeTargets.Class)]
    public class MenuProviderAttribute : Attribute { }

    public interface IMenuProvider
    {
        IEnumerable<MenuItem> GetMenuItems();
    }

    public class MenuItem
    {
        public MenuItem(string text, string path)
        {
            Text = text;
            Path = path;
        }

        public string Text { get; set; }
        public string Path { get; set; }
        public string Url { get; set; }
        public int SortIndex { get; set; }
        public Func<HttpContext, bool> IsAvailable { get; set; } = _ => true;
    }

    public class UrlMenuItem : MenuItem
    {
        public UrlMenuItem(string text, string path, string url) : base(text, path) => Url = url;
    }
}

namespace EPiServer.PlugIn
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ScheduledPlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string GUID { get; set; }
        public string Description { get; set; }
    }
}

namespace EPiServer.Scheduler
{
    public abstract class ScheduledJobBase
    {
        public event EventHandler<string> StatusChanged;
        public bool IsStoppable { get; protected set; }
        public abstract string Execute();
        public virtual void Stop() { }
        protected void OnStatusChanged(string statusMessage) => StatusChanged?.Invoke(this, statusMessage);
    }
}

namespace EPiServer
{
    public static class CmsStandIn
    {
        private const string SchemeName = "CmsStandIn";
        private static readonly ConcurrentDictionary<Type, JobRun> Runs = new ConcurrentDictionary<Type, JobRun>();

        public static IServiceCollection AddCmsStandIn(this IServiceCollection services)
        {
            services.AddHttpContextAccessor();
            services.AddSingleton(sp =>
            {
                var configuration = sp.GetRequiredService<IConfiguration>();
                var root = sp.GetRequiredService<IWebHostEnvironment>().ContentRootPath;
                return new ContentStore(Path.Combine(AppContext.BaseDirectory, "SampleSite.json"),
                    Path.Combine(root, configuration["Cms:StoreFile"] ?? "App_Data/cms-store.json"));
            });
            services.AddSingleton<IContentRepository>(sp => sp.GetRequiredService<ContentStore>());
            services.AddSingleton<IContentLoader>(sp => sp.GetRequiredService<ContentStore>());
            services.AddSingleton<ILanguageBranchRepository>(sp => sp.GetRequiredService<ContentStore>());
            services.AddSingleton<IPropertyDefinitionTypeRepository>(sp => sp.GetRequiredService<ContentStore>());
            services.AddSingleton<IPropertyDefinitionRepository>(sp => sp.GetRequiredService<ContentStore>());
            services.AddSingleton<ISiteDefinitionRepository>(sp => sp.GetRequiredService<ContentStore>());
            services.AddSingleton<ModuleTable>();
            services.AddAuthentication(SchemeName).AddScheme<AuthenticationSchemeOptions, SignInHandler>(SchemeName, null);
            return services;
        }

        public static WebApplication UseCmsStandIn(this WebApplication app)
        {
            ServiceLocator.SetProvider(app.Services);
            app.MapGet("/", (HttpContext context) => Results.Content(Page(context, "CMS", "<p>Welcome to the CMS stand-in. The add-on's pages are in the menu; its import job is under <a href=\"/EPiServer/ScheduledJobs\">Scheduled jobs</a>.</p>"), "text/html"));
            app.MapGet("/EPiServer/ScheduledJobs", (HttpContext context) => Results.Content(Page(context, "Scheduled jobs", JobsHtml(), Runs.Values.Any(r => r.Running)), "text/html"));
            // A run is kept in memory per job type. Starting a job replaces its last finished run,
            // and a start while it runs is ignored. The job gets its own service scope, which is
            // disposed when Execute returns or throws.
            app.MapPost("/EPiServer/ScheduledJobs/{name}/start", (string name, HttpContext context) =>
            {
                var type = Jobs().First(t => t.Name == name);
                if (!(Runs.TryGetValue(type, out var current) && current.Running))
                {
                    var run = Runs[type] = new JobRun();
                    var scope = context.RequestServices.GetRequiredService<IServiceScopeFactory>().CreateScope();
                    run.Job = (ScheduledJobBase)ActivatorUtilities.CreateInstance(scope.ServiceProvider, type);
                    run.Job.StatusChanged += (_, message) => run.Messages.Enqueue(message);
                    Task.Run(() =>
                    {
                        try { run.Result = run.Job.Execute(); }
                        catch (Exception ex) { run.Result = WebUtility.HtmlEncode(ex.ToString()); }
                        finally { run.Running = false; scope.Dispose(); }
                    });
                }
                return Results.Redirect("/EPiServer/ScheduledJobs");
            }).DisableAntiforgery();
            app.MapPost("/EPiServer/ScheduledJobs/{name}/stop", (string name) =>
            {
                // Stop is called whether or not the job marks itself stoppable, unlike the CMS,
                // which offers stopping only for stoppable jobs.
                if (Runs.TryGetValue(Jobs().First(t => t.Name == name), out var run) && run.Running)
                {
                    run.Job.Stop();
                }
                return Results.Redirect("/EPiServer/ScheduledJobs");
            }).DisableAntiforgery();
            return app;
        }

        /// <summary>The admin menu: the items of every [MenuProvider], nested by their paths.</summary>
        public static string RenderMenu(HttpContext context)
        {
            var items = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes)
                .Where(t => t.IsDefined(typeof(MenuProviderAttribute)) && typeof(IMenuProvider).IsAssignableFrom(t))
                .SelectMany(t => ((IMenuProvider)ActivatorUtilities.CreateInstance(context.RequestServices, t)).GetMenuItems())
                .Where(i => i.IsAvailable?.Invoke(context) ?? true).OrderBy(i => i.SortIndex).ToList();
            var html = new StringBuilder("<nav class=\"cms-menu\"><ul>");
            // An item whose path lies under another item's path is nested, and every deeper item
            // is listed flat under its topmost ancestor. So with paths /a, /a/b and /a/b/c, both
            // /a/b and /a/b/c appear under /a, whereas the CMS nests each path level.
            foreach (var top in items.Where(i => !items.Any(p => p != i && i.Path.StartsWith(p.Path + "/", StringComparison.Ordinal))))
            {
                html.Append($"<li><a href=\"{Encode(top.Url)}\">{Encode(top.Text)}</a><ul>");
                foreach (var child in items.Where(i => i.Path.StartsWith(top.Path + "/", StringComparison.Ordinal)))
                {
                    html.Append($"<li><a href=\"{Encode(child.Url)}\">{Encode(child.Text)}</a></li>");
                }
                html.Append("</ul></li>");
            }
            html.Append("<li><a href=\"/EPiServer/ScheduledJobs\">Scheduled jobs</a></li></ul></nav>");
            return html.ToString();
        }

        private static string Page(HttpContext context, string title, string body, bool refresh = false)
            => $"<!DOCTYPE html><html><head><meta charset=\"utf-8\">{(refresh ? "<meta http-equiv=\"refresh\" content=\"2\">" : "")}<title>{Encode(title)}</title>"
             + "<style>nav.cms-menu ul{list-style:none;padding-left:1em}nav.cms-menu>ul>li{display:inline-block;vertical-align:top;margin-right:2em}</style></head>"
             + $"<body>{RenderMenu(context)}<h1>{Encode(title)}</h1>{body}</body></html>";

        private static string JobsHtml()
        {
            var html = new StringBuilder();
            foreach (var type in Jobs())
            {
                var attribute = type.GetCustomAttribute<ScheduledPlugInAttribute>();
                Runs.TryGetValue(type, out var run);
                html.Append($"<section class=\"job\"><h2>{Encode(attribute.DisplayName)}</h2><p>{Encode(attribute.Description)}</p>")
                    .Append($"<form method=\"post\" action=\"/EPiServer/ScheduledJobs/{type.Name}/start\" style=\"display:inline\"><button>Start</button></form> ")
                    .Append($"<form method=\"post\" action=\"/EPiServer/ScheduledJobs/{type.Name}/stop\" style=\"display:inline\"><button>Stop</button></form>");
                if (run != null)
                {
                    html.Append($"<p class=\"status\">{(run.Running ? "Running" : "Finished")}</p><ul class=\"messages\">")
                        .Append(string.Concat(run.Messages.Select(m => $"<li>{Encode(m)}</li>"))).Append("</ul>")
                        .Append($"<div class=\"result\">{run.Result}</div>");
                }
                html.Append("</section>");
            }
            return html.ToString();
        }

        private static IEnumerable<Type> Jobs() => AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes)
            .Where(t => t.IsDefined(typeof(ScheduledPlugInAttribute)) && typeof(ScheduledJobBase).IsAssignableFrom(t));

        private static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try { return assembly.IsDynamic ? Type.EmptyTypes : assembly.GetTypes(); }
            catch (ReflectionTypeLoadException) { return Type.EmptyTypes; }
        }

        private static string Encode(string text) => WebUtility.HtmlEncode(text);

        private class JobRun
        {
            public ScheduledJobBase Job { get; set; }
            public bool Running { get; set; } = true;
            public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();
            public string Result { get; set; }
        }

        /// <summary>Signs every request in as the configured user with the configured roles.</summary>
        private class SignInHandler : AuthenticationHandler<AuthenticationSchemeOptions>
        {
            private readonly IConfiguration _configuration;

            public SignInHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IConfiguration configuration)
                : base(options, logger, encoder) => _configuration = configuration;

            protected override Task<AuthenticateResult> HandleAuthenticateAsync()
            {
                var identity = new ClaimsIdentity(SchemeName);
                identity.AddClaim(new Claim(ClaimTypes.Name, _configuration["Cms:SignIn:User"] ?? "admin"));
                foreach (var role in (_configuration["Cms:SignIn:Roles"] ?? "WebAdmins").Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    identity.AddClaim(new Claim(ClaimTypes.Role, role.Trim()));
                }
                return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), SchemeName)));
            }
        }
    }
}
