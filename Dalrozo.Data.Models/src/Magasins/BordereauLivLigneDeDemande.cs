/*
 * Ties a delivery note to a supply request line, with the parcel number and the quantity to
 * prepare for that line.
 */
namespace Dalrozo.Data.Models.Magasins
{
    public class BordereauLivLigneDeDemande : Entity
    {
        public int BordereauLivraisonId { get; set; }
        public BordereauLivraison BordereauLivraison { get; set; }
        public int DemandeFournitureLigneId { get; set; }
        public DemandeFournitureLigne DemandeFournitureLigne { get; set; }
        public string NumeroColis { get; set; }
        public decimal QteAPreparer { get; set; }
    }
}
