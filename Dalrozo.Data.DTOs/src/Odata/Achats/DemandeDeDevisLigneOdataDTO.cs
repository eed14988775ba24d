/*
 * One line of a quote request, marked by the Prestatation flag and identified by an optional
 * article or nomenclature, with a designation and a requested quantity. DemandeDevisId links it to
 * its parent request, and Demande_Fourniture_Ligne_Id may link it to a supply-request line.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Stock;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
    public class DemandeDeDevisLigneOdataDTO : DTO
    {
        #region Properties

        public int DemandeDevisId { get; set; }
        public bool Prestatation { get; set; }

        public int? ArticleID { get; set; }

        public ArticleSimpleOdataDTO Article { get; set; }

        public int? NomenclatureID { get; set; }

        public NomenclatureOdataDTO Nomenclature { get; set; }

        [Odata("Désignation")]
        public string Designation { get; set; }

        [Odata("Quantité")]
        public decimal Quantite_Devis { get; set; }

        public int? Demande_Fourniture_Ligne_Id { get; set; }


        #endregion
    }
}
