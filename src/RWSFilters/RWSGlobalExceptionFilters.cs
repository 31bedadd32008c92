/*
 * MVC exception filter for exceptions not yet handled. It picks a status code from the exception
 * type, logs the exception to ILogger and the database log, and replaces the action result with
 * the exception message.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;
using System;


namespace LorreRel.RWSFilters
{
	public class RWSGlobalExceptionFilters : IExceptionFilter
	{
		private readonly ILogger _logger;
		private readonly RWSHelperRepository.RWSCommonDBService _RWSCommonDBService;
		public RWSGlobalExceptionFilters(ILogger<RWSGlobalExceptionFilters> logger, RWSHelperRepository.RWSCommonDBService rWSCommonDBService)
		{
			_logger = logger;
			_RWSCommonDBService = rWSCommonDBService;
		}


		#region OnException 
		public void OnException(ExceptionContext context)
		{
			if (!context.ExceptionHandled)
			{

				var exception = context.Exception;
				// The "is" checks also match derived types, so any InvalidOperationException
				// subclass maps to 400; every other type falls through to 500.
				int statusCode =
					exception is UnauthorizedAccessException ? 401
					: exception is InvalidOperationException ? 400
					: 500; // Default to 500 Internal Server Error

				// Log the exception
				_logger.LogError($"GlobalExceptionFilter: Error in {context.ActionDescriptor.DisplayName}. " +
					$"{exception.Message}. Stack Trace: {exception.StackTrace}");

				// The check is case-sensitive: messages containing lowercase "blob" go only to
				// ILogger and skip the database log.
				if (!exception.Message.Contains("blob"))   
				{
					// The method name comes from the first frame of the exception's own stack
					// trace and is null when that trace has no frames.
					_RWSCommonDBService.RWSLogErrorToDB(
					  "Message : " + exception.Message + " and Stack Trace : " + exception.StackTrace,
					  context.ActionDescriptor.DisplayName, new System.Diagnostics.StackTrace(exception).GetFrame(0)?.GetMethod()?.Name);
				}

				// Provide a custom error response
				context.Result = new ObjectResult(exception.Message)
				{
					StatusCode = statusCode
				};
			}
		}

		#endregion 
	}
}
