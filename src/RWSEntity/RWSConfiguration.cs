/*
 * Database entity for the service sign-in settings and content options, which also serves as the
 * form model for editing them. Data annotations validate the posted values: client ID, secret,
 * base URL, tenant and a property selection are required, and the base URL must match the http(s)
 * pattern. Members marked NotMapped exist only for the form and are never stored.
 */
using LorreRel.RWSModels;
using static LorreRel.RWSModels.RWSConfigurationModel;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LorreRel.RWSEntity
{
    /// <summary>
    /// ID is nullable, so a new instance not yet saved has no key. Required on the SelectedID array
    /// rejects only a missing array, not an empty one. TranslationActionList always starts as
    /// "Publish" and "Save", while SelectedTranslationActionType is stored as free text, so nothing
    /// here ties the stored choice to that list. The selected and unselected property lists are
    /// mapped navigations, whereas IsReadOnlyAccess and isFirstSave are form-only flags.
    /// </summary>
    public class RWSConfiguration : RWSBase
    {
        /// <summary>
        /// Get or Set the db configuration key
        /// </summary>
        [Key]
        public int? ID { get; set; }
        /// <summary>
        /// Get or Set the Client ID
        /// </summary>
        [Display(Name = "Client ID")]
        [Required(ErrorMessage = "Client ID is Required")]

        public string ClientID { get; set; }
        /// <summary>
        /// Get or Set the Client Secret
        /// </summary>
        [Display(Name = "Client Secret")]
        [Required(ErrorMessage = "Client Secret is Required")]
        public string ClientSecret { get; set; }

        /// <summary>
        /// Get or Set the Base URl
        /// </summary>
        [Display(Name = "Base URL")]
        [Required(ErrorMessage = "Base URL is Required")]
        [RegularExpression("^http(s)?://([\\w-]+.)+[\\w-]+(/[\\w- ./?%&=])?$", ErrorMessage = "Invalid BaseUrl")]
        public string BaseUrl { get; set; }

        /// <summary>
        /// Get or Set the Tenant
        /// </summary>
        [Display(Name = "Trados Account ID")]
        [Required(ErrorMessage = "Trados Account ID is Required")]
        public string Tenant { get; set; }

        /// <summary>
        /// Get or Set the Un Selected List of Page/Block Properties
        /// </summary>
        [Display(Name = "UnSelected Page/Block Properties")]
        public List<RWSTblPropertyDefinitionType> UnSelectedList { get; set; }

        /// <summary>
        /// Get or Set the Selected List of Page/Block Properties
        /// </summary>
        [Display(Name = "Selected Page/Block Properties")]
        public List<RWSTblPropertyDefinitionType> SelectedList { get; set; }

        /// <summary>
        /// Get or Set the Selected IDs
        /// </summary>
        [Required(ErrorMessage = "Page/Block properties is required")]
        [NotMapped]
        public int[] SelectedID { get; set; }

        /// <summary>
        /// Get or Set the Translation Action Type List
        /// </summary>
        [Display(Name = "Translation Action Type")]
        [NotMapped]
        public string[] TranslationActionList { get; set; } = { "Publish", "Save" };

        /// <summary>
        /// Get or Set the Selected Translation Action Type List
        /// </summary>
        public string SelectedTranslationActionType { get; set; }

        /// <summary>
        /// Get or Set the ReadOnly Access 
        /// </summary>
        [NotMapped]
        public bool IsReadOnlyAccess { get; set; }
        /// <summary>
        /// Get or Set the FirstTime Save Config
        /// </summary>
        [NotMapped]
        public bool isFirstSave { get; set; }

		/// <summary>
		/// Get or Set the CDATA Flag
		/// </summary>
		[Display(Name = "Use CDATA Tags in XML Content")]
		public bool EnableCDATA { get; set; }

        /// <summary>
        /// Get or Set the Allow Page Name Translation Flag
        /// </summary>
        [Display(Name = "Allow Page Name Translation")]
        public bool AllowPageNameTranslation { get; set; }

        /// <summary>
        /// Get or Set the Allow Block Name Translation Flag
        /// </summary>
        [Display(Name = "Allow Block Name Translation")]
        public bool AllowBlockNameTranslation { get; set; }
    }
}
