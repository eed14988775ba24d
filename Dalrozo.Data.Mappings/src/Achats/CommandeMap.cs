/*
 * Maps supplier orders to Commande_Fournisseur: scalar columns with length caps, a required
 * collection of lines, optional supplier and market-year links, and a many-to-many list of
 * attachments stored in Commande_PieceJointe. Lines find their order through CommandeId, which
 * CommandeLigneMap stores in a column also named code_cde, the name this map gives the order's own
 * key.
 */
using System.Data.Entity.ModelConfiguration.Configuration;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Mappings.Achats
{
	public class CommandeMap : DalrozoEntityTypeConfiguration<Commande>
	{
		public CommandeMap()
		{
			ToTable("Commande_Fournisseur");

			Property(c => c.Id).HasColumnName("code_cde");
			Property(c => c.DevisId).HasColumnName("code_devis");
			Property(c => c.DateCommande).HasColumnName("date_de_commande");
			// Numero is the only property this map marks required; it and the other order and
			// accounting numbers are capped at 20 characters.
			Property(c => c.Numero).HasColumnName("numero_de_commande").HasMaxLength(20).IsRequired();
			Property(c => c.NumeroOS).HasColumnName("numero_d_os").HasMaxLength(20);
			Property(c => c.EtatCommande).HasColumnName("code_etat_commande");
			Property(c => c.EtatLivraison).HasColumnName("code_etat_livraison");
			Property(c => c.EtatTransfertCompta).HasColumnName("code_etat_transfert");
			Property(c => c.FournisseurId).HasColumnName("code_tiers_fournisseur");
			Property(c => c.CommentairesTransfert).HasColumnName("commentaire_transfert").HasMaxLength(250);
			Property(c => c.DateDeTransfert).HasColumnName("date_de_transfert");
			Property(c => c.MontantLivreHT).HasColumnName("montant_liv_HT");
			Property(c => c.MontantLivreTTC).HasColumnName("montant_liv_TTC");
			Property(c => c.NumeroCommandeCompta).HasColumnName("numero_cde_compta").HasMaxLength(20);
			Property(c => c.NumeroEngagement).HasColumnName("numero_engagt_compta").HasMaxLength(20);
			Property(c => c.RemiseGlobale).HasColumnName("remise_globale");
			Property(c => c.DateVisaGF).HasColumnName("date_visa_gf");
			Property(c => c.SignataireGF).HasColumnName("signataire_gf").HasMaxLength(100);
			Property(c => c.MarcheExerciceId).HasColumnName("code_marche_ex");

			HasMany(c => c.Lignes).WithRequired().HasForeignKey(c => c.CommandeId);
			HasOptional(c => c.Fournisseur).WithMany().HasForeignKey(c => c.FournisseurId);

			// The left key code_cde holds the order and the right key code_pj the attachment;
			// attachments get no collection of orders.
			HasMany(c => c.PiecesJointes).WithMany().Map(m =>
			{
				m.MapLeftKey("code_cde");
				m.MapRightKey("code_pj");
				m.ToTable("Commande_PieceJointe");
			});

			// An order without a market year keeps MarcheExerciceId null, and MarcheExercice
			// exposes no list of orders.
			HasOptional(c => c.MarcheExercice).WithMany().HasForeignKey(c => c.MarcheExerciceId);
		}
	}
}
