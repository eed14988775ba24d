namespace Dalrozo.Data
{
    using System.Linq.Expressions;

    /// <summary>
    /// A static class that provides methods to compose expressions
    /// </summary>
    public static class ExpressionsExtensions
    {
        /// <summary>
        /// Gets the member expression.
        /// </summary>
        /// <param name="lambdaExpression">The lambda expression.</param>
        /// <returns>The MemberExpression.</returns>
        public static MemberExpression GetMemberExpression(this LambdaExpression lambdaExpression)
        {
            // A lambda such as x => (object)x.Id wraps the member in a Convert node, which is
            // unwrapped here; any other body shape throws InvalidCastException.
            return (MemberExpression)(lambdaExpression.Body is UnaryExpression ? ((UnaryExpression)lambdaExpression.Body).Operand : lambdaExpression.Body);
        }
    }
}
