/*
 * Exposes a Famille, referenced by article models, with only its label.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(Famille))]
    public class FamilleOdataDTO : DTO
    {
        public string Libelle { get; set; }
    }
}
