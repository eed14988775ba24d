/*
 * Maps the same Article model but exposes only the inherited flattened fields.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(Article))]
    public class ArticleSimpleOdataDTO : ArticleBaseOdataDTO
    {
    }
}
