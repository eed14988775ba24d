using System;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dalrozo.Utils;
using Dalrozo.WindowsServiceInstaller;
using Dalrozo.WindowsServiceInstaller.Controls;
using Dalrozo.WindowsServiceInstaller.Providers;
using Npgsql;
using Xunit;

namespace Dalrozo.Tests
{
    /// <summary>
    /// The other programs: the Windows service, the console host, RestServiceCall and
    /// the installer.
    /// </summary>
    public class ProgramsTests
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly object DisplayLock = new object();

        private static readonly Random Ports = new Random();

        /// <summary>
        /// A port that nothing listens on, below the ephemeral range (from 32768), from which the system
        /// hands out the ports of outgoing connections and of port-0 listeners: between this check and
        /// the program's bind, no other connection can take it.
        /// </summary>
        private static int FreePort()
        {
            while (true)
            {
                int port;
                lock (Ports)
                    port = Ports.Next(20000, 32768);
                if (!IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == port))
                    return port;
            }
        }

        private static string TempDirectory() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dalrozo-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// A folder with the service's configuration and settings files of its own: Url 127.0.0.1 and a
        /// free port.
        /// </summary>
        private static string ServiceDirectory(int port)
        {
            var directory = TempDirectory();
            File.Copy(Path.Combine(Bin, "Dalrozo.WindowsService.exe.config"), Path.Combine(directory, "Dalrozo.WindowsService.exe.config"));
            File.Copy(Path.Combine(Bin, "Connections.config"), Path.Combine(directory, "Connections.config"));
            File.WriteAllText(Path.Combine(directory, "AppSettings.config"),
                $"<appSettings><add key=\"ServiceName\" value=\"DalrozoTest\" /><add key=\"Url\" value=\"http://127.0.0.1\" /><add key=\"Port\" value=\"{port}\" /><add key=\"DatabaseName\" value=\"Dalrozo\" /></appSettings>");
            return directory;
        }

        /// <summary>
        /// The service class in an application domain that reads those settings, OnStart and OnStop
        /// called by reflection as mono-service calls them. The server starts once per domain (its
        /// AutoMapper configuration is static) and Mono does not run a second such domain well after
        /// the first: this is the tests' only one, and it stays loaded.
        /// </summary>
        public sealed class ServiceDomain : MarshalByRefObject
        {
            private readonly Dalrozo.WindowsService.Service m_service = new Dalrozo.WindowsService.Service();

            public void Call(string method, params object[] args) => m_service.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_service, args);
        }

        private static HttpStatusCode Get(string url)
        {
            using (var client = new HttpClient())
                return client.GetAsync(url).Result.StatusCode;
        }

        [Fact]
        public void TheWindowsServiceOpensTheServerOnStartAndClosesItOnStop()
        {
            var port = FreePort();
            var domain = AppDomain.CreateDomain("DalrozoWindowsService", null, new AppDomainSetup { ApplicationBase = Bin, ConfigurationFile = Path.Combine(ServiceDirectory(port), "Dalrozo.WindowsService.exe.config") });
            var service = (ServiceDomain)domain.CreateInstanceAndUnwrap(typeof(ServiceDomain).Assembly.FullName, typeof(ServiceDomain).FullName);
            var url = $"http://127.0.0.1:{port}/api/Licence/GetLicence";

            service.Call("OnStart", (object)new string[0]);
            Assert.Equal(HttpStatusCode.OK, Get(url));
            service.Call("OnStop");
            Assert.ThrowsAny<Exception>(() => Get(url));
        }

        [Fact]
        public void TheConsoleHostServesSwaggerOnItsCommandLinePortAndPassesTheInstallersVersionCheck()
        {
            var port = FreePort();
            var directory = Path.GetFullPath(Path.Combine(Bin, "..", "..", "..", "..", "..", "ConsoleApplication", "bin", "Debug", "net48"));
            // Keys are read whatever their case.
            var start = new ProcessStartInfo("mono", $"ConsoleApplication.exe port={port}") { WorkingDirectory = directory, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_URI_DOTNETRELATIVEORABSOLUTE"] = "true";
            using (var console = Process.Start(start))
            {
                try
                {
                    string line;
                    while ((line = console.StandardOutput.ReadLine()) != null && !line.StartsWith("Press Enter"))
                    {
                    }
                    var address = $"http://localhost:{port}";
                    using (var client = new HttpClient())
                        Assert.Contains("DalrozoWeb", client.GetStringAsync(address + "/swagger/docs/v1").Result);

                    // "Tester le serveur": the version, read as the installer reads XML, is the 5.x it wants; its
                    // calls with the placeholder admin password are refused.
                    Assert.StartsWith("5.", DalrozoWindowsServiceInstaller.GetWithoutAuth<string>(address + "/api/ParametresServeurOffline/CurrentVersion", null));
                    var refused = Assert.Throws<WebException>(() => DalrozoWindowsServiceInstaller.TestConnection(address, "DalrozoAdmin", "<password>", out _));
                    Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)refused.Response).StatusCode);

                    console.StandardInput.WriteLine();
                    Assert.True(console.WaitForExit(60000));
                }
                finally
                {
                    if (!console.HasExited)
                        console.Kill();
                }
            }
        }

        private static int RestServiceCall(string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo("mono", "RestServiceCall.exe " + arguments) { WorkingDirectory = Bin, UseShellExecute = false }))
            {
                if (!process.WaitForExit(120000))
                    process.Kill();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void RestServiceCallExitsWithZeroOnSuccessTwoOnARefusedCallAndOneWithoutUrl()
        {
            var login = "rest" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Host.CreateUser(login, "secret");
            // The host: the service run by mono-service as the README starts it, from a copy of the exe
            // beside those settings (the other assemblies taken from the tests' folder).
            var port = FreePort();
            var directory = ServiceDirectory(port);
            File.Copy(Path.Combine(Bin, "Dalrozo.WindowsService.exe"), Path.Combine(directory, "Dalrozo.WindowsService.exe"));
            var start = new ProcessStartInfo("mono-service", $"--no-daemon -l:{directory}/service.lock {directory}/Dalrozo.WindowsService.exe") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_PATH"] = Bin;
            var url = $"http://127.0.0.1:{port}/api/Test";
            using (var service = Process.Start(start))
            {
                try
                {
                    // Until the service answers on its port (or has ended), at most two minutes.
                    SpinWait.SpinUntil(() =>
                    {
                        try { return Get($"http://127.0.0.1:{port}/api/Licence/GetLicence") > 0; }
                        catch (Exception) { return service.HasExited; }
                    }, TimeSpan.FromMinutes(2));
                    Assert.Equal(0, RestServiceCall($"{url} {login} secret"));
                    Assert.Equal(2, RestServiceCall($"{url} {login} wrong"));
                }
                finally
                {
                    // SIGTERM: mono-service calls OnStop and ends.
                    Process.Start("kill", service.Id.ToString()).WaitForExit();
                    service.WaitForExit(60000);
                }
            }
            Assert.Equal(1, RestServiceCall(""));
        }

        /// <summary>
        /// Windows Forms under Mono needs an X display: without one, a virtual X server of its own,
        /// stopped when this process ends.
        /// </summary>
        private static void EnsureDisplay()
        {
            lock (DisplayLock)
            {
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                    return;
                var xvfb = Process.Start(new ProcessStartInfo("sh", $"-c \"Xvfb -displayfd 1 -nolisten tcp & while kill -0 {Process.GetCurrentProcess().Id}; do sleep 1; done; kill $!\"") { UseShellExecute = false, RedirectStandardOutput = true });
                Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
            }
        }

        private static Control Find(Control parent, string name) => parent.Controls.Find(name, true)[0];

        [Fact]
        public void TheInstallerFormChecksTheChosenDatabaseAndSavesTheServiceSettingsOnCloseWithThePathBasePrefixed()
        {
            EnsureDisplay();
            // The form edits the settings of the service beside it, here the tests' folder: put back afterwards.
            var files = InstallerFiles();
            try
            {
                using (var form = new DalrozoWindowsServiceInstaller())
                {
                    form.Show();
                    // No such service is installed: the fields can be edited.
                    Assert.False(((TextBox)Find(form, "txtPort")).ReadOnly);
                    Find(form, "txtPort").Text = "9190";
                    Find(form, "txtPathBase").Text = "dalrozo";
                    ((CheckBox)Find(form, "chkBoxOpenData")).Checked = true;
                    ((ComboBox)Find(form, "cbConnectionName")).SelectedItem = "QUARITO";
                    form.ValidateChildren();
                    // The database check of "Installer" and "Tester le serveur" on the chosen connection.
                    var check = new object[] { null };
                    Assert.True((bool)typeof(DalrozoWindowsServiceInstaller).GetMethod("CheckDataBaseConnection", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, check));
                    Assert.StartsWith("PostGre ", (string)check[0]);
                    form.Close();
                }
                var saved = new AppSettings();
                saved.Load(Path.Combine(Bin, "Dalrozo.WindowsService.exe"));
                Assert.Equal(9190, saved.Port);
                Assert.Equal("/dalrozo", saved.PathBase);
                Assert.True(saved.ExecuteOpenData);
                Assert.Equal("QUARITO", saved.DatabaseName);
            }
            finally
            {
                Restore(files);
            }
        }

        /// <summary>The settings files the installer edits beside the service, as they are now (null: not there).</summary>
        private static System.Collections.Generic.Dictionary<string, byte[]> InstallerFiles()
            => new[] { "Dalrozo.WindowsService.exe.config", "AppSettings.config", "Connections.config" }.Select(f => Path.Combine(Bin, f)).ToDictionary(f => f, f => File.Exists(f) ? File.ReadAllBytes(f) : null);

        /// <summary>Puts the installer's settings files back as they were (removes those that were not there).</summary>
        private static void Restore(System.Collections.Generic.Dictionary<string, byte[]> files)
        {
            foreach (var file in files)
                if (file.Value == null)
                    File.Delete(file.Key);
                else
                    File.WriteAllBytes(file.Key, file.Value);
        }

        [Fact]
        public void TheInstallerKeepsAConnectionStringModifiedWithItsNewValue()
        {
            EnsureDisplay();
            var files = InstallerFiles();
            var database = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["Dalrozo"].ConnectionString).Database;
            var errors = new System.Collections.Generic.List<string>();
            try
            {
                using (var form = new DalrozoWindowsServiceInstaller())
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    form.Show();
                    ((ListView)Find(form, "listView1")).Items.Cast<ListViewItem>().Single(i => i.Text == "QUARITO").Selected = true;
                    // In the dialog "Modifier" opens: the database changed and OK, which tests it; any message box closed.
                    timer.Tick += (sender, e) =>
                    {
                        foreach (var open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                            if (open is ConnectionStringEditor editor && editor.DialogResult == DialogResult.None)
                            {
                                Find(Find(editor, "ucPostgreConnectionString"), "txtDatabase").Text = database;
                                typeof(ConnectionStringEditor).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { null, EventArgs.Empty });
                            }
                            else
                            {
                                errors.Add(open.Text);
                                open.Close();
                            }
                    };
                    timer.Start();
                    ((ToolStrip)Find(form, "toolStrip1")).Items["tsbModify"].PerformClick();
                    timer.Stop();
                    form.Close();
                }
                Assert.Empty(errors);
                var saved = new AppSettings();
                saved.Load(Path.Combine(Bin, "Dalrozo.WindowsService.exe"));
                Assert.Equal(database, new DbConnectionStringBuilder { ConnectionString = saved.ConnectionStrings["QUARITO"].ConnectionString }["Database"]);
                Assert.NotNull(saved.ConnectionStrings["Dalrozo"]);
            }
            finally
            {
                Restore(files);
            }
        }

        [Fact]
        public void TheInstallerSavesAPostgreSqlConnectionWithItsPasswordEncryptedAndTestsItAgainstTheServer()
        {
            EnsureDisplay();
            var local = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["Dalrozo"].ConnectionString);
            var password = new DalrozoEncrypter().Decrypt(local.Password);
            // The service's settings files are created beside a copy of the service, from its resources.
            var exe = Path.Combine(TempDirectory(), "Dalrozo.WindowsService.exe");
            File.Copy(Path.Combine(Bin, "Dalrozo.WindowsService.exe"), exe);
            File.Copy(Path.Combine(Bin, "Dalrozo.WindowsService.exe.config"), exe + ".config");
            var settings = new AppSettings();
            settings.Load(exe);
            var name = "Essai" + Guid.NewGuid().ToString("N").Substring(0, 8);

            // "Nouvelle connexion": the editor filled in as a user does, OK tests the connection, the
            // form adds it and saves it.
            using (var editor = new ConnectionStringEditor(settings, new ConnectionStringSettings(), true))
            {
                Find(editor, "txtConnectionName").Text = name;
                ((ComboBox)Find(editor, "cbBaseCible")).SelectedIndex = (int)eConnectionType.POSTGRE;
                var page = Find(editor, "ucPostgreConnectionString");
                Find(page, "txtServer").Text = local.Host;
                Find(page, "txtPort").Text = local.Port.ToString();
                Find(page, "txtDatabase").Text = local.Database;
                Find(page, "txtUser").Text = local.Username;
                Find(page, "txtPassword").Text = password;
                ((UcConnectionString)Find(editor, "ucConnectionString")).TryConnection();
                typeof(ConnectionStringEditor).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { null, EventArgs.Empty });
                Assert.Equal(DialogResult.OK, editor.DialogResult);
                settings.ConnectionStrings.Add(editor.ConnString);
                settings.Save();
            }

            var saved = new AppSettings();
            saved.Load(exe);
            var stored = saved.ConnectionStrings[name];
            Assert.Equal("Npgsql", stored.ProviderName);
            Assert.Equal(new DalrozoEncrypter().Encrypt(password), new DbConnectionStringBuilder { ConnectionString = stored.ConnectionString }["Password"]);
            // "Modifier": the saved connection read back, its password shown in clear, tested again.
            using (var editor = new ConnectionStringEditor(saved, stored, false))
            {
                var page = Find(editor, "ucPostgreConnectionString");
                var connection = (UcConnectionString)Find(editor, "ucConnectionString");
                Assert.Equal(password, Find(page, "txtPassword").Text);
                connection.TryConnection();
                Find(page, "txtPort").Text = FreePort().ToString();
                Assert.ThrowsAny<Exception>(() => connection.TryConnection());
            }
        }
    }
}
