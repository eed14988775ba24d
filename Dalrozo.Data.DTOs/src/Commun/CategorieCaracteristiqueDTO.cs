/*
 * A labelled category holding a collection of ValeurCaracteristiqueDTO entries. No mapping
 * attribute is attached here.
 */
using System.Collections.Generic;
using AutoMapper;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Commun
{
    public class CategorieCaracteristiqueDTO : DTO
    {
        public string Libelle { get; set; }
        public virtual ICollection<ValeurCaracteristiqueDTO> ValeursCaracteristiques { get; set; }
    }
}
