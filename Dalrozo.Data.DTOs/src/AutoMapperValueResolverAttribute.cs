/*
 * Property-level attribute naming a resolver type. ElementValeurCaracteristiqueMobile overrides
 * ValeurTexte only to place it there.
 */
using System;

namespace Dalrozo.Data.DTOs
{
    [AttributeUsage(AttributeTargets.Property)]

    public class AutoMapperValueResolverAttribute : System.Attribute
    {
        public AutoMapperValueResolverAttribute()
        {

        }

        public AutoMapperValueResolverAttribute(Type customResolverType)
        {
            ValueResolverType = customResolverType;
        }

        /// <summary>
        /// Null when built with the parameterless constructor.
        /// </summary>
        public Type ValueResolverType { get; set; }
    }
}
