using System.Data.Common;
using System.Windows.Forms;
using Dalrozo.Utils;
using Dalrozo.WindowsServiceInstaller.Providers;

namespace Dalrozo.WindowsServiceInstaller.Controls
{
    public partial class UcConnection : UserControl
    {
        /// <summary>
        /// Builds the DbConnection used by TryConnection from the connection string and provider
        /// name.
        /// </summary>
        private readonly ConnectionFactory _connectionStringDecrypter;
        #region Properties

        protected DalrozoEncrypter Encrypter { get; private set; }

        #endregion Properties

        #region Constructors

        public UcConnection()
        {
            InitializeComponent();
            this.Encrypter = new DalrozoEncrypter();
            this._connectionStringDecrypter = new ConnectionFactory();
        }

        #endregion Constructors

        #region Methods

        public virtual string ConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// Derived controls supply the provider; its ProviderName selects the ADO.NET provider for
        /// the test.
        /// </summary>
        public virtual ProviderInfo ProviderInfo
        {
            get;
        }

        protected virtual DbConnection CreateDbConnection(string connectionString)
        {
            return null;
        }

        /// <summary>
        /// Opens and closes a real connection; any failure is thrown to the caller, nothing is
        /// caught here.
        /// </summary>
        public void TryConnection()
        {
            DbConnection connection = this._connectionStringDecrypter.CreateConnection(ConnectionString, ProviderInfo.ProviderName);
            connection.Open();
            connection.Close();
        }

        #endregion Methods
    }
}
