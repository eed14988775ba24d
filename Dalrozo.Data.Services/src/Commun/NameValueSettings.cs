/*
 * Base for settings read from a named configuration section and exposed as a NameValueCollection.
 */
using System.Collections.Specialized;
using System.Configuration;

namespace Dalrozo.Data.Services.Commun
{
	public abstract class NameValueSettings : INameValueSettings
	{
		public NameValueSettings(string sectionName)
		{
			Collection = (NameValueCollection)ConfigurationManager.GetSection(sectionName);
		}

		public NameValueCollection Collection { get; private set; }
	}
}
