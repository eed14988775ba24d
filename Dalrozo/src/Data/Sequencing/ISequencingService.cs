/*
 * Contract that returns a sequence's next integer for a context, sequence id and date.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Sequencing
{
    public interface ISequencingService
    {
        int GetNextNumber(IDalrozoDbContext dalrozoDbContext, int sequenceId, System.DateTime currentDateTime);
    }
}
