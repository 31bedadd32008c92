/*
 * Project status values the import job stores once it has imported a project's files. They agree
 * with RWSEnumConfig.ProjectStatusEnum: Exported is Completed (4), PartialExport is
 * PartialDownload (5), which GetNonTranslatedProjectListFromDB still treats as pending.
 */
namespace LorreRel.RWSModels
{
    public enum ProjectDownloadStatus
    {
        Exported = RWSEnumConfig.ProjectStatusEnum.Completed,
        PartialExport = RWSEnumConfig.ProjectStatusEnum.PartialDownload
    }
}
