/*
 * Stand-in for the cloud translation service: an in-memory web service with the sign-in
 * (/oauth/token) and the REST calls the add-on and its SDK make. Clients, tenants and the user's
 * location come from appsettings.json. POST /projects/{id}/deliver (optionally ?language=de-DE)
 * is the stand-in's own delivery step: it finishes the target files with the source XML's text
 * marked as translated into the target language.
 */
using System.Collections.Concurrent;
using System.Xml.Linq;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var clients = app.Configuration.GetSection("Clients").GetChildren()
    .Select(c => (Id: c["ClientId"], Secret: c["ClientSecret"], Tenant: c["Tenant"])).ToList();
var location = new Loc(app.Configuration["Location:Id"], app.Configuration["Location:Name"]);
var tokens = new ConcurrentDictionary<string, string>();
var projects = new ConcurrentDictionary<string, Proj>();
var names = new Dictionary<string, string>
{
    ["en-US"] = "English (United States)", ["en-GB"] = "English (United Kingdom)", ["de-DE"] = "German (Germany)",
    ["de-AT"] = "German (Austria)", ["de-CH"] = "German (Switzerland)", ["sv-SE"] = "Swedish (Sweden)",
    ["sv-FI"] = "Swedish (Finland)", ["fr-FR"] = "French (France)", ["fr-CA"] = "French (Canada)",
    ["es-ES"] = "Spanish (Spain)", ["it-IT"] = "Italian (Italy)", ["nl-NL"] = "Dutch (Netherlands)"
};
Lang L(string code) => new(code, names.GetValueOrDefault(code, code));
Dir D(string source, string target) => new(L(source), L(target));
var templates = new[]
{
    new Template("tpl-1", "Standard translation", new[] { D("en-US", "de-DE"), D("en-US", "sv-SE"), D("en-US", "fr-FR") }, location),
    new Template("tpl-2", "Quick translation", new[] { D("en-US", "de-AT"), D("en-US", "es-ES") }, location)
};
// Error bodies carry "Message" with a capital M, the name the add-on reads from them.
IResult Error(int status, string message) => Results.Json(new { Message = message }, new System.Text.Json.JsonSerializerOptions(), statusCode: status);

app.MapPost("/oauth/token", (HttpRequest request) =>
{
    var form = request.HasFormContentType ? request.Form : null;
    var client = clients.FirstOrDefault(c => c.Id == form?["client_id"].ToString() && c.Secret == form?["client_secret"].ToString());
    if (client.Id == null)
    {
        return Error(401, "Unauthorized: invalid client id or client secret");
    }
    var token = Guid.NewGuid().ToString("N");
    tokens[token] = client.Tenant;
    // Each sign-in issues a new token that stays valid for as long as the process runs; expires_in
    // is reported but never enforced, unlike the real service, whose tokens stop working once they
    // expire.
    return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 86400 });
});

app.MapPost("/projects/{id}/deliver", (string id, string language) =>
{
    if (!projects.TryGetValue(id, out var project))
    {
        return Error(404, "Project not found");
    }
    var files = project.TargetFiles.Where(f => language == null || f.LanguageDirection.TargetLanguage.LanguageCode == language).ToList();
    if (language != null && files.Count == 0)
    {
        return Error(404, $"The project has no target file in {language}");
    }
    foreach (var file in files)
    {
        file.Content = Translate(project.SourceFiles.First(s => s.Id == file.SourceId).Content, file.LanguageDirection.TargetLanguage.LanguageCode);
        file.Status = "finished";
        file.LatestVersion = new Ver("v-" + file.Id);
    }
    // Example: a project has de-DE and sv-SE target files and is delivered with ?language=de-DE,
    // so 1 of 2 files is finished and it becomes partialDownload; delivering sv-SE afterwards
    // makes it forDownload.
    var finished = project.TargetFiles.Count(f => f.Status == "finished");
    if (finished > 0)
    {
        project.CustomerStatus = finished == project.TargetFiles.Count ? "forDownload" : "partialDownload";
        project.DeliveredBy = DateTime.UtcNow;
    }
    return Results.Json(project);
});

