/*
 * Async MVC exception filter that, for every exception, sets a JSON result whose body carries 500
 * and the full exception text.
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
				Message = $"Something went wrong! Internal Server Error-{context.Exception}"
			};
			context.Result = new JsonResult(_errorDetails);
			return Task.CompletedTask;
		}
	}
}
