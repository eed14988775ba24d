/*
 * Maps patrimony natures to Nature_Patrimoine as a tree, where each row may name a parent nature
 * through code_nature_patrimoine_pere. The parent navigation at the end uses that same optional
 * key. Besides identity and labels, each nature stores required utility cost settings, an archive
 * flag and an ordering value.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class NaturePatrimoineMap : DalrozoEntityTypeConfiguration<NaturePatrimoine>
    {
        public NaturePatrimoineMap()
        {
            ToTable("Nature_Patrimoine");

            CodeSequence = CodeSequence.NATURE_PATRIMOINE;

            Property(np => np.Id).HasColumnName("code_nature_patrimoine");
            // Unlike the complete label below, this short label sets no IsRequired, so as a string
            // it stays nullable by convention.
            Property(np => np.Libelle).HasColumnName("libelle").HasMaxLength(50);
            Property(np => np.TypePatrimoine).HasColumnName("code_type_patrimoine").IsRequired();
            Property(np => np.CodeComplet).HasColumnName("code_complet").IsRequired().HasMaxLength(50);
            Property(np => np.LibelleComplet).HasColumnName("libelle_complet").IsRequired().HasMaxLength(255);
            Property(np => np.FTypeCoutDefUtilitaire).HasColumnName("ftypeCoutDef_utilitaire").IsRequired();
            Property(np => np.CoutHoraireUtilitaire).HasColumnName("cout_horaire_utilitaire").IsRequired();
            Property(np => np.CoutKmNormUtilitaire).HasColumnName("cout_km_norm_utilitaire").IsRequired();
            Property(np => np.CoutKmSuppUtilitaire).HasColumnName("cout_km_supp_utilitaire").IsRequired();
            Property(np => np.CoutForfaitaireUtilitaire).HasColumnName("cout_forfaitaire_utilitaire").IsRequired();
            Property(np => np.NaturePatrimoinePereId).HasColumnName("code_nature_patrimoine_pere").IsOptional();
            Property(np => np.Archive).HasColumnName("farchive").IsRequired();
            Property(np => np.Ordre).HasColumnName("ordre").IsRequired();
            Property(np => np.CodeIcone).HasColumnName("code_icone").IsOptional();
            Property(np => np.TypeNatureVehicule).HasColumnName("code_type_nature").IsRequired();

            // Root natures keep a null parent key. WithMany() takes no argument, so a parent has
            // no collection of its child natures.
            HasOptional(np => np.NaturePatrimoinePere).WithMany().HasForeignKey(np => np.NaturePatrimoinePereId);
        }
    }
}
