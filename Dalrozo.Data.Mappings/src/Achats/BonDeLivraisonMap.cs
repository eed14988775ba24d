/*
 * Maps delivery notes to Livraison_Commande with Entity Framework's fluent API, with an optional
 * requesting third party and a collection of lines that each require their note.
 */
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Mappings.Achats
{
	public class BonDeLivraisonMap:DalrozoEntityTypeConfiguration<BonDeLivraison>
    {
		public BonDeLivraisonMap()
		{
			ToTable("Livraison_Commande");

			Property(bl => bl.Id).HasColumnName("code_liv");
			// Numero is required and capped at 50 characters, while the supplier's own note number
			// is optional and capped at 30.
			Property(bl => bl.Numero).IsRequired().HasMaxLength(50).HasColumnName("numero_de_livraison");
			Property(bl => bl.DateDeLivraison).HasColumnName("date_de_livraison");
			Property(bl => bl.NumeroBLFournisseur).HasMaxLength(30).HasColumnName("numero_de_bl");
			Property(bl => bl.TiersDemandeurId).HasColumnName("code_tiers_demandeur");
			Property(bl => bl.auteur).HasColumnName("auteur");
			// code_cde is mapped as a plain column; no relationship to an order is declared here,
			// so EF treats it as an ordinary value.
			Property(bl => bl.code_cde).HasColumnName("code_cde");
			Property(bl => bl.DateServiceFait).HasColumnName("date_servfait");
			Property(bl => bl.EtatServiceFait).HasColumnName("code_etat_servfait");
			Property(bl => bl.observation).HasColumnName("observations");
			Property(bl => bl.retirant).HasColumnName("retirant");

			HasOptional(bl => bl.TiersDemandeur).WithMany().HasForeignKey(bl => bl.TiersDemandeurId);
			// Each line must carry a BonDeLivraisonId, and WithRequired() without a lambda gives
			// the line no navigation back to its note.
			HasMany(bl => bl.Lignes).WithRequired().HasForeignKey(l => l.BonDeLivraisonId);
		}
	}
}