// Every other call needs a token from /oauth/token and the tenant it was issued for.
app.Use(async (context, next) =>
{
    if (context.Request.Path.StartsWithSegments("/oauth") || context.Request.Path.Value.EndsWith("/deliver", StringComparison.Ordinal))
    {
        await next();
        return;
    }
    var token = context.Request.Headers.Authorization.ToString().Replace("Bearer ", string.Empty);
    if (!tokens.TryGetValue(token, out var tenant))
    {
        await Error(401, "Invalid or missing access token").ExecuteAsync(context);
    }
    else if (context.Request.Headers["X-LC-Tenant"].ToString() != tenant)
    {
        await Error(403, "The tenant is not valid for this token").ExecuteAsync(context);
    }
    else
    {
        await next();
    }
});

// Every valid token gets the same fixed user, with the location from settings, whereas the real
// service returns the user the token belongs to.
app.MapGet("/users/me", () => Results.Json(new { id = "user-1", firstName = "Lorre", lastName = "Rel", email = "translations@localhost", location }));

app.MapGet("/languages", () => Results.Json(new { items = names.Select(n => new { languageCode = n.Key, englishName = n.Value }), itemCount = names.Count }));

app.MapGet("/project-templates", (string location) =>
{
    // Only the two fixed templates exist, and all tenants share them; the filter matches exact
    // location ids and ignores locationStrategy, whereas the real service's recursive strategy
    // also takes in sub-locations.
    var items = templates.Where(t => string.IsNullOrEmpty(location) || location.Split(',').Contains(t.Location.Id)).ToList();
    return Results.Json(new { items, itemCount = items.Count });
});

app.MapPost("/projects", (ProjectRequest request) =>
{
    var template = templates.FirstOrDefault(t => t.Id == request.ProjectTemplate?.Id);
    if (string.IsNullOrWhiteSpace(request.Name) || template == null)
    {
        return Error(400, "A project needs a name and a known project template");
    }
    var project = new Proj
    {
        Id = Guid.NewGuid().ToString("N"),
        Name = request.Name,
        Description = request.Description,
        DueBy = request.DueBy,
        CreatedAt = DateTime.UtcNow,
        ProjectTemplate = new { id = template.Id, name = template.Name },
        Location = location,
        LanguageDirections = request.LanguageDirections.Select(d => D(d.SourceLanguage.LanguageCode, d.TargetLanguage.LanguageCode)).ToList()
    };
    projects[project.Id] = project;
    return Results.Json(project, statusCode: 201);
});

app.MapGet("/projects", (int? skip, int? top, string location, string sort) =>
{
    // As with templates, only exact location ids match and locationStrategy is ignored; any sort
    // value other than -createdAt, null included, gives the oldest project first.
    var list = projects.Values.Where(p => string.IsNullOrEmpty(location) || location.Split(',').Contains(p.Location.Id));
    list = sort == "-createdAt" ? list.OrderByDescending(p => p.CreatedAt) : list.OrderBy(p => p.CreatedAt);
    var all = list.ToList();
    return Results.Json(new { items = all.Skip(skip ?? 0).Take(top ?? 100), itemCount = all.Count });
});

app.MapGet("/projects/{id}", (string id) => projects.TryGetValue(id, out var p) ? Results.Json(p) : Error(404, "Project not found"));

app.MapPut("/projects/{id}/start", (string id) =>
{
    if (!projects.TryGetValue(id, out var project))
    {
        return Error(404, "Project not found");
    }
    project.Status = project.CustomerStatus = "inProgress";
    project.TargetFiles = project.SourceFiles.SelectMany(s => project.LanguageDirections.Select(d => new TargetFileItem
    {
        Id = Guid.NewGuid().ToString("N"),
        Name = s.Name,
        SourceId = s.Id,
        Status = "inProgress",
        LanguageDirection = d
    })).ToList();
    return Results.NoContent();
});

