/*
 * Stand-in for the CMS's content types and property definitions. Typed content classes are
 * instantiated as Castle DynamicProxy subclasses whose virtual properties read and write the
 * instance's PropertyDataCollection, as the CMS does. Property definition types carry fixed ids;
 * src/Database/03_seed.sql holds the same ids in tblPropertyDefinitionType.
 */
using System.Reflection;
using Castle.DynamicProxy;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;
using EPiServer.SpecializedProperties;
using Geta.Optimizely.GenericLinks;
using LorreRel.SampleSite;
using Newtonsoft.Json.Linq;

namespace EPiServer.Core
{
    /// <summary>
    /// Gives each sample content type and property definition a computed id and builds typed
    /// content as Castle DynamicProxy subclasses filled from JSON, whereas the CMS reads these ids
    /// from its database. A content type's id is its position in Types plus one, so StandardPage
    /// gets 4. Its property definitions then get ids from 400 up: 400 for PageName, which here is a
    /// page's only built-in property, unlike the CMS's many, and 401 onward for the declared
    /// properties.
    /// </summary>
    public static class ContentTypes
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>Property definition types: (id, property data class).</summary>
        public static readonly IReadOnlyList<PropertyDefinitionType> DefinitionTypes = new List<PropertyDefinitionType>
        {
            new(1, typeof(PropertyBoolean)),
            new(2, typeof(PropertyNumber)),
            new(4, typeof(PropertyString)),
            new(5, typeof(PropertyLongString)),
            new(6, typeof(PropertyXhtmlString)),
            new(7, typeof(PropertyContentArea)),
            new(8, typeof(PropertyStringList)),
            new(9, typeof(PropertyLinkCollection)),
            new(10, typeof(PropertyCollection<XhtmlString>)),
            new(11, typeof(PropertyLinkDataCollection)),
            new(12, typeof(PropertyBlock<TeaserBlock>)),
            new(13, typeof(PropertyCollection<ListItemBlock>)),
        };

        /// <summary>Content types: the id is the position in this list plus one.</summary>
        public static readonly IReadOnlyList<Type> Types = new[]
        {
            typeof(SysRoot), typeof(SysRecycleBin), typeof(StartPage), typeof(StandardPage),
            typeof(TeaserBlock), typeof(ListItemBlock), typeof(TextBlock)
        };

        /// <summary>
        /// A type that is not in Types gives 0 here rather than an error.
        /// </summary>
        public static int GetContentTypeId(Type type) => Types.ToList().IndexOf(type) + 1;

        public static Type GetContentType(string name) => Types.FirstOrDefault(t => t.Name == name)
            ?? throw new InvalidOperationException($"Unknown content type {name}");

        public static IEnumerable<PropertyDefinition> GetDefinitions(Type contentType)
        {
            var typeId = GetContentTypeId(contentType);
            var index = 0;
            if (typeof(PageData).IsAssignableFrom(contentType))
            {
                yield return new PropertyDefinition(typeId * 100, "PageName", DefinitionTypes.First(d => d.PropertyClass == typeof(PropertyString)), true);
            }
            foreach (var property in contentType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                index++;
                var propertyClass = GetPropertyClass(property);
                yield return new PropertyDefinition(typeId * 100 + index, property.Name,
                    DefinitionTypes.First(d => d.PropertyClass == propertyClass), property.IsDefined(typeof(CultureSpecificAttribute)));
            }
        }

