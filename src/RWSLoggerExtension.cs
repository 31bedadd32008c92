/*
 * Replaces the global Serilog Log.Logger with one built from application configuration, and adds a
 * console sink at Verbose level with a timestamped template.
 */
#nullable enable
namespace LorreRel
{
    using Microsoft.Extensions.Configuration;
    using Serilog;
    using Serilog.Events;
    using System;

    public static class RWSLoggerExtension
    {
        public static void ConfigureSeriLogger(IConfiguration configuration) => Log.Logger = new LoggerConfiguration()
           .ReadFrom.Configuration(configuration)
           .WriteTo.Console(LogEventLevel.Verbose, "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
           .CreateLogger();
    }
}
