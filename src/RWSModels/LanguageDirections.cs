/*
 * One source-to-target language direction, with each side given as an LCLanguage.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class LanguageDirections
    {
        public LCLanguage? SourceLanguage { get; set; }

        public LCLanguage? TargetLanguage { get; set; }
    }
}
