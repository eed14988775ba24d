/*
 * Builds an unopened DbConnection for SQL Server, Oracle or PostgreSQL, after replacing the
 * connection string's password with the result of DalrozoEncrypter.Decrypt. The name-based
 * overload looks the entry up in the application configuration and passes its string and provider
 * name to the provider-based overload.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;

namespace Dalrozo.Utils
{
    public class ConnectionFactory
    {
        private readonly DalrozoEncrypter _encrypter;

        public ConnectionFactory()
        {
            _encrypter = new DalrozoEncrypter();
        }

        public DbConnection CreateConnection(string connectionStringName)
        {
            var connectionStringSettings = ConfigurationManager.ConnectionStrings[connectionStringName];
            // An unknown name gives null from ConnectionStrings, which is turned into a plain
            // Exception here.
            if (connectionStringSettings == null)
            {
                throw new Exception("Connection string " + connectionStringName + " not found");
            }
            return CreateConnection(connectionStringSettings.ConnectionString, connectionStringSettings.ProviderName);
        }

        public DbConnection CreateConnection(string connectionString, string providerName)
        {
            // Provider names must match exactly, including case; any other value, null included,
            // reaches the default branch and throws.
            switch (providerName)
            {
                case "System.Data.SqlClient":

                    var csbsql = new SqlConnectionStringBuilder(connectionString);

                    // Only the password goes through Decrypt; the builder then rebuilds the string
                    // with that value and keeps every other key as given.
                    csbsql.Password = _encrypter.Decrypt(csbsql.Password);

                    return new SqlConnection(csbsql.ConnectionString);
                case "Oracle.ManagedDataAccess.Client":

                    var csb = new OracleConnectionStringBuilder(connectionString);

                    csb.Password = _encrypter.Decrypt(csb.Password);

                    return new OracleConnection(csb.ConnectionString);

                case "Npgsql":

                    var csbconn = new Npgsql.NpgsqlConnectionStringBuilder(connectionString);

                    csbconn.Password = _encrypter.Decrypt(csbconn.Password);

                    return new Npgsql.NpgsqlConnection(csbconn.ConnectionString);

                default:
                    {
                        throw new Exception("provider name not found");
                    }
            }
        }
    }
}