        private static Type GetPropertyClass(PropertyInfo property)
        {
            var type = property.PropertyType;
            if (type == typeof(string))
            {
                return property.IsDefined(typeof(LongStringAttribute)) ? typeof(PropertyLongString) : typeof(PropertyString);
            }
            if (typeof(BlockData).IsAssignableFrom(type))
            {
                return typeof(PropertyBlock<>).MakeGenericType(type);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>) && type != typeof(IList<string>))
            {
                return typeof(PropertyCollection<>).MakeGenericType(type.GetGenericArguments());
            }
            return type == typeof(bool) ? typeof(PropertyBoolean)
                : type == typeof(int) ? typeof(PropertyNumber)
                : type == typeof(XhtmlString) ? typeof(PropertyXhtmlString)
                : type == typeof(ContentArea) ? typeof(PropertyContentArea)
                : type == typeof(IList<string>) ? typeof(PropertyStringList)
                : type == typeof(LinkItemCollection) ? typeof(PropertyLinkCollection)
                : type == typeof(LinkDataCollection) ? typeof(PropertyLinkDataCollection)
                : throw new InvalidOperationException($"No property type for {property.Name}");
        }

        /// <summary>A proxy of the typed class with one PropertyData per definition, filled from the JSON values.</summary>
        public static ContentData Create(Type contentType, JObject values)
        {
            var content = (ContentData)Generator.CreateClassProxy(contentType, new PropertyInterceptor());
            content.ContentTypeID = GetContentTypeId(contentType);
            if (content is PageData page)
            {
                page.PageTypeName = contentType.Name;
            }
            foreach (var definition in GetDefinitions(contentType))
            {
                var property = (PropertyData)Activator.CreateInstance(definition.Type.PropertyClass);
                property.Name = definition.Name;
                property.PropertyDefinitionID = definition.ID;
                property.IsLanguageSpecific = definition.LanguageSpecific;
                property.FromJson(values?[definition.Name]);
                content.Property.Add(property);
            }
            return content;
        }

        public static BlockData CreateBlock(Type blockType, JObject values) => (BlockData)Create(blockType, values);

        public static JObject ValuesToJson(ContentData content)
            => new JObject(content.Property.Where(p => p.Name != "PageName" || content is PageData).Select(p => new JProperty(p.Name, p.ToJson())));

        private class PropertyInterceptor : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                var method = invocation.Method;
                var content = (ContentData)invocation.Proxy;
                if (method.IsSpecialName && method.DeclaringType != typeof(ContentData) && method.DeclaringType != typeof(PageData)
                    && content.Property[method.Name.Substring(4)] is { } property)
                {
                    if (method.Name.StartsWith("get_", StringComparison.Ordinal))
                    {
                        invocation.ReturnValue = property.Value ?? (method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null);
                    }
                    else
                    {
                        property.Value = invocation.Arguments[0];
                    }
                    return;
                }
                invocation.Proceed();
            }
        }
    }
}

namespace EPiServer.DataAbstraction
{
    /// <summary>
    /// Holds only an id and the property data class, unlike the CMS's definition type, which also
    /// has a name and a data type.
    /// </summary>
    public class PropertyDefinitionType
    {
        public PropertyDefinitionType(int id, Type propertyClass)
        {
            ID = id;
            PropertyClass = propertyClass;
        }

        public int ID { get; }
        public Type PropertyClass { get; }
    }

    /// <summary>
    /// Lacks the CMS definition's content type id, required flag, edit caption, help text and other
    /// settings; only the id, name, type and language flag are kept.
    /// </summary>
    public class PropertyDefinition
    {
        public PropertyDefinition(int id, string name, PropertyDefinitionType type, bool languageSpecific)
        {
            ID = id;
            Name = name;
            Type = type;
            LanguageSpecific = languageSpecific;
        }

        public int ID { get; }
        public string Name { get; }
        public PropertyDefinitionType Type { get; }
        public bool LanguageSpecific { get; }
    }

    public class LanguageBranch
    {
        public string LanguageID { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
    }

    public interface IPropertyDefinitionTypeRepository
    {
        IEnumerable<PropertyDefinitionType> List();
    }

    public interface IPropertyDefinitionRepository
    {
        IEnumerable<PropertyDefinition> List(int contentTypeID);
    }

    public interface ILanguageBranchRepository
    {
        IList<LanguageBranch> ListEnabled();
    }
}

namespace LorreRel.SampleSite
{
    /*
     * The sample site's content types for the CMS stand-in.
     */
    public class SysRoot : PageData { }

    public class SysRecycleBin : PageData { }

    public class StartPage : PageData
    {
        [CultureSpecific] public virtual string Heading { get; set; }
        [CultureSpecific] public virtual XhtmlString MainBody { get; set; }
        [CultureSpecific] public virtual ContentArea MainContentArea { get; set; }
        [CultureSpecific] public virtual LinkItemCollection FooterLinks { get; set; }
    }

    public class StandardPage : PageData
    {
        [CultureSpecific] public virtual string Heading { get; set; }
        [CultureSpecific, LongString] public virtual string Summary { get; set; }
        [CultureSpecific] public virtual XhtmlString MainBody { get; set; }
        [CultureSpecific] public virtual IList<string> Keywords { get; set; }
        [CultureSpecific] public virtual IList<XhtmlString> Notes { get; set; }
        [CultureSpecific] public virtual TeaserBlock PageTeaser { get; set; }
        [CultureSpecific] public virtual IList<ListItemBlock> Faq { get; set; }
        [CultureSpecific] public virtual LinkDataCollection RelatedLinks { get; set; }
        [CultureSpecific] public virtual ContentArea MainContentArea { get; set; }
        public virtual bool ShowInMenu { get; set; }
        public virtual int SortIndex { get; set; }
    }

    public class TeaserBlock : BlockData
    {
        [CultureSpecific] public virtual string Heading { get; set; }
        [CultureSpecific] public virtual XhtmlString Text { get; set; }
    }

    public class ListItemBlock : BlockData
    {
        [CultureSpecific] public virtual string Question { get; set; }
        [CultureSpecific] public virtual XhtmlString Answer { get; set; }
    }

    public class TextBlock : BlockData
    {
        [CultureSpecific] public virtual XhtmlString Text { get; set; }
    }
}
