/*
 * Maps leases to MC9_Bail: dates, renewal and notice settings, durations, and an optional managing
 * third party.
 */
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Baux;

namespace Dalrozo.Data.Mappings.Baux
{
	public class BailMap : DalrozoEntityTypeConfiguration<Bail>
	{
		public BailMap()
		{
			ToTable("MC9_Bail");

			Property(b => b.Id).HasColumnName("code_bail");
			// Numero and Objet are required and capped at 30 and 100 characters, so their columns
			// are non-nullable.
			Property(b => b.Numero).HasColumnName("numero_bail").HasMaxLength(30).IsRequired();
			Property(b => b.Objet).HasColumnName("objet_bail").HasMaxLength(100).IsRequired();
			Property(b => b.DateDebutBail).HasColumnName("date_debut_bail");
			Property(b => b.DateFinBail).HasColumnName("date_fin_bail");
			Property(b => b.DateFinMaxBail).HasColumnName("date_fin_max_bail");
			Property(b => b.RenouvellementTacite).HasColumnName("renouvellement_tacite");
			// The renewal period, lease duration and notice duration each come as a value column
			// plus a code_type_ column, and nothing here keeps a pair consistent.
			Property(b => b.PeriodeRenouvellement).HasColumnName("period_renouvel");
			Property(b => b.TypePeriodeRenouvellement).HasColumnName("code_type_period_renouvel");
			Property(b => b.EtatTravaux).HasColumnName("code_etat_travaux");
			Property(b => b.TypeDureeBail).HasColumnName("code_type_duree_bail");
			Property(b => b.DureeBail).HasColumnName("duree_bail");
			Property(b => b.TypeDureePreavis).HasColumnName("code_type_duree_preavis");
			Property(b => b.DureePreavis).HasColumnName("duree_preavis");
			Property(b => b.DateReceptionPreavis).HasColumnName("date_reception_preavis");

			Property(b => b.GestionnaireId).HasColumnName("code_tiers_gestionnaire");
			// A lease with no manager keeps GestionnaireId null, and the third party gets no list
			// of leases.
			HasOptional(b => b.Gestionnaire).WithMany().HasForeignKey(c => c.GestionnaireId);
		}
	}
}
