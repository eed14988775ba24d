/*
 * Full article DTO: it adds navigation objects for the taille, couleur, conditionnement and modele
 * to the ids and labels inherited from ArticleBaseOdataDTO.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(Article))]
    public class ArticleOdataDTO : ArticleBaseOdataDTO
    {
        public virtual TailleOdataDTO Taille { get; set; }
        public virtual CouleurOdataDTO Couleur { get; set; }
        public virtual ConditionnementArticleOdataDTO ConditionnementArticle { get; set; }
        public virtual ArticleModeleOdataDTO ArticleModele { get; set; }
    }
}
