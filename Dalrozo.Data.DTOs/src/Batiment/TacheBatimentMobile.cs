/*
 * Mobile form of TacheBatiment, mapped through the attribute, whose only addition fixes TypeTache
 * to Batiment.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Batiment;
using Dalrozo.Data.Models.Interventions;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Batiment
{
    [AutoMapper(typeof(TacheBatiment))]
    public class TacheBatimentMobile : TacheMobile
    {
        /// <summary>
        /// Getter-only override, so every instance reports Batiment.
        /// </summary>
        public override TypeTache TypeTache => TypeTache.Batiment;
    }
}
