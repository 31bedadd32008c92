/*
 * Stand-in for the CMS's content repository, languages and site definition. The sample site is
 * read at start from SampleSite.json (or from the runtime store file, once one was written); Save
 * keeps a language branch and writes the whole store to the runtime file under the site's content
 * root, so a translated branch can be read back.
 */
using System.Globalization;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAccess;
using EPiServer.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EPiServer
{
    public interface IContentLoader
    {
        T Get<T>(ContentReference contentLink) where T : IContent;
        T Get<T>(ContentReference contentLink, CultureInfo language) where T : IContent;
        IEnumerable<T> GetChildren<T>(ContentReference contentLink) where T : IContent;
    }

    public interface IContentRepository : IContentLoader
    {
        T CreateLanguageBranch<T>(ContentReference contentLink, CultureInfo language) where T : IContent;
        ContentReference Save(IContent content, SaveAction action);
    }

    public class ContentStore : IContentRepository, ILanguageBranchRepository, IPropertyDefinitionTypeRepository, IPropertyDefinitionRepository, ISiteDefinitionRepository
    {
        private readonly object _lock = new object();
        private readonly string _storeFile;
        private readonly StoreData _data;

        public ContentStore(string sampleFile, string storeFile)
        {
            _storeFile = storeFile;
            _data = JsonConvert.DeserializeObject<StoreData>(File.ReadAllText(File.Exists(storeFile) ? storeFile : sampleFile));
        }

        public T Get<T>(ContentReference contentLink) where T : IContent
            => Get<T>(contentLink, null);

        /// <summary>
        /// With no culture the master branch is read, where the CMS would use the current language,
        /// and a missing branch throws here with no language fallback applied.
        /// </summary>
        public T Get<T>(ContentReference contentLink, CultureInfo language) where T : IContent
        {
            lock (_lock)
            {
                var item = Find(contentLink);
                var languageId = language?.Name ?? item.Master;
                if (!item.Branches.TryGetValue(languageId, out var branch))
                {
                    throw new ContentNotFoundException(contentLink);
                }
                return (T)(object)Load(item, languageId, branch);
            }
        }

        public IEnumerable<T> GetChildren<T>(ContentReference contentLink) where T : IContent
        {
            lock (_lock)
            {
                return _data.Content.Where(c => c.Parent == contentLink.ID).Select(c => Load(c, c.Master, c.Branches[c.Master])).OfType<T>().ToList();
            }
        }

        public T CreateLanguageBranch<T>(ContentReference contentLink, CultureInfo language) where T : IContent
        {
            lock (_lock)
            {
                var item = Find(contentLink);
                var master = item.Branches[item.Master];
                var content = ContentTypes.Create(ContentTypes.GetContentType(item.Type), master.Values);
                foreach (var property in content.Property.Where(p => p.IsLanguageSpecific))
                {
                    property.Value = null;
                }
                content.ContentLink = contentLink;
                content.Language = language;
                return (T)(object)content;
            }
        }

        /// <summary>
        /// Only the Publish flag of the action is read, and each save replaces the stored branch,
        /// while the CMS keeps versions; the given link is returned unchanged rather than a
        /// reference to a new version.
        /// </summary>
        public ContentReference Save(IContent content, SaveAction action)
        {
            var data = (ContentData)content;
            lock (_lock)
            {
                var item = Find(content.ContentLink);
                item.Branches[data.Language.Name] = new BranchData
                {
                    Name = content.Name,
                    Status = action.HasFlag(SaveAction.Publish) ? "Published" : "Saved",
                    Values = ContentTypes.ValuesToJson(data)
                };
                Directory.CreateDirectory(Path.GetDirectoryName(_storeFile));
                File.WriteAllText(_storeFile, JsonConvert.SerializeObject(_data, Formatting.Indented));
            }
            return content.ContentLink;
        }

        public IList<LanguageBranch> ListEnabled() => _data.Languages.Where(l => l.Enabled).ToList();

        IEnumerable<PropertyDefinitionType> IPropertyDefinitionTypeRepository.List() => ContentTypes.DefinitionTypes;

        public IEnumerable<PropertyDefinition> List(int contentTypeID) => ContentTypes.GetDefinitions(ContentTypes.Types[contentTypeID - 1]);

        IEnumerable<SiteDefinition> ISiteDefinitionRepository.List() => new[] { SiteDefinition.Current };

        public SiteDefinition Site => new SiteDefinition { RootPage = new ContentReference(_data.RootPage), StartPage = new ContentReference(_data.StartPage) };

        private ContentItemData Find(ContentReference contentLink)
            => _data.Content.FirstOrDefault(c => c.Id == contentLink?.ID) ?? throw new ContentNotFoundException(contentLink);

        private static ContentData Load(ContentItemData item, string languageId, BranchData branch)
        {
            var content = ContentTypes.Create(ContentTypes.GetContentType(item.Type), branch.Values);
            content.ContentLink = new ContentReference(item.Id);
            content.Language = new CultureInfo(languageId);
            if (content is not PageData)
            {
                content.Name = branch.Name;
            }
            return content;
        }

        private class StoreData
        {
            public int RootPage { get; set; }
            public int StartPage { get; set; }
            public List<LanguageBranch> Languages { get; set; }
            public List<ContentItemData> Content { get; set; }
        }

        private class ContentItemData
        {
            public int Id { get; set; }
            public int? Parent { get; set; }
            public string Type { get; set; }
            public string Master { get; set; } = "en";
            public Dictionary<string, BranchData> Branches { get; set; }
        }

        private class BranchData
        {
            public string Name { get; set; }
            public string Status { get; set; } = "Published";
            public JObject Values { get; set; }
        }
    }
}

namespace EPiServer.DataAccess
{
    [Flags]
    public enum SaveAction
    {
        Default = 0,
        Publish = 4,
        ForceNewVersion = 0x100,
        ForceCurrentVersion = 0x200
    }
}

namespace EPiServer.Web
{
    public class SiteDefinition
    {
        public static SiteDefinition Current => ServiceLocation.ServiceLocator.Current.GetInstance<ContentStore>().Site;

        public ContentReference RootPage { get; set; }
        public ContentReference StartPage { get; set; }
    }

    public interface ISiteDefinitionRepository
    {
        IEnumerable<SiteDefinition> List();
    }
}
