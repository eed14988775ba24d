/*
 * Control state reference: the inherited Id and TimeStamp plus a Libelle.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(EtatControle))]
    public class EtatControleDTO : DTO
    {
        public string Libelle { get; set; }
    }
}
