/*
 * Stand-in for the CMS's content model (EPiServer.Core and related namespaces): references,
 * content data with its property collection, pages, blocks, content areas and XHTML strings with
 * embedded block fragments, and the link types of the CMS and of Geta.Optimizely.GenericLinks.
 */
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using EPiServer.Core.Html.StringParsing;

namespace EPiServer.Core
{
    /// <summary>
    /// Carries only a content id, so equality and hashing look at the id alone, unlike the CMS
    /// reference, which also holds a work id and a provider name.
    /// </summary>
    public class ContentReference : IEquatable<ContentReference>
    {
        public static readonly ContentReference EmptyReference = new ContentReference(0);

        public ContentReference(int contentId) => ID = contentId;

        public int ID { get; }
        public bool IsReadOnly => false;

        public static bool IsNullOrEmpty(ContentReference contentLink) => contentLink is null || contentLink.ID == 0;
        public bool Equals(ContentReference other) => other is not null && other.ID == ID;
        public override bool Equals(object obj) => Equals(obj as ContentReference);
        public override int GetHashCode() => ID;
        public override string ToString() => ID.ToString(CultureInfo.InvariantCulture);
        public static bool operator ==(ContentReference a, ContentReference b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ContentReference a, ContentReference b) => !(a == b);
    }

    public class PageReference : ContentReference
    {
        public PageReference(int pageId) : base(pageId) { }
    }

    public interface IContent
    {
        ContentReference ContentLink { get; set; }
        string Name { get; set; }
        int ContentTypeID { get; set; }
        PropertyDataCollection Property { get; }
    }

    /// <summary>Base of pages and blocks; typed subclasses are used as DynamicProxy subclasses.</summary>
    public abstract class ContentData : IContent
    {
        private string _name;

        public ContentReference ContentLink { get; set; } = ContentReference.EmptyReference;
        public int ContentTypeID { get; set; }
        public CultureInfo Language { get; set; }
        public PropertyDataCollection Property { get; } = new PropertyDataCollection();

        public virtual string Name
        {
            get => _name;
            set => _name = value;
        }
    }

    public abstract class PageData : ContentData
    {
        public string PageTypeName { get; set; }

        public override string Name
        {
            get => Property["PageName"]?.Value as string;
            set
            {
                if (Property["PageName"] is { } pageName)
                {
                    pageName.Value = value;
                }
            }
        }
    }

    public abstract class BlockData : ContentData { }

    public abstract class MediaData : ContentData { }

    public class ContentNotFoundException : Exception
    {
        public ContentNotFoundException(ContentReference contentLink) : base($"Content with id {contentLink} was not found") { }
    }

    public class ContentAreaItem
    {
        public ContentReference ContentLink { get; set; }
    }

    /// <summary>
    /// Keeps only its item list, without the CMS content area's filtered items or count.
    /// </summary>
    public class ContentArea
    {
        public IList<ContentAreaItem> Items { get; } = new List<ContentAreaItem>();
    }

    /// <summary>HTML text; blocks are embedded as &lt;div data-contentlink="id"&gt; elements.</summary>
    public class XhtmlString
    {
        private static readonly Regex BlockPattern = new Regex("<div[^>]*data-contentlink=\"(\\d+)\"[^>]*>.*?</div>", RegexOptions.Singleline | RegexOptions.Compiled);
        private readonly string _html;

        public XhtmlString(string html) => _html = html ?? string.Empty;

        /// <summary>
        /// Holds one content fragment per embedded block and no fragments for the surrounding text,
        /// unlike the CMS, which also yields static fragments for the markup in between.
        /// </summary>
        public StringFragmentCollection Fragments
        {
            get
            {
                var fragments = new StringFragmentCollection();
                foreach (Match match in BlockPattern.Matches(_html))
                {
                    fragments.Add(new ContentFragment(new ContentReference(int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture))));
                }
                return fragments;
            }
        }

        public string ToEditString() => _html;
        public override string ToString() => _html;
    }

    public static class TypeExtensions
    {
        /// <summary>The class a DynamicProxy subclass stands for, or the object's own class.</summary>
        public static Type GetOriginalType(this object instance)
        {
            var type = instance.GetType();
            return type.Assembly.IsDynamic ? type.BaseType : type;
        }
    }
}

namespace EPiServer.Core.Html.StringParsing
{
    public interface IStringFragment { }

    public class ContentFragment : IStringFragment
    {
        public ContentFragment(EPiServer.Core.ContentReference contentLink) => ContentLink = contentLink;

        public EPiServer.Core.ContentReference ContentLink { get; }
    }

    public class StringFragmentCollection : List<IStringFragment> { }

    public static class StringFragmentCollectionExtensions
    {
        /// <summary>The stand-in has no personalisation, so every fragment is shown.</summary>
        public static IEnumerable<IStringFragment> GetFilteredFragments(this StringFragmentCollection fragments) => fragments;
    }
}

namespace EPiServer.SpecializedProperties
{
    /// <summary>
    /// Has only a title and text, unlike the CMS link item, which also carries the link's address
    /// and target.
    /// </summary>
    public class LinkItem
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class LinkItemCollection : List<LinkItem> { }
}

namespace Geta.Optimizely.GenericLinks
{
    public class LinkData
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class LinkDataCollection : List<LinkData> { }
}

namespace EPiServer.DataAnnotations
{
    /// <summary>Marks a typed content property as language specific.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CultureSpecificAttribute : Attribute { }

    /// <summary>Stores a string property as a long string.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LongStringAttribute : Attribute { }
}

namespace EPiServer.Cms.Shell
{
    using EPiServer.Core;

    public static class ContentExtensions
    {
        public static string LanguageBranch(this IContent content) => (content as ContentData)?.Language?.Name;
    }
}
