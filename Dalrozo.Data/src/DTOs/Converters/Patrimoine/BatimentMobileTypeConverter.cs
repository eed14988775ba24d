/*
 * Builds a new Batiment entity from a BatimentMobile. It copies the id and text, then records the
 * mobile quantity and parent id as one affectation that points back to the same id.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using System.Collections.Generic;


namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
	public class BatimentMobileTypeConverter : IBatimentMobileTypeConverter
	{
		public Models.Patrimoine.Batiment Convert(BatimentMobile source, Models.Patrimoine.Batiment destination, ResolutionContext context)
		{
			var entity = new Models.Patrimoine.Batiment();

			entity.Id = source.Id;
			entity.Libelle = source.Text;
			// The list holds exactly one affectation. A mobile item therefore maps to a single
			// placement under PatrimoinePereId with its Quantite.
			entity.Affectations = new List<PatrimoineAffectation>();
			entity.Affectations.Add(new PatrimoineAffectation()
			{
				PatrimoineId = source.Id,
				Quantite = source.Quantite,
				PatrimoinePereId = source.PatrimoinePereId
			});

			return entity;
		}
	}
}
