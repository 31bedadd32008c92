/*
 * Stand-in for SQL Server: UseSqlServer and SqlParameter, the two members the add-on calls, hand on
 * to PostgreSQL through Npgsql. Stored-procedure commands reach PostgreSQL functions through
 * Npgsql's stored-procedure compatibility mode, and local DateTime values are accepted through its
 * legacy timestamp behaviour, as SQL Server's datetime columns take them.
 */
using System;
using Npgsql;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerStandInExtensions
    {
        static SqlServerStandInExtensions() => Microsoft.Data.SqlClient.SqlParameter.EnableSwitches();

        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder optionsBuilder, string connectionString)
            => optionsBuilder.UseNpgsql(connectionString);
    }
}

namespace Microsoft.Data.SqlClient
{
    public class SqlParameter : NpgsqlParameter
    {
        static SqlParameter() => EnableSwitches();

        public SqlParameter(string parameterName, object value) : base(parameterName, value ?? DBNull.Value)
        {
        }

        internal static void EnableSwitches()
        {
            AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }
    }
}
