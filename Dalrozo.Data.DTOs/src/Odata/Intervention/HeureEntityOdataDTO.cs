/*
 * Abstract base for hour records exposed through OData. It holds the completion date, the hours
 * done and planned, and a billable flag. It also links to an optional work order, repair order or
 * task, each as a nullable id plus a navigation property. Subclasses supply MontantTotal.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using System;

namespace Dalrozo.Data.DTOs.Odata.Intervention
{
    public abstract class HeureEntityOdataDTO : DTO
    {
        /// <summary>
        /// Abstract so that each subclass computes its own cost; the protected setter lets a
        /// subclass declare a setter that does nothing.
        /// </summary>
        [Odata("Coût agent")]
        public abstract decimal MontantTotal { get; protected set; }

        [Odata("Date de réalisation")]
        public DateTime DateRealisation { get; set; }
        
        [Odata("Nombre d'heures")]
        public decimal NbHeures { get; set; }
        
        [Odata("Nombre d'heures planifiées")]
        public decimal NbHeuresPlanifiees { get; set; }

        public int? BonDeTravauxId { get; set; }
        public virtual BonDeTravauxOdataDTO BonDeTravaux { get; set; }

        public int? OrdreDeReparationId { get; set; }
        public virtual Dalrozo.Data.DTOs.Odata.ParcAuto.OrdreDeReparationOdataDTO OrdreDeReparation { get; set; }

        public int? TacheId { get; set; }
        public virtual Dalrozo.Data.Models.Interventions.TacheOdataDTO Tache { get; set; }

        [Odata("Facturable")]
        public bool Facturable { get; set; }
    }
}
