/*
 * Fuel type reference entity. It has a required label of at most 50 characters, a nature, the
 * Propre and CalculCompteur flags and a required CO2 quantity. It also has optional links to an
 * article and a fuel group.
 */
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.Models.Carburants;

public class TypeCarburant : Entity
{
    [Required]
    [MaxLength(50)]
    public string Libelle { get; set; }
    
    public int? ArticleId { get; set; }
    
    [Required]
    public NatureCarburant NatureCarburant { get; set; }
    
    [Required]
    public bool Propre { get; set; }
    
    public int? GroupeCarburantId { get; set; }
    
    [Required]
    public bool CalculCompteur { get; set; }
    
    public int? InclurePRK { get; set; }
    
    [Required]
    public decimal QteCO2 { get; set; }
}
