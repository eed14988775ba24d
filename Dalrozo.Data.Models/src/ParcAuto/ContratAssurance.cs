using System;
using System.Collections.Generic;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.ParcAuto
{
    /// <summary>
    /// Insurance contract between an insurer and an insured party, with its yearly terms and
    /// deductibles.
    /// </summary>
    public class ContratAssurance : Entity
    {
        #region Proprietes

        public string NumeroContrat { get; set; }
        public string NumeroRisque { get; set; }

        public int code_tiers_assureur { get; set; }
        public virtual Tiers TiersAssureur { get; set; }

        public int code_tiers_assure { get; set; }
        public virtual Tiers TiersAssure { get; set; }

        public int? CodeTiersGestionnaire { get; set; }
        public virtual Tiers TiersGestionnaire { get; set; }

        public DateTime DateContrat { get; set; }
        public DateTime DateEcheance { get; set; }

        public string Observations { get; set; }
        public string Objet { get; set; }

        /// <summary>
        /// Mask of contract types; its bits are not decoded here.
        /// </summary>
        public int masq_type_contrat { get; set; }

        public virtual ICollection<ContratAssuranceExercice> Exercice { get; set; }
        public virtual ICollection<ContratAssuranceFranchise> Franchise { get; set; }

        #endregion
    }
}
