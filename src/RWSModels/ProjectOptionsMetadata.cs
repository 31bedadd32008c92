/*
 * Describes one metadata field of project options: its identity and text, default value and
 * watermark, required and read-only flags, option list and length limits.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class ProjectOptionsMetadata
    {
        public string? Id { get; set; } 

        public string? Name { get; set; }

        public string? Description { get; set; }

        public string? Value { get; set; }

        /// <summary>
        /// Language is typed object, so any JSON value can deserialize into it.
        /// </summary>
        public object? Language { get; set; }

        public string? DefaultValue { get; set; }

        public string? Watermark { get; set; }

        public bool IsRequired { get; set; }

        public bool IsReadOnly { get; set; }


        public int Type { get; set; }


        public int Control { get; set; }


        /// <summary>
        /// This count is stored on its own and is not computed from Options.
        /// </summary>
        public int TotalOptionsCount { get; set; }


        public int MinOptionLength { get; set; }


        public int MaxOptionLength { get; set; }

        public string[]? Options { get; set; }

        public int MaximumLength { get; set; }
    
    }
}
