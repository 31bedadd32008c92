/*
 * Registers the two views kept as generated C#, as the Razor compiler registers the views it
 * compiles, so that MVC finds them under their view paths.
 */
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Views_RWSCreateProject_Index), "mvc.1.0.view", "/Views/RWSCreateProject/Index.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Views_RWSProjectList_Index), "mvc.1.0.view", "/Views/RWSProjectList/Index.cshtml")]
