using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    /// <summary>
	/// Interface du service des types de patrimoine des WS
	/// </summary>
	public interface ITypesPatrimoineWSService : IService<TypePatrimoineWS>
    {
        /// <summary>
        /// Retourne l'élément dont le libellé correspond au libellé passé en paramètre
        /// </summary>
        IQueryable<TypePatrimoineWS> GetByLibelle(string libelle);
    }
}
