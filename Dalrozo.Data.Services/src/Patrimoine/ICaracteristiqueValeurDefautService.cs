using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Commun;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
	/// Interface du service de des caractéristiques valeurs par défaut
	/// </summary>
	public interface ICaracteristiqueValeurDefautService : IService<CaracteristiqueValeurDefaut>
    {
        /// <summary>
        /// retourne la caracteristique valeur par défaut du patrimoine
        /// </summary>
        /// <param name="upsizeTs"></param>
        /// <returns></returns>
        IQueryable<CaracteristiqueValeurDefaut> GetPatrimoineCaracteristiqueValeursDefaut(DateTime? upsizeTs = null);
        /// <summary>
        /// retourne la caracteristique valeur par défaut du patrimoine
        /// </summary>
        /// <param name="caracteristiqueId"></param>
        /// <returns></returns>
        IQueryable<CaracteristiqueValeurDefaut> GetByCaracteristiqueId(int caracteristiqueId);
    }
}
