/*
 * Class-level attribute holding a converter type. AutoMapperTypeConverterReverseAttribute derives
 * from it, so a lookup by this attribute type also returns reverse instances.
 */
using System;

namespace Dalrozo.Data.DTOs
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AutoMapperTypeConverterAttribute: System.Attribute
    {

        public AutoMapperTypeConverterAttribute() : base()
        {
        }

        public AutoMapperTypeConverterAttribute(Type typeConverterType)
        {
            TypeConverterType = typeConverterType;
        }

        public Type TypeConverterType { get; set; }
    }
}
