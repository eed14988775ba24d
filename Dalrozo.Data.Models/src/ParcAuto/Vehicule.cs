using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Models.ParcAuto
{
    /// <summary>
    /// Vehicle asset; its type is fixed by the class.
    /// </summary>
    public class Vehicule : VehiculeBase
    {
        public override TypePatrimoine TypePatrimoine { get { return TypePatrimoine.Vehicule; } }
    }
}
