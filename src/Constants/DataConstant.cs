/*
 * Holds lists of property names and types to leave untranslated, text replacements for cleaning
 * markup, file folders and fixed markers.
 */
using System;
using System.Collections.Generic;

namespace LorreRel.Constants
{
    public static class DataConstant
    {
        /// <summary>
        /// Matched against property names. A property named here is excluded whatever its type.
        /// </summary>
        public static readonly string[] keysNotToTranslate = { "PageURLSegment", "PageMasterLanguageBranch", "PageLanguageBranch", "PageGUID", "PageContentAssetsID", "PageTypeName", "PageImage", "PageLink", "PageParentLink", "PageCreatedBy", "PageChangedBy", "PageDeletedBy", "PageContentOwnerID", "PageLinkURL", "PageShortcutLink", "PageArchiveLink", "PageExternalURL", "ButtonLink" };
        /// <summary>
        /// Holds both the text "null" and a real null entry, so a missing type name and one written
        /// as "null" both match.
        /// </summary>
        public static readonly string[] typesNotToTranslate = { "Boolean", "PropertyBoolean", "Number", "PropertyNumber", "FloatNumber", "PropertyFloatNumber", "Url", "SortOrder", "PageReference", "ContentArea", "PropertyContentReferenceList", "ContentReference", "PropertyContentReference", "Int32", "null", null, "PropertyContentArea", "PropertyDateList", "PropertyDate", "PropertyIntegerList", "PropertyDoubleList", "PropertyDouble", "PropertyUrl", "PropertyLinkItem", "PropertyLinkCollection", "PropertyBlob", "PropertySortOrder","PropertyCategory"};

        /// <summary>
        /// Each key is replaced by its value. Several keys strip CDATA markers, both escaped and
        /// with stray spaces.
        /// </summary>
        public static readonly Dictionary<string,string> escapeSpecialCharactersDictionary = new Dictionary<string, string>()
        {
            { "&lt;![CDATA[","" },
            { "]]&gt;","" },
            { "<![CDATA[","" },
            { "<\u00A0![CDATA[","" },
            { "<! [CDATA[","" },
            { "]]>","" },
            { "&ldquo;","“" },
            { "&rdquo;","”" }

        };


        /// <summary>
        /// Both folder paths are relative and end with a slash, so a file name can be appended
        /// directly.
        /// </summary>
        public static readonly string DownloadFilePath = "RWSFilesManage/DownloadXMLFiles/";

        public static readonly string UploadFIlePath = "RWSFilesManage/UploadXMLFiles/";
        public static readonly string CDataStart = "<![CDATA[";
        public static readonly string CDataEnd = "]]>";
        
        public static readonly string DefaultLanguage = "en";

        public static readonly string XHtmlString = "XhtmlString";
        /// <summary>
        /// Validation message of a project name; a const, as an attribute argument needs one.
        /// </summary>
        public const string ProjectNameInvalidConstant = "Project name cannot contain the following characters: '\\ / : * ? \" ' < > |'";

        /// <summary>
        /// Name the scheduled import job logs under, as its ScheduledPlugIn DisplayName.
        /// </summary>
        public static readonly string RWSScheduledTranslatorJob_LorreRelJob = "LorreRelJob";

        /// <summary>
        /// The `1 suffix is how .NET names a generic type with one type parameter, so these match
        /// PropertyBlock&lt;T&gt; and PropertyCollection&lt;T&gt; by Type.Name.
        /// </summary>
        public static readonly string[] RWSCustomPropertyTypesList = new string[] { "PropertyBlock`1", "PropertyCollection`1" };
    }
}
