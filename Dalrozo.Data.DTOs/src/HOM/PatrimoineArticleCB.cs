/*
 * Article record mapped from PatrimoineArticle, with two patrimony numbers, an article id, an
 * optional state and the current assignment label.
 */
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using Dalrozo.Data.Models.HOM;

namespace Dalrozo.Data.DTOs.HOM
{
    [AutoMapper(typeof(PatrimoineArticle))]
    public class PatrimoineArticleCB : DTO
    {
        public string NumeroPatrimoine1 { get; set; }
        public string NumeroPatrimoine2 { get; set; }
        public int ArticleId { get; set; }
        public int? EtatPatrimoineId { get; set; }
        /// <summary>
        /// Under validation, labels longer than 100 characters fail.
        /// </summary>
        [StringLength(100)]
        public string LibelleAffectationCourante { get; set; }
    }
}
