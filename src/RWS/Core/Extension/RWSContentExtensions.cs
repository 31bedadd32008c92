/*
 * Copies values from one content item onto another of the same runtime type. Property names are
 * found by reflection, and values are read and written through the CMS property collection.
 */
using System;
using System.Reflection;
using EPiServer.Core;

namespace RWS.Core.Extension
{
    public static class RWSContentExtensions
    {
        /// <summary>
        /// Update the properties that requires to be update from master language to non master language
        /// </summary>
        /// <param name="targetContent"></param>
        /// <param name="sourceContent"></param>
        /// <returns></returns>
        public static IContent InitializeDefaultPropertyData(
            this IContent targetContent,
            IContent sourceContent)
        {
            // Leaves the target unchanged when the source is null, the runtime types differ, or
            // the runtime type has no base type. Property names are read from that base type.
            if (sourceContent == null || sourceContent.GetType() != targetContent.GetType() || sourceContent.GetType().BaseType == null)
                return targetContent;

            // Clone start page specific data.
            // Copies all content specific property data from the source language.
            var properties = sourceContent.GetType().BaseType.GetProperties();

            foreach (var propertyToBeCopied in properties)
            {
                // An exception on one property is swallowed, so the remaining properties are still
                // copied.
                try
                {
                    // A property is copied only if the target has an entry with that name that is
                    // language specific and not read-only.
                    if (propertyToBeCopied != null &&
                        targetContent.Property[propertyToBeCopied.Name] != null &&
                        targetContent.Property[propertyToBeCopied.Name].IsLanguageSpecific &&
                        !targetContent.Property[propertyToBeCopied.Name].IsReadOnly)
                    {
                        targetContent.Property[propertyToBeCopied.Name].Value = sourceContent.Property[propertyToBeCopied.Name].Value;
                    }
                }
                catch(Exception)
                {

                }
            }
            return targetContent;
        }
    }
}
