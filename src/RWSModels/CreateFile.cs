/*
 * Names one file by id, with the targets it should go to.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class CreateFile
    {
        public string? fileId { get; set; }
        public string[]? targets { get; set; }
    }
}
