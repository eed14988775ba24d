namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Road asset. Its type, equipment code and icon are fixed by the class.
    /// </summary>
    public class Voirie : PatrimoineEquipement
    {
        /// <summary>
        /// Type de patrimoine
        /// </summary>
        public override TypePatrimoine TypePatrimoine { get { return TypePatrimoine.Voirie; } }

        /// <summary>
        /// Equipement surfacique
        /// </summary>
        public override int CodeTypeEquipement { get { return 2; } }

        /// <summary>
        /// Icone de la voirie (CodeIcone.Voirie)
        /// </summary>
        public override int CodeIcone { get; set; } = 3;
    }
}
