/*
 * Compiles a method into a delegate that takes a target object and an argument array, so repeated
 * calls skip reflection.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Dalrozo.Data
{
    /// <summary>
    /// Builds a compiled <see cref="MethodInvoker"/> for a method, cheaper to call than MethodInfo.Invoke.
    /// </summary>
    public static class FastMethodInvoker
    {
        public static MethodInvoker GetMethodInvoker(MethodInfo methodInfo)
        {
            var target = Expression.Parameter(typeof(object), "target");
            var parameters = Expression.Parameter(typeof(object[]), "parameters");
            // Each argument is read from the array by position and cast to its parameter type; a
            // short array or wrong type fails at call time.
            var arguments = methodInfo.GetParameters().Select((p, i) => Expression.Convert(Expression.ArrayIndex(parameters, Expression.Constant(i)), p.ParameterType));
            // Static methods ignore the target.
            var call = Expression.Call(methodInfo.IsStatic ? null : Expression.Convert(target, methodInfo.DeclaringType), methodInfo, arguments);
            // Void methods yield null; other results are boxed to object.
            var body = methodInfo.ReturnType == typeof(void)
                ? (Expression)Expression.Block(call, Expression.Constant(null))
                : Expression.Convert(call, typeof(object));
            return Expression.Lambda<MethodInvoker>(body, target, parameters).Compile();
        }
    }
}
