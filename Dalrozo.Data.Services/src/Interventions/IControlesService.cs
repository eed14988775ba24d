using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Interventions
{
	/// <summary>
	/// Interface du service des Contrôles
	/// </summary>
	public interface IControlesService : IService<Controle>
    {        
		/// <summary>
		/// Récupère les controles par leurs ids depuis une date
		/// </summary>
		/// <param name="Ids">Ids des Contrôles</param>
		/// <param name="upsizeTs"></param>
		/// <returns></returns>
		IQueryable<Controle> GetControlesByIds(IEnumerable<int> Ids, DateTime? upsizeTs = null);
        /// <summary>
        /// Retourne les controles ids
        /// </summary>
        /// <param name="upsizeTs"></param>
        /// <returns></returns>
        IEnumerable<int> GetControlesIds(DateTime? upsizeTs = null);
        /// <summary>
        /// Retourne les controles des patrimoines donnés triés par ordre de superieur de controle
        /// </summary>
        /// <param name="homs"></param>
        /// <returns></returns>
        IQueryable<ControleCB> GetControlesCBByPatrimoineIds(List<Models.Patrimoine.Patrimoine> homs);

        /// <summary>
        /// Récupère la liste des contrôles filtrés par type de patrimoine (Bâti/Mobilier/Véhicules) pour le web API DalrozoDB
        /// </summary>
        List<Controle> GetControlesForDalrozoDb(List<int> paIds);

        /// <summary>
        /// Met à jour les information du dernier contrôle dans l'entité contrôle (date, résultat et valeur de la caractéristique)
        /// </summary>
        /// <param name="controle"></param>
        /// <param name="interventionControle"></param>
        void UpdateInfoDernierControle(Controle controle, InterventionControle interventionControle);
        /// <summary>
        /// Met à jour les information du prochain contrôle dans l'entité contrôle (date, compteur)
        /// </summary>
        /// <param name="controle"></param>
        void UpdateInfoProchaineControle(Controle controle);

        /// <summary>
        /// Récupére par Id en AsNoTracking
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Controle GetByIdAsNoTracking(int id);

        /// <summary>
        /// Indique si ce contrôle a atteint son nombre maximum d'occurrence
        /// </summary>
        /// <param name="controleId"></param>
        /// <returns></returns>
        bool IsNbMaxOccurrenceAtteint(int controleId);
    }
}
