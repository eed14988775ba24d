/*
 * Maps a supply request line to Demande_Fourniture_Ligne, sets the base configuration's
 * CodeSequence and gives each property its column name. A line must belong to a request. It may
 * point to an article, a store-article record, a requesting store-article record, a reservation
 * store and a patrimoine item. Delivery lines and exit-slip lines point back to it through their
 * own optional keys.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Configuration;

 

namespace Dalrozo.Data.Mappings.Magasins
{
    public class DemandeFournitureLigneMap : DalrozoEntityTypeConfiguration<DemandeFournitureLigne>
    {
      public DemandeFournitureLigneMap()
        {
            this.ToTable("Demande_Fourniture_Ligne");
            this.CodeSequence = CodeSequence.DemandeFournitureLigne;
            // IsRequired makes these columns non-nullable in the model, so a null value in any of
            // them fails validation on save.
            this.Property(dfl => dfl.Id).HasColumnName("code_dfo_ligne").IsRequired();
            this.Property(dfl => dfl.DemandeFournitureId).HasColumnName("code_dfo").IsRequired();
            this.HasRequired(dfl => dfl.DemandeFourniture).WithMany().HasForeignKey(dfl => dfl.DemandeFournitureId);
            this.Property(dfl => dfl.ArticleId).HasColumnName("code_article");
            this.HasOptional(dfl => dfl.Article).WithMany().HasForeignKey(dfl => dfl.ArticleId);
            this.Property(dfl => dfl.Designation).HasColumnName("designation");
            this.Property(dfl => dfl.TypeLigneDemande).HasColumnName("code_type_dde").IsRequired();
            this.Property(dfl => dfl.QteDemandee).HasColumnName("qte_dde").IsRequired();
            this.Property(dfl => dfl.QteAccepte).HasColumnName("qte_accepte").IsRequired();
            this.Property(dfl => dfl.PrixDeVenteUnitaireHT).HasColumnName("prix_de_vente_unitaire_ht").IsRequired();
            this.Property(dfl => dfl.TauxDeTva).HasColumnName("taux_de_tva").IsRequired();
            this.Property(dfl => dfl.Remise).HasColumnName("remise").IsRequired();
            this.Property(dfl => dfl.Commentaire).HasColumnName("commentaire").IsOptional();   

			// The foreign key lives on the delivery line, not here, and it is optional, so
			// delivery lines can exist without a request line; this mapping sets no column name
			// for it.
			this.HasMany(dfl => dfl.LivraisonLignes).WithOptional().HasForeignKey(ll=>ll.DemandeFournitureLigneId);
			this.HasMany(dfl => dfl.BonDeSortieArticles).WithOptional().HasForeignKey(bsa => bsa.DemandeFournitureLigneId);
            this.Property(dfl => dfl.ArticleMagasinId).HasColumnName("code_am");
            this.Property(dfl => dfl.PatrimoineHOMId).HasColumnName("code_pa_HOM");
            this.Property(dfl => dfl.ArticleMagasinDemandeurId).HasColumnName("code_am_demandeur");
            this.HasOptional(dfl => dfl.PatrimoineHOM).WithMany().HasForeignKey(dfl => dfl.PatrimoineHOMId);
            this.Property(dfl => dfl.MagasinReservationId).HasColumnName("code_magasin_reservation");
            this.HasOptional(dfl => dfl.MagasinReservation).WithMany().HasForeignKey(dfl => dfl.MagasinReservationId);
            // Two keys reach the same store-article type, so each navigation is bound to its own
            // key explicitly; this keeps code_am and code_am_demandeur as separate relationships.
            this.HasOptional(dfl => dfl.ArticleMagasin).WithMany().HasForeignKey(dfl => dfl.ArticleMagasinId);
            this.HasOptional(dfl => dfl.ArticleMagasinDemandeur).WithMany().HasForeignKey(dfl => dfl.ArticleMagasinDemandeurId);
		}
	}
}
