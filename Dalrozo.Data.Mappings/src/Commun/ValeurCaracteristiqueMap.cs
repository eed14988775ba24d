/*
 * Shared EF6 mapping for characteristic-value entities: any map that derives from it gets the
 * characteristic links and the value columns.
 */
namespace Dalrozo.Data.Mappings.Commun
{
    using System.Data.Entity.ModelConfiguration;
    using Dalrozo.Data.Models.Commun;

    public abstract class ValeurCaracteristiqueMap<TEntityType> : DalrozoEntityTypeConfiguration<TEntityType>
        where TEntityType : ValeurCaracteristique
    {
        /// <summary>
        /// This runs before a derived map's constructor body and sets no table or key column
        /// itself. The generic constraint lets these lambdas reach the ValeurCaracteristique
        /// properties.
        /// </summary>
        public ValeurCaracteristiqueMap()
        {
            Property(vc => vc.CaracteristiqueId).HasColumnName("code_ct");
            HasRequired(vc => vc.Caracteristique).WithMany().HasForeignKey(vc => vc.CaracteristiqueId);

            Property(vc => vc.ValeurNumerique).HasColumnName("valeur_numerique");
            // Text values are capped at 4000 characters in the model.
            Property(vc => vc.ValeurTexte).HasColumnName("valeur_text").HasMaxLength(4000);
            Property(vc => vc.ValeurDate).HasColumnName("valeur_date");

            Property(vc => vc.CaracteristiqueListeId).HasColumnName("code_cv");
            HasOptional(vc => vc.CaracteristiqueListe).WithMany().HasForeignKey(vc => vc.CaracteristiqueListeId);
        }
    }
}
