/*
 * Workstation kinds: Mobile is -1 and PC is 0, which is also the default value.
 */
namespace Dalrozo.Data.Models.Configuration
{
	public enum TypePoste
	{

		PC = 0,
		Mobile = -1
	}
}
