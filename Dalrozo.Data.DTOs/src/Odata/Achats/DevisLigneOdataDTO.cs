/*
 * One priced line of a supplier quote: article or nomenclature, supplier reference, unit price,
 * VAT and discount rates, quoted quantity, packaging, delivery lead time and order unit. DevisId
 * ties it to its quote, Demande_Devis_Ligne_Id to the request line it answers, and Accepte records
 * whether the line was accepted.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Stock;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
    public class DevisLigneOdataDTO : DTO
    {
        #region Properties
        public int DevisId { get; set; }

        public int? Demande_Devis_Ligne_Id { get; set; }
        public bool Prestatation { get; set; }

        public int? ArticleId { get; set; }

        public ArticleSimpleOdataDTO Article { get; set; }

        [Odata("Référence fournisseur")]
        public string Reference_Fournisseur { get; set; }

        public int? NomenclatureId { get; set; }

        public NomenclatureOdataDTO Nomenclature { get; set; }

        [Odata("Désignation")]
        public string Designation { get; set; }

        /// <summary>
        /// Price and VAT rate are nullable, unlike the discount rate, so a line can exist before a
        /// price is quoted.
        /// </summary>
        [Odata("Prix HT")]
        public decimal? Prix_HT { get; set; }

        [Odata("Taux de TVA")]
        public decimal? Taux_De_Tva { get; set; }

        [Odata("Taux de remise")]
        public decimal Taux_De_Remise { get; set; }

        [Odata("Quantité devis")]
        public decimal Quantite_Devis { get; set; }

        [Odata("Accepté")]
        public bool Accepte { get; set; }

        public int? Demande_Fourniture_Ligne_Id { get; set; }

        [Odata("Conditionnement")]
        public int Conditionnement { get; set; }

        [Odata("Unité de conditionnement")]
        public string Unite_De_Conditionnement { get; set; }

        [Odata("Délai de livraison")]
        public short? Delai_De_Livraison { get; set; }

        [Odata("Unité de commande")]
        public string Unite_De_Commande { get; set; }

        /// <summary>
        /// Goes with Unite_De_Commande; the order line keeps a matching CoefficientDeConversion.
        /// </summary>
        [Odata("Coefficient de conversion")]
        public decimal Coefficient_De_Conversion { get; set; }

        #endregion
    }
}
