/*
 * Modal dialog that edits one connection string through a UcConnectionString control. OK keeps the
 * dialog open until the control accepts the name and a test connection succeeds. Only then does it
 * replace ConnString with the control's result and close with DialogResult.OK. Cancel closes
 * without touching ConnString, so it still holds the settings passed in.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace Dalrozo.WindowsServiceInstaller
{
    internal partial class ConnectionStringEditor : Form
    {
        #region Constructors

        public ConnectionStringEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the designer controls exist before
        /// InitializeComponentCustom fills them.
        /// </summary>
        public ConnectionStringEditor(AppSettings appSettings, ConnectionStringSettings connString, bool newConnection)
            : this()
        {
            InitializeComponentCustom(appSettings, connString, newConnection);
        }

        #endregion Constructors

        #region Properties

        private AppSettings AppSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Chaîne de connexion éditée
        /// </summary>
        public ConnectionStringSettings ConnString
        {
            get;
            private set;
        }

        private bool NewConnection
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initialisation des controles lors du l'initialisation du composant graphique
        /// </summary>
        private void InitializeComponentCustom(AppSettings appSettings, ConnectionStringSettings connString, bool newConnection)
        {
            this.AppSettings = appSettings;
            ConnString = connString;
            NewConnection = newConnection;
            // connString must not be null, because the control reads its Name; a null Name leaves
            // the control's fields as they are.
            ucConnectionString.SetConnectionStringSettings(connString);

            btnOK.Text = "OK";
            btnAnnuler.Text = "Annuler";
        }

        #endregion Methods

        #region Evenements

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (ucConnectionString.CheckValues())
                {
                    ConnString = ucConnectionString.GetConnectionStringSettings();
                    // Only this path sets DialogResult.OK; btnOK has no DialogResult of its own,
                    // so a failed check or an exception keeps the dialog open.
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                // CheckValues can throw when the test connection fails; the message is shown and
                // the user can correct the values.
                MessageBox.Show(this, ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void bnAnnuler_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion Evenements
    }
}
