/*
 * Maps Caracteristique onto its table and links each characteristic to a model through an optional
 * key and to a category through a required one. code_ct_pere and code_gc are kept as plain key
 * values with no configured relationship. Apart from the category link, only factif is marked
 * required.
 */
using Dalrozo.Data.Models.Commun;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Commun
{
    public class CaracteristiqueMap : DalrozoEntityTypeConfiguration<Caracteristique>
    {
        public CaracteristiqueMap()
        {
            ToTable("Caracteristique");
            Property(c => c.Id).HasColumnName("code_ct");
            Property(c => c.Libelle).HasColumnName("libelle").HasMaxLength(50);
            Property(c => c.CaracteristiquePereId).HasColumnName("code_ct_pere");
            Property(c => c.TypeValeurCaracteristique).HasColumnName("code_type_val_caracteristique");
            Property(c => c.ModeleCaracteristiqueId).HasColumnName("code_mc");
            // Because the link is optional, code_mc may be null and ModeleCaracteristique then
            // stays unset; WithMany() gives the model no collection back to its characteristics.
            HasOptional(c => c.ModeleCaracteristique).WithMany().HasForeignKey(c => c.ModeleCaracteristiqueId);
            Property(c => c.CategorieId).HasColumnName("code_cat");
            // HasRequired means every characteristic must reference a CategorieCaracteristique row
            // through code_cat, the column that entity maps its Id to, so CategorieId cannot be
            // left empty.
            HasRequired(c => c.CategorieCaracteristique).WithMany().HasForeignKey(c => c.CategorieId);
            Property(c => c.Unite).HasColumnName("unite");
            Property(c => c.Ordre).HasColumnName("ordre");
            Property(c => c.Identifiant).HasColumnName("identifiant");
            Property(c => c.Obligatoire).HasColumnName("obligatoire");
            Property(c => c.Releve).HasColumnName("freleve");
            Property(c => c.Actif).HasColumnName("factif").IsRequired();
            Property(c => c.GroupeId).HasColumnName("code_gc");
        }
    }
}
