using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Models.HOM
{
    /// <summary>
    /// Clothing item tracked as an asset; only its asset type differs from PatrimoineArticle.
    /// </summary>
    public class Habillement : PatrimoineArticle
    {
        public override TypePatrimoine TypePatrimoine => TypePatrimoine.Habillement;
    }
}
