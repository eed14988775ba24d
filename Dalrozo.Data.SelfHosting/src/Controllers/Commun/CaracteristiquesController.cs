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
    /// Contrôleur Web OData pour les <see cref="Caracteristique">caractéristiques</see>.
    /// </summary>
    [IgnoreNullValuesFilter]
    public class CaracteristiquesController : DalrozoEntityController<ICaracteristiquesService, Caracteristique>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="CaracteristiquesController"/>.
        /// </summary>
        /// <param name="service">Le service métier des <see cref="Caracteristique"/>.</param>
        /// <param name="context">Le <see cref="IContext"/> d'accès aux données.</param>
        public CaracteristiquesController(IContext context, ICaracteristiquesService caracteristiquesService)
            : base(context, caracteristiquesService)
        {
            // Ajouté pour permettre l'initialisation de la classe à partir de l'UI.
        }

        /// <summary>
        /// Récupère les caractéristiques du patrimoine.
        /// </summary>
        /// <param name="upsizeTs">Le TimeStamp de dernière synchronisation du système externe.</param>
        /// <returns>Retourne une liste d' <see cref="Caracteristique">caractéristiques</see>.</returns>
        [HttpGet]
        [ActionName("Patrimoine")]
        public virtual IQueryable<Caracteristique> GetPatrimoineCaracteristiques(DateTime? upsizeTs = default(Nullable<DateTime>))
        {
            // The service result is flattened along CaracteristiquePereId so that parents and
            // children come back as one list.
            return GetFlattenedTree(ct => ct.CaracteristiquePereId, Service.GetPatrimoineCaracteristiques(upsizeTs));
        }

        /// <summary>
        /// The count comes straight from the service and is not computed over the flattened tree
        /// returned by the Patrimoine action.
        /// </summary>
        public override int GetCount(DateTime? upsizeTs = null)
        {
            return Service.GetCount(upsizeTs);
        }

        /// <summary>
        /// Permet de récupérer les identifiants des caractéristiques du patrimoine.
        /// </summary>
        /// <returns>Retourne sous-forme de collection de paires de clé-valeur les identifiants par patrimoine pour les caractéristiques.</returns>
        [HttpGet]
        [ActionName("PatrimoineIdentifiers")]
        public IQueryable<System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.ICollection<int>>> GettPatrimoineCaracteristiquesIdentifiers()
        {
            // Called with no timestamp, so identifiers cover all heritage characteristics, not
            // just those changed since a synchronization.
            return GetIdentifiers(GetPatrimoineCaracteristiques());
        }
    }
}
