// Stand-in written for this project for the Swashbuckle.Core package, which is not served here.
// Reads the XML documentation files written by the C# compiler (GenerateDocumentationFile) and finds
// the <member> of an action by its documentation id, e.g. "M:Ns.OrdersController.Get(System.Int32)".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Swashbuckle.Swagger
{
    internal class XmlComments
    {
        private readonly Dictionary<string, XElement> _members = new Dictionary<string, XElement>(StringComparer.Ordinal);

        public XmlComments(IEnumerable<string> filePaths)
        {
            foreach (var path in filePaths)
                foreach (var member in XDocument.Load(path).Descendants("member"))
                {
                    var name = (string)member.Attribute("name");
                    if (name != null)
                        _members[name] = member;
                }
        }

        /// <summary>The &lt;member&gt; of the method, or of the method it overrides when it has none of its own.</summary>
        public XElement ForMethod(MethodInfo method)
        {
            while (method != null)
            {
                if (_members.TryGetValue(MethodId(method), out var member))
                    return member;
                var baseMethod = method.GetBaseDefinition();
                method = baseMethod.DeclaringType == method.DeclaringType ? null : baseMethod;
            }
            return null;
        }

        public static string MethodId(MethodInfo method)
        {
            // A method of a constructed generic type (an action inherited from Base<TService, TEntity>) is
            // documented on the generic definition, with its type parameters written `0, `1...
            var type = method.DeclaringType;
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                type = type.GetGenericTypeDefinition();
                method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                    .First(m => m.MetadataToken == method.MetadataToken);
            }

            var id = new StringBuilder("M:").Append(type.FullName.Replace('+', '.')).Append('.').Append(method.Name);
            if (method.IsGenericMethod)
                id.Append("``").Append(method.GetGenericArguments().Length);
            var parameters = method.GetParameters();
            if (parameters.Length > 0)
                id.Append('(').Append(string.Join(",", parameters.Select(p => TypeId(p.ParameterType)))).Append(')');
            return id.ToString();
        }

        private static string TypeId(Type type)
        {
            if (type.IsByRef)
                return TypeId(type.GetElementType()) + "@";
            if (type.IsPointer)
                return TypeId(type.GetElementType()) + "*";
            if (type.IsArray)
                return TypeId(type.GetElementType()) + (type.GetArrayRank() == 1 ? "[]" : "[" + string.Join(",", Enumerable.Repeat("0:", type.GetArrayRank())) + "]");
            if (type.IsGenericParameter)
                return (type.DeclaringMethod != null ? "``" : "`") + type.GenericParameterPosition;
            var prefix = type.IsNested ? TypeId(type.DeclaringType) + "." : (string.IsNullOrEmpty(type.Namespace) ? "" : type.Namespace + ".");
            if (!type.IsGenericType)
                return prefix + type.Name;
            var tick = type.Name.IndexOf('`');
            var name = tick < 0 ? type.Name : type.Name.Substring(0, tick);
            return prefix + name + "{" + string.Join(",", type.GetGenericArguments().Select(TypeId)) + "}";
        }

        /// <summary>The text of a documentation element on one line: cref and paramref become names.</summary>
        public static string Text(XElement element)
        {
            if (element == null)
                return null;
            var text = Regex.Replace(InnerText(element), @"\s+", " ").Trim();
            return text.Length == 0 ? null : text;
        }

        private static string InnerText(XElement element)
        {
            var text = new StringBuilder();
            foreach (var node in element.Nodes())
            {
                if (node is XText plain)
                    text.Append(plain.Value);
                else if (node is XElement child)
                {
                    var cref = (string)child.Attribute("cref");
                    if (cref != null && child.IsEmpty)
                        text.Append(ShortName(cref));
                    else if (child.Name.LocalName == "paramref" || child.Name.LocalName == "typeparamref")
                        text.Append((string)child.Attribute("name"));
                    else if (child.Attribute("langword") != null)
                        text.Append((string)child.Attribute("langword"));
                    else if (child.Name.LocalName == "para" || child.Name.LocalName == "list" || child.Name.LocalName == "item" || child.Name.LocalName == "code")
                        text.Append(' ').Append(InnerText(child)).Append(' ');
                    else
                        text.Append(InnerText(child));
                }
            }
            return text.ToString();
        }

        /// <summary>"T:Ns.Order" gives "Order", "M:Ns.Orders.Get(System.Int32)" gives "Get".</summary>
        private static string ShortName(string cref)
        {
            var name = cref.Contains(":") ? cref.Substring(cref.IndexOf(':') + 1) : cref;
            if (name.Contains("("))
                name = name.Substring(0, name.IndexOf('('));
            return name.Substring(name.LastIndexOf('.') + 1);
        }
    }
}
