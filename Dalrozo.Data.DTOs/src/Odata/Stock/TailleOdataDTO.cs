/*
 * Exposes a Taille reference row carrying only its label.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(Taille))]
    public class TailleOdataDTO : DTO
    {
        public string Libelle { get; set; }
    }
}
