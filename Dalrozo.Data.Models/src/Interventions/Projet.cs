using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Models.Interventions
{
    /// <summary>
    /// Project that requests can be grouped under.
    /// </summary>
    public class Projet : NumberEntity
    {
        public string Libelle { get; set; }

        public EtatTravaux EtatTravaux { get; set; }
    }
}
