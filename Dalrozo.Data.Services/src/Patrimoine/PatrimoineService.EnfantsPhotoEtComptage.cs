/*
 * Reads patrimoine data for callers. It returns the active children of a parent through their open
 * affectations, serves one record's first photo as a downloadable attachment with a fallback
 * image, and counts non-archived equipment, sites and declarative elements. All three methods
 * query through the service's context.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Commun;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        public IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineChildren(int codePaPere)
        {           
            // Only affectations with no end date count, so a child reassigned elsewhere drops out;
            // the query is deferred and runs when the caller enumerates it.
            var query = from pa in GetPatrimoineActif()
                        join aff in this.Set<PatrimoineAffectation>() on pa.Id equals aff.PatrimoineId
                        where aff.DateFin == null && aff.PatrimoinePereId == codePaPere
                        select pa;
            return query;
        }

        public HttpResponseMessage GetPhoto(HttpRequestMessage request, int id)
        {
            byte[] bytes = null;
            var pat = Set()
                    .Include(i => i.Photos)
                    .FirstOrDefault(x => x.Id == id);
            // A missing record and a record without photos both get the fallback image.
            if (pat == null || pat.Photos.Count == 0)
            {
                bytes = ImageHelper.GetBytesFromImageNonDispo();
            }
            else
            {
                // No ordering is applied, so this takes the first photo as loaded.
                bytes = pat.Photos.First().Image;
            }

            using (var ms = new System.IO.MemoryStream(bytes))
            {
                var result = new HttpResponseMessage();
                // No extension is added; for example, id 42 gives "photo_42".
                var fileName = "photo_" + id;

                result.Content = new ByteArrayContent(ms.ToArray());
                result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
                result.Content.Headers.ContentDisposition.FileName = fileName;
                result.Content.Headers.ContentLength = ms.Length;

                return result;
            }
        }

        public int GetEquipementsActifsCount()
        {
            var equipementQuery = this.Set<Models.Patrimoine.Patrimoine>()
                    .AsNoTracking()
                    .Where(pa => 
                            (pa is Equipement || pa is Site || pa is ElementDeclaratifPatrimoine)
                            && !pa.Archivage)
                    .Select(pa => pa.Id)
                    ;
            // The query only executes at Count, so this toggle wraps that call rather than the
            // query's construction, and the second call restores the flag to true.
            Context.Initialize(false);
            var count = equipementQuery.Count();
            Context.Initialize(true);

            return count;
        }
    }
}
