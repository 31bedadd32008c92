/*
 * A selectable language option: id, display name and whether it is selected.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class RWSLanguages
    {
        public string? LanguageID { get; set; }
        public string? LanguageName { get; set; }
        public bool Selected { get; set; }
    }
}
