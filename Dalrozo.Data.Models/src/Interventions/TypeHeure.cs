namespace Dalrozo.Data.Models.Interventions
{
    /// <summary>
    /// Hour type of an agent's hour entry.
    /// </summary>
    public class TypeHeure : Entity
    {
        public string Libelle { get; set; }
    }
}
