/*
 * Pairs an identifier with a display name for a location.
 */
namespace LorreRel.RWSModels
{
    public class Location
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
