/*
 * Reflection helpers that test whether a type derives from an open generic type, and whether it is
 * a Nullable<T>.
 */
using System;

namespace System
{
    public static class TypeExtensions
    {
        public static Boolean IsSubclassOfGeneric(this Type toCheck, Type genericType)
        {
            // Ends the recursion once the chain reaches object or a null base type.
            if (toCheck == typeof(object) || toCheck == null) return false;

            // Closed generics compare by their open definition, so List<int> matches
            // typeof(List<>).
            Type generic = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
            if (generic == genericType) return true;

            // Interfaces have no base type, so only their generic inherited interfaces are
            // searched.
            if (toCheck.IsInterface)
            {

                foreach (Type entityInterface in toCheck.GetInterfaces())
                {
                    if (entityInterface.IsGenericType)
                    {
                        if (entityInterface.IsSubclassOfGeneric(genericType))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            // Classes walk up the base-type chain, and their interfaces are not checked.
            return toCheck.BaseType.IsSubclassOfGeneric(genericType);
        }

        public static Boolean IsNullable(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
    }
}
