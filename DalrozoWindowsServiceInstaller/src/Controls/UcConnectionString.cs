/*
 * Lets the user name a connection, pick a database type in a combo and fill the matching provider
 * page, one UcConnection per tab, and turns them into a ConnectionStringSettings or back. The
 * combo is filled from ConnectionProvider.ProviderList. Choosing an item switches the header-less
 * tab control to that type's page, found through TabPages. Testing goes through the selected
 * page's UcConnection.TryConnection, which opens and closes a real connection. CheckValues adds
 * the non-empty name check used before the dialog accepts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Windows.Forms;
using Dalrozo.Utils;
using System.Configuration;
using Dalrozo.WindowsServiceInstaller.Providers;

namespace Dalrozo.WindowsServiceInstaller.Controls
{
    public partial class UcConnectionString : UserControl
    {
        #region Champs

        /// <summary>
        /// Filled lazily by TabPages, which keys each provider page by database type; every lookup
        /// expects the page's first child to be its UcConnection.
        /// </summary>
        private Dictionary<eConnectionType, TabPage> m_tabPages;

        #endregion Champs

        #region Constructors

        public UcConnectionString()
        {
            InitializeComponent();
            InitializeComponentCustom();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Obtient la liste des Pages associés à un type de base de données
        /// </summary>
        private Dictionary<eConnectionType, TabPage> TabPages
        {
            get
            {
                if (m_tabPages == null)
                {
                    m_tabPages = new Dictionary<eConnectionType, TabPage>()
                    {
                        { eConnectionType.SQL, this.tpSQL },
                        { eConnectionType.ORACLE, this.tpOracle },
                        { eConnectionType.POSTGRE, tpPostgre }
                    };
                }

                return m_tabPages;
            }
        }

        /// <summary>
        /// Initialisation des controles lors du l'initialisation du composant graphique
        /// </summary>
        private void InitializeComponentCustom()
        {
            BindingList<ComboBoxItem> baseCible = new BindingList<ComboBoxItem>();

            Type connectionType = typeof(eConnectionType);
            System.Collections.IDictionary providerList = ConnectionProvider.ProviderList;
            foreach (object type in Enum.GetValues(connectionType))
            {
                // Each item's Value is the enum converted to its underlying type, not the enum
                // itself, which is why SetConnectionStringSettings selects with an int cast.
                object typeValue = System.Convert.ChangeType(type, Enum.GetUnderlyingType(connectionType));
                // Types without a ProviderList entry get no item; the label is the provider's
                // DisplayName via ToString.
                object providerInfo = providerList[(eConnectionType)Enum.ToObject(connectionType, typeValue)];
                if (providerInfo != null)
                {
                    baseCible.Add(new ComboBoxItem(providerInfo.ToString(), typeValue));
                }
            }
            cbBaseCible.DataSource = baseCible;
            cbBaseCible.ValueMember = "Value";
            cbBaseCible.DisplayMember = "Label";

            lblBaseCible.Text = "Source de données";
            btnTester.Text = "Tester la connexion";
            lblConnecionName.Text = "nom de la connexion";
            
            // With headers hidden, the combo is the only way the user can change the provider
            // page.
            tabProviderBase.TabButtonVisible = false;
        }

        /// <summary>
        /// Retourne une instance de ConnectionStringSettings en fonction des propriétés saisies
        /// </summary>
        /// <returns></returns>
        public ConnectionStringSettings GetConnectionStringSettings()
        {
            if (cbBaseCible.SelectedIndex >= 0)
            {
                eConnectionType connectionType = (eConnectionType)cbBaseCible.SelectedValue;
                string providerName = string.Empty;
                // If no entry matches, the returned settings carry an empty provider name.
                foreach (KeyValuePair<eConnectionType, ProviderInfo> kvp in ConnectionProvider.ProviderList)
                {
                    if (kvp.Key == connectionType)
                    {
                        providerName = kvp.Value.ProviderName;
                        break;
                    }
                }
                return new ConnectionStringSettings(txtConnectionName.Text, GetUcConnection(connectionType).ConnectionString, providerName);
            }
            return null;
        }

        /// <summary>
        /// Initialiser le contrôle en fonction des informations renseignées
        /// </summary>
        /// <param name="settings"></param>
        public void SetConnectionStringSettings(ConnectionStringSettings settings)
        {
            // A null Name leaves every control unchanged; a provider name absent from ProviderList
            // only sets the connection name.
            if (settings.Name != null)
            {
                txtConnectionName.Text = settings.Name;
                foreach (KeyValuePair<eConnectionType, ProviderInfo> kvp in ConnectionProvider.ProviderList)
                {
                    if (kvp.Value.ProviderName == settings.ProviderName)
                    {
                        eConnectionType connectionType = kvp.Key;
                        // When this changes the selection it also raises SelectedIndexChanged; the
                        // explicit tab selection below covers the case where the item was already
                        // selected.
                        cbBaseCible.SelectedValue = (int)connectionType;

                        TabPage selectedTabPage = TabPages[connectionType];
                        tabProviderBase.SelectedTab = selectedTabPage;

                        // Affectation de la connection à la page
                        try
                        {
                            // Any failure here, such as the first child not being a UcConnection,
                            // is swallowed and leaves the page's current connection string.
                            UcConnection ucConnection = selectedTabPage.Controls[0] as UcConnection;
                            ucConnection.ConnectionString = settings.ConnectionString;
                        }
                        catch { }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Retourne l'objet UcConnection d'un type de base donné
        /// </summary>
        /// <param name="connectionType">Type de base de données</param>
        /// <returns></returns>
        private UcConnection GetUcConnection(eConnectionType connectionType)
        {
            // Unlike the load path, a page whose first child is not a UcConnection throws
            // InvalidCastException here.
            return (UcConnection)TabPages[connectionType].Controls[0];
        }

        /// <summary>
        /// Teste la connexion pour le type de base sélectionné
        /// </summary>
        /// <returns></returns>
        public bool TryConnection()
        {
            if (cbBaseCible.SelectedIndex >= 0)
            {
                // Exceptions from opening the connection propagate to the caller; true means the
                // connection opened and closed.
                GetUcConnection((eConnectionType)cbBaseCible.SelectedValue).TryConnection();
                return true;
            }
            return false;
        }
        #endregion Methods

        #region Evenements

        private void cbBaseCible_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses the selected position, not the selected value, as the eConnectionType key, so
            // item order must follow the enum values.
            tabProviderBase.SelectedTab = TabPages[(eConnectionType)cbBaseCible.SelectedIndex];
        }

        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (TryConnection())
                {
                    // Restored before the message box so the wait cursor is not shown while the
                    // success message is up.
                    Cursor = Cursors.Default;
                    MessageBox.Show(this, "Le test de la connexion a réussi", Application.ProductName);
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                MessageBox.Show(this, errorMessage, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion Evenements

        internal bool CheckValues()
        {
            // Only an exactly empty name is refused; a name made of spaces passes.
            if (txtConnectionName.Text == string.Empty)
            {
                MessageBox.Show(this, "Le nom de la connexion doit être renseignée", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Can throw, like TryConnection; the editor's OK handler shows the message.
            return TryConnection();
        }
    }
}
