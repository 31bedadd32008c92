/*
 * Maps customer status codes to text for display.
 */
using System;
using System.Collections.Generic;

namespace LorreRel.RWSModels
{
    /// <summary>
    /// Provides a mapping of important CustomerStatus types to proper UI text
    /// </summary>
    internal class RWSCustomerStatusMap
    {
        /// <summary>
        /// Keys are matched case-sensitively under the default comparer. Codes not listed have no
        /// entry, and an indexer lookup on one throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<string, string> CustomerStatusMap = new Dictionary<string, string>()
        {
            { "forDownload", "Available For Download" },
            { "inProgress", "In Progress" },
            { "partialDownload", "Partially Downloadable" },
            { "cancelled", "Cancelled" },
            { "completed", "Completed" },
        };
    }
}
