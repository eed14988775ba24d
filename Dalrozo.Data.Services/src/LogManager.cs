/*
 * Holds one log4net logger, fetched by the name each subclass passes.
 */
using log4net;

namespace Dalrozo.Data.Services
{
	public abstract class LogManager : ILogManager
	{
		public LogManager(string name)
		{
			Log = log4net.LogManager.GetLogger(name);
		}

		public ILog Log { get; }
	}
}
