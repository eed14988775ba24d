namespace Dalrozo.Data.Services
{
    /// <summary>
    /// Log manager of the web host (logger "DalrozoWeb").
    /// </summary>
    public interface IDalrozoWebLogManager : ILogManager
    {
    }
}
