/*
 * Supplier invoice model: a numbered entity with a required date, state, accounting state and
 * supplier. It has an optional reception date, supplier invoice number, mandate number and TTC
 * total, and its invoice lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Achats;

public class Facture : NumberEntity
{
    [Required]
    public DateTime DateFacture { get; set; }

    public DateTime? DateReception { get; set; }

    /// <summary>
    /// Capped at 30 characters, as Auteur is.
    /// </summary>
    [MaxLength(30)]
    public string NumeroFactureFournisseur { get; set; }

    [MaxLength(30)]
    public string Auteur { get; set; }

    [Required]
    public EtatFacture EtatFacture { get; set; }

    [Required]
    public EtatComptableDalrozo EtatComptable { get; set; }

    [Required]
    public int FournisseurId { get; set; }
    public virtual Fournisseur Fournisseur { get; set; }

    public decimal? MontantTTCFacture { get; set; }

    public string NumeroDeMandat { get; set; }

    public TypeFacture TypeDeFacture { get; set; }

    public virtual ICollection<FactureLigne> Lignes { get; set; }
}
