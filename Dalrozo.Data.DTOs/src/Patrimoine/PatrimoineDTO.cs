/*
 * Tree-shaped asset view built through IPatrimoineDTOConverter: Children nests PatrimoineDTO
 * instances and ParentId points up. Addresses and characteristic categories are nested lists,
 * while Quartier, Secteur and NaturePatrimoine travel as plain strings.
 */
using System.Collections.Generic;
using Dalrozo.Data.DTOs.References;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Models.Patrimoine.Patrimoine))]
    [AutoMapperTypeConverter(typeof(IPatrimoineDTOConverter))]
    public class PatrimoineDTO : DTO
    {
        public string Text { get; set; }
        public string CompleteText { get; set; }
        /// <summary>
        /// An int here, whereas PatrimoineCB uses the TypePatrimoine enum.
        /// </summary>
        public int TypePatrimoine { get; set; }
        public ICollection<AdresseDTO> Adresses { get; set; }
        public ICollection<CategorieCaracteristiqueDTO> CategoriesCaracteristiques { get; set; }
        public ICollection<PatrimoineDTO> Children { get; set; }
        public int? ParentId { get; set; }
        public string Quartier { get; set; }
        public string Secteur { get; set; }
        public string NaturePatrimoine { get; set; }
    }
}
