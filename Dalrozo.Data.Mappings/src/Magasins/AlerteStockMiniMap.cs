/*
 * Maps AlerteStockMini onto Utilisateur_AlerteStockMini by naming its key, store and domain
 * columns, on top of whatever AlerteBaseMap's constructor has already configured.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class AlerteStockMiniMap :AlerteBaseMap<AlerteStockMini>
    {
        public AlerteStockMiniMap()
        {
            ToTable("Utilisateur_AlerteStockMini");

            Property(a => a.Id).HasColumnName("code_uas");

            // MagasinId and DomaineId are only given column names; no relationship is configured
            // for either of them here.
            Property(a => a.MagasinId).HasColumnName("code_magasin");

            Property(a => a.DomaineId).HasColumnName("code_domaine");
        }
    }
}
