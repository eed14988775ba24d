/*
 * A Tache whose TypeTache is always fixed to TypeTache.Batiment.
 */
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Models.Batiment;

public class TacheBatiment : Tache
{
    public override TypeTache TypeTache => TypeTache.Batiment;

}
