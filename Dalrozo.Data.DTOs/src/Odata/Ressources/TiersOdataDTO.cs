/*
 * Base OData shape shared by every third-party kind: type, names, number, status flags, BPM
 * coefficient, and nature and icon codes. The KnownType attributes register the four subtypes, so
 * a DataContract serializer can write or read any of them where a TiersOdataDTO is declared.
 */
using Dalrozo.Data.DTOs.Odata.Reference;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using System;
using System.Runtime.Serialization;

namespace Dalrozo.Data.DTOs.Odata.Ressources
{
    [AutoMapper(typeof(Tiers))]
    [KnownType(typeof(FournisseurOdataDTO))]
    [KnownType(typeof(AgentOdataDTO))]
    [KnownType(typeof(ServiceOdataDTO))]
    [KnownType(typeof(CollectiviteOdataDTO))]
    public class TiersOdataDTO : DTO
    {
        public TypeTiers Type { get; set; }
        public string Nom { get; set; }
        public string Prenom { get; set; }
        public string Numero { get; set; }
        public bool Actif { get; set; }
        public bool Litige { get; set; }
        public decimal CoefBPM { get; set; }
        public int? CiviliteId { get; set; }
        public int? CollectiviteId { get; set; }
        public int? CodeNatureTiers { get; set; }
        public int? CodeIcone { get; set; }
        public DateTime InsizeTs { get; set; }
        /// <summary>
        /// The nature is available both as the full object and as the flattened NatureTiersLibelle
        /// string, so a client can read the label without expanding the object.
        /// </summary>
        public NatureTiersOdataDTO NatureTiers { get; set; }
        public string NatureTiersLibelle { get; set; }
    }
}
