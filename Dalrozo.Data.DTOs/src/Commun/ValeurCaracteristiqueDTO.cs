/*
 * Display form of a characteristic value: the characteristic's id and label, with the value and
 * its unit held as strings.
 */
using AutoMapper;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Commun
{
    public class ValeurCaracteristiqueDTO : DTO
    {
        public int CaracteristiqueId { get; set; }
        public string LibelleCaracteristique { get; set; }
        public string Valeur { get; set; }
        public string Unite { get; set; }
    }
}
