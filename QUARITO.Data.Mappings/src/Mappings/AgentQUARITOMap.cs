using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Interfaces.QUARITO;

namespace QUARITO.Data.Mappings
{
    /// <summary>
    /// Agents of the HR referential, one row per assignment.
    /// </summary>
    public class AgentQUARITOMap : EntityTypeConfiguration<AgentQUARITO>
    {
        public AgentQUARITOMap()
        {
            ToTable("AGENT");
            // An agent appears once per unit (the synchronisation counts its rows by Id), so the
            // unit is part of the key: with the Id alone, the context would return the first row
            // for each of them. An agent without unit has an empty CD_ORGA, not a null one.
            HasKey(a => new { a.Id, a.CodeServicePere });
            Property(a => a.Id).HasColumnName("CD_AGENT").HasMaxLength(30);
            Property(a => a.CodeServicePere).HasColumnName("CD_ORGA").HasMaxLength(30);
            Property(a => a.NomAgent).HasColumnName("NOM").HasMaxLength(255);
            // The synchronisation cuts the first name to 50 characters itself.
            Property(a => a.PrenomAgent).HasColumnName("PRENOM").HasMaxLength(255);
            Property(a => a.LibelleCivilite).HasColumnName("LB_CIVILITE").HasMaxLength(50);
            Property(a => a.LibelleQualification).HasColumnName("LB_QUALIFICATION").HasMaxLength(255);
        }
    }
}
