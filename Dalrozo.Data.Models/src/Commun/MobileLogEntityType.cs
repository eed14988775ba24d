/*
 * Kinds of record an agent changed, as int values from -1 to 19, followed by alternative names
 * that reuse those values.
 */
namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Indique le type de table modifiée par l'agent
    /// </summary>
    public enum MobileLogEntityType
    {
        /// <summary>
        /// Aucun is the only negative value, so default(MobileLogEntityType) is Telechargement (0),
        /// not Aucun.
        /// </summary>
        Aucun = -1,
        Telechargement = 0,
        BonTravaux = 1,
        Intervention = 2,
        TacheBatiment = 3,
        TacheEspaceVert = 4,
        TacheVoirie = 5,
        HeureAgent = 6,
        HeureVehicule = 7,
        PieceJointe = 8,
        OrdreReparation = 9,
        Batiment = 10,
        EspaceVert = 11,
        Voirie = 12,
        ElementDeclaratifPatrimoine = 13,
        EquipementValeurCaracteristique = 14,
        ElementDeclaratifPatrimoineValeurCaracteristique = 15,
        DemandeFourniture = 16,
        ReleveFluide = 17,
        PriseDeCarburant = 18,
        InterventionControle = 19,

        /// <summary>
        /// Autres noms de valeurs existantes, sans nouvelle valeur.
        /// </summary>
        Unknown = Aucun,
        /// <summary>
        /// These aliases share values with the names above, so ToString on 17 may print
        /// ReleveFluide or FFReleve.
        /// </summary>
        DalrozoDb = Telechargement,
        BonDeTravaux = BonTravaux,
        OrdreDeReparation = OrdreReparation,
        FFReleve = ReleveFluide,
        SPCPrise = PriseDeCarburant
    }
}
