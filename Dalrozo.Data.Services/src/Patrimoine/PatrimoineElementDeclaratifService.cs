using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Surcharge Classe de service pour les objets metiers PatrimoineElementDeclaratif
    /// </summary>
    public class PatrimoineElementDeclaratifService : Service<PatrimoineElementDeclaratif>, IPatrimoineElementDeclaratifService
    {
        #region Constructors
        /// <summary>
        /// Adds no behaviour of its own; persistence for declarative asset elements is whatever the
        /// generic Service base provides for this type.
        /// </summary>
        public PatrimoineElementDeclaratifService(IDbContext dbContext) : base(dbContext)
        { }
        #endregion
    }
}
