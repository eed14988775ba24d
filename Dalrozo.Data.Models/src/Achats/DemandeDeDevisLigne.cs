/*
 * One requested line of a quote request, tied to its parent by DemandeDevisId. It can point to an
 * article and a nomenclature entry, and has a free designation and a requested quantity.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Achats;

public class DemandeDeDevisLigne : Entity
{
    public int DemandeDevisId { get; set; }

    [Required]
    public bool Prestatation { get; set; }
    
    /// <summary>
    /// Type d'entité : Article
    /// </summary>
    public int? ArticleID { get; set; }

    public Article Article { get; set; }

    /// <summary>
    /// Type d'entité : Nomenclature
    /// </summary>
    public int? NomenclatureID { get; set; }
    public Nomenclature Nomenclature { get; set; }

    public string Designation { get; set; }

    /// <summary>
    /// A decimal, so fractional quantities can be requested.
    /// </summary>
    public decimal Quantite_Devis { get; set; }
    public int? Demande_Fourniture_Ligne_Id { get; set; }
}
