/*
 * Carries an address, as the Adresse model paired with it by the AutoMapper attribute, out through
 * the OData layer. Each Odata attribute gives its property a French label.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(Adresse))]
    public class AdresseOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        [Odata("Adrese résumée")]
        public string AdresseResume { get; set; }

        /// <summary>
        /// No Odata label here, unlike the other address fields.
        /// </summary>
        public int CodeTypeAdresse { get; set; }

        [Odata("Numéro")]
        public string Numero { get; set; }
        [Odata("Libellé de la voie")]
        public string Adresse1 { get; set; }
        [Odata("Complément d'adresse")]
        public string Adresse2 { get; set; }
        [Odata("Code postal")]
        public string CodePostal { get; set; }
        [Odata("Ville")]
        public string Ville { get; set; }
        [Odata("Pays")]
        public string Pays { get; set; }
        [Odata("eMail")]
        public string Email { get; set; }
    }
}
