/*
 * Stores DiversFourniture entities in the Divers_Fournitures table, sets its CodeSequence and
 * names each column. It links each row, through nullable keys, to a BonDeTravaux, an
 * OrdreDeReparation, a Tache and an Article. Because every reference is optional, this mapping
 * lets a row belong to any combination of them or to none.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class DiversFournitureMap : DalrozoEntityTypeConfiguration<DiversFourniture>
    {
        public DiversFournitureMap()
        {
            ToTable("Divers_Fournitures");
            CodeSequence = CodeSequence.DiversFourniture;
            Property(df => df.Id)
                .HasColumnName("code_DF");
            Property(df => df.Libelle)
                .HasColumnName("libelle")
                .HasMaxLength(50);
            Property(df => df.DateFourniture)
                .HasColumnName("date_fourniture");
            Property(df => df.Quantite)
                .HasColumnName("qte");
            Property(df => df.MontantUnitaireHT)
                .HasColumnName("montant_unitaire_HT");
            Property(df => df.Facturable)
                .HasColumnName("facturable");
            Property(df => df.BonDeTravauxId)
                .HasColumnName("code_bon_de_travaux");
            // BonDeTravauxMap configures the same code_bon_de_travaux foreign key from the other
            // side, through its DiversFournitures collection.
            HasOptional(df => df.BonDeTravaux)
                .WithMany()
                .HasForeignKey(df => df.BonDeTravauxId);
            Property(df => df.OrdreDeReparationId)
                .HasColumnName("code_OR");
            HasOptional(df => df.OrdreDeReparation)
                .WithMany()
                .HasForeignKey(df => df.OrdreDeReparationId);
            Property(df => df.TacheId)
                .HasColumnName("code_tache");
            HasOptional(df => df.Tache)
                .WithMany()
                .HasForeignKey(df => df.TacheId);
            Property(df => df.ArticleId)
                .HasColumnName("code_article");
            HasOptional(df => df.Article)
                .WithMany()
                .HasForeignKey(df => df.ArticleId);
            Property(df => df.TauxDeTVA)
                .HasColumnName("taux_de_tva");
            // MontantTotal is left out of the model, so it has no column and Entity Framework
            // never reads or writes it. Its value comes only from the class itself.
            Ignore(df => df.MontantTotal);
        }
    }
}
