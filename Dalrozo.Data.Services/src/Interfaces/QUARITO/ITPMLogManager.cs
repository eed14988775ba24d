namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    /// <summary>
    /// Log manager of the QUARITO synchronisation (logger "QUARITO").
    /// </summary>
    public interface ITPMLogManager : ILogManager
    {
    }
}
