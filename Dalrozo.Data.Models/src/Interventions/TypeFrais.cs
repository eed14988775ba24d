using Dalrozo.Data.Models.Mobilier;

namespace Dalrozo.Data.Models.Interventions
{
    /// <summary>
    /// Expense type of an agent's hour entry, with its rate.
    /// </summary>
    public class TypeFrais : Entity
    {
        public string Libelle { get; set; }

        public decimal TauxFrais { get; set; }

        public TypeFraisEnum Type { get; set; }
    }
}
