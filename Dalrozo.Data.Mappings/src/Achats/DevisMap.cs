/*
 * Maps a supplier quote to the Devis_Fournisseur table. It also links the quote to an optional
 * supplier, an optional manager, its lines and attachments held in a separate join table. The
 * required link to the originating request is declared on the request side in DemandeDeDevisMap
 * through Demande_Devis_Id. Desired values (start date, duration, HT price) sit next to planned
 * ones, each with its own column, so both can be stored.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;
using System.Data.Entity.ModelConfiguration.Configuration;

namespace Dalrozo.Data.Mappings.Achats
{
    public class DevisMap : DalrozoEntityTypeConfiguration<Devis>
    {
        public DevisMap()
        {
            ToTable("Devis_Fournisseur");
            Property(d => d.Id).HasColumnName("code_devis");
            Property(d => d.Numero).HasColumnName("numero_devis");
            // This is the foreign key that DemandeDeDevisMap marks as required.
            Property(d => d.Demande_Devis_Id).HasColumnName("code_dde_devis");
            Property(d => d.Type_De_Devis).HasColumnName("code_type_devis");
            Property(d => d.FournisseurId).HasColumnName("code_tiers_fournisseur");
            Property(d => d.Date_Devis).HasColumnName("date_devis");
            Property(d => d.Date_Reponse).HasColumnName("date_reponse");
            // The property name contains an accented character while the column name does not.
            // Renaming the property means updating this lambda.
            Property(d => d.Date_Décision).HasColumnName("date_decision");
            Property(d => d.Etat_Devis).HasColumnName("code_etat_devis");
            Property(d => d.Objet).HasColumnName("objet_devis");
            Property(d => d.Description_Des_Travaux).HasColumnName("description_des_travaux");
            Property(d => d.Commentaire_Decision).HasColumnName("commentaire_decision");
            Property(d => d.Date_Debut_Souhaitee).HasColumnName("date_debut_souhaitee");
            Property(d => d.Date_Debut_Prevu).HasColumnName("date_debut_prevu");
            Property(d => d.Duree_Souhaitee).HasColumnName("duree_souhaitee");
            // Each duration has a separate type column alongside it, so the duration values are
            // not stored in a single fixed unit.
            Property(d => d.Type_De_Duree_Souhaitee).HasColumnName("type_duree_souhaitee");
            Property(d => d.Duree_Prevu).HasColumnName("duree_prevu");
            Property(d => d.Type_Duree_Prevu).HasColumnName("type_duree_prevu");
            Property(d => d.Prix_HT_Souhaitee).HasColumnName("prix_ht_souhaite");
            Property(d => d.Prix_HT_Total).HasColumnName("prix_total_ht");
            Property(d => d.GestionnaireID).HasColumnName("code_tiers_gestionnaire");
            Property(d => d.Auteur).HasColumnName("auteur");

            // Supplier and manager are both optional, so their key columns may be null. Neither
            // entity gets a collection of quotes.
            HasOptional(d => d.Fournisseur).WithMany().HasForeignKey(d => d.FournisseurId);
            HasOptional(d => d.Gestionnaire).WithMany().HasForeignKey(d => d.GestionnaireID);
            // Unlike request lines, which are required, quote lines use WithOptional, so DevisId
            // may be null.
            HasMany(d => d.Lignes).WithOptional().HasForeignKey(dl => dl.DevisId);

            // Attachments use their own join table rather than Demande_Devis_PieceJointe. The
            // right key column code_pj has the same name in both tables.
            HasMany(d => d.PiecesJointes).WithMany().Map(m =>
            {
                m.MapLeftKey("code_devis");
                m.MapRightKey("code_pj");
                m.ToTable("Devis_Fournisseur_PieceJointe");
            })
            ;
        }
    }
}
