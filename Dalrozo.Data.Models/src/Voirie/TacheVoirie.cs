/*
 * A Tache whose TypeTache is always Voirie, fixed by a getter-only override.
 */
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Models.Voirie
{
    public class TacheVoirie : Tache
    {

        public override TypeTache TypeTache
        {
            get { return TypeTache.Voirie; }
        }
    }
}
