/*
 * Holds the form data for creating a translation project, with validation attributes and Entity
 * Framework Core mappings. Properties marked NotMapped are form-only: option lists for dropdowns,
 * the page tree and the language pickers. The mapped fields hold the chosen IDs, codes, due date
 * and creation result. The constructor fills the dropdown and language lists, so a view can render
 * them before any data is loaded.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LorreRel.RWSModels;


public class RWSProjectModel : RWSBase
{
    /// <summary>
    /// TableViewList and TargetPagesList are not set here, so both stay null until code assigns
    /// them.
    /// </summary>
    public RWSProjectModel()
    {
        ProjectOption = new List<SelectListItem>();
        SourceLanguage = new List<SelectListItem>();
        UnSelectedLanguages = new List<RWSLanguages>();
        SelectedLanguages = new List<RWSLanguages>();
        Location = new List<SelectListItem>();
    }

    [Key]
    public int ProjectId { get; set; }

    /// <summary>
    /// The pattern rejects any name containing one of the listed characters. For example,
    /// "Q1/Report" fails because of '/', while "Q1 Report" passes. An empty name passes the
    /// pattern, but Required rejects it.
    /// </summary>
    [RegularExpression("^[^\\\\/:*?\"'<>|]*$", ErrorMessage = "Project name cannot contain the following characters: '\\ / : * ? \" ' < > |'")]
    [StringLength(100, ErrorMessage = "Name length can't be more than 100.")]
    [Required(ErrorMessage = "Project Name is Required")]
    [Display(Name = "Project Name")]
    public string? ProjectName { get; set; }

    [Required(ErrorMessage = "Project Description is Required")]
    [Display(Name = "Project Description")]
    [MaxLength(100, ErrorMessage = "Maximum character allowed is 100")]
    public string? ProjectDescription { get; set; }

    /// <summary>
    /// Required on a list only rejects null, so the empty lists from the constructor still pass
    /// validation.
    /// </summary>
    [Required(ErrorMessage = "Project Options is Required")]
    [Display(Name = "Project Options")]
    [NotMapped]
    public List<SelectListItem> ProjectOption { get; set; }

    [Required(ErrorMessage = "Location is Required")]
    [Display(Name = "Location")]
    [NotMapped]
    public List<SelectListItem> Location { get; set; }
    public List<TreeViewNodeSingleNode> TableViewList { get; set; }

    /// <summary>
    /// The chosen dropdown value is posted here as a string; ProjectOption only supplies the
    /// choices.
    /// </summary>
    [Required(ErrorMessage = "Project Options is Required")]
    public string? SelectedProjectOptionId { get; set; }

    [Required(ErrorMessage = "Location is Required")]
    public string? SelectedLocation { get; set; }

    [Required(ErrorMessage = "Source Language is Required")]
    [Display(Name = "Source Language")]
    [NotMapped]
    public List<SelectListItem> SourceLanguage { get; set; }

    [NotMapped]
    [Required(ErrorMessage = "Source Language is Required")]
    public string? SelectedSourceLanguageId { get; set; }

    /// <summary>
    /// TargetPages is a required, mapped string, while the NotMapped SelectedTargetPages array
    /// holds the individual selections.
    /// </summary>
    [Required(ErrorMessage = "Target Pages is Required")]
    [Display(Name = "Target Pages")]
    public string TargetPages { get; set; }

    [NotMapped]
    public string[]? SelectedTargetPages { get; set; }

    [NotMapped]
    public List<TreeViewNode> TargetPagesList { get; set; }

    [Required(ErrorMessage = "Target Languages are Required")]
    [Display(Name = "Target Languages")]
    [NotMapped]
    public List<RWSLanguages> UnSelectedLanguages { get; set; }
    [NotMapped]
    public List<RWSLanguages> SelectedLanguages { get; set; }

    /// <summary>
    /// SelectedLanguagesID carries the posted target-language choice as one string, separate from
    /// the two language lists.
    /// </summary>
    [NotMapped]
    [Required(ErrorMessage = "Target Languages are Required")]
    public string? SelectedLanguagesID { get; set; }
    public string? SourceLanguageCode { get; set; }
    public string? TargetLanguageCode { get; set; }

    public int ProjectStatus { get; set; }

    /// <summary>
    /// The property initializer makes the due date default to today's date with no time part.
    /// </summary>
    [Required(ErrorMessage = "Due Date is Required")]
    [Display(Name = "Due Date")]
    [DataType(DataType.Date)]
    [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}",
        ApplyFormatInEditMode = true)]
    public DateTime DueDate { get; set; } = DateTime.Today;

    /// <summary>
    /// These fields record the service's reply after a create call and are stored with the project.
    /// </summary>
    public int ProjectCreationResult { get; set; }
    public string? ProjectCreationId { get; set; }
    public bool ProjectCreationExpectExtendedPreparationTime { get; set; }
    public bool ProjectCreationIsUsersFirstProject { get; set; }
    [NotMapped]
    [DisplayName("Is Table View")]
    public bool IsTableView { get; set; }
}
