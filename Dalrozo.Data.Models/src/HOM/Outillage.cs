using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Models.HOM
{
    /// <summary>
    /// Tool item tracked as an asset; only its asset type differs from PatrimoineArticle.
    /// </summary>
    public class Outillage : PatrimoineArticle
    {
        public override TypePatrimoine TypePatrimoine => TypePatrimoine.Outillage;
    }
}
