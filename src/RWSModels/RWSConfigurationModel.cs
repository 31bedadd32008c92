/*
 * Groups the language configuration models as classes nested in RWSConfigurationModel. They cover
 * a property definition type, a language with its variants and chosen mapping, a mapping list, and
 * a flat list of code and English name items. [Key] marks the identifying property of each keyed
 * class for Entity Framework Core.
 */
#nullable enable
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace LorreRel.RWSModels
{
    public class RWSConfigurationModel
    {
        public class RWSTblPropertyDefinitionType
        {
            [Key]
            public int pkID { get; set; }

            public string? Name { get; set; }
        }

        public class RWSLanguage
        {
            [Key]
            public string? LanguageCode { get; set; }

            public string? EpiEnabledLanguageCode { get; set; }

            public string? Name { get; set; }

            public List<RWSVariant>? Variants { get; set; }


            /// <summary>
            /// Validation marks the language invalid when no mapping is chosen, and an empty string
            /// fails too; the message given here is reported.
            /// </summary>
            [Required(ErrorMessage = "Language Map is required")]
            public string? SelectedLanguageCode { get; set; }
        }

        public class RWSVariant
        {
            [Key]
            public string? VariantCode { get; set; }
            public string? VariantName { get; set; }
        }


        public class RWSSDLLanguageMapping
        {
            public List<RWSLanguage>? Languages { get; set; }
        }

        public class Item
        {
            public string? languageCode { get; set; }
            public string? englishName { get; set; }
        }

        /// <summary>
        /// Wraps a list of lower-case named items, each holding a language code and English name.
        /// </summary>
        public class RWSLanguageList
        {
            public List<Item>? items { get; set; }
        }
    }
}
