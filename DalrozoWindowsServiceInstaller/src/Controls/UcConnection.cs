using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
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

        /// <summary>
        /// The fields of a provider page, in display order: the keys the field reads (the first one
        /// is the key it writes) and whether it holds the password.
        /// </summary>
        private readonly List<Tuple<string[], TextBox, bool>> m_fields = new List<Tuple<string[], TextBox, bool>>();

        /// <summary>
        /// The connection string last given to the page, whose other keywords are written back as
        /// they were.
        /// </summary>
        private DbConnectionStringBuilder m_builder = new DbConnectionStringBuilder();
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
        /// Adds a labelled text box under the previous ones for the keyword keys[0] (the other keys
        /// are its synonyms, read only). The password is typed in a masked box and stored
        /// encrypted, as ConnectionFactory decrypts it.
        /// </summary>
        protected TextBox AddField(string name, string label, bool password, params string[] keys)
        {
            int top = 12 + m_fields.Count * 26;
            Controls.Add(new Label { Text = label, Location = new Point(56, top), Size = new Size(152, 20), TextAlign = ContentAlignment.MiddleRight });
            TextBox textBox = new TextBox { Name = name, Location = new Point(214, top), Size = new Size(250, 20), UseSystemPasswordChar = password };
            Controls.Add(textBox);
            m_fields.Add(Tuple.Create(keys, textBox, password));
            return textBox;
        }

        /// <summary>
        /// The connection string of the fields, with the other keywords of the last one given.
        /// </summary>
        protected string GetFieldsConnectionString()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = m_builder.ConnectionString };
            foreach (Tuple<string[], TextBox, bool> field in m_fields)
            {
                foreach (string key in field.Item1)
                    builder.Remove(key);
                builder[field.Item1[0]] = field.Item3 ? Encrypter.Encrypt(field.Item2.Text) : field.Item2.Text;
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// Fills the fields from a connection string: the first keyword present among a field's
        /// keys, or nothing.
        /// </summary>
        protected void SetFieldsConnectionString(string connectionString)
        {
            m_builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            foreach (Tuple<string[], TextBox, bool> field in m_fields)
            {
                string value = string.Empty;
                foreach (string key in field.Item1)
                {
                    if (m_builder.TryGetValue(key, out object keyValue))
                    {
                        value = Convert.ToString(keyValue);
                        break;
                    }
                }
                field.Item2.Text = field.Item3 ? Encrypter.Decrypt(value) : value;
            }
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
