/*
 * Maps FFVentilConso to ff_ventil_conso and sets only the inherited CodeSequence, not
 * CodeNumerotation as FFReleveMap does. Each row carries an FFFactureId column plus optional links
 * to an FFReleve by code_releve and to an FFConsommationType by code_ct. The unit counts, start
 * and end index, subscribed and reached power, overrun and coefficient are required, while
 * PrixUnitaireHT is not.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Fluides;

namespace Dalrozo.Data.Mappings.Fluides
{
	public class FFVentilConsoMap : DalrozoEntityTypeConfiguration<FFVentilConso>
	{
		public FFVentilConsoMap()
		{
			ToTable("ff_ventil_conso");
			CodeSequence = CodeSequence.FFVentilConso;

			Property(vc => vc.Id).HasColumnName("code_vc");
			// FFFactureId is mapped only as a plain column; this map sets up no navigation for it.
			Property(vc => vc.FFFactureId).HasColumnName("code_facture");
			Property(vc => vc.FFReleveId).HasColumnName("code_releve");
			HasOptional(vc => vc.FFReleve).WithMany().HasForeignKey(vc => vc.FFReleveId);
			Property(vc => vc.FFConsommationTypeId).HasColumnName("code_ct");
			HasOptional(vc => vc.FFConsommationType).WithMany().HasForeignKey(vc => vc.FFConsommationTypeId);
			// This label is required even though the code_ct link is optional, so every row holds
			// its own label whether or not a consumption type is attached.
			Property(vc => vc.LibelleTypeConso).HasColumnName("libelle_type_conso").IsRequired().HasMaxLength(50);
			Property(vc => vc.OrdreConso).HasColumnName("ordre_conso").IsRequired();
			Property(vc => vc.PrixUnitaireHT).HasColumnName("prix_unitaire_ht");
			Property(vc => vc.NombreUnites).HasColumnName("nombre_unites").IsRequired();
			Property(vc => vc.NombreUnitesIndex).HasColumnName("nombre_unites_index").IsRequired();
			Property(vc => vc.IndexDebut).HasColumnName("index_debut").IsRequired();
			Property(vc => vc.IndexFin).HasColumnName("index_fin").IsRequired();
			Property(vc => vc.PuissanceSouscrite).HasColumnName("puissance_souscrite").IsRequired();
			Property(vc => vc.PuissanceAtteinte).HasColumnName("puissance_atteinte").IsRequired();
			Property(vc => vc.Depassement).HasColumnName("depassement").IsRequired();
			Property(vc => vc.Coefficient).HasColumnName("coefficient").IsRequired();
		}
	}
}
