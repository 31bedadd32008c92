/*
 * Stored content-type entry with value equality over its name and PKId rather than over its key.
 */
using LorreRel.RWSModels;
using System.ComponentModel.DataAnnotations;
namespace LorreRel.RWSEntity
{
    public class RWSPageBlockPropertiesContentType : RWSBase
    {
        /// <summary>
        /// Get or Set the PageBlockContentTypeId
        /// </summary>
        [Key]
        public int PageBlockContentTypeId { get; set; }

        /// <summary>
        /// Get or Set the PageBlockContentTypePKId
        /// </summary>
        public int PageBlockContentTypePKId { get; set; }

        /// <summary>
        /// Get or Set the PageBlockPropertiesContentType Name
        /// </summary>
        public string PageBlockContentTypeName { get; set; }

        /// <summary>
        /// Null or another type is never equal; names are compared with string equality, so null
        /// names are allowed.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is RWSPageBlockPropertiesContentType article
                && PageBlockContentTypeName == article.PageBlockContentTypeName
                && PageBlockContentTypePKId == article.PageBlockContentTypePKId;
        }

        /// <summary>
        /// Uses only PKId, so equal objects always share a hash; entries with the same PKId but
        /// different names share a hash yet stay unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return PageBlockContentTypePKId;
        }
    }
}
