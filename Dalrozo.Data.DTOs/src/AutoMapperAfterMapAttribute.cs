/*
 * Class-level attribute holding a type to run after mapping and a Reverse flag. With the
 * parameterless constructor, MappingActionType stays null and Reverse stays false.
 */
using System;

namespace Dalrozo.Data.DTOs
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AutoMapperAfterMapAttribute: System.Attribute
    {
        public AutoMapperAfterMapAttribute()
        {
        }

        public AutoMapperAfterMapAttribute(Type mappingActionType)
        {
            MappingActionType = mappingActionType;
        }

        /// <summary>
        /// Chains to the single-type constructor first, then sets Reverse.
        /// </summary>
        public AutoMapperAfterMapAttribute(Type mappingActionType, bool reverse): this(mappingActionType)
        {
            Reverse = reverse;
        }

        public Type MappingActionType { get; set; }

        public bool Reverse { get; set; }
    }
}
