/*
 * Records the accounting system's verdict on an order and finds orders by number or id.
 * ValidationComptable first finds exactly one order, by its accounting number or by its Dalrozo
 * number. It then checks the order's transfer and order states and reloads it from the database.
 * Next it maps the status to Accepte or Refuse, writes the transfer fields, saves, and logs the
 * old and new state through the journal service. Find combines up to three numbers and reports
 * ambiguous matches with a label built by the two GetNumero overloads. Every lookup failure throws
 * an Exception carrying a Strings message instead of returning null.
 */
using System;
using System.Data;
using System.Linq;
using Dalrozo.Data.DTOs.Achats;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Comptabilite;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Utils;
using Microsoft.Extensions.DependencyInjection;

namespace Dalrozo.Data.Services.Achats
{
    /// <summary>
    /// Adds accounting validation and lookups by number or by id to the generic entity service.
    /// </summary>
    public interface ICommandeService : IService<Commande>
    {
        void ValidationComptable(string status, string commentaires = null, string numeroEngagement = null, string numeroCommandeDalrozo = null, string numeroCommandeCompta = null, DateTime? dateVisaCompta = null, string signataireCompta = null, LigneCreditModifiee ligneCreditModifiee = null);
        Commande Find(string numeroEngagement = null, string numeroCommandeDalrozo = null, string numeroCommandeCompta = null);
        Commande FindById(int? commandeId);
    }

    public class CommandeService : Service<Commande>, ICommandeService
    {
        private IConfigurationApplicationService ConfigApplicationService { get; set; }
        private IJournalEvenementService JournalEvenementService { get; set; }

        /// <summary>
        /// Both services are stored for later calls: ValidationComptable and Find read the OS
        /// numbering setting on every call, and only ValidationComptable writes to the event
        /// journal.
        /// </summary>
        public CommandeService(IDbContext context, IConfigurationApplicationService configApplicationService, IJournalEvenementService journalEvenementService) : base(context)
        {
            ConfigApplicationService = configApplicationService;
            JournalEvenementService = journalEvenementService;
        }

