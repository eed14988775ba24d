namespace Dalrozo.Data.Models.Interfaces.QUARITO
{
    /// <summary>
    /// Agent of the QUARITO HR referential (read-only), one row per assignment: the same Id may
    /// appear with several CodeServicePere (the Id of a ServiceQUARITO).
    /// </summary>
    public class AgentQUARITO
    {
        public string Id { get; set; }

        public string CodeServicePere { get; set; }

        public string NomAgent { get; set; }

        public string PrenomAgent { get; set; }

        public string LibelleCivilite { get; set; }

        public string LibelleQualification { get; set; }
    }
}
