using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Fournisseur
    /// </summary>
    public class Fournisseur : Tiers
    {

    }
}
