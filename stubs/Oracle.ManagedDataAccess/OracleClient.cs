// Stand-in for Oracle.ManagedDataAccess.Client (Oracle's ADO.NET provider), which is not served here
// and whose server is not available: the builder parses and rebuilds the connection string for real,
// opening a connection says that no Oracle server is available.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OracleConnectionStringBuilder()
        {
        }

        public OracleConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string Password
        {
            get { return TryGetValue("Password", out var value) ? Convert.ToString(value) : string.Empty; }
            set { this["Password"] = value; }
        }
    }

    public sealed class OracleConnection : DbConnection
    {
        private ConnectionState _state = ConnectionState.Closed;

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database
        {
            get { return string.Empty; }
        }

        public override string DataSource
        {
            get
            {
                var builder = new OracleConnectionStringBuilder(ConnectionString ?? string.Empty);
                return builder.TryGetValue("Data Source", out var value) ? Convert.ToString(value) : string.Empty;
            }
        }

        public override string ServerVersion
        {
            get { throw new InvalidOperationException("Connection is not open."); }
        }

        public override ConnectionState State
        {
            get { return _state; }
        }

        public override void Open()
        {
            // Throws InvalidOperationException without trying to connect; the real provider
            // reports a server it cannot reach as an OracleException, which handlers for
            // OracleException would catch.
            throw new InvalidOperationException("No Oracle server is available on this machine (" + DataSource + ").");
        }

        public override void Close()
        {
            _state = ConnectionState.Closed;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new InvalidOperationException("Connection is not open.");
        }

        protected override DbCommand CreateDbCommand()
        {
            // Throws even before any Open; the real OracleConnection hands out a command on a
            // closed connection.
            throw new InvalidOperationException("No Oracle server is available on this machine.");
        }
    }
}
