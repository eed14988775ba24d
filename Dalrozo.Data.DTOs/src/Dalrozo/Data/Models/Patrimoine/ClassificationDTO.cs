/*
 * Classification DTO with parent and first-classification ids, both nullable. Required is set on
 * MasqTypePatrimoine and TypeClassification.
 */
using Dalrozo.Data.DTOs;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Patrimoine
{
    [AutoMapper(typeof(Classification))]
    public class ClassificationDTO : DTO
    {
        public string Libelle { get; set; }
        public int? ClassificationPereId { get; set; }
        public int? PremiereClassificationId { get; set; }

        [Required]
        public int MasqTypePatrimoine { get; set; }

        [Required]
        public virtual TypeClassification TypeClassification { get; set; }

        public string Numero { get; set; }
    }
}
