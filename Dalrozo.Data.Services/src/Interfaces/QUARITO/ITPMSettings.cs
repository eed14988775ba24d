using Dalrozo.Data.Services.Commun;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    /// <summary>
    /// Settings of the QUARITO synchronisation (the "QUARITOSettings" section).
    /// </summary>
    public interface ITPMSettings : INameValueSettings
    {
    }
}
