using Dalrozo.Data.Models.Interventions;
using Newtonsoft.Json;
using System;


namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Building asset. Its type, equipment code and icon are fixed by the class.
    /// </summary>
    public class Batiment : PatrimoineEquipement
    {
        /// <summary>
        /// Type de patrimoine
        /// </summary>
        public  override TypePatrimoine TypePatrimoine { get { return TypePatrimoine.Batiment; } }

        /// <summary>
        /// Equipement
        /// </summary>
        public override int CodeTypeEquipement { get { return 0; } }

        /// <summary>
        /// Icone du batiment dans MS Project
        /// </summary>
        public override int CodeIcone { get; set; } = 2;
    }
}
