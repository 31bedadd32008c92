/*
 * Async MVC exception filter that, for every exception, sets a JSON result with status 500 whose
 * body carries 500 and the exception message.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using LorreRel.RWSModels;
using System.Threading.Tasks;

namespace LorreRel.RWSFilters
{
	public class RWSGlobalExceptionFiltersAsync : IAsyncExceptionFilter
	{
		public RWSGlobalExceptionFiltersAsync()
		{
			
		}
		public Task OnExceptionAsync(ExceptionContext context)
		{
            RWSErrorDetails _errorDetails = new RWSErrorDetails
			{
				StatusCode = 500,
				Message = $"Something went wrong! Internal Server Error-{context.Exception.Message}"
			};
			context.Result = new JsonResult(_errorDetails) { StatusCode = 500 };
			return Task.CompletedTask;
		}
	}
}
