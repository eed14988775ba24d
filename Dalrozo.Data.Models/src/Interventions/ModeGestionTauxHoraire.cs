/*
 * Hourly rate modes 1 to 3 stored as short; Qualif is another name for 2.
 */
namespace Dalrozo.Data.Models.Interventions
{
	public enum ModeGestionTauxHoraire : short
	{
		Agent = 1,
		Qualification,
		Service,

		Qualif = Qualification
	}
}
