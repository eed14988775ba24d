using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;
namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Définition de l'alerte
    /// </summary>
    public class AlertePermisFormation : Alerte
    {
        /// <summary>
        /// Code de La catégorie de l'agent permis pour les alertes de type autorisation de formation. 
        /// </summary>
        public int TiersCategorieCaracteristiqueId { get; set; }

        /// <summary>
        /// Catégorie de l'agent permis pour les alertes de type autorisation de formation. 
        /// </summary>
        public TiersCategorieCaracteristique TiersCategorieCaracteristique { get; set; }
    }
}
