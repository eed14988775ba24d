/*
 * Gives out the next integer of a stored sequence by incrementing its row and saving at once. If
 * the save hits an optimistic concurrency conflict, the row is reloaded and incremented again
 * until a save succeeds. The value never restarts.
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
    public class SequencingService : Data.Sequencing.ISequencingService
    {
        public int GetNextNumber(IDalrozoDbContext dalrozoDbContext, int sequenceId, DateTime currentDateTime)
        {
            Sequence sequence = dalrozoDbContext.Set<Sequence>().Find(sequenceId);
            for (;;)
            {
                try
                {
                    sequence.DernierNumero++;

                    dalrozoDbContext.SaveChanges();
                    break;
                }
                catch (DbUpdateConcurrencyException)
                {
                    // The tracked row is reloaded, so the retry increments the stored value.
                    ((System.Data.Entity.DbContext)dalrozoDbContext).Entry(sequence).Reload();
                    continue;
                }
            }
            // The value returned is the one that was saved, so a stored 9 returns 10.
            return sequence.DernierNumero;
        }
    }
}
