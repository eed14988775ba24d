/*
 * Maps Fournisseur to table TiersFournisseur; every other setting comes from the base mapping or
 * from EF conventions.
 */
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class FournisseurMap : DalrozoEntityTypeConfiguration<Fournisseur>
    {
        public FournisseurMap()
        {
            ToTable("TiersFournisseur");
        }
    }
}
