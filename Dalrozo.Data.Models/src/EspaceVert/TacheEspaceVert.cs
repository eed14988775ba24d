using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Models.EspaceVert
{
    /// <summary>
    /// Green-space task; the type is fixed by the class, not stored per instance.
    /// </summary>
    public class TacheEspaceVert : Tache
    {
        public override TypeTache TypeTache => TypeTache.EspaceVert;
    }
}
