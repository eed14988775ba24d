/*
 * Maps BonDePret entities onto the Bon_pret table with their key, a loan number and an optional
 * link to a managing Tiers.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Prets;

namespace Dalrozo.Data.Mappings.Prets
{
    public class BonDeSortieMap : DalrozoEntityTypeConfiguration<Dalrozo.Data.Models.Prets.BonDePret>
    {
        public BonDeSortieMap()
            : base()
        {
            ToTable("Bon_pret");

            Property(bs => bs.Id).HasColumnName("code_bpr");

            Property(bs => bs.Numero).HasColumnName("numero_pret");

            // IsOptional lets code_tiers_gestionnaire be null, which matches the HasOptional
            // relation on the next line.
            Property(i => i.TiersGestionnaireId).HasColumnName("code_tiers_gestionnaire").IsOptional();
            HasOptional(bs => bs.TiersGestionnaire).WithMany().HasForeignKey(bs => bs.TiersGestionnaireId);//Map relation to TiersGestionnaire
        }
    }
}
