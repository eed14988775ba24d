/*
 * Maps users onto the UTILISATEUR table with their name, login, password, email, agent code,
 * hashed password and salt columns. It also sets up the many-to-many link between users and groups
 * through the Groupe_utilisateur join table.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurMap : DalrozoEntityTypeConfiguration<Utilisateur>
    {
        public UtilisateurMap()
        {
            ToTable("UTILISATEUR");

            Property(i => i.Id).HasColumnName("CODE_USER");
            Property(i => i.Name).HasColumnName("NOM").HasMaxLength(50);
            Property(i => i.Login).HasColumnName("LOGIN").HasMaxLength(50);
            Property(i => i.Password).HasColumnName("MDP").HasMaxLength(50);
            Property(i => i.Email).HasColumnName("email");
            Property(i => i.CodeTiers).HasColumnName("CODE_TIERS_AGENT");
            Property(i => i.HashedPassword).HasColumnName("HASHED_PWD");
            Property(i => i.Salt).HasColumnName("SALT");
            //Ici hack pour correspondre au schéma upsize
            HasMany(u => u.Groupes).WithMany(g => g.Utilisateurs)
                .Map(m =>
                        {
                            // MapLeftKey names the join column for the Utilisateur side and
                            // MapRightKey the column for the Groupe side; swapping them would pair
                            // user codes with group ids.
                            m.MapLeftKey("code_user");
                            m.MapRightKey("code_groupe");
                            // Entity Framework treats Groupe_utilisateur as a pure join table,
                            // inserting and deleting its rows as the Groupes and Utilisateurs
                            // collections change.
                            m.ToTable("Groupe_utilisateur");
                        });
        }
    }
}
