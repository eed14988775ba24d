/*
 * Links a petrol supplier and a fuel type to a required TTC fuel price, with an optional
 * correspondence id. Both navigations are left out of JSON output.
 */
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Carburants;

public class SPCCodeCarburant : Entity
{
    [Required]
    public int PetrolierId { get; set; }
    [JsonIgnore]
    public virtual Fournisseur Petrolier { get; set; }

    [Required]
    public int TypeCarburantId { get; set; }
    [JsonIgnore]
    public virtual TypeCarburant TypeCarburant { get; set; }
    
    public int? CorrespondanceId { get; set; }
    
    [Required]
    public decimal PrixCarburantTTC { get; set; }
}
