/*
 * Defines a characteristic: its label, category, optional model and parent characteristic, value
 * type, order number, optional identifier, unit, and the Obligatoire, Releve and Actif flags.
 */
using System.ComponentModel.DataAnnotations;

using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(Caracteristique))]
    public class CaracteristiqueOdataDTO : DTO
    {
        [Odata("Libellé")]
        public string Libelle { get; set; }

        public int? CaracteristiquePereId { get; set; }

        public int? ModeleCaracteristiqueId { get; set; }

        public virtual ModeleCaracteristiqueOdataDTO ModeleCaracteristique { get; set; }

        public int CategorieId { get; set; }

        public virtual CategorieCaracteristiqueOdataDTO CategorieCaracteristique { get; set; }

        /// <summary>
        /// Decides how ValeurCaracteristiqueOdataDTO.ToString reads and formats a value, so it has
        /// to match which value field is filled.
        /// </summary>
        public TypeValeurCaracteristique TypeValeurCaracteristique { get; set; }

        [Odata("Numéro d'ordre")]
        public short Ordre { get; set; }

        [Odata("Identifiant")]
        public short? Identifiant { get; set; }

        [Odata("Unité")]
        public string Unite { get; set; }

        [Odata("Obligatoire")]
        public bool Obligatoire { get; set; }

        [Odata("Relevé")]
        public bool Releve { get; set; }

        /// <summary>
        /// Actif is a plain bool, so it always has a value, true or false.
        /// </summary>
        [Required]
        [Odata("Actif")]
        public bool Actif { get; set; }
    }
}
