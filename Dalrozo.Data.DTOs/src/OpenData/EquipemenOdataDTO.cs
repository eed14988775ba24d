/*
 * Flat equipment record mapped from Patrimoine via IEquipementDTOConverter. Address, category and
 * coordinates all travel as strings, so any number format comes from the code that fills them.
 */
using Dalrozo.Data.Models.Patrimoine;
using System.ComponentModel.DataAnnotations;


namespace Dalrozo.Data.DTOs.OpenData
{
    [AutoMapper(typeof(Models.Patrimoine.Patrimoine))]
    [AutoMapperTypeConverter(typeof(IEquipementDTOConverter))]
    public class EquipemenOdataDTO : DTO
    {
        public string COLL_SIRET { get; set; }
        /// <summary>
        /// Frameworks that honor [Key], such as Entity Framework or OData model builders, use this
        /// string as the key instead of the inherited int Id.
        /// </summary>
        [Key]
        public string EQUIP_ID { get; set; }
        public string EQUIP_TYPE { get; set; }
        public string EQUIP_SOUSTYPE { get; set; }
        public string EQUIP_LIBELLE { get; set; }
        public string ADR_NUMERO { get; set; }
        public string ADR_NOMVOIE { get; set; }
        public string ADR_COMPLEMENTAIRE { get; set; }
        public string ADR_CODEPOSTAL { get; set; }
        public string ADR_VILLE { get; set; }
        public string ERP_CATEGORIE { get; set; }
        public string ERP_TYPE { get; set; }
        public string EQUIP_LAT { get; set; }
        public string EQUIP_LONG { get; set; }
        public string EQUIP_X { get; set; }
        public string EQUIP_Y { get; set; }
    }
}
