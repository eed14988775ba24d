/*
 * Maps a supply request header to Demande_Fourniture and sets both the base configuration's
 * CodeSequence and its CodeNumerotation, the latter qualified through Models.Configuration. Scalar
 * fields get column names, required flags and length limits. Most links to other records are
 * optional foreign keys: priority, managing service, requesting third party, work order, repair
 * order, task, patrimoine item and affectation, owner, service and store. Attachments are linked
 * many-to-many through a separate join table. Request lines are not configured here; the line
 * mapping holds their required key to this entity.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Ressources;

using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.ParcAuto;
 

namespace Dalrozo.Data.Mappings.Magasins
{
    public class DemandeFournitureMap : DalrozoEntityTypeConfiguration<DemandeFourniture>
    {
        public DemandeFournitureMap()
        {
            this.ToTable("Demande_Fourniture");
            this.CodeSequence = CodeSequence.DemandeFourniture;
            this.CodeNumerotation = Models.Configuration.CodeNumerotation.DemandeDeFourniture;

            this.Property(df => df.Id).HasColumnName("code_dfo").IsRequired();
            // HasMaxLength(50) limits the number to 50 characters, both in validation and in any
            // schema the model generates; IsRequired rejects a null number.
            this.Property(df => df.Numero)
                .HasColumnName("numero_dfo")
                .IsRequired()
                .HasMaxLength(50);
            this.Property(df => df.DateDemande).HasColumnName("date_dde").IsRequired();
            // Unlike the request date, the decision date is not marked required.
            this.Property(df => df.DateDecision).HasColumnName("date_decision");
            this.Property(df => df.Objet)
                .HasColumnName("objet")
                .HasMaxLength(100);

            this.Property(df => df.TypeDFO).HasColumnName("code_type_dfo").IsRequired();
            this.Property(df => df.EtatTravaux).HasColumnName("code_etat_travaux").IsRequired();
            this.Property(df => df.EtatDemande).HasColumnName("code_etat_demande").IsRequired();
            this.Property(df => df.EtatLivraison).HasColumnName("code_etat_livraison").IsRequired();
            this.Property(df => df.Demandeur)
                .HasColumnName("demandeur")
                .HasMaxLength(255);
            this.Property(df => df.CommentaireDecision)
                .HasColumnName("commentaire_decision")
                .HasMaxLength(100);

            this.Property(df => df.TypeVentil).HasColumnName("code_type_ventil").IsRequired();
            this.Property(df => df.MontantLivre).HasColumnName("montant_livre").IsRequired();
            this.Property(df => df.PrioriteId).HasColumnName("code_priorite");
            this.HasOptional(df => df.Priorite).WithMany().HasForeignKey(df => df.PrioriteId);
            this.Property(df => df.ServiceGestionnaireId).HasColumnName("code_tiers_gestionnaire");
            this.HasOptional(df => df.ServiceGestionnaire).WithMany().HasForeignKey(df => df.ServiceGestionnaireId);

            this.Property(df => df.DemandeParMessagerie).HasColumnName("demande_par_messagerie").IsRequired();
            this.Property(df => df.SuiviDemande).HasColumnName("suivi_demande").IsRequired();
            // The storekeeper and, further down, the patrimoine budget owner are mapped only as
            // scalar columns, with no navigation or relationship, so Entity Framework loads and
            // joins nothing for them.
            this.Property(df => df.MagasinierId).HasColumnName("code_tiers_magasinier");
            this.Property(df => df.TiersDemandeurId).HasColumnName("code_tiers_demandeur");
            this.HasOptional(df => df.TiersDemandeur).WithMany().HasForeignKey(df => df.TiersDemandeurId);

            this.Property(df => df.BonDeTravauxId).HasColumnName("code_bon_de_travaux");
            this.HasOptional(df => df.BonDeTravaux).WithMany().HasForeignKey(df => df.BonDeTravauxId);
            this.Property(df => df.OrdreDeReparationId).HasColumnName("code_OR");
            this.HasOptional(df => df.OrdreDeReparation).WithMany().HasForeignKey(df => df.OrdreDeReparationId);
            this.Property(df => df.TacheId).HasColumnName("code_tache");
            this.HasOptional(df => df.Tache).WithMany().HasForeignKey(df => df.TacheId);
            // TypePatrimoine is a plain column, separate from the patrimoine foreign key that
            // follows.
            this.Property(df => df.TypePatrimoine).HasColumnName("code_type_patrimoine");
            this.Property(df => df.PatrimoineId).HasColumnName("code_pa");
            this.HasOptional(df => df.Patrimoine).WithMany().HasForeignKey(df => df.PatrimoineId);
            this.Property(df => df.PatrimoineAffectationId).HasColumnName("code_paf");
            this.HasOptional(df => df.PatrimoineAffectation).WithMany().HasForeignKey(df => df.PatrimoineAffectationId);

            // IsOptional lets these owner and service keys be null in the column, which matches
            // the optional relationships beside them.
            this.Property(df => df.ProprietairePatrimoineId).HasColumnName("code_tiers_prop_pa").IsOptional();
            this.HasOptional(df => df.ProprietairePatrimoine).WithMany().HasForeignKey(df => df.ProprietairePatrimoineId);
            this.Property(df => df.ServicePatrimoineId).HasColumnName("code_tiers_serv_pa").IsOptional();
            this.HasOptional(df => df.ServicePatrimoine).WithMany().HasForeignKey(df => df.ServicePatrimoineId);
            this.Property(df => df.ProprietaireBudgetPatrimoineId).HasColumnName("code_budget_pa").IsOptional();
            this.Property(df => df.MagasinId).HasColumnName("code_magasin_demandeur");
            this.HasOptional(df => df.Magasin).WithMany().HasForeignKey(df => df.MagasinId);
            this.Property(df => df.DateSouhaitee).HasColumnName("date_souhaitee");
            // This is many-to-many with no collection on the attachment side. Entity Framework
            // stores each link as a row in the join table and manages those rows itself, with no
            // entity class for them.
            this.HasMany(df => df.PiecesJointes)
              .WithMany()
              .Map(m =>
              {
                  // The left key is this request's id and the right key is the attachment's id;
                  // swapping them would write request ids into code_pj.
                  m.MapLeftKey("code_dfo");
                  m.MapRightKey("code_pj");
                  m.ToTable("Demande_Fourniture_PieceJointe");
              });
        }
    }
}
