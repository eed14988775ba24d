/*
 * Configures storage of OrdreDeReparation entities in table ORV. Scalar properties are renamed to
 * columns, and amounts, state codes and flags are required. The order links to its executing
 * service, vehicle and patrimoine assignment, and optionally to an activity nature, supervising
 * agent and priority. The child collections for agent hours, vehicle hours, miscellaneous supplies
 * and vehicles hold the order's key in their own OrdreDeReparationId column. Attached documents go
 * through the join table ORV_PieceJointe. The constructor also sets the sequence and numbering
 * codes on the base configuration.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.ParcAuto
{
    public class OrdreDeReparationMap : DalrozoEntityTypeConfiguration<OrdreDeReparation>
    {
        public OrdreDeReparationMap()
        {
            ToTable("ORV");
			
			// These two assignments give the base configuration the sequence and numbering codes
			// tied to this entity; how they are used is decided in DalrozoEntityTypeConfiguration.
			CodeSequence = CodeSequence.SequenceOrdreDeReparation;
			CodeNumerotation = CodeNumerotation.Ordre_Reparation_Vehicules;

            Property(orv => orv.Id)
                .HasColumnName("code_OR");

            Property(orv => orv.Objet)
                .HasColumnName("objet_des_reparations")
                .IsRequired()
                .HasMaxLength(100);
            
            Property(orv => orv.Description)
                .HasColumnName("description_des_travaux")
                .HasMaxLength(4000);
            
            Property(orv => orv.EtatDemande)
                .HasColumnName("code_etat_demande")
                .IsRequired();

            // Numero is a required text of at most 20 characters, separate from Id, which is
            // stored in code_OR.
            Property(orv => orv.Numero)
                .HasColumnName("numero_OR")
                .IsRequired()
                .HasMaxLength(20);

            Property(orv => orv.EtatTravaux)
                .HasColumnName("code_etat_travaux")
                .IsRequired();
            
            // Neither programmed date is marked required, so an order may exist without a
            // scheduled start or end.
            Property(orv => orv.DateProgrammee)
                .HasColumnName("date_programmee_debut");

            Property(orv => orv.DateProgrammeeFin)
                .HasColumnName("date_programmee_fin");

            Property(orv => orv.Compteur)
                .HasColumnName("compteur")
                .IsRequired();
        
            Property(orv => orv.ServiceExecutantId)
                .HasColumnName("code_tiers_executant")
                .IsRequired();

            HasRequired(orv => orv.ServiceExecutant)
                .WithMany()
                .HasForeignKey(orv => orv.ServiceExecutantId);

            // VehiculeId is not marked required here, but the HasRequired link below makes the
            // vehicle mandatory for the relationship.
            Property(orv => orv.VehiculeId)
                .HasColumnName("code_pa");

            HasRequired(orv => orv.Vehicule)
                .WithMany()
                .HasForeignKey(orv => orv.VehiculeId);
            
            Property(orv => orv.MontantFournitures)
                .HasColumnName("montant_fournitures")
                .IsRequired();
            
            Property(orv => orv.MontantMainDOeuvre)
                .HasColumnName("montant_main_d_oeuvre")
                .IsRequired();
            
            Property(orv => orv.MontantHeuresVehicule)
                .HasColumnName("montant_heure_vehicule")
                .IsRequired();
            
            Property(orv => orv.NombreDHeures)
                .HasColumnName("nombre_heure")
                .IsRequired();

            Property(orv => orv.NatureActiviteId)
                .HasColumnName("code_nature_activite");
            // HasOptional lets an order exist without an activity nature; MaitreDOeuvre and
            // Priorite follow the same pattern further down.
            HasOptional(orv => orv.NatureActivite)
                .WithMany()
                .HasForeignKey(orv => orv.NatureActiviteId);
            
			Property(orv => orv.PatrimoineAffectationId).HasColumnName("code_paf").IsRequired();
            
			HasRequired(orv => orv.PatrimoineAffectation).WithMany().HasForeignKey(orv => orv.PatrimoineAffectationId);

            Property(orv => orv.MaitreDOeuvreId)
                .HasColumnName("code_tiers_agent");

            HasOptional(orv => orv.MaitreDOeuvre)
                .WithMany()
                .HasForeignKey(orv => orv.MaitreDOeuvreId);
            
            Property(orv => orv.TempsEstime)
                .HasColumnName("temps_estime")
                .IsRequired();
            
            Property(orv => orv.MontantPrestations)
                .HasColumnName("montant_prestations")
                .IsRequired();
            
            Property(orv => orv.DemandeParMessagerie)
                .HasColumnName("demande_par_messagerie")
                .IsRequired();
            
            Property(orv => orv.SuiviDemande)
                .HasColumnName("suivi_demande")
                .IsRequired();
            
            Property(orv => orv.CodeProgrammation)
                .HasColumnName("code_programmation")
                .IsRequired();
            
            Property(orv => orv.DateOR)
                .HasColumnName("date_OR")
                .IsRequired();
            
            Property(orv => orv.DateEntree)
                .HasColumnName("date_entree");

            // The owner and service tiers codes, and TiersContactId further down, are plain
            // columns with no navigation, so the matching tiers must be fetched by key.
            Property(orv => orv.CodeTiersProprietaireDuPatrimoine)
                .HasColumnName("code_tiers_prop_pa");

            Property(orv => orv.CodeTiersServiceDuPatrimoine)
                .HasColumnName("code_tiers_serv_pa");
            
            Property(orv => orv.fVehDispo)
                .HasColumnName("fvehdispo")
                .IsRequired();
                
            // WithOptional leaves each child's OrdreDeReparationId optional, so hour and supply
            // rows may exist without an order. Of the four collections, only agent hours and
            // supplies get a navigation back to the order.
            HasMany(orv => orv.HeuresAgent)
                .WithOptional(ha => ha.OrdreDeReparation)
                .HasForeignKey(ha => ha.OrdreDeReparationId);
            
            HasMany(orv => orv.HeuresVehicule)
                .WithOptional()
                .HasForeignKey(hv => hv.OrdreDeReparationId);
            
            HasMany(orv => orv.DiversFournitures)
                .WithOptional(df => df.OrdreDeReparation)
                .HasForeignKey(df => df.OrdreDeReparationId);

            // Vehicules lists entries that point back to this order through their own
            // OrdreDeReparationId, distinct from the single Vehicule linked via code_pa.
            HasMany(orv => orv.Vehicules)
                .WithOptional()
                .HasForeignKey(ipa => ipa.OrdreDeReparationId);
            
            // Attached documents form a many-to-many link: each ORV_PieceJointe row pairs an order
            // key in code_OR with a document key in code_pj, and documents expose no collection of
            // orders.
            HasMany(orv => orv.PiecesJointes)
                .WithMany()
                .Map(m =>
                {
                    m.MapLeftKey("code_OR");
                    m.MapRightKey("code_pj");
                    m.ToTable("ORV_PieceJointe");
                });

            Property(orv => orv.PrioriteId)
                .HasColumnName("code_priorite");

            HasOptional(ur => ur.Priorite)
                .WithMany()
                .HasForeignKey(i => i.PrioriteId);

            Property(orv => orv.TiersContactId)
                .HasColumnName("code_tiers_contact");
        }
    }
}
