/*
 * Reads the tiers' characteristic that matches a given model and this link's category, then
 * returns it converted to T.
 */
using System.Linq;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Ressources
{
    public class TiersCategorieCaracteristiqueService : Service<TiersCategorieCaracteristique>, ITiersCategorieCaracteristiqueService
    {
        #region Constructor

        public TiersCategorieCaracteristiqueService(IDbContext dbContext) : base(dbContext)
        {
        }

        #endregion Constructor

        #region Public Methods

        public T GetCaracteristiqueValue<T>(TiersCategorieCaracteristique tcc, ModeleCaracteristiqueEnum modeleCaracteristique)
        {
            // Takes the first characteristic whose model id equals the enum value and whose
            // category equals the link's category. This relies on tcc.Tiers and its
            // characteristics being available.
            TiersValeurCaracteristique valeur = tcc.Tiers.Caracteristiques.FirstOrDefault(tvc => tvc.Caracteristique.ModeleCaracteristiqueId == (int)modeleCaracteristique
            && tvc.Caracteristique.CategorieCaracteristique.Id == tcc.CategorieCaracteristiqueId);
            // When nothing matches, the method returns default(T), such as null for a string or 0
            // for an int.
            return valeur != null ? valeur.GetValue<T>() : default(T);
        }

        #endregion Public Methods
    }
}
