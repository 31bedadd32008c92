/*
 * StatusMessage holds the error, message and error description text of a response.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class StatusMessage
    {
        public string? Error { get; set; }
        public string? Message { get; set; }
        public string? Error_Description { get; set; }
    }
}
