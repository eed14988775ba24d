using Dalrozo.Data.Models.Patrimoine;
using System;

namespace Dalrozo.Data.Services.Interventions
{
	/// <summary>
	/// Interface du service des périodicité
	/// </summary>
	public interface IPeriodiciteService : IService<Periodicite>
	{
		/// <summary>
		/// Retourne l'écheance du prochain contrôle
		/// </summary>
		/// <param name="controle"></param>
		/// <returns></returns>
		DateTime? GetNextEcheance(Controle controle);
        /// <summary>
		/// Retourne le compteur du prochain contrôle
		/// </summary>
		/// <param name="controle"></param>
		/// <returns></returns>
		int? GetNextMeter(Controle controle);
    }
}
