/*
 * Maps a supplier quote line to the Devis_Ligne table. It covers pricing (HT price, VAT rate,
 * discount), quantity, packaging and ordering units, and optional links to an article and a
 * nomenclature. The owning quote is configured from the Devis side in DevisMap. Back-references to
 * the request line and the supply request line are mapped only as plain key columns.
 */
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Mappings.Achats
{
    public class DevisLigneMap : DalrozoEntityTypeConfiguration<DevisLigne>
    {
        public DevisLigneMap()
        {
            ToTable("Devis_Ligne");
            Property(dl => dl.Id).HasColumnName("code_devis_ligne");
            // DevisMap declares this key as optional (WithOptional), so a line is not forced to
            // belong to a quote at the model level.
            Property(dl => dl.DevisId).HasColumnName("code_devis");
            // This is only a scalar column: no navigation to the request line is configured.
            // Keeping it consistent with the request's lines is left to the code that writes it.
            Property(dl => dl.Demande_Devis_Ligne_Id).HasColumnName("code_dde_devis_ligne");
            Property(dl => dl.Prestatation).HasColumnName("prestation");
            Property(dl => dl.ArticleId).HasColumnName("code_article");
            Property(dl => dl.Reference_Fournisseur).HasColumnName("reference_fournisseur");
            Property(dl => dl.NomenclatureId).HasColumnName("code_nomenclature");
            Property(dl => dl.Designation).HasColumnName("designation");
            Property(dl => dl.Prix_HT).HasColumnName("prix_ht");
            Property(dl => dl.Taux_De_Tva).HasColumnName("taux_de_tva");
            Property(dl => dl.Taux_De_Remise).HasColumnName("remise");
            Property(dl => dl.Quantite_Devis).HasColumnName("qte_devis");
            Property(dl => dl.Accepte).HasColumnName("accepte");
            Property(dl => dl.Demande_Fourniture_Ligne_Id).HasColumnName("code_dfo_ligne");
            Property(dl => dl.Conditionnement).HasColumnName("conditionnement");
            Property(dl => dl.Unite_De_Conditionnement).HasColumnName("unite_de_conditionnement");
            Property(dl => dl.Delai_De_Livraison).HasColumnName("delai_de_livraison");
            Property(dl => dl.Unite_De_Commande).HasColumnName("unite_de_commande");
            // This is mapped like the other numeric columns. No conversion between the packaging
            // unit and the order unit happens in this mapping.
            Property(dl => dl.Coefficient_De_Conversion).HasColumnName("coefficient_de_conversion");
            // Both references are optional and one-directional. A line may name an article, a
            // nomenclature, both or neither.
            HasOptional(dl => dl.Article).WithMany().HasForeignKey(dl => dl.ArticleId);
            HasOptional(dl => dl.Nomenclature).WithMany().HasForeignKey(dl => dl.NomenclatureId);
        }
    }
}
