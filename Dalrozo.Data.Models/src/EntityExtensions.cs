using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Models
{
    /// <summary>
    /// Helpers that turn a lambda over an entity into a dotted property path, for example x =&gt;
    /// x.Tiers.Nom gives "Tiers.Nom".
    /// </summary>
    public static class EntityExtensions
    {
        /// <summary>
        /// Extension form; the entity value is used only for type inference and is never read, so
        /// it may be null.
        /// </summary>
        public static string GetPropertyName<T, TProperty>(this T entity, Expression<Func<T, TProperty>> propertyPath)
        {
            return GetPropertyName<T, TProperty>(propertyPath);
        }

        /// <summary>
        /// If the lambda body is not a member access, for example a method call or a boxing
        /// conversion to object, the cast yields null and the result is an empty string.
        /// </summary>
        public static string GetPropertyName<T, TProperty>(Expression<Func<T, TProperty>> propertyPath)
        {
            // join the array to produce the full path (order by last added to path first)
            return string.Join(".",
                // get the member names on the path
                GetMembersOnPath(propertyPath.Body as MemberExpression)
                                // select the name from the MemberExpression
                                .Select(m => m.Member.Name)
                                // reverse the order since we want the root to be first
                                .Reverse());
        }

        /// <summary>
        /// Walks from the outermost member inward, so names come leaf first; the caller reverses
        /// them. It stops at the parameter or at any non-member node.
        /// </summary>
        private static IEnumerable<MemberExpression> GetMembersOnPath(MemberExpression expression)
        {
            while (expression != null)
            {
                yield return expression;
                expression = expression.Expression as MemberExpression;
            }
        }
    }



    /// <summary>
    /// Base for records that carry a business number distinct from the database key.
    /// </summary>
    public abstract class NumberEntity : Entity
    {
        /// <summary>
        /// Référence propre à l'enregistrement, ex: bon de réception ne numéro 452.
        /// Ce n'est pas la clef primaire qui est ch^é en base.
        /// </summary>
        public string Numero { get; set; }
    }
}
