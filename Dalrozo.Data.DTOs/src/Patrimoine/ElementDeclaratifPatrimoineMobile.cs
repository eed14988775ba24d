/*
 * Declared element asset for mobile use. It adds its characteristic values to PatrimoineMobile and
 * names a reverse converter.
 */
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(ElementDeclaratifPatrimoine))]
    [AutoMapperTypeConverterReverse(typeof(IElementDeclaratifPatrimoineMobileTypeConverter))]
    public class ElementDeclaratifPatrimoineMobile : PatrimoineMobile
    {
        public virtual ICollection<ElementValeurCaracteristiqueMobile> Caracteristiques { get; set; }
    }
}
