/*
 * Builds a new Voirie entity from a VoirieMobile. It copies the id and text, then records the
 * mobile quantity and parent id as one affectation whose PatrimoineId repeats the same id.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using System.Collections.Generic;


namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    public class VoirieMobileTypeConverter : IVoirieMobileTypeConverter
	{
		public Dalrozo.Data.Models.Patrimoine.Voirie Convert(VoirieMobile source, Dalrozo.Data.Models.Patrimoine.Voirie destination, ResolutionContext context)
		{
			var entity = new Dalrozo.Data.Models.Patrimoine.Voirie();

			entity.Id = source.Id;
			entity.Libelle = source.Text;
			// The list holds exactly one affectation. A mobile road item therefore maps to a
			// single placement under PatrimoinePereId with its Quantite.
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
