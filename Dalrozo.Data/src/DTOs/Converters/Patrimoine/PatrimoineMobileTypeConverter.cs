/*
 * Generic base converter that turns a PatrimoineMobile into any Patrimoine subtype that has a
 * parameterless constructor.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
	public abstract class PatrimoineMobileTypeConverter<TPatrimoine> where TPatrimoine : Models.Patrimoine.Patrimoine, new()
	{
		public TPatrimoine Convert(PatrimoineMobile source, TPatrimoine destination, ResolutionContext context)
		{
			// Only Id, Libelle taken from Text, and one affectation holding the quantity and
			// parent link are set; all other members keep their constructor defaults.
			TPatrimoine patrimoine = new TPatrimoine() { Id = source.Id, Libelle = source.Text, Affectations = new List<PatrimoineAffectation>() };
			patrimoine.Affectations.Add(new PatrimoineAffectation()
			{
				PatrimoineId = source.Id,
				Quantite = source.Quantite,
				PatrimoinePereId = source.PatrimoinePereId
			});
			return patrimoine;
		}
	}
}
