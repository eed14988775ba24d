using Dalrozo.Data.Models.OpenData;
using System.Data;
using System.Linq;

namespace Dalrozo.Data.Services.OpenData
{
	/// <summary>
	/// Interface du service de catalogue (OpenData)
	/// </summary>
	public interface ICatalogueService : IService<Requete>
    {
        /// <summary>
        /// Retourne la requête correspondant à un id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        IQueryable<Requete> GetRequeteById(int id);

        /// <summary>
        /// Execute la requête passée en paramètre en version CSV
        /// </summary>
        /// <param name="query">La requête SQL</param>
        /// <returns> Renvoi une datarow </returns>
        DataRowCollection ExecuteQueryCSV(string query = null);

        /// <summary>
        /// Execute la requête passée en paramètre en version DALROZO
        /// </summary>
        /// <param name="query">La requête SQL</param>
        /// <returns> Renvoi une datatable </returns>
        DataTable ExecuteQuery(string query = null);

        /// <summary>
        /// Execute la requête passée en paramètre en version CSV
        /// </summary>
        /// <param name="code_rqt">Le code de la requête</param>
        /// <returns> Renvoi une datarow </returns>
        DataRowCollection ExecuteQueryOpenDataCSV(int code_rqt);

        /// <summary>
        /// Execute la requête passée en paramètre en version DALROZO
        /// </summary>
        /// <param name="code_rqt">Le code de la requête</param>
        /// <returns> Renvoi une datatable </returns>
        DataTable ExecuteQueryOpenData(int code_rqt);

        /// <summary>
        /// Execute la requête passée en paramètre en version XML à partir de son Id
        /// </summary>
        /// <param name="id">L'id de la requête</param>
        /// <returns> Renvoi une XML de format string </returns>
        string ExecuteQueryOpenDataXml(int id);
    }
}
