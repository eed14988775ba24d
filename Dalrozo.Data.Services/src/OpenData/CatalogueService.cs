/*
 * Runs SQL against the database context for stored export requests and returns a DataTable, its
 * rows, or the table serialized as XML. The OpenData methods look up a Requete by id, read its SQL
 * text from the file path in requete_export through ReadFile, then pass that text to the context.
 * ReadFile trims each line and drops empty lines before the query runs.
 */
using Dalrozo.Data.Models.OpenData;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.Data;

namespace Dalrozo.Data.Services.OpenData
{
    public class CatalogueService : Service<Requete>, ICatalogueService
    {
        /// <summary>
        /// Taken from the log manager; only ReadFile writes to it.
        /// </summary>
        private ILog Log { get; }

        public CatalogueService(IDbContext dbContext, IDalrozoWebLogManager logManager) : base(dbContext)
        {
            Log = logManager.Log;
        }


        public IQueryable<Requete> Get()
        {
            return Set();
        }

        public IQueryable<Requete> GetRequeteById(int id)
        {
            return Set().Where(r => r.Id == id);
        }

        public DataRowCollection ExecuteQueryCSV(string query = null)
        {
            return this.Context.ExecuteQueryCSV(query);
        }

        public DataTable ExecuteQuery(string query = null)
        {
            return this.Context.ExecuteQuery(query);
        }

        public DataTable ExecuteQueryOpenData(int code_rqt)
        {
            // First throws when no request has this id, and this method does not catch it.
            var rqt = GetRequeteById(code_rqt).First();
            string QUERY = ReadFile(rqt.requete_export);
            return this.Context.ExecuteQuery(QUERY);
        }

        public DataRowCollection ExecuteQueryOpenDataCSV(int code_rqt)
        {
            var rqt = GetRequeteById(code_rqt).First();
            string QUERY = ReadFile(rqt.requete_export);
            return this.Context.ExecuteQueryCSV(QUERY);
        }

        public string ExecuteQueryOpenDataXml(int code_rqt)
        {
            try
            {
                var rqt = GetRequeteById(code_rqt).First();
                string QUERY = ReadFile(rqt.requete_export);
                var reader = this.Context.ExecuteQuery(QUERY);

                // The table is serialized with XmlSerializer into a string instead of being
                // returned as a DataTable.
                XmlSerializer xsSubmit = new XmlSerializer(typeof(DataTable));
                using (StringWriter sww = new StringWriter())
                {
                    xsSubmit.Serialize(sww, reader);
                    var xml = sww.ToString();
                    return xml;
                }
            }
            catch (Exception ex)
            {
                // The check matches the French text of the exception First throws on an empty
                // sequence, so the friendly message only appears under that culture. Any other
                // failure returns its own message in place of XML.
                if (ex.Message.Equals("La séquence ne contient aucun élément."))
                    return "L'id de la requête passée en paramètre n'existe pas.";
                else
                    return ex.Message;
            }
        }

        private string ReadFile(string fileName)
        {
            string query = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    // For example, "SELECT a\n\n  FROM t\n" splits into "SELECT a" and "  FROM t"
                    // and is rebuilt as "SELECT a\nFROM t".
                    query = File.ReadAllText(fileName);
                    // remove extra lines
                    string[] LINES = query.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    query = string.Empty;
                    foreach (string line in LINES)
                    {
                        query += line.Trim() + '\n';
                    }
                    // remove the trailing line break
                    int index = query.LastIndexOf("\n");
                    // The check matters when the file has no non-empty lines: query is then empty,
                    // LastIndexOf returns -1, and Remove is skipped.
                    if (index >= 0)
                    {
                        query = query.Remove(index);
                    }
                }
            }
            catch (Exception e)
            {
                // If reading fails, the error is only logged, so the caller receives an empty
                // query string.
                Log.Error(e.Message);
            }
            return query;
        }

    }
}
