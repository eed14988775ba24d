/*
 * Exposes only the label of a characteristic template, paired with the ModeleCaracteristique model
 * by the AutoMapper attribute.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Commun;
using AutoMapper;
using Newtonsoft.Json;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(Dalrozo.Data.Models.Commun.ModeleCaracteristique))]
    public class ModeleCaracteristiqueOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        [Odata("Libellé")]
        public string Libelle { get; set; }
    }
}
