/*
 * Exposes a NaturePatrimoine reference row for OData with its TypePatrimoine and utility cost
 * settings. CodeComplet and LibelleComplet are computed, and the archive, order and parent data
 * are left out of the JSON output.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.DTOs.Odata.Reference
{
    [AutoMapper(typeof(Models.Patrimoine.NaturePatrimoine))]
    public class NaturePatrimoineOdataDTO : DTO
    {
        public string Libelle { get; set; }
        public TypePatrimoine TypePatrimoine { get; set; }
        /// <summary>
        /// Computed from Id, so Id 42 gives ".42.". The empty private setter, like the one on
        /// LibelleComplet, discards any value supplied by mapping or deserialization.
        /// </summary>
        public string CodeComplet { get { return $".{Id}."; } private set { } }
        public string LibelleComplet { get { return Libelle; } private set { } }
        public TypeCoutUtilisationVehicule FTypeCoutDefUtilitaire { get; set; }
        public decimal CoutHoraireUtilitaire { get; set; }
        public decimal CoutKmNormUtilitaire { get; set; }
        public decimal CoutKmSuppUtilitaire { get; set; }
        public decimal CoutForfaitaireUtilitaire { get; set; }
        public int? NaturePatrimoinePereId { get; set; }
        [JsonIgnore]
        [XmlIgnore]
        public bool Archive { get; set; }
        [JsonIgnore]
        public short Ordre { get; set; } // Exclusion de la sérialisation Json
        /// <summary>
        /// Only NaturePatrimoinePereId travels: the parent object is skipped by AutoMapper and by
        /// both the JSON and XML serializers, whereas Ordre above is still written to XML.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        [IgnoreMap]
        public virtual NaturePatrimoineOdataDTO NaturePatrimoinePere { get; set; }
    }
}
