namespace Dalrozo.Data.Models.Configuration;


/// <summary>
/// Numbering starts at 3, so DalrozoWeb = 4 and DalrozoMobile = 5.
/// </summary>
public enum eCodeApplication
{
	DalrozoCB = 3,
	DalrozoWeb,
	DalrozoMobile
}
