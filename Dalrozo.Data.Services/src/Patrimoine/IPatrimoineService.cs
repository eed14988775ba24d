using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial interface IPatrimoineService : IService<Models.Patrimoine.Patrimoine>
    {
        /// <summary>
        /// Retourne la liste des patrimoines actifs.
        /// </summary>
        /// <returns></returns>
        IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif();

        /// <summary>
        /// Retourne le nombre d'équipements actifs.
        /// </summary>
        /// <returns></returns>
        int GetEquipementsActifsCount();

        /// <summary>
        /// Retourne la liste des équipements actifs.
        /// </summary>
        /// <returns></returns>
        IQueryable<Models.Patrimoine.Patrimoine> GetEquipementsActifs();

        /// <summary>
        /// Retourne la liste des équipements actifs sans caractéristiques.
        /// </summary>
        /// <returns></returns>
        IQueryable<Models.Patrimoine.Patrimoine> GetEquipementsActifsSansCaracteristiques();

        /// <summary>
        /// Retourne la liste des patrimoines ayant le code SIG en paramètre.
        /// </summary>
        IQueryable<Models.Patrimoine.Patrimoine> GetByCodeSIG(string codeSIG);

        /// <summary>
        /// Retourne la liste des patrimoines ayant le code patrimoine père passé en paramètre.
        /// </summary>
        IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineChildren(int codePaPere);

        /// <summary>
        /// Retourne la liste des patrimoines actifs ordonné par ordre d'insertion.
        /// </summary>
        /// <returns></returns>
        IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif(TypePatrimoine? type);

        /// <summary>
        /// Retourne la liste des patrimoines pour le transfert mobile
        /// </summary>
        /// <returns></returns>
        IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoines(TypePatrimoine? type = null);

        /// <summary>
        /// Applies the user's authorisations to the given patrimoine from four sets: authorised
        /// collectivities, patrimoine types, patrimoine natures, and the assignment collectivities
        /// held as BonsRoleTiers. Implementations receive each set as a separate enumerable, so
        /// callers can load them once and reuse them across many patrimoines rather than querying
        /// per item.
        /// </summary>
        void SetAutorise(Models.Patrimoine.Patrimoine pa, IEnumerable<UtilisateurAffectationTiers> collectivitesAutorisees,
                IEnumerable<UtilisateurAffectationTypePatrimoine> typesPatAuthorises,
                IEnumerable<UtilisateurAffectationNaturePatrimoine> naturesPatAuthorisees,
                IEnumerable<BonsRoleTiers> collectivitesDAffectation);

        /// <summary>
        /// Looks up a single equipment by its first patrimoine number, so the contract assumes that
        /// number identifies at most one equipment. Callers should be ready for no match.
        /// </summary>
        PatrimoineEquipement GetEquipementByNumeroPatrimoine1(string numeroPatrimoine1);

        /// <summary>
        /// Loads patrimoine data and returns nothing, so any result is only visible through the
        /// service's state or side effects.
        /// </summary>
        void LoadPatrimoine();

        /// <summary>
        /// Loads vehicles and returns nothing, like LoadPatrimoine; any result is only visible
        /// through side effects.
        /// </summary>
        void LoadVehicules();

        /// <summary>
        /// Retourne les photo d'un patrimoine
        /// </summary>
        /// <param name="request">La requete.</param>
        /// <param name="id">L'identifiant du patrimoine.</param>
        /// <returns>La photo.</returns>
        HttpResponseMessage GetPhoto(HttpRequestMessage request, int id);

        /// <summary>
        /// Retourne la liste des équipements actifs.
        /// </summary>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsActifs();

        /// <summary>
        /// Retourne la liste simple des Patrimoine Equipements actifs.
        /// </summary>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifs();

        /// <summary>
        /// Retourne le PatrimoineEquipement en fonction de son identifiant.
        /// </summary>
        PatrimoineEquipement GetPatrimoineEquipementById(int id);

        /// <summary>
        /// Retourne le PatrimoineEquipement "Simple" en fonction de son identifiant.
        /// </summary>
        PatrimoineEquipement GetPatrimoineEquipementSimpleById(int id);

        /// <summary>
        /// Retourne la liste des équipements actifs ayant la classification passée en paramètre.
        /// </summary>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsActifsByClassificationId(int classificationId1, int? classificationId2, int? classificationId3, int? classificationId4);

        /// <summary>
        /// Retourne la liste des équipements actifs ayant la classification passée en paramètre.
        /// </summary>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifsByClassificationId(int classificationId1, int? classificationId2, int? classificationId3, int? classificationId4);

        /// <summary>
        /// Retourne la liste des équipements actifs ayant les caractéristique passées en paramètre.
        /// </summary>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsActifsByValeurCaracteristique(int caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, int? caracteristiqueId3, string valeurCaracteristique3);

        /// <summary>
        /// Retourne la liste des équipements actifs ayant les caractéristique passées en paramètre.
        /// </summary>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifsByValeurCaracteristique(int caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, int? caracteristiqueId3, string valeurCaracteristique3);

        /// <summary>
        /// Retourne la liste des équipements actifs ayant les bons role tiers passés en paramètre.
        /// </summary>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsActifsByBonsRoleTiers(int tiersId1, int roleId1, int? tiersId2, int? roleId2, int? tiersId3, int? roleId3);

        /// <summary>
        /// Retourne la liste des équipements actifs ayant les bons role tiers passés en paramètre.
        /// </summary>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifsByBonsRoleTiers(int tiersId1, int roleId1, int? tiersId2, int? roleId2, int? tiersId3, int? roleId3);

        /// <summary>
        /// Retourne la liste des équipements actifs à partir d'un faisceau de critères.
        /// </summary>
        /// <param name="typePatrimoineId"></param>
        /// <param name="naturePatrimoineId"></param>
        /// <param name="numeroPatrimoine1"></param>
        /// <param name="numeroPatrimoine2"></param>
        /// <param name="quartierId"></param>
        /// <param name="secteurId"></param>
        /// <param name="classificationId1"></param>
        /// <param name="classificationId2"></param>
        /// <param name="codeSIG"></param>
        /// <param name="caracteristiqueId1"></param>
        /// <param name="valeurCaracteristique1"></param>
        /// <param name="caracteristiqueId2"></param>
        /// <param name="valeurCaracteristique2"></param>
        /// <param name="tiersId1"></param>
        /// <param name="roleId1"></param>
        /// <param name="tiersId2"></param>
        /// <param name="roleId2"></param>
        /// <param name="libelleComplet"></param>
        /// <param name="inclureSousEquipements"></param>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsActifsByCriteres(int? typePatrimoineId, int? naturePatrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, int? quartierId, int? secteurId, 
            int? classificationId1, int? classificationId2, string codeSIG, 
            int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, 
            int? tiersId1, int? roleId1, int? tiersId2, int? roleId2,
            string libelleComplet, bool inclureSousEquipements = false);

        /// <summary>
        /// Retourne la liste "Simple" des équipements actifs à partir d'un faisceau de critères.
        /// </summary>
        /// <param name="typePatrimoineId"></param>
        /// <param name="naturePatrimoineId"></param>
        /// <param name="numeroPatrimoine1"></param>
        /// <param name="numeroPatrimoine2"></param>
        /// <param name="quartierId"></param>
        /// <param name="secteurId"></param>
        /// <param name="classificationId1"></param>
        /// <param name="classificationId2"></param>
        /// <param name="codeSIG"></param>
        /// <param name="caracteristiqueId1"></param>
        /// <param name="valeurCaracteristique1"></param>
        /// <param name="caracteristiqueId2"></param>
        /// <param name="valeurCaracteristique2"></param>
        /// <param name="tiersId1"></param>
        /// <param name="roleId1"></param>
        /// <param name="tiersId2"></param>
        /// <param name="roleId2"></param>
        /// <param name="libelleComplet"></param>
        /// <param name="inclureSousEquipements"></param>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifsByCriteres(int? typePatrimoineId, int? naturePatrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, int? quartierId, int? secteurId,
            int? classificationId1, int? classificationId2, string codeSIG,
            int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2,
            int? tiersId1, int? roleId1, int? tiersId2, int? roleId2,
            string libelleComplet, bool inclureSousEquipements = false);

        /// <summary>
        /// Création d'un équipement.
        /// </summary>
        /// <param name="codeTypePatrimoine">Code du type de patrimoine.</param>
        /// <param name="codeNaturePatrimoine">Code de la nature patrimoine.</param>
        /// <param name="prefix">Préfixe des codes de patrimoine et code SIG.</param>
        /// <param name="coordonneeX">Coordonnée abscisse de la géolocalisation.</param>
        /// <param name="coordonneeY">Coordonnée ordonnée de la géolocalisation.</param>
        /// <returns></returns>
        PatrimoineEquipement CreateEquipement(int codeTypePatrimoine, int codeNaturePatrimoine, string prefix, decimal coordonneeX, decimal coordonneeY);

        /// <summary>
        /// Création d'un équipement par code pére.
        /// </summary>
        /// <param name="codeTypePatrimoine">Code du type de patrimoine.</param>
        /// <param name="codeNaturePatrimoine">Code de la nature patrimoine.</param>
        /// <param name="prefix">Préfixe des codes de patrimoine et code SIG.</param>
        /// <param name="coordonneeX">Coordonnée abscisse de la géolocalisation.</param>
        /// <param name="coordonneeY">Coordonnée ordonnée de la géolocalisation.</param>
        /// <param name="codePere">Numéro de patrimoine du père.</param>
        /// <param name="codeGenre">Code du genre.</param>
        /// <returns></returns>
        PatrimoineEquipement CreateEquipementByCodePere(
            int codeTypePatrimoine, int codeNaturePatrimoine, string prefix, decimal coordonneeX, decimal coordonneeY, string codePere, int? codeGenre = null);

        /// <summary>
        /// Indexe la nouvelle latitude et la nouvelle longitude dans la caractéristique correspondante.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <returns></returns>
        PatrimoineEquipement UpdateLatitudeLongitude(int patrimoineId, decimal latitude, decimal longitude);

        /// <summary>
        /// Met à jour les caractéristiques SIG d'un équipement. Ne pas utiliser de DTO pour des raisons facilitant
        /// la lecture du code. En effet, ces informations sont souvent reformatées avant ou
        /// après une mise à jour de PatrimoineEquipement.
        /// </summary>
        /// <param name="patrimoineEquipement"></param>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <param name="URLSig"></param>
        /// <returns></returns>
        PatrimoineEquipement UpdateCaracteristiquesSIG(PatrimoineEquipement patrimoineEquipement,
            decimal? latitude = null,
            decimal? longitude = null,
            string URLSig = null);


        /// <summary>
        /// Création d'un équipement à partir des élements du SIG. On passe par PatrimoineEquipement car les
        /// champs de PatrimoineEquipement sont "collés" à SIG.
        /// </summary>
        /// <param name="codeSig"></param>
        /// <param name="codeSigPere"></param>
        /// <param name="libelle"></param>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <param name="dateCreation"></param>
        /// <param name="URLSig"></param>
        /// <param name="natureEquipement">NaturePatrimoine correspondante</param>
        /// <param name="numeroPatrimoine1Pere">Numéro patrimoine du parent</param>
        /// <returns></returns>
        PatrimoineEquipement CreateFromCodeSig(string codeSig, string codeSigPere, string libelle, decimal latitude, decimal longitude, DateTime? dateCreation, string URLSig,
            NaturePatrimoine natureEquipement, string numeroPatrimoine1Pere);

        /// <summary>
        /// Retrouve les PatrimoineEquipement à partir du CodeSIG en paramètre.
        /// </summary>
        /// <param name="codeSIG"></param>
        /// <returns></returns>
        IQueryable<PatrimoineEquipement> GetEquipementByCodeSIG(string codeSIG);

        /// <summary>
        /// Returns the active declarative elements as a query, so filtering and paging added by the
        /// caller can still be composed before execution.
        /// </summary>
        IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsActifs();

        /// <summary>
        /// "Simple" variant of the active declarative elements list. It follows the same naming as
        /// the other Simple equipment methods, which pair a full form with a Simple form.
        /// </summary>
        IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsSimpleActifs();

        /// <summary>
        /// Returns the declarative element with the given identifier, in the full form as opposed
        /// to the Simple one below.
        /// </summary>
        ElementDeclaratifPatrimoine GetPatrimoineElementDeclaratifById(int id);

        /// <summary>
        /// Returns the declarative element with the given identifier in its Simple form, matching
        /// GetPatrimoineEquipementSimpleById for equipments.
        /// </summary>
        ElementDeclaratifPatrimoine GetPatrimoineElementDeclaratifSimpleById(int id);

        /// <summary>
        /// Retourne la liste des éléments declaratifs actifs ayant les caractéristique passées en paramètre.
        /// </summary>
        /// <returns></returns>
        IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsActifsByValeurCaracteristique(int caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, int? caracteristiqueId3, string valeurCaracteristique3);

        /// <summary>
        /// Retourne la liste "Simple" des éléments actifs ayant les caractéristique passées en paramètre.
        /// </summary>
        /// <returns></returns>
        IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsSimpleActifsByValeurCaracteristique(int caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, int? caracteristiqueId3, string valeurCaracteristique3);

        /// <summary>
        /// Retourne la liste des éléments actifs à partir d'un faisceau de critères.
        /// </summary>
        /// <returns></returns>
        IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsActifsByCriteres(int? equipementParentId, string numeroPatrimoine1Pere, string numeroPatrimoine2Pere, string codeSIGPere,
            int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, string libelleComplet, bool inclureSousElements = false);

        /// <summary>
        /// Retourne la liste "Simple" des éléments actifs à partir d'un faisceau de critères.
        /// </summary>
        /// <returns></returns>
        IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsSimpleActifsByCriteres(int? equipementParentId, string numeroPatrimoine1Pere, string numeroPatrimoine2Pere, string codeSIGPere,
            int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, string libelleComplet, bool inclureSousElements = false);

        /// <summary>
        /// Retourne le tableau de Patrimoine ayant la même liste d'id en paramètre.
        /// </summary>
        /// <param name="listPatrimoineIds"></param>
        /// <param name="includeArticlesInventories">Include les Articles inventories si égal à true.</param>
        /// <returns></returns>
        Models.Patrimoine.Patrimoine[] GetPatrimoinesFromIds(List<int> listPatrimoineIds, bool includeArticlesInventories);

        /// <summary>
        /// Retourne le tableau de PatrimoineDalrozoDb ayant la liste de patrimoine en paramètre.
        /// </summary>
        /// <param name="listPatrimoine"></param>
        /// <returns></returns>
        PatrimoineDalrozoDb[] GetPatrimoineMobileFromPatrimoine(Models.Patrimoine.Patrimoine[] listPatrimoine);

        /// <summary>
        /// Returns the current assignments of the given patrimoines as untyped objects. Callers
        /// cannot rely on a compile-time shape and must know what the implementation projects.
        /// </summary>
        IEnumerable<Object> GetAffectationsCourantesFromPatrimoines(IEnumerable<Models.Patrimoine.Patrimoine> listPatrimoine);

        /// <summary>
        /// Met à jour la valeur de la caractéristique rentrée en paramètre.
        /// Si la valeur n'existe pas dans les métadonnées liées et à propager, crée automatiquement la ligne manquante.
        /// </summary>
        /// <param name="patrimoineId">L'identifiant du patrimoine dont on met à jour la caractéristique.</param>
        /// <param name="caracteristique">La caractéristique dont on met à jour la valeur.</param>
        /// <param name="value">La nouvelle valeur pour la caractéristique.</param>
        /// <returns>Le PatrimoineEquipement modifié, ou rien si non existant ou est un bien ou un lot.</returns>
        PatrimoineEquipement CreateOrUpdateCaracteristique(int patrimoineId, Caracteristique caracteristique, string value);

        /// <summary>
        /// Réinitialise toutes les valeurs de caractéristiques propagées à partir de la valeur par effaut de leur référentiel associé.
        /// </summary>
        /// <param name="patrimoineId">L'identifiant du patrimoine associé.</param>
        /// <param name="createReleve">Vrai si la valeur de la caractéristique nouvelle est à enregistrer dans le relevé caract de l'équipement.</param>
        /// <returns>Le PatrimoineEquipement modifié, ou rien si non existant ou est un bien ou un lot.</returns>
        PatrimoineEquipement InitialiserValeursCaracteristiques(int patrimoineId, bool createReleve);


        /// <summary>
        /// Met à jour les dimensions d'un patrimoine.
        /// </summary>
        /// <param name="patrimoineId">L'identifiant du patrimoine à mettre à jour.</param>
        /// <param name="surface">La nouvelle surface. Pas d'import si vaut null.</param>
        /// <param name="largeur">La nouvelle largeur. Pas d'import si vaut null.</param>
        /// <param name="longueur">La nouvelle longeur. Pas d'import si vaut null.</param>
        /// <param name="nombreDElement">Le nouveau nombreDElement. Pas d'import si vaut null.</param>
        /// <returns></returns>
        PatrimoineEquipement UpdateDimensions(int patrimoineId, decimal? surface = null, decimal? largeur = null, decimal? longueur = null, short? nombreDElement = null);

        /// <summary>
        /// Retourne le libelle d'un Equipement en fonction de ses classifications.
        /// </summary>
        /// <param name="patrimoineEquipement">L'équipement à libeller</param>
        /// <param name="codesCt">Codes du type de patrimoine à libeller</param>
        /// <returns></returns>
        string GetLibelle(PatrimoineEquipement patrimoineEquipement, List<int> codesCt);

        /// <summary>
        /// Met à jour le libelle de PatrimoineEquipement.
        /// </summary>
        /// <param name="patrimoineEquipement"></param>
        /// <param name="libelle"></param>
        void UpdateLabel(PatrimoineEquipement patrimoineEquipement, string libelle);

        /// <summary>
        /// Evaluates the given equipment for one characteristic identifier. It returns nothing, so
        /// any result lands on the equipment or in stored data.
        /// </summary>
        void EvaluerPatrimoine(PatrimoineEquipement patrimoineEquipement, int caracteristiqueId);

    }
}
