/*
 * Mobile consumption breakdown for a reading, with optional reading and consumption-type ids and a
 * final index.
 */
using AutoMapper;
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.DTOs.Converters.Fluides;


namespace Dalrozo.Data.DTOs.Fluides
{
    public class FFVentilConsoMobile : DTO
    {
        public int? FFReleveId { get; set; }
        public int? FFConsommationTypeId { get; set; }
        /// <summary>
        /// Required on a string rejects null and, by default, empty strings. The length is capped
        /// at 50.
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string LibelleTypeConso { get; set; }
        [Required]
        public decimal IndexFin { get; set; }
    }
}
