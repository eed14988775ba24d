/*
 * Maps a store to the Magasin table, with length limits on its label and number and a required
 * link to its collectivité.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;

 

namespace Dalrozo.Data.Mappings.Magasins
{
    public class MagasinMap : DalrozoEntityTypeConfiguration<Magasin>
    {
        public MagasinMap()
        {   
            this.ToTable("Magasin");
            this.Property(i => i.Id).HasColumnName("code_magasin");
            this.Property(i => i.Libelle).HasColumnName("libelle").HasMaxLength(50);
            this.Property(i => i.Number).HasColumnName("numero").HasMaxLength(10);
            this.Property(i => i.CollectiviteId).HasColumnName("code_tiers_collectivite");
            // This relationship is required: CollectiviteId is a non-nullable key, so every store
            // belongs to one collectivité.
            this.HasRequired(x => x.Collectivite).WithMany().HasForeignKey(x => x.CollectiviteId);
        }
    }
}
