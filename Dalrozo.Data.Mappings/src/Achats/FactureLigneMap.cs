/*
 * Maps an invoice line to the FactureCommande_ligne table as scalar columns only. No navigation
 * properties are configured here, and the link to the invoice is declared from FactureMap through
 * FactureID.
 */
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Mappings.Achats
{
    public class FactureLigneMap : DalrozoEntityTypeConfiguration<FactureLigne>
    {
        public FactureLigneMap()
        {
            ToTable("FactureCommande_ligne");

            Property(c => c.Id).HasColumnName("code_fact_ligne");
            // The order-line, fee-line and allocation references are kept as raw ids with no
            // relationships configured. The database schema alone decides whether they must match
            // existing rows.
            Property(c => c.IdCommandeLigne).HasColumnName("code_cde_ligne");
            Property(c => c.FactureID).HasColumnName("code_fact");
            Property(c => c.IdFraisLigne).HasColumnName("code_frais_ligne");
            Property(c => c.IdVentilationFraisLigne).HasColumnName("code_vent_frais");
            Property(c => c.IdVentilationligne).HasColumnName("code_vent_ligne");
            Property(c => c.PrixHTFacture).HasColumnName("prix_ht_fact");
            Property(c => c.QuantiteFacturee).HasColumnName("qte_fact");
            // Two separate discounts are stored per line, one global and one for the line itself.
            // This mapping does not combine them.
            Property(c => c.RemiseGlobaleFacture).HasColumnName("remise_globale_fact");
            Property(c => c.RemiseLigneFacture).HasColumnName("remise_ligne_fact");
            Property(c => c.TauxDeTva).HasColumnName("taux_de_tva");
            // This only renames the column. Nothing in this constructor marks it as a row version
            // or a concurrency token.
            Property(c => c.TimeStamp).HasColumnName("upsize_ts");

        }
    }
}
