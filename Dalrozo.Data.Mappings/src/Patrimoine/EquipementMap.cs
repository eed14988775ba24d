/*
 * Maps Equipement to the PatrimoineEquipement table, pairing each measure column with a required
 * column that holds the matching sum over child elements. Its characteristic values are linked
 * through a required PatrimoineId. The road type is an optional lookup whose key, CodeTypeDeVoie,
 * is declared optional, so the column setting and the relation agree.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class EquipementMap : DalrozoEntityTypeConfiguration<Equipement>
    {
        public EquipementMap()
        {
            ToTable("PatrimoineEquipement");

            Property(pe => pe.CodeTypeEquipement).HasColumnName("code_type_equipement").IsRequired();
            Property(pe => pe.CodeTypeDeVoie).HasColumnName("CODE_TYPE_DE_VOIE").IsOptional();
            Property(pe => pe.Largeur).HasColumnName("largeur").IsOptional();
            // The equipment's own width may be null, but the sum over its children is required.
            // Length, surface and element count follow the same split below.
            Property(pe => pe.SommeLargeursEnfants).HasColumnName("somme_largeurs_enfants").IsRequired();
            Property(pe => pe.Longueur).HasColumnName("longueur").IsOptional();
            Property(pe => pe.SommeLongueursEnfants).HasColumnName("somme_longueurs_enfants").IsRequired();
            Property(pe => pe.Surface).HasColumnName("surface").IsOptional();
            Property(pe => pe.SommeSurfacesEnfants).HasColumnName("somme_surfaces_enfants").IsRequired();
            Property(pe => pe.NombreDElement).HasColumnName("nombre_d_element").IsOptional();
            Property(pe => pe.SommeNombreDElementsEnfants).HasColumnName("somme_nb_elements_enfants").IsRequired();
            Property(pe => pe.UpsizeTs).HasColumnName("upsize_ts").IsRequired();
            // These four totals set neither IsRequired nor IsOptional, so their nullability
            // follows Entity Framework's convention for the property's CLR type.
            Property(pe => pe.SommeAllEqtTypeSurface).HasColumnName("sum_all_eqt_type_surface");
            Property(pe => pe.SommeAllEqtTypeQty).HasColumnName("sum_all_eqt_type_qty");
            Property(pe => pe.SommeAllEqtTypeWidth).HasColumnName("sum_all_eqt_type_width");
            Property(pe => pe.SommeAllEqtTypeLength).HasColumnName("sum_all_eqt_type_length");

            Property(pe => pe.Observations).HasColumnName("observations").HasMaxLength(4000).IsOptional();

            //Relations
            HasMany(pe => pe.Caracteristiques).WithRequired().HasForeignKey(evc => evc.PatrimoineId);

            //Overrides
            HasOptional(pe => pe.TypeDeVoie).WithMany().HasForeignKey(pe => pe.CodeTypeDeVoie);
        }
    }
}
