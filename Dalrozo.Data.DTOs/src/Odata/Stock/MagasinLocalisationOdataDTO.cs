/*
 * Describes a storage location inside a magasin, with an optional MagasinLocalisationPereId and a
 * required MagasinId. Its LibelleComplet is the label that ArticleMagasinOdataDTO returns as
 * LibelleLocalisation.
 */
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(MagasinLocalisation))]
    public class MagasinLocalisationOdataDTO : DTO
    {
        public int? MagasinLocalisationPereId { get; set; }
        public TypeMagasinLocalisation TypeMagasinLocalisation { get; set; }
        public int MagasinId { get; set; }
        public MagasinOdataDTO Magasin { get; set; }
        public string Libelle { get; set; }
        public string LibelleComplet { get; set; }
    }
}
