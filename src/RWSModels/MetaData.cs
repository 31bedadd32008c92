/*
 * A single metadata entry, as id and value, listed in RWSCreateProject.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class MetaData
    {
        public string? Id { get; set; }

        public string? Value { get; set; }
    }
}
