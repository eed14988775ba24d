/*
 * Maps the quote-request line entity to the Demande_Devis_Ligne table by giving each property its
 * column name. Its link to the parent request is set up in DemandeDeDevisMap, so this map only
 * adds the optional nomenclature reference.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.Mappings.Achats
{
    public class DemandeDeDevisLigneMap : DalrozoEntityTypeConfiguration<DemandeDeDevisLigne>
    {
        public DemandeDeDevisLigneMap()
        {
            ToTable("Demande_Devis_Ligne");
            Property(c => c.Id).HasColumnName("code_dde_devis_ligne");
            // This is the foreign key for the required parent relationship that DemandeDeDevisMap
            // declares on its Lignes collection.
            Property(c => c.DemandeDevisId).HasColumnName("code_dde_devis");
            Property(c => c.Prestatation).HasColumnName("prestation");
            Property(c => c.ArticleID).HasColumnName("code_article");
            Property(c => c.NomenclatureID).HasColumnName("code_nomenclature");
            Property(c => c.Designation).HasColumnName("designation");
            Property(c => c.Quantite_Devis).HasColumnName("qte_devis");
            Property(c => c.Demande_Fourniture_Ligne_Id).HasColumnName("code_dfo_ligne");

            // The relationship is optional, so a line can have no nomenclature. WithMany() with no
            // argument means Nomenclature has no collection pointing back to these lines.
            HasOptional(c => c.Nomenclature).WithMany().HasForeignKey(c => c.NomenclatureID);
        }
    }
}
