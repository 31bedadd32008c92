/*
 * One source and target pair, built from the fuller Language model.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class Languagepair
    {
        public Language? Source { get; set; }

        public Language? Target { get; set; }
    } 
}
