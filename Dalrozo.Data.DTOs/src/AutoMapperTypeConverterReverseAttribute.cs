/*
 * Adds no members, so only its own type sets a reverse converter apart from an
 * AutoMapperTypeConverterAttribute. Both constructors pass straight to the base.
 */
using System;

namespace Dalrozo.Data.DTOs
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AutoMapperTypeConverterReverseAttribute: AutoMapperTypeConverterAttribute
    {

        public AutoMapperTypeConverterReverseAttribute() : base()
        {
        }

        public AutoMapperTypeConverterReverseAttribute(Type typeConverterType):base(typeConverterType)
        {
        }
    }
}
