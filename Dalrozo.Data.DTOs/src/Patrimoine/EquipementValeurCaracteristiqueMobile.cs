/*
 * Characteristic value of an equipment, shaped like ElementValeurCaracteristiqueMobile but with
 * equipment list and reading types. It has no mapping attribute and no resolver on ValeurTexte.
 */
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    public class EquipementValeurCaracteristiqueMobile : ValeurCaracteristiqueMobile
    {
        public int PatrimoineId { get; set; }
        public DateTime? DateReleve { get; set; }
        public int? PieceJointeId { get; set; }

        public ICollection<EquipementValeurCaracteristiqueListe> EquipementValeurCaracteristiqueListes { get; set; }
        public ICollection<EquipementReleveCaracteristique> EquipementReleveCaracteristiques { get; set; }
    }
}
