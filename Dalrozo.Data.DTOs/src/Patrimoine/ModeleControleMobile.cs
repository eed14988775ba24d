/*
 * Full control model with a state category, TypeControle, MasqueTypePatrimoine, MasqueTypeBon, an
 * optional activity nature, maximum occurrences and a default state.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Interventions;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(ModeleControle))]
    public class ModeleControleMobile : DTO
    {
        public string Libelle { get; set; }
        public int CategorieEtatsId { get; set; }
        public TypeControle TypeControle { get; set; }
        public TypePatrimoine MasqueTypePatrimoine { get; set; }
        public TypeBon MasqueTypeBon { get; set; }
        public int? NatureActiviteId { get; set; }
        public int? NbOccurrenceMaxi { get; set; }
        public int? EtatControleDefautId { get; set; }

        /// <summary>
        /// Nested points to check, each also carrying ModeleControleId and its own state category
        /// and default.
        /// </summary>
        public ICollection<PointAVerifierDTO> PointsAVerifier { get; set; }
    }
}
