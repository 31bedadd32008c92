/*
 * Builds a page-and-block tree for a selection UI, exports a content item's translatable
 * properties to an XML file that is uploaded to the language cloud as a source file, and turns
 * translated XML back into a key/value dictionary used to create a language branch. Tree building
 * starts at the site root. Each page node collects blocks from its ContentArea properties and from
 * content fragments in its XhtmlString and list-of-XhtmlString properties, then recurses into
 * child pages other than the recycle bin. Export sorts properties by kind into groups and writes
 * each group under fixed element names; the import side builds its keys from those same names and
 * "|" separators. IRWSXmlExport and IRWSXmlImport implementations handle properties marked with
 * the customer attribute. Shared state is the upload folder path, the content services and a save
 * action read once from configuration when the service is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using Castle.Core.Internal;
using EPiServer;
using EPiServer.Cms.Shell;
using EPiServer.Core;
using EPiServer.Core.Html.StringParsing;
using EPiServer.DataAccess;
using EPiServer.ServiceLocation;
using EPiServer.SpecializedProperties;
using EPiServer.Web;
using Geta.Optimizely.GenericLinks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using Rws.LanguageCloud.Sdk;
using RWS.Core.Extension;
using LorreRel.Constants;
using LorreRel.ICustomProperty;
using LorreRel.RWSEntity;
using LorreRel.RWSModels;
using static LorreRel.RWSModels.RWSConfigurationModel;
using IContentRepository = EPiServer.IContentRepository;
using File = System.IO.File;

namespace LorreRel.RWSHelperRepository;

public partial class RWSCommonMethodService(
    IWebHostEnvironment hostingEnvironment,
    RWSLanguageCloudAPIService rwsLanguageCloudApiService,
    RWSCommonDBService rWSCommonDBService,
    ILogger<RWSEPiServerCore.ScheduledJobs.RWSScheduledJobFetchProject> logger,
    IEnumerable<IRWSXmlExport> rwsCustomerPropertyExporters,
    IEnumerable<IRWSXmlImport> rwsCustomerPropertyImporters)
{
    /// <summary>
    /// Static so that the static tree-building methods below can load content without an instance;
    /// it is resolved from the service locator once, when the type is first used.
    /// </summary>
    private static readonly IContentLoader _contentLoader = ServiceLocator.Current.GetInstance<IContentLoader>();
    private readonly IContentRepository _contentRepository = ServiceLocator.Current.GetInstance<IContentRepository>();
    private readonly IWebHostEnvironment _hostingEnvironment = hostingEnvironment;
    /// <summary>
    /// CreateXMLFile, UploadFileToLC and ReadXMLFile build file paths by plain string concatenation
    /// with this value and a bare file name, so the value must end in a directory separator for the
    /// files to land inside the folder.
    /// </summary>
    private readonly string folderPathUpload = Path.Combine(hostingEnvironment.ContentRootPath, DataConstant.UploadFIlePath);
    private readonly RWSLanguageCloudAPIService _rwsLanguageCloudApiService = rwsLanguageCloudApiService;
    private readonly RWSCommonDBService _RWSCommonDBService = rWSCommonDBService;
    /// <summary>
    /// Blocks on the configuration task while the service is being built. With no configuration the
    /// value is "Save". TranslateAndSave publishes only when the value equals "Publish", ignoring
    /// case, and otherwise saves a new version.
    /// </summary>
    private readonly string translationActionType = rWSCommonDBService.GetConfigurations().Result is { } configuration
        ? configuration.SelectedTranslationActionType
        : "Save";

    private readonly ILogger<RWSEPiServerCore.ScheduledJobs.RWSScheduledJobFetchProject> _logger = logger;
    private readonly IEnumerable<IRWSXmlExport> _rwsCustomerPropertyExporters = rwsCustomerPropertyExporters;
    private readonly IEnumerable<IRWSXmlImport> _rwsCustomerPropertyImporters = rwsCustomerPropertyImporters;


    /// <summary>
    ///     Fetch information about the Page types assigned to the root page
    /// </summary>
    public static List<TreeViewNode> GetAllContentTypes()
    {
        // When there is no current site, or it has no root page, the first site definition from
        // the repository is used instead.
        var siteDefinition = SiteDefinition.Current;
        if (siteDefinition is null || ContentReference.IsNullOrEmpty(siteDefinition.RootPage)) // Current can be null when run from EPiServer Find Index job.
        {
            siteDefinition = ServiceLocator.Current.GetInstance<ISiteDefinitionRepository>().List().FirstOrDefault();
        }

        // Null tells the caller that no usable site was found, as opposed to an empty tree.
        if (siteDefinition?.StartPage is null)
        {
            return null;
        }

        var allNodes = new List<TreeViewNode>();
        // Starts at RootPage rather than StartPage, so the top node is the root itself with a null
        // Parent, and the whole page hierarchy under it is built eagerly.
        AddContentItemstoTreeNodes(siteDefinition.RootPage, allNodes);

        return allNodes;
    }

    public static List<TreeViewNode> GetTreeLazyContentTypes()
    {
        // Resolves the site the same way as GetAllContentTypes, but builds only a limited depth
        // and marks deeper nodes with HasChildren so the UI can fetch them later through
        // GetChildNodes.
        var siteDefinition = SiteDefinition.Current;
        if (siteDefinition is null || ContentReference.IsNullOrEmpty(siteDefinition.RootPage)) // Current can be null when run from EPiServer Find Index job.
        {
            siteDefinition = ServiceLocator.Current.GetInstance<ISiteDefinitionRepository>().List().FirstOrDefault();
        }

        if (siteDefinition?.StartPage is null)
        {
            return null;
        }

        var allNodes = new List<TreeViewNode>();
        // With maxLevel 2 the root gets its blocks and its child pages (level 1), and those get
        // their blocks and children (level 0). Level-0 pages get no blocks or children, only the
        // HasChildren flag, so three levels of page nodes come back.
        AddContentItemstoTreeNodesForTreelazyLoading(siteDefinition.RootPage, allNodes, 2);

        return allNodes;
    }

    /// <summary>
    /// Adds one node for the page, then its block nodes, then a node for each child page by
    /// recursion, all under node.Items. Each child receives page.ID as its Parent.
    /// </summary>
    private static void AddContentItemstoTreeNodes(
        ContentReference page,
        List<TreeViewNode> nodes,
        int? parent = null)
    {
        var parentPage = _contentLoader.Get<IContent>(page);
        var node = new TreeViewNode
        {
            Id = parentPage.ContentLink.ID,
            Parent = parent,
            Text = parentPage.Name,
            ItemType = "Page",
            Items = []
        };

        nodes.Add(node);

        // Content areas are found by reflecting on the base type of the loaded instance, while
        // XhtmlString properties come from the PropertyData collection. The two lists therefore
        // come from different sources.
        var blockProperties = parentPage.GetType()?.BaseType?.GetProperties()
            ?.Where(property => property.PropertyType == typeof(ContentArea)).ToList();
        var xHTMLStringProperties = parentPage.Property?.Where(property
            => property.PropertyValueType == typeof(XhtmlString)).ToList();
        var xHTMLStringListProperties =
            parentPage.Property?.Where(property
                => property.PropertyValueType == typeof(IList<XhtmlString>)).ToList();
        // Order matters: AddBlockData skips an ID already in the list, so a block referenced both
        // in a content area and in rich text appears once, under the first source checked.
        if (blockProperties?.Count > 0)
        {
            AddBlockDataToPage(node.Items, parentPage, blockProperties);
        }

        if (xHTMLStringProperties?.Count > 0)
        {
            AddBlockDataFromXHTMLStringToPage(node.Items, parentPage, xHTMLStringProperties);
        }

        if (xHTMLStringListProperties?.Count > 0)
        {
            AddBlockDataFromXHTMLStringToPage(node.Items, parentPage, xHTMLStringListProperties, true);
        }

        // Child page nodes go into the same Items list as the block nodes, after them.
        foreach (var pageBlockdata in GetPageChildrenList(page))
        {
            AddContentItemstoTreeNodes(pageBlockdata.ContentLink, node.Items, page.ID);
        }

        // A node opens expanded only when it got at least one block or child page.
        node.Expanded = node.Items.Count > 0;
    }

    /// <summary>
    /// For each reflected ContentArea property that exists by name on the content and has a value,
    /// passes every item with a non-empty link to AddBlockData, which drops items that are not
    /// blocks.
    /// </summary>
    private static void AddBlockDataToPage(List<TreeViewNode> nodes, IContent parentPage,
        List<PropertyInfo> contentAreaList)
    {
        foreach (var property in contentAreaList)
        {
            if (parentPage.Property.Contains(property.Name) && parentPage.Property[property.Name].Value is not null)
            {
                var contentArea = (ContentArea?)parentPage.Property[property.Name].Value;
                var items = contentArea?.Items;
                foreach (var item in items ?? Enumerable.Empty<ContentAreaItem>())
                {
                    if (!ContentReference.IsNullOrEmpty(item.ContentLink))
                    {
                        AddBlockData(nodes, parentPage, item.ContentLink);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gathers the distinct content fragments, keyed by content ID, across all the given
    /// properties, first occurrence winning, and only then adds them as block nodes. isList tells
    /// whether each property holds one XhtmlString or an IList of them.
    /// </summary>
    private static void AddBlockDataFromXHTMLStringToPage(List<TreeViewNode> nodes, IContent parentPage,
        List<PropertyData> xHTMLStringList, bool isList = false)
    {
        var contentFragmentList = new List<ContentFragment>();
        if (!isList)
        {
            foreach (var item in xHTMLStringList)
            {
                if (parentPage.Property.Contains(item.Name) && parentPage.Property[item.Name].Value is not null)
                {
                    var contentXHTMLLink = (XhtmlString)parentPage.Property[item.Name].Value;

                    if (contentXHTMLLink is { Fragments: not null } && contentXHTMLLink.Fragments.Any())
                    {
                        foreach (var fragment in contentXHTMLLink.Fragments.GetFilteredFragments())
                        {
                            // Skips fragments that are not content fragments, fragments with a
                            // null or empty link, and fragments whose content ID was already
                            // collected in this call.
                            if (fragment is not ContentFragment convertedFragment || convertedFragment.ContentLink is null
                                                                                  || convertedFragment.ContentLink
                                                                                  == ContentReference.EmptyReference
                                                                                  || contentFragmentList.Any(x
                                                                                      => x.ContentLink.ID ==
                                                                                         convertedFragment.ContentLink
                                                                                             .ID))
                            {
                                continue;
                            }

                            contentFragmentList.Add(convertedFragment);
                        }
                    }
                }
            }
        }
        else
        {
            foreach (var item in xHTMLStringList)
            {
                if (parentPage.Property.Contains(item.Name) && parentPage.Property[item.Name].Value is not null)
                {
                    // The list variant scans every XhtmlString in the list with the same filtering
                    // and de-duplication as the single-value branch above.
                    foreach (var contentXHTMLLink in
                             (IList<XhtmlString>)parentPage.Property[item.Name].Value)
                    {
                        if (contentXHTMLLink is { Fragments: not null } && contentXHTMLLink.Fragments.Any())
                        {
                            foreach (var fragment in contentXHTMLLink.Fragments.GetFilteredFragments())
                            {
                                if (fragment is not ContentFragment convertedFragment || convertedFragment.ContentLink is null
                                                                                      || convertedFragment.ContentLink
                                                                                      == ContentReference.EmptyReference
                                                                                      || contentFragmentList.Any(x
                                                                                          => x.ContentLink.ID ==
                                                                                             convertedFragment
                                                                                                 .ContentLink.ID))
                                {
                                    continue;
                                }

                                contentFragmentList.Add(convertedFragment);
                            }
                        }
                    }
                }
            }
        }

        // Adding after collection means de-duplication spans all properties passed in this call,
        // not just one property.
        foreach (var convertedFragment in contentFragmentList)
        {
            AddBlockData(nodes, parentPage, convertedFragment.ContentLink);
        }
    }

    /// <summary>
    /// Loads the linked content and adds it only if it is a block not already present in this list.
    /// Its own nested blocks are then added to the same list, not to its Items, so they become
    /// siblings whose Parent is the containing block's ID.
    /// </summary>
    private static void AddBlockData(List<TreeViewNode> nodes, IContent parentPage,
        ContentReference itemContentLink)
    {
        var contentData = _contentLoader.Get<IContent>(itemContentLink);
        if (contentData is not BlockData)
        {
            return;
        }

        // The duplicate check looks only at the list passed in, so a block used on two pages gets
        // a node under each page.
        if (nodes.Any(x => x.Id == itemContentLink.ID))
        {
            return;
        }

        // Unlike the page methods, this reflects on the runtime type itself rather than on its
        // base type.
        var blockProperties = contentData.GetType().GetProperties()
            ?.Where(property => property.PropertyType == typeof(ContentArea)).ToList();
        var xHTMLStringProperties = contentData.Property?.Where(property
            => property.PropertyValueType == typeof(XhtmlString)).ToList();
        var xHTMLStringListProperties =
            contentData.Property?.Where(property
                => property.PropertyValueType == typeof(IList<XhtmlString>)).ToList();
        var node = new TreeViewNode
        {
            Id = itemContentLink.ID,
            Parent = parentPage.ContentLink.ID,
            Text = contentData.Name + "(B)",
            ItemType = "Block",
            Items = []
        };
        // The node is added before recursing, so a block that references itself, directly or
        // through other blocks in this list, stops at the ID check above instead of looping.
        nodes.Add(node);
        if (blockProperties.Count > 0)
        {
            AddBlockDataToPage(nodes, contentData, blockProperties);
        }

        if (xHTMLStringProperties.Count > 0)
        {
            AddBlockDataFromXHTMLStringToPage(nodes, contentData, xHTMLStringProperties);
        }

        if (xHTMLStringListProperties.Count > 0)
        {
            AddBlockDataFromXHTMLStringToPage(nodes, contentData, xHTMLStringListProperties, true);
        }
    }

    /// <summary>
    /// Same walk as AddContentItemstoTreeNodes, but maxLevel drops by one per page level, and
    /// blocks and child pages are only loaded while maxLevel is above zero.
    /// </summary>
    private static void AddContentItemstoTreeNodesForTreelazyLoading(
        ContentReference page,
        List<TreeViewNode> nodes,
        int maxLevel,
        int? parent = null)
    {
        var parentPage = _contentLoader.Get<IContent>(page);
        var node = new TreeViewNode
        {
            Id = parentPage.ContentLink.ID,
            Parent = parent,
            Text = parentPage.Name,
            ItemType = "Page",
            Items = []
        };

        var blockProperties = parentPage.GetType()?.BaseType?.GetProperties()
            ?.Where(property => property.PropertyType == typeof(ContentArea)).ToList();
        var xHTMLStringProperties = parentPage.Property?.Where(property
            => property.PropertyValueType == typeof(XhtmlString)).ToList();
        var xHTMLStringListProperties =
            parentPage.Property?.Where(property
                => property.PropertyValueType == typeof(IList<XhtmlString>)).ToList();
        // HasChildren here reflects the shape of the page type: any ContentArea or XhtmlString
        // property sets it, even when empty. List-of-XhtmlString properties are not counted for
        // the flag.
        if (blockProperties?.Count > 0 || xHTMLStringProperties?.Count > 0)
        {
            node.HasChildren = true;
        }

        nodes.Add(node);
        if (blockProperties?.Count > 0 && maxLevel > 0)
        {
            AddBlockDataToPage(node.Items, parentPage, blockProperties);
        }

        if (xHTMLStringProperties?.Count > 0 && maxLevel > 0)
        {
            AddBlockDataFromXHTMLStringToPage(node.Items, parentPage, xHTMLStringProperties);
        }

        if (xHTMLStringListProperties?.Count > 0 && maxLevel > 0)
        {
            AddBlockDataFromXHTMLStringToPage(node.Items, parentPage, xHTMLStringListProperties, true);
        }

        var pageBlockdata = GetPageChildrenList(page);
        // Child pages also set the flag, so pages below the depth limit still show as expandable.
        if (pageBlockdata.Any() && !node.HasChildren)
        {
            node.HasChildren = true;
        }

        if (maxLevel > 0)
        {
            foreach (var pageData in pageBlockdata)
            {
                AddContentItemstoTreeNodesForTreelazyLoading(pageData.ContentLink, node.Items, maxLevel - 1, page.ID);
                // Set after each child is added, so it ends true as soon as one child page exists.
                node.Expanded = node.Items.Count > 0;
            }
        }
    }

    /// <summary>
    /// Adds a block node for each block in the given ContentArea property of item, skipping IDs
    /// already in the list, with Parent set to itemContentLink. It then recurses into that block's
    /// own ContentArea properties with the block as the new parent.
    /// </summary>
    private static void AddChildBlockNodes(List<TreeViewNode> nodes, ContentReference itemContentLink, IContent? item, PropertyInfo blockProperty)
    {
        if (blockProperty is not { PropertyType: Type { } type } || type != typeof(ContentArea)
                                                                 || item?.Property == null || !item.Property.Contains(blockProperty.Name))
        {
            return;
        }

        if (item.Property[blockProperty.Name]?.Value is not ContentArea value)
        {
            return;
        }

        var items = value.Items;
        // The filter against existing node IDs is evaluated lazily, so a block added earlier in
        // this same loop is also excluded if it appears again.
        foreach (var contentAreaItem in items?.Where(item =>
                     !nodes.Any(x => x.Id == item.ContentLink.ID)) ?? Enumerable.Empty<ContentAreaItem>())
        {
            var contentData = _contentLoader.Get<IContent>(contentAreaItem.ContentLink);
            if (contentData is not BlockData)
            {
                continue;
            }

            nodes.Add(new TreeViewNode
            {
                Id = contentAreaItem.ContentLink.ID,
                Parent = itemContentLink.ID,
                Text = contentData.Name + "(B)",
                ItemType = "Block"
            });
            foreach (var blockProp in contentData.GetType().GetProperties()?.Where(p => p.PropertyType == typeof(ContentArea)))
            {
                AddChildBlockNodes(nodes, contentAreaItem.ContentLink, contentData, blockProp);
            }
        }
    }

    /// <summary>
    /// Lazy-load entry point: returns the child pages of the given content as nodes, followed by
    /// the blocks that content itself holds.
    /// </summary>
    public static List<TreeViewNode> GetChildNodes(int parentId)
    {
        var parent = _contentLoader.Get<IContent>(new ContentReference(parentId));
        var nodes = new List<TreeViewNode>();
        if (parent != null)
        {
            AddOnlyChildContentItems(parent, nodes);
        }

        return nodes;
    }

    private static void AddOnlyChildContentItems(
        IContent parent,
        List<TreeViewNode> nodes)
    {
        // For each child page, HasChildren is true when it has child pages or at least one block,
        // whether in a content area or in a rich-text fragment. Each search stops at the first
        // block found.
        foreach (var pageData in _contentLoader.GetChildren<PageData>(parent.ContentLink))
        {
            var parentPage = _contentLoader.Get<IContent>(new ContentReference(pageData.ContentLink.ID));
            var pageBlockData = _contentLoader.GetChildren<PageData>(parentPage.ContentLink);
            // Here content areas are found by the runtime value of each property, not by
            // reflecting on the type as the other methods do.
            var propertiesWithBlockCollections = pageData.Property
                .Where(prop => prop.Value is ContentArea).ToList();
            var hasBlockData = false;
            foreach (var property in propertiesWithBlockCollections)
            {
                if (hasBlockData)
                {
                    break;
                }

                if (property.Value is not ContentArea contentArea)
                {
                    continue;
                }

                foreach (var item in contentArea.Items)
                {
                    var contentData = _contentLoader.Get<IContent>(item.ContentLink);
                    if (contentData is not BlockData)
                    {
                        continue;
                    }

                    hasBlockData = true;
                    break;
                }
            }

            // Rich text is scanned only when no content area produced a block.
            if (!hasBlockData)
            {
                var xhtmlStringProperties = pageData.Property
                    .Where(prop => prop.Value is XhtmlString).ToList();

                foreach (var property in xhtmlStringProperties)
                {
                    if (hasBlockData)
                    {
                        break;
                    }

                    if (property.Value is not XhtmlString xhtmlString)
                    {
                        continue;
                    }

                    if (xhtmlString is not { Fragments: not null } || !xhtmlString.Fragments.Any())
                    {
                        continue;
                    }

                    foreach (var fragment in xhtmlString.Fragments.GetFilteredFragments())
                    {
                        if (fragment is not ContentFragment convertedFragment ||
                            convertedFragment.ContentLink is null ||
                            convertedFragment.ContentLink == ContentReference.EmptyReference)
                        {
                            continue;
                        }

                        var contentData = _contentLoader.Get<IContent>(convertedFragment.ContentLink);
                        if (contentData is not BlockData)
                        {
                            continue;
                        }

                        hasBlockData = true;
                        break;
                    }
                }
            }

            var node = new TreeViewNode
            {
                Id = pageData.ContentLink.ID,
                Parent = parent.ContentLink.ID,
                Text = pageData.Name,
                ItemType = "Page",
                HasChildren = pageBlockData.Any() || hasBlockData,
                Items = []
            };
            nodes.Add(node);
        }

        // The parent's own blocks are appended after its child pages, with Parent set to the
        // parent's ID through AddBlockData.
        AddBlocksWithinParent(nodes, parent);
    }

    private static void AddBlocksWithinParent(List<TreeViewNode> nodes, IContent parent)
    {
        var blockProperties = parent.GetType()?.BaseType?.GetProperties()
            ?.Where(property => property.PropertyType == typeof(ContentArea)).ToList();
        var xHTMLStringProperties = parent.Property?.Where(property
            => property.PropertyValueType == typeof(XhtmlString)).ToList();
        var xHTMLStringListProperties =
            parent.Property?.Where(property
                => property.PropertyValueType == typeof(IList<XhtmlString>)).ToList();
        if (blockProperties?.Count > 0)
        {
            AddBlockDataToPage(nodes, parent, blockProperties);
        }

        if (xHTMLStringProperties?.Count > 0)
        {
            AddBlockDataFromXHTMLStringToPage(nodes, parent, xHTMLStringProperties);
        }

        if (xHTMLStringListProperties?.Count > 0)
        {
            AddBlockDataFromXHTMLStringToPage(nodes, parent, xHTMLStringListProperties, true);
        }
    }

    private static IEnumerable<IContent> GetPageChildrenList(ContentReference CurrentPage)
    {
        // Leaves out the recycle bin, identified by its page type name, so trashed content never
        // shows in the tree.
        return _contentLoader.GetChildren<PageData>(CurrentPage)
            .Where(child => child.PageTypeName != "SysRecycleBin");
    }

    /// <summary>
    /// Writes one XML file for the content ID into the upload folder and returns only the file
    /// name, for example "SDL_TRANSLATE_42_&lt;timestamp&gt;.xml". UploadFileToLC expects that bare
    /// name and adds the folder itself. Names differ per ID and per second.
    /// </summary>
    public string CreateXMLFile(int pageblockID, IEnumerable<PropertyData> finalProperties, string blockName = "",
        bool isCDATAEnabled = true, bool isPageNameConfigurationEnabled = true)
    {
        if (!Directory.Exists(folderPathUpload))
        {
            Directory.CreateDirectory(folderPathUpload);
        }

        // Path.Combine with a single argument returns it unchanged; the full path is formed by
        // concatenation below.
        var fileName = Path.Combine(
            $@"SDL_TRANSLATE_{pageblockID}_{DateTime.Now:yyyy-MM-dd_HH_mm_ss}.xml");
        using (var writer = XmlWriter.Create(folderPathUpload + fileName))
        {
            writer.WriteStartElement("articles");
            writer.WriteStartElement("article");
            writer.WriteAttributeString("isCDATAEnabled", isCDATAEnabled.ToString());
            writer.WriteStartElement("id", pageblockID.ToString());
            writer.WriteStartElement("fields");
            // Partitions the properties: language-specific block values first, then generic
            // PropertyCollection`1 properties, then LinkItem, LinkItemCollection,
            // LinkDataCollection and LinkData values. Whatever is left is the basic group. These
            // queries are deferred, so each Except chain is re-evaluated whenever it is
            // enumerated.
            var blockCollectionforLCI = finalProperties.Where(x => x.Value is BlockData && x.IsLanguageSpecific);
            finalProperties = finalProperties.Except(blockCollectionforLCI);
            var propertiesOtherThanBasicTypeforLCI =
                finalProperties.Where(x => x.GetOriginalType().Name.Equals("PropertyCollection`1", StringComparison.Ordinal)).ToList();
            finalProperties = finalProperties.Except(propertiesOtherThanBasicTypeforLCI);
            // Of the collection properties, keeps only those whose generic argument type name is
            // not in typesNotToTranslate. From these the XhtmlString lists and the block lists are
            // picked out below.
            var propertiesOtherThanBasicType = propertiesOtherThanBasicTypeforLCI.Where(x => x.GetOriginalType().Name.Equals("PropertyCollection`1", StringComparison.Ordinal)
                                                                                            && !DataConstant.typesNotToTranslate.Contains(x.GetType().GetGenericArguments().Single().Name)).ToList();
            var propertyStringCollectionListforLCI =
                propertiesOtherThanBasicType.Where(x =>
                    x.Value is IEnumerable<XhtmlString> || x.Value is IList<XhtmlString>).ToList();
            var blockCollectionList =
                propertiesOtherThanBasicType.Where(x =>
                    x.Value is IEnumerable<BlockData>).ToList();
            var propertyLinkList = finalProperties.Where(x => x.Value is LinkItem);
            finalProperties = finalProperties.Except(propertyLinkList);
            var propertyLinkCollectionList =
                finalProperties.Where(x => x.Value is LinkItemCollection);
            finalProperties = finalProperties.Except(propertyLinkCollectionList);
            var propertyGetaGenericLinkCollectionList =
                finalProperties.Where(x => x.Value is LinkDataCollection);
            finalProperties = finalProperties.Except(propertyGetaGenericLinkCollectionList);
            var propertyGetaGenericLink =
                finalProperties.Where(x => x.Value is LinkData);
            finalProperties = finalProperties.Except(propertyGetaGenericLink);

            var basicFinalProperties = finalProperties;
            // Basic properties whose original type carries an attribute named
            // RWSCustomerPropertyAttribute, matched by name, are handed to the registered
            // exporters instead of the generic writer.
            var propertiesWithCustomRWSAttribute = basicFinalProperties
                .Where(p => p.GetOriginalType().CustomAttributes
                    .Any(attr => attr.AttributeType.Name == "RWSCustomerPropertyAttribute")).ToList();

            basicFinalProperties = basicFinalProperties.Except(propertiesWithCustomRWSAttribute);


            // The order of the sections is customer properties, Name, basic properties,
            // XhtmlString lists, RWSCustomProperty blocks, RWSCustomListProperty block lists, then
            // the four link kinds. PrepareTranslationDictionary parses by these element names.
            WriteRWSCustomerPropertiesToXML(propertiesWithCustomRWSAttribute, writer, isCDATAEnabled);
            if (!blockName.IsNullOrEmpty())
            {
                WriteXMLElement(writer, "Name", blockName, isCDATAEnabled);
            }

            if (basicFinalProperties != null && basicFinalProperties.Count() > 0)
            {
                PrepareXMLForBasicProperties(writer, basicFinalProperties, isCDATAEnabled,
                    isPageNameConfigurationEnabled);
            }

            if (propertyStringCollectionListforLCI != null)
            {
                foreach (var items in propertyStringCollectionListforLCI)
                {
                    if (items == null || items.Value == null)
                    {
                        continue;
                    }

                    // Entries are joined with "--" and split back on it by PrepareAndGetXhtmlList.
                    // For example, "<p>A</p>" and "<p>B</p>" become "<p>A</p>--<p>B</p>", so an
                    // entry whose own text contains "--" comes back as more than one entry.
                    var text = string.Join("--", (IList<XhtmlString>)items.Value);
                    WriteXMLElement(writer, items.Name, text, isCDATAEnabled);
                }
            }

            var writtenCustomBlockProps = false;
            var propertySizeBlocks = 0;
            // All language-specific blocks share one RWSCustomProperty wrapper. It is opened on
            // the first block and closed once the counter equals the count, so no wrapper is
            // written when there are none.
            foreach (var items in blockCollectionforLCI)
            {
                propertySizeBlocks += 1;
                if (!writtenCustomBlockProps)
                {
                    writer.WriteStartElement("RWSCustomProperty");
                    writtenCustomBlockProps = true;
                }

                // Count 0 means no id attribute; the import side keys these blocks as
                // RWSCustomProperty|property|field.
                WriteChildPropertiesToXMLFile(writer, items.Value as BlockData, items.Name, 0,
                    isCDATAEnabled);

                if (blockCollectionforLCI.Count() == propertySizeBlocks)
                {
                    writer.WriteEndElement();
                }
            }

            var writtenblockcollectionprop = false;
            var propertyblockcollectionSize = 0;
            if (blockCollectionList != null)
            {
                // Every block of every collection goes into one RWSCustomListProperty wrapper.
                // Each block is an element named after its property, with a 1-based id within its
                // own collection: a "Cards" list of two blocks gives Cards id="1" and Cards
                // id="2".
                foreach (var items in blockCollectionList)
                {
                    propertyblockcollectionSize += 1;
                    if (!writtenblockcollectionprop)
                    {
                        writer.WriteStartElement("RWSCustomListProperty");
                        writtenblockcollectionprop = true;
                    }

                    var blockDataList = (IEnumerable<BlockData>)items.Value;

                    var childProperty = 0;
                    if (blockDataList != null)
                    {
                        foreach (var blockData in blockDataList)
                        {
                            childProperty += 1;
                            WriteChildPropertiesToXMLFile(writer, blockData, items.Name, childProperty,
                                isCDATAEnabled);
                        }
                    }

                    if (blockCollectionList.Count() == propertyblockcollectionSize)
                    {
                        writer.WriteEndElement();
                    }
                }
            }

            if (propertyLinkList != null && propertyLinkList.Count() > 0)
            {
                PrepareXMLForLinkItemProperties(writer, propertyLinkList, isCDATAEnabled);
            }

            if (propertyLinkCollectionList != null && propertyLinkCollectionList.Count() > 0)
            {
                PrepareXMLForLinkItemCollectionProperties(writer, propertyLinkCollectionList, isCDATAEnabled);
            }

            if (propertyGetaGenericLinkCollectionList != null &&
                propertyGetaGenericLinkCollectionList.Count() > 0)
            {
                PrepareXMLForGetaGenericListProperties(writer, propertyGetaGenericLinkCollectionList, isCDATAEnabled);
            }

            if (propertyGetaGenericLink != null && propertyGetaGenericLink.Count() > 0)
            {
                PrepareXMLForGetaGenericItemProperties(writer, propertyGetaGenericLink, isCDATAEnabled);
            }

            // Closes the element opened last. Disposing the writer at the end of the using block
            // closes the remaining open elements and writes the file.
            writer.WriteEndElement();
            writer.Flush();
        }

        return fileName;
    }

    /// <summary>
    ///     This method writes the RWSCustomer properties to the XML file.
    ///     A RWSCustomerProperty is a property that is not of a basic type, but a custom type that hasn't been implemented by
    ///     RWS in CreateXML().
    ///     The first matching IRWSXmlExport implementation transforms the value of the property.
    /// </summary>
    /// <param name="rwsCustomerProperties"></param>
    /// <param name="writer"></param>
    /// <param name="isCDATAEnabled"></param>
    public void WriteRWSCustomerPropertiesToXML(IEnumerable<PropertyData> rwsCustomerProperties, XmlWriter writer, bool isCDATAEnabled = false)
    {
        // For each property, the first registered exporter whose IsMatch accepts it does the work,
        // so registration order decides which exporter wins. Properties with no matching exporter
        // or with a null value are skipped.
        foreach (var customProperty in rwsCustomerProperties)
        {
            var rwsCustomerTransformer =
                _rwsCustomerPropertyExporters.FirstOrDefault(x => x.IsMatch(customProperty));

            if (rwsCustomerTransformer == null)
            {
                continue;
            }

            var value = customProperty?.Value;
            if (value == null)
            {
                continue;
            }

            var transformedProperty = rwsCustomerTransformer.TransformProperty(customProperty, out var type);

            writer.WriteStartElement("RWSCustomerCustomProperty");
            writer.WriteStartElement(customProperty.Name);
            // Records the full type name so the import side can resolve it with
            // GetTypeFromPropertyName and choose an IRWSXmlImport implementation.
            writer.WriteAttributeString("propertyType", type.FullName);

            foreach (var keyValuePair in transformedProperty)
            {
                if (keyValuePair.Value is IEnumerable)
                {
                    // Enumerable values such as dictionaries and lists of dictionaries get an
                    // element named after the key, and RecursiveXmlWrite fills it.
                    writer.WriteStartElement(keyValuePair.Key);
                    RecursiveXmlWrite(writer, keyValuePair.Value, isCDATAEnabled);
                    writer.WriteEndElement();
                    continue;
                }

                if (keyValuePair.Value is not string propertyValue)
                {
                    continue;
                }

                WriteXMLElement(writer, keyValuePair.Key, propertyValue, isCDATAEnabled);
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Writes dictionaries to XML, can also be used for nested collections.
    /// Each dictionary/collection should be indexed by a string property.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="objectForWriting"></param>
    /// <param name="isCDATAEnabled"></param>
    private void RecursiveXmlWrite(XmlWriter writer, object objectForWriting, bool isCDATAEnabled = false)
    {
        // Dispatches on the exact runtime type, checked in this order. A value of any other type
        // writes nothing.
        if (objectForWriting is Dictionary<string, object> dictOfObjects)
        {
            WriteDynamicDictionaryToXml(writer, dictOfObjects, isCDATAEnabled);
            return;
        }

        if (objectForWriting is List<Dictionary<string, object>> listOfDictionariesOfObjects)
        {
            foreach (var dictionary in listOfDictionariesOfObjects)
            {
                WriteDynamicDictionaryToXml(writer, dictionary, isCDATAEnabled);
            }

            return;
        }

        if (objectForWriting is List<Dictionary<string, string>> listOfDictionariesOfStrings)
        {
            foreach (var dictionary in listOfDictionariesOfStrings)
            {
                WriteStringDictionaryToXml(writer, dictionary, isCDATAEnabled);
            }

            return;
        }

        if (objectForWriting is Dictionary<string, string> dictionaryOfStrings)
        {
            WriteStringDictionaryToXml(writer, dictionaryOfStrings, isCDATAEnabled);
            return;
        }

        if (objectForWriting is CustomPropertyToken customProperty)
        {
            WriteCustomPropertyValueToXml(writer, customProperty, isCDATAEnabled);
        }
    }

    /// <summary>
    /// Writes a dictionary of type Dictionary of (string,object) where the string is the keys,
    /// use recursiveXmlWrite() to write object values that can vary
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="dictionaryForWriting"></param>
    private void WriteDynamicDictionaryToXml(XmlWriter writer, Dictionary<string, object> dictionaryForWriting, bool isCDATAEnabled = false)
    {
        // Strings become elements; nested dictionaries, lists and tokens are wrapped in an element
        // named after the key. A value of any other type is dropped without output.
        foreach (var dictionaryKeyValuePair in dictionaryForWriting)
        {
            if (dictionaryKeyValuePair.Value is string textForWriting)
            {
                WriteXMLElement(writer, dictionaryKeyValuePair.Key, textForWriting, isCDATAEnabled);
                continue;
            }

            if (dictionaryKeyValuePair.Value is Dictionary<string, object> dictionaryForWriting2)
            {
                writer.WriteStartElement(dictionaryKeyValuePair.Key);
                WriteDynamicDictionaryToXml(writer, dictionaryForWriting2, isCDATAEnabled);
                writer.WriteEndElement();
                continue;
            }

            if (dictionaryKeyValuePair.Value is List<Dictionary<string, object>> nestedListForDictionaryForWriting)
            {
                writer.WriteStartElement(dictionaryKeyValuePair.Key);
                RecursiveXmlWrite(writer, nestedListForDictionaryForWriting, isCDATAEnabled);
                writer.WriteEndElement();
                continue;
            }

            if (dictionaryKeyValuePair.Value is List<Dictionary<string, string>>
                nestedListOfStringPairDictionariesForWriting)
            {
                writer.WriteStartElement(dictionaryKeyValuePair.Key);
                RecursiveXmlWrite(writer, nestedListOfStringPairDictionariesForWriting, isCDATAEnabled);
                writer.WriteEndElement();
                continue;
            }

            if (dictionaryKeyValuePair.Value is Dictionary<string, string> stringPairDictionary)
            {
                writer.WriteStartElement(dictionaryKeyValuePair.Key);
                RecursiveXmlWrite(writer, stringPairDictionary, isCDATAEnabled);
                writer.WriteEndElement();
                continue;
            }

            if (dictionaryKeyValuePair.Value is CustomPropertyToken customProperty)
            {
                writer.WriteStartElement(dictionaryKeyValuePair.Key);
                WriteCustomPropertyValueToXml(writer, customProperty, isCDATAEnabled);
                writer.WriteEndElement();
            }
        }
    }
    
    /// <summary>
    /// Writes custom property token value to XML as either a CDATA or as text.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="customPropertyTokenForWriting"></param>
    /// <param name="isCDATAEnabled"></param>
    private static void WriteCustomPropertyValueToXml(XmlWriter writer, CustomPropertyToken customPropertyTokenForWriting, bool isCDATAEnabled = false)
    {
        // The attribute appears only when the token is not translatable, so its absence means
        // translatable. This must run right after the element is opened, since attributes cannot
        // follow content.
        if (!customPropertyTokenForWriting.IsTranslatable)
        {
            writer.WriteAttributeString("IsTranslatable", customPropertyTokenForWriting.IsTranslatable.ToString());
        }

        if (isCDATAEnabled)
        {
            writer.WriteCData(SanitizeTextValue(customPropertyTokenForWriting.Value));
        }
        else
        {
            writer.WriteValue(SanitizeTextValue(customPropertyTokenForWriting.Value));
        }
    }

    private void WriteStringDictionaryToXml(XmlWriter writer, Dictionary<string, string> dictionaryForWriting, bool isCDATAEnabled = false)
    {
        foreach (var keyValuePair in dictionaryForWriting)
        {
            WriteXMLElement(writer, keyValuePair.Key, keyValuePair.Value, isCDATAEnabled);
        }
    }

    /// <summary>
    /// Reverses the dictionary writer. A child holding only text or CDATA becomes an HTML-decoded
    /// string, and a child with element content becomes a nested dictionary. Empty elements are
    /// skipped and attributes such as IsTranslatable are ignored. For example, a CDATA of "Hi
    /// &amp;amp; bye" is stored as "Hi &amp; bye".
    /// </summary>
    private static Dictionary<string, object?> ConvertXmlNodeToDictionary(XmlNode node)
    {
        Dictionary<string, object?> fieldDictionary = [];
        foreach (XmlNode childNode in node.ChildNodes)
        {
            if (!childNode.HasChildNodes)
            {
                continue;
            }

            var isCDATA = true;
            foreach (XmlNode subChildNode in childNode.ChildNodes)
            {
                if (subChildNode.NodeType != XmlNodeType.Text && subChildNode.NodeType != XmlNodeType.CDATA)
                {
                    isCDATA = false;
                }
            }

            if (isCDATA)
            {
                AddField(fieldDictionary, childNode.Name, WebUtility.HtmlDecode(childNode.InnerText));
            }
            else
            {
                AddField(fieldDictionary, childNode.Name, ConvertXmlNodeToDictionary(childNode));
            }
        }

        return fieldDictionary;
    }

    /// <summary>
    /// Sibling elements with one name, as a list of dictionaries is written, keep all their values
    /// in a list under that name.
    /// </summary>
    private static void AddField(Dictionary<string, object?> fieldDictionary, string name, object? value)
    {
        // The first "Item" is stored as-is, the second turns the entry into a list of both values,
        // and the third is appended to that list. Values here are only strings or dictionaries, so
        // an existing list can only have come from this method.
        if (!fieldDictionary.TryGetValue(name, out var existing))
        {
            fieldDictionary.Add(name, value);
        }
        else if (existing is List<object?> values)
        {
            values.Add(value);
        }
        else
        {
            fieldDictionary[name] = new List<object?> { existing, value };
        }
    }
    /// <summary>
    /// Gets any type and assembly based upon a string of type inlcuding assembly name
    /// </summary>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    public static Type GetTypeFromPropertyName(string propertyName)
    {
        if (string.IsNullOrWhiteSpace(propertyName))
        {
            return null;
        }
        // First tries the assembly-qualified form, taking the text before the first dot as the
        // assembly name: "MySite.Models.Card" becomes "MySite.Models.Card,MySite".
        var sectionUpToDot = propertyName.Split(".",StringSplitOptions.None)[0];

        if (Type.GetType(propertyName + "," + sectionUpToDot) is { } type)
        {
            return type;
        }
        //assembly not harcoaded so this is why we use a for loop
        foreach (var asmbly in AppDomain.CurrentDomain.GetAssemblies())
        {
            type = asmbly.GetType(propertyName);
            if (type != null)
            {
                return type;
            }
        }
        return null;
    }
    /// <summary>
    /// Writes a property only if it is language-specific, its name is not in keysNotToTranslate,
    /// its original type name is not in typesNotToTranslate and its value is not a block. When the
    /// flag, passed as isPageNameConfigurationEnabled, is true, PageName is left out as well.
    /// </summary>
    private void PrepareXMLForBasicProperties(XmlWriter writer,
        IEnumerable<PropertyData> basicfinalProperties, bool isCDATAEnabled, bool isPageAndDisabledFromConfig)
    {
        foreach (var items in basicfinalProperties)
        {
            var typeName = items.GetOriginalType().Name;
            if (items.IsLanguageSpecific &&
                !DataConstant.keysNotToTranslate.Contains(items.Name) &&
                !DataConstant.typesNotToTranslate.Contains(typeName) && items.Value is not BlockData)
            {
                if (!isPageAndDisabledFromConfig || !items.Name.Equals("PageName"))
                {
                    WritePropertiesToXMLFile(writer, items, isCDATAEnabled);
                }
            }
        }
    }

    /// <summary>
    /// Writes each link as "Title|Text", joined with "--": two links give "T1|X1--T2|X2". An empty
    /// collection writes an element with an empty value.
    /// </summary>
    private static void PrepareXMLForLinkItemCollectionProperties(XmlWriter writer,
        IEnumerable<PropertyData> propertyLinkCollectionList, bool isCDATAEnabled)
    {
        foreach (var items in propertyLinkCollectionList)
        {
            if (items.Value == null)
            {
                continue;
            }

            var Name = items.Name;
            var Value = string.Empty;
            var totalCount = ((LinkItemCollection)items.Value).Count;
            var currentCount = 0;
            foreach (var linkItem in items.Value as LinkItemCollection)
            {
                currentCount += 1;

                if (currentCount == totalCount)
                {
                    Value = Value + linkItem.Title + "|" + linkItem.Text;
                }
                else
                {
                    Value = Value + linkItem.Title + "|" + linkItem.Text + "--";
                }
            }

            WriteXMLElement(writer, Name, Value, isCDATAEnabled);
        }
    }
    /// <summary>
    /// Writes "Title|Text" for each link, for example "Home|Go home". A null title or text
    /// contributes nothing to the string.
    /// </summary>
    private static void PrepareXMLForLinkItemProperties(XmlWriter writer,
        IEnumerable<PropertyData> LinkItemPropertyList, bool isCDATAEnabled)
    {
        foreach (var items in LinkItemPropertyList)
        {
            if (items.Value == null)
            {
                continue;
            }

            var linkItem = items.Value as LinkItem;
            var Value = linkItem.Title + "|" + linkItem.Text;
            WriteXMLElement(writer, items.Name, Value, isCDATAEnabled);
        }
    }

    /// <summary>
    /// Chooses the format by original type name: string lists are joined with "--", rich text uses
    /// its edit string so embedded content markup survives, and everything else uses ToString.
    /// Empty results write nothing.
    /// </summary>
    private void WritePropertiesToXMLFile(XmlWriter writer, PropertyData items, bool isCDATAEnabled)
    {
        try
        {
            var propertyType = items.GetOriginalType().Name;
            if (items != null && items.Value != null)
            {
                if (propertyType.Equals("PropertyStringList"))
                {
                    if (!string.IsNullOrEmpty(items.Value?.ToString()))
                    {
                        var text = string.Join("--", (IList<string>)items.Value);
                        WriteXMLElement(writer, items.Name, text, isCDATAEnabled);
                    }
                }
                else if (propertyType.Equals("PropertyXhtmlString"))
                {
                    var getDataStr = ((XhtmlString)items.Value).ToEditString();
                    if (!string.IsNullOrEmpty(getDataStr))
                    {
                        WriteXMLElement(writer, items.Name, getDataStr, isCDATAEnabled);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(items.Value?.ToString()))
                    {
                        WriteXMLElement(writer, items.Name, items.Value.ToString(), isCDATAEnabled);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _RWSCommonDBService.RWSLogErrorToDB(ex.StackTrace, "CreateXML", "WritePropertiesToXMLFile");
        }
    }

    private static string ReplaceHexadecimalSymbols(string txt)
    {
        var escapedHexString = "";
        var xmlRx = Regex.Replace(txt, escapedHexString, "", RegexOptions.Compiled);
        return xmlRx;
    }

    /// <summary>
    /// Writes one element per block, named after its property. Each inner property goes through
    /// WritePropertiesToXMLFile unless its name is excluded, its value's runtime type name is
    /// excluded or its value is itself a block, so only one level of block properties is exported.
    /// </summary>
    private void WriteChildPropertiesToXMLFile(XmlWriter writer, BlockData items, string propertyName, int count = 0,
        bool isCDATAEnabled = true)
    {
        writer.WriteStartElement(propertyName);
        if (count > 0)
        {
            writer.WriteAttributeString("id", count.ToString());
        }

        foreach (var innerData in items?.Property)
        {
            if (DataConstant.keysNotToTranslate.Contains(innerData.Name))
            {
                continue;
            }

            if (DataConstant.typesNotToTranslate.Contains(innerData?.Value?.GetType().Name) || innerData.Value is BlockData)
            {
                continue;
            }

            WritePropertiesToXMLFile(writer, innerData, isCDATAEnabled);
        }

        writer.WriteEndElement();
    }

    public async Task<SourceFile> UploadFileToLC(ISourceFileClient sourceFileClient, string fileName,
        string sourceLanguaeCode, string projectId)
    {
        // The stream stays open until the awaited upload finishes and is disposed when the method
        // returns.
        using var sourceStream = File.Open(folderPathUpload + fileName, FileMode.Open);
        var fileParameter = new FileParameter(sourceStream, fileName, "text/plain");
        // Registers the file as a translate-role source file in the given source language within
        // the project.
        var request = new SourceFileRequest
        {
            Name = fileName,
            Role = SourceFileRequestRole.Translate,
            Type = SourceFileRequestType.@default,
            Language = sourceLanguaeCode
        };
        return await sourceFileClient.AddSourceFileAsync(projectId, request, fileParameter).ConfigureAwait(false);
    }

    /// <summary>
    /// This method prepares the flat structured treenodes
    /// </summary>
    /// <param name="data"></param>
    /// <param name="parentName"></param>
    /// <returns></returns>
    public static List<TreeViewNodeSingleNode> FlattenNestedData(List<TreeViewNode> data, string parentName = null)
    {
        // Depth-first, each node before its children. ParentName is the Text of the enclosing
        // node, so it may carry the "(B)" suffix. It follows nesting in Items, not the Parent ID,
        // so nested blocks stored beside their container get the page's name.
        var flattenedNodes = new List<TreeViewNodeSingleNode>();

        foreach (var node in data)
        {
            var flattenedNode = new TreeViewNodeSingleNode
            {
                Id = node.Id,
                Parent = node.Parent,
                Text = node.Text,
                IsChecked = node.IsChecked,
                ParentName = parentName,
                ItemType = node.ItemType
            };
            flattenedNodes.Add(flattenedNode);
            if (node.Items != null && node.Items.Any())
            {
                flattenedNodes.AddRange(FlattenNestedData(node.Items, node.Text));
            }
        }

        return flattenedNodes;
    }

    /// <summary>
    /// Get the description from enum
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string GetDescriptionFromEnum(Enum value)
    {
        // Returns the Description attribute text when one is applied to the enum member, otherwise
        // the member name.
        var attributes =
            value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false) as
                DescriptionAttribute[];
        if (attributes != null && attributes.Any())
        {
            return attributes.SingleOrDefault().Description;
        }

        return value.ToString(); // when description attribute is not applied on any enum item.
    }

    /// <summary>
    /// This method extracts the substring at the given index from the key
    /// </summary>
    /// <param name="key"></param>
    /// <param name="index"></param>
    /// <param name="seperator"></param>
    /// <returns>the extracted substring or null (if fails) </returns>
    public string GetRWSSeparatorSubString(string key, int index, string seperator = "|")
    {
        // For example, "RWSCustomListProperty|Cards|2|Title" with index 2 gives "2". An index out
        // of range or a null key is logged and yields null.
        try
        {
            key = key.Split(new[] { seperator }, StringSplitOptions.None)[index];
            return key;
        }
        catch (Exception ex)
        {
            _RWSCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, "RWSCommonMethodService",
                "GetRWSSeparatorSubString");
            return null;
        }
    }

    public RWSSDLLanguageMapping TransformLanguagesListJson(List<Item> initialLanguages)
    {
        // Null or empty input returns null rather than an empty mapping.
        if (initialLanguages?.Count > 0)
        {
            var rWSSDLLanguageMapping = new RWSSDLLanguageMapping
            {
                Languages = []
            };
            // Groups by the part before the first hyphen, in order of first appearance: "en-US"
            // and "en-GB" form group "en". The group name is the first variant's English name cut
            // at "(" and trimmed, so "English (United States)" gives "English".
            var groupedData = initialLanguages
                .GroupBy(lang => lang.languageCode.Split('-')[0])
                .Select(group => new { LanguageCode = group.Key, Variants = group.ToList() });
            foreach (var group in groupedData)
            {
                var name = group.Variants.First().englishName.Split('(')[0].Trim();
                var language = new RWSLanguage
                {
                    Name = name,
                    LanguageCode = group.LanguageCode,
                    Variants = []
                };
                foreach (var variant in group.Variants)
                {
                    language.Variants.Add(new RWSVariant
                    {
                        VariantName = variant.englishName, VariantCode = variant.languageCode
                    });
                }

                rWSSDLLanguageMapping.Languages.Add(language);
            }

            return rWSSDLLanguageMapping;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// This method prepares dictionary based upon key (content element name) and value (content text)
    /// </summary>
    /// <param name="translatedArticleNodeValues"></param>
    /// <param name="node"></param>
    public void PrepareTranslationDictionary(Dictionary<string, string> translatedArticleNodeValues, XmlElement node)
    {
        // Adds the translated text of one top-level element to the dictionary. Elements named
        // image are ignored, and the wrapper elements below expand into composite keys.
        var key = node.Name;
        if (IsImageProperty(node))
        {
            return;
        }

        string value;
        if (node.Name.Equals("RWSCustomerCustomProperty", StringComparison.OrdinalIgnoreCase))
        {
            // Customer properties store whatever the matching importer returns, under the property
            // element's name. If the type attribute is missing or no importer matches, nothing is
            // stored.
            var customPropertyNode = node.FirstChild;
            var customerPropertyType = customPropertyNode.Attributes["propertyType"]?.Value;
            if (customerPropertyType == null)
            {
                return;
            }
            var customerPropertyTypeAsType = GetTypeFromPropertyName(customerPropertyType);

            var customPropertyImporter =
                _rwsCustomerPropertyImporters.FirstOrDefault(x => x.IsMatch(customerPropertyTypeAsType));
            if (customPropertyImporter == null)
            {
                return;
            }
            var importedNodeData = ConvertXmlNodeToDictionary(customPropertyNode);
            var result = customPropertyImporter.InterpretImportedProperty(importedNodeData);
            translatedArticleNodeValues.Add(customPropertyNode.Name, result);
            return;
        }

        if (node.Name.Equals("RWSCustomProperty", StringComparison.OrdinalIgnoreCase))
        {
            // Each field of each block becomes one entry keyed like
            // "RWSCustomProperty|Hero|Heading". Add throws if the same key arrives twice.
            foreach (XmlElement childNode in node.ChildNodes)
            {
                foreach (XmlElement nestedNode in childNode)
                {
                    key =
                        $"{"RWSCustomProperty"}{"|"}{childNode.Name}{"|"}{nestedNode.Name}";
                    value = FormatText(nestedNode);
                    translatedArticleNodeValues.Add(key, value);
                }
            }

            return;
        }

        if (node.Name.Equals("RWSCustomListProperty", StringComparison.OrdinalIgnoreCase))
        {
            // The block's position from the export's id attribute goes into the key, for example
            // "RWSCustomListProperty|Cards|2|Title".
            foreach (XmlElement childNode in node.ChildNodes)
            {
                foreach (var nestedNode in childNode)
                {
                    var id = childNode.GetAttribute("id");
                    var nestNodeFormatted = (XmlElement)nestedNode;
                    key =
                        $"{"RWSCustomListProperty"}{"|"}{childNode.Name}{"|"}{id}{"|"}{nestNodeFormatted.Name}";
                    value =
                        FormatText(nestNodeFormatted);
                    translatedArticleNodeValues.Add(key, value);
                }
            }

            return;
        }

        // For ordinary elements the first value for a key wins and empty values are not stored.
        value = FormatText(node);

        if (!string.IsNullOrEmpty(value) && !translatedArticleNodeValues.ContainsKey(key))
        {
            translatedArticleNodeValues.Add(key, value);
        }
    }

    private static bool IsImageProperty(XmlElement node)
    {
        return node.Name.Trim().Equals("image", StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsRootPage(IContent type)
    {
        // The root page is recognised by its page type name, ignoring case.
        return type is PageData type1 && type1.PageTypeName.Equals("SysRoot", StringComparison.OrdinalIgnoreCase) &&
               type is not BlockData;
    }

    /// <summary>
    /// Names in keysNotToTranslate yield an empty string. Otherwise each entry of
    /// escapeSpecialCharactersDictionary is replaced in its enumeration order, and the result is
    /// HTML-decoded.
    /// </summary>
    public static string FormatText(XmlElement node)
    {
        var value = node.InnerText;
        if (DataConstant.keysNotToTranslate.Contains(node.Name))
        {
            return string.Empty;
        }

        foreach (var item in DataConstant.escapeSpecialCharactersDictionary)
        {
            if (value.Contains(item.Key))
            {
                value = value.Replace(item.Key, item.Value);
            }
        }

        value = HttpUtility.HtmlDecode(value);

        return value;
    }

    public string[] GetMappedLanguage(string cultureCode)
    {
        try
        {
            if (!string.IsNullOrEmpty(cultureCode))
            {
                // Matches the mapping by language-cloud code, ignoring case. A comma-separated
                // target such as "en,en-GB" becomes ["en","en-GB"], with parts not trimmed. A
                // missing mapping raises an exception that the catch turns into an empty array.
                var result = _RWSCommonDBService.GetLanguageMappingConfigurations().Where(x =>
                        x.RWSLanguageCode.Equals(cultureCode, StringComparison.OrdinalIgnoreCase)).FirstOrDefault()
                    .EpiLanguageCode;
                if (result.Contains(','))
                {
                    return result.Split(',');
                }

                return [result];
            }

            // An empty culture code is logged and yields an empty array, as does any failure
            // below.
            _RWSCommonDBService.RWSLogErrorToDB("As no mapping exist for {cultureCode} that's why picking default",
                "LorreRelJob", "GetMappedLanguage");
            return Array.Empty<string>();
        }
        catch (Exception ex)
        {
            var errorMessage = "LorreRel, Error message :  " + ex.StackTrace;
            _RWSCommonDBService.RWSLogErrorToDB(errorMessage, "LorreRelJob", "GetMappedLanguage");
            return Array.Empty<string>();
        }
    }

    public XmlDocument ReadXMLFile(string filename, string _folderPath)
    {
        try
        {
            // The name is given without extension and ".xml" is appended here, unlike the name
            // CreateXMLFile returns, which already has it.
            var data = _folderPath + filename + ".xml";
            var xmlDoc = new XmlDocument();
            string fileData;
            // Reads the whole file as UTF-8 before parsing. A missing file or malformed XML is
            // logged in the catch and the method returns null.
            using (var sr = new StreamReader(data, Encoding.UTF8))
            {
                fileData = sr.ReadToEnd();
            }

            xmlDoc.LoadXml(fileData);
            if (xmlDoc == null)
            {
                _RWSCommonDBService.RWSLogErrorToDB(
                    "Unable to read file or there is no content in file " + filename + ".xml", "LorreRelJob",
                    "ReadXMLFile failed");
            }

            return xmlDoc;
        }
        catch (Exception ex)
        {
            var errorMessage = "LorreRel, Error message :  " + ex.StackTrace;
            _RWSCommonDBService.RWSLogErrorToDB(errorMessage, "LorreRelJob", "ReadXMLFile failed");
            return null;
        }
    }

    public static List<XhtmlString> PrepareAndGetXhtmlList(KeyValuePair<string, string> property)
    {
        // Inverse of the "--" join used on export: "<p>A</p>--<p>B</p>" gives two XhtmlStrings,
        // and an empty value gives one empty XhtmlString.
        var xhtmlSeparatedString = new List<string>(property.Value.Split($"--"));
        var result = new List<XhtmlString>();
        foreach (var item in xhtmlSeparatedString)
        {
            result.Add(new XhtmlString(item));
        }

        return result;
    }

    public static bool IsNonTranslatableType(IContent type)
    {
        // True for content that is neither a page nor a block, and for media.
        return type is not PageData && type is not BlockData || type is MediaData;
    }

    private static void WriteXMLElement(XmlWriter writer, string elementName, string elementValue, bool isCDATAEnabled = false)
    {
        // Both branches sanitize the text. CDATA keeps markup as written, while WriteElementString
        // escapes it.
        if (isCDATAEnabled)
        {
            writer.WriteStartElement(elementName);
            writer.WriteCData(SanitizeTextValue(elementValue));
            writer.WriteEndElement();
        }
        else
        {
            writer.WriteElementString(elementName, SanitizeTextValue(elementValue));
        }
    }

    private static string SanitizeTextValue(string text)
    {
        // Null or empty text is returned as is.
        return !string.IsNullOrEmpty(text) ? ReplaceHexadecimalSymbols(text) : text;
    }

    public bool TranslateAndSave(int targetPageId, string srcCulture, string tgtCulture,
        Dictionary<string, string> translatedArticleNodeValues)
    {
        try
        {
            // Only a configured "Publish" publishes; any other value forces a new version and
            // makes it the current one.
            var action = translationActionType.Equals("Publish", StringComparison.OrdinalIgnoreCase)
                ? SaveAction.Publish
                : SaveAction.ForceNewVersion | SaveAction.ForceCurrentVersion;
            var targetCultureName = new CultureInfo(tgtCulture);
            var contentReference = new ContentReference(targetPageId);
           
            var targetpage = _contentRepository.Get<IContent>(contentReference);
            // The root page and content that is neither a page nor a block are logged and reported
            // as handled with true.
            if (IsRootPage(targetpage) || IsNonTranslatableType(targetpage))
            {
                _RWSCommonDBService.RWSLogErrorToDB($"Non translatable type,Target Page id is {targetPageId}",
                    "LorreRelJob", "TranslateAndSavePage");

                return true;
            }

            // The source culture is taken from the language branch the content was loaded in.
            var sourceCultureName = new CultureInfo(targetpage.LanguageBranch());

            var targetPageTranslationContent = _contentRepository.Get<IContent>(contentReference, sourceCultureName);
            IContent targetNewTranslationContentVersion = null;
            if (targetPageTranslationContent != null)
            {
                // The guard above lets only pages and blocks reach here, so one case always
                // assigns the new language branch.
                switch (targetpage)
                {
                    case BlockData:
                        targetNewTranslationContentVersion =
                            _contentRepository.CreateLanguageBranch<IContent>(contentReference, targetCultureName);
                        break;
                    case PageData:
                        targetNewTranslationContentVersion =
                            _contentRepository.CreateLanguageBranch<PageData>(contentReference, targetCultureName);
                        break;
                }

                targetNewTranslationContentVersion.InitializeDefaultPropertyData(targetPageTranslationContent);

                // The name is copied from the source version only when the content link is
                // writable.
                if (!targetNewTranslationContentVersion.ContentLink.IsReadOnly)
                {
                    targetNewTranslationContentVersion.Name = targetPageTranslationContent.Name;
                }

                // With an empty dictionary the method logs and returns true without saving the new
                // branch. A null dictionary does not take this exit and is passed on.
                if (translatedArticleNodeValues?.Count == 0)
                {
                    _RWSCommonDBService.RWSLogErrorToDB(
                        $"Version for page/block having id:{targetPageId} is created," +
                        $"No translation needed for the page as it contains 0 item for translation",
                        "LorreRelJob", "TranslateAndSavePage");
                    return true;
                }

                // Pages and blocks share one save routine, distinguished by the "page" or "block"
                // argument.
                if (targetNewTranslationContentVersion is PageData)
                {
                    return TranslateAndSavePage(targetPageId, tgtCulture, translatedArticleNodeValues, action,
                        targetCultureName, contentReference, targetNewTranslationContentVersion, "page");
                }

                return TranslateAndSavePage(targetPageId, tgtCulture, translatedArticleNodeValues, action,
                    targetCultureName, contentReference, targetNewTranslationContentVersion, "block");
            }

            // A null source version is logged and reported as a failure with false.
            _RWSCommonDBService.RWSLogErrorToDB($"{"There is no Source page/block available with Id "} {targetPageId}",
                "LorreRelJob", "Translate And Save Method");
            return false;
        }
        catch (ContentNotFoundException)
        {
            _RWSCommonDBService.RWSLogErrorToDB("There is no Source page/block available with Id ", "LorreRelJob",
                "Translate And Save Method");
            return true;
        }
        catch (Exception exc)
        {
            var errorMessage = $"{"LorreRel"}, Error message :  {exc.StackTrace},{exc.Message}";
            _RWSCommonDBService.RWSLogErrorToDB($"{errorMessage},Page Id :{targetPageId} failed  for {tgtCulture}",
                "LorreRelJob", "Translate And Save Method");
            _logger.LogError("LorreRel, Error message :  " + exc.Message);
            return false;
        }
    }

    /// <summary>
    /// Same "Title|Text" format as LinkItem, applied to LinkData values.
    /// </summary>
    private static void PrepareXMLForGetaGenericItemProperties(XmlWriter writer,
        IEnumerable<PropertyData> linkItemPropertyList, bool isCDATAEnabled)
    {
        foreach (var items in linkItemPropertyList)
        {
            if (items.Value == null)
            {
                continue;
            }

            var linkItem = items.Value as LinkData;
            var Value = linkItem.Title + "|" + linkItem.Text;
            WriteXMLElement(writer, items.Name, Value, isCDATAEnabled);
        }
    }
}
