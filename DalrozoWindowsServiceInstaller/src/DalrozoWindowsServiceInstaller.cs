/*
 * Builds a Windows Forms window that edits the settings of a Windows service, installs and
 * uninstalls it, starts and stops it, and tests its database and web endpoints. On load, an
 * AppSettings object is loaded for the service executable next to this program and bound to the
 * controls. From then on, CheckButtons reads the service state through ServiceController and
 * decides which buttons and fields can be used. Connection strings are edited in a list backed by
 * the same settings object, which is saved on install, after each modify or delete, and on
 * closing. The static HTTP helpers build "api/" addresses, send GET requests with Basic
 * authentication and deserialize the XML replies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Dalrozo.WindowsService;
using Dalrozo.Data;
using Dalrozo.Utils;
using Oracle.ManagedDataAccess.Client;

namespace Dalrozo.WindowsServiceInstaller
{
	public class DalrozoWindowsServiceInstaller : System.Windows.Forms.Form
	{
		private IContainer components;
		private Label label1;
		private Button btnInstaller;
		private TextBox txtServiceName;
		private TextBox txtAdress;
		private Label lblNomServeur;
		private TextBox txtPort;
		private Label lblPort;
		private ComboBox cbConnectionName;
		private Label lblConnectionName;
		private Button btnDesinstaller;
		private TextBox txtEtatService;
		private Button btnDemarrer;
		private Button btnArreter;
		private Panel panel1;
		private ToolStrip toolStrip1;
		private ToolStripButton tsbNew;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton tsbModify;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton tsbDelete;
		private ListView listView1;
		private ColumnHeader columnConnectionName;
		private ColumnHeader columnProviderName;
		private ColumnHeader columnConnectionString;
		private Button btntesterServeur;
		private Panel panel2;
		private Label lblCertificat;
		private ComboBox cbCertificates;
		/// <summary>
		/// Wraps one certificate for the certificate combo box: Thumbprint is the value bound to
		/// the settings and Name is the displayed text. An item with no certificate yields empty
		/// strings for both.
		/// </summary>
		private class CertificateComboBoxItem
		{
			public X509Certificate2 Certificate { get; set; }
			public string Thumbprint => Certificate?.Thumbprint ?? string.Empty;
			public string Name
			{
				get
				{
					X509Certificate2 cert = Certificate;
					if (cert == null)
					{
						return string.Empty;
					}

					// Joins the subject's simple name with the issuer's in parentheses, e.g. "srv
					// (Root CA)"; when a friendly name exists it is put in front, giving "Web -
					// srv (Root CA)".
					string name = cert.GetNameInfo(X509NameType.SimpleName, false) + " (" + cert.GetNameInfo(X509NameType.SimpleName, true) + ")";
					if (!string.IsNullOrWhiteSpace(cert?.FriendlyName))
					{
						return cert.FriendlyName + " - " + name;
					}
					else
					{
						return name;
					}
				}
			}
		}

		private GroupBox groupBox;
		private Label lblPathBase;
		private TextBox txtPathBase;
		private CheckBox chkBoxOpenData;
		private TextBox txtSchema;
		private Label lblNomSchema;

		public DalrozoWindowsServiceInstaller()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Single settings instance shared by every binding below and saved as a whole by SaveData.
		/// </summary>
		private AppSettings AppSettings { get; set; }

		private string VersionNumber => FileVersionInfo
			.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

		private string GetCurrentDirectory()
		{
			return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		}

		/// <summary>
		/// Called from OnLoad, after the designer code has created the controls. The bindings must
		/// be added before RefeshListView and RefreshCertificates, because both call ReadValue on
		/// them.
		/// </summary>
		private void InitializeComponentCustom()
		{
			this.AppSettings = new AppSettings();
			this.AppSettings.Load(Path.Combine(this.GetCurrentDirectory(), "Dalrozo.WindowsService.exe"));
			this.txtServiceName.DataBindings.Add("Text", this.AppSettings, "ServiceName");
			this.txtAdress.DataBindings.Add("Text", this.AppSettings, "Url");
			this.txtPort.DataBindings.Add("Text", this.AppSettings, "Port");
			this.txtPathBase.DataBindings.Add("Text", this.AppSettings, "PathBase");
			this.cbConnectionName.DataBindings.Add("Text", this.AppSettings, "DatabaseName");
			this.cbCertificates.DataBindings.Add("SelectedValue", this.AppSettings, "Certificate");
			// Text fields become read-only whenever the uninstall button is enabled, that is,
			// while the service exists, so installed settings cannot be edited.
			this.txtServiceName.DataBindings.Add("ReadOnly", this.btnDesinstaller, "Enabled");
			this.txtAdress.DataBindings.Add("ReadOnly", this.btnDesinstaller, "Enabled");
			this.txtPort.DataBindings.Add("ReadOnly", this.btnDesinstaller, "Enabled");
			this.txtPathBase.DataBindings.Add("ReadOnly", this.btnDesinstaller, "Enabled");
			// These controls follow the install button instead, so they are usable only while no
			// service is found.
			this.cbConnectionName.DataBindings.Add("Enabled", this.btnInstaller, "Enabled");
			this.cbCertificates.DataBindings.Add("Enabled", this.btnInstaller, "Enabled");
			this.chkBoxOpenData.DataBindings.Add("Enabled", this.btnInstaller, "Enabled");
			this.chkBoxOpenData.DataBindings.Add("Checked", this.AppSettings, "ExecuteOpenData");
			this.txtSchema.DataBindings.Add("Text", this.AppSettings, "Schema");
			this.txtSchema.DataBindings.Add("ReadOnly", this.btnDesinstaller, "Enabled");
			this.listView1.FullRowSelect = true;
			this.RefeshListView();
			this.RefreshCertificates();
			// Nothing is selected yet, so this call starts with Modify and Delete disabled.
			this.listView1_SelectedIndexChanged(this, new EventArgs());
			// The handlers are attached only after the initial fill, so filling the lists does not
			// run them.
			this.cbConnectionName.SelectedIndexChanged += this.cbConnectionName_SelectedIndexChanged;
			this.cbCertificates.SelectedValueChanged += (Object sender, EventArgs e) => this.CheckCertificate();
			this.txtServiceName.KeyPress += this.txtServiceName_KeyPress;
			this.Text = "DalrozoWeb " + this.VersionNumber;
			// Runs last so the ReadOnly and Enabled bindings above pick up the real service state.
			this.CheckButtons();
		}

		private void CheckCertificate()
		{
			X509Certificate2 cert = (this.cbCertificates.SelectedItem as CertificateComboBoxItem)?.Certificate;
			string url = this.AppSettings.Url;
			if (!string.IsNullOrEmpty(url))
			{
				string strReplaceWith, strToReplace;
				if (cert != null)
				{
					strToReplace = "http://";
					strReplaceWith = "https://";
					this.AppSettings.Certificate = cert.Thumbprint;
				}
				else
				{
					strToReplace = "https://";
					strReplaceWith = "http://";
					this.AppSettings.Certificate = null;
				}
				if (url.IndexOf(strToReplace, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					this.AppSettings.Url = url.Replace(strToReplace, strReplaceWith);
					this.txtAdress.DataBindings["Text"].ReadValue();
				}
			}
		}

		void cbConnectionName_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Writes the choice to DatabaseName at once instead of waiting for the control to be
			// validated.
			this.cbConnectionName.DataBindings["Text"].WriteValue();
		}

		void txtServiceName_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Rejects typed spaces in the service name.
			if (" ".IndexOf(e.KeyChar) > -1)
				e.Handled = true;
		}

		private void RefreshCertificates()
		{
			List<CertificateComboBoxItem> list = new List<CertificateComboBoxItem>();
			// The leading empty item lets the user pick no certificate; its Thumbprint is an empty
			// string.
			list.Add(new CertificateComboBoxItem()); // vide
			// Lists the local machine's personal store, where certificates used by netsh bindings
			// below are looked up by thumbprint.
			X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
			store.Open(OpenFlags.ReadOnly);
			foreach (X509Certificate2 cert in store.Certificates)
			{
				list.Add(new CertificateComboBoxItem { Certificate = cert });
			}

			this.cbCertificates.DataSource = list;
			this.cbCertificates.ValueMember = "Thumbprint";
			this.cbCertificates.DisplayMember = "Name";
			// Re-applies the saved thumbprint now that the items exist, so the stored certificate
			// is shown as selected.
			this.cbCertificates.DataBindings["SelectedValue"].ReadValue();
		}

		private void RefeshListView()
		{
			this.listView1.Items.Clear();
			this.cbConnectionName.Items.Clear();
			foreach (ConnectionStringSettings connString in this.AppSettings.ConnectionStrings)
			{
				// Entries named "LocalSqlServer" are hidden from both the list and the combo box.
				if (connString.Name != "LocalSqlServer")
				{
					this.listView1.Items.Add(new ListViewItem(new string[] { connString.Name, connString.ProviderName, connString.ConnectionString }));
					this.cbConnectionName.Items.Add(connString.Name);
				}
			}
			// The combo items were just rebuilt, so the saved DatabaseName is pushed back in to
			// reselect it.
			this.cbConnectionName.DataBindings["Text"].ReadValue();
		}

		/// <summary>
		/// Returns true when both calls succeed; any HTTP or XML failure comes out as an exception
		/// instead of false. The first call only has to succeed; its reply is ignored.
		/// </summary>
		public static bool TestConnection(string adresse, string userName, string userPassword, out string dalrozoDataBaseVersionNumber)
		{
			dalrozoDataBaseVersionNumber = string.Empty;

			CallMethod(GetAdresse(adresse, "Licence/CheckLicense"), userName, userPassword);
			dalrozoDataBaseVersionNumber = Get<string>(GetAdresse(adresse, "Licence/GetVersionNumber"), null, userName, userPassword);

			return true;
		}

		public static string GetVersionNumber(string adresse, string userName, string userPassword)
		{
			return Get<string>(GetAdresse(adresse, "ParametresServeurOffline/CurrentVersion"), null, userName, userPassword);
		}

		private static string GetAdresse(string adress, string serviceName)
		{
			string serviceAddress = adress.Trim();
			if (!serviceAddress.EndsWith("/"))
			{
				serviceAddress = serviceAddress + "/";
			}

			serviceAddress = serviceAddress + "api/" + serviceName;

			return serviceAddress;
		}

		public static string GetRawResponse(string adress, string userName, string userPassword)
		{
			FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			// The request uses HTTP/1.0 and the default GET method. A non-success status makes
			// GetResponse throw a WebException, which the test button reads below.
			HttpWebRequest webRequest = WebRequest.Create(adress) as System.Net.HttpWebRequest;
			webRequest.ProtocolVersion = System.Net.HttpVersion.Version10;
			webRequest.ContentType = "application/xml";
			string usernamePassword = userName + ":" + userPassword;
			// Basic credentials: "admin" and "pw" become "admin:pw", then "YWRtaW46cHc=" in
			// base64.
			usernamePassword = Convert.ToBase64String(Encoding.Default.GetBytes(usernamePassword));
			webRequest.Headers["Authorization"] = "Basic " + usernamePassword;
			webRequest.UserAgent = "DalrozoWebInstaller/" + versionInfo.FileVersion;
			WebResponse webResponse = webRequest.GetResponse();
			StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
			string rawResponse = streamReader.ReadToEnd();
			return rawResponse;
		}

		public static string GetRawResponseWithoutAuth(string adress)
		{
			FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			HttpWebRequest webRequest = WebRequest.Create(adress) as System.Net.HttpWebRequest;
			webRequest.ProtocolVersion = System.Net.HttpVersion.Version10;
			webRequest.ContentType = "application/xml";
			webRequest.UserAgent = "DalrozoWebInstaller/" + versionInfo.FileVersion;
			WebResponse webResponse = webRequest.GetResponse();
			StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
			string rawResponse = streamReader.ReadToEnd();
			return rawResponse;
		}

		public static void CallMethod(string adress, string userName, string userPassword)
		{
			GetRawResponse(adress, userName, userPassword);
		}

		public static T Get<T>(string adress, string nameSpace, string userName, string userPassword)
		{
			return XMLToObject<T>(GetRawResponse(adress, userName, userPassword), nameSpace);
		}

		public static T GetWithoutAuth<T>(string adress, string nameSpace)
		{
			return XMLToObject<T>(GetRawResponseWithoutAuth(adress), nameSpace);
		}

		public static T XMLToObject<T>(string XMLString, string nameSpace)
		{
			// An empty or null namespace is passed as null, meaning no default XML namespace. The
			// reply text is re-encoded as UTF-8 for the serializer.
			XmlSerializer mySerializer = new XmlSerializer(typeof(T), string.IsNullOrEmpty(nameSpace) ? null : nameSpace);
			using (MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(XMLString)))
			{
				return (T)mySerializer.Deserialize(stream);
			}
		}
		
		/// <summary>
		/// A missing service name, or any error from ServiceController (such as no service with
		/// that name), counts as "not installed". Install, the toolbar and the list are then
		/// enabled and everything else is disabled.
		/// </summary>
		private void CheckButtons()
		{
			ServiceControllerStatus? status;
			if (string.IsNullOrWhiteSpace(this.txtServiceName.Text))
			{
				status = null;
			}
			else
			{
				try
				{
					using (ServiceController controller = new ServiceController(this.txtServiceName.Text))
					{
						status = controller.Status;
					}
				}
				catch (Exception)
				{
					status = null;
				}
			}
			this.toolStrip1.Enabled = this.listView1.Enabled = this.btnInstaller.Enabled = !status.HasValue;
			this.btnDesinstaller.Enabled = !this.btnInstaller.Enabled;
			// Start, Stop and Test are reset first; only the three cases below turn them back on.
			// Pending states leave all three off and the state box empty.
			this.btnDemarrer.Enabled = btnArreter.Enabled = this.btntesterServeur.Enabled = false;
			this.txtEtatService.Text = string.Empty;
			if (status.HasValue)
			{
				switch (status.GetValueOrDefault())
				{
					case ServiceControllerStatus.Paused:
						// A paused service can be started or stopped, but not tested.
						this.btnDemarrer.Enabled = this.btnArreter.Enabled = true;
						this.txtEtatService.Text = Dalrozo.Data.Strings.Pause;
						return;
					case ServiceControllerStatus.Running:
						this.btnArreter.Enabled = true;
						btntesterServeur.Enabled = true;
						this.txtEtatService.Text = Dalrozo.Data.Strings.Demarre;
						return;
					case ServiceControllerStatus.Stopped:
						this.btnDemarrer.Enabled = true;
						this.txtEtatService.Text = Dalrozo.Data.Strings.Arrete;
						return;
				}
			}
		}

		/// <summary>
		/// Finds the setting by name, ignoring case, and replaces it once the editor returns OK
		/// (removed, then added at the end: Mono's collection has no replacing setter).
		/// </summary>
		private void Modify(ListViewItem item)
		{
			for (int i = 0; i < this.AppSettings.ConnectionStrings.Count; i++)
			{
				if (this.AppSettings.ConnectionStrings[i].Name.Equals(item.SubItems[0].Text, StringComparison.CurrentCultureIgnoreCase))
				{
					// The constructor takes name, connection string, then provider, while the list
					// columns are name, provider, string; that is why indices 2 and 1 are swapped.
					ConnectionStringSettings connString = new ConnectionStringSettings(item.SubItems[0].Text, item.SubItems[2].Text, item.SubItems[1].Text);
					using (ConnectionStringEditor frm = new ConnectionStringEditor(AppSettings, connString, false))
					{
						if (frm.ShowDialog(this) == DialogResult.OK)
						{
							this.AppSettings.ConnectionStrings.RemoveAt(i);
							this.AppSettings.ConnectionStrings.Add(frm.ConnString);
							this.AppSettings.Save();

							this.RefeshListView();
							this.listView1_SelectedIndexChanged(this, new EventArgs());
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Removes the first setting whose name matches the selected row, ignoring case, saves, and
		/// rebuilds the list.
		/// </summary>
		private void Delete(ListViewItem item)
		{
			for (int i = 0; i < this.AppSettings.ConnectionStrings.Count; i++)
			{
				ConnectionStringSettings connString = this.AppSettings.ConnectionStrings[i];
				if (connString.Name.Equals(item.SubItems[0].Text, StringComparison.CurrentCultureIgnoreCase))
				{
					this.AppSettings.ConnectionStrings.Remove(connString);
					this.AppSettings.Save();

					this.RefeshListView();
					this.listView1_SelectedIndexChanged(this, new EventArgs());
					break;
				}
			}
		}

		private void SaveData()
		{
			this.AppSettings.Save();
		}

		/// <summary>
		/// Any failure while loading settings or binding is shown in a message box instead of
		/// stopping the window from opening.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				this.InitializeComponentCustom();
			}
			catch(Exception ex)
			{
				ShowException(ex);
			}
		}

		/// <summary>
		/// Settings are saved on every close; this is the only save for connections added with the
		/// New button.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			this.SaveData();
			base.OnClosing(e);
		}

		private void StartProcess(string filename, string arguments)
		{
			ProcessStartInfo processInfo = new ProcessStartInfo(filename, arguments);
			processInfo.CreateNoWindow = true;
			processInfo.WindowStyle = ProcessWindowStyle.Hidden;
			processInfo.RedirectStandardOutput = true;
			processInfo.UseShellExecute = false;
			// Output is decoded with code page 850.
			processInfo.StandardOutputEncoding = Encoding.GetEncoding(850);

			using (Process process = Process.Start(processInfo))
			{
				// Reading all output before WaitForExit keeps the child from blocking on a full
				// output pipe. A non-zero exit code throws with the command line and its output.
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0)
				{
					throw new Exception(filename + " " + arguments + Environment.NewLine + output);
				}
			}
		}

		private void btnInstaller_Click(object sender, EventArgs e)
		{
			try
			{
				// A connection must be chosen before installing.
				if (string.IsNullOrEmpty(this.cbConnectionName.SelectedItem as string))
				{
					throw new Exception(Strings.VeuillezDefinirUneChaineDeConnexion);
				}

				this.Cursor = Cursors.WaitCursor;
				// If the database check fails and the user declines to continue, installation
				// stops here.
				if(!this.TestDatabaseConnexion())
				{
					this.Cursor = Cursors.Default;
					return;
				}
				try
				{
					// Syncs the URL scheme and thumbprint before saving, so the service is
					// installed with matching values.
					this.CheckCertificate();
					this.SaveData();

					AppSettings settingsToInstall = this.AppSettings;
					string certificateThumbprint = settingsToInstall.Certificate;
					if (!string.IsNullOrEmpty(certificateThumbprint))
					{
						StartProcess("netsh", string.Format(
							"http add sslcert ipport=0.0.0.0:{0} certhash={1} appid={{{2}}}",
							int.Parse(Convert.ToString(settingsToInstall.Port)),
							certificateThumbprint,
							((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value));
					}
					Dalrozo.WindowsService.Service.Install();
					// Waits a fixed 15 seconds after install before CheckButtons reads the new
					// service state.
					Thread.Sleep(15000);
					CheckButtons();
				}                
                finally
				{
					this.Cursor = Cursors.Default;
				}
			}
			catch(Exception ex)
			{
                ShowException(ex);
			}
		}

		/// <summary>
		/// An exception from the check counts as failure. Only then is the user asked whether to
		/// continue, and Yes returns true.
		/// </summary>
		private bool TestDatabaseConnexion()
		{
			bool bRetour = true;
			try
			{
				string dalrozoDbVersion;
				bRetour = CheckDataBaseConnection(out dalrozoDbVersion);
			}
			catch
			{
				bRetour = false;
			}

			return bRetour || MessageBox.Show(Strings.ErreurConnexionBaseDonneesContinueYesNo, Strings.Erreur, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
		}

		private void ShowException(Exception ex)
		{
			// Shows the innermost exception's message, so wrapped errors show their root cause.
			MessageBox.Show(ex.GetBaseException().Message, Strings.Erreur, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		private void btnDesinstaller_Click(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				try
				{
					Dalrozo.WindowsService.Service.Uninstall();
					AppSettings settings = this.AppSettings;
					if (!string.IsNullOrEmpty(settings.Certificate))
					{
						// Errors while removing the certificate binding are ignored, so uninstall
						// still reaches CheckButtons.
						try
						{
							StartProcess("netsh", string.Format("http delete sslcert ipport=0.0.0.0:{0}", int.Parse(Convert.ToString(settings.Port))));
						}
						catch (Exception)
						{
						}
					}

					this.CheckButtons();
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}				
			}
			catch(Exception ex)
			{
				this.ShowException(ex);
			}
		}

		private void btnDemarrer_Click(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				try
				{
					try
					{
						using (ServiceController controller = new ServiceController(this.txtServiceName.Text))
						{
							// Starting is attempted only from Stopped, waiting up to 15 seconds.
							// InvalidOperationException, raised for example when no such service
							// exists, is swallowed.
							if (controller.Status == ServiceControllerStatus.Stopped)
							{
								controller.Start();
								controller.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 15));
							}
						}
					}
					catch (InvalidOperationException)
					{
					}
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
				// Runs only if nothing besides InvalidOperationException was thrown; a wait
				// timeout goes to the outer catch instead.
				this.CheckButtons();
			}
			catch (Exception ex)
			{
				this.ShowException(ex);
			}
		}

		private void btnArreter_Click(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				try
				{
					try
					{
						using (ServiceController controller = new ServiceController(this.txtServiceName.Text))
						{
							// Waits up to 10 seconds for Stopped; the state is then refreshed as
							// for Start.
							controller.Stop();
							controller.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
						}
					}
					catch (InvalidOperationException)
					{
					}
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
				this.CheckButtons();
			}
			catch (Exception ex)
			{
				this.ShowException(ex);
			}
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Modify and Delete need at least one selected row; their handlers use the first one.
			this.tsbModify.Enabled = this.tsbDelete.Enabled = listView1.SelectedItems.Count > 0;
		}

		private void tsbNew_Click(object sender, EventArgs e)
		{
			try
			{
				ConnectionStringSettings connectionString = new ConnectionStringSettings();
				using (ConnectionStringEditor frm = new ConnectionStringEditor(AppSettings, connectionString, true))
				{
					if (frm.ShowDialog(this) == DialogResult.OK)
					{
						// The new connection is added to the settings in memory only; it is saved
						// on close or with the next modify, delete or install.
						this.AppSettings.ConnectionStrings.Add(frm.ConnString);
						this.RefeshListView();
					}
				}
			}
			catch (Exception ex)
			{
				this.ShowException(ex);
			}
		}

		private void tsbModify_Click(object sender, EventArgs e)
		{
			try
			{
				// With no selection this index throws, and the message is shown; the button is
				// normally disabled in that case.
				ListViewItem item = this.listView1.SelectedItems[0];
				this.Modify(item);
			}
			catch (Exception ex)
			{
				this.ShowException(ex);
			}
		}

		private void tsbDelete_Click(object sender, EventArgs e)
		{
			try
			{
				// Deletion happens only after the user answers Yes.
				if (MessageBox.Show(Strings.VoulezVousSupprimerCetteConnexion, Strings.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					ListViewItem item = this.listView1.SelectedItems[0];
					this.Delete(item);
				}
			}
			catch (Exception ex)
			{
				this.ShowException(ex);
			}
		}

		private void listView1_DoubleClick(object sender, EventArgs e)
		{
			// Double-click editing works only while the toolbar is enabled (no service installed)
			// and exactly one row is selected.
			if (this.toolStrip1.Enabled && this.listView1.SelectedItems.Count == 1)
			{
				this.Modify(this.listView1.SelectedItems[0]);
			}
		}

		/// <summary>
		/// Returns false when no connection is chosen or no setting has that exact, case-sensitive
		/// name. Each matching entry is opened, waited on for 2 seconds, then probed with a trivial
		/// query. SQL Server, Oracle and Npgsql get a labelled version; other providers still
		/// connect but leave the version empty.
		/// </summary>
		private bool CheckDataBaseConnection(out string serverVersion)
		{
			bool connected = false;
			serverVersion = string.Empty;

			if (!string.IsNullOrEmpty(this.cbConnectionName.SelectedItem as string))
			{
				foreach (ConnectionStringSettings connectionString in this.AppSettings.ConnectionStrings)
				{
					if (connectionString.Name == this.cbConnectionName.SelectedItem as string)
					{
						try
						{
							ConnectionFactory factory = new ConnectionFactory();
							using (DbConnection conn = factory.CreateConnection(connectionString.ConnectionString, connectionString.ProviderName))
							{
								conn.Open();
								System.Threading.Thread.Sleep(2000);
								if (conn.State == System.Data.ConnectionState.Open)
								{
									DbCommand command = conn.CreateCommand();
									// Oracle needs "from dual" for a bare select; other providers
									// accept "select 1".
									command.CommandText = conn is OracleConnection ? "select 1 from dual" : "select 1";
									command.ExecuteScalar();

									switch (connectionString.ProviderName)
									{
										case "System.Data.SqlClient":
											serverVersion = "SQL Server " + conn.ServerVersion;
											break;
										case "Oracle.ManagedDataAccess.Client":
											serverVersion = "Oracle " + conn.ServerVersion;
											break;
										case "Npgsql":
											serverVersion = "PostGre " + conn.ServerVersion;
											break;
										default:
											break;
									}

									connected = true;
								}
								conn.Close();
							}
						}
						catch (Exception)
						{
							connected = false;
							// Any failure while connecting or querying is replaced by one generic
							// message, so the original error text is not shown.
							throw new Exception("Impossible de joindre la base de données.");
						}
					}
				}
			}

			return connected;
		}

		private void btntesterServeur_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			string serverurl = this.txtAdress.Text + ":" + this.txtPort.Text + this.txtPathBase.Text;
			string message = string.Empty;

			try
			{
				string dalrozoDatabaseVersion = string.Empty;
				message += "Test de connexion à la base de données : ";
				if (this.CheckDataBaseConnection(out dalrozoDatabaseVersion))
				{
					message = message + "OK : " + dalrozoDatabaseVersion;
				}
				else
				{
					message += "Echec";
				}
			}
			catch (Exception ex)
			{
				message = message + "Echec : " + ex.Message;
			}
			message += Environment.NewLine;

			try
			{
				message += "Appel d'un service DalrozoWeb sans connexion à la base de données : ";
				// Second of three independent checks, each appending one line to the report.
				// Success here requires a version beginning with "5.".
				string dalrozoDatabaseVersion = GetVersionNumber(serverurl, "DalrozoAdmin", "<password>");
				if (!string.IsNullOrEmpty(dalrozoDatabaseVersion) && dalrozoDatabaseVersion.StartsWith("5."))
				{
					message += "OK - version " + dalrozoDatabaseVersion;
				}
				else
				{
					message += "Echec";
				}
			}
			catch (Exception ex)
			{
				if (ex is WebException)
				{
					var webThrowingEx = ex as WebException;
					if (webThrowingEx.Response is HttpWebResponse)
					{
						// For HTTP error replies the response body is reported, falling back to
						// the exception message when the body is empty.
						StreamReader reader = new StreamReader((webThrowingEx.Response as HttpWebResponse).GetResponseStream());
						string content = reader.ReadToEnd();
						if (string.IsNullOrEmpty(content))
						{
							content = ex.Message;
						}
						message = message + "Echec : " + content;
						reader.Close();
					}
					else
					{
						message = message + "Echec : " + webThrowingEx.Message;
					}
				}
				else
				{
					message = message + "Echec : " + ex.Message;
				}
			}
			message += Environment.NewLine;

			try
			{
				// Third check: goes through TestConnection, which calls the licence check and then
				// fetches the database version over HTTP.
				message += "Appel d'un service DalrozoWeb avec récupération d'une valeur de la base de données : ";
				string dalrozoDatabaseVersion = string.Empty;
				if (DalrozoWindowsServiceInstaller.TestConnection(serverurl, "DalrozoAdmin", "<password>", out dalrozoDatabaseVersion))
				{
					message = message + "OK - Version de la base de données DALROZO : " + dalrozoDatabaseVersion;
				}
				else
				{
					message += "Echec";
				}
			}
			catch (Exception ex)
			{
				if (ex is WebException)
				{
					var webThrowingEx = ex as WebException;
					if (webThrowingEx.Response is HttpWebResponse)
					{
						StreamReader reader = new StreamReader((webThrowingEx.Response as HttpWebResponse).GetResponseStream());
						message = message + "Echec : " + reader.ReadToEnd();
						reader.Close();
					}
					else
					{
						message = message + "Echec : " + webThrowingEx.Message;
					}
				}
				else
				{
					message = message + "Echec : " + ex.Message;
				}
			}
			finally
			{
				// The report is shown and the cursor reset even if the third check throws; the
				// first two checks catch all exceptions themselves.
				MessageBox.Show(message, "DalrozoWeb " + this.VersionNumber);
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on explicit disposal, not from the finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

/// <summary>
/// Required method for Designer support - do not modify
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent()
{
	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DalrozoWindowsServiceInstaller));
	this.label1 = new System.Windows.Forms.Label();
	this.btnInstaller = new System.Windows.Forms.Button();
	this.txtServiceName = new System.Windows.Forms.TextBox();
	this.txtAdress = new System.Windows.Forms.TextBox();
	this.lblNomServeur = new System.Windows.Forms.Label();
	this.txtPort = new System.Windows.Forms.TextBox();
	this.lblPort = new System.Windows.Forms.Label();
	this.cbConnectionName = new System.Windows.Forms.ComboBox();
	this.lblConnectionName = new System.Windows.Forms.Label();
	this.btnDesinstaller = new System.Windows.Forms.Button();
	this.txtEtatService = new System.Windows.Forms.TextBox();
	this.btnDemarrer = new System.Windows.Forms.Button();
	this.btnArreter = new System.Windows.Forms.Button();
	this.panel1 = new System.Windows.Forms.Panel();
	this.listView1 = new System.Windows.Forms.ListView();
	this.columnConnectionName = new System.Windows.Forms.ColumnHeader();
	this.columnProviderName = new System.Windows.Forms.ColumnHeader();
	this.columnConnectionString = new System.Windows.Forms.ColumnHeader();
	this.toolStrip1 = new System.Windows.Forms.ToolStrip();
	this.tsbNew = new System.Windows.Forms.ToolStripButton();
	this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
	this.tsbModify = new System.Windows.Forms.ToolStripButton();
	this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
	this.tsbDelete = new System.Windows.Forms.ToolStripButton();
	this.btntesterServeur = new System.Windows.Forms.Button();
	this.panel2 = new System.Windows.Forms.Panel();
	this.txtSchema = new System.Windows.Forms.TextBox();
	this.lblNomSchema = new System.Windows.Forms.Label();
	this.chkBoxOpenData = new System.Windows.Forms.CheckBox();
	this.lblPathBase = new System.Windows.Forms.Label();
	this.txtPathBase = new System.Windows.Forms.TextBox();
	this.groupBox = new System.Windows.Forms.GroupBox();
	this.lblCertificat = new System.Windows.Forms.Label();
	this.cbCertificates = new System.Windows.Forms.ComboBox();
	this.panel1.SuspendLayout();
	this.toolStrip1.SuspendLayout();
	this.panel2.SuspendLayout();
	this.groupBox.SuspendLayout();
	this.SuspendLayout();
	// 
	// label1
	// 
	this.label1.Location = new System.Drawing.Point(3, 10);
	this.label1.Name = "label1";
	this.label1.Size = new System.Drawing.Size(92, 23);
	this.label1.TabIndex = 0;
	this.label1.Text = "Nom du service";
	this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	// 
	// btnInstaller
	// 
	this.btnInstaller.Enabled = false;
	this.btnInstaller.Image = ((System.Drawing.Image)(resources.GetObject("btnInstaller.Image")));
	this.btnInstaller.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
	this.btnInstaller.Location = new System.Drawing.Point(8, 19);
	this.btnInstaller.Name = "btnInstaller";
	this.btnInstaller.Size = new System.Drawing.Size(85, 24);
	this.btnInstaller.TabIndex = 0;
	this.btnInstaller.Text = "Installer";
	this.btnInstaller.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
	this.btnInstaller.UseVisualStyleBackColor = true;
	this.btnInstaller.Click += new System.EventHandler(this.btnInstaller_Click);
	// 
	// txtServiceName
	// 
	this.txtServiceName.Location = new System.Drawing.Point(101, 12);
	this.txtServiceName.Name = "txtServiceName";
	this.txtServiceName.Size = new System.Drawing.Size(172, 20);
	this.txtServiceName.TabIndex = 1;
	// 
	// txtAdress
	// 
	this.txtAdress.Location = new System.Drawing.Point(101, 38);
	this.txtAdress.Name = "txtAdress";
	this.txtAdress.Size = new System.Drawing.Size(172, 20);
	this.txtAdress.TabIndex = 5;
	// 
	// lblNomServeur
	// 
	this.lblNomServeur.Location = new System.Drawing.Point(3, 36);
	this.lblNomServeur.Name = "lblNomServeur";
	this.lblNomServeur.Size = new System.Drawing.Size(92, 23);
	this.lblNomServeur.TabIndex = 4;
	this.lblNomServeur.Text = "Nom du serveur";
	this.lblNomServeur.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	// 
	// txtPort
	// 
	this.txtPort.Location = new System.Drawing.Point(340, 38);
	this.txtPort.Name = "txtPort";
	this.txtPort.Size = new System.Drawing.Size(48, 20);
	this.txtPort.TabIndex = 7;
	// 
	// lblPort
	// 
	this.lblPort.Location = new System.Drawing.Point(279, 36);
	this.lblPort.Name = "lblPort";
	this.lblPort.Size = new System.Drawing.Size(26, 23);
	this.lblPort.TabIndex = 6;
	this.lblPort.Text = "Port";
	this.lblPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	// 
	// cbConnectionName
	// 
	this.cbConnectionName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	this.cbConnectionName.Location = new System.Drawing.Point(528, 12);
	this.cbConnectionName.Name = "cbConnectionName";
	this.cbConnectionName.Size = new System.Drawing.Size(172, 21);
	this.cbConnectionName.TabIndex = 3;
	// 
	// lblConnectionName
	// 
	this.lblConnectionName.Location = new System.Drawing.Point(279, 10);
	this.lblConnectionName.Name = "lblConnectionName";
	this.lblConnectionName.Size = new System.Drawing.Size(240, 23);
	this.lblConnectionName.TabIndex = 2;
	this.lblConnectionName.Text = "Nom de la connexion à la base de données";
	this.lblConnectionName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	// 
	// btnDesinstaller
	// 
	this.btnDesinstaller.Enabled = false;
	this.btnDesinstaller.Image = ((System.Drawing.Image)(resources.GetObject("btnDesinstaller.Image")));
	this.btnDesinstaller.Location = new System.Drawing.Point(99, 19);
	this.btnDesinstaller.Name = "btnDesinstaller";
	this.btnDesinstaller.Size = new System.Drawing.Size(85, 24);
	this.btnDesinstaller.TabIndex = 1;
	this.btnDesinstaller.Text = "désinstaller";
	this.btnDesinstaller.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
	this.btnDesinstaller.UseVisualStyleBackColor = true;
	this.btnDesinstaller.Click += new System.EventHandler(this.btnDesinstaller_Click);
	// 
	// txtEtatService
	// 
	this.txtEtatService.Location = new System.Drawing.Point(8, 90);
	this.txtEtatService.Name = "txtEtatService";
	this.txtEtatService.ReadOnly = true;
	this.txtEtatService.Size = new System.Drawing.Size(176, 20);
	this.txtEtatService.TabIndex = 4;
	// 
	// btnDemarrer
	// 
	this.btnDemarrer.Enabled = false;
	this.btnDemarrer.Image = ((System.Drawing.Image)(resources.GetObject("btnDemarrer.Image")));
	this.btnDemarrer.Location = new System.Drawing.Point(8, 49);
	this.btnDemarrer.Name = "btnDemarrer";
	this.btnDemarrer.Size = new System.Drawing.Size(85, 24);
	this.btnDemarrer.TabIndex = 2;
	this.btnDemarrer.Text = "Démarrer";
	this.btnDemarrer.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
	this.btnDemarrer.UseVisualStyleBackColor = true;
	this.btnDemarrer.Click += new System.EventHandler(this.btnDemarrer_Click);
	// 
	// btnArreter
	// 
	this.btnArreter.Enabled = false;
	this.btnArreter.Image = ((System.Drawing.Image)(resources.GetObject("btnArreter.Image")));
	this.btnArreter.Location = new System.Drawing.Point(99, 49);
	this.btnArreter.Name = "btnArreter";
	this.btnArreter.Size = new System.Drawing.Size(85, 24);
	this.btnArreter.TabIndex = 3;
	this.btnArreter.Text = "Arrêter";
	this.btnArreter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
	this.btnArreter.UseVisualStyleBackColor = true;
	this.btnArreter.Click += new System.EventHandler(this.btnArreter_Click);
	// 
	// panel1
	// 
	this.panel1.Controls.Add(this.listView1);
	this.panel1.Controls.Add(this.toolStrip1);
	this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
	this.panel1.Location = new System.Drawing.Point(0, 125);
	this.panel1.Name = "panel1";
	this.panel1.Size = new System.Drawing.Size(964, 285);
	this.panel1.TabIndex = 19;
	// 
	// listView1
	// 
	this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnConnectionName,
			this.columnProviderName,
			this.columnConnectionString});
	this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
	this.listView1.HideSelection = false;
	this.listView1.Location = new System.Drawing.Point(0, 27);
	this.listView1.Name = "listView1";
	this.listView1.Size = new System.Drawing.Size(964, 258);
	this.listView1.TabIndex = 1;
	this.listView1.UseCompatibleStateImageBehavior = false;
	this.listView1.View = System.Windows.Forms.View.Details;
	this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
	this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
	// 
	// columnConnectionName
	// 
	this.columnConnectionName.Text = "Nom de connexion";
	this.columnConnectionName.Width = 100;
	// 
	// columnProviderName
	// 
	this.columnProviderName.Text = "Provider";
	this.columnProviderName.Width = 130;
	// 
	// columnConnectionString
	// 
	this.columnConnectionString.Text = "Chaine de connexion";
	this.columnConnectionString.Width = 650;
	// 
	// toolStrip1
	// 
	this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
	this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbNew,
			this.toolStripSeparator1,
			this.tsbModify,
			this.toolStripSeparator2,
			this.tsbDelete});
	this.toolStrip1.Location = new System.Drawing.Point(0, 0);
	this.toolStrip1.Name = "toolStrip1";
	this.toolStrip1.Size = new System.Drawing.Size(964, 27);
	this.toolStrip1.TabIndex = 0;
	this.toolStrip1.Text = "toolStrip1";
	// 
	// tsbNew
	// 
	this.tsbNew.Image = ((System.Drawing.Image)(resources.GetObject("tsbNew.Image")));
	this.tsbNew.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.tsbNew.Name = "tsbNew";
	this.tsbNew.Size = new System.Drawing.Size(137, 24);
	this.tsbNew.Text = "Nouvelle connexion";
	this.tsbNew.Click += new System.EventHandler(this.tsbNew_Click);
	// 
	// toolStripSeparator1
	// 
	this.toolStripSeparator1.Name = "toolStripSeparator1";
	this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
	// 
	// tsbModify
	// 
	this.tsbModify.Image = ((System.Drawing.Image)(resources.GetObject("tsbModify.Image")));
	this.tsbModify.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.tsbModify.Name = "tsbModify";
	this.tsbModify.Size = new System.Drawing.Size(76, 24);
	this.tsbModify.Text = "Modifier";
	this.tsbModify.Click += new System.EventHandler(this.tsbModify_Click);
	// 
	// toolStripSeparator2
	// 
	this.toolStripSeparator2.Name = "toolStripSeparator2";
	this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
	// 
	// tsbDelete
	// 
	this.tsbDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbDelete.Image")));
	this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.tsbDelete.Name = "tsbDelete";
	this.tsbDelete.Size = new System.Drawing.Size(86, 24);
	this.tsbDelete.Text = "Supprimer";
	this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
	// 
	// btntesterServeur
	// 
	this.btntesterServeur.Location = new System.Drawing.Point(12, 95);
	this.btntesterServeur.Name = "btntesterServeur";
	this.btntesterServeur.Size = new System.Drawing.Size(159, 24);
	this.btntesterServeur.TabIndex = 14;
	this.btntesterServeur.Text = "Tester le serveur";
	this.btntesterServeur.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
	this.btntesterServeur.UseVisualStyleBackColor = true;
	this.btntesterServeur.Click += new System.EventHandler(this.btntesterServeur_Click);
	// 
	// panel2
	// 
	this.panel2.Controls.Add(this.txtSchema);
	this.panel2.Controls.Add(this.lblNomSchema);
	this.panel2.Controls.Add(this.chkBoxOpenData);
	this.panel2.Controls.Add(this.lblPathBase);
	this.panel2.Controls.Add(this.txtPathBase);
	this.panel2.Controls.Add(this.groupBox);
	this.panel2.Controls.Add(this.lblCertificat);
	this.panel2.Controls.Add(this.cbCertificates);
	this.panel2.Controls.Add(this.label1);
	this.panel2.Controls.Add(this.btntesterServeur);
	this.panel2.Controls.Add(this.txtServiceName);
	this.panel2.Controls.Add(this.lblNomServeur);
	this.panel2.Controls.Add(this.txtAdress);
	this.panel2.Controls.Add(this.lblPort);
	this.panel2.Controls.Add(this.txtPort);
	this.panel2.Controls.Add(this.lblConnectionName);
	this.panel2.Controls.Add(this.cbConnectionName);
	this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
	this.panel2.Location = new System.Drawing.Point(0, 0);
	this.panel2.Name = "panel2";
	this.panel2.Size = new System.Drawing.Size(964, 125);
	this.panel2.TabIndex = 0;
	// 
	// txtSchema
	// 
	this.txtSchema.Location = new System.Drawing.Point(101, 64);
	this.txtSchema.Name = "txtSchema";
	this.txtSchema.Size = new System.Drawing.Size(172, 20);
	this.txtSchema.TabIndex = 11;
	// 
	// lblNomSchema
	// 
	this.lblNomSchema.Location = new System.Drawing.Point(3, 62);
	this.lblNomSchema.Name = "lblNomSchema";
	this.lblNomSchema.Size = new System.Drawing.Size(92, 23);
	this.lblNomSchema.TabIndex = 10;
	this.lblNomSchema.Text = "Nom du schéma";
	this.lblNomSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	// 
	// chkBoxOpenData
	// 
	this.chkBoxOpenData.AutoSize = true;
	this.chkBoxOpenData.Location = new System.Drawing.Point(285, 97);
	this.chkBoxOpenData.Margin = new System.Windows.Forms.Padding(2);
	this.chkBoxOpenData.Name = "chkBoxOpenData";
	this.chkBoxOpenData.Size = new System.Drawing.Size(294, 17);
	this.chkBoxOpenData.TabIndex = 15;
	this.chkBoxOpenData.Text = "Exécuter la planification des jeux de données Open Data";
	this.chkBoxOpenData.UseVisualStyleBackColor = true;
	// 
	// lblPathBase
	// 
	this.lblPathBase.Location = new System.Drawing.Point(396, 36);
	this.lblPathBase.Name = "lblPathBase";
	this.lblPathBase.Size = new System.Drawing.Size(126, 23);
	this.lblPathBase.TabIndex = 8;
	this.lblPathBase.Text = "Base du chemin d’accès";
	this.lblPathBase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	// 
	// txtPathBase
	// 
	this.txtPathBase.Location = new System.Drawing.Point(528, 39);
	this.txtPathBase.Name = "txtPathBase";
	this.txtPathBase.Size = new System.Drawing.Size(172, 20);
	this.txtPathBase.TabIndex = 9;
	// 
	// groupBox
	// 
	this.groupBox.Controls.Add(this.btnInstaller);
	this.groupBox.Controls.Add(this.btnDesinstaller);
	this.groupBox.Controls.Add(this.btnArreter);
	this.groupBox.Controls.Add(this.btnDemarrer);
	this.groupBox.Controls.Add(this.txtEtatService);
	this.groupBox.Location = new System.Drawing.Point(762, 3);
	this.groupBox.Name = "groupBox";
	this.groupBox.Size = new System.Drawing.Size(190, 116);
	this.groupBox.TabIndex = 12;
	this.groupBox.TabStop = false;
	this.groupBox.Text = "Service";
	// 
	// lblCertificat
	// 
	this.lblCertificat.Location = new System.Drawing.Point(279, 62);
	this.lblCertificat.Name = "lblCertificat";
	this.lblCertificat.Size = new System.Drawing.Size(55, 23);
	this.lblCertificat.TabIndex = 12;
	this.lblCertificat.Text = "Certificat";
	this.lblCertificat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	// 
	// cbCertificates
	// 
	this.cbCertificates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	this.cbCertificates.Location = new System.Drawing.Point(340, 64);
	this.cbCertificates.Name = "cbCertificates";
	this.cbCertificates.Size = new System.Drawing.Size(360, 21);
	this.cbCertificates.TabIndex = 13;
	// 
	// DalrozoWindowsServiceInstaller
	// 
	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	this.ClientSize = new System.Drawing.Size(964, 410);
	this.Controls.Add(this.panel1);
	this.Controls.Add(this.panel2);
	this.Name = "DalrozoWindowsServiceInstaller";
	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
	this.Text = "Dalrozo Service Installer";
	this.panel1.ResumeLayout(false);
	this.panel1.PerformLayout();
	this.toolStrip1.ResumeLayout(false);
	this.toolStrip1.PerformLayout();
	this.panel2.ResumeLayout(false);
	this.panel2.PerformLayout();
	this.groupBox.ResumeLayout(false);
	this.groupBox.PerformLayout();
	this.ResumeLayout(false);

}

		#endregion
	}
}
