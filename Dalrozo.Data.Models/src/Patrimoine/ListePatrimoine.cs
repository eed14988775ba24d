/*
 * Header of a typed patrimony list; ListePatrimoineLigne rows point back to it.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class ListePatrimoine : Entity
    {
        public TypeListePatrimoine Type { get; set; }
    }
}
