/*
 * One row of a ListePatrimoine, storing only the patrimony id, with no navigation property to the
 * patrimony.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class ListePatrimoineLigne : Entity
    {
        public int ListePatrimoineId { get; set; }

        public ListePatrimoine ListePatrimoine { get; set; }

        public int PatrimoineId { get; set; }
    }
}
