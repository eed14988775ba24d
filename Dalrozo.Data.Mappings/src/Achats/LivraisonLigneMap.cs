/*
 * Maps LivraisonLigne entities to the Livraison_Ligne table for Entity Framework 6. It renames
 * each property's column and links each line to a CommandeVentilLigne, a CommandeLigne, an
 * optional DemandeFournitureLigne and its parent BonDeLivraison.
 */
using System.Data.Entity.ModelConfiguration.Configuration;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Achats
{
    public class LivraisonLigneMap : DalrozoEntityTypeConfiguration<LivraisonLigne>
    {
        public LivraisonLigneMap()
        {
            this.ToTable("Livraison_Ligne");

            this.Property(l => l.Id).HasColumnName("code_liv_ligne");

            this.Property(l => l.CommandeVentilLigneId).HasColumnName("code_vent_ligne");
            // HasRequired makes code_vent_ligne non-nullable. WithMany() with no argument gives
            // CommandeVentilLigne no collection back to these lines.
            this.HasRequired(l => l.CommandeVentilLigne).WithMany().HasForeignKey(ll => ll.CommandeVentilLigneId);

            this.Property(l => l.CommandeLigneId).HasColumnName("code_cde_ligne");
            this.HasRequired(l => l.CommandeLigne).WithMany().HasForeignKey(ll => ll.CommandeLigneId);

            this.Property(l => l.DemandeFournitureLigneId).HasColumnName("code_dfo_ligne");
            // HasOptional lets code_dfo_ligne be null, so a line can exist without a
            // DemandeFournitureLigne.
            this.HasOptional(l => l.DemandeFournitureLigne).WithMany().HasForeignKey(l => l.DemandeFournitureLigneId);

            this.Property(l => l.QteLivree).HasColumnName("qte_livree");

            this.Property(l => l.BonDeLivraisonId).HasColumnName("code_liv");
            // This relation names BonDeLivraison.Lignes as its inverse, so a line added to that
            // collection gets its BonDeLivraisonId set when changes are detected.
            this.HasRequired(l => l.BonDeLivraison).WithMany(bl => bl.Lignes).HasForeignKey(l => l.BonDeLivraisonId);
        }
    }
}
