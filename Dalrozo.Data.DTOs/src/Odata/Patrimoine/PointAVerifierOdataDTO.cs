/*
 * Describes one check item of a control template: its label, the template it belongs to, and the
 * category of states it can be rated with, each link given as an id plus a nested DTO.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(PointAVerifier))]
    public class PointAVerifierOdataDTO : DTO
    {
        public int ModeleControleId { get; set; }
        public virtual ModeleControleOdataDTO ModeleControle { get; set; }

        public int CategorieEtatsId { get; set; }
        public virtual CategorieEtatControleOdataDTO CategorieEtats { get; set; }

        public string Libelle { get; set; }
    }
}
