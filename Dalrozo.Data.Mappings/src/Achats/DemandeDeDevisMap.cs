/*
 * Maps the quote-request header to the Demande_Devis table and wires its relationships. These are
 * an optional managing third party, the supplier quotes answering the request, the request's own
 * lines, and attachments held in a join table. The Devis and Lignes keys named here are given
 * their column names in DevisMap and DemandeDeDevisLigneMap. All of these navigations are
 * one-directional, since WithMany() and WithRequired() take no inverse property.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;
using System.Data.Entity.ModelConfiguration.Configuration;

namespace Dalrozo.Data.Mappings.Achats
{
    public class DemandeDeDevisMap : DalrozoEntityTypeConfiguration<DemandeDeDevis>
    {
        public DemandeDeDevisMap()
        {
            ToTable("Demande_Devis");
            Property(c => c.Id).HasColumnName("code_dde_devis");
            Property(c => c.Numero).HasColumnName("numero_dde_devis");
            Property(c => c.code_type_devis).HasColumnName("code_type_devis");
            Property(c => c.date_demande).HasColumnName("date_dde");
            Property(c => c.code_etat_dde).HasColumnName("code_etat_dde");
            Property(c => c.code_type_ventil).HasColumnName("code_type_ventil");
            Property(c => c.MagasinId).HasColumnName("code_magasin");
            Property(c => c.InterventionId).HasColumnName("code_intervention");
            Property(c => c.OrId).HasColumnName("code_or");
            Property(c => c.TiersDemandeurId).HasColumnName("code_tiers_demandeur");
            Property(c => c.DfoID).HasColumnName("code_dfo");
            Property(c => c.BonDeTravauxID).HasColumnName("code_bon_de_travaux");
            Property(c => c.objet).HasColumnName("objet_dde");
            Property(c => c.descriptions_des_travaux).HasColumnName("description_des_travaux");
            Property(c => c.Date_Debut_Souhaitee).HasColumnName("date_debut_souhaitee");
            Property(c => c.Duree_souhaitee).HasColumnName("duree_souhaitee");
            Property(c => c.Type_Duree_Souhaitee).HasColumnName("type_duree_souhaitee");
            Property(c => c.Prix_HT_Souhaitee).HasColumnName("prix_ht_souhaite");
            Property(c => c.TiersGestionnaireId).HasColumnName("code_tiers_gestionnaire");
            Property(c => c.Auteur).HasColumnName("auteur");

            // This is optional, so TiersGestionnaireId may be null and the request then has no
            // manager.
            HasOptional(c => c.TiersGestionnaire).WithMany().HasForeignKey(c => c.TiersGestionnaireId);
            // WithRequired means every supplier quote must point at a request through
            // Demande_Devis_Id, which DevisMap maps to code_dde_devis.
            HasMany(c => c.Devis).WithRequired().HasForeignKey(d => d.Demande_Devis_Id);
            // Request lines cannot exist without their request. The same key is mapped to
            // code_dde_devis in DemandeDeDevisLigneMap.
            HasMany(c => c.Lignes).WithRequired().HasForeignKey(d => d.DemandeDevisId);

            // This is a many-to-many relationship with no inverse on the attachment side, stored
            // in a dedicated join table.
            HasMany(d => d.PiecesJointes).WithMany().Map(m =>
            {
                // The left key always refers to the entity being configured (this request) and the
                // right key refers to the attachment. Swapping them would join requests against
                // attachment ids.
                m.MapLeftKey("code_dde_devis");
                m.MapRightKey("code_pj");
                m.ToTable("Demande_Devis_PieceJointe");
            });
        }
    }
}
