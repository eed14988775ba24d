/*
 * Holds the column and relationship setup shared by the line types derived from
 * BordereauLivraisonLigne. Being abstract and generic, it cannot be used alone: a subclass closes
 * T, this constructor configures the shared members on T, and the subclass then sets its own table
 * and key, so each of those tables carries these columns.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public abstract class BordereauLivraisonLigneMap<T> : DalrozoEntityTypeConfiguration<T>
        where T : BordereauLivraisonLigne
    {
        public BordereauLivraisonLigneMap()
        {
            Property(bll => bll.BordereauLivraisonId).HasColumnName("code_bl");

            // The bordereau is required with a bare WithMany(), so BordereauLivraison gets no
            // collection of these lines.
            HasRequired(bll => bll.BordereauLivraison).WithMany().HasForeignKey(bll => bll.BordereauLivraisonId);

            Property(bll => bll.NumeroColis).HasColumnName("numero_colis").HasMaxLength(50);

            Property(bll => bll.QuantiteLivree).HasColumnName("qte_livree");

            Property(bll => bll.EtatLivraison).HasColumnName("code_etat_livraison");

            Property(bll => bll.ReferentielColisId).HasColumnName("code_rcolis");

            // The colis reference is optional, so code_rcolis must be nullable.
            HasOptional(bll => bll.ReferentielColis).WithMany().HasForeignKey(bll => bll.ReferentielColisId);

            // SignatureId is mapped only as a column; no signature navigation is configured here.
            Property(bll => bll.SignatureId).HasColumnName("code_signature");
        }
    }
}
