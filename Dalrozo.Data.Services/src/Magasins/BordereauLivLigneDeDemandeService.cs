/*
 * Looks up delivery-slip lines tied to supply request lines, and can keep only rows changed since
 * a timestamp. As in the other store services, PostgreSQL results are loaded with ToList and
 * rewrapped as IQueryable, while other databases get a deferred query.
 */
using Dalrozo.Data.Models.Magasins;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
    public class BordereauLivLigneDeDemandeService : Service<BordereauLivLigneDeDemande>, IBordereauLivLigneDeDemandeService
    {
        public BordereauLivLigneDeDemandeService(IDbContext dbContext) : base(dbContext)
        {
        }

        public IQueryable<BordereauLivLigneDeDemande> GetBordereauLivLigneDeDemandeByDfoLigne(IEnumerable<int> dfoLigneIds, DateTime? upsizeTs = null)
        {
            var oq = upsizeTs.HasValue
                ? Queries(upsizeTs.Value)
                : Set();

            // An empty id list means no filter: every row from the base query is returned, not
            // none.
            if (dfoLigneIds.Any())
            {
                if (!Context.IsPostgre())
                {
                    // On other databases this result stays deferred, while on PostgreSQL it is
                    // loaded into memory; both branches filter the same way.
                    return oq.Where(bld => dfoLigneIds.Contains((int)bld.DemandeFournitureLigneId));
                }

                return oq.Where(bld => dfoLigneIds.Contains((int)bld.DemandeFournitureLigneId)).ToList().AsQueryable();
            }

            // The result is loaded here too, so every PostgreSQL path hands back in-memory
            // results.
            if (Context.IsPostgre())
            {
                return oq.ToList().AsQueryable();
            }

            return oq;
        }

        public override IQueryable<BordereauLivLigneDeDemande> Queries(DateTime? upsizeTs)
        {
            if (Context.IsPostgre())
            {
                return base.Queries(upsizeTs).ToList().AsQueryable();
            }

            return base.Queries(upsizeTs);
        }
    }
}
