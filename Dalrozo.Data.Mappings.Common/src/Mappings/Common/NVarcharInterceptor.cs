using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;

namespace Dalrozo.Data.Mappings.Common
{
    public class NVarcharInterceptor : IDbCommandInterceptor
    {
        public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            // Replaces the N'' empty national literal with a plain '' on Oracle commands; Oracle
            // treats both as NULL, so the value is unchanged.
            if (command.Connection.GetType().Name == "OracleConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                // pour éviter l'erreur ORA-00922 pour les chaînes vides, qui sont considérées en Oracle comme NULL.
                command.CommandText = command.CommandText.Replace("N''", "''");
            }
        }
        /// <summary>
        /// Only the Executing hooks can affect the SQL sent; the Executed hooks rewrite text after
        /// the command has already run.
        /// </summary>
        public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            if (command.Connection.GetType().Name == "OracleConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                // pour éviter l'erreur ORA-00922 pour les chaînes vides, qui sont considérées en Oracle comme NULL.
                command.CommandText = command.CommandText.Replace("N''", "''");
            }
        }
        public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            if (command.Connection.GetType().Name == "OracleConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                // pour éviter l'erreur ORA-00922 pour les chaînes vides, qui sont considérées en Oracle comme NULL.
                command.CommandText = command.CommandText.Replace("N''", "''");
            }
        }
        public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            if (command.Connection.GetType().Name == "OracleConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                // pour éviter l'erreur ORA-00922 pour les chaînes vides, qui sont considérées en Oracle comme NULL.
                command.CommandText = command.CommandText.Replace("N''", "''");
            }
        }
        public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            if (command.Connection.GetType().Name == "OracleConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                // pour éviter l'erreur ORA-00922 pour les chaînes vides, qui sont considérées en Oracle comme NULL.
                command.CommandText = command.CommandText.Replace("N''", "''");
            }
        }
        public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            if (command.Connection.GetType().Name == "OracleConnection" && command != null && !string.IsNullOrWhiteSpace(command.CommandText))
            {
                // pour éviter l'erreur ORA-00922 pour les chaînes vides, qui sont considérées en Oracle comme NULL.
                command.CommandText = command.CommandText.Replace("N''", "''");
            }
        }
    }
}
