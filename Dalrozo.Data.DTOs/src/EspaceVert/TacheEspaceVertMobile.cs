/*
 * Mobile form of TacheEspaceVert, mapped through the attribute, whose only addition fixes
 * TypeTache to EspaceVert.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.EspaceVert;
using Dalrozo.Data.Models.Interventions;
using AutoMapper;

namespace Dalrozo.Data.DTOs.EspaceVert
{
    [AutoMapper(typeof(TacheEspaceVert))]
    public class TacheEspaceVertMobile : TacheMobile
    {
        /// <summary>
        /// Getter-only override, so every instance reports EspaceVert.
        /// </summary>
        public override TypeTache TypeTache { get { return TypeTache.EspaceVert; } }
    }
}
