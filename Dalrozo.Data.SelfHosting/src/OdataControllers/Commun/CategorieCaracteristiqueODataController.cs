using Dalrozo.Data.DTOs.Odata.Commun;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Services.Commun;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Web.Http.Routing;
using Microsoft.AspNet.OData;


namespace Dalrozo.Data.SelfHosting.OdataControllers.Commun
{
    /// <summary>
    /// Contrôleur des CategorieCaracteristique
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    
    public class CategorieCaracteristiqueODataController 
    : DalrozoODataController<ICategoriesCaracteristiqueService, 
    CategorieCaracteristique, CategorieCaracteristiqueOdataDTO>
    {
        /// <summary>
        /// Constructeur du controleur des catégories des caracteristiques
        /// </summary>
        /// <param name="context">Le contexte de connexion a la base de données</param>
        /// <param name="categoriesCaracteristiqueService">Le service d'acces aux données</param>
        public CategorieCaracteristiqueODataController(IContext context, ICategoriesCaracteristiqueService categoriesCaracteristiqueService) : base(context, categoriesCaracteristiqueService)
        {
            
        }
    }
}
