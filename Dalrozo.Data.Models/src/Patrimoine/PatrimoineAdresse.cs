/*
 * Links an asset to an address by ids. Adresse serializes with the link, while the Patrimoine
 * back-reference is excluded from JSON and data contracts, so serializing from the asset does not
 * loop back.
 */
using Dalrozo.Data.Models.References;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class PatrimoineAdresse : Entity
    {
        #region Propriétés

        public int PatrimoineId { get; set; }
        public int AdresseId { get; set; }

        #endregion

        #region Propriétés de navigation

        public virtual Adresse Adresse { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public virtual Patrimoine Patrimoine { get; set; }

        #endregion
    }
}
