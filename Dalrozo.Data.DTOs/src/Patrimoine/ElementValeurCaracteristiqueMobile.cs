/*
 * Characteristic value of a declared element. It adds an asset id, a reading date, an optional
 * attachment, and list and reading collections to ValeurCaracteristiqueMobile.
 */
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(ElementDeclaratifPatrimoineValeurCaracteristique))]
    public class ElementValeurCaracteristiqueMobile : ValeurCaracteristiqueMobile
    {
        public int PatrimoineId { get; set; }
        public DateTime? DateReleve { get; set; }
        public int? PieceJointeId { get; set; }

        /// <summary>
        /// The override only forwards to the base property. It exists so that ValeurTexte on this
        /// subclass carries its own value resolver.
        /// </summary>
        [AutoMapperValueResolver(typeof(IElementCaracteristiqueValeurTexteValueResolver))]
        public override string ValeurTexte
        {
            get
            {
                return base.ValeurTexte;
            }
            set
            {
                base.ValeurTexte = value;
            }
        }

        public ICollection<ElementDeclaratifValeurCaracteristiqueListe> ElementDeclaratifValeurCaracteristiqueListes { get; set; }
        public ICollection<ElementDeclaratifReleveCaracteristique> ElementDeclaratifReleveCaracteristiques { get; set; }
    }
}
