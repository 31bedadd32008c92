/*
 * Renders the page where editors create a translation project, as a Razor view over
 * RWSProjectModel. It writes styles, an optional success or error banner, and then either the
 * project form or an info notice, followed by the browser scripts that drive the form. The form
 * posts a name, description, due date, location and project option, plus hidden fields that the
 * scripts fill: the source language id, the target language ids, a JSON list of chosen pages and
 * blocks, and the table-view flag. On load the scripts fetch the content tree and table data once
 * and feed a lazily expanding Kendo TreeView and a paged Kendo Grid. Location filters the project
 * options, and the project option loads the language lists. Tree check flags and a Map of grid
 * rows both end in #hdnSelectedRow, which the submit handler checks before the form is allowed to
 * post.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using EPiServer;
    using EPiServer.ServiceLocation;

#nullable restore

#line default

    /// <summary>
    /// The Identifier metadata ties this class to the view path, so a request for the
    /// RWSCreateProject Index view resolves to it. The generic argument makes Model and Html typed
    /// to RWSProjectModel.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/RWSCreateProject/Index.cshtml")]
    [System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_RWSCreateProject_Index : Microsoft.AspNetCore.Mvc.Razor.RazorPage<LorreRel.RWSModels.RWSProjectModel>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Warning 1998 (async method without await) is switched off around this method because
        /// every step writes synchronously. Output goes out strictly top to bottom, so each script
        /// below can only find elements that were written before it, or that exist once the
        /// document-ready handlers fire.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // The content written below is rendered inside this layout page. The path must resolve
            // when the view runs or rendering fails.
            Layout = "~/Views/Shared/Layouts/RWSLayout.cshtml";
// Loads the Bootstrap stylesheet and script bundle with integrity hashes; the browser rejects
// either file if its bytes do not match, so changing a URL also means changing its hash. In the
// styles that follow, any element with the class required gets a red asterisk after it, which is
// how every mandatory label on the form is marked.
WriteLiteral("<!-- CSS only -->\r\n<link href=\"https://cdn.jsdelivr.net/npm/bootstrap@5.1.3/dist/css/bootstrap.min.css\" rel=\"stylesheet\"\r\n      integrity=\"sha384-1BmE4kWBq78iYhFldvKuhfTAU6auU8tT94WrHftjDbrCEXSU1oBoqyl2QvZ6jIW3\" crossorigin=\"anonymous\">\r\n<!-- JavaScript Bundle with Popper -->\r\n<script src=\"https://cdn.jsdelivr.net/npm/bootstrap@5.1.3/dist/js/bootstrap.bundle.min.js\"\r\n        integrity=\"sha384-ka7Sk0Gln4gmtz2MlQnikT1wXgYsOg+OMhuP+IlRH9sENBO0LRn5q+8nbTov4+1p\"\r\n        crossorigin=\"anonymous\"></script>\r\n\r\n<style>\r\n    .required::after {\r\n        content: \"*\";\r\n        font-weight: bold;\r\n        color: red;\r\n    }\r\n\r\n    input.k-textbox::placeholder,\r\n    input.k-input {\r\n        font-style: italic;\r\n        color: lightgray;\r\n    }\r\n\r\n    .k-grid-header .k-header .k-link,\r\n    .k-grid-header .k-link {\r\n        color: black !important;\r\n        font-size: 13px;\r\n        font-weight: bold;\r\n    }\r\n\r\n\r\n    label {\r\n        font-size: 14px !important\r\n    }\r\n\r\n    #filterText {\r\n        width: 100%;\r\n        box-si");
// #tree is held between 80 and 300 pixels and scrolls. The highlight rule styles the spans that
// the search box wraps around matched text. The grid body is pinned at 380 pixels so paging does
// not make the layout jump. The flex outerdiv keeps the block note and the Table View switch on
// one line, and the switch's margin-left auto pushes it to the right.
WriteLiteral(@"zing: border-box;
        padding: 6px;
        border-radius: 3px;
        border: 1px solid #d9d9d9;
    }

    .headerCheckbox {
        padding-left: 12px !important;
    }

    .isTableViewlbl {
        font-size: 20px;
    }

    .selectAll {
        margin: 17px 0;
    }

    #tree {
        height: auto;
        min-height: 80px;
        max-height: 300px;
        overflow-y: auto;
        border: 1px solid #d9d9d9;
    }

    span.k-in > span.highlight {
        background: #7EA700;
        color: #ffffff;
        border: 1px solid green;
        padding: 1px;
    }

    #grid .k-grid-content {
        min-height: 380px;
        max-height: 380px;
    }

    .outerdiv {
        display: flex;
        flex-direction: row;
    }

    .innerdiv {
        margin: 2px;
    }

    .switch {
        position: relative;
        display: inline-block;
        width: 45px;
        height: 20px;
    }

        .switch input {
            opacity: 0;
       ");
// The real checkbox is shrunk to zero and made transparent while the slider span is drawn over it;
// it still receives clicks through its label. On check the 15px knob moves 26px: it starts at left
// 2px, so it ends at 2 + 26 + 15 = 43 of the 45px track, leaving the same 2px gap on the right.
WriteLiteral(@"     width: 0;
            height: 0;
        }

    .slider {
        position: absolute;
        cursor: pointer;
        top: 0;
        left: 0;
        right: 0;
        bottom: 0;
        background-color: #ccc;
        -webkit-transition: .4s;
        transition: .4s;
    }

        .slider:before {
            position: absolute;
            content: """";
            height: 15px;
            width: 15px;
            left: 2px;
            bottom: 2px;
            background-color: white;
            -webkit-transition: .4s;
            transition: .4s;
        }

    input:checked + .slider {
        background-color: #2196F3;
    }

    input:focus + .slider {
        box-shadow: 0 0 1px #2196F3;
    }

    input:checked + .slider:before {
        -webkit-transform: translateX(26px);
        -ms-transform: translateX(26px);
        transform: translateX(26px);
    }

    /* Rounded sliders */
    .slider.round {
        border-radius: 20px;
    }

     ");
