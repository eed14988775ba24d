/*
 * Links an asset to a classification, with an optional first-classification id. Only
 * Classification serializes with the link; the asset back-reference and PremiereClassification are
 * excluded from JSON and data contracts, leaving just their ids.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class PatrimoineClassification : Entity
    {
        #region Propriétés

        public int PatrimoineId { get; set; }
        public int ClassificationId { get; set; }
        public int? PremiereClassificationId { get; set; }


        #endregion

        #region Navigation Properties

        [JsonIgnore, IgnoreDataMember]
        public virtual Patrimoine Patrimoine { get; set; }
        
        public virtual Classification Classification { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public virtual Classification PremiereClassification { get; set; }

        #endregion
    }
}
