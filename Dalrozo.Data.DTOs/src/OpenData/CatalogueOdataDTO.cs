/*
 * Flat catalogue record mapped from Requete through the ICatalogueDTOConverter type. Its
 * upper-case properties form the column set: mostly strings, with three nullable dates, a
 * non-nullable DATE_MAJ and an int HEURE_EXPORT.
 */
using Dalrozo.Data.Models.OpenData;
using System;

namespace Dalrozo.Data.DTOs.OpenData
{
    [AutoMapper(typeof(Requete))]
    [AutoMapperTypeConverter(typeof(ICatalogueDTOConverter))]
    public class CatalogueOdataDTO : DTO
    {
        public string COLL_NOM { get; set; }
        public string COLL_SIRET { get; set; }
        public string COLL_TYPE { get; set; }
        public string ID_CATALOGUE { get; set; }
        public string TITRE { get; set; }
        public string DESCRIPTION { get; set; }
        public string THEME { get; set; }
        public string DIFFUSEUR { get; set; }
        public string PRODUCTEUR { get; set; }
        public string COUV_SPAT { get; set; }
        public DateTime? COUV_TEMP_DEBUT { get; set; }
        public DateTime? COUV_TEMP_FIN { get; set; }
        public DateTime? DATE_PUBL { get; set; }
        public string FREQ_MAJ { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime DATE_MAJ { get; set; }
        public string MOT_CLES { get; set; }
        public string LICENCE { get; set; }
        public string FORMATS { get; set; }
        public string PROJECTION { get; set; }
        public string LANG { get; set; }
        public string URL { get; set; }
        /// <summary>
        /// REQUETE_EXPORT, FICHIER_EXPORT and CHEMIN_EXPORT are free strings with no checks here.
        /// </summary>
        public string REQUETE_EXPORT { get; set; }
        public string FICHIER_EXPORT { get; set; }
        public string CHEMIN_EXPORT { get; set; }
        /// <summary>
        /// An int, so an unset value reads as 0.
        /// </summary>
        public int HEURE_EXPORT { get; set; }
    }
}
