/*
 * The part of RWSCommonMethodService that writes a translation into the CMS: TranslateAndSavePage
 * puts the translated values into a new language branch and saves it, and
 * PrepareXMLForGetaGenericListProperties writes a generic link collection to the export XML as
 * PrepareXMLForLinkItemCollectionProperties writes a link item collection.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.SpecializedProperties;
using Geta.Optimizely.GenericLinks;

namespace LorreRel.RWSHelperRepository;

public partial class RWSCommonMethodService
{
    /// <summary>
    /// Writes each translated value into the new branch and saves it with the given action. The
    /// keys are those PrepareTranslationDictionary makes: a property name, "Name" for a block's
    /// name, "RWSCustomProperty|property|field" for a field of a local block and
    /// "RWSCustomListProperty|property|index|field" for a field of the index-th (from 1) block of a
    /// block list. A key that names no property is passed over.
    /// </summary>
    public bool TranslateAndSavePage(int targetPageId, string tgtCulture, Dictionary<string, string> translatedArticleNodeValues,
        SaveAction action, CultureInfo targetCultureName, ContentReference contentReference, IContent targetContent, string contentType)
    {
        foreach (var translated in translatedArticleNodeValues)
        {
            var keyParts = translated.Key.Split('|');
            if (keyParts[0] == "RWSCustomProperty" && keyParts.Length == 3)
            {
                SetTranslatedValue((targetContent.Property[keyParts[1]]?.Value as BlockData)?.Property[keyParts[2]], translated);
            }
            else if (keyParts[0] == "RWSCustomListProperty" && keyParts.Length == 4 && int.TryParse(keyParts[2], out var index))
            {
                var block = (targetContent.Property[keyParts[1]]?.Value as IEnumerable<BlockData>)?.ElementAtOrDefault(index - 1);
                SetTranslatedValue(block?.Property[keyParts[3]], translated);
            }
            else if (translated.Key == "Name" && contentType == "block")
            {
                targetContent.Name = translated.Value;
            }
            else
            {
                SetTranslatedValue(targetContent.Property[translated.Key], translated);
            }
        }

        _contentRepository.Save(targetContent, action);
        _RWSCommonDBService.RWSLogErrorToDB($"The {contentType} with id {targetPageId} is saved in {targetCultureName.Name} for {tgtCulture}",
            "LorreRelJob", "TranslateAndSavePage");
        return true;
    }

    private static void SetTranslatedValue(PropertyData property, KeyValuePair<string, string> translated)
    {
        if (property == null || property.IsReadOnly)
        {
            return;
        }

        var parts = translated.Value.Split("--");
        switch (property.Value)
        {
            case XhtmlString:
                property.Value = new XhtmlString(translated.Value);
                break;
            case IList<XhtmlString>:
                property.Value = PrepareAndGetXhtmlList(translated);
                break;
            case IList<string>:
                property.Value = parts.ToList();
                break;
            case LinkItemCollection links:
                for (var i = 0; i < links.Count && i < parts.Length; i++)
                {
                    (links[i].Title, links[i].Text) = SplitLink(parts[i]);
                }
                break;
            case LinkDataCollection links:
                for (var i = 0; i < links.Count && i < parts.Length; i++)
                {
                    (links[i].Title, links[i].Text) = SplitLink(parts[i]);
                }
                break;
            case LinkItem link:
                (link.Title, link.Text) = SplitLink(translated.Value);
                break;
            case LinkData link:
                (link.Title, link.Text) = SplitLink(translated.Value);
                break;
            default:
                property.Value = property.PropertyValueType == typeof(XhtmlString) ? new XhtmlString(translated.Value) : translated.Value;
                break;
        }
    }

    private static (string Title, string Text) SplitLink(string titleAndText)
    {
        var separator = titleAndText.IndexOf('|');
        return separator < 0 ? (titleAndText, titleAndText) : (titleAndText[..separator], titleAndText[(separator + 1)..]);
    }

    private static void PrepareXMLForGetaGenericListProperties(XmlWriter writer,
        IEnumerable<PropertyData> linkDataCollectionList, bool isCDATAEnabled)
    {
        foreach (var items in linkDataCollectionList)
        {
            if (items.Value is not LinkDataCollection links)
            {
                continue;
            }

            var value = string.Join("--", links.Select(linkData => linkData.Title + "|" + linkData.Text));
            WriteXMLElement(writer, items.Name, value, isCDATAEnabled);
        }
    }
}
