namespace Dalrozo.Data.Models.Interventions
{
    /// <summary>
    /// Subject that can be picked for a request.
    /// </summary>
    public class ObjetIntervention : Entity
    {
        public string Libelle { get; set; }
    }
}
