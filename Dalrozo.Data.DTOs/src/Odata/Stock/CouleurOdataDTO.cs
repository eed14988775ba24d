/*
 * Exposes a Couleur reference row carrying only its label.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(Couleur))]
    public class CouleurOdataDTO : DTO
    {
        public string Libelle { get; set; }
    }
}
