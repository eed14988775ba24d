/*
 * Mapping base for TimeStampedEntity types: the constructor builds the expression e => e.TimeStamp
 * through reflection and maps that property to the required column upsize_ts as a concurrency
 * token, so EF adds its stored value to the WHERE clause of updates and deletes.
 */
using System;
using System.Linq.Expressions;
using Dalrozo.Data.Models;

namespace Dalrozo.Data.Mappings
{
    public abstract class DalrozoTimeStampedEntityTypeConfiguration<TEntityType>
        : BaseEntityTypeConfiguration<TEntityType> where TEntityType : TimeStampedEntity
    {
        protected DalrozoTimeStampedEntityTypeConfiguration()
        {
            // NonPublic and GetGetMethod(true) let the getter be found even when it is not public.
            var parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(TEntityType), "e");

            TimeStampProperty(

                    System.Linq.Expressions.Expression.Lambda<Func<TEntityType, DateTime>>(
                    System.Linq.Expressions.Expression.Property(parameterExpression, typeof(TimeStampedEntity).GetProperty("TimeStamp", System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetGetMethod(true)),
                    parameterExpression));
        }

        private void TimeStampProperty(System.Linq.Expressions.Expression<Func<TEntityType, DateTime>> propertyExpression)
        {
            Property(propertyExpression)                
                .HasColumnName("upsize_ts")
                .IsRequired()
                .IsConcurrencyToken();
        }
    }
}
