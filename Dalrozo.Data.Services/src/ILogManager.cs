/*
 * Declares one read-only property giving access to a log4net ILog.
 */
namespace Dalrozo.Data.Services
{
    public interface ILogManager
    {
        log4net.ILog Log { get; }
    }
}
