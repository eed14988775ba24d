/*
 * Adds Voirie-specific steps around the generic Service. Before a modification it restores the
 * stored affectations and copies the new full label onto the open one. After an add, it links the
 * current affectation to its parent Patrimoine, copies the full code onto it and saves again.
 */
using System.Linq;
using Dalrozo.Data;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Utils;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class VoirieService : Service<Models.Patrimoine.Voirie>, IVoirieService
    {
        #region Constructeur
        public VoirieService(
            IDbContext dbContext,
            IUtilisateursService utilisateursService
        )
            : base(dbContext)
        {
            this.UtilisateursService = utilisateursService;
        }
        #endregion

        #region Proprietes
        public IUtilisateursService UtilisateursService { get; private set; }
        #endregion

        #region Methodes Redefinies - Service
        public override Models.Patrimoine.Voirie BeforeModify(Models.Patrimoine.Voirie entity)
        {
            var origineEntree = this.GetById(entity.Id);

            // Any affectation list sent with the modified entity is discarded in favour of the one
            // already stored under the same Id.
            entity.Affectations = origineEntree.Affectations;

            // The affectation with no DateFin is the open one. If none is open, the label is not
            // propagated.
            var derniereAffectation = entity
                .Affectations
                .FirstOrDefault(e => e.DateFin == null);

            if (null != derniereAffectation)
                derniereAffectation.LibelleComplet = entity.LibelleComplet;

            return entity;
        }

        public override void OnAfterAdded(Models.Patrimoine.Voirie entity)
        {
            base.OnAfterAdded(entity);
            var affectation = entity.AffectationCourante;
            // The code is built from the parent's: the parent is loaded first.
            affectation.PatrimoinePere = this.Set<Models.Patrimoine.Patrimoine>().FirstOrDefault(p => p.Id == affectation.PatrimoinePereId);
            affectation.CodeComplet = entity.CodeComplet;
            // A second save is needed because the parent link and CodeComplet are set only after
            // the add.
            this.Context.SaveChanges();
        }

        #endregion

    }
}
