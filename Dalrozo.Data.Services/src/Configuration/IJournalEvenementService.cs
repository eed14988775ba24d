/*
 * Declares an event journal: CanLog tests an action, and AddToEventLog records an order number
 * with old and new values as short, the form CommandeService passes.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IJournalEvenementService : IServiceBase<JournalEvenement>
    {
        bool CanLog(LogEventAction action);
        void AddToEventLog(LogEventAction action, string numero_commande, short oldValue, short newValue);
    }
}
