/*
 * Exposes a Domaine, referenced by article models, with only its label.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(Domaine))]
    public class DomaineOdataDTO : DTO
    {
        public string Libelle { get; set; }
    }
}
