/*
 * Gives out the next number of a counter row that restarts every calendar month, and saves it
 * right away. The row is found by key, changed in memory and saved. If the save hits an optimistic
 * concurrency conflict, the row is reloaded from the database and the change is made again until a
 * save succeeds. The result is the row's own string form.
 */
#region Usings
using System;
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Data.Entity;
#endregion

namespace Dalrozo.Data.Services.Configuration
{
    public class NumberingService : Data.Numbering.INumberingService
    {
        public string GetNextNumber(IDalrozoDbContext dalrozoDbContext, int numberingId, DateTime currentDateTime)
        {
            Numerotation numerotation = dalrozoDbContext.Set<Numerotation>().Find(numberingId);
            for (;;)
            {
                try
                {
                    //  Reset if needs to be
                    if (currentDateTime.Year != numerotation.Annee || currentDateTime.Month != numerotation.Mois)
                    {
                        numerotation.Mois = currentDateTime.Month;
                        numerotation.Annee = currentDateTime.Year;
                        // A new month starts again at 1. For example, if 57 was the last number in
                        // March, the first call in April gives 1.
                        numerotation.DernierNumero = 1;
                    }
                    else
                        numerotation.DernierNumero++;

                    dalrozoDbContext.SaveChanges();
                    break;
                }
                catch (DbUpdateConcurrencyException)
                {
                    // The tracked row is reloaded, so the retry increments the stored value.
                    ((System.Data.Entity.DbContext)dalrozoDbContext).Entry(numerotation).Reload();
                    continue;
                }
            }
            return numerotation.ToString();
        }
    }
}
