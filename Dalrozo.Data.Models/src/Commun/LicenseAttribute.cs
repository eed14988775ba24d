using System;

namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Licence type of an OData controller; CheckLicenseAttribute finds it by its type name and
    /// compares its first constructor argument with "OpenData".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LicenseAttribute : Attribute
    {
        public LicenseAttribute(string typeLicence)
        {
            TypeLicence = typeLicence;
        }

        /// <summary>
        /// One of the <see cref="Commun.TypeLicence"/> constants.
        /// </summary>
        public string TypeLicence { get; private set; }
    }
}
