/*
 * Address reduced to its summary text, mapped from Adresse.
 */
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.DTOs.References
{
    [AutoMapper(typeof(Adresse))]
    public class AdresseDTO : DTO
    {
        public string AdresseResume { get; set; }
    }
}
