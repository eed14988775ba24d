/*
 * Parcel type, referenced by parcel catalogue entries through TypeColisId.
 */
namespace Dalrozo.Data.Models.Magasins
{
    public class TypeColis : Entity
    {
        #region Proprietes

        public string Libelle { get; set; }

        #endregion

    }
}
