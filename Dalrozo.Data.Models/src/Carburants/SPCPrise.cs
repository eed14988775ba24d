/*
 * Fuel take record. It holds a required take number, supplier, date, TTC amounts and volume.
 * Optional links go to SPCStationId, SPCCuveId, an asset, an agent, owner and order budgets, and
 * there are badge and pump data, billing and accounting states and import trace fields.
 * Navigations are marked JsonIgnore, so serialized output carries only their ids. ISupportLog is
 * implemented explicitly, exposing date, id, number, observations and volume to log code without
 * extra columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Newtonsoft.Json;

using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Carburants;

public class SPCPrise : Entity, ISupportLog
{
    [Required]
    [MaxLength(40)]
    public string NumeroPrise { get; set; }
    
    [Required]
    public int PetrolierId { get; set; }
    [JsonIgnore]
    public virtual Fournisseur Petrolier { get; set; }
    
    [Required]
    public DateTime DatePrise { get; set; }
    
    [Required]
    public decimal MontantPriseTTC { get; set; }
    
    [Required]
    public decimal MontantUnitaireTTC { get; set; }
    
    public int? TypeCarburantId { get; set; }
    
    public int? SPCStationId { get; set; }
    
    public int? SPCCuveId { get; set; }
    
    public int? PatrimoineId { get; set; }
    [JsonIgnore]
    public virtual Patrimoine.Patrimoine Patrimoine { get; set; }
    
    public int? TiersProprietaitId { get; set; }
    
    public int? TiersServiceId { get; set; }
    
    public int? ProprietaireBudgetId { get; set; }
    
    [MaxLength(50)]
    public string NumeroContrat { get; set; }
    
    [MaxLength(10)]
    public string NumeroPompe { get; set; }
    
    public TypeBadge? TypeBadge { get; set; }
    
    [MaxLength(20)]
    public string NumeroBadgePatrimoine { get; set; }
    
    [MaxLength(20)]
    public string NumeroBadgeChauffeur { get; set; }
    
    public int? AgentId { get; set; }
    [JsonIgnore]
    public virtual Agent Agent { get; set; }
    
    public int? BudgetOrdreId { get; set; }
    [JsonIgnore]
    public virtual BudgetOrdre BudgetOrdre { get; set; }
    
    [Required]
    public bool Facture { get; set; }
    
    [Required]
    public EtatFacturation EtatFacturation { get; set; }
    
    [Required]
    public EtatComptableDalrozo EtatCompta { get; set; }
    
    public DateTime? DateEtatCompta { get; set; }
    
    public DateTime? DateFacturation { get; set; }
    
    [MaxLength(30)]
    public string NumeroFacture { get; set; }
    
    [Required]
    public TypePrise TypePrise { get; set; }
    public GenrePrise? GenrePrise { get; set; }
    
    public int? NumeroFormat { get; set; }
    
    [MaxLength(250)]
    public string Observations { get; set; }
    
    [Required]
    public bool CalculCompteur { get; set; }
    
    /// <summary>
    /// DateImport, NomFichierImport (up to 255 characters) and LigneFichierImport trace where an
    /// imported take came from; all three are optional.
    /// </summary>
    public DateTime? DateImport { get; set; }
    
    public DateTime? InsizeTs { get; set; }
    
    [MaxLength(255)]
    public string NomFichierImport { get; set; }
    
    public int? LigneFichierImport { get; set; }
    
    [Required]
    public decimal Volume { get; set; }
    
    public decimal? Compteur { get; set; }
    
    public decimal? CompteurInitial { get; set; }

    #region ISupportLog

    /// <summary>
    /// Explicit interface members are reachable only through an ISupportLog reference, and
    /// NotMapped keeps them out of the database schema.
    /// </summary>
    [NotMapped]
    DateTime? ISupportLog.DateSaisie => this.DatePrise;

    [NotMapped]
    string ISupportLog.EntityId => this.Id.ToString();

    [NotMapped]
    string ISupportLog.Code => this.NumeroPrise;
    
    /// <summary>
    /// Observations is optional, so the logged Libelle may be null.
    /// </summary>
    [NotMapped]
    string ISupportLog.Libelle => this.Observations;
    
    /// <summary>
    /// Uses the default decimal ToString, so the text follows the current culture; for example,
    /// 42.5 may read as 42,5.
    /// </summary>
    [NotMapped]
    string ISupportLog.Valeur => this.Volume.ToString();

    #endregion
}
