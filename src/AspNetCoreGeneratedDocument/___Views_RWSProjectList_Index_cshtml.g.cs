#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor.Internal;
    using Microsoft.AspNetCore.Mvc.RazorPages;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.Routing;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
#nullable restore
#line 2 "Views/RWSProjectList/Index.cshtml"
using LorreRel.RWSModels;

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/RWSProjectList/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_RWSProjectList_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<LorreRel.RWSModels.ProjectDetailList>
    {
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line (1,1)-(4,1) 26 "Views/RWSProjectList/Index.cshtml"

    ViewBag.Title = "Projects List";
    Layout = "~/Views/Shared/Layouts/RWSLayout.cshtml";

#line default
#line hidden
#nullable disable
            WriteLiteral(@"<style>
    .no-data {
        text-align: center;
        font-size: large;
    }

    input {
        height: -webkit-fill-available;
    }

    .statusDropDown {
        margin-left: 1%;
    }

    select {
        height: -webkit-fill-available;
    }

    .font-format {
        font-size: 13px;
    }

    .search-form {
        padding-bottom: 10px;
    }

    .ul.pagination {
        display: inline-block;
        padding: 0;
        margin: 0;
    }

    ul.pagination li {
        display: inline;
    }

        ul.pagination li a {
            color: black;
            float: left;
            padding: 8px 16px;
            text-decoration: none;
            transition: background-color .3s;
        }

            ul.pagination li a.active {
                background-color: #4CAF50;
                color: white;
            }

            ul.pagination li a:hover:not(.active) {
                background-color: #ddd;
            }

    .text-format {
        padding-bottom: 25%;
        font-size: larger;
    }

    input.k-textbox::placeholder, input.k-input {
        font-style: italic;
        color: lightgray;
    }

    .k-grid-header .k-header .k-link, .k-grid-header .k-link {
        color: black !important;
        font-size: 13px;
        font-weight: bold;
    }


    #grid .k-grid-content {
        min-height: 380px;
        max-height: 380px;
    }

    .k-grid td,
    .k-grid-header th.k-header,
    .k-filter-row th, .k-grid-header th.k-header {
        padding: 0.5em 0.5em;
    }

    .k-grid .k-grouping-header {
        color: black !important;
        background-color: rgba(0,0,0,.05) !important;
    }

    .k-multicheck-wrap {
        max-height: 150px !important;
    }

    .k-filtercell > .k-operator-hidden {
        padding-right: 0.3em !important;
    }

    .k-grid .k-grouping-header {
        color: gray !important;
        background-color: #fff !important;
    }

    .k-grid-content tr td {
        font-size: 14px;
    }

    #importDialogContent .k-grid-content, #projectDetailDialog {
        min-height: 100px;
    }

    .alert {
        width: 512px;
        padding: 16px;
        margin: 8px;
        max-width: 90%;
    }


    .alert-title {
        margin-top: 0;
        margin-bottom: 8px;
        font-size: 18px;
        font-family: ""Poppins"", sans-serif;
    }

    .alert-content {
        margin: 0;
        font-size: 14px;
        font-family: ""Open Sans"", sans-serif;
        color: #555555;
    }

    .alert-success {
        border-left: 4px solid #2ec946;
        background-color: rgba(46, 201, 70, 0.05);
    }

        .alert-success .alert-title {
            color: #2ec946;
        }

    .alert-danger {
        border-left: 4px solid #ff3838;
        background-color: rgba(255, 56, 56, 0.05);
    }

        .alert-danger .alert-title {
            color: #ff3838;
        }

    .k-widget.k-window.k-dialog:has(> #projectDetailDialog) {
        position: absolute !important;
        top: 50% !important;
        left: 50% !important;
        transform: translate(-50%, -50%) !important;
    }

    .k-dialog .k-window-titlebar {
        border-bottom: 1px solid #dbdbdb;
    }

    #importDialog, #projectDetailDialog {
        padding: 1em;
    }

    .actionMenu {
        display: inline-block;
        position: relative;
    }

    .dropdown-content {
        display: none;
        z-index: 1;
        background: #f2f2f2;
        position: absolute;
        right: 0;
        width: 100px;
        overflow: auto;
        box-shadow: -3px 2px 10px 0px #bebebe
    }

    .actionMenu:hover .dropdown-content {
        display: block;
    }

    .dropdown-content span {
        display: block;
        color: #000000;
        padding: 5px;
        text-decoration: none;
    }

        .dropdown-content span.disabled {
            color: #999;
            pointer-events: none;
        }

        .dropdown-content span:hover {
            color: #FFFFFF;
            background-color: #00A4BD;
        }

    #detailDataLoader {
        top: 50% !important;
        left: 50% !important;
    }
