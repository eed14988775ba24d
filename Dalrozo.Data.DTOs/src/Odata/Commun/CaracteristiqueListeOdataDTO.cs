/*
 * One selectable entry of a list-type characteristic, linked by CaracteristiqueId; ParentId, when
 * set, places it under another entry.
 */
using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(CaracteristiqueListe))]
    public class CaracteristiqueListeOdataDTO : DTO
    {
        [Odata("Libellé")]
        public string Libelle { get; set; }

        public int CaracteristiqueId { get; set; }

        public int? ParentId { get; set; }
    }
}
