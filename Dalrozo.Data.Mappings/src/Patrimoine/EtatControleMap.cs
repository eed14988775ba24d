/*
 * Maps control states to Etat_Controle, each with a required label of up to 50 characters and a
 * required category.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class EtatControleMap : DalrozoEntityTypeConfiguration<EtatControle>
    {
        public EtatControleMap()
        {
            ToTable("Etat_Controle");

            Property(ec => ec.Id).HasColumnName("code_etat_controle");
            Property(ec => ec.Libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();

            // Relation avec la catégorie d'état
            Property(ec => ec.CategorieEtatsId).HasColumnName("code_cec").IsRequired();
            // Passing cec.Etats makes this relation the inverse of the category's Etats
            // collection.
            HasRequired(ec => ec.CategorieEtats).WithMany(cec => cec.Etats).HasForeignKey(ec => ec.CategorieEtatsId);
        }
    }
}
