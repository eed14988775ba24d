using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Models.Services.V2.Common
{
    /// <summary>
    /// Patrimoine vu par les services V2.
    /// </summary>
    public static class DalrozoPatrimoine
    {
        /// <summary>
        /// Familles de patrimoine, valant le TypePatrimoine qu'elles désignent : l'immobilier est le
        /// bâtiment, l'incendie le poteau (d'incendie), l'éclairage le luminaire.
        /// </summary>
        public enum Type
        {
            Immobilier = TypePatrimoine.Batiment,
            Incendie = TypePatrimoine.POTEAU,
            Eclairage = TypePatrimoine.LUMINAIRE
        }
    }
}
