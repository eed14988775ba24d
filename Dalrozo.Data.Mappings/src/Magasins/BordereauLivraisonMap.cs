/*
 * Maps BordereauLivraison, a delivery slip, onto the BordereauLivraison table. It sets column
 * names for its state codes, dates and people, and an optional link to a delivery round. It also
 * makes the slip the required parent of four child collections, each keyed on
 * BordereauLivraisonId.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class BordereauLivraisonMap : DalrozoEntityTypeConfiguration<BordereauLivraison>
    {
        public BordereauLivraisonMap()
        {
            ToTable("BordereauLivraison");
            Property(i => i.Id).HasColumnName("code_bl");
            Property(i => i.Numero).HasColumnName("numero_bl").HasMaxLength(20);
            Property(i => i.EtatLivraison).HasColumnName("code_etat_livraison");
            // The manager, storekeeper, origin store and deliverer ids are mapped only as scalar
            // columns, so the model sets no relationship or constraint for them.
            Property(i => i.GestionnaireId).HasColumnName("code_tiers_gestionnaire");
            Property(i => i.TourneeId).HasColumnName("code_tournee");
            // Tournee is the only navigation set on this slip, and it may be null when no round is
            // assigned.
            HasOptional(bl => bl.Tournee).WithMany().HasForeignKey(bl => bl.TourneeId);
            Property(i => i.DateTourneePrevue).HasColumnName("date_tournee_prevue");
            Property(i => i.DateBon).HasColumnName("date_bon");
            Property(i => i.DateReelleLivraison).HasColumnName("date_reelle_livraison");
            // EtatTravaux is required, while EtatLivraison above is not.
            Property(i => i.EtatTravaux).HasColumnName("code_etat_travaux").IsRequired();
            Property(i => i.MagasinierId).HasColumnName("code_magasinier");
            Property(i => i.MagasinOrigineId).HasColumnName("code_magasin_origine");
            Property(i => i.LivreurId).HasColumnName("code_livreur");
            // Each of the four collections is required on the child side, so every order line,
            // exit line, transfer line and return must carry a non-null BordereauLivraisonId.
            HasMany(i => i.LignesDeCommande).WithRequired().HasForeignKey(bll => bll.BordereauLivraisonId);
            HasMany(i => i.LignesSortie).WithRequired().HasForeignKey(bll => bll.BordereauLivraisonId);
            HasMany(i => i.LignesTransfert).WithRequired().HasForeignKey(bll => bll.BordereauLivraisonId);
            HasMany(i => i.Retours).WithRequired().HasForeignKey(bll => bll.BordereauLivraisonId);
        }
    }
}
