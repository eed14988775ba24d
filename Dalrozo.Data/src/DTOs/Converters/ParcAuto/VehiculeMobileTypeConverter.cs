/*
 * Rebuilds a Vehicule from its mobile DTO by hand, keeping only the id, the label and a single
 * affectation.
 */
using Dalrozo.Data.DTOs.ParcAuto;
using Dalrozo.Data.Models.ParcAuto;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Converters.ParcAuto
{
	public class VehiculeMobileTypeConverter : AutoMapper.ITypeConverter<VehiculeMobile, Vehicule>, IVehiculeMobileTypeConverter
	{
		public Vehicule Convert(VehiculeMobile source, Vehicule destination, AutoMapper.ResolutionContext context)
		{
			Vehicule vehicule = new Vehicule()
			{
				Id = source.Id,
				Libelle = source.Text,
				Affectations = new List<Models.Patrimoine.PatrimoineAffectation>()
			};
			// The single affectation carries the quantity and the parent link, with PatrimoineId
			// set to the vehicle's own id.
			vehicule.Affectations.Add(new Models.Patrimoine.PatrimoineAffectation()
			{
				PatrimoineId = source.Id,
				Quantite = source.Quantite,
				PatrimoinePereId = source.PatrimoinePereId
			});

			return vehicule;
		}
	}
}
