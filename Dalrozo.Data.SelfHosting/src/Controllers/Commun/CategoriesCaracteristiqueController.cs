namespace Dalrozo.Data.SelfHosting.Controllers.Commun
{
    using System;
    using System.Data.Entity;
    using System.Linq;
    using System.Net.Http;
    using System.Web.Http;
    using Dalrozo.Data.Models.Commun;
    using Dalrozo.Data.Services.Commun;

    /// <summary>
    /// Contrôleur Web OData pour les <see cref="CategorieCaracteristique">catégories de caractéristique</see>.
    /// </summary>
    public class CategoriesCaracteristiqueController : DalrozoEntityController<ICategoriesCaracteristiqueService, CategorieCaracteristique>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="CategoriesCaracteristiqueController"/>.
        /// </summary>
        /// <param name="service">Le service métier des <see cref="CategorieCaracteristique"/>.</param>
        /// <param name="context">Le <see cref="IContext"/> d'accès aux données.</param>
        public CategoriesCaracteristiqueController(IContext context, ICategoriesCaracteristiqueService categoriesCaracteristiqueService)
            : base(context, categoriesCaracteristiqueService)
        {
            // Ajouté pour permettre l'initialisation de la classe à partir de l'UI.
        }

        /// <summary>
        /// Récupère les catégories de caractéristique attachées au patrimoine.
        /// </summary>
        /// <param name="upsizeTs">Le TimeStamp de la dernière synchronisation de l'entité.</param>
        /// <returns>Retourne la liste de catégories de caractéristique.</returns>
        [HttpGet]
        [ActionName("Patrimoine")]
        public IQueryable<CategorieCaracteristique> GetPatrimoineCategories(DateTime? upsizeTs = default(Nullable<DateTime>))
        {
            // Returned as the service gives it, without flattening, unlike the characteristics.
            return Service.GetPatrimoineCategories(upsizeTs);
        }

        /// <summary>
        /// Permet de récupérer les identifiants des catégories de carcatéristique du patrimoine.
        /// </summary>
        /// <returns>Retourne sous-forme de collection de paires de clé-valeur les identifiants par patrimoine pour les catégorie caractéristique.</returns>
        [HttpGet]
        [ActionName("PatrimoineIdentifiers")]
        public IQueryable<System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.ICollection<int>>> GetPatrimoineCategoriesIdentifiers()
        {
            // Without a timestamp, so every heritage category takes part in the identifiers.
            return GetIdentifiers(GetPatrimoineCategories());
        }
    }
}