</style>

");
#nullable restore
#line 230 "Views/RWSProjectList/Index.cshtml"
  
    if (ViewData["Success"] != null)
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("    <p class=\"alert alert-success\" id=\"successMessage\" style=\"text-align:center;font-size:12px\"> ");
#nullable restore
#line 233 "Views/RWSProjectList/Index.cshtml"
                                                                                                        Write(ViewData["Success"]);

#line default
#line hidden
#nullable disable
            WriteLiteral("</p>\r\n");
#nullable restore
#line 234 "Views/RWSProjectList/Index.cshtml"
    }
    if (ViewData["Error"] != null)
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("    <p class=\"alert alert-danger\" style=\"text-align:center;font-size:12px\">");
#nullable restore
#line 236 "Views/RWSProjectList/Index.cshtml"
                                                                                                Write(ViewData["Error"]);

#line default
#line hidden
#nullable disable
            WriteLiteral("</p>\r\n");
#nullable restore
#line 237 "Views/RWSProjectList/Index.cshtml"
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n<div id=\"projectList\">\r\n    <div class=\"btn-grp d-flex justify-content-end mb-2\">\r\n        <button class=\"btn btn-small btn-secondary\" onclick=\"location.href = window.location.origin + window.location.pathname;\">Refresh </button>\r\n    </div>\r\n");
#nullable restore
#line 243 "Views/RWSProjectList/Index.cshtml"
     if (Model.DetailList != null && Model.DetailList.Count > 0)
    {

#line default
#line hidden
#nullable disable
            WriteLiteral(@"        <div id=""tableview-container"">
            <div id=""data-container"">
                <div id=""grid""></div>
            </div>
            <div id=""importDialog"" class=""d-flex flex-column""></div>
            <div id=""projectDetailDialog"" class=""d-flex flex-column""></div>
            <div id=""importNotification""></div>
        </div>
");
#nullable restore
#line 252 "Views/RWSProjectList/Index.cshtml"
    }
    else if (ViewData["Error"] != null && ViewData["Error"].ToString().Length == 0)
    {

#line default
#line hidden
#nullable disable
            WriteLiteral(@"        <div class=""alert alert-info"" role=""alert"">
            <strong> Info! </strong> No Project is found!!
        </div>
");
#nullable restore
#line 256 "Views/RWSProjectList/Index.cshtml"
    }

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</div>
<script>
    $(document).ready(function () {
        setTimeout(function () {
            $(""#successMessage"").fadeOut();

            if (window.history.replaceState) {
                const url = new URL(window.location);
                url.searchParams.delete('Message');
                url.searchParams.delete('Status');
                window.history.replaceState({}, document.title, url.pathname);
            }
        }, 7000);
    });
</script>

<script>
    $('#btn-reload').on('click', function () {
        location.reload(true);
    });
    window.setTimeout(function () {
        window.location.reload();
    }, 5 * 60 * 1000);

    $(document).on('click', '.link-projectName', function (e) {
        var grid = $(""#grid"").data(""kendoGrid"");
        var dataItem = grid.dataItem($(this).closest('tr'));
        createProjectDetailsDialog(dataItem.ProjectId);
    });
</script>

<script>
    $(document).ready(function () {
        var tableData = ");
#nullable restore
#line 286 "Views/RWSProjectList/Index.cshtml"
     Write(Html.Raw(ViewBag.TableViewItem));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n        var dataSourceOptions = new kendo.data.DataSource({\r\n            data: tableData,\r\n            sort: { field: \"ProjectCreationDate\", dir: \"desc\" },\r\n            batch: true,\r\n            pageSize: 10,\r\n            autoSync: true,\r\n            schema: {\r\n                parse: function (response) {\r\n                    var projectList = [];\r\n                    for (var i = 0; i < response.length; i++) {\r\n                        var createDateNoTime = new Date(response[i].ProjectCreationDate);\r\n                        var projectDeliveredDateNoTime = new Date(response[i].ProjectDelivered);\r\n                        var projectDueDateNoTime = new Date(response[i].ProjectDueDate);\r\n                        var project = {\r\n                            ProjectId: response[i].ProjectId,\r\n                            DetailList: response[i].DetailList,\r\n                            Language: response[i].Language,\r\n                            ProjectCreationDate: response[i].ProjectCreationDate,\r\n             ");
            WriteLiteral(@"               ProjectDelivered: response[i].ProjectDelivered,
                            ProjectDueDate: response[i].ProjectDueDate,
                            ProjectName: response[i].ProjectName,
                            ProjectOption: response[i].ProjectOption,
                            StatusText: response[i].StatusText,
                            ImportStatus: response[i].ImportStatus,
                            CreateDateNoTime: new Date(
                                createDateNoTime.getFullYear(),
                                createDateNoTime.getMonth(),
                                createDateNoTime.getDate()
                            ),
                            ProjectDeliveredDateNoTime: new Date(
                                projectDeliveredDateNoTime.getFullYear(),
                                projectDeliveredDateNoTime.getMonth(),
                                projectDeliveredDateNoTime.getDate()
                            ),
                       ");
            WriteLiteral(@"     ProjectDueDateNoTime: new Date(
                                projectDueDateNoTime.getFullYear(),
                                projectDueDateNoTime.getMonth(),
                                projectDueDateNoTime.getDate()
                            )
                        };
                        projectList.push(project);
                    }
                    return projectList;
                },
                model: {
                    id: ""ProjectId"",
                    fields: {

                        ProjectName: {
                            editable: false,
                            type: ""string"",
                        },

                        ProjectDueDate: {
                            editable: false,
                            type: ""date"",
                        },

                        ProjectCreationDate: {
                            editable: false,
                            type: ""date"",
                        },

     ");
            WriteLiteral(@"                   ProjectDelivered: {
                            editable: false,
                            type: ""date"",
                        },

                        CreateDateNoTime: {
                            editable: false,
                            type: ""date"",
                        },

                        ProjectDueDateNoTime: {
                            editable: false,
                            type: ""date"",
                        },

                        ProjectDeliveredDateNoTime: {
                            editable: false,
                            type: ""date"",
                        },

                        StatusText: {
                            editable: false,
                            type: ""string"",
                        },

                        ImportStatus: {
                            editable: false,
                            type: ""string"",
                        }
                    }
                }
");
            WriteLiteral(@"            }
        });
        var filterConfig = {
            cell: {
                operator: ""contains"",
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



        var autoCompleteFilter = {
            ui: function titleFilter(element) {
                element.kendoAutoComplete({
                    dataSource: StatusText
                });
            }
");
            WriteLiteral(@"        }

        var dropdownFilterConfig = {
            template: function (args) {
                // create a DropDownList of unique values (colors)
                args.element.kendoDropDownList({
                    dataSource: args.dataSource,
                    dataTextField: ""itemtype"",
                    dataValueField: ""itemtype"",
                    valuePrimitive: true
                });
            },
            showOperators: false
        }
        var columnOptions = [
            {
                field: ""ProjectName"",
                title: ""Project Name"",
                editable: false,
                filterable: filterConfig,
                width: 200,
                template: ""<a href='\\#' class='link-projectName link-offset-2 link-offset-3-hover link-underline link-underline-opacity-0 link-underline-opacity-75-hover'>#: ProjectName #</a>""

            },
            {
                field: ""CreateDateNoTime"",
                title: ""Project Creation");
            WriteLiteral(@" Date"",
                template: ""#= kendo.toString(ProjectCreationDate, 'yyyy/MM/dd HH:mm:ss') #"",
                // groupHeaderTemplate: ""#= kendo.toString(value, 'yyyy/MM/dd') #"",
                filterable: true,
                editable: false,
                width: 170
            },
            {
                field: ""Language"",
                title: ""Languages"",
                editable: false,
                filterable: filterConfig,
                width: 120
            },
            {
                field: ""StatusText"",
                title: ""Project Status"",
                editable: false,
                filterable: filterConfig,
                width: 100
            },
            {
                field: ""ImportStatus"",
                title: ""Import Status"",
                editable: false,
                filterable: filterConfig,
                width: 100
            },
            {
                field: ""actions"",
                title: ""Actions");
            WriteLiteral(@""",
                width: 80,
                attributes: {
                    style: ""overflow: visible; display: flex; justify-content: flex-end;"",
                    class: ""k-text-right""
                },
                editable: false,
                filterable: false,
                template: `<div class=""actionMenu"">
                              <button class=""btn btn-sm btn-primary"">...</button>
                              <div class=""dropdown-content"">
                                    <span class='importButton #= StatusText == 'In Progress' ? 'disabled' : '' #'>Import</span>
                                    <span class='cancelImportButton #= StatusText == 'In Progress' || ImportStatus != 'No' ? 'disabled' : '' #'>Cancel Import</span>
                                    <span class='completeButton #= StatusText == 'In Progress' || StatusText == 'Completed' ? 'disabled' : '' #'>Complete</span>
                              </div>
                            </div>`
      ");
            WriteLiteral(@"          //template: ""<button class='btn btn-sm btn-primary importButton' #= StatusText == 'In Progress' ? 'disabled' : '' #>Import</button>""
            }];

        var kendoGridOption = {
            dataSource: dataSourceOptions,

            filterable: {
                mode: ""row""
            },
            columns: columnOptions,
            height: 400,
            editable: false,
            groupable: {
                messages: {
                    empty: ""Drag and drop columns here for focused search""
                }
            },
            sortable: true,
            resizable: true,
            scrollable: true,
            dataBound: onDataBound,
            noRecords: {
                template: ""No data available on current page. Current page is: #=this.dataSource.page()#""
            },
            navigatable: true,
            allowCopy: {
                delimeter: "","",
            },
            pageable: {
                refresh: true,
           ");
            WriteLiteral(@"     pageSizes: true,
                buttonCount: 5,
                pageSize: 20
            }
        };
        $(""#grid"").kendoGrid(kendoGridOption);

    });
    function onDataBound(e) {
        var grid = this;
        grid.table.find(""tr"").each(function () {
            var dataItem = grid.dataItem(this);
            kendo.bind($(this), dataItem);
        });
    }
    $(function () {
        resizeGrid();
    });
    $(window.onresize = function () {
        resizeGrid();
    })
    function resizeGrid() {
        $(""#grid"").height($(window).height() - 100);
    }
</script>

<script>
    var selectedLangs = []
    var selectedProjectForImport = null;
    var notificationElement = $(""#importNotification"");
    notificationElement.kendoNotification({
        templates: [{
            type: ""success"",
            template: `<div class='alert alert-success'>
                                                    <h6 class=""alert-title"">#= title #</h4>
                    ");
            WriteLiteral(@"                                <p class=""alert-content"">#= message #</p>
                                                </div>`
        }, {
            type: ""error"",
            template: `<div class='alert alert-danger'>
                                                    <h6 class=""alert-title"">#= title #</h4>
                                                    <p class=""alert-content"">#= message #</p>
                                                </div>`
        }]
    });

    function createImportDialog(projectId) {
        var dialog = $('#importDialog')
        selectedProjectForImport = projectId;

        function onClose() {
            selectedProjectForImport = null;
        }

        dialog.kendoDialog({
            width: ""70%"",
            title: ""Import"",
            closable: true,
            modal: true,
            content: ""<button id='importSelectedBtn' class='btn btn-sm btn-primary mb-2 ml-auto' onclick='importSelectedLanguages()'>Import</button><div id='i");
            WriteLiteral(@"mportDialogContent'></div>"",
            close: onClose
        });

        dialog.data(""kendoDialog"").open();

        $(""#importDialogContent"").kendoGrid({
            dataSource: {
                type: ""json"",
                transport: {
                    read: ""/RWSProjectList/GetTargetFileLanguageStatus?projectId="" + projectId
                },
                schema: {
                    model: {
                        id: ""cultureCode"",
                        fields: {
                            name: { type: ""string"" },
                            totalFileCount: { type: ""number"" },
                            completedFileCount: { type: ""number"" },
                            inProgressFiles: { type: ""number"" },
                            cancelledFiles: { type: ""number"" }
                        }
                    }
                },
                //pageSize: 5
            },
            //pageable: true,
            columns: [{
                selectable");
            WriteLiteral(@": true,
                width: 25,
                attributes: {
                    ""class"": ""checkbox-align"",
                },
                headerAttributes: {
                    ""class"": ""checkbox-align"",
                }
            },
            {
                field: ""name"",
                title: ""Language"",
                width: 150,
            },
            {
                field: ""totalFileCount"",
                title: ""Total Files"",
                width: 100,
            }, {
                field: ""completedFileCount"",
                title: ""Translated Files"",
                width: 100,
            },{
                field: ""inProgressFiles"",
                title: ""In Progress Files"",
                width: 100,
            },{
                field: ""cancelledFiles"",
                title: ""Cancelled Files"",
                width: 100,
            }, {
                field: ""status"",
                title: ""Status"",
                width: 80
");
            WriteLiteral(@"            }],
            dataBound: function () {
                dialog.data(""kendoDialog"").center();
                var grid = this;

                grid.tbody.find('tr').each(function () {
                    var row = $(this);
                    var dataItem = grid.dataItem(row);
                    if (dataItem.totalFileCount !== (dataItem.completedFileCount + dataItem.cancelledFiles)) {
                        row.find('td > input').eq(0).attr(""disabled"", ""disabled"")
                    }
                })
            },
            change: onRowSelectionChange
        });
    }

    function onRowSelectionChange(e) {
        var selectedRows = this.select();
        selectedLangs = [];
        for (var i = 0; i < selectedRows.length; i++) {
            var dataItem = this.dataItem(selectedRows[i]);
            if (dataItem.totalFileCount !== (dataItem.completedFileCount + dataItem.cancelledFiles)) {
                $(selectedRows[i]).removeClass(""k-state-selected"");
     ");
            WriteLiteral(@"           $(selectedRows[i]).find(""input"").eq(0).attr(""checked"", false)
            } else {
                selectedLangs.push(dataItem.cultureCode)
            }
        }
    }

    function importSelectedLanguages(e) {
        if (selectedLangs.length == 0) return;
        var projectDashboard = $(""#grid"").data(""kendoGrid"");
        var grid = $(""#importDialogContent"").data(""kendoGrid"");
        var importBtn = $(""#importSelectedBtn"");
        importBtn.attr('disabled', 'disabled');

        grid.tbody.find('tr').each(function () {
            var row = $(this);
            var dataItem = grid.dataItem(row);
            if (selectedLangs.includes(dataItem.id)) {
                row.find(""td"").eq(6).html(`<span class=""data-loader""></span>`);
            }
        })

        var n = notificationElement.data(""kendoNotification"");
        $.ajax({
            url: `/RWSProjectList/ImportProjects?projectId=${selectedProjectForImport}&langs=${selectedLangs.join("","")}`,
            typ");
            WriteLiteral(@"e: 'POST',
            dataType: 'json',
            success: function (result) {
                    importBtn.removeAttr(""disabled"");
                    if (result) {

                    let successfulImportCount = 0
                    let failureImportCount = 0

                    grid.tbody.find('tr').each(function () {
                        var row = $(this);
                        let dataItem = grid.dataItem(row);
                        if (result[dataItem.id]) {
                            row.find(""td"").eq(6).html(""Imported"")
                            successfulImportCount++
                        }
                        else if(result[dataItem.id] == false) {
                            row.find(""td"").eq(6).html(""Failed to Import"")
                            failureImportCount++
                        }
                    })

                    if(failureImportCount == 0){
                        n.success({
                            title: ""Success"",
    ");
            WriteLiteral(@"                        message: ""Project Imported Successfully""
                        });
                    }else if(successfulImportCount > 0 && failureImportCount > 0){
                        n.error({
                            title: ""Warning"",
                            message: ""Project Imported Partially""
                        });
                    }
                    else if (successfulImportCount == 0) {
                        n.error({
                            title: ""Error"",
                            message: ""Project Import Failed""
                        });
                    }

                    projectDashboard.tbody.find('tr').each(function () {
                        var row = $(this);
                        let dataItem = projectDashboard.dataItem(row);
                        if (selectedProjectForImport == dataItem.ProjectId && successfulImportCount != 0) {
                            row.find(""td"").eq(4).html(""Yes"")
                        }
");
            WriteLiteral(@"                    })

                } else {
                    importBtn.removeAttr(""disabled"");
                    n.error({
                        title: ""Error"",
                        message: ""Project Import Failed""
                    })
                }
            },
            error: function (result) {
                console.error(result);
                importBtn.removeAttr(""disabled"");
                grid.tbody.find("".data-loader"").remove();
                n.error({
                    title: ""Error"",
                    message: ""Project Import Failed""
                })
            }
        });
    }
</script>

<script>
    function createProjectDetailsDialog(projectId) {
        var detailDialog = $('#projectDetailDialog')
        var isProjectDetailsLoading = false

        function onClose() {
        }

        detailDialog.kendoDialog({
            width: ""50%"",
            title: ""Project Details"",
            closable: true,
            modal: true,
            content: ""<div id='detailDialogContent'><div id='detailDataLoader' class='bigdata-loa");
            WriteLiteral(@"der'></div><div>"",
            close: onClose
        });

        detailDialog.data(""kendoDialog"").open();

        $.ajax({
            url: `/RWSProjectList/GetProjectDetails?projectId=${projectId}`,
            type: 'GET',
            dataType: 'json',
            success: function (project) {
                if (project) {
                    $(""#detailDialogContent"").html(`
                                                                            <div class='container' style=""box-sizing:border-box;"">
                                                                                <div class=""row mb-2"">
                                                                                    <div class=""col-4""><strong>Project Name</strong></div>
                                                                                    <div class=""col"">${kendo.htmlEncode(project?.name)}</div>
                                                                                </div>
                                      ");
            WriteLiteral(@"                                          <div class=""row mb-2"">
                                                                                    <div class=""col-4""><strong>Project Description</strong></div>
                                                                                    <div class=""col"">${kendo.htmlEncode(project?.description)}</div>
                                                                                </div>
                                                                                <div class=""row mb-2"">
                                                                                    <div class=""col-4""><strong>Project Template</strong></div>
                                                                                    <div class=""col"">${kendo.htmlEncode(project?.projectTemplate?.name)}</div>
                                                                                </div>
                                                                                <div class=""row mb-2"">
         ");
            WriteLiteral(@"                                           <div class=""col-4""><strong>Created Date</strong></div>
                                                                                    <div class=""col"">${kendo.htmlEncode(kendo.toString(project?.createdAt, 'yyyy/MM/dd HH:mm:ss'))}</div>
                                                                                </div>
                                                                                <div class=""row mb-2"">
                                                                                    <div class=""col-4""><strong>Due By</strong></div>
                                                                                    <div class=""col"">${kendo.htmlEncode(kendo.toString(project?.dueBy, 'yyyy/MM/dd HH:mm:ss'))}</div>
                                                                                </div>
                                                                                <div class=""row mb-2"">
                                         ");
            WriteLiteral(@"                                           <div class=""col-4""><strong>Delivered At</strong></div>
                                                                                    <div class=""col"">${project?.deliveredBy ? kendo.htmlEncode(kendo.toString(project?.deliveredBy, 'yyyy/MM/dd HH:mm:ss')) : """"}</div>
                                                                                </div>
                                                                                <div class=""row mb-2"">
                                                                                    <div class=""col-4""><strong>Status</strong></div>
                                                                                    <div class=""col"">${kendo.htmlEncode(project?.additionalProperties?.customerStatus)}</div>
                                                                                </div>
                                                                                <div class=""row mb-2"">
                                                   ");
            WriteLiteral(@"                                 <div class=""col-4""><strong>Language Directions</strong></div>
                                                                                    <div class=""col"">${kendo.htmlEncode(project?.languageDirections?.map(ld => ld.targetLanguage.languageCode).join("", ""))}</div>
                                                                                </div>
                                                                                <div class=""row mb-2"">
                                                                                    <div class=""col-4""><strong>Imported Languages</strong></div>
                                                                                    <div class=""col"">${kendo.htmlEncode(project?.additionalProperties?.importStatus)}</div>
                                                                                </div>
                                                                            </div>`)
                }
            },
            error:function(){
                notificationElement.data(""kendoNotification"").error({
                    title: ""Error"",
                    message: ""Something went wrong. Please try again.""
                })
");
            WriteLiteral(@"            },
            complete:function(){
                $(""#detailDataLoader"").remove();
            }
        });
    }

</script>

<script>
    $(document).on('click', '.importButton', function (e) {
        var grid = $(""#grid"").data(""kendoGrid"");
        var dataItem = grid.dataItem($(this).closest('tr'));
        createImportDialog(dataItem.ProjectId);
    });

    $(document).on('click', '.cancelImportButton', function (e) {
        var grid = $(""#grid"").data(""kendoGrid"");
        var dataItem = grid.dataItem($(this).closest('tr'));
        let projectId = dataItem.ProjectId
        var n = notificationElement.data(""kendoNotification"");
        $.ajax({
            url: `/RWSProjectList/CancelProjectImport?projectId=${projectId}`,
            type: 'POST',
            success: function (result) {
                if (result) {
                    n.success({
                        title: ""Success"",
                        message: ""Project Import Cancelled""
           ");
            WriteLiteral(@"         });

                    grid.tbody.find('tr').each(function () {
                        var row = $(this);
                        var dataItem = grid.dataItem(row);
                        if (projectId == dataItem.ProjectId) {
                            row.find(""td"").eq(4).html(""Cancelled"")
                        }
                    })

                }else{
                    n.error({
                        title: ""Error"",
                        message: ""Something went wrong. Please try again.""
                    })
                }
            },
            error: function () {
                n.error({
                    title: ""Error"",
                    message: ""Something went wrong. Please try again.""
                })
            }
        });
    });

    $(document).on('click', '.completeButton', function (e) {
        var grid = $(""#grid"").data(""kendoGrid"");
        var dataItem = grid.dataItem($(this).closest('tr'));
        let projectId = dataItem.ProjectId
        var n = notificationElement.data(""kendoNotification"");
        $.ajax({
            url: `/RWSProjectList/CompleteProject?projectId=${projectId}`,
            type: 'POST',
");
            WriteLiteral(@"            success: function (result) {
                if (result) {
                    n.success({
                        title: ""Success"",
                        message: ""Project marked as complete""
                    });

                    grid.tbody.find('tr').each(function () {
                        var row = $(this);
                        var dataItem = grid.dataItem(row);
                        if (projectId == dataItem.ProjectId) {
                            row.find(""td"").eq(3).html(""Completed"")
                        }
                    })

                } else {
                    n.error({
                        title: ""Error"",
                        message: ""Something went wrong. Please try again.""
                    })
                }
            },
            error: function () {
                n.error({
                    title: ""Error"",
                    message: ""Something went wrong. Please try again.""
                })
            }
        });
    });
</script>");
        }
        #pragma warning restore 1998
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<LorreRel.RWSModels.ProjectDetailList> Html { get; private set; }
    }
}
#pragma warning restore 1591
