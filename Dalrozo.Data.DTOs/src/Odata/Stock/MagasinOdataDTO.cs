/*
 * Exposes a Magasin with its label and its number, which is held as a string.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(Magasin))]
    public class MagasinOdataDTO : DTO
    {
        public string Libelle { get; set; }
        public string Number { get; set; }
    }
}
