using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

namespace Dalrozo.Utils
{
    /// <summary>
    /// Outils chargement des paramètres d'un fichier de configuration ou d'une ligne de commande
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Récupérer un paramètre de la ligne de commande
        /// </summary>
        /// <param name="argName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetCommandLineArgument(string argName, string defaultValue = null)
        {
            string[] args = Environment.GetCommandLineArgs();
            argName = argName.ToUpper();
            string[] splits;
            foreach (string arg in args)
            {
                // Only the first '=' splits, so a value may contain '='. Arguments without '=',
                // such as the executable path, are skipped.
                splits = arg.Split(new[] { '=' }, 2);
                if (splits.Length > 1 && splits[0].Trim().ToUpper() == argName)
                    return splits[1].Trim();
            }
            return defaultValue;
        }

        /// <summary>
        /// Récupérer un paramètre dans un fichier de config ou la ligne de commande
        /// </summary>
        /// <param name="key"></param>
        /// <param name="required"></param>
        /// <returns></returns>
        public static string GetSettingValue(string key, string sectionName, bool required = true)
        {
            string value = GetCommandLineArgument(key);
            if (string.IsNullOrWhiteSpace(value))
                value = (ConfigurationManager.GetSection(sectionName) as NameValueCollection)[key]?.ToString();
            // Blank values count as missing when required, and the error names the key.
            if (required && string.IsNullOrWhiteSpace(value))
                throw new KeyNotFoundException(key + " not found");
            return value;
        }
    }
}
