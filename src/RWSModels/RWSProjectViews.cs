/*
 * Mirrors the translation service's project detail response as nested classes. RWSProjectDetails
 * wraps a list of ProjectRoot and a message. Each ProjectRoot holds cost bands, currency,
 * per-language-pair details with their files, cost details, metadata and target languages. Values
 * whose shape is not fixed are typed object, so any JSON value deserializes into them. Dates are
 * nullable DateTime, so absent dates stay null, while word counts are ints and costs are doubles.
 */
#nullable enable
using System;
using System.Collections.Generic;

namespace LorreRel.RWSModels
{
    /// <summary>
    /// Use to get project detail with language directions, target languages and associated files . 
    /// Get return object from get ProjectDetails api Of SDL (In Progress status).
    /// </summary>
    public class RWSProjectDetails
    {

        /// <summary>
        /// Root is a list, so one response can carry several projects; it stays null unless set.
        /// </summary>
        public List<ProjectRoot>? Root { get; set; }
        public string? Message{ get; set; }
    }
    public class ProjectRoot
    {
        public List<CostBand>? CostBands { get; set; }

        /// <summary>
        /// ProjectRoot also has CurrencyInfo, a separate class with the same Code and Symbol
        /// fields; each is filled from its own JSON field.
        /// </summary>
        public Currency? Currency { get; set; }

        /// <summary>
        /// Duration is text, while DurationHours further down is untyped.
        /// </summary>
        public string? Duration { get; set; }

        public bool InContextPreviewAvailable { get; set; }

        public string? JobOptionsId { get; set; }

        public string? JobOptionsName { get; set; }

        /// <summary>
        /// Each entry groups one target language with its files, word counts, progress and total
        /// cost.
        /// </summary>
        public List<LanguagePairDetail>? LanguagePairDetails { get; set; }

        public string? Organization { get; set; }

        /// <summary>
        /// ProjectContact is untyped, so its content arrives as whatever JSON value the response
        /// holds.
        /// </summary>
        public object? ProjectContact { get; set; }

        public string? ProviderJobId { get; set; }

        public int SourceFiles { get; set; }

        public int SourceWords { get; set; }

        public DateTime? AuthorizedDate { get; set; }

        public bool CanBeCancelled { get; set; }

        public bool HasApprovalStep { get; set; }

        public bool AllowOnlyOnlineAccessToProject { get; set; }
        /// <summary>
        /// double type is used Because of CS0266 error
        /// </summary>
        public double Cost { get; set; }

        /// <summary>
        /// Each CostDetail is one named cost line; its amount is in Value.
        /// </summary>
        public List<CostDetail>? CostDetails { get; set; }

        public string? CreatedByUserId { get; set; }

        public string? CreatedByUserName { get; set; }

        public DateTime? CreatedDate { get; set; }

        public CurrencyInfo? CurrencyInfo { get; set; }

        public DateTime? DeliveredDate { get; set; }

        public DateTime? DeliveryEstimate { get; set; }

        public string? Description { get; set; }

        public DateTime? DueDate { get; set; }

        /// <summary>
        /// DurationHours is untyped, unlike the Duration string above.
        /// </summary>
        public object? DurationHours { get; set; }

        public int FuzzyWords { get; set; }

        public bool HasReference { get; set; }

        public bool HasReferenceFiles { get; set; }

        public bool HasMultipleBatches { get; set; }

        public int HundredWords { get; set; }

        public string? Id { get; set; }

        public List<Metadata>? Metadata { get; set; }

        /// <summary>
        /// Languages is a count, not a list; the language entries are in TargetLanguages.
        /// </summary>
        public int Languages { get; set; }

        public string? Name { get; set; }

        public int NewWords { get; set; }

        public int PerfectMatchWords { get; set; }

        public int PercentComplete { get; set; }

        public object? ProjectGroupGuid { get; set; }

        public object? ProjectGroupId { get; set; }

        public object? ProjectGroupName { get; set; }

        /// <summary>
        /// ProjectOptionName, ProjectOptionsName and ProjectOptionsLocalizedName are separate
        /// properties, each filled only from the JSON field that matches its own name.
        /// </summary>
        public string? ProjectOptionsId { get; set; }

        public string? ProjectOptionName { get; set; }

        public string? ProjectOptionsName { get; set; }

        public string? ProviderProjectId { get; set; }

        public string? ProjectOptionsLocalizedName { get; set; }

        public int ProjectType { get; set; }

        public int RepeatedWords { get; set; }

        public int LockedWords { get; set; }

        public string? ScopeOptionId { get; set; }

        public string? ScopeOptionName { get; set; }

        public int StartedBatches { get; set; }

        /// <summary>
        /// SourceLangauge has the same four fields as TargetLanguage and LanguageProjectDetails,
        /// yet it is a distinct class.
        /// </summary>
        public SourceLangauge? SourceLangauge { get; set; }

        public int WordCount { get; set; }

        /// <summary>
        /// Status is kept as the raw integer; nothing here converts it to ProjectStatusEnum.
        /// </summary>
        public int Status { get; set; }

