using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Services.ParcAuto;

namespace Dalrozo.Data.Services.Odata.Patrimoine
{
    /// <summary>
    /// Service permettant la gestion des contrats d'assurance et la consommation par des requêtes odata.
    /// </summary>
    public class ContratAssuranceOdataService : Service<ContratAssurance>, IContratAssuranceOdataService
    {
        /// <summary>
        /// Constructeur du service.
        /// </summary>
        /// <param name="dbContext"></param>
        public ContratAssuranceOdataService(IDbContext dbContext)
            : base(dbContext)
        {
        }

        /// <inheritdoc />
        public override void OnAdded(ContratAssurance entity)
        {
            // No extra handling beyond the base behaviour; this override is the place to add
            // contract-specific logic.
            base.OnAdded(entity);
        }
    }
}
