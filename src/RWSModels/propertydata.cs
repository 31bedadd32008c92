/*
 * Pairs an integer property id with an optional property name.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class propertydata
    {
        public int MyPropertyID { get; set; }

        public string? MyPropertyName { get; set; }
    } 
}
