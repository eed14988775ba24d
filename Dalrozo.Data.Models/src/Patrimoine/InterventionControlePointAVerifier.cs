/*
 * Joins a control intervention to one point to check, with an optional state, free comments and an
 * optional asset id. The navigations are excluded from JSON and data-contract serialization, so
 * only the foreign-key ids are carried.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class InterventionControlePointAVerifier : Entity
    {
        #region Propriétés

        public int InterventionControleId { get; set; }
        public int PointAVerifierId { get; set; }
        public int? EtatId { get; set; }
        public string Commentaires { get; set; }
        /// <summary>
        /// Unlike the other keys, this id has no navigation property here.
        /// </summary>
        public int? PatrimoineId { get; set; }

        #endregion

        #region Navigations

        [JsonIgnore, IgnoreDataMember]
        public virtual InterventionControle InterventionControle { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public virtual PointAVerifier PointAVerifier { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public virtual EtatControle EtatControle { get; set; }

        #endregion
    }
}
