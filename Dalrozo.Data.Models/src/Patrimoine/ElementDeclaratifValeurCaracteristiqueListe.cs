/*
 * List-entry row tied to a declarative element's characteristic value through
 * ElementDeclaratifValeurCaracteristiqueId; its JSON form leaves out that parent value.
 */
using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class ElementDeclaratifValeurCaracteristiqueListe : ValeurCaracteristiqueListe
    {
        public int ElementDeclaratifValeurCaracteristiqueId { get; set; }

        [JsonIgnore]
        public virtual ElementDeclaratifPatrimoineValeurCaracteristique ElementDeclaratifPatrimoineValeurCaracteristique { get; set; }
    }
}
