namespace Dalrozo.Data.Models.Commun
{
    public enum ModeleCaracteristiqueEnum
    {
        /// <summary>
        /// Identifiants de modèles de caractéristiques ; seules quelques valeurs non consécutives
        /// sont reprises dans le code.
        /// </summary>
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
    }
}
