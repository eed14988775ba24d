/*
 * Maps Tiers onto the TIERS table, with required type, name, active, dispute, coefficient and
 * INSIZE_TS columns. Each Tiers is the required parent of its affectations, roles and
 * characteristic values, and the optional parent of its addresses. It links optionally to a nature
 * and to a collectivity. Computed getters are kept out of the mapping entirely.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class TiersMap : DalrozoEntityTypeConfiguration<Tiers>
    {
        public TiersMap()
            : base()
        {
            ToTable("TIERS");

            CodeSequence = CodeSequence.TIERS;

            Property(t => t.Id).HasColumnName("CODE_TIERS");
            Property(t => t.Type).HasColumnName("CODE_TYPE_TIERS").IsRequired();
            Property(t => t.Prenom).HasColumnName("PRENOM").HasMaxLength(50);
            Property(t => t.Nom).HasColumnName("NOM_OU_RAISON_SOCIALE").HasMaxLength(255).IsRequired();
            Property(t => t.Numero).HasColumnName("NUMERO_TIERS").HasMaxLength(30);
            Property(t => t.CodeAnalytique).HasColumnName("CODE_ANALYTIQUE").HasMaxLength(20);
            Property(t => t.CiviliteId).HasColumnName("CODE_CIVILITE");
            Property(t => t.CodeIcone).HasColumnName("CODE_ICONE");
            // CollectiviteId is the foreign key for the optional Collectivite relation declared
            // further down.
            Property(t => t.CollectiviteId).HasColumnName("CODE_TIERS_COLLECTIVITE");

            Property(t => t.CodeNatureTiers).HasColumnName("CODE_NATURE_TIERS");
            // Because the relation is optional, a Tiers with a null CODE_NATURE_TIERS has no
            // NatureTiers, and no collection is added on the nature side.
            HasOptional(t => t.NatureTiers).WithMany().HasForeignKey(t => t.CodeNatureTiers);

            Property(t => t.Actif).HasColumnName("factif").IsRequired();
            Property(t => t.Litige).HasColumnName("flitige").IsRequired();
            Property(t => t.CoefBPM).HasColumnName("coef_bpm").IsRequired();

            Property(t => t.InsizeTs).HasColumnName("INSIZE_TS").IsRequired();
            
            //Map relation to TiersAffectation
            HasMany(t => t.Affectations).WithRequired().HasForeignKey(taf => taf.TiersId);
            //Map relation to TiersRole
            HasMany(t => t.TiersRoles).WithRequired().HasForeignKey(tr => tr.TiersId);
            //Map relation to TiersValeurCaracteristique
            HasMany(t => t.Caracteristiques).WithRequired().HasForeignKey(tvc => tvc.TiersId);

            // Map Relation to TiersAdresse
            HasMany(t => t.Adresses).WithOptional().HasForeignKey(tad => tad.TiersId);
            
            // This relation has no collection back on the collectivity, so CODE_TIERS_COLLECTIVITE
            // may stay null.
            HasOptional(t => t.Collectivite).WithMany().HasForeignKey(t => t.CollectiviteId);//Map relation to Collectivite

            //Exclude getter properties from mapping
            Ignore(t => t.ComputedProperties);
            // Ignored members have no column, and EF neither reads nor writes them, so their
            // values come only from the entity's own code.
            Ignore(t => t.AffectationCourante);
            Ignore(t => t.CurrentDate);
            Ignore(t => t.CodeComplet);
            Ignore(t => t.Niveau);
        }
    }
}
