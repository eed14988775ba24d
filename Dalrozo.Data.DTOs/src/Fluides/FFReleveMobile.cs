/*
 * Mobile reading record whose fields are checked by data annotations.
 */
using System;
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using Dalrozo.Data.DTOs.Converters.Fluides;

namespace Dalrozo.Data.DTOs.Fluides
{
    public class FFReleveMobile : NumberDTO
    {
        [Required]
        public int PDCPatrimoineId { get; set; }
        [Required]
        public DateTime DateReleve { get; set; }
        /// <summary>
        /// Under validation, a Contact over 50 characters or Observations over 4000 fails.
        /// </summary>
        [MaxLength(50)]
        public string Contact { get; set; }
        [MaxLength(4000)]
        public string Observations { get; set; }

    }
}
