/*
 * Abstract equipment asset adding coordinates, characteristics, addresses and observations to
 * PatrimoineMobile, with resolver types on three of them. KnownType lists its three subclasses so
 * DataContractSerializer accepts them where EquipementMobile is declared. Its AutoMapper attribute
 * replaces the inherited Patrimoine source type, since only one is allowed per class.
 */
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.DTOs.References;
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [KnownType(typeof(BatimentMobile))]
    [KnownType(typeof(EspaceVertMobile))]
    [KnownType(typeof(VoirieMobile))]
    [AutoMapper(typeof(PatrimoineEquipement))]
    public abstract class EquipementMobile : PatrimoineMobile
    {
       
        [AutoMapperValueResolver(typeof(ILatitudeValueResolver))]
        public decimal? Latitude { get; set; }

        [AutoMapperValueResolver(typeof(ILongitudeValueResolver))]
        public decimal? Longitude { get; set; }

        public ICollection<EquipementValeurCaracteristiqueMobile> Caracteristiques { get; set; }

        [AutoMapperValueResolver(typeof(IEquipementMobileAdressesValueResolver))]
        public ICollection<AdresseMobile> Adresses { get; set; }

        public string Observations { get; set; }

    }
}
