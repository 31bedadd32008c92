/*
 * Holds one file to upload: its name, MIME type and contents as a string.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class FileUpload
    {
        public string? FileName { get; set; }
        public string? MIMEType { get; set; }

        public string? File { get; set; }
    } 
}
