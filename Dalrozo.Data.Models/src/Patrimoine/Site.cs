using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Site asset; its type and icon are fixed by the class.
    /// </summary>
    public class Site : Patrimoine
    {
        /// <summary>
        /// Type de patrimoine
        /// </summary>
        public override TypePatrimoine TypePatrimoine { get { return TypePatrimoine.Site; } }

        /// <summary>
        /// Icone du site dans MS Project
        /// </summary>
        public override int CodeIcone { get; set; } = 15;
    }
}
