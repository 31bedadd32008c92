/*
 * Translation project entity that also serves as the form model for creating a project. Stored
 * fields keep the name, description, due date, target pages string, source and target language
 * codes, and the status, creation result and import data. Members marked NotMapped hold the
 * dropdown options, the page tree and the language pick lists for the view.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using LorreRel.Constants;
using LorreRel.RWSModels;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LorreRel.RWSEntity
{
    /// <summary>
    /// The Table attribute fixes the table name as RWSProject even though the context's DbSet is
    /// named RWSProjects. The name pattern rejects backslash, slash, colon, asterisk, question
    /// mark, both quote marks, angle brackets and the pipe, so "Q1/Launch" fails; an empty name
    /// passes the pattern but fails Required. Names are capped at 100 characters and descriptions
    /// at 250. SelectedSourceLanguageId and SelectedLanguagesID are required form fields that are
    /// not stored.
    /// </summary>
    [Table("RWSProject")]
    public class RWSProject : RWSBase
    {
        /// <summary>
        /// The option and language lists start empty rather than null, so views can enumerate them
        /// on a new instance; TargetPagesList and SelectedTargetPages stay null until set.
        /// </summary>
        public RWSProject()
        {
            ProjectOption = new List<SelectListItem>();
            SourceLanguage = new List<SelectListItem>();
            UnSelectedLanguages = new List<RWSLanguages>();
            SelectedLanguages = new List<RWSLanguages>();
        }

        /// <summary>
        /// Get or Set the ProjectId
        /// </summary>
        [Key]
        public int ProjectId { get; set; }

        /// <summary>
        /// Get or Set the Project Name
        /// </summary>
        [RegularExpression("^[^\\\\/:*?\"'<>|]*$", ErrorMessage = DataConstant.ProjectNameInvalidConstant)]
        [StringLength(100, ErrorMessage = "Name length can't be more than 100.")]
        [Required(ErrorMessage = "Project Name is Required")]
        [Display(Name = "Project Name")]
        public string ProjectName { get; set; }

        /// <summary>
        /// Get or Set the Project Description
        /// </summary>
        [StringLength(250, ErrorMessage = "project Description length can't be more than 250.")]
        [Required(ErrorMessage = "Project Description is Required")]
        [Display(Name = "Project Description")]
        public string ProjectDescription { get; set; }

        /// <summary>
        /// Get or Set the Project Options
        /// </summary>
        [Required(ErrorMessage = "Project Options is Required")]
        [Display(Name = "Project Options")]
        [NotMapped]
        public List<SelectListItem> ProjectOption { get; set; }

        /// <summary>
        /// Get or Set the Selected Project Option Id
        /// </summary>
        [Required(ErrorMessage = "Project Options is Required")]
        public string SelectedProjectOptionId { get; set; }

        /// <summary>
        /// Get or Set the Source Language
        /// </summary>
        [Required(ErrorMessage = "Source Language is Required")]
        [Display(Name = "Source Language")]
        [NotMapped]
        public List<SelectListItem> SourceLanguage { get; set; }

        /// <summary>
        /// Get or Set the Selected Source Language Id
        /// </summary>
        [NotMapped]
        [Required(ErrorMessage = "Source Language is Required")]
        public string SelectedSourceLanguageId { get; set; }

        /// <summary>
        /// Get or Set the TargetPages
        /// </summary>
        [Required(ErrorMessage = "Target Pages is Required")]
        [Display(Name = "Target Pages")]
        public string TargetPages { get; set; }

        /// <summary>
        /// Get or Set the SelectedTargetPages
        /// </summary>
        [NotMapped]
        public string[] SelectedTargetPages { get; set; }

        /// <summary>
        /// Get or Set the TargetPagesList
        /// </summary>
        [NotMapped]
        public List<TreeViewNode> TargetPagesList { get; set; }

        /// <summary>
        /// Get or Set the DueDate
        /// </summary>
        [Required(ErrorMessage = "Due Date is Required")]
        [Display(Name = "Due Date")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Get or Set the UnSelectedLanguages
        /// </summary>
        [Required(ErrorMessage = "Target Languages is Required")]
        [Display(Name = "Target Languages")]
        [NotMapped]
        public List<RWSLanguages> UnSelectedLanguages { get; set; }

        /// <summary>
        /// Get or Set the SelectedLanguages
        /// </summary>
        [NotMapped]
        public List<RWSLanguages> SelectedLanguages { get; set; }

        /// <summary>
        /// Get or Set the SelectedLanguagesID
        /// </summary>
        [NotMapped]
        [Required(ErrorMessage = "Target Languages is Required")]
        public string SelectedLanguagesID { get; set; }

        /// <summary>
        /// Get or Set the RWS SourceLanguageCode
        /// </summary>
        public string SourceLanguageCode { get; set; }

        /// <summary>
        /// Get or Set the RWS TargetLanguageCode
        /// </summary>
        public string TargetLanguageCode { get; set; }

        /// <summary>
        /// Get or Set the  Project Status
        /// </summary>
        public int ProjectStatus { get; set; }

        /// <summary>
        /// Get or Set the  Project Creation Result
        /// </summary>
        public int ProjectCreationResult { get; set; }

        /// <summary>
        /// Get or Set the  Project Creation Id
        /// </summary>
        public string ProjectCreationId { get; set; }

        /// <summary>
        /// Get or Set the  Project Creation Expect Extended Preparation Time
        /// </summary>
        public bool ProjectCreationExpectExtendedPreparationTime { get; set; }

        /// <summary>
        /// Get or Set the  Project Creation Is Users First Project
        /// </summary>
        public bool ProjectCreationIsUsersFirstProject { get; set; }

        /// <summary>
        /// Get or Set the Import status 
        /// </summary>
        public string ImportStatus { get; set; }
    }
}
