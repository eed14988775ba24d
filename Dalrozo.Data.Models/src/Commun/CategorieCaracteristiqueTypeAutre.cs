using System;

namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Catégorie de caractéristique type autre
    /// </summary>
    [Flags]
    public enum CategorieCaracteristiqueTypeAutre
    {
        /// <summary>
        /// Enumération de drapeaux : chaque valeur est une puissance de deux, donc une combinaison
        /// s'obtient par OU binaire, par exemple PretSalles | PretMateriel = 20. Tout ajout doit
        /// prendre 256.
        /// </summary>
        Permis = 1,
        Formation = 2,
        PretSalles = 4,
        PretVehicules = 8,
        PretMateriel = 16,
        HabillementInv = 32,
        OutillageInv = 64,
        MaterielInv = 128,

        /// <summary>
        /// Définition de type
        /// </summary>
        DefinitionType = 256,
        /// <summary>
        /// Modèle de patrimoine
        /// </summary>
        ModelePatrimoine = 512,
        /// <summary>
        /// Bon de travaux
        /// </summary>
        BonTravaux = 1024,
        /// <summary>
        /// Sortie de marchandise
        /// </summary>
        SortieMerchandise = 2048,
        /// <summary>
        /// Entrée de marchandise
        /// </summary>
        EntreeMerchandise = 4096
    }
}
