/*
 * Describes an ArticleModele for OData: designation, management unit, and type and nature enums.
 * Domaine and Famille are required ids, each paired with a navigation object. HorsStock,
 * Generique, fAffecter, Divisibilite and Archivage are plain booleans.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(ArticleModele))]
    public class ArticleModeleOdataDTO : DTO
    {
        public string Designation { get; set; }
        public string UniteDeGestion { get; set; }
        public bool HorsStock { get; set; }
        public bool Generique { get; set; }
        public TypeArticle TypeArticle { get; set; }
        public NatureArticle NatureArticle { get; set; }
        public int DomaineId { get; set; }
        public virtual DomaineOdataDTO Domaine { get; set; }
        public int FamilleId { get; set; }
        public virtual FamilleOdataDTO Famille { get; set; }
        public bool fAffecter { get; set; }
        public bool Divisibilite { get; set; }
        public bool Archivage { get; set; }
    }
}
