/*
 * Maps Projet onto the Projet table with a required label of up to 100 characters, a required
 * number of up to 20 characters and a required work state. No CodeSequence is assigned.
 */
using Dalrozo.Data.Models.Interventions;
using System.Linq.Expressions;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class ProjetMap : DalrozoEntityTypeConfiguration<Projet>
    {
        public ProjetMap() : base()
        {
            this.ToTable("Projet");
            this.Property(i => i.Id).HasColumnName("code_projet");
            this.Property(i => i.Libelle).HasColumnName("libelle").HasMaxLength(100).IsRequired();
            this.Property(i => i.Numero).HasColumnName("numero_de_projet").HasMaxLength(20).IsRequired();
            this.Property(i => i.EtatTravaux).HasColumnName("code_etat_travaux").IsRequired();
        }
    }
}
