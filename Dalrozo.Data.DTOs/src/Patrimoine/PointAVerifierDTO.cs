/*
 * One point to check, linked back to its model by ModeleControleId, with a state category and an
 * optional default state.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(PointAVerifier))]
    public class PointAVerifierDTO : DTO
    {
        public int ModeleControleId { get; set; }
        public int CategorieEtatsId { get; set; }
        public string Libelle { get; set; }
        public int? EtatControleDefautId { get; set; }
    }
}