// Grid checkbox cells are centred both ways. The tableViewValidation variant of #footer currently
// has the same rules as #footer itself, so toggling that class changes nothing visible.
WriteLiteral(@"   .slider.round:before {
            border-radius: 50%;
        }

    .k-grid tr .checkbox-align {
        text-align: center;
        vertical-align: middle;
    }

    #footer {
        position: relative;
        /*margin-top: 30px;*/
        width: 100%;
    }

        #footer.tableViewValidation {
            position: relative;
            /*margin-top: 30px;*/
            width: 100%;
        }

    .validation-message {
        padding-bottom: 15px;
    }

    .k-grid .k-grouping-header {
        color: black !important;
        background-color: rgba(0, 0, 0, .05) !important;
    }

    /* Toggle Button */
    .cm-toggle {
        -webkit-appearance: none;
        -webkit-tap-highlight-color: transparent;
        position: relative;
        border: 0;
        outline: 0;
        cursor: pointer;
        margin: 10px;
    }


        /* To create surface of toggle button */
        .cm-toggle:after {
            content: '';
            width: 60px;
   ");
// The cm-toggle track is 60px wide and its 32px handle moves 32px when checked, so the handle ends
// flush with the track's right edge. The Kendo multi-check filter list is capped at 150px so long
// value lists scroll.
WriteLiteral(@"         height: 28px;
            display: inline-block;
            background: rgba(196, 195, 195, 0.55);
            border-radius: 18px;
            clear: both;
        }


        /* Contents before checkbox to create toggle handle */
        .cm-toggle:before {
            content: '';
            width: 32px;
            height: 32px;
            display: block;
            position: absolute;
            left: 0;
            top: -3px;
            border-radius: 50%;
            background: rgb(255, 255, 255);
            box-shadow: 1px 1px 3px rgba(0, 0, 0, 0.6);
        }


        /* Shift the handle to left on check event */
        .cm-toggle:checked:before {
            left: 32px;
            box-shadow: -1px 1px 3px rgba(0, 0, 0, 0.6);
        }

        /* Background color when toggle button will be active */
        .cm-toggle:checked:after {
            background: #16a085;
        }

    .k-multicheck-wrap {
        max-height: 150px !important;
    }");
// This grouping-header rule repeats an earlier one with the same selector and !important; since it
// comes later, it wins, and the group header shows gray text on white. The second #tree rule here
// sets a fixed 300px height, which overrides the earlier height auto.
WriteLiteral(@"

    .k-filtercell > .k-operator-hidden {
        padding-right: 0.3em !important;
    }

    .k-grid .k-grouping-header {
        color: gray !important;
        background-color: #fff !important;
    }
</style>
<style>
    html .k-dialog .k-window-titlebar {
        padding-left: 17px;
    }

    .k-dialog .demo-section {
        padding: 17px;
    }

    #filterText {
        width: 100%;
        box-sizing: border-box;
        padding: 6px;
        border-radius: 3px;
        border: 1px solid #d9d9d9;
    }

    .selectAll {
        margin: 17px 0;
    }

    #result {
        color: #9ca3a6;
        float: right;
    }

    #tree {
        height: 300px;
        overflow-y: auto;
        border: 1px solid #d9d9d9;
    }

    #openWindow {
        min-width: 180px;
    }
</style>
<style>
    #loader {
        text-align: center;
        margin-top: 10px;
        display: flex;
    }

        #loader img {
            width: 20px;
            /* Adj");
// The tree spinner starts at opacity 0 and uses Bootstrap's spinner-grow keyframes. Disabled Kendo
// dropdowns and multiselects are greyed with the same background Bootstrap uses for disabled
// inputs, so they match the disabled project option select.
WriteLiteral(@"ust the size as needed */
            height: 20px;
            /* Adjust the size as needed */
        }

    .spinner-grow-treeview {
        display: inline-block;
        width: 2rem;
        height: 2rem;
        vertical-align: -0.125em;
        background-color: currentColor;
        border-radius: 50%;
        opacity: 0;
        -webkit-animation: .75s linear infinite spinner-grow;
        animation: .75s linear infinite spinner-grow;
    }

    .k-multiselect.k-header {
        border: 1px solid #ced4da;
    }

    .k-multiselect input.k-textbox::placeholder, input.k-input {
        font-style: normal;
        color: black;
    }

    span.k-dropdown.form-control[aria-disabled=""true""],
    .k-multiselect.form-control.k-state-disabled .k-multiselect-wrap {
        background-color: #e9ecef;
        opacity: 1;
    }
</style>
");
            // The banner appears only when the controller placed a value under ViewData Success.
            // It gets the id successMessage so the script further down can fade it out after seven
            // seconds.
            if (ViewData["Success"] != null)
            {
WriteLiteral("    <p class=\"alert alert-success\" id=\"successMessage\" style=\"text-align:center;font-size:12px\">");
#nullable restore
                                                    // Write HTML-encodes the value, so markup in the
                                                    // message shows as text.
                                                    Write(ViewData["Success"]);

#line default
#line hidden
#nullable disable
WriteLiteral("</p>\r\n");
#nullable restore
}

#line default
#line hidden
#nullable disable
#nullable restore
 // The error banner has no id and stays on screen. The same key also replaces the whole form below
 // with an info notice.
 if (ViewData["Error"] != null)
{

#line default
#line hidden
#nullable disable
WriteLiteral("    <p class=\"alert alert-danger\" style=\"text-align:center;font-size:12px\">");
#nullable restore
                                                   Write(ViewData["Error"]);

#line default
#line hidden
#nullable disable
WriteLiteral("</p>\r\n");
#nullable restore
}

