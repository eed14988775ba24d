/*
 * Links a third party to a RoleId from a required start date to an optional end date, with
 * optional ids of a patrimoine, a controle or a patrimoine list.
 */
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using Newtonsoft.Json;
using System;

namespace Dalrozo.Data.DTOs.Odata.Ressources
{
    [AutoMapper(typeof(BonsRoleTiers))]
    public class BonsRoleTiersOdataDTO : DTO
    {
        public RoleId RoleId { get; set; }

        public int? TiersId { get; set; }
        /// <summary>
        /// Only TiersId is sent: the navigation is skipped by AutoMapper and omitted from JSON.
        /// </summary>
        [JsonIgnore]
        [IgnoreMap]
        public virtual TiersOdataDTO Tiers { get; set; }

        public DateTime DateDeDebut { get; set; }
        public DateTime? DateDeFin { get; set; }
        public string Commentaire { get; set; }
        
        public int? PatrimoineId { get; set; }

        public int? ControleId { get; set; }
        
        public int? ListePatrimoineId { get; set; }
    }
}
