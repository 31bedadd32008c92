/*
 * Lists and serves the XML files kept under RWSFilesManage in the working directory, in an
 * UploadXMLFiles folder and a DownloadXMLFiles folder. Index renders the newest fifty files of
 * each folder as HTML snippets whose links carry the file name and the folder key "upload" or
 * "download" to Download. DownloadFiles zips a whole folder chosen by the same key. Caught errors
 * go to the logger and to the database service, then to the view or a 500 response.
 */
using Microsoft.AspNetCore.Mvc;
using LorreRel.Controllers;
using LorreRel.RWSFilters;
using LorreRel.RWSHelperRepository;
using LorreRel.RWSModels;
using System.IO.Compression;
using Path = System.IO.Path;

namespace LorreRel.Controllers
{
    [TypeFilter(typeof(RWSGlobalExceptionFilters))]
    public class RWSFileListController : BaseController
    {
        private readonly ILogger<RWSProjectListController> _logger;
        private readonly RWSCommonDBService _rwsCommonDBService;

        public RWSFileListController(RWSCommonDBService rwsCommonDBService, ILogger<RWSProjectListController> logger)
        {
            _logger = logger;
            _rwsCommonDBService = rwsCommonDBService;
        }
        [Route("[action]")]
        [HttpGet]

        public IActionResult Index()
        {
            // The model is created before the try so that the catch can still render the view with
            // whatever lists were filled, possibly none.
            FileListModel fileListModel = new FileListModel();
            try
            {
                var projectList = _rwsCommonDBService.GetAllProjectListFromDB();
                string RWSUploadFilesFolderPath = Path.Combine(Directory.GetCurrentDirectory(), "RWSFilesManage", "UploadXMLFiles");
                string RWSDownloadFilesFolderPath = Path.Combine(Directory.GetCurrentDirectory(), "RWSFilesManage", "DownloadXMLFiles");
                fileListModel.UploadFolderFiles = GetLatestFiles(RWSUploadFilesFolderPath, 50);
                fileListModel.DownloadFolderFiles = GetLatestFiles(RWSDownloadFilesFolderPath, 50);

                return View(fileListModel);
            }
            catch (Exception Ex)
            {
                _logger.LogError("LorreRel Project Debug Exception :" + Ex.Message);
                _rwsCommonDBService.RWSLogErrorToDB(Ex.StackTrace + "," + Ex.Message, nameof(RWSFileListController), nameof(Index));
                // A generic text is shown when the exception has an empty message.
                ViewData["Error"] = string.IsNullOrEmpty(Ex.Message) ? "Something went wrong!! Please Contact with your System Administrator" : Ex.Message;
                return View(fileListModel);
            }

        }
        /// <summary>
        /// Returns at most count snippets, newest first by last write time, and an empty list when
        /// the folder is missing. The link key is "upload" when the path contains UploadXMLFiles
        /// and "download" otherwise, matching the keys Download accepts.
        /// </summary>
        private List<string> GetLatestFiles(string folderPath, int count)
        {
            var directory = new DirectoryInfo(folderPath);
            string pathType = "download";
            if (folderPath.Contains("UploadXMLFiles"))
            {
                pathType = "upload";
            }
            if (!directory.Exists)
            {
                return new List<string>();
            }
            // The zone is looked up by its system id, and if the host has no zone with that id
            // this throws and Index goes to its catch.
            TimeZoneInfo istTimeZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");

            return directory.GetFiles()
                .OrderByDescending(f => f.LastWriteTime) // Sort by latest
                .Take(count)
                .Select(f =>
                {
                    // The creation time is shown as server time, and ConvertTime shifts it from
                    // the local zone into the India zone. For example, 10:00 on a server running
                    // in UTC shows 15:30.
                    DateTime utcTime = f.CreationTime;
                    DateTime istTime = TimeZoneInfo.ConvertTime(utcTime, istTimeZone);
                    // For example, report.xml in the upload folder gives
                    // /RWSFileList/download/report.xml/upload.
                    string fileName = $"/RWSFileList/download/{f.Name}/{pathType}";
                    return $@"
                   <a href='{fileName}'><b>File Name:</b> {Path.GetFileNameWithoutExtension(f.Name)}</a><br>
                    <b>Server Time Zone:</b> {utcTime:dd-MM-yyyy HH:mm:ss}<br>
                    <b>IST:</b> {istTime:dd-MM-yyyy HH:mm:ss}
                </div>";
                })
                .ToList();
        }
        [HttpGet("download/{fileName}/{folder}")]
        public IActionResult Download(string fileName,string folder)
        {
            // Only the exact, case-sensitive keys "upload" and "download" select a folder.
            string filePath = string.Empty;
            if (folder.Equals("upload"))
            {
             // Path.GetFileName keeps only the last segment of the supplied name, so the file is
             // looked up directly in the chosen folder.
             filePath = Path.Combine(Directory.GetCurrentDirectory(), "RWSFilesManage", "UploadXMLFiles", Path.GetFileName(fileName));
            }
            else if(folder.Equals("download"))
            {
                 filePath = Path.Combine(Directory.GetCurrentDirectory(), "RWSFilesManage", "DownloadXMLFiles", Path.GetFileName(fileName));
            }
                // The whole file is read into memory and sent as XML under the requested name.
                byte[] fileBytes = System.IO.File.ReadAllBytes(filePath);
                return File(fileBytes, "application/xml", fileName);



        }
        [HttpGet]
        [Route("downloadzip/{folder}")]
        public IActionResult DownloadFiles(string folder)
        {
            try
            {
                string folderPath = string.Empty;
                if (folder.Equals("upload"))
                {
                    folderPath = Path.Combine(Directory.GetCurrentDirectory(), "RWSFilesManage", "UploadXMLFiles");
                }
                else if (folder.Equals("download"))
                {
                    folderPath = Path.Combine(Directory.GetCurrentDirectory(), "RWSFilesManage", "DownloadXMLFiles");
                }
                // An unknown folder key leaves folderPath empty, which Directory.Exists reports as
                // missing, so the response is 404.
                if (!Directory.Exists(folderPath))
                {
                    return NotFound("Folder not found.");
                }

                var files = Directory.GetFiles(folderPath);
                if (files.Length == 0)
                {
                    return NotFound("No files found to download.");
                }

                using (var memoryStream = new MemoryStream())
                {
                    // Passing leaveOpen as true keeps memoryStream usable after the archive is
                    // disposed. Disposing the archive writes the zip's closing directory, so the
                    // stream is read only after this block ends.
                    using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
                    {
                        foreach (var filePath in files)
                        {
                            var fileInfo = new FileInfo(filePath);
                            // Each file is stored flat under its bare name, with no folder
                            // structure.
                            var zipEntry = archive.CreateEntry(fileInfo.Name);
                            using (var zipEntryStream = zipEntry.Open())
                            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                            {
                                fileStream.CopyTo(zipEntryStream);
                            }
                        }
                    }

                    memoryStream.Seek(0, SeekOrigin.Begin);
                    // ToArray copies the whole buffer regardless of the stream position. The zip
                    // name includes the current local time formatted by the server culture.
                    return File(memoryStream.ToArray(), "application/zip", $"{folder}_{DateTime.Now}.zip");
                }
            }
            catch (Exception Ex)
            {

                _logger.LogError("LorreRel Project Debug Exception :" + Ex.Message);
                _rwsCommonDBService.RWSLogErrorToDB(Ex.StackTrace + "," + Ex.Message, nameof(RWSFileListController), nameof(DownloadFiles));
                return StatusCode(500, "An error occurred: " + Ex.Message);
            }
        }

    }

}
