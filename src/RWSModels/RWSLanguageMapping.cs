/*
 * A view model for mapping languages: the unselected language lists and the chosen codes. Every
 * property is NotMapped, so Entity Framework Core maps none of them to columns.
 */
#nullable enable
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LorreRel.RWSModels
{
    public class RWSLanguageMapping
    {
        [NotMapped]
        public List<string>? UnSelectedEPILanguageList { get; set; }

        [Display(Name = "Language Map")]
        [NotMapped]
        public List<RWSConfigurationModel.RWSLanguage>? UnSelectedMapRWSLanguageList { get; set; }

        [NotMapped]
        public string[]? SelectedLanguageCode { get; set; }
    }
}
