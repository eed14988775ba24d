namespace Dalrozo.Data.SelfHosting.Controllers.Commun
{
    using System;
    using System.Data.Entity;
    using System.Linq;
    using System.Net.Http;
    using System.Web.Http;
    using Dalrozo.Data.Models.Commun;
    using Dalrozo.Data.SelfHosting.Filters;
    using Dalrozo.Data.Services.Commun;

    /// <summary>
    /// Contrôleur Web OData pour les <see cref="CaracteristiqueListe">caractéristique Liste</see>.
    /// </summary>
    [IgnoreNullValuesFilter]
    public class CaracteristiqueListesController : DalrozoEntityController<ICaracteristiqueListesService, CaracteristiqueListe>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="CaracteristiqueListesController"/>.
        /// </summary>
        /// <param name="service">Le service métier des <see cref="CaracteristiqueListe"/>.</param>
        /// <param name="context">Le <see cref="IContext"/> d'accès aux données.</param>
        public CaracteristiqueListesController(IContext context, ICaracteristiqueListesService caracteristiqueListesService)
            : base(context, caracteristiqueListesService)
        {
            // Ajouté pour permettre l'initialisation de la classe à partir de l'UI.
        }

        /// <summary>
        /// Récupère les caractéristique de type liste sous forme d'arbre linéaire.
        /// </summary>
        /// <param name="upsizeTs">Le TimeStamp de la dernière synchronisation de l'entité.</param>
        /// <returns>Retourne la liste de caractéristiques.</returns>
        [HttpGet]
        [ActionName("FlattenedTree")]
        public IQueryable<CaracteristiqueListe> GetFlattenedTree(DateTime? upsizeTs = default(Nullable<DateTime>))
        {
            // Rows are filtered by timestamp first, then flattened along ParentId.
            return GetFlattenedTree(x => x.ParentId, Get(upsizeTs));
        }

        /// <summary>
        /// Retourne le nombre total d'entités en base
        /// </summary>
        /// <returns>Le nombre total d'entités en base<br/>
        /// HTTP GET api/{Entity}/Count
        /// </returns>
        public override int GetCount(DateTime? upsizeTs = null)
        {
            // The count is taken over the same flattened tree the FlattenedTree action returns, so
            // both stay consistent; the tree is rebuilt for each count.
            return GetFlattenedTree(x => x.ParentId, Get(upsizeTs)).Count();
        }
    }
}
