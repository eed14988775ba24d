/*
 * Maps the per-store article record to the ARTICLE_MAGASIN table with Entity Framework's fluent
 * API. Each scalar property gets an explicit column name, and three foreign keys tie a row to its
 * store, its article and, optionally, a storage location. None of the related types gets a
 * collection back to these rows, because every relationship uses WithMany() with no argument.
 */
using Dalrozo.Data.Models.Magasins;
using System.Data.Entity.ModelConfiguration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class ArticleMagasinMap : DalrozoEntityTypeConfiguration<ArticleMagasin>
    {
        public ArticleMagasinMap()
        {
            this.ToTable("ARTICLE_MAGASIN");
            this.Property(i => i.Id).HasColumnName("CODE_AM");

            this.Property(i => i.MagasinId).HasColumnName("CODE_MAGASIN");
            // This relationship is required: MagasinId is a non-nullable key, so each row must
            // point to an existing store.
            this.HasRequired(i => i.Magasin).WithMany().HasForeignKey(i => i.MagasinId);

            this.Property(i => i.ArticleId).HasColumnName("code_article");
            this.HasRequired(i => i.Article).WithMany().HasForeignKey(i => i.ArticleId);

            this.Property(i => i.MagasinLocalisationId).HasColumnName("CODE_LOCALISATION");
            // Unlike store and article, this relationship is optional: MagasinLocalisationId is a
            // nullable key, so a row may have no location.
            this.HasOptional(i => i.MagasinLocalisation).WithMany().HasForeignKey(i => i.MagasinLocalisationId);
            this.Property(i => i.QuantiteEnStock).HasColumnName("QUANTITE_EN_STOCK");
            this.Property(i => i.StockMini).HasColumnName("STOCK_MINI");
            this.Property(i => i.StockMaxi).HasColumnName("STOCK_MAXI");
            this.Property(i => i.CapaciteDeStockage).HasColumnName("CAPACITE_DE_STOCKAGE");
            this.Property(i => i.QuantiteMiniDeReappro).HasColumnName("QUANTITE_MINI_DE_REAPPRO");
            this.Property(i => i.QuantiteNonUtilisable).HasColumnName("QUANTITE_NON_UTILISABLE");
            this.Property(i => i.QuantiteReservee).HasColumnName("QUANTITE_RESERVEE");
            // The property name and the column name differ here; the column name is the one the
            // table must have.
            this.Property(i => i.DateDerniereRentree).HasColumnName("DATE_DE_DERNIERE_ENTREE");
            this.Property(i => i.DateDerniereSortie).HasColumnName("DATE_DE_DERNIERE_SORTIE");
            this.Property(i => i.DateDernierInventaire).HasColumnName("DATE_DE_DERNIER_INVENTAIRE");
            this.Property(i => i.QuantiteStockDernierInventaire).HasColumnName("QTE_STOCK_DERNIER_INVENTAIRE");
            this.Property(i => i.PMPAuDernierInventaire).HasColumnName("PMP_AU_DERNIER_INVENTAIRE");
            this.Property(i => i.SeuilAlerte).HasColumnName("SEUIL_ALERTE");
            this.Property(i => i.LocalisationParDefaut).HasColumnName("LOCALISATION_PAR_DEFAUT");

        }
    }
}
