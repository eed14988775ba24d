/*
 * Activity-nature reference mapped from NatureActivite, exposing Libelle, LibelleComplet and
 * Numero beside the inherited Id.
 */
using Dalrozo.Data.DTOs;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.References
{
    [AutoMapper(typeof(NatureActivite))]
    public class NatureActiviteDTO : DTO
    {
        public string Libelle { get; set; }
        public string LibelleComplet { get; set; }
        public string Numero { get; set; }
    }
}
