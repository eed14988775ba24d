using Dalrozo.Data.Models.Commun;
using System.Linq;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    /// <summary>
	/// Interface du service des types de valeur de caracteristique pour les web services
	/// </summary>
	public interface ITypesValeurCaracteristiqueWSService : IService<TypeValeurCaracteristiqueWS>
    {
        /// <summary>
        /// Retourne l'élément dont le libellé correspond au libellé passé en paramètre
        /// </summary>
        IQueryable<TypeValeurCaracteristiqueWS> GetByLibelle(string libelle);
    }
}
