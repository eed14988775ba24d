/*
 * Stock exit slip stored as a numbered entity with a required exit date and six links, each a
 * nullable id paired with a virtual navigation property. BonDeSortieArticle lines point to the
 * slip, and BordereauLivLigneSortie delivery-note lines reach its requester through them.
 */
using System;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Prets;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Stock exit slip; every link to a requester, works order, repair order, task, supply request
    /// or loan is optional.
    /// </summary>
    public class BonDeSortie : NumberEntity
    {
        #region Proprietes

        public DateTime DateSortie { get; set; }

        /// <summary>
        /// BordereauLivLigneSortie uses this requester as its recipient, so a slip with no
        /// requester gives its delivery-note lines no recipient.
        /// </summary>
        public int? TiersDemandeurId { get; set; }
        public virtual Tiers TiersDemandeur { get; set; }

        public int? BonDeTravauxId { get; set; }
        public virtual BonDeTravaux BonDeTravaux { get; set; }

        public int? OrdreDeReparationId { get; set; }
        public virtual OrdreDeReparation OrdreDeReparation { get; set; }

        public int? TacheId { get; set; }
        public virtual Tache Tache { get; set; }

        public int? DemandeDeFournitureId { get; set; }
        public virtual DemandeFourniture DemandeDeFourniture { get; set; }

        public int? BonDePretId { get; set; }
        public virtual BonDePret BonDePret { get; set; }

        #endregion
    }
}
