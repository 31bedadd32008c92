/*
 * Part of a partial admin controller that keeps its injected database, external-API, helper and
 * logging services in fields for the actions declared with it. Exceptions thrown by those actions
 * go to the shared exception filter named in the attribute.
 */
using EPiServer.Core;
using EPiServer.Security;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using LorreRel;
using LorreRel.RWSFilters;
using LorreRel.RWSHelperRepository;

namespace LorreRel.Controllers
{
    [TypeFilter(typeof(RWSGlobalExceptionFilters))]
    public partial class RWSLanguageMappingController : BaseController
    {
        private readonly RWSCommonDBService _rwsCommonDBService;
        private readonly RWSLanguageCloudAPIService _rwsLanguageCloudApiService;
        private readonly ILogger<RWSLanguageMappingController> _logger;
        private static ApplicationContext _applicationContext;
        private readonly RWSCommonMethodService _rwsCommonMethodService;

        /// <summary>
        /// The constructor only copies each injected dependency into its field. It does no null
        /// checks and makes no calls, so building the controller does nothing else.
        /// </summary>
        public RWSLanguageMappingController(RWSCommonDBService rwsCommonDBService, ILogger<RWSLanguageMappingController> logger,
            ApplicationContext applicationContext, RWSLanguageCloudAPIService rwsLanguageCloudApiService, RWSCommonMethodService rWSCommonMethodService)
        {
            _rwsCommonDBService = rwsCommonDBService;
            _logger = logger;
            _applicationContext = applicationContext;
            _rwsLanguageCloudApiService = rwsLanguageCloudApiService;
            _rwsCommonMethodService = rWSCommonMethodService;
        }
    }
}
