/*
 * Describes one project option the translation service offers: its limits, supported file types,
 * language pairs and the project fields it supports.
 */
namespace LorreRel.RWSModels
{
    public class RWSProjectOptions
    {
        public bool AllowWildcardExtensions { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// DisabledDates and TmSequences are untyped object arrays, so their elements can be of any
        /// shape.
        /// </summary>
        public object[] DisabledDates { get; set; }
        public int DueDateMinimum { get; set; }
        public int DueDateOffset { get; set; }
        public Filetype[] FileTypes { get; set; }
        public bool AllowOnlyOnlineAccessToProject { get; set; }
        /// <summary>
        /// Id is a string, so it can be stored directly in RWSProjectModel.SelectedProjectOptionId
        /// without conversion.
        /// </summary>
        public string Id { get; set; }
        public Languagepair[] LanguagePairs { get; set; }
        public ProjectOptionsMetadata[] Metadata { get; set; }
        public string Name { get; set; }
        public bool SupportsDueDate { get; set; }
        public bool SupportsProjectTemplate { get; set; }
        public bool SupportsJobDescription { get; set; }
        public bool SupportsJobName { get; set; }
        public bool SupportsReferenceFiles { get; set; }
        public object[] TmSequences { get; set; }
        public bool HideInCreateJobPage { get; set; }
    }
}
