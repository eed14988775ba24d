/*
 * Maps BonDeSortie, the exit voucher header, onto Bon_de_sortie with its date, number and six
 * optional links. These links are the requesting third party, work order, repair order, task,
 * supply request and loan voucher. Because every link is optional, each foreign key may be null.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class BonDeSortieMap : DalrozoEntityTypeConfiguration<BonDeSortie>
    {
        public BonDeSortieMap()
        {
            ToTable("Bon_de_sortie");

            //Primary Key
            Property(bs => bs.Id).HasColumnName("code_bon_de_sortie");

            // No required flag or length is set on the date and number, so their nullability comes
            // from the CLR property types.
            Property(bs => bs.DateSortie).HasColumnName("date_de_sortie");

            Property(bs => bs.Numero).HasColumnName("numero_de_bon_de_sortie");

            Property(bs => bs.TiersDemandeurId).HasColumnName("code_tiers_demandeur");
            // Each optional link on this voucher uses WithMany() with no argument, so none of the
            // related entities gets a collection of vouchers.
            HasOptional(bs => bs.TiersDemandeur).WithMany().HasForeignKey(bs => bs.TiersDemandeurId);

            Property(bs => bs.BonDeTravauxId).HasColumnName("code_bon_de_travaux");
            HasOptional(bs => bs.BonDeTravaux).WithMany().HasForeignKey(bs => bs.BonDeTravauxId);

            Property(bs => bs.OrdreDeReparationId).HasColumnName("code_OR");
            HasOptional(bs => bs.OrdreDeReparation).WithMany().HasForeignKey(bs => bs.OrdreDeReparationId);

            Property(bs => bs.TacheId).HasColumnName("code_tache");
            HasOptional(bs => bs.Tache).WithMany().HasForeignKey(bs => bs.TacheId);

            Property(bs => bs.DemandeDeFournitureId).HasColumnName("code_dfo");
            HasOptional(bs => bs.DemandeDeFourniture).WithMany().HasForeignKey(bs => bs.DemandeDeFournitureId); ;

            // Loan vouchers follow the same optional pattern, so one voucher may carry any mix of
            // these origins or none.
            Property(bs => bs.BonDePretId).HasColumnName("code_bpr");
            HasOptional(bs => bs.BonDePret).WithMany().HasForeignKey(bs => bs.BonDePretId);
        }
    }
}
