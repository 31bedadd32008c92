/*
 * Serves a debug page and four JSON endpoints that return paged rows from the shared database
 * service: exception logs, project list, project details and configuration details. Each endpoint
 * passes take and skip to the service and serializes whatever the service returns. Exceptions are
 * left to the filter on the class rather than caught in the actions.
 */
using Microsoft.AspNetCore.Mvc;
using LorreRel.RWSFilters;
using LorreRel.RWSHelperRepository;
using LorreRel.RWSModels;

namespace LorreRel.Controllers
{
    /// <summary>
    /// The filter is resolved through dependency injection and handles what these actions throw,
    /// since none of them catches its own exceptions.
    /// </summary>
    [TypeFilter(typeof(RWSGlobalExceptionFilters))]
    public class RWSDebug : BaseController
    {
        private readonly ILogger<RWSProjectListController> _logger;
        private readonly RWSCommonDBService _rwsCommonDBService;
        public RWSDebug(RWSCommonDBService rwsCommonDBService, ILogger<RWSProjectListController> logger)
        {
            _logger = logger;
            _rwsCommonDBService = rwsCommonDBService;
        }
        [Route("[action]")]
        [HttpGet]
        public IActionResult Index()
        {
            return View();
        }
        [HttpGet]
        [Route("/RWSDebug/GetExceptionLogs")]
        public IActionResult GetExceptionLogs(int take, int skip, int page, int pageSize)
        {
            // take and skip are bound from the query string, and a missing value binds to 0.
            var Response = _rwsCommonDBService.RWSGetExceptionLogsPaginated(take, skip);

            return Json(Response);
        }
        [HttpGet]
        [Route("/RWSDebug/GetProjectListFromDB")]
        public IActionResult GetProjectListFromDB(int take, int skip, int page, int pageSize)
        {
            var Response = _rwsCommonDBService.GetAllProjectListFromDBPaginated(take, skip);

            return Json(Response);
        }

        [HttpGet]
        [Route("/RWSDebug/GetAllProjectDetailsDebugListFromDB")]
        public IActionResult GetAllProjectDetailsDebugListFromDB (int take, int skip, int page, int pageSize)
        {
            var Response = _rwsCommonDBService.GetAllProjectDetailsDebugListFromDBPaginated(take, skip);

            return Json(Response);
        }
        [HttpGet]
        [Route("/RWSDebug/GetConfigurationDetailsDebugListFromDB")]

        public IActionResult GetConfigurationDetailsDebugListFromDB (int take, int skip, int page, int pageSize)
        {
            var Response = _rwsCommonDBService.GetConfigurationDetailsDebugListFromDBPaginated(take, skip);
            
            return Json(Response);
        }
    }
}
