/*
 * Implemented by the site for a custom property type marked with RWSCustomerPropertyAttribute:
 * turns the property's value into named parts that CreateXMLFile writes to the export XML.
 */
using System;
using System.Collections.Generic;
using EPiServer.Core;

namespace LorreRel.ICustomProperty
{
    public interface IRWSXmlExport
    {
        bool IsMatch(PropertyData property);

        /// <summary>
        /// Values are strings, CustomPropertyToken, dictionaries or lists of dictionaries; type is
        /// written as the propertyType attribute so that the import can find its IRWSXmlImport.
        /// </summary>
        Dictionary<string, object> TransformProperty(PropertyData property, out Type type);
    }
}
