/*
 * The project options returned by the translation service: id, name, the allowed language
 * directions, and a Location whose type is referenced by its full LorreRel namespace.
 */
#nullable enable
using System.Collections.Generic;

namespace LorreRel.RWSModels
{
    /// <summary>
    /// Get return object from get ProjectList api Of SDL
    /// </summary>
    public class RWSLCProjectOptions
    {
        public string? Id { get; set; }

        public string? Name { get; set; }

        public List<LanguageDirections>? LanguageDirections { get; set; }

        public LorreRel.RWSModels.Location? Location { get; set; }
    }
}
