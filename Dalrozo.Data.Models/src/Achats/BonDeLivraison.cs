/*
 * Delivery record model. It is a numbered entity holding the delivery date, the supplier's own
 * delivery reference, an optional requesting party and the delivered lines. It also holds a
 * service-done date and state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Achats;

public class BonDeLivraison : NumberEntity
{
    public DateTime DateDeLivraison { get; set; }

    public string NumeroBLFournisseur { get; set; }

    /// <summary>
    /// Nullable, so a delivery can be stored with no requesting party.
    /// </summary>
    public int? TiersDemandeurId { get; set; }

    public Tiers TiersDemandeur { get; set; }

    public ICollection<LivraisonLigne> Lignes { get; set; }

    public int code_cde { get; set; }

    public string auteur { get; set; }

    public string retirant { get; set; }

    public string observation { get; set; }

    public DateTime? DateServiceFait { get; set; }

    public eEtatServiceFait EtatServiceFait { get; set; }
}
