/*
 * Extends TiersOdataDTO with a service's hourly rate, management mode, quota settings, allowances
 * and activity types. Its nature is present both as the numeric CodeNatureService and as the
 * NatureService navigation object. TypesActivite has no initializer, so it stays null until it is
 * set.
 */
using Dalrozo.Data.DTOs.Odata.Reference;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Odata.Ressources
{
    [AutoMapper(typeof(Service))]
    public class ServiceOdataDTO : TiersOdataDTO
    {
        public virtual ICollection<TypeActiviteOdataDTO> TypesActivite { get; set; }
        public decimal TauxHoraire { get; set; }
        public int CodeNatureService { get; set; }
        public short ModeDeGestion { get; set; }
        public decimal Quota { get; set; }
        public short TypeDeQuota { get; set; }
        public decimal DroitHabillement { get; set; }
        public decimal DroitOutillage { get; set; }
        public decimal DroitMateriel { get; set; }
        public DateTime UpsizeTs { get; set; }
        public virtual NatureServiceOdataDTO NatureService { get; set; }
    }
}
