using Dalrozo.Data.Services.Commun;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    /// <summary>
    /// Settings read from the "QUARITOSettings" name-value section.
    /// </summary>
    public class QUARITOSettings : NameValueSettings, ITPMSettings
    {
        #region Constructeur
        public QUARITOSettings() : base("QUARITOSettings") { }
        #endregion

    }
}
