/*
 * Pairs a file type name with the file extensions it covers.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class Filetype
    {
        public string? Name { get; set; }

        public string[]? Extensions { get; set; }
    } 
}
