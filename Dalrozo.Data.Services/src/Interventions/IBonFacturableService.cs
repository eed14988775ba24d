using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using System;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
	/// Interface du service des bons facturables
	/// </summary>
	public interface IBonFacturableService : IService
    {
        /// <summary>
        /// Ajoute un credit engagé sur les bons de facturation en paramètre
        /// </summary>
        /// <param name="bonsFacturationWhere">Requête sur les bons de facturation à mettre à jour</param>
        /// <param name="amount">Le montant à ajouter</param>
        void AddOnCreditEngage(Expression<Func<BonsFacturation, bool>> bonsFacturationWhere, decimal amount);
    }
}
