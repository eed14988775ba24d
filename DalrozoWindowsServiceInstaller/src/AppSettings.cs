/*
 * Manages a service program's exe configuration. Load records the exe path and, if
 * AppSettings.config or Connections.config is missing beside it, writes it from the program's
 * embedded resources before opening the configuration. The typed properties read and write string
 * entries of its appSettings section through GetValue and SetValue, and Save persists the changes.
 * Load must run before any property or Save is used, because Conf stays null until then.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Dalrozo.WindowsServiceInstaller
{
    class AppSettings
    {
        public AppSettings() { }

        /// <summary>
        /// Set only by RefreshConfiguration, so it is null until Load runs and replaced after each
        /// Save.
        /// </summary>
        System.Configuration.Configuration Conf { get; set; }

        public string ServiceName
        {
            get { return GetValue("ServiceName"); }
            set { SetValue("ServiceName", value); }
        }
        public string Url
        {
            get { return GetValue("Url"); }
            set { SetValue("Url", value); }
        }
        public int Port
        {
            // A missing entry or non-numeric text makes int.Parse throw.
            get { return int.Parse(GetValue("Port")); }
            set { SetValue("Port", value.ToString()); }
        }
        public string PathBase
        {
            get { return GetValue("PathBase"); }
            // Adds a leading slash when absent, so "api" is stored as "/api"; "/api" stays as is,
            // and null is stored as null.
            set { SetValue("PathBase", (!value?.StartsWith("/") == true) ? "/" + value : value); }
        }
        public string DatabaseName
        {
            get { return GetValue("DatabaseName"); }
            set { SetValue("DatabaseName", value); }
        }
        public string Certificate
        {
            get { return GetValue("Certificate"); }
            set { SetValue("Certificate", value); }
        }
        public bool ExecuteOpenData
        {
            // A missing entry reads as false, but other text that is not a boolean makes
            // bool.Parse throw.
            get { return bool.Parse(GetValue("ExecuteOpenData") ?? "false"); }
            set { SetValue("ExecuteOpenData", value.ToString()); }
        }
        public string Schema
        {
            get { return GetValue("Schema"); }
            set { SetValue("Schema", value); }
        }

        public ConnectionStringSettingsCollection ConnectionStrings { get { return Conf.ConnectionStrings.ConnectionStrings; } }

        string ExePath { get; set; }
        
        string GetValue(string settingName)
        {
            // Returns null when the key is absent.
            return Conf.AppSettings.Settings[settingName]?.Value;
        }
        void SetValue(string settingName, string value)
        {
            var settings = Conf.AppSettings.Settings;
            var setting = settings[settingName];
            // Absent keys are added, so a setter also creates the entry.
            if (setting == null) settings.Add(settingName, value);
            else setting.Value = value;
        }

        public void Load(string exePath)
        {
            ExePath = exePath;
            CreateConfigFile(ExePath, "AppSettings.config");
            // The Connections.config file is seeded from the ConnectionsEmpty.config resource.
            CreateConfigFile(ExePath, "Connections.config", "ConnectionsEmpty.config");
            RefreshConfiguration();
        }

        void RefreshConfiguration()
        {
            Conf = ConfigurationManager.OpenExeConfiguration(ExePath);
        }

        void CreateConfigFile(string exePath, string configFilename, string resourceFilename = null)
        {
            var connectionFile = Path.GetDirectoryName(exePath) + Path.DirectorySeparatorChar + configFilename;
            // Existing files are left untouched, so earlier edits survive a later Load.
            if (!File.Exists(connectionFile))
            {
                // Resource names take the form "Dalrozo.WindowsService." plus the file name, read
                // from the service program itself.
                using (var stream = Assembly.LoadFile(exePath).GetManifestResourceStream($"Dalrozo.WindowsService.{(resourceFilename ?? configFilename)}"))
                {
                    using (System.IO.FileStream streamWriter = File.Create(connectionFile, (int)stream.Length))
                    {
                        byte[] buffer = new byte[stream.Length];
                        stream.Read(buffer, 0, buffer.Length);
                        // Escribimos los datos en fichero
                        streamWriter.Write(buffer, 0, buffer.Length);
                    }
                }
            }
        }

        public void Save()
        {
            // Writes only modified entries, then reopens so later reads see the saved file.
            Conf.Save(ConfigurationSaveMode.Modified);
            RefreshConfiguration();
        }
    }
}
