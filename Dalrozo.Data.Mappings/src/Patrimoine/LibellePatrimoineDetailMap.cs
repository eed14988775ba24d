/*
 * Maps LibellePatrimoineDetail to LIBELLEPATRIMOINEDETAIL. Each detail belongs to one required
 * LibellePatrimoine and may point to one Caracteristique, and also stores a type, a text of up to
 * 100 characters and an order.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class LibellePatrimoineDetailMap : DalrozoEntityTypeConfiguration<LibellePatrimoineDetail>
    {
        public LibellePatrimoineDetailMap()
        {

            ToTable("LIBELLEPATRIMOINEDETAIL");
            CodeSequence = CodeSequence.RHLibPatDetail;

            //key properties
            Property(x => x.Id).HasColumnName("code_lpd");

            //required properties
            Property(x => x.LibellePatrimoineId).HasColumnName("code_lp").IsRequired();
            // LibellePatrimoineMap also maps this same code_lp key through its Details collection,
            // so both sides must keep the same foreign key.
            HasRequired(x => x.LibellePatrimoine).WithMany().HasForeignKey(x => x.LibellePatrimoineId);
            Property(x => x.Type).HasColumnName("code_type").IsRequired();
            // This column's IsOptional and the HasOptional below must stay in step: a null code_ct
            // means no linked characteristic.
            Property(x => x.CaracteristiqueId).HasColumnName("code_ct").IsOptional();
            HasOptional(x => x.Caracteristique).WithMany().HasForeignKey(x => x.CaracteristiqueId);
            //optional properties
            Property(x => x.Texte).HasColumnName("valeur_text").HasMaxLength(100).IsOptional();
            Property(x => x.Ordre).HasColumnName("ordre").IsRequired();

        }
    }
}
