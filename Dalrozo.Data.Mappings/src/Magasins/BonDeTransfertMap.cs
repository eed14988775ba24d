/*
 * Maps BonDeTransfert onto Bon_de_transfert with only its key and number columns.
 * BonDeTransfertArticleMap refers to these rows through code_bon_de_transfert.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class BonDeTransfertMap : DalrozoEntityTypeConfiguration<BonDeTransfert>
    {
        public BonDeTransfertMap()
        {
            //Nom de la table
            ToTable("Bon_de_transfert");

            Property(i => i.Id).HasColumnName("code_bon_de_transfert");

            Property(i => i.Numero).HasColumnName("numero_de_bon_de_transfert");
        }
    }
}
