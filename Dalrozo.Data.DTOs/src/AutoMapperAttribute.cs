/*
 * Records a source type. Having no AttributeUsage, it fits any target, once per element, and
 * subclasses inherit it, so a subclass's own copy replaces its base class's.
 */
using System;

namespace Dalrozo.Data.DTOs
{
    public class AutoMapperAttribute : System.Attribute
    {
        public AutoMapperAttribute()
        {
        }

        public AutoMapperAttribute(Type sourceType)
        {
            SourceType = sourceType;
        }

        public Type SourceType { get; set; }
    }
}
