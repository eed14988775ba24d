/*
 * Maps a supplier invoice to the Facture_Commande table. It also declares a required supplier and
 * an optional collection of invoice lines. The TTC amount is stored as its own column rather than
 * derived from the lines in this mapping.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Achats
{
    public class FactureMap : DalrozoEntityTypeConfiguration<Facture>
    {
        public FactureMap()
        {
            ToTable("Facture_Commande");

            Property(c => c.Id).HasColumnName("code_fact");
            Property(c => c.Auteur).HasColumnName("auteur");
            Property(c => c.DateFacture).HasColumnName("date_facture");
            Property(c => c.DateReception).HasColumnName("date_reception");
            Property(c => c.EtatComptable).HasColumnName("code_etat_comptable");
            Property(c => c.EtatFacture).HasColumnName("code_etat_facture");
            Property(c => c.MontantTTCFacture).HasColumnName("montant_ttc_fact");
            Property(c => c.Numero).HasColumnName("numero_facture");
            Property(c => c.NumeroDeMandat).HasColumnName("numero_mandat");
            Property(c => c.NumeroFactureFournisseur).HasColumnName("numero_facture_fournisseur");
            Property(c => c.TimeStamp).HasColumnName("upsize_ts");
            Property(c => c.TypeDeFacture).HasColumnName("code_type_facture");
            Property(c => c.FournisseurId).HasColumnName("code_tiers_fournisseur");

            // WithOptional lets an invoice line exist with a null FactureID. The key's column name
            // code_fact comes from FactureLigneMap.
            HasMany(c => c.Lignes).WithOptional().HasForeignKey(c => c.FactureID);
            // HasRequired means every invoice must reference a supplier through
            // code_tiers_fournisseur. Supplier quotes use the same column name, but there the
            // reference is optional.
            HasRequired(c => c.Fournisseur).WithMany().HasForeignKey(c => c.FournisseurId);
        }
    }
}
