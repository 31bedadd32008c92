/*
 * Stores one pairing of a CMS language code with a service language code, with an IsActive flag
 * and an optional link to a configuration row. Members marked NotMapped carry the form's pick
 * lists and choices.
 */
using LorreRel.RWSModels;
using static LorreRel.RWSModels.RWSConfigurationModel;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LorreRel.RWSEntity
{
    /// <summary>
    /// ConfigurationRefId is nullable and is named as the foreign key of ConfigurationRef, so a
    /// mapping can exist without a configuration. SelectedLanguageCode is an array, so one form
    /// post can carry several codes, while each stored row holds a single EpiLanguageCode and
    /// RWSLanguageCode.
    /// </summary>
    public class RWSLanguageMappingConfiguration: RWSBase
    {
        /// <summary>
        /// Get or Set the Id
        /// </summary>
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Get or Set the Configuration Ref Id
        /// </summary>
        public int? ConfigurationRefId { get; set; }

        /// <summary>
        /// Get or Set the Configuration Ref
        /// </summary>
        [ForeignKey("ConfigurationRefId")]
        public RWSConfiguration ConfigurationRef { get; set; }

        /// <summary>
        /// Get or Set the RWS EPi Language Code
        /// </summary>
        public string EpiLanguageCode { get; set; }

        /// <summary>
        /// Get or Set the RWS Lanauge Code
        /// </summary>
        public string RWSLanguageCode { get; set; }

        /// <summary>
        /// Get or Set the IsActive Flag
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Get or Set the UnSelected EPILanguage List
        /// </summary>
        [NotMapped]
        public List<string> UnSelectedEPILanguageList { get; set; }

        /// <summary>
        /// Get or Set the UnSelected MapRWS Language List
        /// </summary>
        [Display(Name = "Language Map")]
        [NotMapped]
        public List<RWSLanguage> UnSelectedMapRWSLanguageList { get; set; }

        /// <summary>
        /// Get or Set the Selected Language Code
        /// </summary>
        [NotMapped]
        public string[] SelectedLanguageCode { get; set; }

		/// <summary>
		/// Get or Set the FirstSave
		/// </summary>
		[NotMapped]
		public bool isFirstSave { get; set; }
	}
}
