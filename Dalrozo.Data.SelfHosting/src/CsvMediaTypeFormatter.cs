/*
 * Turns enumerable response values into semicolon-separated CSV for responses negotiated as
 * text/csv, and never reads request bodies. WriteToStreamAsync first tries the value as a
 * DataRowCollection, which gives a header of column names and one line per row. If that cast
 * throws, it falls back to the reflection writer for any IEnumerable, which takes its columns from
 * the collection's first generic type argument. Both writers build the whole text in a
 * StringWriter and escape each field the same way. They then copy the text to the response stream
 * as UTF-8 without a BOM and leave that stream open.
 */
using Dalrozo.Data.DTOs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

public class CsvMediaTypeFormatter : MediaTypeFormatter
{
    public CsvMediaTypeFormatter()
    {
        // Registering text/csv lets content negotiation pick this formatter when the Accept header
        // or a mapping asks for it.
        SupportedMediaTypes.Add(new MediaTypeHeaderValue("text/csv"));
        // Both writers below always encode as UTF-8 without a BOM, whichever supported encoding
        // negotiation selects.
        SupportedEncodings.Add(new UTF8Encoding(false));
        SupportedEncodings.Add(new UnicodeEncoding());
    }

    /// <summary>
    /// A mapping, such as a query string mapping, lets a request choose CSV without sending an
    /// Accept header.
    /// </summary>
    public CsvMediaTypeFormatter(MediaTypeMapping mediaTypeMapping) : this()
    {
        MediaTypeMappings.Add(mediaTypeMapping);
    }

    public CsvMediaTypeFormatter(IEnumerable<MediaTypeMapping> mediaTypeMappings) : this()
    {
        foreach (MediaTypeMapping mtm in mediaTypeMappings)
        {
            MediaTypeMappings.Add(mtm);
        }
    }

    /// <summary>
    /// GetInterfaces includes inherited interfaces, so generic collections and DataRowCollection
    /// both pass the IEnumerable check; a null type throws.
    /// </summary>
    public override bool CanWriteType(Type type)
    {
        if (type == null)
        {
            throw new ArgumentNullException("type");
        }
        return isTypeOfIEnumerable(type);
    }

