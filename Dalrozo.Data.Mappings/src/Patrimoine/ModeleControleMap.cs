/*
 * Maps ModeleControle to its table, naming each column and fixing text limits and required flags.
 * It links the model to its state category, to an optional activity nature and to two child
 * collections.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la table ModeleControle
	/// </summary>
	public class ModeleControleMap : DalrozoEntityTypeConfiguration<ModeleControle>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public ModeleControleMap()
		{
			// Mapping de la table avec la classe métier
			this.ToTable("ModeleControle");

			// Mapping des colonnes
			this.Property(mco => mco.Id)
				.HasColumnName("code_mco");

			this.Property(mco => mco.Libelle)
				.HasColumnName("libelle")
				.HasMaxLength(50)
				.IsRequired();

			this.Property(mco => mco.CategorieEtatsId)
				.HasColumnName("code_cec")
				.IsRequired();

			this.Property(mco => mco.TypeControle)
				.HasColumnName("code_type_controle")
				.IsRequired();

			this.Property(mco => mco.MasqueTypePatrimoine)
				.HasColumnName("masq_type_patrimoine")
				.IsRequired();

			this.Property(mco => mco.MasqueTypeBon)
				.HasColumnName("mask_type_bon")
				.IsRequired();

			this.Property(mco => mco.NatureActiviteId)
				.HasColumnName("code_nature_activite");

			this.Property(mco => mco.Observations)
				.HasColumnName("observations")
				.HasMaxLength(4000);

			this.Property(mco => mco.NbOccurrenceMaxi)
				.HasColumnName("NbOccurenceMaxi");

			// fPersonnaliserMail is required, while ObjetMailObs and PhraseMailObs are optional,
			// so a model can exist without any mail text.
			this.Property(mco => mco.fPersonnaliserMail)
				.HasColumnName("fPersonnaliserMail")
				.IsRequired();

			this.Property(mco => mco.ObjetMailObs)
				.HasColumnName("ObjetMailObs")
				.HasMaxLength(255);

			this.Property(mco => mco.PhraseMailObs)
				.HasColumnName("PhraseMailObs")
				.HasMaxLength(4000);

			// EtatControleDefautId is an optional plain column with no navigation here, unlike
			// CategorieEtatsId, which is bound to CategorieEtats below.
			this.Property(mco => mco.EtatControleDefautId)
				.HasColumnName("code_etat_controle_defaut");

			// Navigations
			this.HasRequired(mco => mco.CategorieEtats)
				.WithMany()
				.HasForeignKey(mco => mco.CategorieEtatsId);

			this.HasOptional(mco => mco.NatureActivite)
				.WithMany()
				.HasForeignKey(mco => mco.NatureActiviteId);

			// Both child collections have required inverses, so a point or a message column cannot
			// exist without its ModeleControle. PointAVerifierMap declares the point relation
			// again from the child side, with ModeleControleId as the key.
			this.HasMany(mco => mco.PointsAVerifier)
				.WithRequired(p => p.ModeleControle)
				.HasForeignKey(pv => pv.ModeleControleId);

			this.HasMany(mco => mco.ColonnesMsg)
				.WithRequired(cm => cm.ModeleControle)
				.HasForeignKey(cm => cm.ModeleControleId);
		}
	}
}
