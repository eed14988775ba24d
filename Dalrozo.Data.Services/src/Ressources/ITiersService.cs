using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Ressources
{
    public partial interface ITiersService : IService<Tiers>
    {
        /// <summary>
        /// Retourne la liste des services ayant les types passés en paramètres.
        /// </summary>
        /// <returns></returns>
        IQueryable<Tiers> GetServicesByType(params TypeTiers[] typeTiers);

        /// <summary>
        /// Retourne la liste des services actifs en fonction des roles passés en paramètres.
        /// </summary>
        /// <returns></returns>
        IQueryable<Tiers> GetServices(params RoleId[] roles);

        /// <summary>
        /// Retourne la liste des ateliers exécutants actifs.
        /// </summary>
        /// <returns></returns>
        IQueryable<Tiers> GetAteliersExecutants();

        /// <summary>
        /// Retourne le nombre d'ateliers exécutants actifs.
        /// </summary>
        /// <returns></returns>
        int GetAteliersExecutantsCount();

        /// <summary>
        /// Retourne la liste des ateliers exécutants actifs pour les ordres de réparation.
        /// </summary>
        /// <returns></returns>
        IQueryable<Tiers> GetAteliersExecutantsOR();

        /// <summary>
        /// Retourne le nombre d'ateliers exécutants pour les ordres de réparation.
        /// </summary>
        /// <returns></returns>
        int GetAteliersExecutantsORCount();

        /// <summary>
        /// Retourne la liste des services demandeurs d'interventions actifs.
        /// </summary>
        /// <returns></returns>
        IQueryable<Tiers> GetServicesDemandeursDInterventions();

        /// <summary>
        /// Retourne le nombre de services demandeurs d'interventions actifs.
        /// </summary>
        /// <returns></returns>
        int GetServicesDemandeursDInterventionsCount();

        /// <summary>
        /// Retourne la liste des services gestionnaires d'interventions actifs.
        /// </summary>
        /// <returns></returns>
        IQueryable<Tiers> GetServicesGestionnairesDInterventions();

        /// <summary>
        /// Récupère la liste des magasiniers
        /// </summary>
        /// <returns>La liste des magasiniers</returns>
        IQueryable<UtilisateurCB> GetMagasiniers();

        /// <summary>
        /// Récupère la liste des livreurs
        /// </summary>
        /// <returns>La liste des livreurs</returns>
        IQueryable<UtilisateurCB> GetLivreurs();

        /// <summary>
        /// Récupère l'affectation active du tiers.
        /// </summary>
        /// <returns></returns>
        TiersAffectation GetCurrentAffectation(int tiersId);

        /// <summary>
        /// Récupère l'affectation active du tiers courant.
        /// </summary>
        /// <returns></returns>
        TiersAffectation GetCurrentAffectation();

        /// <summary>
        /// Retourne le nombre de services actifs en fonction des roles passés en paramètres.
        /// </summary>
        /// <returns></returns>
        int GetServicesCount(params RoleId[] roles);

        /// <summary>
        /// Retourne une IQuerable de service léger à partir du role passé en paramètre.
        /// </summary>
        /// <returns></returns>
        IQueryable<Tiers> GetServicesLight(RoleId? role = null);

        /// <summary>
        /// Retourne un service léger en fonction de son identifiant.
        /// </summary>
        /// <returns></returns>
        Tiers GetServiceLightById(int id);

        /// <summary>
        /// Returns the tiers whose identifiers are in the given list, as a query. Duplicate
        /// identifiers in the list do not produce duplicate rows, since this is a membership
        /// filter.
        /// </summary>
        IQueryable<Tiers> GetTiersFromIds(IEnumerable<int> listTiersIds);

        /// <summary>
        /// Retourne la liste de services pour la synchro avec SY0GEDOC.
        /// </summary>
        /// <returns></returns>
        List<Models.Ressources.Service> GetServicesForSynchro(params RoleId[] roles);

        /// <summary>
        /// Retourne la liste de fournisseurs pour la synchro avec SY0GEDOC.
        /// </summary>
        /// <returns></returns>
        List<Fournisseur> GetFournisseursForSynchro(params RoleId[] roles);

        /// <summary>
        /// Retourne la liste des associations et divers pour la synchro avec SY0GEDOC.
        /// </summary>
        /// <returns></returns>
        List<Tiers> GetAssociationEtDiverTiersFoSynchro(params RoleId[] roles);
    }
}
