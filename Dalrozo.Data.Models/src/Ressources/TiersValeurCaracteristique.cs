/*
 * A characteristic value owned by a tiers. It extends ValeurCaracteristique with a TiersId and the
 * Tiers, which collects these values in Tiers.Caracteristiques.
 */
using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Valeur d'une caractéristique pour un tiers.
    /// </summary>
    public class TiersValeurCaracteristique : ValeurCaracteristique
    {
        public int TiersId { get; set; }

        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tiers Tiers { get; set; }
    }
}
