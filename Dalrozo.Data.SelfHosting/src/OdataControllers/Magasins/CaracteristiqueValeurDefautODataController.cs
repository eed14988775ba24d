using Dalrozo.Data.DTOs.Odata.Commun;
using Dalrozo.Data.DTOs.Odata.Stock;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services.Magasins;
using System.Linq.Expressions;
using System.Web.Http;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Magasins
{
    using Dalrozo.Data.DTOs.Odata.Stock;
    using Dalrozo.Data.Models.Magasins;
    using Dalrozo.Data.Services.Magasins;
    using Dalrozo.Data.Services.Patrimoine;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using System.Web.Http;
    using Microsoft.AspNet.OData;


    /// <summary>
    /// Controlleur des caracteristique valeur par défaut pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class CaracteristiqueValeurDefautODataController : DalrozoODataController<ICaracteristiqueValeurDefautService, Models.Commun.CaracteristiqueValeurDefaut, DTOs.Odata.Commun.CaracteristiqueValeurDefautOdataDTO>
    {
        /// <summary>
        /// Contrôleur des caracteristique valeur par défaut pour gérer le protocole http
        /// </summary>
        /// <param name="icontext">le contexte de connexion a la base de données</param>
        /// <param name="service">Le service d'acces au donnée des caracteristique valeur par défaut</param>
        public CaracteristiqueValeurDefautODataController(IContext icontext, ICaracteristiqueValeurDefautService service) : base(icontext, service)
        {
        }
    }
}
