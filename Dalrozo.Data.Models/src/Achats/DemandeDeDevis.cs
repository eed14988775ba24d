/*
 * Model of a quote request. It is a BonEntity carrying the request date and state, and optional
 * links to a store, an intervention and other records. It also holds the wished-for start,
 * duration and pre-tax price, the quotes received in reply (Devis) and the requested lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Achats;

public class DemandeDeDevis : BonEntity
{
    [Required]
    public short code_type_devis { get; set; }

    [Required]
    public DateTime date_demande { get; set; }

    public EtatDemande code_etat_dde { get; set; }

    public int code_type_ventil { get; set; }

    public int? MagasinId { get; set; }

    public int? InterventionId { get; set; }

    public int? OrId { get; set; }

    public int? TiersDemandeurId { get; set; }
    public int? DfoID { get; set; }
    public int? BonDeTravauxID { get; set; }

    public string objet { get; set; }
    public string descriptions_des_travaux { get; set; }
    public DateTime? Date_Debut_Souhaitee { get; set; }
    public int? Duree_souhaitee { get; set; }
    /// <summary>
    /// Unit for Duree_souhaitee. It is not nullable, so it keeps its default enum value even when
    /// Duree_souhaitee is null.
    /// </summary>
    public eTypeDeDuree Type_Duree_Souhaitee { get; set; }
    public decimal? Prix_HT_Souhaitee { get; set; }
    public int? TiersGestionnaireId { get; set; }
    public Tiers TiersGestionnaire { get; set; }
    
    public string Auteur { get; set; }

    public ICollection<Devis> Devis { get; set; }

    public ICollection<DemandeDeDevisLigne> Lignes { get; set; }
}
