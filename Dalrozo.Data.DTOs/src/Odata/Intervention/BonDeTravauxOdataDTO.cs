/*
 * Describes a BonDeTravaux work order for OData, tied by the AutoMapper attribute to the
 * BonDeTravaux model. Each related entity appears as a foreign-key id and, for most of them, also
 * as a virtual navigation property, so a payload can carry just the key or the expanded object.
 * Most scalar fields carry a French label through the Odata attribute, while the ids and the
 * TypeProgrammation enum carry none.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.References;
using AutoMapper;
using System;

namespace Dalrozo.Data.DTOs.Odata.Intervention
{
    [AutoMapper(typeof(Models.Interventions.BonDeTravaux))]
    public class BonDeTravauxOdataDTO : DTO
    {
        public int? ServiceExecutantId { get; set; }
        public virtual TiersOdataDTO ServiceExecutant { get; set; }

        public int InterventionId { get; set; }
        public virtual InterventionOdataDTO Intervention { get; set; }

        public int? TypeActiviteId { get; set; }
        public virtual Reference.TypeActiviteOdataDTO TypeActivite { get; set; }

        /// <summary>
        /// Carried as a bare id; this DTO has no matching navigation property for it.
        /// </summary>
        public int? MaitreDOeuvreId { get; set; }
        [Odata("Temps estimé")]
        public decimal TempsEstime { get; set; }
        [Odata("Localisation")]
        public string LocalisationDesTravaux { get; set; }
        [Odata("Nature des travaux")]
        public string NatureDesTravaux { get; set; }
        [Odata("Dsecription des travaux")]
        public string DescriptionDesTravaux { get; set; }
        [Odata("Observations")]
        public string Observations { get; set; }
        /// <summary>
        /// DateDuBon is required, while the two real dates and the two programmed dates below are
        /// nullable, so each of them may be left unset.
        /// </summary>
        [Odata("Date de saisie")]
        public DateTime DateDuBon { get; set; }
        [Odata("Date début réelle")]
        public DateTime? DateDebutTravaux { get; set; }
        [Odata("Date de fin réelle")]
        public DateTime? DateFinTravaux { get; set; }
        [Odata("Date de début programmée")]
        public DateTime? DateProgrammee { get; set; }
        [Odata("Date de fin programmée")]
        public DateTime? DateProgrammeeFin { get; set; }
        [Odata("Avancement des travaux")]
        public decimal AvancementDesTravaux { get; set; }
        [Odata("Reprogrammé")]
        public bool Reprogramme { get; set; }
        public TypeProgrammation TypeProgrammation { get; set; }
        [Odata("Facturé")]
        public bool Facture { get; set; }
        /// <summary>
        /// Facturable is a short, unlike the boolean Facture above, so it can hold more than two
        /// values.
        /// </summary>
        [Odata("Facturable")]
        public short Facturable { get; set; }
        [Odata("Ordre")]
        public short Ordre { get; set; }
    }
}
