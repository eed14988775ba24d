/*
 * Maps Service to table TiersService: the nature, management mode, quota, rate and right flags are
 * required, each service must point to a NatureService, and activity types are linked
 * many-to-many.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class ServiceMap : DalrozoEntityTypeConfiguration<Service>
    {
        public ServiceMap()
        {
            ToTable("TiersService");
            Property(s => s.TauxHoraire).HasColumnName("taux_horaire").IsRequired();

            Property(t => t.CodeNatureService).HasColumnName("CODE_NATURE_SERVICE").IsRequired();
            // WithMany() gives NatureService no back collection, and CODE_NATURE_SERVICE holds the
            // foreign key.
            HasRequired(t => t.NatureService).WithMany().HasForeignKey(t => t.CodeNatureService);
            Property(t => t.ModeDeGestion).HasColumnName("MODE_DE_GESTION").IsRequired();
            Property(t => t.Quota).HasColumnName("QUOTA").IsRequired();
            Property(t => t.TypeDeQuota).HasColumnName("TYPE_DE_QUOTA").IsRequired();
            Property(t => t.DroitHabillement).HasColumnName("DROIT_HABILLEMENT").IsRequired();
            Property(t => t.DroitOutillage).HasColumnName("DROIT_OUTILLAGE").IsRequired();
            Property(t => t.DroitMateriel).HasColumnName("DROIT_MATERIEL").IsRequired();
            Property(t => t.UpsizeTs).HasColumnName("upsize_ts").IsRequired();

            // The join table Tiers_Type_Activite holds pairs of code_tiers (the Service key) and
            // code_type_activite (the activity type key); when an item is removed from
            // TypesActivite and saved, the matching row is deleted.
            HasMany(s => s.TypesActivite).
            WithMany().
            Map(m => {
                m.MapLeftKey("code_tiers");
                m.MapRightKey("code_type_activite");
                m.ToTable("Tiers_Type_Activite");
            });
        }


    }
}
