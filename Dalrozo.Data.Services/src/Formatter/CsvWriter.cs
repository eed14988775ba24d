/*
 * Serialises a DataRowCollection into semicolon-separated text as a write-only Web API formatter
 * for text/csv. CanWriteType lets through any type that implements IEnumerable, while
 * WriteToStreamAsync casts the value to DataRowCollection and passes it to writeStream.
 * writeStream builds the whole output in memory, with an optional header line of column names
 * followed by one line per row, then writes it to the response stream in a single call. The header
 * is left out when SansEntete is true, which can be set through the constructor or the property.
 */
using Dalrozo.Utils;
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Concurrent;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace Dalrozo.Data.Services.Formatter
{
    class CsvWriter : MediaTypeFormatter, ICsvWriter
    {
        /// <summary>
        /// When true, writeStream omits the column-name line; the parameterless constructor leaves
        /// it false, so a header is written.
        /// </summary>
        bool       m_SansEntete;
        public CsvWriter()
        {
            SupportedMediaTypes.Add(new MediaTypeHeaderValue("text/csv"));
            SupportedEncodings.Add(new UTF8Encoding(false));
            SupportedEncodings.Add(new UnicodeEncoding());
        }
        public CsvWriter(bool sansentete)
        {
            m_SansEntete = sansentete;
            SupportedMediaTypes.Add(new MediaTypeHeaderValue("text/csv"));
            SupportedEncodings.Add(new UTF8Encoding(false));
            SupportedEncodings.Add(new UnicodeEncoding());
        }
        public override Boolean CanReadType(Type type)
        {
            return false;
        }
        public bool SansEntete
        {
            get { return m_SansEntete; }
            set { m_SansEntete = value; }
        } 
        public override Boolean CanWriteType(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return isTypeOfIEnumerable(type);
        }

        private Boolean isTypeOfIEnumerable(Type type)
        {
            foreach (Type interfaceType in type.GetInterfaces())
            {
                if (interfaceType == typeof(IEnumerable))
                    return true;
            }
            return false;
        }
        
        public override Task WriteToStreamAsync(Type type, object value, System.IO.Stream stream, HttpContent content, TransportContext transportContext)
        {
          return writeStream((DataRowCollection)value, stream);
        }
        public async Task writeStream(DataRowCollection value, System.IO.Stream stream)
        {
            StringBuilder csvdata = new StringBuilder();
            System.IO.StringWriter sw = new System.IO.StringWriter();
            // An empty collection produces no output at all, not even a header, and the stream is
            // not written to.
            if (value.Count > 0)
            {
                if (!m_SansEntete)
                {
                    // Column names are taken from the table of the first row.
                    foreach (DataColumn col in value[0].Table.Columns)
                    {
                        csvdata.Append(col.ColumnName);
                        csvdata.Append(";");
                    }
                    sw.WriteLine(csvdata.ToString().TrimEnd(';'));
                }

                String s;
                foreach (DataRow row in value)
                {
                    csvdata.Clear();
                    foreach (DataColumn col in row.Table.Columns)
                    {
                        object o = row[col];
                        if (o != null)
                        {
                            s = o.ToString();
                            // Quoting happens before line breaks are replaced, so a;"b" becomes
                            // "a;""b""", while a value without a semicolon keeps any quotes as
                            // they are.
                            if (s.Contains(";"))
                                s = "\"" + s.Replace("\"", "\"\"") + "\"";
                            // Carriage returns and line feeds become spaces so that each row stays
                            // on one output line.
                            if (s.Contains("\r"))
                                s = s.Replace("\r", " ");
                            if (s.Contains("\n"))
                                s = s.Replace("\n", " ");

                            csvdata.Append(s);
                            csvdata.Append(";");
                        }
                        else
                            csvdata.Append(";");
                    }
                    sw.WriteLine(csvdata.ToString().TrimEnd(';'));
                }

                // Disposing the StreamWriter also closes the response stream passed in.
                using (System.IO.StreamWriter swriter = new System.IO.StreamWriter(stream))
                {
                    await swriter.WriteAsync(sw.ToString());
                    swriter.Flush();
                    swriter.Close();
                }
            }
        }
    }
}
