/*
 * Holds the result of uploading one file to a project: its ID, name hash, whether it is
 * translatable or reference, archive problems and word count.
 */
namespace LorreRel.RWSModels
{
    public class RWSProjectUploadFileRoot
    {
        public string? FileId { get; set; }
        public string? FileName { get; set; }
        public bool IsTranslatable { get; set; }
        public bool IsReference { get; set; }
        public string? FileNameHash { get; set; }
        /// <summary>
        /// ArchiveFileNameHashes and ProviderName are object-typed, so they accept any value,
        /// including null.
        /// </summary>
        public object? ArchiveFileNameHashes { get; set; }
        public bool UnsupportedFilesInArchive { get; set; }
        public bool ArchiveIsPasswordProtected { get; set; }
        public bool ArchiveIsUnsupported { get; set; }
        public bool UnsupportedAreReference { get; set; }
        public bool HasUnsupportedPathLength { get; set; }
        public object? ProviderName { get; set; }
        public int WordCount { get; set; }
        public bool UploadComplete { get; set; }
        public bool AllowAllFileExtensions { get; set; }
    }
}
