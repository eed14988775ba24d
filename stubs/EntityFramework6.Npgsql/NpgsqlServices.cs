// Stand-in written for this project for the EF6 PostgreSQL provider package (EntityFramework6.Npgsql),
// which is not served here. Entity Framework 6 provider services for the ADO.NET invariant name "Npgsql",
// registered in the config file:
//   <entityFramework><providers>
//     <provider invariantName="Npgsql" type="Npgsql.NpgsqlServices, EntityFramework6.Npgsql" />
//   </providers></entityFramework>

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using NpgsqlTypes;

namespace Npgsql
{
    public class NpgsqlServices : DbProviderServices
    {
        public static NpgsqlServices Instance { get; } = new NpgsqlServices();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            var parameters = new List<NpgsqlParameter>();
            command.CommandText = SqlGenerator.Generate(commandTree, parameters);

            // Query parameters are declared by the tree; EF sets their values before running the command.
            if (commandTree is DbQueryCommandTree)
            {
                foreach (var declared in commandTree.Parameters)
                {
                    var parameter = new NpgsqlParameter { ParameterName = declared.Key };
                    SetParameterType(parameter, declared.Value);
                    parameters.Add(parameter);
                }
            }
            command.Parameters.AddRange(parameters.ToArray());
            return CreateCommandDefinition(command);
        }

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            // Enums travel as their underlying integer.
            if (value != null && value.GetType().IsEnum)
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            parameter.Value = value ?? DBNull.Value;
        }

        /// <summary>Gives the parameter the PostgreSQL type matching an EDM or store type.</summary>
        internal static void SetParameterType(NpgsqlParameter parameter, TypeUsage type)
        {
            var primitive = type.EdmType as PrimitiveType;
            if (primitive == null)
                return;
            switch (primitive.NamespaceName == "Npgsql" ? primitive.Name : null)
            {
                case "date": parameter.NpgsqlDbType = NpgsqlDbType.Date; return;
                case "interval": parameter.NpgsqlDbType = NpgsqlDbType.Interval; return;
                case "bpchar": parameter.NpgsqlDbType = NpgsqlDbType.Char; return;
            }
            switch (primitive.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: parameter.NpgsqlDbType = NpgsqlDbType.Boolean; break;
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: parameter.NpgsqlDbType = NpgsqlDbType.Smallint; break;
                case PrimitiveTypeKind.Int32: parameter.NpgsqlDbType = NpgsqlDbType.Integer; break;
                case PrimitiveTypeKind.Int64: parameter.NpgsqlDbType = NpgsqlDbType.Bigint; break;
                case PrimitiveTypeKind.Decimal: parameter.NpgsqlDbType = NpgsqlDbType.Numeric; break;
                case PrimitiveTypeKind.Single: parameter.NpgsqlDbType = NpgsqlDbType.Real; break;
                case PrimitiveTypeKind.Double: parameter.NpgsqlDbType = NpgsqlDbType.Double; break;
                case PrimitiveTypeKind.String: parameter.NpgsqlDbType = NpgsqlDbType.Text; break;
                case PrimitiveTypeKind.DateTime: parameter.NpgsqlDbType = NpgsqlDbType.Timestamp; break;
                case PrimitiveTypeKind.DateTimeOffset: parameter.NpgsqlDbType = NpgsqlDbType.TimestampTz; break;
                case PrimitiveTypeKind.Time: parameter.NpgsqlDbType = NpgsqlDbType.Time; break;
                case PrimitiveTypeKind.Guid: parameter.NpgsqlDbType = NpgsqlDbType.Uuid; break;
                case PrimitiveTypeKind.Binary: parameter.NpgsqlDbType = NpgsqlDbType.Bytea; break;
            }
        }

        /// <summary>The manifest token is the server version, "major.minor".</summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            var npgsqlConnection = connection as NpgsqlConnection
                ?? throw new ArgumentException("The PostgreSQL provider needs an NpgsqlConnection.", nameof(connection));
            bool opened = false;
            if (npgsqlConnection.State != ConnectionState.Open)
            {
                npgsqlConnection.Open();
                opened = true;
            }
            try
            {
                var version = npgsqlConnection.PostgreSqlVersion;
                return version.Major + "." + Math.Max(version.Minor, 0);
            }
            finally
            {
                if (opened)
                    npgsqlConnection.Close();
            }
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlProviderManifest(manifestToken);
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            return DdlBuilder.CreateScript(storeItemCollection);
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            string database = new NpgsqlConnectionStringBuilder(connection.ConnectionString).Database;
            return (long)RunOnMaintenanceDatabase(connection, commandTimeout,
                "SELECT count(*) FROM pg_database WHERE datname = @name", database) > 0;
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            string database = new NpgsqlConnectionStringBuilder(connection.ConnectionString).Database;
            RunOnMaintenanceDatabase(connection, commandTimeout, "CREATE DATABASE " + SqlGenerator.QuoteIdentifier(database), null);

            string script = DdlBuilder.CreateScript(storeItemCollection);
            bool opened = connection.State != ConnectionState.Open;
            if (opened)
                connection.Open();
            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = script;
                    if (commandTimeout.HasValue)
                        command.CommandTimeout = commandTimeout.Value;
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            string database = new NpgsqlConnectionStringBuilder(connection.ConnectionString).Database;
            if (connection.State == ConnectionState.Open)
                connection.Close();
            NpgsqlConnection.ClearAllPools();
            RunOnMaintenanceDatabase(connection, commandTimeout, "DROP DATABASE IF EXISTS " + SqlGenerator.QuoteIdentifier(database), null);
        }

        /// <summary>Runs one command on the "postgres" database of the same server, with the same credentials.</summary>
        private static object RunOnMaintenanceDatabase(DbConnection connection, int? commandTimeout, string sql, string nameParameter)
        {
            var builder = new NpgsqlConnectionStringBuilder(connection.ConnectionString) { Database = "postgres", Pooling = false };
            using (var maintenance = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, maintenance))
            {
                if (commandTimeout.HasValue)
                    command.CommandTimeout = commandTimeout.Value;
                if (nameParameter != null)
                    command.Parameters.AddWithValue("name", nameParameter);
                maintenance.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
