/*
 * Maps patrimony assignments to Patrimoine_Affectation. Each row ties a patrimony item to a period
 * that has a required start and an optional end, and stores its full code and label, level,
 * quantity and divestment flag. The required Patrimoine link is the inverse of the patrimony's
 * Affectations collection. The parent item, parent equipment, third party and agent are optional
 * lookups with no back collection.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class PatrimoineAffectationMap : DalrozoEntityTypeConfiguration<PatrimoineAffectation>
    {
        public PatrimoineAffectationMap()
        {
            //configuration de la table
            ToTable("Patrimoine_Affectation");
            CodeSequence = CodeSequence.PATRIMOINE_AFFECTATIONS;

            //mapping des champs
            Property(i => i.Id).HasColumnName("code_paf");
            Property(i => i.PatrimoineId).HasColumnName("code_pa").IsRequired();
            Property(i => i.PatrimoinePereId).HasColumnName("code_pa_pere");
            Property(i => i.DateDebut).HasColumnName("date_debut").IsRequired();
            // DateFin, PatrimoinePereId and EquipementParentId set no IsRequired, so their
            // nullability follows their CLR types.
            Property(i => i.DateFin).HasColumnName("date_fin");
            Property(i => i.CodeComplet).HasColumnName("code_complet").HasMaxLength(512).IsRequired();
            Property(i => i.LibelleComplet).HasColumnName("libelle_complet").HasMaxLength(4000).IsRequired();
            Property(i => i.Niveau).HasColumnName("niveau").IsRequired();
            Property(i => i.Quantite).HasColumnName("quantite").IsRequired();
            Property(i => i.Desinvestissement).HasColumnName("desinvestissement").IsRequired();
            Property(i => i.EquipementParentId).HasColumnName("code_pa_equipement");
            Property(i => i.TiersId).HasColumnName("code_tiers").IsOptional();
            Property(i => i.AgentId).HasColumnName("code_tiers_agent").IsOptional();

            //configuration des relations
            HasRequired(paf => paf.Patrimoine).WithMany(pa => pa.Affectations).HasForeignKey(paf => paf.PatrimoineId);
            // PatrimoinePere and EquipementParent are separate optional links, so an assignment
            // may point at a parent patrimony, a parent equipment, both or neither.
            HasOptional(paf => paf.PatrimoinePere).WithMany().HasForeignKey(paf => paf.PatrimoinePereId);
            HasOptional(paf => paf.EquipementParent).WithMany().HasForeignKey(paf => paf.EquipementParentId);
            //overrides
            HasOptional(paf => paf.Tiers).WithMany().HasForeignKey(paf => paf.TiersId);
            HasOptional(paf => paf.Agent).WithMany().HasForeignKey(paf => paf.AgentId);
        }
    }
}
