namespace Dalrozo.Data.Models.ParcAuto
{
    /// <summary>
    /// Deductible of an insurance contract, with a label and an amount including tax.
    /// </summary>
    public class ContratAssuranceFranchise : Entity
    {
        public int ContratAssuranceId { get; set; }

        public string libelle { get; set; }

        public decimal MontantTTC { get; set; }
    }
}
