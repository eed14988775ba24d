/*
 * Reading recorded against a declarative element's characteristic value through
 * ElementValeurCaracteristiqueId; serializing it to JSON leaves out that parent value.
 */
using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
namespace Dalrozo.Data.Models.Patrimoine
{
    public class ElementDeclaratifReleveCaracteristique : ReleveCaracteristique
    {
        public int ElementValeurCaracteristiqueId { get; set; }

        [JsonIgnore]
        public virtual ElementDeclaratifPatrimoineValeurCaracteristique ElementDeclaratifPatrimoineValeurCaracteristique { get; set; }
    }
}
