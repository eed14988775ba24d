/*
 * Maps a fuel intake record (prise) to table spc_prise with EF6 fluent configuration, giving each
 * property an explicit column name plus required and maximum-length facets where set. Petrolier is
 * a required reference, while Patrimoine and Agent are optional ones, so their foreign keys may be
 * null. The other columns hold invoicing and accounting states, badge and pump identifiers,
 * import-file details and meter readings.
 */
namespace Dalrozo.Data.Mappings.Caburants
{
    using System.Data.Entity.ModelConfiguration;
    using Models.Carburants;
    using Models.Configuration;

    public class SPCPriseMap : DalrozoEntityTypeConfiguration<SPCPrise>
    {
        public SPCPriseMap() 
        {
            ToTable("spc_prise");
            // CodeSequence is a setting inherited from DalrozoEntityTypeConfiguration, and this
            // map selects its SPCPrise member.
            CodeSequence = CodeSequence.SPCPrise;

            Property(pc => pc.Id).HasColumnName("code_prise");
            // This column is required and limited to 40 characters in the model. The later
            // HasMaxLength limits (50, 10, 20, 30, 250 and 255) work the same way.
            Property(pc => pc.NumeroPrise).HasColumnName("numero_prise").IsRequired().HasMaxLength(40);
            Property(pc => pc.PetrolierId).HasColumnName("code_tiers_petrolier").IsRequired();
            // WithMany() with no argument declares no collection back on Petrolier. The key column
            // is code_tiers_petrolier, as set on the line above.
            HasRequired(pc => pc.Petrolier).WithMany().HasForeignKey(pc => pc.PetrolierId);
            Property(pc => pc.DatePrise).HasColumnName("date_prise").IsRequired();
            Property(pc => pc.MontantPriseTTC).HasColumnName("montant_prise_ttc").IsRequired();
            Property(pc => pc.MontantUnitaireTTC).HasColumnName("montant_unitaire_ttc").IsRequired();
            // These three ids are mapped only as plain columns, and this class configures no
            // navigation for them.
            Property(pc => pc.TypeCarburantId).HasColumnName("code_type_carburant");
            Property(pc => pc.SPCStationId).HasColumnName("code_station");
            Property(pc => pc.SPCCuveId).HasColumnName("code_cuve");
            Property(pc => pc.PatrimoineId).HasColumnName("code_pa");
            // The relationship is optional, so a prise whose code_pa is null has no Patrimoine.
            HasOptional(pc => pc.Patrimoine).WithMany().HasForeignKey(pc => pc.PatrimoineId);
            Property(pc => pc.TiersProprietaitId).HasColumnName("code_tiers_proprietaire");
            Property(pc => pc.TiersServiceId).HasColumnName("code_tiers_service");
            Property(pc => pc.ProprietaireBudgetId).HasColumnName("code_budget_pa");
            Property(pc => pc.NumeroContrat).HasColumnName("numero_contrat").HasMaxLength(50);
            Property(pc => pc.NumeroPompe).HasColumnName("numero_pompe").HasMaxLength(10);
            Property(pc => pc.TypeBadge).HasColumnName("code_type_badge");
            Property(pc => pc.NumeroBadgePatrimoine).HasColumnName("numero_badge_pa").HasMaxLength(20);
            Property(pc => pc.NumeroBadgeChauffeur).HasColumnName("numero_badge_chauffeur").HasMaxLength(20);
            Property(pc => pc.AgentId).HasColumnName("code_tiers_agent");
            // Agent follows the same optional pattern through column code_tiers_agent.
            HasOptional(pc => pc.Agent).WithMany().HasForeignKey(pc => pc.AgentId);
            Property(pc => pc.AgentId).HasColumnName("code_tiers_agent");
            Property(pc => pc.BudgetOrdreId).HasColumnName("code_budget_ordre");
            // Facture and the two state codes are required, while the matching dates and
            // NumeroFacture are left optional in this map.
            Property(pc => pc.Facture).HasColumnName("facture").IsRequired();
            Property(pc => pc.EtatFacturation).HasColumnName("code_etat_facturation").IsRequired();
            Property(pc => pc.EtatCompta).HasColumnName("code_etat_compta").IsRequired();
            Property(pc => pc.DateEtatCompta).HasColumnName("date_etat_compta");
            Property(pc => pc.DateFacturation).HasColumnName("date_facturation");
            Property(pc => pc.NumeroFacture).HasColumnName("numero_facture").HasMaxLength(30);

            Property(pc => pc.TypePrise).HasColumnName("code_type_prise").IsRequired();
            Property(pc => pc.GenrePrise).HasColumnName("code_genre_prise");
            Property(pc => pc.NumeroFormat).HasColumnName("numero_format");
            Property(pc => pc.Observations).HasColumnName("observations").HasMaxLength(250);
            Property(pc => pc.CalculCompteur).HasColumnName("calculcompteur").IsRequired();
            Property(pc => pc.DateImport).HasColumnName("date_import");
            Property(pc => pc.InsizeTs).HasColumnName("insize_ts");
            Property(pc => pc.NomFichierImport).HasColumnName("nom_fichier_import").HasMaxLength(255);
            Property(pc => pc.LigneFichierImport).HasColumnName("lig_fichier_import");
            Property(pc => pc.Volume).HasColumnName("volume").IsRequired();
            Property(pc => pc.Compteur).HasColumnName("compteur");
            Property(pc => pc.CompteurInitial).HasColumnName("compteur_initial");
        }
    }
}
