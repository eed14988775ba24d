/*
 * Reduced view of Tiers holding Type, Nom, Prenom and Numero beside the inherited Id and
 * TimeStamp.
 */
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.DTOs;
using System;

namespace Dalrozo.Data.Models.Ressources
{
    [AutoMapper(typeof(Tiers))]
    public class TiersSimple : DTO
    {
        public TypeTiers Type { get; set; }

        public string Nom { get; set; }

        public string Prenom { get; set; }

        public string Numero { get; set; }
    }
}
