#region Usings
using Dalrozo.Data.Models.Configuration;
using System.Linq;
#endregion

namespace Dalrozo.Data.Services.Configuration
{
    /// <summary>
    /// Writes order audit entries, one row per logged column change, and only when logging is
    /// switched on both globally and for the given action.
    /// </summary>
    public class JournalEvenementService : ServiceBase<JournalEvenement>, IJournalEvenementService
    {
        #region Fields
        private IConfigurationApplicationService _configurationApplicationService;
        private IUtilisateursService _utilisateursService;

        private Sequencing.ISequencingService _sequencingService;
        #endregion

        #region Constructors
        public JournalEvenementService(IDbContext dbContext,
            IConfigurationApplicationService configurationApplicationService,
            IUtilisateursService utilisateursService,
            Sequencing.ISequencingService sequencingService
            ) : base(dbContext)
        {
            _configurationApplicationService = configurationApplicationService;
            _utilisateursService = utilisateursService;
            _sequencingService = sequencingService;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Determines weather or not the action passed in parameter can be logged.
        /// </summary>
        /// <param name="action">The constant of <see cref="LogEventAction"/> corresponding to the action event id.</param>
        /// <returns></returns>
        public bool CanLog(LogEventAction action)
        {
            // The application-wide switch is checked first, so when it is off the per-action
            // configuration table is never queried.
            if (!_configurationApplicationService.GetValue<bool>(ParametreConfigApplication.PC_JOURNAUX_ACTIVATION))
                return false;

            // The action's enum value doubles as the configuration row id; an action with no
            // configuration row is treated as disabled.
            var selectedEvent = Set<ConfigurationJournalEvenement>().FirstOrDefault(x => x.Id == (int)action);
            return selectedEvent != null && selectedEvent.Actif;
        }

        /// <summary>
        /// Adds the log corresponding to the requested operation.
        /// </summary>
        /// <param name="action">The constant of <see cref="LogEventAction"/> corresponding to the action event id.</param>
        /// <param name="numeroCommande">The number of the order that caused the log.</param>
        /// <param name="oldValue">The old value of the logged column.</param>
        /// <param name="newValue">The new value of the logged column.</param>
        public void AddToEventLog(LogEventAction action, string numeroCommande, short oldValue, short newValue)
        {
            if (!CanLog(action))
                return;

            // Only the two order state changes map to a column below; any other action that passes
            // CanLog is still dropped here.
            if (action != LogEventAction.CHANGE_COMMANDE_ETAT && action != LogEventAction.CHANGE_COMMANDE_STATUT)
                return;

            var columnName = "";
            switch (action)
            {
                case LogEventAction.CHANGE_COMMANDE_ETAT:
                    columnName = "code_etat_commande";
                    break;
                case LogEventAction.CHANGE_COMMANDE_STATUT:
                    columnName = "code_etat_transfert";
                    break;
                default:
                    break;
            }
            var journalEvenement = new JournalEvenement
            {
                UserId = _utilisateursService.GetConnectedUserId(),
                ActionId = (int)action,
                TargetTable = Strings.Commande,
                NumeroBon = numeroCommande
            };
            // Each entry gets a single detail line whose id comes from a shared sequence rather
            // than from the database.
            journalEvenement.Lignes = new System.Collections.Generic.HashSet<JournalEvenementLigne>
            {
                new JournalEvenementLigne
                {
                    // The sequence is saved on its own before the entry is added, so a failure in
                    // the SaveChanges below leaves a consumed line id behind.
                    Id = _sequencingService.GetNextNumber((IDalrozoDbContext)Context, (int)IdentifiantSequence.JOURNAL_EVENEMENTS_LIGNE, Context.GetCurrentDateTime()),
                    JournalEvenement = journalEvenement,
                    ColumnName = columnName,
                    OldValue = oldValue.ToString(),
                    NewValue = newValue.ToString()
                }
            };

            Set().Add(journalEvenement);
            // The header and its detail line are saved together in this one call.
            Context.SaveChanges();
        }
        #endregion
    }
}
