/*
 * Reading recorded against a patrimony characteristic value, which collects these rows; its JSON
 * form leaves out the back-reference.
 */
using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class EquipementReleveCaracteristique : ReleveCaracteristique
    {
        public int EquipementValeurCaracteristiqueId { get; set; }

        [JsonIgnore]
        public virtual EquipementValeurCaracteristique EquipementValeurCaracteristique { get; set; }
    }
}
