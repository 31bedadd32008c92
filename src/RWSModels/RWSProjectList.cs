/*
 * Holds the rows of the project list table and groups them by status. RWSProjectListModel holds
 * its own type in DetailList, so one row can carry child rows. The constructor starts that list
 * empty, so rows can be appended to it at once. ProjectDetailList pairs one status with its rows.
 */
#nullable enable
using System;
using System.Collections.Generic;

namespace LorreRel.RWSModels
{
    /// <summary>
    /// Class use to set fields of Project list table in UI
    /// </summary>
    public class RWSProjectListModel
    {
        public RWSProjectListModel()
        {
            DetailList = new List<RWSProjectListModel>();
        }
        public string? ProjectId { get; set; }
        public string? ProjectName { get; set; }
        /// <summary>
        /// The DateTime fields here are not nullable, so dates that are never set read as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ProjectCreationDate { get; set; }
        public DateTime ProjectDelivered { get; set; }
        public string? ProjectOption { get; set; }
        public DateTime ProjectDueDate { get; set; }
        public string? Language { get; set; }
        public string? StatusText { get; set; }
        public string? ImportStatus { get; set; }
        public List<RWSProjectListModel>? DetailList { get; set; }
    }
    public class ProjectDetailList
    {
        public RWSEnumConfig.ProjectStatusEnum StatusList { get; set; }
        public List<RWSProjectListModel>? DetailList { get; set; }
    }
}
