using Dalrozo.Data.Models.Configuration;


namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    /// <summary>
    /// Logger for the QUARITO integration, under the name "QUARITO".
    /// </summary>
    public class QUARITOLogManager : LogManager, ITPMLogManager
    {
        #region Constructeur
        public QUARITOLogManager() : base("QUARITO") { }
        #endregion

    }
}
