/*
 * Maps order lines to Commande_Ligne, with optional links to a nomenclature entry and an article,
 * plus allocation lines and delivery lines that each need their parent line.
 */
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Mappings.Achats
{
	public class CommandeLigneMap : DalrozoEntityTypeConfiguration<CommandeLigne>
	{
		public CommandeLigneMap()
		{
			ToTable("Commande_Ligne");

			Property(l => l.Id).HasColumnName("code_cde_ligne");
			Property(l => l.CommandeId).HasColumnName("code_cde");
			Property(l => l.CoefficientDeConversion).HasColumnName("coefficient_de_conversion");
			Property(l => l.Designation).HasColumnName("designation");
			Property(l => l.ReferenceFournisseur).HasColumnName("reference_fournisseur");
			Property(l => l.NomenclatureId).HasColumnName("code_nomenclature");
			Property(l => l.PrixHT).HasColumnName("prix_ht");
			Property(l => l.TauxTVA).HasColumnName("taux_de_tva");
			Property(l => l.Remise).HasColumnName("remise");
			Property(l => l.ArticleId).HasColumnName("code_article");

			// Optional links need nullable foreign keys: a line with ArticleId null has no
			// Article, while one with 12 resolves to the article keyed 12.
			HasOptional(l => l.Nomenclature).WithMany().HasForeignKey(l => l.NomenclatureId);
			HasOptional(l => l.Article).WithMany().HasForeignKey(l => l.ArticleId);

			HasMany(l => l.VentilationLignes).WithRequired(vl => vl.CommandeLigne).HasForeignKey(vl => vl.CommandeLigneId);
			// Each delivery line must hold a CommandeLigneId, but WithRequired() without a lambda
			// leaves it no navigation back to the order line.
			HasMany(l => l.LivraisonLignes).WithRequired().HasForeignKey(ll => ll.CommandeLigneId);
		}
	}
}
