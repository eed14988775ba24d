/*
 * Configures how the Intervention entity is stored in the Intervention table: column names, length
 * limits and which columns are NOT NULL. It also links an intervention to its requesting and
 * managing third parties, its activity nature, priority and project, the equipment rows attached
 * to it, and its attached files. Most lookups are written as a pair of lines, the scalar key
 * property and then the navigation that uses it, so the key gets an explicit column name rather
 * than a conventional one. CodeNumerotation and CodeSequence are handed to the shared
 * DalrozoEntityTypeConfiguration base.
 */
using System.Data.Entity.ModelConfiguration.Conventions;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class InterventionMap : DalrozoEntityTypeConfiguration<Intervention>
    {
        public InterventionMap()
        {
            this.ToTable("Intervention");
            this.CodeNumerotation = CodeNumerotation.Interventions;
            this.CodeSequence = CodeSequence.Intervention;

            this.Property(i => i.Id).HasColumnName("code_intervention");
            // Objet and Numero are required and capped at 100 and 20 characters, so a longer or
            // missing value is rejected on save rather than truncated.
            this.Property(i => i.Objet).HasColumnName("objet_de_l_intervention").HasMaxLength(100).IsRequired();
            this.Property(i => i.Numero).HasColumnName("numero_d_intervention").HasMaxLength(20).IsRequired();
            this.Property(i => i.Description).HasColumnName("description_des_travaux").HasMaxLength(4000);
            this.Property(i => i.Lieu).HasColumnName("lieu_d_intervention").HasMaxLength(255);
            // EquipementId is a plain column with no relationship configured here, unlike the
            // Equipements collection further down.
            this.Property(i => i.EquipementId).HasColumnName("code_pa");
            this.Property(i => i.TypePatrimoine).HasColumnName("code_type_patrimoine");
            this.Property(i => i.NombreDEquipements).HasColumnName("nb_equipement").IsRequired();
            this.Property(i => i.DateDeLaDemande).HasColumnName("date_de_demande").IsRequired();
            this.Property(i => i.EtatTravaux).HasColumnName("code_etat_travaux").IsRequired();
            this.Property(i => i.EtatDemande).HasColumnName("code_etat_demande").IsRequired();

            this.Property(i => i.TiersDemandeurId).HasColumnName("code_tiers_demandeur").IsRequired();
            // The requester is mandatory: an intervention cannot be saved without a
            // TiersDemandeurId. WithMany() leaves the third party without a collection of its
            // interventions.
            this.HasRequired(i => i.TiersDemandeur).WithMany().HasForeignKey(i => i.TiersDemandeurId);

            this.Property(i => i.TiersGestionnaireId).HasColumnName("code_tiers_gestionnaire");
            // The manager, activity nature, priority and project are optional links, so their key
            // columns are nullable and may be left empty.
            this.HasOptional(i => i.TiersGestionnaire).WithMany().HasForeignKey(i => i.TiersGestionnaireId);

            this.Property(i => i.NatureActiviteId).HasColumnName("code_nature_activite");
            this.HasOptional(i => i.NatureActivite).WithMany().HasForeignKey(i => i.NatureActiviteId);

            this.Property(i => i.EtatDevis).HasColumnName("etat_devis").IsRequired();
            this.Property(i => i.InterventionPermanente).HasColumnName("intervention_permanente").IsRequired();
            // Both the estimated amounts and the actual amounts below are NOT NULL, so every cost
            // heading needs a value in both sets, even when it is zero.
            this.Property(i => i.MontantEstimeFournitures).HasColumnName("montant_estime_fournitures").IsRequired();
            this.Property(i => i.MontantEstimeMainDOeuvre).HasColumnName("montant_estime_main_d_oeuvre").IsRequired();
            this.Property(i => i.MontantEstimeHeuresVehicule).HasColumnName("montant_estime_heure_vehicule").IsRequired();
            this.Property(i => i.MontantEstimePrets).HasColumnName("montant_estime_pret").IsRequired();
            this.Property(i => i.MontantEstimePrestations).HasColumnName("montant_estime_prestations").IsRequired();

            this.Property(i => i.MontantFournitures).HasColumnName("montant_fournitures").IsRequired();
            this.Property(i => i.MontantMainDOeuvre).HasColumnName("montant_main_d_oeuvre").IsRequired();
            this.Property(i => i.MontantHeuresVehicule).HasColumnName("montant_heure_vehicule").IsRequired();
            this.Property(i => i.MontantPrets).HasColumnName("montant_pret").IsRequired();
            this.Property(i => i.MontantPrestations).HasColumnName("montant_prestations").IsRequired();
            this.Property(i => i.DemandeParMessagerie).HasColumnName("demande_par_messagerie").IsRequired();
            this.Property(i => i.SuiviDemande).HasColumnName("suivi_demande").IsRequired();
            this.Property(i => i.EditerAccuseReception).HasColumnName("editer_accuse_reception").IsRequired();
            this.Property(i => i.TravauxImperatifs).HasColumnName("travaux_imperatifs").IsRequired();
            this.Property(i => i.CommentaireDecision).HasColumnName("commentaire_decision").HasMaxLength(200);
            this.Property(i => i.DateDeLaDecision).HasColumnName("date_de_decision");
            this.Property(i => i.CoordonneeX).HasColumnName("coordonnee_x");
            this.Property(i => i.CoordonneeY).HasColumnName("coordonnee_y");
            this.Property(i => i.NombreDHeures).HasColumnName("nombre_d_heures");

            this.Property(i => i.PrioriteId).HasColumnName("code_priorite");
            this.HasOptional(i => i.Priorite).WithMany().HasForeignKey(i => i.PrioriteId);

            this.Property(i => i.ProjetId).HasColumnName("code_projet");
            this.HasOptional(i => i.Projet).WithMany().HasForeignKey(i => i.ProjetId);


            this.Property(i => i.Demandeur)
                .HasColumnName("demandeur")
                .HasMaxLength(50);

            // Equipements are InterventionPatrimoine rows whose InterventionId, the
            // code_intervention column of Intervention_Patrimoine, points here. The link is
            // optional, so such a row can exist without an intervention, for example when it hangs
            // only off a task through TacheId.
            this.HasMany(i => i.Equipements)
                .WithOptional()
                .HasForeignKey(ipa => ipa.InterventionId);

            // Attached files are linked through the Intervention_PieceJointe join table.
            // code_intervention holds this entity's key and code_pj holds the file's key, and
            // WithMany() gives the file no collection back to interventions.
            this.HasMany(i => i.PiecesJointes)
                .WithMany()
                .Map(m =>
                {
                    m.MapLeftKey("code_intervention");
                    m.MapRightKey("code_pj");
                    m.ToTable("Intervention_PieceJointe");
                });



        }
    }
}
