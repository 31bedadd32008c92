/*
 * A language reduced to its code and English name only.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class LCLanguage
    {
        public string? LanguageCode { get; set; }
        public string? EnglishName { get; set; }        
    }
}
