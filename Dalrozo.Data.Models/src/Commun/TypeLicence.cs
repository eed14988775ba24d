namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Licence types passed to <see cref="LicenseAttribute"/>.
    /// </summary>
    public static class TypeLicence
    {
        /// <summary>
        /// Open data module.
        /// </summary>
        public const string OpenData = "OpenData";
    }
}
