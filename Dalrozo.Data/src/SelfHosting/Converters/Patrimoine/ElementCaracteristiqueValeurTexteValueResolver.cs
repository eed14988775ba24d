/*
 * AutoMapper resolver that chooses the text shown for an element's characteristic value on the
 * mobile DTO.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public class ElementCaracteristiqueValeurTexteValueResolver : IElementCaracteristiqueValeurTexteValueResolver
    {
        public string Resolve(ElementDeclaratifPatrimoineValeurCaracteristique source,
            ElementValeurCaracteristiqueMobile destination, string destMember, ResolutionContext context)
        {
            // For the TypeHonneur value type with a linked declared element, the text of that
            // element's Patrimoine replaces the stored value; otherwise ValeurTexte is returned as
            // is, possibly null.
            if (source.Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.TypeHonneur &&
                source.PatrimoineElementDeclaratif != null)
            {
                return source.PatrimoineElementDeclaratif.Patrimoine.Text;
            }

            return source.ValeurTexte;
        }
    }
}
