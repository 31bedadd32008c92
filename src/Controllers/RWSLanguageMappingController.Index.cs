/*
 * The actions of the language mapping page: each enabled CMS language is mapped to one of the
 * translation service's languages. GET lists the CMS languages with their stored mapping and the
 * service's languages grouped by TransformLanguagesListJson; POST saves the whole mapping through
 * SaveOrUpdateLangugaeMapping, or shows the page again with its validation messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using LorreRel.Constants;
using LorreRel.RWSEntity;
using LorreRel.RWSModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using RWS.Constants;
using static LorreRel.RWSModels.RWSConfigurationModel;

namespace LorreRel.Controllers
{
    public partial class RWSLanguageMappingController
    {
        /// <summary>
        /// Also the target of both redirects in the POST action: the RWSStatusMessage given to
        /// RedirectToAction travels as query-string values and is bound back into this parameter,
        /// so the outcome of a save shows on the reloaded page.
        /// </summary>
        [HttpGet]
        [Route("[action]")]
        public ActionResult Index(RWSStatusMessage statusMessage)
        {
            // A null result counts as no stored mappings, so the page then opens as a first save.
            var mappings = _rwsCommonDBService.GetLanguageMappingConfigurations() ?? new List<RWSLanguageMappingConfiguration>();
            // Each enabled CMS language becomes one row, preselected with its stored service code
            // or left with null when unmapped; for branch "sv" with a stored row mapping "sv" to
            // "sv-SE", SelectedLanguageCode is "sv-SE", and when several rows share a CMS code the
            // first one wins.
            var model = new RWSLanguageMappingConfiguration
            {
                isFirstSave = mappings.Count == 0,
                UnSelectedMapRWSLanguageList = ServiceLocator.Current.GetInstance<ILanguageBranchRepository>().ListEnabled()
                    .Select(branch => new RWSLanguage
                    {
                        LanguageCode = branch.LanguageID,
                        EpiEnabledLanguageCode = branch.LanguageID,
                        Name = branch.Name,
                        SelectedLanguageCode = mappings.FirstOrDefault(m => m.EpiLanguageCode == branch.LanguageID)?.RWSLanguageCode
                    }).ToList()
            };
            // This runs before the status message is written, so a failed status message replaces
            // any error that LoadServiceLanguages put in ViewData["Error"].
            LoadServiceLanguages();
            if (!string.IsNullOrEmpty(statusMessage.Message))
            {
                ViewData[statusMessage.Status ? "Success" : "Error"] = statusMessage.Message;
            }
            return View(model);
        }

        [HttpPost]
        [Route("[action]")]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Index(RWSLanguageMappingConfiguration model)
        {
            try
            {
                // An invalid post shows the same view again instead of redirecting, so the
                // validation messages stay visible; a missing list becomes empty so the view can
                // still iterate it, and the service languages are loaded again because ViewBag
                // does not survive the post.
                if (!ModelState.IsValid || model.UnSelectedMapRWSLanguageList == null)
                {
                    model.UnSelectedMapRWSLanguageList ??= new List<RWSLanguage>();
                    LoadServiceLanguages();
                    return View("Index", model);
                }
                // A false result sends CommonMessage with Status false, so the reloaded page shows
                // it as an error.
                var saved = await _rwsCommonDBService.SaveOrUpdateLangugaeMapping(model).ConfigureAwait(false);
                return RedirectToAction("Index", new RWSStatusMessage
                {
                    Message = saved ? ApplicationMessageConstant.LanguageMappingDetails : ApplicationMessageConstant.CommonMessage,
                    Status = saved
                });
            }
            catch (Exception ex)
            {
                // Any failure, including one from the save, is logged to the database and the
                // logger, and its message is shown as an error on the reloaded page.
                _rwsCommonDBService.RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, "RWSLanguageMappingController", "Index Post Action");
                _logger.LogError("LorreRel:" + ex.Message);
                return RedirectToAction("Index", new RWSStatusMessage { Message = ex.Message, Status = false });
            }
        }

        /// <summary>
        /// Puts the service's languages, grouped by language, in ViewBag.ServiceLanguages, or the
        /// reason they could not be read in ViewData["Error"].
        /// </summary>
        private void LoadServiceLanguages()
        {
            // GetAuthorizeToken catches its own exceptions and reports failure through Status, so
            // Message is used as a token only after that check.
            var token = _rwsLanguageCloudApiService.GetAuthorizeToken().Result;
            if (!token.Status)
            {
                ViewData["Error"] = ApplicationMessageConstant.TokenGenerationErrorMessage;
                return;
            }
            // On failure this returns null and puts the error body or exception text in error,
            // which is appended to the message.
            var languages = _rwsLanguageCloudApiService.GetLanguageCloudService(ApiEndpointConstant.LanguageList, token.Message, out var error);
            if (string.IsNullOrEmpty(languages))
            {
                ViewData["Error"] = ApplicationMessageConstant.WrongConfigurationDetails + " " + error;
                return;
            }
            // When the reply deserializes to null, null items are passed on.
            ViewBag.ServiceLanguages = _rwsCommonMethodService.TransformLanguagesListJson(JsonConvert.DeserializeObject<RWSLanguageList>(languages)?.items);
        }
    }
}
