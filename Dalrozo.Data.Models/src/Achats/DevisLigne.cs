/*
 * One priced line of a supplier quote, linked to its Devis and optionally to the request line it
 * answers. It names an article or nomenclature entry and the supplier reference, and holds the
 * pre-tax price, tax and discount rates and quantity. It also has an acceptance flag and the
 * packaging and ordering units.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Achats;

public class DevisLigne : Entity
{
    [Required]
    public int DevisId { get; set; }

    public int? Demande_Devis_Ligne_Id { get; set; }

    [Required]
    public bool Prestatation { get; set; }

    public int? ArticleId { get; set; }
    public Article Article { get; set; }
    public string Reference_Fournisseur { get; set; }

    public int? NomenclatureId { get; set; }
    public Nomenclature Nomenclature { get; set; }

    public string Designation { get; set; }

    public decimal? Prix_HT { get; set; }
    public decimal? Taux_De_Tva { get; set; }
    /// <summary>
    /// Unlike Prix_HT and Taux_De_Tva, this rate is not nullable, so a line with no discount set
    /// holds zero.
    /// </summary>
    public decimal Taux_De_Remise { get; set; }
    
    [Required]
    public decimal Quantite_Devis { get; set; }

    [Required]
    public bool Accepte { get; set; }
    
    public int? Demande_Fourniture_Ligne_Id { get; set; }
    
    [Required]
    public int Conditionnement { get; set; }

    public string Unite_De_Conditionnement { get; set; }
    public short? Delai_De_Livraison { get; set; }
    public string Unite_De_Commande { get; set; }

    [Required]
    public decimal Coefficient_De_Conversion { get; set; }
}
