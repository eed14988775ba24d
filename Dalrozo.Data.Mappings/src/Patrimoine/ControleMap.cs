/*
 * Maps the Controle entity onto PatrimoineControle_Affectation, which ties a patrimoine to a
 * control model along with periodicities, dates, counters and alert settings. Each column is named
 * one by one, with text limits and required flags added where needed. Four navigations bind the
 * foreign keys to ModeleControle, Patrimoine and two Periodicite entries.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la table PatrimoineControle_Affectation
	/// </summary>
	public class ControleMap : DalrozoEntityTypeConfiguration<Controle>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public ControleMap()
		{
			// Mapping de la table avec la classe métier
			this.ToTable("PatrimoineControle_Affectation");

			// Mapping des colonnes

			this.Property(pco => pco.Id)
				.HasColumnName("code_pco");

			// ControlePereId and DernierInterventionControleId get columns but no navigation here.
			// They stay plain key values, and no related entity is loaded through this map.
			this.Property(pco => pco.ControlePereId)
				.HasColumnName("code_pco_pere");

			this.Property(pco => pco.PatrimoineId)
				.HasColumnName("code_pa")
				.IsRequired();

			this.Property(pco => pco.ModeleControleId)
				.HasColumnName("code_mco")
				.IsRequired();

			// Two separate periodicity keys point to the same kind of entity. Each is optional and
			// paired with its own navigation below, so either one may be null on its own.
			this.Property(pco => pco.Periodicite1Id)
				.HasColumnName("code_periodicite1");

			this.Property(pco => pco.Periodicite2Id)
				.HasColumnName("code_periodicite2");

			this.Property(pco => pco.Alertable)
				.HasColumnName("falertable")
				.IsRequired();

			this.Property(pco => pco.DateDebut)
				.HasColumnName("date_debut")
				.IsRequired();

			this.Property(pco => pco.DateFin)
				.HasColumnName("date_fin");

			this.Property(pco => pco.Observations)
				.HasColumnName("observations")
				.HasMaxLength(4000);

			this.Property(pco => pco.DateDernierControle)
				.HasColumnName("date_dernier_controle");

			this.Property(pco => pco.DateProchainControle)
				.HasColumnName("date_prochain_controle");

			this.Property(pco => pco.CompteurDernierControle)
				.HasColumnName("compteur_dernier_controle");

			this.Property(pco => pco.CompteurProchainControle)
				.HasColumnName("compteur_prochain_controle");

			this.Property(pco => pco.DernierInterventionControleId)
				.HasColumnName("code_dernier_coh");

			// Both alert anticipation values are required, so every row must carry them even when
			// Alertable is false.
			this.Property(pco => pco.NbJourAnticipationAlerte)
				.HasColumnName("nbJourAnticipationAlerte")
				.IsRequired();

			this.Property(pco => pco.CompteurAnticipationAlerte)
				.HasColumnName("compteurAnticipationAlerte")
				.IsRequired();

			this.Property(pco => pco.NbControlesEffectues)
				.HasColumnName("NbControlesEffectues")
				.IsRequired();

			this.Property(pco => pco.NbOccurrenceMaxi)
				.HasColumnName("NbOccurenceMaxi");

			// Navigations
			this.HasRequired(pco => pco.ModeleControle)
				.WithMany()
				.HasForeignKey(pco => pco.ModeleControleId);

			this.HasRequired(pco => pco.Patrimoine)
				.WithMany()
				.HasForeignKey(pco => pco.PatrimoineId);

			this.HasOptional(pco => pco.Periodicite1)
				.WithMany()
				.HasForeignKey(pco => pco.Periodicite1Id);

			this.HasOptional(pco => pco.Periodicite2)
				.WithMany()
				.HasForeignKey(pco => pco.Periodicite2Id);
		}
	}
}
