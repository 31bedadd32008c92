/*
 * Describes a language by code, culture code, full name and short name; Languagepair uses it for
 * source and target.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class Language
    {
        public string? Code { get; set; }

        public string? CultureCode { get; set; }

        public string? Name { get; set; }

        public string? ShortName { get; set; }
    }
}
