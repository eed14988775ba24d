using System;
using System.Linq;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Odata.Patrimoine
{
    /// <summary>
    /// Service permettant la gestion des patrimoines et une consommation par des requêtes odata.
    /// </summary>
    public class PatrimoineOdataService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineOdataService
    {
        /// <summary>
        /// Constructeur du service.
        /// </summary>
        /// <param name="dbContext"></param>
        public PatrimoineOdataService(IDbContext dbContext)
            : base(dbContext)
        {
        }

        /// <inheritdoc />
        public override void OnAdded(Models.Patrimoine.Patrimoine entity)
        {
            // Base handling runs first, before the date and level are set.
            base.OnAdded(entity);

            // on fixe le niveau de la nouvelle entrée
            var nouveau = entity.AffectationCourante;
            // Without a current assignment there is no level to set, and the entry date stays
            // unset too.
            if (nouveau == null) return;

            // MinValue means the caller gave no entry date; the current assignment then starts on
            // the same date.
            if (entity.DateEntree == DateTime.MinValue)
            {
                entity.DateEntree = GetCurrentDateTime();
            }

            if (nouveau.DateDebut == DateTime.MinValue)
            {
                nouveau.DateDebut = entity.DateEntree;
            }

            var pere = Set<Models.Patrimoine.Patrimoine>().FirstOrDefault(pa => pa.Id == nouveau.PatrimoinePereId);

            if (pere == null)
            {
                // No parent found, including a null parent id, makes this a root at level 1.
                nouveau.Niveau = 1;
                return;
            }

            // One below the parent, e.g. a parent at level 2 gives 3; the override is only reached
            // when a parent exists.
            nouveau.Niveau = pere.Niveau + 1;

            OnAdded(entity, nouveau, pere);
        }

        /// <summary>
        /// Méthode sollicitée à l'issue du traitement par défaut.
        /// </summary>
        /// <param name="entity">Le patrimoine créé.</param>
        /// <param name="affectation">L'affectation (courante) du patrimoine créé.</param>
        /// <param name="patrimoinePere">Le patrimoine déclaré comme patrimoine père.</param>
        protected virtual void OnAdded(Models.Patrimoine.Patrimoine entity, PatrimoineAffectation affectation,
            Models.Patrimoine.Patrimoine patrimoinePere)
        {
            // on propage l'identifiant du parent qualifié d'équipement
            while (patrimoinePere.AffectationCourante?.EquipementParent != null)
            {
                // Climbs to the top equipment ancestor, so every nested asset points at the root
                // equipment rather than its immediate parent.
                patrimoinePere = patrimoinePere.AffectationCourante.EquipementParent;
            }

            affectation.EquipementParentId = patrimoinePere.Id;
        }
    }
}
