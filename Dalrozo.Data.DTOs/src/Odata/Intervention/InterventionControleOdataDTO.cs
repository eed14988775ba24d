/*
 * Two DTOs that AutoMapper maps from InterventionControle and InterventionControlePointAVerifier:
 * a control carried out within an equipment intervention, and its per-checkpoint results. The
 * parent holds the control, date, optional state, comments and a collection of checkpoint rows.
 * Each row points back through InterventionControleId and carries its own optional state and
 * comment.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Odata.Intervention
{
    [AutoMapper(typeof(InterventionControle))]
    public class InterventionControleOdataDTO : DTO
    {
        public int ControleId { get; set; }
        public virtual ControleOdataDTO Controle { get; set; }

        [Odata("Date du contrôle")]
        public DateTime Date { get; set; }

        public int? EtatControleId { get; set; }
        public virtual EtatControleOdataDTO EtatControle { get; set; }

        [Odata("Commentaires")]
        public string Commentaires { get; set; }

        public int InterventionPatrimoineId { get; set; }
        public virtual InterventionPatrimoineOdataDTO InterventionPatrimoine { get; set; }

        public virtual ICollection<InterventionControlePointAVerifierOdataDTO> PointsAVerifier { get; set; }
    }

    [AutoMapper(typeof(InterventionControlePointAVerifier))]
    public class InterventionControlePointAVerifierOdataDTO : DTO
    {
        public int InterventionControleId { get; set; }
        public virtual InterventionControleOdataDTO InterventionControle { get; set; }

        public int PointAVerifierId { get; set; }
        public virtual PointAVerifierOdataDTO PointAVerifier { get; set; }

        /// <summary>
        /// Named EtatId here, while the parent uses EtatControleId for its state of the same type.
        /// </summary>
        public int? EtatId { get; set; }
        public virtual EtatControleOdataDTO EtatControle { get; set; }

        [Odata("Commentaire")]
        public string Commentaires { get; set; }

        public int? PatrimoineId { get; set; }
    }
}
