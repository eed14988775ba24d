using System.ComponentModel.DataAnnotations.Schema;

using Newtonsoft.Json;

using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.Models.Commun;

/// <summary>
/// Billing record for an intervention, task, repair order or supply request; any of the links may
/// be null.
/// </summary>
public class BonsFacturation : Entity
{

    /// <summary>
    /// New records start as operating-section, internal, not invoiced, not transferred and
    /// committed; code that expects other states must set them after construction.
    /// </summary>
    public BonsFacturation()
    {
        //**Valeurs par défaut
        SectionBudget = SectionBudget.Fonctionnement;
        EtatEngagement = EtatEngagement.PasEngagementPrealable;
        EtatFacturation = EtatFacturation.PasFacture;
        EtatGestana = EtatGestana.ANePasTransferer;
        TypeDeFacturation = TypeFacturation.Interne;
        EtatCompta = EtatComptableDalrozo.Engage;
    }

    public int? InterventionId { get; set; }
    public virtual Intervention Intervention { get; set; }
    
    public int? TacheId { get; set; }
    public virtual Tache Tache { get; set; }


    #region ParcAuto

    public int? OrdreDeReparationId { get; set; }
    public virtual OrdreDeReparation OrdreDeReparation { get; set; }

    #endregion

    #region Magasin
    public int? DemandeFournitureId { get; set; }
    public virtual DemandeFourniture DemandeFourniture { get; set; }
    #endregion



    /// <summary> Section budgetaire </summary>
    public SectionBudget SectionBudget { get; set; }

    /// <summary> Facturer sur devis </summary>
    public bool FacturerSurDevis { get; set; }

    /// <summary> Colonne 10% gestion </summary>
    public decimal CoutGestion { get; set; }

    /// <summary> Besoin en heures de Main d'Oeuvre </summary>
    public bool FactMO { get; set; }

    /// <summary> Besoin en BS </summary>
    public bool FactBS { get; set; }

    /// <summary> A facturer </summary>
    public bool FactLivBPE { get; set; }

    /// <summary> PrestationRéalisée </summary>
    public bool FactPR { get; set; }

    /// <summary> Montant heures vendues </summary>
    public bool FactHV { get; set; }

    /// <summary> Montant dotation forfaitaire </summary>
    public bool FactDF { get; set; }

    /// <summary> Montant Ligne Commande </summary>
    public bool FactLivCde { get; set; }

    /// <summary> Sert aussi d'Indicateur, d'où le nom de BPE pour Bon A Payer mais pas un BPE classique (!!!)   </summary>
    public EtatGestana EtatGestana { get; set; }

    /// <summary> Sert aussi d'Indicateur, d'où le nom de E pour Engagé   </summary>
    public EtatEngagement EtatEngagement { get; set; }

    /// <summary> Montant estimé d'un engagement (estimation d'un devis) </summary>
    public decimal MontantPreEngagement { get; set; }

    /// <summary> Montant de la commande </summary>
    public decimal MontantEngageOrdre { get; set; }

    /// <summary> Montant de la facturation interne </summary>
    public decimal MontantEmisOrdre { get; set; }

    /// <summary> Implémentation du statut de facturation gef </summary>
    public EtatFacturation EtatFacturation { get; set; }
    
    /// <summary> Montant facturé DALROZO </summary>
    public decimal MontantFacturation { get; set; }
    
    /// <summary> Type De la facturation (interne, à la vente, ...)</summary>
    public TypeFacturation TypeDeFacturation { get; set; }
    
    /// <summary> Etat comptable DALROZO </summary>
    public EtatComptableDalrozo EtatCompta { get; set; }
    
    /// <summary> Budget Associé </summary>
    public int? budgetOrdreId { get; set; }
    public virtual BudgetOrdre BudgetOrdre { get; set; }
}