#line default
#line hidden
#nullable disable
WriteLiteral("<div class=\"epi-formArea\">\r\n");
#nullable restore
     // The form is rendered only when there is no error; otherwise the user sees only the
     // contact-administrator notice, and none of the form's elements exist for the scripts.
     if (ViewData["Error"] == null)
    {
        // Passing null for action and controller posts back to the current route. The id
        // createProject is what the submit handler binds to. Disposing the using block writes the
        // closing form tag.
        using (Html.BeginForm(null, null, FormMethod.Post, new { id = "createProject" }))
        {
            

#line default
#line hidden
#nullable disable
#nullable restore
       // Emits the hidden anti-forgery field, so a post action that validates antiforgery tokens
       // receives a matching token.
       Write(Html.AntiForgeryToken());

#line default
#line hidden
#nullable disable
#nullable restore
       // The Kendo language widgets are built on select elements without name attributes, so their
       // choices reach model binding only through these hidden inputs. The ids are overridden to
       // the ones the scripts write to. The multiselect writes an array, which jQuery stores in a
       // text input as a comma-joined string, so picking ids 3 and 7 posts "3,7".
       Write(Html.HiddenFor(m => m.SelectedLanguagesID, new { @id = "hdnSelectedTargetLanguagesID" }));

#line default
#line hidden
#nullable disable
#nullable restore
       // Cleared each time the project option changes, so a source language from an earlier option
       // is never posted.
       Write(Html.HiddenFor(m => m.SelectedSourceLanguageId, new { @id = "hdnSelectedSourceLanguageId" }));

#line default
#line hidden
#nullable disable
#nullable restore
       // Holds the JSON array of chosen pages and blocks, written by the tree handlers or at
       // submit from the grid selection. Submit is blocked while it is empty.
       Write(Html.HiddenFor(m => m.TargetPages, new { @id = "hdnSelectedRow" }));

#line default
#line hidden
#nullable disable
#nullable restore
       Write(Html.HiddenFor(m => m.SelectedTargetPages, new { @id = "hdnSelectedRow" }));

#line default
#line hidden
#nullable disable
#nullable restore
       // Posted as "true" or "false", copied from the Table View switch on each change. The switch
       // itself has no name and is not submitted.
       Write(Html.HiddenFor(m => m.IsTableView, new { @id = "isTabularView" }));

#line default
#line hidden
#nullable disable
WriteLiteral("            <div class=\"row\">\r\n                <div class=\"col-sm-12\">\r\n                    <div class=\"form-group row\">\r\n                        ");
#nullable restore
                   // The required class on the label adds the red asterisk. The name itself is
                   // checked for emptiness only by isFormValid in the script.
                   Write(Html.LabelFor(m => m.ProjectName, new { @class = "col-md-3 control-label required" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                        <div class=\"col-md-9\">\r\n                            ");
#nullable restore
                       // Calls validateProjectName on every input event, so the character filter
                       // runs on each keystroke or paste.
                       Write(Html.TextBoxFor(m => m.ProjectName, new { @class = "form-control", @oninput = "validateProjectName(this)" }));
WriteLiteral("\r\n                            <span id=\"invalidCharactersMessage\" class=\"text-danger\" style=\"display:none\">");
Write(LorreRel.Constants.DataConstant.ProjectNameInvalidConstant);
WriteLiteral("</span>");

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                            ");
#nullable restore
                       // Shows model errors for the name that the server adds before re-rendering
                       // this view.
                       Write(Html.ValidationMessageFor(m => m.ProjectName, "", new { @class = "text-danger" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n");
WriteLiteral("                        </div>\r\n                    </div>\r\n                    <div class=\"form-group row\">\r\n                        ");
#nullable restore
                   Write(Html.LabelFor(m => m.ProjectDescription, new { @class = "col-md-3 control-label required" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                        <div class=\"col-md-9\">\r\n                            ");
#nullable restore
                       // The description is required only by the client-side isFormValid check and
                       // the label marking.
                       Write(Html.TextBoxFor(m => m.ProjectDescription, new { @class = "form-control" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                            ");
#nullable restore
                       Write(Html.ValidationMessageFor(m => m.ProjectDescription, "", new { @class = "text-danger" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                        </div>\r\n                    </div>\r\n                    <div class=\"form-group row\">\r\n                        ");
#nullable restore
                   Write(Html.LabelFor(m => m.DueDate, new { @class = "col-md-3 control-label required" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                        <div class=\"col-md-9\">\r\n                            ");
#nullable restore
                       // Renders a datetime-local input with id txtDate. Whatever value the model
                       // supplies here is replaced on page load, because the date scripts below
                       // write their own value into this input.
                       Write(Html.TextBoxFor(model => model.DueDate, new { @id = "txtDate", @Value = Model.DueDate.ToString("MM-dd-yyyy:HH:mm"), @class = "form-control dueDateTextBox", @placeholder = "Enter due date here...", @type = "datetime-local" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n\r\n                            ");
#nullable restore
                       // The id error-message is where the input handler writes the future-date
                       // warning. The DueDateSelected class is what the change handler hides or
                       // shows.
                       Write(Html.ValidationMessageFor(m => m.DueDate, "", new { @class = "text-danger DueDateSelected", id = "error-message" }));

#line default
#line hidden
#nullable disable
WriteLiteral(@"
                        </div>
                    </div>
                </div>

                <div class=""col-sm-12"">
                    <div class=""form-group row"">
                        ");
#nullable restore
                   Write(Html.LabelFor(m => m.Location, new { @class = "col-md-3 control-label required" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                        <div class=\"col-md-9\">\r\n                            ");
#nullable restore
                       // The option label adds an empty-value first entry. Choosing a real
                       // location triggers the script that filters and enables the project
                       // options.
                       Write(Html.DropDownListFor(a => a.SelectedLocation, Model.Location, "Please select location", new { @class = "form-control" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                            ");
#nullable restore
                       Write(Html.ValidationMessageFor(m => m.SelectedLocation, "", new { @class = "text-danger" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                        </div>\r\n                    </div>\r\n\r\n                    <div class=\"form-group row\">\r\n                        ");
#nullable restore
                   Write(Html.LabelFor(m => m.ProjectOption, new { @class = "col-md-3 control-label required" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                        <div class=\"col-md-9\">\r\n                            ");
#nullable restore
                       // Rendered disabled, and disabled controls are not included in a form post,
                       // so this value is sent only after a location has enabled the select.
                       Write(Html.DropDownListFor(a => a.SelectedProjectOptionId, Model.ProjectOption, "Please select project option", new { @class = "form-control", @disabled = "disabled" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                            ");
#nullable restore
                       // Shows model errors for the project option after a server round trip.
                       Write(Html.ValidationMessageFor(m => m.SelectedProjectOptionId, "", new { @class = "text-danger" }));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n                        </div>\r\n                    </div>\r\n\r\n                    <div class=\"form-group row\">\r\n                        ");
#nullable restore
                   // The label reads from SourceLanguage, but the select that follows is a plain
                   // element filled later by a Kendo DropDownList.
                   Write(Html.LabelFor(m => m.SourceLanguage, new { @class = "col-md-3 control-label required" }));

#line default
#line hidden
#nullable disable
// The noSourceLangs div receives a setup hint when the chosen project option has no source
// languages. The hidden span is shown by the change and submit handlers when no source language is
// picked.
WriteLiteral("\r\n                        <div class=\"col-md-9\">\r\n\r\n                            <select id=\"SelectedSourceLanguageId\" class=\"form-control\" style=\"width:100%;\"></select>\r\n                            <div id=\"noSourceLangs\"></div>\r\n                            <div class=\"validation-message\">\r\n                                <span style=\"display:none\" class=\"text-danger selectedSourceLanguageSpan\">\r\n                                    Source Language is\r\n                                    Required\r\n                                </span>\r\n                            </div>\r\n                        </div>\r\n                    </div>\r\n                    <div class=\"form-group row\">\r\n                        ");
#nullable restore
                   // Labels the target-language multiselect. The model property named here is used
                   // only for the label text.
                   Write(Html.LabelFor(m => m.UnSelectedLanguages, new { @class = "col-md-3 control-label required" }));

#line default
#line hidden
#nullable disable
// The noTargetLangs div gets the same setup hint for empty target lists. The Target Pages heading
// uses the required class only for its asterisk, because page selection is enforced in script.
WriteLiteral("\r\n                        <div class=\"col-md-9\">\r\n                            <select id=\"SelectedLanguagesID\" class=\"form-control\" style=\"width:100%;\"></select>\r\n                            <div id=\"noTargetLangs\"></div>\r\n                            <div class=\"validation-message\">\r\n                                <span style=\"display:none\" class=\"text-danger UnSelectedTargetLanguageSpan\">\r\n                                    Target Languages are\r\n                                    Required\r\n                                </span>\r\n                            </div>\r\n                        </div>\r\n                    </div>\r\n\r\n                </div>\r\n            </div>\r\n            <div>\r\n                <div class=\"form-group row\">\r\n                    <h7 class=\"required\">Target Pages</h7>\r\n                    <hr />\r\n                    <div class=\"col-md-12\">\r\n                        <div class=\"outerdiv\">\r\n                            <div class=\"innerdiv innerParagraph\">\r\n                             ");
// The tree view container starts hidden and is shown by the first ready handler. The filter box
// searches only node text that has already been rendered in the tree.
WriteLiteral(@"   <p style=""color: #35B2EA; font-size:10px"">
                                    *(B) denotes the block and others than (B) are pages
                                </p>
                            </div>

                            <div class=""innerdiv"" style=""margin-left: auto;"">
                                <label for=""isTableViewChkbox"" class=""isTableViewlbl"">Table View</label>
                                <label class=""switch"">
                                    <input type=""checkbox"" id=""isTableViewChkbox"">
                                    <span class=""slider round""></span>
                                </label>
                            </div>
                        </div>

                        <div id=""treeview-container"" style=""display: none;"">

                            <div class=""spinner-grow-treeview spinner-grow-sm"" role=""status""></div>
                            <input id=""filterText"" type=""text"" placeholder=""Search Pages/Block Properties"" />
          ");
// Select All calls chbAllOnChange directly. The #result span is rewritten by setMessage with the
// current tree selection count.
WriteLiteral(@"                  <div class=""selectAll"">
                                <input type=""checkbox"" name=""checkboxtargetPages"" id=""chbAll""
                                       class=""k-checkbox k-checkbox-md k-rounded-md"" onchange=""chbAllOnChange()"" />
                                <label class=""k-checkbox-label"" for=""chbAll"">Select All</label>
                                <span id=""result"">0 pages/blocks selected</span>
                            </div>

                            <div id=""tree""></div>

                        </div>

                        <div id=""tableview-container"" style=""display: none;"">
                            <!-- Content of div2 -->
                            <div id=""data-container"">
                                <div id=""selected-count"" style=""text-align: right; font-size: 14px; padding: 10px 0;""></div>
                                <div id=""grid""></div>
                            </div>
                        </div>
                    </div>
");
// The TargetPagesSpan error is written visible but hidden on document ready. Selection handlers
// and the submit handler show it again when nothing is chosen.
WriteLiteral(@"                    <div>
                    </div>
                </div>
            </div>
            <div id=""footer"" class=""form-group row"">
                <div class=""validation-message"">
                    <span class=""text-danger TargetPagesSpan"">Please select page/Blocks</span>
                </div>
                <div class=""col-md-offset-2 col-md-10"">
                    <input type=""submit"" class=""btn btn-primary"" value=""Create Project"" />
                </div>
            </div>
");
#nullable restore
        }
    }
    else
    {

#line default
#line hidden
#nullable disable
// Shown in place of the whole form whenever ViewData Error is set.
WriteLiteral("        <div class=\"alert alert-info\" style=\"text-align:center;font-size:12px\" role=\"alert\">\r\n            <strong> Info! </strong> Please contact with your system administrator !!\r\n        </div>\r\n");
#nullable restore
    }

#line default
#line hidden
#nullable disable
// validateProjectName both tests and removes characters only when an element with id
// invalidCharactersMessage exists. The pattern has no global flag, so one event removes the first
// match only: typing "a:" leaves "a". The ready handler waits seven seconds, fades the success
// banner, and replaces the address with url.pathname alone, which drops every query parameter and
// not just Message and Status.
WriteLiteral("</div>\r\n\r\n<script>\r\n    function validateProjectName(input) {\r\n        var invalidCharacters = /[\\\\/:*?\"\'<>\\|]/;\r\n        var invalidCharactersMessage = document.getElementById(\'invalidCharactersMessage\');\r\n        if (invalidCharactersMessage !== null && invalidCharacters.test(input.value)) {\r\n            invalidCharactersMessage.style.display = \'block\';\r\n            input.value = input.value.replace(invalidCharacters, \'\');\r\n        } else {\r\n            if (invalidCharactersMessage!==null)\r\n            invalidCharactersMessage.style.display = \'none\';\r\n        }\r\n    }\r\n\r\n</script>\r\n\r\n<script>\r\n    $(document).ready(function () {\r\n        setTimeout(function () {\r\n            $(\"#successMessage\").fadeOut();\r\n            if (window.history.replaceState) {\r\n                const url = new URL(window.location);\r\n                url.searchParams.delete(\'Message\');\r\n                url.searchParams.delete(\'Status\');\r\n                window.history.replaceState({}, document.title, url.pathname);\r\n            }\r\n  ");
// Starts in tree mode whatever the switch shows. PreparePlaceHolders sets the Search placeholder
// on the grid filter inputs, which carry the filterbox class added by the filter cell template.
WriteLiteral(@"      }, 7000);
    });
</script>
<script>
    $(document).ready(function () {
        $('#treeview-container').show();
        $('#tableview-container').hide();
        function PreparePlaceHolders() {
            $("".filterbox"").attr(""placeholder"", ""Search"");
            $('.k-input').attr('placeholder', 'Search');
        }
");
// Copies the switch state into #isTabularView and swaps the containers. Going to table view also
// hides the block note and reapplies placeholders. Next, a new script declares tree counters
// shared by the tree functions, and a Map of selected grid rows keyed by Kendo uid that keeps
// selections across grid pages.
WriteLiteral(@"            $('#isTableViewChkbox').change(function () {
                $('#isTabularView').val($(this).is(':checked'));
                if ($(this).is(':checked')) {
                    PreparePlaceHolders();
                    $('#footer').addClass('tableViewValidation');
                    $('#treeview-container').hide();
                    $('.innerParagraph').hide();
                    $('#tableview-container').show();
                }
                else {
                    $('.innerParagraph').show();
                    $('#footer').removeClass('tableViewValidation');
                    $('#treeview-container').show();
                    $('#tableview-container').hide();
                }
            });
    });
</script>


<script>
    var totalNodeCount = 0;
    var selectedNodeCount = 0;

    var selectedRowItemsMap = new Map()

    $(document).ready(function () {

        function updateSelectedCount() {
            var count = selectedRowItemsMap.size;
   ");
// get finds children in the preloaded tree: a falsy id returns the root array, and otherwise it
// searches depth first for the node with that id and returns its items. With data [{id:1,
// items:[{id:5}]}], get(data, 5) finds node 5 with no items and returns undefined, which makes the
// reader ask the server. The single GET returns jsonItem for the tree and tableViewItem for the
// grid.
WriteLiteral(@"         $(""#selected-count"").text(count + "" pages/blocks selected"");
            return count;
        }

        function get(data, id) {
            if (!id) {
                return data;
            } else {
                for (var i = 0; i < data.length; i++) {
                    if (data[i].id == id) {
                        return data[i].items;
                    } else if (data[i].items) {
                        var result = get(data[i].items, id);
                        if (result) return result;
                    }
                }
            }
        }


        $.ajax({
            url: '/RWSCreateProject/GetEpiserverTreeData',
            type: 'GET',
            dataType: 'json',
            success: function (data) {
                var localData = data.jsonItem;
                var myDataSource = new kendo.data.HierarchicalDataSource({
                    transport: {
                        read: function (options) {
                            var id");
// Preloaded children are served locally; a missing or empty list triggers a by-id request. After
// server children arrive, onCheckUnCheck runs again so the count and Select All include the new
// checkboxes. On error only the log is written and options.success is not called for that read.
WriteLiteral(" = options.data.id;\r\n                            var data = get(localData, id);\r\n                            if (data != null && data.length > 0) {\r\n                                options.success(data);\r\n                            }\r\n                            else {\r\n                                $.ajax({\r\n                                    url: \'/RWSCreateProject/GetEpiserverTreeDataById\',\r\n                                    type: \'GET\',\r\n                                    dataType: \'json\',\r\n                                    data: {\r\n                                        \"Id\": id\r\n                                    },\r\n                                    success: function (data) {\r\n                                        options.success(data);\r\n                                        onCheckUnCheck();\r\n\r\n                                    },\r\n                                    error: function (res) {\r\n                                        console.log(res);\r\n                                 ");
// Declaring id as the model id is what makes the tree pass options.data.id to the reader when a
// node expands. The grid works on the already loaded rows, with id treated as a non-editable
// string.
WriteLiteral(@"   }
                                });
                            }
                        }
                    },
                    schema: {
                        model: {
                            id: ""id""
                        }
                    }
                });


                var dataSourceOptions = new kendo.data.DataSource({
                    data: data.tableViewItem,
                    batch: true,
                    pageSize: 10,
                    autoSync: true,
                    schema: {
                        model: {
                            id: ""id"",
                            fields: {
                                id: {
                                    editable: false,
                                    type: ""string"",
                                }
                            }
                        }
                    }
                });
                var filterConfig = {
                    cell: {
      ");
// Text columns match by "contains". The ID column uses "eq", so filtering "12" does not match
// "123". The cell template stretches each filter input, tags it with filterbox for the placeholder
// code, and sets data-value-update to input so the filter follows typing.
WriteLiteral(@"                  operator: ""contains"",
                        suggestionOperator: ""contains"",
                        template: function (args) {
                            args.element.css(""width"", ""100%"").addClass(""k-textbox filterbox"").attr(""data-value-update"", ""input"");
                        },
                        showOperators: false
                    }
                }
                var IdFilterConfig = {
                    cell: {
                        operator: ""eq"",
                        suggestionOperator: ""equals"",
                        template: function (args) {
                            args.element.css(""width"", ""100%"").addClass(""k-textbox filterbox"").attr(""data-value-update"", ""input"");
                        },
                        showOperators: false
                    }
                }

                var dropdownFilterConfig = {
                    template: function (args) {
                        // create a DropDownList of unique value");
// The selectable column renders the row checkboxes whose state drives the change handler and the
// selection map.
WriteLiteral(@"s (colors)
                        args.element.kendoDropDownList({
                            dataSource: args.dataSource,
                            dataTextField: ""itemtype"",
                            dataValueField: ""itemtype"",
                            valuePrimitive: true
                        });
                    },
                    showOperators: false
                }
                var columnOptions = [{
                    selectable: true,
                    width: 75,
                    attributes: {
                        ""class"": ""checkbox-align"",
                    },
                    headerAttributes: {
                        ""class"": ""checkbox-align headerCheckbox"",
                    }
                },
                {
                    field: ""id"",
                    title: ""ID"",
                    editable: false,
                    filterable: IdFilterConfig,

                    width: 150

                },
                ");
// Item Name, Item Type and Parent Name each filter by substring through filterConfig.
WriteLiteral(@"{
                    field: ""text"",
                    title: ""Item Name"",
                    filterable: filterConfig,
                    editable: false,
                    width: 200
                },
                {
                    field: ""itemType"",
                    title: ""Item Type"",
                    editable: false,
                    filterable: filterConfig,
                    width: 100
                },
                {
                    field: ""parentName"",
                    title: ""Parent Name"",
                    editable: false,
                    filterable: filterConfig,
                    width: 200
                }
                ];

                var kendoGridOption = {
                    dataSource: dataSourceOptions,
                    filterable: {
                        mode: ""row""
                    },
                    columns: columnOptions,
                    editable: false,
                    groupable: {
  ");
// dataBound runs after every page, sort, filter or group change. It binds rows through onDataBound
// and then reselects the rows whose uid is in the map, so choices made on other pages come back
// when the user returns to them.
WriteLiteral(@"                      messages: {
                            empty: ""Drag and drop columns here for focused search""
                        }
                    },
                    sortable: true,
                    scrollable: true,
                    dataBound: function (e) {
                        onDataBound.call(this, e);
                        var items = e.sender.items();
                        var itemsToSelect = [];
                        items.each(function (index) {
                            var dataItem = e.sender.dataItem(this);
                            if (selectedRowItemsMap.has(dataItem[""uid""])) {
                                itemsToSelect.push(this);
                            }
                        });

                        e.sender.select(itemsToSelect);
                    },
                    noRecords: {
                        template: ""No data available on current page. Current page is: #=this.dataSource.page()#""
                    },");
// The change handler looks only at rows on the current page: selected rows are stored by uid and
// unselected rows are deleted. Rows on other pages stay in the map, so selecting 3 on page 1 and 2
// on page 2 gives a count of 5.
WriteLiteral(@"
                    navigatable: true,
                    allowCopy: {
                        delimeter: "","",
                    },
                    pageable: {
                        refresh: true,
                        pageSizes: true,
                        buttonCount: 5,
                        pageSize: 20
                    },
                    change: function (e) {
                        var selectedRows = this.select();

                        //check if in context
                        var items = e.sender.items();
                        items.each(function (index) {
                            let dataItem = e.sender.dataItem(this);
                            let isSelected = this.className.indexOf(""k-state-selected"") >= 0;
                            isSelected ? selectedRowItemsMap.set(dataItem[""uid""], dataItem) : selectedRowItemsMap.delete(dataItem[""uid""])
                        });
                        let selectedRowCount = updateSelectedCount();
 ");
// The empty-selection error follows the map size. The tree is built with load on demand, and with
// checkChildren, checking a node also checks its loaded children. Every check event recomputes the
// selection from the data.
WriteLiteral(@"                       if (selectedRowCount === 0) {
                            $("".TargetPagesSpan"").show();
                        } else {
                            $("".TargetPagesSpan"").hide();
                        }

                    }
                };

                // Now you can bind the dataSource to the Kendo Grid
                $(""#grid"").kendoGrid(kendoGridOption);


                // Now you can bind the dataSource to the Kendo TreeView
                $(""#tree"").kendoTreeView({
                    loadOnDemand: true,
                    checkboxes: {
                        checkChildren: true
                    },
                    dataSource: myDataSource,
                    check: onCheckUnCheck,
                    expand: onExpand
                });

                // Optionally, you can hide the loader here
                hideLoader();
            },
            error: function () {
                // Handle error if needed
              ");
// The loader is hidden on both success and failure. checkUncheckAllNodes walks children.view()
// recursively, so it reaches only children already loaded. chbAllOnChange counts the rendered
// checkbox inputs as the total.
WriteLiteral(@"  hideLoader();
            }
        })
    });

    function showLoader() {
        $("".TargetPagesSpan"").hide();
        $("".spinner-grow-treeview"").show();

    }

    function hideLoader() {

        $("".spinner-grow-treeview"").hide();
    }



    function checkUncheckAllNodes(nodes, checked) {

        for (var i = 0; i < nodes.length; i++) {
            nodes[i].set(""checked"", checked);

            if (nodes[i].hasChildren) {
                checkUncheckAllNodes(nodes[i].children.view(), checked);
            }
        }
    }

    function chbAllOnChange() {
        var checkedNodes = [];
        var treeView = $(""#tree"").data(""kendoTreeView"");
        var isAllChecked = $('#chbAll').prop(""checked"");
        checkUncheckAllNodes(treeView.dataSource.view(), isAllChecked)
        if (isAllChecked) {
            var allNodes = [];
            totalNodeCount = $('#tree input[type=""checkbox""]').length;
            selectedNodeCount = totalNodeCount;
            setMe");
// Select All stores every checked node as JSON, and unchecking clears the hidden field.
// getCheckedNodes records text, id and itemType for every checked node, parents as well as
// children, so a checked parent with two loaded children yields three entries.
WriteLiteral(@"ssage(totalNodeCount);
            getCheckedNodes(treeView.dataSource.view(), allNodes);
            $('#hdnSelectedRow').val(JSON.stringify(allNodes));
        } else {
            selectedNodeCount = 0;
            setMessage(0);
            $('#hdnSelectedRow').val('');
        }
    }

    function getCheckedNodes(nodes, checkedNodes) {

                                                     var node;
        for (var i = 0; i < nodes.length; i++) {
            node = nodes[i];
            if (node.checked) {
                checkedNodes.push({
                    text: node.text,
                    id: node.id,
                    itemType: node.itemType
                });
            }
            if (node.hasChildren) {
                getCheckedNodes(node.children.view(), checkedNodes);
            }
        }
    }

    function onCheckUnCheck(e) {
        var checkedNodes = [];
        var treeView = $(""#tree"").data(""kendoTreeView"");
        totalNodeCount = $('#tree input[type=""checkbox""]').length;
        getCheckedNodes(treeView.dataSource.view(), checkedNodes);
        selectedNodeCount = checkedNodes.length;

        if (totalNodeCount != selectedNodeCount) {
            $('#chbAll').prop('checked', false);
        } else {
            $('#chbAll').prop('checked', true);
        }
        setMessage(chec");
// onCheckUnCheck ticks Select All only when the number of checked data nodes equals the number of
// rendered checkbox inputs. onExpand shows every item under an expanded node only while the search
// box is empty, undoing earlier filter hiding. setMessage updates the count and the page error.
WriteLiteral(@"kedNodes.length);

        if (checkedNodes.length > 0) {
            $('#hdnSelectedRow').val(JSON.stringify(checkedNodes));
        } else {
            $('#hdnSelectedRow').val('');
        }
    }

    function onExpand(e) {
        if ($(""#filterText"").val() == """") {
            $(e.node).find(""li"").show();
        }
    }

    function setMessage(checkedNodes) {

        var message;

        if (checkedNodes > 0) {
            message = checkedNodes + "" target pages/blocks selected"";
            $(""#result"").html(message);
            $("".TargetPagesSpan"").hide();
        } else {
            message = ""0 target pages/blocks selected"";
            $(""#result"").html(message);
            $("".TargetPagesSpan"").show();
        }
    }


    $(""#filterText"").keyup(function (e) {
        var filterText = $(this).val();
        if (filterText !== """" && filterText.length > 2) {
            $("".selectAll"").css(""visibility"", ""hidden"");
            $(""#tree .k-group .k-group .k");
// Filtering starts at three characters and hides Select All while active. It hides nested items
// and then reveals the ancestors of nodes whose rendered text contains the term; jQuery :contains
// compares case-sensitively. Old highlight spans are removed by resetting each span to its plain
// text, so highlights do not nest.
WriteLiteral("-in\").closest(\"li\").hide();\r\n            $(\"#tree .k-group\").closest(\"li\").hide();\r\n            $(\"#tree .k-in:contains(\" + filterText + \")\").each(function () {\r\n                $(this).parents(\"ul, li\").each(function () {\r\n                    var treeView = $(\"#tree\").data(\"kendoTreeView\");\r\n                    treeView.expand($(this).parents(\"li\"));\r\n                    $(this).show();\r\n                });\r\n            });\r\n            $(\"#tree .k-group .k-in:contains(\" + filterText + \")\").each(function () {\r\n                $(this).parents(\"ul, li\").each(function () {\r\n                    $(this).show();\r\n                });\r\n            });\r\n            $(\"#tree\" + \' li.k-item\').show();\r\n            $(\'span.k-in > span.highlight\').each(function () {\r\n                $(this).parent().text($(this).parent().text());\r\n                $(\"#tree .k-group .k-in:contains(\" + filterText + \")\").each(function () {\r\n                    $(this).parents(\"ul, li\").each(function () {\r\n                        $(this).show(");
// Highlighting is case-insensitive: with text "Home Page" and term "PAG", indexOf finds 5, the
// result becomes "Home " plus a highlight span around "Pag", q moves to 8, and the remaining "e"
// is appended. A span is rewritten only when q is above 0, meaning at least one match was found.
WriteLiteral(@");
                    });
                });
            });

            // ignore if no search term
            if ($.trim($(this).val()) === '') {
                return;
            }

            var term = this.value.toUpperCase();
            var tlen = term.length;

            $(""#tree"" + ' span.k-in').each(function (index) {
                var text = $(this).text();
                var html = '';
                var q = 0;
                var p;

                while ((p = text.toUpperCase().indexOf(term, q)) >= 0) {
                    html += kendo.htmlEncode(text.substring(q, p)) + '<span class=""highlight"">' + kendo.htmlEncode(text.substr(p, tlen)) + '</span>';
                    q = p + tlen;
                }

                if (q > 0) {
                    html += kendo.htmlEncode(text.substring(q));
                    $(this).html(html);

                    $(this).parentsUntil('.k-treeview').filter('.k-item').each(function (index, element) {
                        $(this).data('SearchTerm', term);
        ");
// Each ancestor item of a match stores the upper-cased term as SearchTerm and is expanded, which
// can trigger load-on-demand reads for nodes not yet loaded.
WriteLiteral(@"                $(""#tree"").data(""kendoTreeView"").expand(element)
                    });


                }
            });

            $(""#tree .k-group .k-in:contains("" + filterText + "")"" + ' li.k-item:not(:has("".highlight""))').hide();
");
// Below three characters the filter is cleared: all items are shown, then descendants of top-level
// nodes with no data-expanded attribute are hidden again so collapsed nodes look collapsed. Select
// All becomes visible again.
WriteLiteral(@"        } else {
            $(""#tree .k-group"").find(""li"").show();
            var nodes = $(""#tree > .k-group > li"");
            $.each(nodes, function (i, val) {
                if (nodes[i].getAttribute(""data-expanded"") == null) {
                    $(nodes[i]).find(""li"").hide();
                }
            });
            $(""#tree-standards .k-group"").find(""ul"").hide();
            $(""#tree-standards .k-group"").find(""li"").show();
            $("".selectAll"").css(""visibility"", ""visible"");
        }
    });
</script>

<script type=""text/javascript"">
    $(document).ready(function () {
        const datetimePicker = document.getElementById('txtDate');
        const errorMessage = document.getElementById('error-message');

        // Event listener to validate selected date and time
        datetimePicker.addEventListener('input', function () {
            const selectedDateTime = new Date(datetimePicker.value);
            const currentDateTime = new Date();

            // Disab");
// The value of a datetime-local input parses as local time. A past choice shows the warning,
// resets the input to the current minute and blurs it. getCurrentDateTime builds yyyy-MM-ddTHH:mm
// with zero padding, so month 3 becomes "03" and minute 7 becomes "07".
WriteLiteral(@"le past dates
            if (selectedDateTime < currentDateTime) {
                errorMessage.textContent = 'Please select a future date and time.';
                datetimePicker.value = getCurrentDateTime();
                datetimePicker.blur();
            } else {
                errorMessage.textContent = ''; // Clear the error message when the selected date is valid
            }
        });


        // Get the current date and time in the format required by datetime-local input
        function getCurrentDateTime() {
            const now = new Date();
            const year = now.getFullYear();
            const month = (now.getMonth() + 1).toString().padStart(2, '0');
            const day = now.getDate().toString().padStart(2, '0');
            const hours = now.getHours().toString().padStart(2, '0');
            const minutes = now.getMinutes().toString().padStart(2, '0');
            return `${year}-${month}-${day}T${hours}:${minutes}`;
        }

        // Set initial ");
// This sets the input to the current time. The next ready handler runs afterwards and overwrites
// it. The change handler hides or shows the DueDateSelected span, which is also where server
// messages for the due date appear.
WriteLiteral(@"value to current date and time
        datetimePicker.value = getCurrentDateTime();


        $('#txtDate').change(function (e) {
            console.log(""e.target.value"", e.target.value);
            if (e.target.value != '') {
                $("".DueDateSelected"").hide();
            }
            else
                $("".DueDateSelected"").show();
        });
    });
</script>



<script type=""text/javascript"">
    $(document).ready(function () {
        var disabledMindate = new Date(Date.now() - new Date().getTimezoneOffset() * 60000).toISOString().slice(0, 16);
        $("".dueDateTextBox"").attr(""min"", disabledMindate);

        var currentDate = new Date();
        currentDate.setDate(currentDate.getDate() + 6);
        currentDate.setMinutes(currentDate.getMinutes() - currentDate.getTimezoneOffset());
        var minDate = currentDate.toISOString().slice(0, 16);
        $("".dueDateTextBox"").val(minDate);
    });
</script>

<script>

    $(document).ready(function () {
        var projectOptionList = $(""#SelectedProjectOptionId"").children();

        $(""#SelectedLanguagesID"").kendoMultiSelect({
            dat");
// min is set to the current time and the value to six days ahead, both shifted by the time-zone
// offset before toISOString so that they stay local time; slicing to 16 characters leaves the
// yyyy-MM-ddTHH:mm form the input expects. The full project option list is captured before any
// filtering so location changes can restore options removed earlier. The target multiselect starts empty and disabled.
WriteLiteral(@"aTextField: ""languageName"",
            dataValueField: ""languageID"",
            dataSource: [],
            filter: ""contains"",
            placeholder: ""Please select target languages..."",
            downArrow: true,
            change: function (e) {
                var value = this.value();
                $('#hdnSelectedTargetLanguagesID').val(value);
                value && value.length ? $("".UnSelectedTargetLanguageSpan"").hide() : $("".UnSelectedTargetLanguageSpan"").show()
            },
            enable: false,
            autoClose: false
        });

        $(""#SelectedSourceLanguageId"").kendoDropDownList({
            dataTextField: ""text"",
            dataValueField: ""value"",
            dataSource: [],
            optionLabel: ""Please select source language..."",
            downArrow: true,
            autoWidth: true,
            change: function (e) {
                var value = this.value();
                $('#hdnSelectedSourceLanguageId').val(value);
           ");
// Location changes rebuild the project options from the saved full list. The list keeps the empty
// placeholder and the options whose value ends with "|" and the location id, so "7|12" stays for
// location "12" and "7|2" is dropped. The first option is then selected and change is triggered
// so the language lists reset.
WriteLiteral(@"     value ? $("".selectedSourceLanguageSpan"").hide() : $("".selectedSourceLanguageSpan"").show();
            },
            enable: false
        });

        $(""#SelectedLocation"").change(function () {
            let selectedLocationId = $(this).val();
            if (selectedLocationId) {
                $('#SelectedProjectOptionId').empty()
                $('#SelectedProjectOptionId').append(
                    projectOptionList.filter(function () {
                        return !$(this).val() || $(this).val().endsWith('|' + selectedLocationId)
                    })
                );

                $(""#SelectedProjectOptionId"").prop(""disabled"", false)
                $('#SelectedProjectOptionId option:eq(0)').prop('selected', true)
                $(""#SelectedProjectOptionId"").trigger(""change"");
            } else {
                $('#SelectedProjectOptionId option:eq(0)').prop('selected', true)
                $(""#SelectedProjectOptionId"").trigger(""change"");
                $(""#Sele");
// Both lists and both hidden language values are cleared before any request, so languages from a
// previous project option can never be submitted. The request goes to a relative URL and sends the
// chosen option as the item parameter.
WriteLiteral(@"ctedProjectOptionId"").prop(""disabled"", true)
            }
        })


        $(""#SelectedProjectOptionId"").change(function () {
            var projectOptionId = $(this).val();
            var srcLangDrpDown = $(""#SelectedSourceLanguageId"").data(""kendoDropDownList"");
            var trgLangDrpDown = $(""#SelectedLanguagesID"").data(""kendoMultiSelect"");
            srcLangDrpDown.setDataSource([]);
            trgLangDrpDown.setDataSource([]);

            $('#hdnSelectedSourceLanguageId').val('');
            $('#hdnSelectedTargetLanguagesID').val('');

            if (projectOptionId) {
                $.getJSON(""RWSNewProjects/GetSourceTargetLanguage"", {
                    item: $(""#SelectedProjectOptionId"").val()
                }, function (data) {
                    data = data.data;
                    var srcDataSource = new kendo.data.DataSource({
                        data: data.sourceLanguage,
                        sort: { field: ""text"", dir: ""asc"" }
                   ");
// Source items use text and value, targets use languageName and languageID, and both are sorted by
// name. Both widgets are enabled even when a list comes back empty; in that case a setup hint is
// written under the empty one.
WriteLiteral(@" });
                    var trgDataSource = new kendo.data.DataSource({
                        data: data.unSelectedLanguages,
                        sort: { field: ""languageName"", dir: ""asc"" }
                    });

                    srcLangDrpDown.setDataSource(srcDataSource);
                    srcLangDrpDown.enable(true)
                    trgLangDrpDown.setDataSource(trgDataSource);
                    trgLangDrpDown.enable(true)

                    if (data.sourceLanguage == undefined || data.sourceLanguage.length == 0) {
                        $(""#noSourceLangs"").html(""You need to enable language in admin section and select languages at start page"");
                        $("".spinner-grow"").hide();
                    } else {
                        $(""#noSourceLangs"").html("""");
                    }
                    if (data.unSelectedLanguages == undefined || data.unSelectedLanguages.length == 0) {
                        $(""#noTargetLangs"").html(""You need to enable");
// Clearing the option empties the underlying selects and disables both widgets, leaving the hidden
// values already blanked above. onDataBound binds each grid row to its data item with kendo.bind.
WriteLiteral(@" language in admin section and select languages at start page"");
                        $("".spinner-grow"").hide();
                    } else {
                        $(""#noTargetLangs"").html("""");
                    }
                });
            }
            else {
                $(""#SelectedSourceLanguageId"").empty();
                $(""#SelectedLanguagesID"").empty();
                $("".spinner-grow"").hide();
                srcLangDrpDown.enable(false)
                trgLangDrpDown.enable(false)
            }
        });
    });

</script>

<script>
    $(document).ready(function () {
        $("".TargetPagesSpan"").hide();
    });

    function onDataBound(e) {
        var grid = this;
        grid.table.find(""tr"").each(function () {
            var dataItem = grid.dataItem(this);
            kendo.bind($(this), dataItem);
        });
    }

    $('#createProject').submit(function (e) {
        var selectedSourceLanguage = $(""#hdnSelectedSourceLanguageId"").val();
");
// Several checks may each call preventDefault; any one of them stops the post. In table view the
// map is written to #hdnSelectedRow here, so the tree's earlier value is replaced. In tree view
// the value kept by the check handlers is used. isFormValid is the final gate over all fields; on
// success the map is emptied.
WriteLiteral(@"        var selectedTargetLanguage = $(""#hdnSelectedTargetLanguagesID"").val();
        var isTableView = $('#isTableViewChkbox').is(':checked');
        if (selectedSourceLanguage === '' || selectedTargetLanguage === '') {
            selectedSourceLanguage === '' ? $("".selectedSourceLanguageSpan"").show() : $("".selectedSourceLanguageSpan"").hide();
            selectedTargetLanguage === '' ? $("".UnSelectedTargetLanguageSpan"").show() : $("".UnSelectedTargetLanguageSpan"").hide();
            e.preventDefault();
        }

        if (isTableView) {
            getSelectedRowsData(e);
        } else if ($('#hdnSelectedRow').val() == '') {
            $("".TargetPagesSpan"").show();
            e.preventDefault();
        }

        if (isFormValid()) {
            $(""#overlay"").show();
            selectedRowItemsMap = new Map()
        } else {
            e.preventDefault();
        }
    });

    function isFormValid() {
        let projName = $(""#ProjectName"").val()
        let projDesc ");
// Each value is coerced with !!, so an empty string or undefined fails. getSelectedRowsData
// serializes the full data of every mapped row, not just the three fields the tree stores, and
// blocks submit when the map is empty.
WriteLiteral(@"= $(""#ProjectDescription"").val()
        let dueDate = $(""#txtDate"").val()
        let projectOption = $(""#SelectedProjectOptionId"").val()
        let location = $(""#SelectedLocation"").val()
        let selectedSourceLanguage = $(""#hdnSelectedSourceLanguageId"").val();
        let selectedTargetLanguages = $(""#hdnSelectedTargetLanguagesID"").val();
        let selectedRows = $('#hdnSelectedRow').val();

        return (!!projName && !!projDesc && !!dueDate && !!location && !!projectOption && !!selectedSourceLanguage && !!selectedTargetLanguages && !!selectedRows)
    }

    function getSelectedRowsData(e) {
        var selectedRows = [...selectedRowItemsMap.values()]
        if (selectedRows.length > 0) {
            $("".TargetPagesSpan"").hide();
            var value = JSON.stringify(selectedRows);
            $('#hdnSelectedRow').val(value);
        } else {
            $("".TargetPagesSpan"").show();
            $("".TableListSpan"").val('Please select Page/Blocks');
            $("".TableList");
WriteLiteral("Span\").show();\r\n            e.preventDefault();\r\n        }\r\n    }\r\n\r\n</script>\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// These properties are assigned by view activation before ExecuteAsync runs; default! only
        /// silences nullable warnings.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// The typed helper behind every LabelFor, TextBoxFor, HiddenFor and DropDownListFor call
        /// in the form, with expressions checked against RWSProjectModel.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<LorreRel.RWSModels.RWSProjectModel> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