app.MapPut("/projects/{id}/complete", (string id) =>
{
    if (!projects.TryGetValue(id, out var project))
    {
        return Error(404, "Project not found");
    }
    project.Status = project.CustomerStatus = "completed";
    return Results.NoContent();
});

app.MapPost("/projects/{id}/source-files", async (string id, HttpRequest request) =>
{
    if (!projects.TryGetValue(id, out var project))
    {
        return Error(404, "Project not found");
    }
    var file = request.HasFormContentType ? request.Form.Files["file"] : null;
    if (file == null)
    {
        return Error(400, "A source file is required");
    }
    using var reader = new StreamReader(file.OpenReadStream());
    var source = new SourceItem(Guid.NewGuid().ToString("N"), file.FileName, await reader.ReadToEndAsync());
    project.SourceFiles.Add(source);
    return Results.Json(new { id = source.Id, name = source.Name }, statusCode: 201);
});

app.MapGet("/projects/{id}/target-files", (string id, int? skip, int? top) =>
{
    if (!projects.TryGetValue(id, out var project))
    {
        return Error(404, "Project not found");
    }
    return Results.Json(new { items = project.TargetFiles.Skip(skip ?? 0).Take(top ?? 100), itemCount = project.TargetFiles.Count });
});

app.MapGet("/projects/{id}/target-files/{fileId}/versions/{versionId}/download", (string id, string fileId, string versionId) =>
{
    var file = projects.GetValueOrDefault(id)?.TargetFiles.FirstOrDefault(f => f.Id == fileId && f.LatestVersion?.Id == versionId);
    return file == null ? Error(404, "File version not found") : Results.Text(file.Content, "application/xml");
});

app.Run();

// Marks every text value of the XML as translated into the language; the structure stays as it is.
static string Translate(string sourceXml, string language)
{
    var document = XDocument.Parse(sourceXml);
    foreach (var text in document.DescendantNodes().OfType<XText>().Where(t => !string.IsNullOrWhiteSpace(t.Value)))
    {
        // For example, <title>Hello</title> delivered for de-DE becomes <title>[de-DE]
        // Hello</title>; whitespace-only nodes are left alone, and no text is actually translated.
        text.Value = $"[{language}] {text.Value}";
    }
    return document.Declaration + document.ToString(SaveOptions.DisableFormatting);
}

record Lang(string LanguageCode, string EnglishName);
record Dir(Lang SourceLanguage, Lang TargetLanguage);
record Loc(string Id, string Name);
record Ver(string Id);
record Template(string Id, string Name, Dir[] LanguageDirections, Loc Location);
record SourceItem(string Id, string Name, string Content);
record ProjectRequest(string Name, string Description, DateTime? DueBy, Template ProjectTemplate, List<Dir> LanguageDirections);

class Proj
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Status { get; set; } = "created";
    public string CustomerStatus { get; set; } = "preparing";
    public DateTime CreatedAt { get; set; }
    public DateTime? DueBy { get; set; }
    public DateTime? DeliveredBy { get; set; }
    public object ProjectTemplate { get; set; }
    public Loc Location { get; set; }
    public List<Dir> LanguageDirections { get; set; }
    [System.Text.Json.Serialization.JsonIgnore] public List<SourceItem> SourceFiles { get; } = new();
    [System.Text.Json.Serialization.JsonIgnore] public List<TargetFileItem> TargetFiles { get; set; } = new();
}

class TargetFileItem
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Status { get; set; }
    public Dir LanguageDirection { get; set; }
    public Ver LatestVersion { get; set; }
    [System.Text.Json.Serialization.JsonIgnore] public string SourceId { get; set; }
    [System.Text.Json.Serialization.JsonIgnore] public string Content { get; set; }
}
