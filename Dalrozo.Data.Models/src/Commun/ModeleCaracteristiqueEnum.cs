/*
 * Int identifiers of model characteristics with explicit, sparse values: SIG 7–8, coordinates
 * 20–21, driving licence 31–37, training 53–58.
 */
namespace Dalrozo.Data.Models.Commun
{
    public enum ModeleCaracteristiqueEnum
    {
        CodeSIG = 7,
        UrlSIG = 8,

        Latitude = 20,
        Longitude = 21,

        PermisDeConduireValiditeTemporaire = 31,
        PermisDeConduireDureeDeValidite = 32,
        PermisDeConduireDateDelivrance = 37,

        FormationDureeDeValidite = 53,
        FormationDateDeFinDeValidite = 56,
        FormationDateDelivrance = 58,

        /// <summary>
        /// Noms utilisés par les alertes de permis et de formations ; ils reprennent les identifiants ci-dessus.
        /// </summary>
        CategorieCatPermisOd_ObtenuO = PermisDeConduireValiditeTemporaire,
        /// <summary>
        /// Each of the six alert names maps onto one value above; for example,
        /// AlertePermisDateObtention is 37.
        /// </summary>
        CategorieCatPermisOd_ValiditeEnMois = PermisDeConduireDureeDeValidite,
        AlertePermisDateObtention = PermisDeConduireDateDelivrance,
        CategorieCatFormOd_ValiditeEnMois = FormationDureeDeValidite,
        AlerteFormationObligatoireDateFinPrevue = FormationDateDeFinDeValidite,
        AlerteFormationSuivieLe = FormationDateDelivrance
    }
}
