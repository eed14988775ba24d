using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.References
{
    /// <summary>
    /// Repris de la vue à l'identique SOURCE [References].[_HeuresSupplementaires].<br />
    /// </summary>
    public class HeureSupplementaire : Entity 
    {
        /// <summary>
        /// Overtime rate as a decimal; its scale, factor or percent, is not defined here.
        /// </summary>
        public decimal Taux {get; set; }

        public string Libelle { get; set; }
   }
}