    private bool isTypeOfIEnumerable(Type type)
    {
        foreach (Type intType in type.GetInterfaces())
        {
            if (intType == typeof(IEnumerable))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The formatter is write-only, so text/csv request bodies are never bound by it.
    /// </summary>
    public override bool CanReadType(Type type)
    {
        return false;
    }

    public override void SetDefaultContentHeaders(Type type, HttpContentHeaders headers, MediaTypeHeaderValue mediaType)
    {
        base.SetDefaultContentHeaders(type, headers, mediaType);
        // The file name comes from local time down to the millisecond, so two responses get the
        // same name only within the same millisecond.
        headers.Add("Content-Disposition", "attachment; filename=query_" + DateTime.Now.ToString("yyyyMMddhhmmssfff") + ".csv");
    }

    public override Task WriteToStreamAsync(Type type, object value, Stream stream, HttpContent content, TransportContext transportContext)
    {
        try
        {
            // The direct cast selects the overload: any value that is not a DataRowCollection
            // throws InvalidCastException, and the catch retries with the IEnumerable writer.
            return writeStream((DataRowCollection)value, stream);
        }
        catch (Exception)
        {
            try
            {
                if (value is IEnumerable)
                {
                    return writeStream((IEnumerable)value, stream);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// A null value writes nothing. Otherwise the columns come from the runtime collection type, so
    /// a value whose type has no generic arguments, such as an array, throws at the indexer.
    /// </summary>
    public async Task writeStream(IEnumerable value, Stream stream)
    {
        StringBuilder stringBuilder = new StringBuilder();
        StringWriter sw = new StringWriter();
        if (value != null)
        {
            // For a List<T>, t is T, and its public properties in reflection order define both the
            // header and every row's columns.
            Type t = value.GetType().GenericTypeArguments[0];

            foreach (PropertyInfo prop in t.GetProperties())
            {
                stringBuilder.Append(prop.Name);
                stringBuilder.Append(";");
            }
            // A type T with properties Id and Nom produces the header line "Id;Nom".
            await sw.WriteLineAsync(stringBuilder.ToString().TrimEnd(';'));

            foreach (object x in value)
            {
                stringBuilder.Clear();
                // Foreach trie par l'ordre du type, peut être différent de l'ordre des propriete de l'élément de l'IEnumerable
                // Donc on ne peut pas tirer que des Propperty de T sans check avant l'existence dans l'élément
                foreach (PropertyInfo prop in t.GetProperties())
                {


                    // The element's own property is found by name, so an element that lacks a
                    // property of T gets an empty field and the columns stay aligned.
                    PropertyInfo elementProp = x.GetType().GetProperties().FirstOrDefault(p => p.Name == prop.Name);

                    if (elementProp != null)
                    {
                        object obj = elementProp.GetMethod.Invoke(x, null);

                        if (obj != null)
                        {
                            // A collection-valued property is reduced to its first item. For an
                            // empty collection, obj stays the collection itself, and its ToString
                            // result is written.
                            if (obj.GetType() != typeof(string) && typeof(IEnumerable).IsAssignableFrom(elementProp.PropertyType))
                            {
                                var c = ((IEnumerable)obj).GetEnumerator();
                                if (c != null && c.MoveNext())
                                {
                                    obj = c.Current;
                                }
                            }

                            if (obj != null)
                            {
                                // Each branch flattens a model object to one display value and
                                // also matches runtime types whose names begin with the given
                                // prefix. A null anywhere along a navigation path such as
                                // Adresse.AdresseResume leaves the field empty.
                                if (obj.GetType() == typeof(Dalrozo.Data.Models.Patrimoine.PatrimoineAdresse) || obj.GetType().Name.StartsWith("PatrimoineAdresse_"))
                                {
                                    obj = ((Dalrozo.Data.Models.Patrimoine.PatrimoineAdresse)obj)?.Adresse?.AdresseResume;
                                }
                                else if (obj.GetType() == typeof(Dalrozo.Data.Models.Patrimoine.PatrimoineAffectation) || obj.GetType().Name.StartsWith("PatrimoineAffectatio_"))
                                {
                                    obj = ((Dalrozo.Data.Models.Patrimoine.PatrimoineAffectation)obj)?.PatrimoinePereId;
                                }
                                else if (obj.GetType() == typeof(Dalrozo.Data.Models.Patrimoine.PatrimoineClassification) || obj.GetType().Name.StartsWith("PatrimoineClassifica_"))
                                {
                                    obj = ((Dalrozo.Data.Models.Patrimoine.PatrimoineClassification)obj)?.Classification?.Libelle;
                                }
                                else if (obj.GetType() == typeof(Dalrozo.Data.Models.Patrimoine.NaturePatrimoine) || obj.GetType().Name.StartsWith("NaturePatrimoine_"))
                                {
                                    obj = ((Dalrozo.Data.Models.Patrimoine.NaturePatrimoine)obj)?.Libelle;
                                }
                                else if (obj.GetType() == typeof(Dalrozo.Data.Models.Ressources.BonsRoleTiers) || obj.GetType().Name.StartsWith("BonsRoleTiers_"))
                                {
                                    obj = ((Dalrozo.Data.Models.Ressources.BonsRoleTiers)obj)?.Tiers?.Nom;
                                }

                                if (obj != null)
                                {
                                    string res = obj.ToString();
                                    // Only a semicolon triggers quoting, which doubles any inner
                                    // quotes, so a;"b" becomes "a;""b""". CR and LF are replaced
                                    // with spaces after quoting, so a CRLF pair becomes two
                                    // spaces.
                                    if (res.Contains(";"))
                                    {
                                        res = "\"" + res.Replace("\"", "\"\"") + "\"";
                                    }
                                    if (res.Contains("\r"))
                                    {
                                        res = res.Replace("\r", " ");
                                    }
                                    if (res.Contains("\n"))
                                    {
                                        res = res.Replace("\n", " ");
                                    }
                                    stringBuilder.Append(res);
                                }
                            }
                            // A separator follows every column, including empty ones, so every row
                            // has the same number of fields until the trailing trim.
                            stringBuilder.Append(";");
                        }
                        else
                        {
                            stringBuilder.Append(";");
                        }
                    }
                    else
                    {
                        stringBuilder.Append(";");
                    }
                }
                try
                {
                    // TrimEnd removes every trailing semicolon, so a row whose last fields are
                    // empty ends early: "1;abc;;" becomes "1;abc".
                    await sw.WriteLineAsync(stringBuilder.ToString().TrimEnd(';'));
                } 
                catch (Exception e) { }
            }

            // The whole CSV is built in memory first and written in one call. The writer leaves
            // the response stream open: Web API buffers the content and reads it back afterwards.
            using (StreamWriter streamWriter = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
            {
                try
                {
                    // Failures while copying to the response stream are swallowed here, so the
                    // returned task still completes.
                    await streamWriter.WriteAsync(sw.ToString());
                    await streamWriter.FlushAsync();
                    streamWriter.Close();
                }
                catch (Exception e)
                { }
            }
            t = null;
        }
        return;
    }

    /// <summary>
    /// Writes a header of column names taken from the first row's table, then one line per row. An
    /// empty collection writes nothing at all, not even the header.
    /// </summary>
    public async Task writeStream(DataRowCollection value, Stream stream)
    {
        StringBuilder stringBuilder = new StringBuilder();
        StringWriter sw = new StringWriter();
        if (value.Count > 0)
        {
            foreach (DataColumn column in value[0].Table.Columns)
            {
                stringBuilder.Append(column.ColumnName);
                stringBuilder.Append(";");
            }
            sw.WriteLine(stringBuilder.ToString().TrimEnd(';'));

            foreach (DataRow row in value)
            {
                stringBuilder.Clear();
                foreach (DataColumn column in row.Table.Columns)
                {
                    // The indexer returns DBNull.Value for missing data rather than null, and
                    // DBNull's ToString gives an empty string, so such cells become empty fields.
                    object obj = row[column];
                    if (obj != null)
                    {
                        string res = obj.ToString();
                        // The escaping matches the reflection writer: quote on semicolon, double
                        // inner quotes, then replace CR and LF with spaces.
                        if (res.Contains(";"))
                        {
                            res = "\"" + res.Replace("\"", "\"\"") + "\"";
                        }
                        if (res.Contains("\r"))
                        {
                            res = res.Replace("\r", " ");
                        }
                        if (res.Contains("\n"))
                        {
                            res = res.Replace("\n", " ");
                        }
                        stringBuilder.Append(res);
                        stringBuilder.Append(";");
                    }
                    else
                    {
                        stringBuilder.Append(";");
                    }
                }
                sw.WriteLine(stringBuilder.ToString().TrimEnd(';'));
            }

            using (StreamWriter streamWriter = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
            {
                // Unlike the IEnumerable overload, an exception while copying here faults the
                // returned task.
                await streamWriter.WriteAsync(sw.ToString());
                streamWriter.Flush();
                streamWriter.Close();
            }
        }
    }
}
