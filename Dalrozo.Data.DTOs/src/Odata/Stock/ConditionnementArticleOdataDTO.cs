/*
 * Exposes a ConditionnementArticle reference row carrying only its label.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(ConditionnementArticle))]
    public class ConditionnementArticleOdataDTO : DTO
    {
        public string Libelle { get; set; }
    }
}
