using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.OData;
using Microsoft.OData.Edm;

namespace Dalrozo.Data.SelfHosting.Formatters
{
    /// <summary>
    /// Writes an OData resource or resource set as semicolon-separated CSV, like
    /// CsvMediaTypeFormatter: one header line of property names, then one line per top-level
    /// resource. Nested resources (expanded navigations, complex values) are left out.
    /// </summary>
    internal sealed class CsvWriter : ODataWriter
    {
        private readonly CsvOutputContext context;
        private readonly IEdmStructuredType entityType;

        // Kind of each item started and not yet ended, outermost first.
        private readonly Stack<object> scopes = new Stack<object>();
        private List<string> columns;

        public CsvWriter(CsvOutputContext context, IEdmStructuredType entityType)
        {
            this.context = context;
            this.entityType = entityType;
        }

        public override void WriteStart(ODataResourceSet resourceSet)
        {
            scopes.Push(resourceSet);
        }

        public override void WriteStart(ODataResource resource)
        {
            // A resource is a row when it is the response itself or an item of the top-level set.
            if (resource != null && (scopes.Count == 0 || (scopes.Count == 1 && scopes.Peek() is ODataResourceSet)))
                WriteRow(resource);
            scopes.Push(resource ?? new object());
        }

        public override void WriteStart(ODataNestedResourceInfo nestedResourceInfo)
        {
            scopes.Push(nestedResourceInfo);
        }

        public override void WriteEnd()
        {
            object scope = scopes.Pop();
            if (scopes.Count == 0)
            {
                // An empty set still gets its header, taken from the entity type.
                if (columns == null && scope is ODataResourceSet)
                    WriteHeader(entityType?.StructuralProperties().Select(p => p.Name) ?? Enumerable.Empty<string>());
                Flush();
            }
        }

        public override void WriteEntityReferenceLink(ODataEntityReferenceLink entityReferenceLink)
        {
        }

        public override void Flush()
        {
            context.Writer.Flush();
            context.Flush();
        }

        private void WriteRow(ODataResource resource)
        {
            // The columns are those of the first row (the $select order), later rows follow them.
            if (columns == null)
                WriteHeader(resource.Properties.Select(p => p.Name));

            var values = resource.Properties.GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First().Value);
            context.Writer.WriteLine(string.Join(";", columns.Select(c => Format(values.TryGetValue(c, out object value) ? value : null))));
        }

        private void WriteHeader(IEnumerable<string> names)
        {
            columns = names.ToList();
            context.Writer.WriteLine(string.Join(";", columns));
        }

        /// <summary>
        /// A value containing the separator is quoted, line breaks become spaces, so a row stays on
        /// one line; for example "a;b" is written "\"a;b\"".
        /// </summary>
        private static string Format(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is ODataEnumValue enumValue)
                value = enumValue.Value;
            else if (value is ODataCollectionValue collectionValue)
                value = string.Join(",", (collectionValue.Items ?? Enumerable.Empty<object>()).Cast<object>().Select(Format));
            else if (value is ODataUntypedValue untypedValue)
                value = untypedValue.RawValue;

            string res = Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture) ?? string.Empty;
            if (res.Contains(";"))
                res = "\"" + res.Replace("\"", "\"\"") + "\"";
            return res.Replace("\r", " ").Replace("\n", " ");
        }
    }
}
