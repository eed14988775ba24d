/*
 * Ties an element-declaratif asset to an ElementDeclaratifId; characteristic values display the
 * linked asset's CompleteText through it.
 */
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class PatrimoineElementDeclaratif : Entity
    {
        #region Propriétés

        public int PatrimoineId { get; set; }

        #endregion

        #region Propriétés de navigation

        public virtual ElementDeclaratifPatrimoine Patrimoine { get; set; }

        public int ElementDeclaratifId { get; set; }

        #endregion
    }
}
