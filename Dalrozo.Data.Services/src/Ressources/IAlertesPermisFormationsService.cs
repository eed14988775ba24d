using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Ressources;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Ressources
{
    public partial interface IAlertesPermisFormationsService : IService
    {
        /// <summary>
        /// Liste des permis dont la date de fin de validité approche de l'utilisateur.
        /// </summary>
        /// <param name="utilisateurId"></param>
        /// <returns></returns>
        IQueryable<TiersCategorieCaracteristique> GetAlertesPermis(int utilisateurId);

        /// <summary>
        /// Liste des Formations dont la date de fin de validité approche de l'utilisateur.
        /// </summary>
        /// <param name="utilisateurId"></param>
        /// <returns></returns>
        IQueryable<TiersCategorieCaracteristique> GetAlertesFormations(int utilisateurId);

        /// <summary>
        /// Retourne la date de fin de validité du permis si il y en a une.
        /// </summary>
        /// <param name="tcc"></param>
        /// <returns></returns>
        DateTime? GetDateDeFinDeValiditePermis(TiersCategorieCaracteristique tcc);

        /// <summary>
        /// Retourne la date de fin de validité de la formation si il y en a une.
        /// </summary>
        /// <param name="tcc"></param>
        /// <returns></returns>
        DateTime? GetDateDeFinDeValiditeFormation(TiersCategorieCaracteristique tcc);
    }
}
