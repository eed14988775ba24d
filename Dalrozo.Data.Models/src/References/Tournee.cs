/*
 * A named tournee that holds only its label, besides the inherited Id and TimeStamp.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.References
{
    /// <summary>
    /// Tournee.<br />
    /// </summary>
    public class Tournee : Entity 
    {
        public string Libelle { get; set; }
    }
}
