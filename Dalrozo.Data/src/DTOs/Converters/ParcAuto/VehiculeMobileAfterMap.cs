/*
 * Post-mapping step that overwrites the cost settings on a VehiculeMobile when the vehicle is
 * costed ChezLeParticulier; other cost types keep whatever the main map produced.
 */
using Dalrozo.Data.DTOs.ParcAuto;
using Dalrozo.Data.Models.ParcAuto;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.ParcAuto
{
	public class VehiculeMobileAfterMap : IMappingAction<Vehicule, VehiculeMobile>, IVehiculeMobileAfterMap
	{
		public void Process(Vehicule source, VehiculeMobile destination)
		{
			if (source.TypeCoutUtilisation == Models.Ressources.TypeCoutUtilisationVehicule.ChezLeParticulier)
			{
				// With no nature there is no cost source, so the type falls back to Aucun and
				// every amount to zero; otherwise the nature's Utilitaire cost values are copied.
				if (source.NaturePatrimoineId == null)
				{
					destination.TypeCoutUtilisation = Models.Ressources.TypeCoutUtilisationVehicule.Aucun;
					destination.CoutForfaitaire = 0;
					destination.CoutHoraire = 0;
					destination.CoutKilometriqueNormal = 0;
					destination.CoutKilometriqueSupplementaire = 0;
				}
				else
				{
					destination.TypeCoutUtilisation = source.NaturePatrimoine.FTypeCoutDefUtilitaire;
					destination.CoutForfaitaire = source.NaturePatrimoine.CoutForfaitaireUtilitaire;
					destination.CoutHoraire = source.NaturePatrimoine.CoutHoraireUtilitaire;
					destination.CoutKilometriqueNormal = source.NaturePatrimoine.CoutKmNormUtilitaire;
					destination.CoutKilometriqueSupplementaire = source.NaturePatrimoine.CoutKmSuppUtilitaire;
				}
			}
		}
	}
}
