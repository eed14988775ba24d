/*
 * A supplier quote, optionally answering a DemandeDeDevis through Demande_Devis_Id. It holds its
 * type, supplier, and the dates of the quote, the answer and the decision, plus its state. It also
 * carries the wished-for and planned start and duration, the wished and total pre-tax prices, a
 * manager and the priced lines.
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

public class Devis : BonEntity
{
    /// <summary>
    /// Null for a quote that has no linked request.
    /// </summary>
    public int? Demande_Devis_Id { get; set; }

    [Required]
    public eTypeDevis Type_De_Devis { get; set; }

    public int? FournisseurId { get; set; }

    public Fournisseur Fournisseur { get; set; }

    [Required]
    public DateTime Date_Devis { get; set; }

    public DateTime? Date_Reponse { get; set; }
    public DateTime? Date_Décision { get; set; }
    
    public EtatDevis Etat_Devis { get; set; }
    
    public string Objet { get; set; }
    public string Description_Des_Travaux { get; set; }
    public string Commentaire_Decision { get; set; }
    public DateTime? Date_Debut_Souhaitee { get; set; }
    public DateTime? Date_Debut_Prevu { get; set; }
    public int? Duree_Souhaitee { get; set; }
    /// <summary>
    /// Unlike Type_Duree_Prevu, this unit is not nullable, so it keeps the enum default even when
    /// Duree_Souhaitee is null.
    /// </summary>
    public eTypeDeDuree Type_De_Duree_Souhaitee { get; set; }
    public int? Duree_Prevu { get; set; }
    public eTypeDeDuree? Type_Duree_Prevu { get; set; }
    public decimal? Prix_HT_Souhaitee { get; set; }
    public decimal? Prix_HT_Total { get; set; }
    public int? GestionnaireID { get; set; }
    public Tiers Gestionnaire { get; set; }

    public string Auteur { get; set; }

    public ICollection<DevisLigne> Lignes { get; set; }
}
