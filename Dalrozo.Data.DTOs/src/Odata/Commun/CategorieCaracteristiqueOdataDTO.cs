/*
 * Groups characteristics under a labelled category that carries TypeTiers, TypePatrimoine and
 * CategorieCaracteristiqueTypeAutre values, plus an ordering position and an active flag.
 */
using System.ComponentModel.DataAnnotations;

using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(CategorieCaracteristique))]
    public class CategorieCaracteristiqueOdataDTO : DTO
    {
        [Odata("Libellé")]
        public string Libelle { get; set; }

        public TypeTiers TypeTiers { get; set; }

        public TypePatrimoine TypePatrimoine { get; set; }

        public CategorieCaracteristiqueTypeAutre TypeAutre { get; set; }

        [Required]
        [Odata("Ordre")]
        public short Ordre { get; set; }

        [Required]
        [Odata("Actif")]
        public bool Actif { get; set; }
    }
}
