/*
 * Maps the HeureAgent entity onto the Heure_Agent table with the Entity Framework fluent API,
 * pairing each property with a column and marking which ones must hold a value. Hours, rates,
 * expenses and planning figures are stored as plain columns. Agent, service, work order, repair
 * order, task, HeureSupplementaire, hour type and expense type are declared as relationships.
 */
using System.Linq.Expressions;
using Dalrozo.Data.Models.Interventions;

using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class HeureAgentMap : DalrozoEntityTypeConfiguration<HeureAgent>
    {
        public HeureAgentMap() : base()
        {
            this.ToTable("Heure_Agent");
            // Assigns the HeureAgent member of CodeSequence; the vehicle and control mappings set
            // their own member the same way, while ProjetMap sets none.
            this.CodeSequence = Models.Configuration.CodeSequence.HeureAgent;

            this.Property(ha => ha.Id).HasColumnName("code_heure_agent");
            this.Property(ha => ha.AgentId).HasColumnName("code_tiers_agent");
            this.Property(ha => ha.ServiceId).HasColumnName("code_tiers_service").IsRequired();
            this.Property(ha => ha.HeureSupplementaireId).HasColumnName("code_heure_supp");
            this.Property(ha => ha.DateRealisation).HasColumnName("date_realisation").IsRequired();
            this.Property(ha => ha.NbHeures).HasColumnName("nb_heure_dec").IsRequired();
            this.Property(ha => ha.TauxHoraire).HasColumnName("taux_horaire").IsRequired();
            this.Property(ha => ha.TauxHeuresSupplementaires).HasColumnName("taux_heures_supplementaires").IsRequired();
            this.Property(ha => ha.Facturable).HasColumnName("facturable").IsRequired();

            //Planification
            this.Property(ha => ha.NbHeuresPlanifiees).HasColumnName("nb_heure_dec_plan").IsRequired();
            this.Property(ha => ha.TypeMainDOeuvre).HasColumnName("code_type_MO").IsRequired();
            this.Property(ha => ha.TauxFrais).HasColumnName("taux_frais").IsRequired();
            this.Property(ha => ha.NbFrais).HasColumnName("nb_frais").IsRequired();

            this.Property(ha => ha.Etat).HasColumnName("etat_heure_agent").IsRequired();

            
            //Le bon de travaux est facultatif
            //Cela dépend du mode de comptabilisation choisi par le client
            this.Property(ha => ha.BonDeTravauxId).HasColumnName("code_bon_de_travaux");
            // WithMany() with no argument gives BonDeTravaux no collection of agent hours, so the
            // link is navigable only from this side, and a null BonDeTravauxId leaves the hour
            // unattached.
            this.HasOptional(ha => ha.BonDeTravaux).WithMany().HasForeignKey(ha => ha.BonDeTravauxId);

            //A priori, on n'a pas besoin de l'ordre de réparation, mais il est intégré au cas où
            this.Property(ha => ha.OrdreDeReparationId).HasColumnName("code_or");
            this.HasOptional(ha => ha.OrdreDeReparation).WithMany().HasForeignKey(ha => ha.OrdreDeReparationId);

            this.Property(hm => hm.TacheId).HasColumnName("code_tache");
           

            // QualificationId and TypeActiviteId are optional columns with no navigation
            // configured in this mapping, so they are read and written only as raw identifiers.
            this.Property(hm => hm.QualificationId).HasColumnName("code_qualification").IsOptional();
            this.Property(hm => hm.LibelleTravaux).HasColumnName("libelle").IsOptional();
            this.Property(hm => hm.TypeActiviteId).HasColumnName("code_type_activite").IsOptional();
             this.HasOptional(ha => ha.Tache).WithMany().HasForeignKey(ha => ha.TacheId);

            // Agent and Service are the only required links here, so each saved hour must point to
            // both.
            this.HasRequired(ha => ha.Agent).WithMany().HasForeignKey(ha => ha.AgentId);

            this.HasRequired(ha => ha.Service).WithMany().HasForeignKey(ha => ha.ServiceId);

            this.HasOptional(ha => ha.HeureSupplementaire).WithMany().HasForeignKey(ha => ha.HeureSupplementaireId);




            this.Property(hm => hm.TypeHeureId).HasColumnName("code_type_heure").IsOptional();
            this.HasOptional(hm => hm.TypeHeure).WithMany().HasForeignKey(hm => hm.TypeHeureId);

            this.Property(hm => hm.TypeFraisId).HasColumnName("code_typefrais").IsOptional();
            this.HasOptional(hm => hm.TypeFrais).WithMany().HasForeignKey(hm => hm.TypeFraisId);

            // MontantTotal has no column in Heure_Agent, so EF neither reads nor writes it,
            // whereas HeureVehiculeMap stores its MontantTotal in cout_vehicule.
            this.Ignore(ha => ha.MontantTotal);
        }
    }
}
