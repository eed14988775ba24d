/*
 * Address mapped from Adresse with summary, Adresse1, CodePostal and Ville, where AdresseDTO keeps
 * only the summary.
 */
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.DTOs.References
{
    [AutoMapper(typeof(Adresse))]
    public class AdresseMobile : DTO
    {
        public string AdresseResume { get; set; }
        public string Adresse1 { get; set; }
        public string CodePostal { get; set; }
        public string Ville { get; set; }
    }
}
