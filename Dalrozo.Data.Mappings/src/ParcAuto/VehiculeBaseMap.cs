/*
 * Maps VehiculeBase to table PatrimoineVehicule. It stores the usage-cost settings (hourly, normal
 * and extra per-kilometre, flat), the last recorded counter readings and the calculation unit. It
 * also maps two flag columns and the vehicle's collection of characteristics.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.ParcAuto
{
    public class VehiculeBaseMap : DalrozoEntityTypeConfiguration<VehiculeBase>
    {
        public VehiculeBaseMap()
        {
            ToTable("PatrimoineVehicule");
            
            // UtilitaireShort and ORVShort carry the stored futilitaire and forv values;
            // Utilitaire and ORV are ignored at the end, so only the Short properties reach the
            // database.
            Property(v => v.UtilitaireShort)
                .HasColumnName("futilitaire");

            Property(v => v.TypeCoutUtilisation)
                .HasColumnName("ftypeCoutDef_utilitaire")
                .IsRequired();

            Property(v => v.CoutHoraire)
                .HasColumnName("cout_horaire_utilitaire");

            Property(v => v.CoutKilometriqueNormal)
                .HasColumnName("cout_km_norm_utilitaire");

            Property(v => v.CoutKilometriqueSupplementaire)
                .HasColumnName("cout_km_supp_utilitaire");

            Property(v => v.CoutForfaitaire)
                .HasColumnName("cout_forfaitaire_utilitaire");
            Property(v => v.CompteurDerniereIntervention)
                .HasColumnName("compteur_derniere_intervention");

            Property(v => v.CompteurDernierePriseDeCarburant)
                .HasColumnName("compteur_derniere_prise_carb");

            Property(v => v.CompteurDerniereUtilisation)
                .HasColumnName("compteur_derniere_utilisation");

            Property(v => v.UniteDeCalcul)
                .HasColumnName("unite_de_calcul");

            Property(v => v.ORVShort)
                .HasColumnName("forv");
                
            // WithRequired means each characteristic row must belong to a vehicle through its
            // PatrimoineId, and characteristics have no navigation back.
            HasMany(v => v.Caracteristiques)
                .WithRequired()
                .HasForeignKey(evc => evc.PatrimoineId);

            Ignore(v => v.Utilitaire);
            Ignore(v => v.ORV);
        }
    }
}
