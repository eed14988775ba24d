/*
 * Maps fuel types to table type_carburant, giving each property its column name and marking
 * Libelle, NatureCarburant, Propre, CalculCompteur and QteCO2 as required.
 */
namespace Dalrozo.Data.Mappings.Caburants
{
    using System.Data.Entity.ModelConfiguration;
    using Models.Carburants;

    public class TypecarburantMap : DalrozoEntityTypeConfiguration<TypeCarburant>
    {
        public TypecarburantMap()
        {
            ToTable("type_carburant");
            Property(tc => tc.Id).HasColumnName("code_type_carburant");
            // Libelle is the only column here with a length limit, capped at 50 characters in the
            // model.
            Property(tc => tc.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
            // ArticleId and GroupeCarburantId are mapped as plain columns, with no relationship
            // configured in this map.
            Property(tc => tc.ArticleId).HasColumnName("code_article");
            Property(tc => tc.NatureCarburant).HasColumnName("nature_carburant").IsRequired();
            Property(tc => tc.Propre).HasColumnName("propre").IsRequired();
            Property(tc => tc.GroupeCarburantId).HasColumnName("code_groupe_carburant");
            Property(tc => tc.CalculCompteur).HasColumnName("calculcompteur").IsRequired();
            Property(tc => tc.InclurePRK).HasColumnName("inclure_prk");
            Property(tc => tc.QteCO2).HasColumnName("qte_co2").IsRequired();
        }
    }
}
