/*
 * Maps recurrence settings onto the Periodicite table by giving every property its own column
 * name: type, day of month, value, date range, one flag per weekday and a label. It declares no
 * relationships.
 */
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class PeriodiciteMap : DalrozoEntityTypeConfiguration<Periodicite>
    {
        public PeriodiciteMap()
        {
            ToTable("Periodicite");

            Property(p => p.Id).HasColumnName("code_periodicite");
            Property(p => p.TypePeriodicite).HasColumnName("code_type_periodicite");
            Property(p => p.JourDuMois).HasColumnName("jourdumois");
            // Valeur is stored in the column named periodicite; without this call EF would expect
            // a column named Valeur.
            Property(p => p.Valeur).HasColumnName("periodicite");
            Property(p => p.DateDebut).HasColumnName("date_debut");
            Property(p => p.DateFin).HasColumnName("date_fin");
            // Each of the seven weekday properties maps to its own column, from Lundi to flundi
            // through Dimanche to fdimanche.
            Property(p => p.Lundi).HasColumnName("flundi");
            Property(p => p.Mardi).HasColumnName("fmardi");
            Property(p => p.Mercredi).HasColumnName("fmercredi");
            Property(p => p.Jeudi).HasColumnName("fjeudi");
            Property(p => p.Vendredi).HasColumnName("fvendredi");
            Property(p => p.Samedi).HasColumnName("fsamedi");
            Property(p => p.Dimanche).HasColumnName("fdimanche");
            Property(p => p.Libelle).HasColumnName("libelle");
        }
    }
}