        public void ValidationComptable(string status, string commentaires = null, string numeroEngagement = null, string numeroCommandeDalrozo = null, string numeroCommandeCompta = null, DateTime? dateVisaCompta = null, string signataireCompta = null, LigneCreditModifiee ligneCreditModifiee = null)
        {
            // The engagement number alone cannot identify the order here; a Dalrozo number or an
            // accounting number is required.
            if (string.IsNullOrWhiteSpace(numeroCommandeDalrozo) && string.IsNullOrWhiteSpace(numeroCommandeCompta)) {
                throw new Exception(Strings.LeNumeroDeCommandeDoitEtreRenseigne);
            }

            // A blank status is rejected before any query runs; a non-blank unknown value such as
            // "A" only fails later, at the switch default, and nothing is saved.
            if (string.IsNullOrWhiteSpace(status)) {
                throw new Exception(Strings.StatusInvalide);
            }

            var commandes = Set();

            // True when the Dalrozo number is blank, so the lookup goes by accounting number;
            // despite the name, true means the Dalrozo number is absent.
            var isNumeroDalrozo = string.IsNullOrWhiteSpace(numeroCommandeDalrozo);
            // The application setting decides whether a Dalrozo number is matched against
            // NumeroOS or against Numero.
            var isNumeroOS = ConfigApplicationService.GetValue<GenerationNumeroOS>(ParametreConfigApplication.GenerationNumeroOS) == GenerationNumeroOS.GenererNumeroOS;

            // When both numbers are given, only the Dalrozo number is used. For example, Dalrozo
            // "" and accounting "GF12" filter on NumeroCommandeCompta == "GF12".
            var query = isNumeroDalrozo
                ? commandes.Where(c => c.NumeroCommandeCompta == numeroCommandeCompta).AsQueryable()
                : isNumeroOS
                    ? commandes.Where(c => c.NumeroOS == numeroCommandeDalrozo).AsQueryable()
                    : commandes.Where(c => c.Numero == numeroCommandeDalrozo).AsQueryable();

            // Mirrors the branch chosen above for error messages; with the OS setting on and
            // Dalrozo number "A7", the label is "N° d'OS DALROZO A7".
            var numero = isNumeroDalrozo
                ? "N° de commande GF : " + numeroCommandeCompta
                : "N° " + (isNumeroOS ? "d'OS DALROZO" : "de commande DALROZO") + " " + numeroCommandeDalrozo;

            // Any and Count each send their own query; zero matches give the not-found error and
            // several give the ambiguity error, so First below only runs on exactly one match.
            if (query == null || !query.Any()) {
                throw new Exception(string.Format(Strings.AucuneCommandeNAEteTrouvee, numero));
            }

            if (query.Count() > 1) {
                throw new Exception(string.Format(Strings.PlusieursCommandesTrouvees, numero));
            }

            var commande = query.First();

            // Only an order whose transfer state is Accepte, TransfertAuto or Refuse can take a
            // status, so an order already refused can receive a new verdict.
            if (commande.EtatTransfertCompta != EtatTransfert.Accepte && commande.EtatTransfertCompta != EtatTransfert.TransfertAuto && commande.EtatTransfertCompta != EtatTransfert.Refuse) {
                throw new Exception(string.Format(Strings.LaCommandeNEstPasTransfereeEnCompta, numero));
            }

            // The order must also be Validee in Dalrozo, whatever its transfer state.
            if (commande.EtatCommande != EtatCommande.Validee) {
                throw new Exception(string.Format(Strings.LaCommandeNEstPasAccepteeDansDalrozo, numero));
            }

            ((System.Data.Entity.DbContext) Context).Entry(commande).Reload();

            // Read after the reload above, so the old value logged at the end is the state stored
            // in the database and not a copy held by the context.
            var etatTransfertPrecedent = commande.EtatTransfertCompta;
            EtatTransfert etatTransfert;

            // ToUpper makes the match case-insensitive, so "c" accepts and "r" refuses.
            switch (status.ToUpper()) {
                case "C":
                    etatTransfert = EtatTransfert.Accepte;

                    // A supplied credit line replaces any comments passed in. Its property values
                    // are read as strings and joined with the configured separator; a property
                    // that is not a string gives null, which string.Join writes as empty. For
                    // example, "A", "B" and "C" with separator ";" give "A;B;C".
                    if (ligneCreditModifiee != null) {
                        var properties = ligneCreditModifiee.GetType().GetProperties();
                        var props = new string[properties.Count()];

                        var i = 0;
                        foreach (var property in properties) {
                            props[i] = property.GetValue(ligneCreditModifiee, null) as string;
                            i++;
                        }

                        // First throws when the ParametresCompta table has no row, so an
                        // acceptance that carries a credit line needs that row.
                        var parametresCompta = this.Set<ParametresCompta>().First();
                        var separateur = parametresCompta.Separator;

                        commentaires = string.Join(separateur, props);
                    }

                    // The visa date and signatory are only written on acceptance; a refusal keeps
                    // the stored values.
                    commande.DateVisaGF = dateVisaCompta;
                    commande.SignataireGF = signataireCompta;
                    break;

                case "R":
                    etatTransfert = EtatTransfert.Refuse;

                    // A refusal always carries a message: a blank one is replaced by the default
                    // refusal text.
                    if (string.IsNullOrWhiteSpace(commentaires)) {
                        commentaires = Strings.PasDeMessageDeRefus;
                    }
                    break;

                default:
                    throw new Exception(Strings.StatusInvalide);
            }

            commande.EtatTransfertCompta = etatTransfert;
            // Comments are cut to their first 250 characters, so a 300-character joined credit
            // line keeps 250 of them; null stays null.
            commande.CommentairesTransfert = commentaires?.Length > 250 ? commentaires.Substring(0, 250) : commentaires;
            // Written for both statuses, so an engagement number not passed clears the stored one
            // to null.
            commande.NumeroEngagement = numeroEngagement;
            commande.DateDeTransfert = DateTime.Now;

            Context.SaveChanges();
            // The event is logged only after the save succeeds, using the Dalrozo Numero
            // whichever number was matched.
            JournalEvenementService.AddToEventLog(LogEventAction.UpdateStatusCommande, commande.Numero, (short) etatTransfertPrecedent, (short) etatTransfert);
        }

