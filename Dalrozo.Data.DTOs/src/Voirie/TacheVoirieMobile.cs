/*
 * Voirie task whose TypeTache getter ignores any stored value and returns TypeTache.Voirie for
 * every instance.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Voirie;

namespace Dalrozo.Data.DTOs.Voirie
{
    [AutoMapper(typeof(TacheVoirie))]
    public class TacheVoirieMobile : TacheMobile
    {
        override public TypeTache TypeTache
        {
            get => TypeTache.Voirie;
        }
    }
}
