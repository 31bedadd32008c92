/*
 * EF Core context that exposes the add-on's tables and picks its SQL Server connection from
 * application configuration whenever it is configured.
 */
using LorreRel.RWSEntity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace LorreRel.RWSDataContext
{
    public class RWSDBContext : DbContext
    {
        protected readonly IConfiguration Configuration;
        /// <summary>
        /// Leaves Configuration null, and OnConfiguring dereferences it, so a context built this
        /// way cannot configure its own connection.
        /// </summary>
        public RWSDBContext()
        {

        }
        public RWSDBContext(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// OnConfiguring method Included to set with the custom connection String
        /// </summary>
        /// <param name="optionsBuilder"></param>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Two-step lookup: the DBName setting names the connection string to use, so if DBName
            // is "X", the connection string named "X" is used.
            string dbname = Configuration.GetSection("DBName").Value;
            optionsBuilder.UseSqlServer(Configuration.GetConnectionString(dbname));
        }

        /// <summary>
        /// Get or Set RWSConfigurations(Config Entity DB table name)
        /// </summary>
        public DbSet<RWSConfiguration> RWSConfigurations { get; set; }

        /// <summary>
        /// Get or Set RWSProjects(Project Entity DB table name)
        /// </summary>
        public DbSet<RWSProject> RWSProjects { get; set; }

        /// <summary>
        /// Get or Set RWSLanguageMappingConfigurations(Language Mapping Entity DB table name)
        /// </summary>
        public DbSet<RWSLanguageMappingConfiguration> RWSLanguageMappingConfigurations { get; set; }

        /// <summary>
        /// Get or Set RWSProjectDetails(Project Details Entity DB table name)
        /// </summary>
        public DbSet<RWSProjectDetails> RWSProjectDetails { get; set; }

        /// <summary>
        /// Get or Set RWSPageblockProperties(Page/BLock Entity DB table name)
        /// </summary>
        public DbSet<RWSPageBlockPropertiesContentType> RWSPageBlockPropertiesContentTypes { get; set; }

        /// <summary>
        /// Get or Set RWSExceptionLog(ExceptionLog Entity DB table name)
        /// </summary>
        public DbSet<RWSExceptionLog> RWSExceptionLog { get; set; }

    }
}
