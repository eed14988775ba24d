/*
 * Reads work natures, split by the ParcAuto flag, without change tracking. GetByCriteres reuses
 * GetNaturesDesTravaux when a flag is given and the whole set otherwise, then narrows the result
 * by label.
 */
using Dalrozo.Data;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.References
{
    public class NaturesDesTravauxService : Service<NatureDesTravaux>, INaturesDesTravauxService
    {
        public NaturesDesTravauxService(IDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// With no argument, parcAuto is false, so only records whose ParcAuto is false are
        /// returned.
        /// </summary>
        public System.Linq.IQueryable<NatureDesTravaux> GetNaturesDesTravaux(bool parcAuto = false)
        {
            return Set().Where(nt => nt.ParcAuto == parcAuto).AsNoTracking();
        }

        public IQueryable<NatureDesTravaux> GetByCriteres(string libelle, bool? parcAuto)
        {
            Context.AutoDetectChangesEnabled = false;
            IQueryable<NatureDesTravaux> values = null;
            if (parcAuto.HasValue)
            {
                values = GetNaturesDesTravaux((bool)parcAuto);
            }
            else
            {
                // A null parcAuto applies no flag filter, so records of both kinds are included.
                values = Set();
            }
            if (!string.IsNullOrEmpty(libelle))
            {
                // Upper-casing both sides makes the label match a case-insensitive substring test.
                values = values.Where(nt => nt.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }
            Context.AutoDetectChangesEnabled = true;
            return values.AsNoTracking();
        }
    }
}
