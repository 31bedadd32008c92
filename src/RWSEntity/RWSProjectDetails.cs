/*
 * Stores a single integer TargetPages value in the RWSProjectDetails table, optionally linked to a
 * parent RWSProject.
 */
using LorreRel.RWSModels;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LorreRel.RWSEntity
{
    /// <summary>
    /// The ForeignKey attribute on ProjectRefId names the ProjectRef navigation; because the id is
    /// nullable, a detail row can exist with no project.
    /// </summary>
    [Table("RWSProjectDetails")]
    public class RWSProjectDetails : RWSBase
    {
        /// <summary>
        /// Get or Set the ProjectDetailId
        /// </summary>
        [Key]
        public int ProjectDetailId { get; set; }

        /// <summary>
        /// Get or Set the TargetPages
        /// </summary>
        public int TargetPages { get; set; }

        /// <summary>
        /// Get or Set the Project Ref Id
        /// </summary>
        [ForeignKey("ProjectRef")]
        public int? ProjectRefId { get; set; }

        /// <summary>
        /// Get or Set the Project Ref
        /// </summary>
        public RWSProject ProjectRef { get; set; }
    }
}
