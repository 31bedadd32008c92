/*
 * Implemented by the site for a custom property type: turns the translated XML parts of one
 * property back into the value that the import writes to that property.
 */
using System;
using System.Collections.Generic;

namespace LorreRel.ICustomProperty
{
    public interface IRWSXmlImport
    {
        bool IsMatch(Type propertyType);

        string InterpretImportedProperty(Dictionary<string, object> importedProperty);
    }
}
