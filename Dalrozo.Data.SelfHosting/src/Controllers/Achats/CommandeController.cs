/*
 * Exposes purchase-order endpoints: an accounting-validation PUT, a delivery-tracking GET and an
 * attachments GET. The PUT passes all its parameters straight to the order service. The tracking
 * GET looks up an order by its engagement or order numbers and maps it to a DTO. The attachments
 * GET collects the order's own files. On request it also collects those of the linked quote, that
 * quote's quote request, and the contract reached through the order's contract-year record, using
 * the four extra injected services. Each action carries its own License attribute in addition to
 * the class-level one.
 */
using System.Linq;
using System.Web.Http;
using Dalrozo.Data.DTOs.Achats;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Services.Achats;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Controllers.Achats
{
    [License("Commande")]
    public class CommandeController : DalrozoEntityController<ICommandeService, Commande>
    {
        /// <summary>
        /// These four services are used only by PiecesJointes, to walk from an order to its quote,
        /// quote request and contract.
        /// </summary>
        private readonly IDemandeDeDevisService _demandeDeDevisService;
        private readonly IDevisService _devisService;
        private readonly IMarcheService _marcheService;
        private readonly IMarcheExerciceService _marcheExerciceService;

        public CommandeController(IContext context, ICommandeService service, IDemandeDeDevisService demandeDeDevisService,
            IDevisService devisService, IMarcheService marcheService, IMarcheExerciceService marcheExerciceService) : base(context, service)
        {
            _demandeDeDevisService = demandeDeDevisService;
            _devisService = devisService;
            _marcheService = marcheService;
            _marcheExerciceService = marcheExerciceService;
        }

        [HttpPut]
        [License("ValidationComptable")]
        public void ValidationComptable(string status, string commentaires = null, string numeroEngagement = null, string numeroCommandeDalrozo = null, string numeroCommandeCompta = null, System.DateTime? dateVisaCompta = null, string signataireCompta = null, [FromUri]LigneCreditModifiee ligneCreditModifiee = null)
        {
            // Nothing is checked here; every argument goes to the service unchanged, and
            // ligneCreditModifiee is bound from the query string because of FromUri.
            Service.ValidationComptable(status, commentaires, numeroEngagement, numeroCommandeDalrozo, numeroCommandeCompta, dateVisaCompta, signataireCompta, ligneCreditModifiee);
        }

        [HttpGet]
        [ActionName("SuiviLivraison")]
        [License("SuiviLivraison")]
        public CommandeSuiviLivraisonDTO SuiviLivraison(string numeroEngagement = null, string numeroCommandeDalrozo = null, string numeroCommandeCompta = null)
        {
            // All three identifiers are optional; which of them Find actually matches on is
            // decided by the service.
            return Mapper.Map<CommandeSuiviLivraisonDTO>(Service.Find(numeroEngagement, numeroCommandeDalrozo, numeroCommandeCompta));
        }

        [HttpGet]
        [ActionName("PiecesJointes")]
        [License("PiecesJointes")]
        public System.Linq.IQueryable<PieceJointeDTO> PiecesJointes(string numeroEngagement = null, string numeroCommandeDalrozo = null, string numeroCommandeCompta = null, int? commandeId = null, bool? inclureDevis = null)
        {
            // commandeId takes precedence: when it is supplied, the three business numbers are
            // ignored and the lookup is by id.
            var commande = commandeId == null ? Service.Find(numeroEngagement, numeroCommandeDalrozo, numeroCommandeCompta) : Service.FindById(commandeId);
            if (commande == null)
            {
                // An unknown order yields null rather than an empty sequence, so callers must
                // handle both outcomes.
                return null;
            }

            // ToList makes a new list, so the AddRange calls below grow this local copy and leave
            // the order's own collection untouched.
            var piecesJointes = commande.PiecesJointes.ToList();
            // Only an explicit true adds the related files; both null and false return the order's
            // attachments alone.
            if (inclureDevis == true)
            {
                if (commande.DevisId != null)
                {
                    // The quote is looked up first, and the quote request is only reachable
                    // through it, so a missing quote also skips the request's files.
                    var devis = _devisService.GetById(commande.DevisId.Value);
                    if (devis != null)
                    {
                        var piecesJointesDevis = devis.PiecesJointes.ToList();
                        if (piecesJointesDevis != null && piecesJointesDevis.Any())
                        {
                            piecesJointes.AddRange(piecesJointesDevis);
                        }

                        if (devis.Demande_Devis_Id != null)
                        {
                            var demandeDeDevis = _demandeDeDevisService.GetById(devis.Demande_Devis_Id.Value);
                            if (demandeDeDevis != null)
                            {
                                var piecesJointesDemande = demandeDeDevis.PiecesJointes.ToList();
                                if (piecesJointesDemande != null && piecesJointesDemande.Any())
                                {
                                    piecesJointes.AddRange(piecesJointesDemande);
                                }
                            }
                        }
                    }
                }

                // This contract branch does not depend on the quote branch, so an order with a
                // contract year but no quote still gets the contract's files.
                if (commande.MarcheExerciceId != null)
                {
                    var marcheExercice = _marcheExerciceService.GetById(commande.MarcheExerciceId.Value);
                    if (marcheExercice != null)
                    {
                        var marche = _marcheService.GetById(marcheExercice.MarcheId);
                        if (marche != null)
                        {
                            var piecesJointesMarche = marche.PiecesJointes.ToList();
                            if (piecesJointesMarche != null && piecesJointesMarche.Any())
                            {
                                piecesJointes.AddRange(piecesJointesMarche);
                            }
                        }
                    }
                }
            }
            // The result lists the order's files first, then the quote's, then the request's, then
            // the contract's; no duplicates are removed.
            return Mapper.Map<System.Collections.Generic.IEnumerable<PieceJointeDTO>>(piecesJointes).AsQueryable();
        }
    }
}
