/*
 * Describes hours booked by an agent, extending HeureEntityOdataDTO with agent, overtime and
 * service links, rates, expense counts and a lock flag. Its total amount is computed from these
 * fields rather than mapped.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.Interventions;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Intervention
{
    [AutoMapper(typeof(HeureAgent))]
    public class HeureAgentOdataDTO : HeureEntityOdataDTO
    {
        public virtual AgentOdataDTO Agent { get; set; }
        public int? AgentId { get; set; }
        public virtual HeureSupplementaireOdataDTO HeureSupplementaire { get; set; }
        public int? HeureSupplementaireId { get; set; }
        public virtual ServiceOdataDTO Service { get; set; }
        public int ServiceId { get; set; }
        [Odata("Taux horaire")]
        public decimal TauxHoraire { get; set; }
        public short Etat { get; set; }
        [Odata("Taux horaire supplémentaire")]
        public decimal TauxHeuresSupplementaires { get; set; }
        [Odata("Taux frais")]
        public decimal TauxFrais { get; set; }
        [Odata("Quantité frais")]
        public decimal NbFrais { get; set; }
        public TypeMainDOeuvre TypeMainDOeuvre { get; set; }
        [Odata("Heure vérouillée")]
        public bool Verrou { get; set; }
        public int? QualificationId { get; set; }
        /// <summary>
        /// IgnoreMap keeps AutoMapper from filling this value, and the empty setter discards any
        /// assignment, so the total is always recomputed from NbHeures, inherited from the base,
        /// and the rates. For example, 8 hours at 20 with an overtime rate of 0.25 gives 8 × 20 ×
        /// 1.25 = 200, and 2 expenses at 15 add 30, for 230.
        /// </summary>
        [IgnoreMap]
        public override decimal MontantTotal
        {
            get => NbHeures * TauxHoraire * (1 + TauxHeuresSupplementaires) + (NbFrais * TauxFrais);
            protected set { }
        }
    }
}
