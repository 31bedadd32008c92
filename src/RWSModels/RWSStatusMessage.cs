/*
 * Pairs a success flag with an optional message to report an operation's outcome.
 */
namespace LorreRel.RWSModels
{
    public class RWSStatusMessage
    {
        public bool Status { get; set; }
        public string? Message { get; set; }
    }
}
