using System;
using System.Configuration;

namespace Dalrozo.Data.SelfHosting
{
    /// <summary>
    /// Versions lues dans la section "clientVersion" du fichier de configuration, par exemple :
    /// &lt;clientVersion dalrozoMinVersion="5.54"&gt;&lt;add product="DalrozoMobile" minVersion="2.1" /&gt;&lt;/clientVersion&gt;
    /// </summary>
    public static class Configuration
    {
        public const string SectionName = "clientVersion";

        /// <summary>
        /// Version minimale de chaque client, par nom de produit du User-Agent. Sans section, la
        /// collection est vide : aucun client n'est refusé pour sa version.
        /// </summary>
        public static ClientVersionCollection ClientVersionCollection
        {
            get { return (Section ?? new ClientVersionSection()).ClientVersions; }
        }

        /// <summary>
        /// Version minimale de la base Dalrozo (version de la licence) avec laquelle DalrozoWeb
        /// fonctionne. Elle doit être configurée : sans elle la vérification de licence échoue.
        /// </summary>
        public static Version DalrozoMinVersion
        {
            get
            {
                string value = Section?.DalrozoMinVersion;
                if (string.IsNullOrWhiteSpace(value))
                    throw new ConfigurationErrorsException(string.Format("{0}/@dalrozoMinVersion n'est pas configuré.", SectionName));
                return new Version(value);
            }
        }

        private static ClientVersionSection Section
        {
            get { return (ClientVersionSection)ConfigurationManager.GetSection(SectionName); }
        }
    }

    /// <summary>
    /// La section "clientVersion" : attribut dalrozoMinVersion et une entrée par client.
    /// </summary>
    public class ClientVersionSection : ConfigurationSection
    {
        [ConfigurationProperty("dalrozoMinVersion")]
        public string DalrozoMinVersion
        {
            get { return (string)this["dalrozoMinVersion"]; }
        }

        [ConfigurationProperty("", IsDefaultCollection = true)]
        public ClientVersionCollection ClientVersions
        {
            get { return (ClientVersionCollection)this[""]; }
        }
    }

    /// <summary>
    /// Les entrées &lt;add product="..." minVersion="..." /&gt; de la section "clientVersion".
    /// </summary>
    [ConfigurationCollection(typeof(ClientVersionElement))]
    public class ClientVersionCollection : ConfigurationElementCollection
    {
        public ClientVersionCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Version minimale du produit, par exemple DalrozoMobile ; false si le produit n'a pas
        /// d'entrée. Les noms de produit sont comparés sans tenir compte de la casse.
        /// </summary>
        public bool TryGetValue(string product, out Version minVersion)
        {
            ClientVersionElement element = (ClientVersionElement)BaseGet(product ?? string.Empty);
            minVersion = element == null ? null : new Version(element.MinVersion);
            return element != null;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ClientVersionElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ClientVersionElement)element).Product;
        }
    }

    public class ClientVersionElement : ConfigurationElement
    {
        [ConfigurationProperty("product", IsRequired = true, IsKey = true)]
        public string Product
        {
            get { return (string)this["product"]; }
        }

        [ConfigurationProperty("minVersion", IsRequired = true)]
        public string MinVersion
        {
            get { return (string)this["minVersion"]; }
        }
    }
}
