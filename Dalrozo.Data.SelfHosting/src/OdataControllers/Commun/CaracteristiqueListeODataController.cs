using Dalrozo.Data.DTOs.Odata.Commun;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Services.Commun;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Web.Http.Routing;
using Microsoft.AspNet.OData;


namespace Dalrozo.Data.SelfHosting.OdataControllers.Commun
{
    using Dalrozo.Data.DTOs.Odata.Commun;
    using Dalrozo.Data.Models.Commun;
    using Dalrozo.Data.Services.Commun;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using System.Web.Http.Routing;
    using Microsoft.AspNet.OData;

    
    /// <summary>
    /// Controlleur des listes de caracteristique pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class CaracteristiqueListeODataController : DalrozoODataController<ICaracteristiqueListesService, Models.Commun.CaracteristiqueListe, CaracteristiqueListeOdataDTO>
    {
        /// <summary>
        /// Controlleur des listes de caracteristique pour gérer le protocole http
        /// </summary>
        /// <param name="icontext">Le context pour la connexion à la bdd</param>
        /// <param name="caracteristiqueListesService">Le service d'acces au donnée des caracteristiques de types liste</param>
        public CaracteristiqueListeODataController(IContext icontext, ICaracteristiqueListesService caracteristiqueListesService) : base(icontext, caracteristiqueListesService)
        {
        }
    }


    /// <summary>
    /// Controlleur des caracteristiques pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class CaracteristiqueODataController : DalrozoODataController<ICaracteristiquesService, Models.Commun.Caracteristique, CaracteristiqueOdataDTO>
    {
        /// <summary>
        /// This second controller has no overrides, so its routes and write permissions come
        /// entirely from DalrozoODataController with ICaracteristiquesService and
        /// CaracteristiqueOdataDTO.
        /// </summary>
        public CaracteristiqueODataController(IContext context, ICaracteristiquesService caracteristiquesService) : base(context, caracteristiquesService)
        {
        }
    }
}
