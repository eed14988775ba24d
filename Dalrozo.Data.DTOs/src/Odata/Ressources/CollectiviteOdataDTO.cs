/*
 * Extends TiersOdataDTO with the SIREN, SIRET and treasury numbers of a Collectivite, all held as
 * strings, plus UpsizeTs.
 */
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using System;

namespace Dalrozo.Data.DTOs.Odata.Ressources
{
    [AutoMapper(typeof(Collectivite))]
    public class CollectiviteOdataDTO : TiersOdataDTO
    {
        public string NumeroSiren { get; set; }
        public string NumeroTresorerie { get; set; }
        public string NumeroSiret { get; set; }
        public DateTime UpsizeTs { get; set; }
    }
}