        /// <summary>
        /// Appends the formatted number to sentence, with " ; " between them. An empty number
        /// returns sentence unchanged, which may be null; for example, sentence null and numero
        /// "E1" give just the formatted "E1".
        /// </summary>
        private string GetNumero(string format, string numero, string sentence = null)
        {
            if (string.IsNullOrEmpty(numero)) {
                return sentence;
            }

            return (sentence == null ? string.Empty : sentence + " ; ") + string.Format(format, numero);
        }

        /// <summary>
        /// Builds a label from the non-empty numbers, in engagement, Dalrozo, accounting order.
        /// </summary>
        private string GetNumero(string numeroEngagement, string numeroCommandeDalrozo, string numeroCommandeCompta, bool numeroOS)
        {
            // Traced with engagement "E1", Dalrozo "" and accounting "C9": the Dalrozo step keeps
            // the first part, and the result is the formatted E1, then " ; ", then the formatted
            // C9.
            var result = GetNumero(Strings.NumeroDEngagement, numeroEngagement);
            result = GetNumero(numeroOS ? Strings.NumeroDOS : Strings.NumeroDeCommandeDalrozo, numeroCommandeDalrozo, result);
            result = GetNumero(Strings.NumeroDeCommandeCompta, numeroCommandeCompta, result);

            return result;
        }

        public Commande Find(string numeroEngagement = null, string numeroCommandeDalrozo = null, string numeroCommandeCompta = null)
        {
            // At least one number is required; each empty number is left out of the filter and the
            // others must all match.
            if (string.IsNullOrEmpty(numeroEngagement) && string.IsNullOrEmpty(numeroCommandeDalrozo) && string.IsNullOrEmpty(numeroCommandeCompta)) {
                throw new Exception(Strings.LeNumeroDeCommandeDoitEtreRenseigne);
            }

            var commandes = Set();
            var isNumeroOS = ConfigApplicationService.GetValue<GenerationNumeroOS>(ParametreConfigApplication.GenerationNumeroOS) == GenerationNumeroOS.GenererNumeroOS;

            Commande commande;
            try {
                // IsNullOrEmpty is used here, so a whitespace-only number is matched literally,
                // unlike in ValidationComptable. SingleOrDefault throws InvalidOperationException
                // on several matches, which is rethrown as the ambiguity message; lines and their
                // articles are loaded eagerly.
                commande = commandes.Include(c => c.Lignes.Select(l => l.Article)).SingleOrDefault(c =>
                    (string.IsNullOrEmpty(numeroEngagement) || c.NumeroEngagement == numeroEngagement) &&
                    (string.IsNullOrEmpty(numeroCommandeDalrozo) || (isNumeroOS ? c.NumeroOS == numeroCommandeDalrozo : c.Numero == numeroCommandeDalrozo)) &&
                    (string.IsNullOrEmpty(numeroCommandeCompta) || c.NumeroCommandeCompta == numeroCommandeCompta));
            }
            catch (InvalidOperationException) {
                throw new Exception(string.Format(Strings.PlusieursCommandesTrouvees, GetNumero(numeroEngagement, numeroCommandeDalrozo, numeroCommandeCompta, isNumeroOS)));
            }

            if (commande == null) {
                throw new Exception(string.Format(Strings.AucuneCommandeNAEteTrouvee, GetNumero(numeroEngagement, numeroCommandeDalrozo, numeroCommandeCompta, isNumeroOS)));
            }

            return commande;
        }

        public Commande FindById(int? commandeId)
        {
            // An id of 0 is treated like a missing one and gets the same message as a missing
            // number.
            if (commandeId == null || commandeId.Value == 0) {
                throw new Exception(Strings.LeNumeroDeCommandeDoitEtreRenseigne);
            }

            // Loads lines with their articles and the attachments; the not-found message below
            // shows the id instead of a number label.
            var commande = Set().Include(c => c.Lignes.Select(l => l.Article)).Include(c => c.PiecesJointes).FirstOrDefault(c => c.Id == commandeId.Value);

            if (commande == null) {
                throw new Exception(string.Format(Strings.AucuneCommandeNAEteTrouvee, commandeId));
            }

            return commande;
        }
    }
}
