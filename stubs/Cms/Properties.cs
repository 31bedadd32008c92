/*
 * Stand-in for the CMS's property data: the PropertyData classes carry the names the add-on
 * checks (PropertyXhtmlString, PropertyStringList, PropertyBlock`1, PropertyCollection`1 ...) and
 * turn their values to and from the JSON of the stand-in's content store.
 */
using System.Collections;
using EPiServer.SpecializedProperties;
using Geta.Optimizely.GenericLinks;
using Newtonsoft.Json.Linq;

namespace EPiServer.Core
{
    public abstract class PropertyData
    {
        public string Name { get; set; }
        public virtual object Value { get; set; }
        public bool IsLanguageSpecific { get; set; }
        /// <summary>
        /// Always false here, so values can be set at any time, whereas the CMS makes property data
        /// read-only once its content is made read-only.
        /// </summary>
        public bool IsReadOnly => false;
        public int PropertyDefinitionID { get; set; }
        public abstract Type PropertyValueType { get; }

        public abstract JToken ToJson();
        public abstract void FromJson(JToken json);
    }

    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        private readonly List<PropertyData> _properties = new List<PropertyData>();

        public PropertyData this[string name] => _properties.FirstOrDefault(p => p.Name == name);
        public bool Contains(string name) => this[name] != null;
        public void Add(PropertyData property) => _properties.Add(property);
        public IEnumerator<PropertyData> GetEnumerator() => _properties.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class PropertyData<T> : PropertyData
    {
        public override Type PropertyValueType => typeof(T);
        public override JToken ToJson() => Value == null ? JValue.CreateNull() : JToken.FromObject(Value);
        public override void FromJson(JToken json) => Value = json == null || json.Type == JTokenType.Null ? null : json.ToObject<T>();
    }

    public class PropertyString : PropertyData<string> { }
    public class PropertyLongString : PropertyData<string> { }
    public class PropertyBoolean : PropertyData<bool> { }
    public class PropertyNumber : PropertyData<int> { }
    public class PropertyLinkCollection : PropertyData<LinkItemCollection> { }
    public class PropertyLinkDataCollection : PropertyData<LinkDataCollection> { }

    public class PropertyStringList : PropertyData<IList<string>>
    {
        public override void FromJson(JToken json) => Value = json?.ToObject<List<string>>();
    }

    public class PropertyXhtmlString : PropertyData<XhtmlString>
    {
        public override JToken ToJson() => Value?.ToString();
        public override void FromJson(JToken json) => Value = json?.Type == JTokenType.String ? new XhtmlString((string)json) : null;
    }

    public class PropertyContentArea : PropertyData<ContentArea>
    {
        public override JToken ToJson() => Value is ContentArea area ? new JArray(area.Items.Select(i => i.ContentLink.ID)) : null;

        public override void FromJson(JToken json)
        {
            var area = new ContentArea();
            foreach (var id in json?.Values<int>() ?? Enumerable.Empty<int>())
            {
                area.Items.Add(new ContentAreaItem { ContentLink = new ContentReference(id) });
            }
            Value = area;
        }
    }

    /// <summary>A local block: a block instance kept inside its page.</summary>
    public class PropertyBlock<T> : PropertyData<T> where T : BlockData
    {
        public override JToken ToJson() => Value is BlockData block ? ContentTypes.ValuesToJson(block) : null;
        public override void FromJson(JToken json) => Value = ContentTypes.CreateBlock(typeof(T), json as JObject);
    }

    /// <summary>A list of values: XHTML strings or local blocks.</summary>
    public class PropertyCollection<T> : PropertyData<IList<T>>
    {
        public override JToken ToJson()
            => Value is IEnumerable<T> items ? new JArray(items.Select(i => i is BlockData b ? ContentTypes.ValuesToJson(b) : (JToken)i?.ToString())) : null;

        public override void FromJson(JToken json)
            => Value = (json as JArray)?.Select(item => (T)(typeof(BlockData).IsAssignableFrom(typeof(T))
                ? ContentTypes.CreateBlock(typeof(T), item as JObject)
                : (object)new XhtmlString((string)item))).ToList();
    }
}
