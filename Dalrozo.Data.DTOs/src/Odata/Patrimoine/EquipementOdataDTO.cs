/*
 * Abstract equipment DTO with building, road and green-space subtypes registered as known types.
 * It carries type codes, surface, element count, road type and characteristics. It also has flags
 * for summing children's or all same-type equipment's widths, lengths, surfaces and counts.
 */
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Runtime.Serialization;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [KnownType(typeof(BatimentOdataDTO))]
    [KnownType(typeof(VoirieOdataDTO))]
    [KnownType(typeof(EspaceVertOdataDTO))]
    public abstract class EquipementOdataDTO : PatrimoineOdataDTO
    {
        /// <summary>
        /// Virtual so a subtype can return a fixed code, as the building and green-space DTOs do.
        /// </summary>
        public virtual int CodeTypeEquipement { get; set; }
        public int? CodeTypeDeVoie { get; set; }
        public bool SommeLargeursEnfants { get; set; }
        public bool SommeLongueursEnfants { get; set; }
        public decimal? Surface { get; set; }
        public bool SommeSurfacesEnfants { get; set; }
        public short? NombreDElement { get; set; }
        public bool SommeNombreDElementsEnfants { get; set; }
        /// <summary>
        /// TimeStamp must have a value when this is read; writes are ignored.
        /// </summary>
        public System.DateTime UpsizeTs { get { return TimeStamp.Value; } private set { } }
        public Reference.TypeDeVoieOdataDTO TypeDeVoie { get; set; }
        public bool SommeAllEqtTypeSurface { get; set; }
        public bool SommeAllEqtTypeQty { get; set; }
        public bool SommeAllEqtTypeWidth { get; set; }
        public bool SommeAllEqtTypeLength { get; set; }
        public virtual System.Collections.Generic.ICollection<EquipementValeurCaracteristiqueOdataDTO> Caracteristiques { get; set; }

    }
}
