namespace Dalrozo.Data.Services
{
	public class DalrozoWebLogManager : LogManager, IDalrozoWebLogManager
	{
		/// <summary>
		/// Every instance logs under the "DalrozoWeb" logger name, so log4net configuration for
		/// that name controls its output.
		/// </summary>
		public DalrozoWebLogManager()
			: base("DalrozoWeb")
		{
		}
	}
}
