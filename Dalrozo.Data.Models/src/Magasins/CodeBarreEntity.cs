/*
 * Flat serializable record that does not derive from Entity, so it declares its own Id. It carries
 * voucher, article and store numbers, the location code and label, quantities including broken and
 * lost, a pick-up date and the storekeeper and collector names, mixing snake_case and PascalCase
 * field names.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Models.Magasins
{
    [Serializable]
    public class CodeBarreEntity
    {
        #region Proprietes

        public int Id { get; set; }
        public int? Id2 { get; set; }
        /// <summary>
        /// StringLength limits apply only to these three numbers; the other strings have no
        /// declared length.
        /// </summary>
        [StringLength(10)]
        public string numero_bon { get; set; }

        [StringLength(20)]
        public string numero_article { get; set; }

        [StringLength(10)]
        public string numero_magasin { get; set; }
        public string Numero { get; set; }
        public string ReferenceFabriquant { get; set; }
        public string designation_complet { get; set; }

        public int? code_localisation { get; set; }

        public string libelle_code_localisation { get; set; }

        public string type_imp { get; set; }

        public decimal? quantite { get; set; }
        public decimal? quantite_cassee { get; set; }
        public decimal? quantite_perdue { get; set; }

        public DateTime date_prise { get; set; }

        public string magasinier { get; set; }

        public string retirant { get; set; }

        public string nom_retirant { get; set; }

        public string nom_magasinier { get; set; }

       
        public string NumeroInventaireArticle { get; set; }

        public string NumeroColis { get; set; }

        public int? Id3 { get; set; }

        #endregion
    }
}
