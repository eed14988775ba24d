/*
 * Maps the HeureVehicule entity onto the Heure_Vehicule table in the same way as HeureAgentMap.
 * Hours, kilometres and cost rates are stored as columns. Work order, repair order and task are
 * optional links, and the vehicle is a required link. Unlike the agent mapping, the total amount
 * is persisted in its own column.
 */
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class HeureVehiculeMap : DalrozoEntityTypeConfiguration<HeureVehicule>
    {
        public HeureVehiculeMap() : base()
        {
            this.ToTable("Heure_Vehicule");

            this.CodeSequence = Models.Configuration.CodeSequence.HeureVehicule;

            this.Property(hv => hv.Id).HasColumnName("code_heure_vehicule");
            // VehiculeId is stored in code_pa, the same column name
            // InterventionControlePointAVerifierMap uses for PatrimoineId.
            this.Property(hv => hv.VehiculeId).HasColumnName("code_pa").IsRequired();
            this.Property(hv => hv.DateRealisation).HasColumnName("date_realisation").IsRequired();
            this.Property(hv => hv.NbHeures).HasColumnName("nb_heure_dec").IsRequired();
            this.Property(hv => hv.NbKm).HasColumnName("nombre_km").IsRequired();
            this.Property(hv => hv.NbKmSupplementaires).HasColumnName("nombre_km_supp").IsRequired();
            this.Property(hv => hv.CoutHoraire).HasColumnName("cout_horaire").IsRequired();
            this.Property(hv => hv.CoutKmNormal).HasColumnName("cout_km_norm").IsRequired();
            this.Property(hv => hv.CoutKmSupplementaire).HasColumnName("cout_km_supp").IsRequired();
            this.Property(hv => hv.CoutForfaitaire).HasColumnName("cout_forfaitaire").IsRequired();
            this.Property(hv => hv.Facturable).HasColumnName("facturable").IsRequired();
            // The hourly, per-km, extra-km and flat costs and the calculation mode are only stored
            // here; nothing in this mapping derives MontantTotal from them.
            this.Property(hv => hv.TypeCoutUtilisationVehicule).HasColumnName("code_mode_calcul_cout").IsRequired();

            //Planification
            this.Property(hv => hv.NbHeuresPlanifiees).HasColumnName("nb_heure_dec_plan").IsRequired();

            //Le bon de travaux est facultatif
            //Cela dépend du mode de comptabilisation choisi par le client
            this.Property(hv => hv.BonDeTravauxId).HasColumnName("code_bon_de_travaux");
            this.HasOptional(hv => hv.BonDeTravaux).WithMany().HasForeignKey(hv => hv.BonDeTravauxId);

            //A priori, on n'a pas besoin de l'ordre de réparation, mais il est intégré au cas où
            this.Property(hv => hv.OrdreDeReparationId).HasColumnName("code_OR");
            this.HasOptional(hv => hv.OrdreDeReparation).WithMany().HasForeignKey(hv => hv.OrdreDeReparationId);

            this.Property(hv => hv.TacheId).HasColumnName("code_tache");
            this.HasOptional(hv => hv.Tache).WithMany().HasForeignKey(hv => hv.TacheId);

            // EtatHeureVehicule and NombreForfaits carry no IsRequired, unlike etat_heure_agent in
            // the agent mapping.
            this.Property(hv => hv.EtatHeureVehicule).HasColumnName("etat_heure_vehicule");

            //Cout de l'heure
            this.Property(hv => hv.MontantTotal).HasColumnName("cout_vehicule");

            this.Property(hv => hv.NombreForfaits).HasColumnName("nombre_forfait");

            // The required Vehicule link uses VehiculeId, and WithMany() adds no collection of
            // hours on the vehicle side.
            this.HasRequired(hv => hv.Vehicule).WithMany().HasForeignKey(hv => hv.VehiculeId);
        }
    }
}
