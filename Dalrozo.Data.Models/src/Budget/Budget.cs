namespace Dalrozo.Data.Models.Budget;

/// <summary>
/// Base budget line holding committed credits and the imputation and fiscal-year pair used when
/// orders are integrated into the budget.
/// </summary>
public abstract class Budget : Entity
{
    public decimal CreditsEngages { get; set; }

    //**Les données suivantes sont utiles pour l'intégration budget des commandes
    public string Imputation { get; set; } //=> En harmonisation fonct²
    public string Exercice { get; set; } //=> NombreDAnnees
    /// <summary>
    /// Shows, for example, "6061 (2024)"; a null part leaves its slot empty.
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0} ({1})", Imputation, Exercice);
    }
}
