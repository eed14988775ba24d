using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Models.HOM
{
    /// <summary>
    /// Equipment item tracked as an asset; only its asset type differs from PatrimoineArticle.
    /// </summary>
    public class Materiel : PatrimoineArticle
    {
        public override TypePatrimoine TypePatrimoine => TypePatrimoine.Materiel;
    }
}
