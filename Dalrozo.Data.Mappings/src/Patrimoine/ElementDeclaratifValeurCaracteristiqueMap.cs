using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Mappings.Commun;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    /// <summary>
    /// The shared characteristic-value mapping comes from ValeurCaracteristiqueMap; the calls below
    /// set this entity's own table, sequence and column names.
    /// </summary>
    public class ElementDeclaratifValeurCaracteristiqueMap : ValeurCaracteristiqueMap<ElementDeclaratifPatrimoineValeurCaracteristique>
    {
        public ElementDeclaratifValeurCaracteristiqueMap()
        {
            ToTable("Patrimoine_Caracteristique");
            CodeSequence = CodeSequence.PATRIMOINE_EVCT;

            Property(vc => vc.Id).HasColumnName("code_pa_ct");
            // Unlike code_ed and code_pa in the declared-item map, this column is not marked
            // required here.
            Property(vc => vc.PatrimoineId).HasColumnName("code_pa");
            Property(vc => vc.PieceJointeId).HasColumnName("code_pj");
            HasOptional(vc => vc.PieceJointe).WithMany().HasForeignKey(vc => vc.PieceJointeId);

            //CODE_EDA_REF
            Property(vc => vc.PatrimoineElementDeclaratifId).HasColumnName("code_eda_ref");
            // The link to the declared item is optional, so a value with a null code_eda_ref stays
            // valid.
            HasOptional(vc => vc.PatrimoineElementDeclaratif).WithMany().HasForeignKey(eda => eda.PatrimoineElementDeclaratifId);


            // WithRequired makes the readings' foreign key required, so a reading always
            // belongs to a value.
            HasMany(vc => vc.ElementDeclaratifReleveCaracteristiques).WithRequired().HasForeignKey(rc => rc.ElementValeurCaracteristiqueId);

            // Relation avec les valeurs de liste
            HasMany(vc => vc.ElementDeclaratifValeurCaracteristiqueListes).WithRequired().HasForeignKey(rc => rc.ElementDeclaratifValeurCaracteristiqueId);

            // Ignorer la date de relevé car elle n'est pas dans le résultat de la requete
            Ignore(vc => vc.DateReleve);
        }
    }

}
