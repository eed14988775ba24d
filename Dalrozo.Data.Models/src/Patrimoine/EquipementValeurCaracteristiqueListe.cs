/*
 * Selected entry of a multiple-choice patrimony characteristic; EquipementValeurCaracteristique
 * reads each row's CaracteristiqueListe label for its text and log values.
 */
using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class EquipementValeurCaracteristiqueListe : ValeurCaracteristiqueListe
    {
        public int EquipementValeurCaracteristiqueId { get; set; }

        [JsonIgnore]
        public virtual EquipementValeurCaracteristique EquipementValeurCaracteristique { get; set; }
    }
}
