/*
 * AddTranslatorServices registers the translator's database context, services and filters with
 * dependency injection. ApplicationContext is a singleton, so its cached configuration is shared
 * across requests; the other services are created new on each resolve. RWSGlobalExceptionFilters
 * is added to both the MVC and controller filter pipelines.
 */
namespace LorreRel
{
    using Microsoft.Extensions.DependencyInjection;
    using LorreRel.RWSDataContext;
    using LorreRel.RWSFilters;
    using LorreRel.RWSHelperRepository;
    using LorreRel;

    public static class ServiceCollectionExtension
    {
        public static void AddTranslatorServices(this IServiceCollection services)
        {
            services.AddTransient<RWSDBContext>();
            services.AddTransient<RWSCommonDBService>();
            services.AddTransient<RWSCommonMethodService>();
            services.AddTransient<RWSLanguageCloudAPIService>();
            services.AddSingleton<ApplicationContext>();
            // Filters
            services.AddTransient<RWSCustomerPropertyAttribute>();
            services.AddMvc(options => options.Filters.Add<RWSGlobalExceptionFilters>());
            services.AddControllers(options => options.Filters.Add<RWSGlobalExceptionFilters>());
        }
    }
}
