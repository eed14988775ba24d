/*
 * Service for ElementDeclaratifPatrimoine entities that, when one is added under a parent
 * patrimoine, attaches its new assignment to the topmost equipment above that parent instead of to
 * the direct parent.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Classe de service pour les objets metiers ElementDeclaratifPatrimoine
    /// </summary>
    public class ElementDeclaratifPatrimoineService : PatrimoineServiceBase<ElementDeclaratifPatrimoine>, IElementDeclaratifPatrimoineService
    {
        #region Constructors
        public ElementDeclaratifPatrimoineService(IDbContext dbContext, IUtilisateursService utilisateursService) : base(dbContext)
        {
            UtilisateursService = utilisateursService;
        }
        #endregion
        #region Properties
        public IUtilisateursService UtilisateursService { get; private set; }
        #endregion
        #region Methods 
        /// <summary>
        /// Climbs from patrimoinePere through each AffectationCourante.EquipementParent until an
        /// item has no current assignment or no parent. For example, if A sits under B and B under
        /// C, passing A sets EquipementParentId to C's Id. patrimoinePere itself must not be null.
        /// </summary>
        protected override void OnAdded(ElementDeclaratifPatrimoine entity, PatrimoineAffectation affectation, Models.Patrimoine.Patrimoine patrimoinePere)
        {
            while (patrimoinePere.AffectationCourante?.EquipementParent != null) patrimoinePere = patrimoinePere.AffectationCourante.EquipementParent;

            affectation.EquipementParentId = patrimoinePere.Id;
        }
        #endregion
    }
}