        public List<LanguageProjectDetails>? TargetLanguages { get; set; }

        public double TMSavings { get; set; }
    }
    /// <summary>
    /// One pricing band; the per-word costs are untyped, so numbers and nulls both deserialize.
    /// </summary>
    public class CostBand
    {
        public int BandId { get; set; }

        public int WordCount { get; set; }

        public object? RepeatedCostPerWord { get; set; }

        public object? WordCost { get; set; }

        public int MinValue { get; set; }
    }
    public class Currency
    {
        public string? Code { get; set; }

        public string? Symbol { get; set; }
    }
    /// <summary>
    /// A language with code, culture code, name and short name; File uses it for its target.
    /// </summary>
    public class TargetLanguage
    {
        public string? Code { get; set; }

        public string? CultureCode { get; set; }

        public string? Name { get; set; }

        public string? ShortName { get; set; }
    }
    /// <summary>
    /// Detail for one file within a language pair. Its simple name matches System.IO.File, so code
    /// that imports both namespaces must qualify one of them.
    /// </summary>
    public class File
    {
        public string? AnnotatedFileId { get; set; }

        public object? AnnotatedFileStoredDate { get; set; }

        public DateTime? AuthorizedDate { get; set; }

        public bool CanBeCancelled { get; set; }
        /// <summary>
        /// double type is used Because of CS0266 error.
        /// </summary>
        public double Cost { get; set; }

        public List<CostBand>? CostBands { get; set; }

        public string? CostMatrixName { get; set; }

        public object? Folder { get; set; }

        public int FuzzyWords { get; set; }

        public int HundredWords { get; set; }

        public int LockedWords { get; set; }

        public string? Id { get; set; }

        public string? InContextPreviewStatus { get; set; }

        public string? Language { get; set; }

        public string? Name { get; set; }

        public int NewWords { get; set; }

        public int PerfectMatchWords { get; set; }

        public int RepeatedWords { get; set; }

        /// <summary>
        /// Reviewer and sign-off entries are untyped objects; nothing here gives their shape.
        /// </summary>
        public List<object>? PortalReviewers { get; set; }

        public List<object>? PortalSignoffers { get; set; }

        public string? SourceId { get; set; }

        public int Status { get; set; }

        public TargetLanguage? TargetLanguage { get; set; }

        public double TMLeverage { get; set; }

        public double TMSavings { get; set; }

        public int TotalWords { get; set; }
    }
    /// <summary>
    /// The language type used by LanguagePairDetail and by ProjectRoot.TargetLanguages.
    /// </summary>
    public class LanguageProjectDetails
    {
        public string? Code { get; set; }

        public string? CultureCode { get; set; }

        public string? Name { get; set; }

        public string? ShortName { get; set; }
    }
    /// <summary>
    /// Totals for one target language, together with the files that belong to it.
    /// </summary>
    public class LanguagePairDetail
    {
        public List<File>? Files { get; set; }

        public int FuzzyWords { get; set; }

        public int HundredWords { get; set; }

        public LanguageProjectDetails? Language { get; set; }

        public int NewWords { get; set; }

        public int PercentComplete { get; set; }

        public int PerfectMatchWords { get; set; }

        public int RepeatedWords { get; set; }

        public int LockedWords { get; set; }

        public double TMLeverage { get; set; }

        public double TMSavings { get; set; }

        public double TotalCost { get; set; }

        public int TotalWords { get; set; }
    }
    /// <summary>
    /// One cost line with a numeric Value; Language, Description and CostBandDetails are untyped.
    /// </summary>
    public class CostDetail
    {
        public string? Comment { get; set; }

        public bool IsPromoDisc { get; set; }

        public object? Language { get; set; }

        public string? Name { get; set; }
        /// <summary>
        /// double type is used Because of CS0266 error.
        /// </summary>
        public double Value { get; set; }

        public object? Description { get; set; }

        public object? CostBandDetails { get; set; }
    }
    public class CurrencyInfo
    {
        public string? Code { get; set; }

        public string? Symbol { get; set; }
    }
    /// <summary>
    /// Has the same fields as ProjectOptionsMetadata, except that DefaultValue is object and
    /// Options is List&lt;object&gt;, so values cannot be assigned between the two types directly.
    /// </summary>
    public class Metadata
    {
        public string? Id { get; set; }

        public string? Name { get; set; }

        public string? Description { get; set; }

        public string? Value { get; set; }

        public object? Language { get; set; }

        public object? DefaultValue { get; set; }

        public string? Watermark { get; set; }

        public bool IsRequired { get; set; }

        public bool IsReadOnly { get; set; }

        public int Type { get; set; }

        public int Control { get; set; }

        public int TotalOptionsCount { get; set; }

        public int MinOptionLength { get; set; }

        public int MaxOptionLength { get; set; }

        public List<object>? Options { get; set; }

        public int MaximumLength { get; set; }
    }    
    public class SourceLangauge
    {
        public string? Code { get; set; }

        public string? CultureCode { get; set; }

        public string? Name { get; set; }

        public string? ShortName { get; set; }
    }
}
