/*
 * Carries one purchase-order line for OData: the article or nomenclature it references, supplier
 * reference, unit price, VAT and discount rates, and the rows that split its quantity. It is
 * mapped from the CommandeLigne model and sits in CommandeOdataDTO.Lignes, with CommandeId
 * pointing back to that order.
 */
using System.Collections.Generic;

using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Stock;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
    [AutoMapper(typeof(CommandeLigne))]
    public class CommandeLigneOdataDTO : DTO
    {
        public int? ArticleId { get; set; }

        public virtual ArticleSimpleOdataDTO Article { get; set; }

        [Odata("Désignation de la ligne de commande")]
        public string Designation { get; set; }

        [Odata("Référence fournisseur")]
        public string ReferenceFournisseur { get; set; }

        [Odata("Coeficient de conversion")]
        public decimal CoefficientDeConversion { get; set; }

        public int CommandeId { get; set; }

        public int? NomenclatureId { get; set; }

        public virtual NomenclatureOdataDTO Nomenclature { get; set; }

        [Odata("Prix HT")]
        public decimal PrixHT { get; set; }

        [Odata("Taux de TVA")]
        public decimal TauxTVA { get; set; }

        [Odata("Taux de remise")]
        public decimal Remise { get; set; }

        /// <summary>
        /// Holds the lighter allocation rows, the variant that derives from DTO.
        /// </summary>
        public virtual ICollection<CommandeVentilLigneSimpleOdataDTO> VentilationLignes { get; set; }
    }
}
