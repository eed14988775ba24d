/*
 * Compact ModeleControle view holding only Libelle beside the inherited Id.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(ModeleControle))]
    public class ModeleControleCB : DTO
    {
        public string Libelle { get; set; }
    }
}
