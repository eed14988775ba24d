/*
 * For SQL Server connections, changes DateTime parameters that EF typed as datetime2 so they are
 * sent as datetime. All six interceptor callbacks apply the same check before calling
 * ChangeDateTime2ToDateTime: the connection class must be SqlConnection and the command text
 * non-blank. The callbacks cover non-queries, readers and scalars, both before and after
 * execution.
 */
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SqlClient;
using System.Linq;

namespace Dalrozo.Data.Mappings.Common
{
    public class DateTimeInterceptor : IDbCommandInterceptor
    {
        /// <summary>
        /// Changing parameters after execution does not affect the command that already ran. It
        /// matters only if the same command object is executed again.
        /// </summary>
        public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            if (command.Connection.GetType().Name == "SqlConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                ChangeDateTime2ToDateTime(command);
            }
        }
        public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            if (command.Connection.GetType().Name == "SqlConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                ChangeDateTime2ToDateTime(command);
            }
        }
        public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            if (command.Connection.GetType().Name == "SqlConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                ChangeDateTime2ToDateTime(command);
            }
        }
        public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            if (command.Connection.GetType().Name == "SqlConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                ChangeDateTime2ToDateTime(command);
            }
        }
        public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            if (command.Connection.GetType().Name == "SqlConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                ChangeDateTime2ToDateTime(command);
            }
        }
        public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            if (command.Connection.GetType().Name == "SqlConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                ChangeDateTime2ToDateTime(command);
            }
        }

        private static void ChangeDateTime2ToDateTime(DbCommand command)
        {
            // A parameter is switched only if it is a SqlParameter typed DateTime2 holding a real
            // DateTime other than DateTime.MinValue. DBNull and null values are skipped. MinValue
            // stays datetime2 because it lies below the smallest value datetime can hold.
            // Switching lowers precision: datetime rounds fractional seconds to steps of about 3
            // ms, while datetime2 keeps 100 ns.
            command.Parameters.OfType<SqlParameter>()
                .Where(p => p.SqlDbType == SqlDbType.DateTime2)
                .Where(p => p.Value != System.DBNull.Value)
                .Where(p => p.Value is System.DateTime)
                .Where(p => p.Value as System.DateTime? != System.DateTime.MinValue)
                .ToList()
                .ForEach(p => p.SqlDbType = SqlDbType.DateTime);
        }
    }
}
