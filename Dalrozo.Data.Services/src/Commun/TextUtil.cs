using System.Text.RegularExpressions;

namespace Dalrozo.Data.Services.Commun
{
	/// <summary>Class TextUtil regroupe des methodes utiles pour le travail du texte</summary>
	public class TextUtil : ITextUtil
	{
		/// <summary>Method used to detect an url link</summary>
		/// <param name="strIn">text to check</param>
		public bool IsWebLink(string strIn)
		{
			const string sRegex = @"((https?|ftp|gopher|telnet|notes|ms-help):((//)|(\\\\))+[\w\d:#@%/;$()~_?\+-=\\\.&]*)";
			return Regex.IsMatch(strIn, sRegex);
		}
	}
}
