/*
 * Maps TiersRole onto TIERSROLE_AFFECTATION. Each row ties a Tiers, through CODE_TIERS, to a role
 * code for a start and end date, with a comment of at most 255 characters and a principal-role
 * flag.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;
namespace Dalrozo.Data.Mappings.Ressources
{
    public class TiersRoleMap : DalrozoEntityTypeConfiguration<TiersRole>
    {
        public TiersRoleMap()
            : base()
        {
            ToTable("TIERSROLE_AFFECTATION");

            CodeSequence = CodeSequence.TIERSROLE_AFFECTATION;

            Property(tp => tp.Id).HasColumnName("CODE_TR");
            // TiersId is the foreign key for the relation below and for the TiersRoles collection
            // that TiersMap configures from the Tiers side.
            Property(tp => tp.TiersId).HasColumnName("CODE_TIERS");

            //Map relation to Tiers
            HasRequired<Tiers>(tp => tp.Tiers).WithMany(t => t.TiersRoles).HasForeignKey(tp => tp.TiersId);

            Property(tp => tp.RoleId).HasColumnName("CODE_ROLE");
            Property(tp => tp.DateDeDebut).HasColumnName("DATE_DEBUT");
            Property(tp => tp.DateDeFin).HasColumnName("DATE_FIN");
            Property(tp => tp.Commentaire).HasColumnName("COMMENTAIRES").HasMaxLength(255);
            Property(tp => tp.RolePrincipal).HasColumnName("ROLE_PRINCIPAL");
        }
    }
}
