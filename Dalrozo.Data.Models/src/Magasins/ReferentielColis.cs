/*
 * Catalogue entry for a parcel, with number, label, type, notes and an active flag. Delivery lines
 * that reference it show its label instead of their own designation.
 */
namespace Dalrozo.Data.Models.Magasins
{
    public class ReferentielColis : Entity
    {
        #region Proprietes

        public string Numero { get; set; }

        

        public string Libelle { get; set; }

        public int TypeColisId { get; set; }

        public TypeColis TypeColis { get; set; }

        public string Observations { get; set; }

        public bool Actif { get; set; }


        #endregion

    }
}
