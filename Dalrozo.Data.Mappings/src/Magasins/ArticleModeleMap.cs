/*
 * Maps ArticleModele, the shared description behind concrete articles, onto the Article_Modele
 * table. It sets the column names for its flags, codes and quantities. It declares required links
 * to domain, family and VAT rate, optional links to sub-family and article category, and an
 * optional one-to-many link to its photos.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    using Commun;
    using System.Data.Entity.ModelConfiguration.Conventions;

    public class ArticleModeleMap : DalrozoEntityTypeConfiguration<ArticleModele>
    {
        public ArticleModeleMap()
        {
            ToTable("Article_Modele");

            // Primary Key
            Property(am => am.Id).HasColumnName("code_article_modele");

            // Properties
            Property(am => am.Designation).HasColumnName("designation").HasMaxLength(100);

            // HorsStock and the flags below it that carry no IsRequired keep whatever nullability
            // their CLR type gives them.
            Property(am => am.HorsStock).HasColumnName("hors_stock");

            Property(am => am.Generique).HasColumnName("generique");

            Property(am => am.TypeArticle).HasColumnName("code_type_article");

            Property(am => am.NatureArticle).HasColumnName("code_nature_article");

            // IsRequired forces the column to be non-nullable in the model. It has an effect only
            // if the property type can hold null, and it is applied the same way to gestion_lot
            // and fpret below.
            Property(am => am.fAffecter).HasColumnName("fAffecter").IsRequired();

            Property(am => am.UniteDeGestion).HasColumnName("unite_de_gestion");

            Property(am => am.Divisibilite).HasColumnName("divisibilite");

            Property(am => am.Archivage).HasColumnName("archivage");

            // The explicit IsRequired matches the required navigation on the next line, which
            // needs a non-null foreign key.
            Property(am => am.DomaineId).HasColumnName("code_domaine").IsRequired();
            HasRequired(am => am.Domaine).WithMany().HasForeignKey(am => am.DomaineId);

            Property(am => am.FamilleId).HasColumnName("code_famille").IsRequired();
            HasRequired(am => am.Famille).WithMany().HasForeignKey(am => am.FamilleId);

            // Sub-family and category are optional, so a model can sit directly under a family
            // with no finer grouping.
            Property(am => am.SousFamilleId).HasColumnName("code_sous_famille");
            HasOptional(am => am.SousFamille).WithMany().HasForeignKey(am => am.SousFamilleId);

            Property(am => am.CategorieArticleId).HasColumnName("code_CA");
            HasOptional(am => am.CategorieArticle).WithMany().HasForeignKey(am => am.CategorieArticleId);

            Property(am => am.NePlusCommander).HasColumnName("fNePlusCommander");

            Property(am => am.GestionLot).HasColumnName("gestion_lot").IsRequired();

            Property(am => am.fPret).HasColumnName("fpret").IsRequired();

            // WithOptional lets a photo exist without an article model, so ArticleModeleId on the
            // photo must accept null. Its column name is not set here.
            HasMany(i => i.Photos).WithOptional().HasForeignKey(x => x.ArticleModeleId);

            Property(am => am.QuantiteEnCommande).HasColumnName("quantite_en_commande");

            Property(am => am.TauxDeTVAId).HasColumnName("code_taux_tva"); // == Mandatory
            // Unlike the optional links above, a VAT rate must always be set before the model can
            // be saved.
            HasRequired(am => am.TauxDeTVA).WithMany().HasForeignKey(am => am.TauxDeTVAId);
        }
    }
}
