/*
 * Exposes HTTP endpoints that read, create and modify patrimoine equipment of three kinds:
 * bâtiments, espaces verts and voiries. All reads and writes of patrimoine records go through
 * IPatrimoineService. The read actions pass their filters straight to the service with no
 * IActionsService check. Each create or update action checks that its target exists and that the
 * caller's actions, from IActionsService, include one for the record's kind; Valeur1 grants
 * creation and Valeur2 grants modification. Every failure path returns a 400 or 401 response with
 * a localized message and a Location header built from the ActionApi route. Eight of the nine
 * write endpoints also have a FromBody twin bound to a nested parameter class, and each twin
 * repeats its partner's checks, most adding a null-body guard.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineEquipement
{
    /// <summary>
    /// Each write action carries its own copy of the rights predicate and of the kind-to-message
    /// mapping. A change to the rule for one kind has to be made in the query-string action and in
    /// its FromBody twin, or the two routes will disagree.
    /// </summary>
    [License("PatrimoineEquipements", false)]
    [IgnoreNullValuesFilter]
    public class WsPatrimoineEquipementController :
        DalrozoEntityController<
            IPatrimoineService,
            Models.Patrimoine.Patrimoine>
    {
        #region Constructeurs

        /// <summary>
        /// Context and service are handed to the base constructor. The remaining services are kept
        /// in private properties, and only the write actions read them, for nature and
        /// characteristic lookups and for the caller's action rights.
        /// </summary>
        public WsPatrimoineEquipementController(IContext context,
            IPatrimoineService service,
            INaturePatrimoineService natureService,
            IUtilisateursService utilisateursService,
            IActionsService actionsService,
            ICaracteristiquesService caracteristiquesService)
            : base(context, service)
        {

            this.NaturePatrimoineService = natureService;
            this.UtilisateursService = utilisateursService;
            this.ActionsService = actionsService;
            this.CaracteristiquesService = caracteristiquesService;
        }

        #endregion Constructeurs

        #region Properties

        /// <summary>
        /// Resolves a NaturePatrimoineId to a nature. That nature's TypePatrimoine decides whether
        /// a requested kind is compatible (CreateEquipement) or which kind's right is required
        /// (CreateByCodeSIG).
        /// </summary>
        private INaturePatrimoineService NaturePatrimoineService { get; set; }

        private IUtilisateursService UtilisateursService { get; set; }

        /// <summary>
        /// Source of the caller's action list. Each write action asks it again on every call; the
        /// controller keeps no copy between calls.
        /// </summary>
        private IActionsService ActionsService { get; set; }

        /// <summary>
        /// Resolves CaracteristiqueId before CreateOrUpdateCaracteristique is called, so an unknown
        /// id is answered with a 400 and never reaches the patrimoine service.
        /// </summary>
        private ICaracteristiquesService CaracteristiquesService { get; set; }
        #endregion Properties

        #region ApiMethods

        /// <summary>
        /// Default GET route. It answers with the service's active-equipment query, and no
        /// IActionsService check applies here or to the other reads.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public override IQueryable<Models.Patrimoine.Patrimoine> Get()
        {
            return this.Service.GetPatrimoineEquipementsActifs();
        }

        /// <summary>
        /// There is no existence check here: whatever GetPatrimoineEquipementById returns is sent
        /// back as it is. The write actions below, by contrast, turn a missing record into a 400.
        /// </summary>
        [HttpGet]
        [ActionName("GetById")]
        [License("Obtenir", false)]
        public Models.Patrimoine.Patrimoine GetById([FromUri] int Id)
        {
            return this.Service.GetPatrimoineEquipementById(Id);
        }

        /// <summary>
        /// Binding requires ClassificationId1; levels 2 to 4 default to null. All four are
        /// forwarded in order, so the service decides how a null level affects the query.
        /// </summary>
        [HttpGet]
        [ActionName("GetByClassificationId")]
        [License("Obtenir", false)]
        public IQueryable<Models.Patrimoine.Patrimoine> GetByClassificationId([FromUri] int ClassificationId1,
                                                                [FromUri] int? ClassificationId2 = null,
                                                                [FromUri] int? ClassificationId3 = null,
                                                                [FromUri] int? ClassificationId4 = null)
        {
            return this.Service.GetPatrimoineEquipementsActifsByClassificationId(ClassificationId1, ClassificationId2, ClassificationId3, ClassificationId4);
        }

        /// <summary>
        /// Takes up to three characteristic/value pairs, and only the first pair is required. The
        /// pairs are forwarded by position, so CaracteristiqueId2 always travels with
        /// ValeurCaracteristique2 and CaracteristiqueId3 with ValeurCaracteristique3. Unlike Get,
        /// this returns the PatrimoineEquipement model type.
        /// </summary>
        [HttpGet]
        [ActionName("GetByValeurCaracteristique")]
        [License("Obtenir", false)]
        public IQueryable<Models.Patrimoine.PatrimoineEquipement> GetByValeurCaracteristique([FromUri] int CaracteristiqueId1,
                                                                [FromUri] string ValeurCaracteristique1,
                                                                [FromUri] int? CaracteristiqueId2 = null,
                                                                [FromUri] string ValeurCaracteristique2 = null,
                                                                [FromUri] int? CaracteristiqueId3 = null,
                                                                [FromUri] string ValeurCaracteristique3 = null)
        {
            return this.Service.GetPatrimoineEquipementsActifsByValeurCaracteristique(CaracteristiqueId1, ValeurCaracteristique1, CaracteristiqueId2, ValeurCaracteristique2, CaracteristiqueId3, ValeurCaracteristique3);
        }

        /// <summary>
        /// Takes up to three tiers/role pairs forwarded by position, and only TiersId1 and RoleId1
        /// are required. A TiersId2 supplied without RoleId2 is still passed on, with a null role
        /// beside it.
        /// </summary>
        [HttpGet]
        [ActionName("GetByBonsRoleTiers")]
        [License("Obtenir", false)]
        public IQueryable<Models.Patrimoine.PatrimoineEquipement> GetByBonsRoleTiers([FromUri] int TiersId1,
                                                                [FromUri] int RoleId1,
                                                                [FromUri] int? TiersId2 = null,
                                                                [FromUri] int? RoleId2 = null,
                                                                [FromUri] int? TiersId3 = null,
                                                                [FromUri] int? RoleId3 = null)
        {
            return this.Service.GetPatrimoineEquipementsActifsByBonsRoleTiers(TiersId1, RoleId1, TiersId2, RoleId2, TiersId3, RoleId3);
        }

        /// <summary>
        /// Every criterion is optional, and InclureSousEquipements defaults to false. The 19
        /// arguments at the call must follow the service signature exactly. Several neighbours
        /// share a type (the two NumeroPatrimoine strings, or the int? classification, tiers and
        /// role ids), so a swapped pair would still compile and would silently filter on the wrong
        /// field.
        /// </summary>
        [HttpGet]
        [ActionName("GetByCriteres")]
        [License("Obtenir", false)]
        public IQueryable<Models.Patrimoine.PatrimoineEquipement> GetByCriteres([FromUri] int? TypePatrimoineId = null,
                                                                [FromUri] int? NaturePatrimoineId = null,
                                                                [FromUri] string NumeroPatrimoine1 = null,
                                                                [FromUri] string NumeroPatrimoine2 = null,
                                                                [FromUri] int? QuartierId = null,
                                                                [FromUri] int? SecteurId = null,
                                                                [FromUri] int? ClassificationId1 = null,
                                                                [FromUri] int? ClassificationId2 = null,
                                                                [FromUri] string CodeSIG = null,
                                                                [FromUri] int? CaracteristiqueId1 = null,
                                                                [FromUri] string ValeurCaracteristique1 = null,
                                                                [FromUri] int? CaracteristiqueId2 = null,
                                                                [FromUri] string ValeurCaracteristique2 = null,
                                                                [FromUri] int? TiersId1 = null,
                                                                [FromUri] int? RoleId1 = null,
                                                                [FromUri] int? TiersId2 = null,
                                                                [FromUri] int? RoleId2 = null,
                                                                [FromUri] string LibelleComplet = null,
                                                                [FromUri] bool InclureSousEquipements = false)
        {
            return this.Service.GetPatrimoineEquipementsActifsByCriteres(TypePatrimoineId, NaturePatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2, QuartierId, SecteurId, ClassificationId1, ClassificationId2, CodeSIG, CaracteristiqueId1, ValeurCaracteristique1, CaracteristiqueId2, ValeurCaracteristique2, TiersId1, RoleId1, TiersId2, RoleId2, LibelleComplet, InclureSousEquipements);
        }

        /// <summary>
        /// Requires an action with Fonction.Batiments, TypeAction.Standard and Valeur1 set, then
        /// delegates to CreateEquipement with type code 1. The rights check runs before the nature
        /// is looked up, so a caller without the right gets a 401 even when NaturePatrimoineId is
        /// unknown.
        /// </summary>
        [HttpPost]
        [ActionName("CreateBatiment")]
        [License("Créer", false)]
        public HttpResponseMessage CreateBatiment([FromUri] int NaturePatrimoineId,
                                          [FromUri] string Prefixe,
                                          [FromUri] decimal Latitude,
                                          [FromUri] decimal Longitude,
                                          [FromUri] string codePere = null)
        {
            // A null action list is treated the same as a missing right and falls through to the
            // 401 below.
            var actions = this.ActionsService.GetActionsUtilisateur();

            if (actions != null)
            {
                // FirstOrDefault(...) != null works as an existence test: one matching action is
                // enough, and duplicate matches change nothing.
                if (actions.FirstOrDefault(x => x.Fonction == Fonction.Batiments && x.TypeAction == TypeAction.Standard && x.Valeur1) != null)
                {
                    return this.CreateEquipement(1, NaturePatrimoineId, Prefixe, Latitude, Longitude, codePere);
                }
            }

            // Reached when the list is null or no action matches. The message is specific to
            // bâtiments.
            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, Strings.LUtilisateurNAPasLaPermissionDeCreerUnBatiment);

            // Each error response in this controller sets Location to the link generated for the
            // ActionApi route with no route values. New error paths follow the same pattern.
            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;

        }

        /// <summary>
        /// Differs from the bâtiment and voirie actions in two ways. The required action uses
        /// TypeAction.Création instead of Standard, and CodeGenre is forwarded so that
        /// CreateEquipement can pass it to the service. Type code 2 is used.
        /// </summary>
        [HttpPost]
        [ActionName("CreateEspaceVert")]
        [License("Créer", false)]
        public HttpResponseMessage CreateEspaceVert([FromUri] int NaturePatrimoineId,
                                          [FromUri] string Prefixe,
                                          [FromUri] decimal Latitude,
                                          [FromUri] decimal Longitude,
                                          [FromUri] string codePere = null,
                                          [FromUri] int? CodeGenre = null)
        {
            // ToList materializes the actions once before the scan. The null-conditional keeps a
            // null result null, so the null check below still routes it to the 401.
            var actions = this.ActionsService.GetActionsUtilisateur()?.ToList();

            if (actions != null)
            {
                // E.g. a caller whose only EspacesVerts action has TypeAction.Standard and Valeur1
                // set does not match here and receives the 401.
                if (actions.FirstOrDefault(x => x.Fonction == Fonction.EspacesVerts && x.TypeAction == TypeAction.Création && x.Valeur1) != null)
                {
                    return this.CreateEquipement(2, NaturePatrimoineId, Prefixe, Latitude, Longitude, codePere, CodeGenre);
                }
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized,Strings.LUtilisateurNAPasLaPermissionDeCreerUnEspaceVert);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Same shape as CreateBatiment but for Fonction.Voiries with TypeAction.Standard and
        /// Valeur1, using type code 4. codeGenre is left at its default null.
        /// </summary>
        [HttpPost]
        [ActionName("CreateVoirie")]
        [License("Créer", false)]
        public HttpResponseMessage CreateVoirie([FromUri] int NaturePatrimoineId,
                                          [FromUri] string Prefixe,
                                          [FromUri] decimal Latitude,
                                          [FromUri] decimal Longitude,
                                          [FromUri] string codePere = null)
        {
            var actions = this.ActionsService.GetActionsUtilisateur();

            if (actions != null)
            {
                if (actions.FirstOrDefault(x => x.Fonction == Fonction.Voiries && x.TypeAction == TypeAction.Standard && x.Valeur1) != null)
                {
                    return this.CreateEquipement(4, NaturePatrimoineId, Prefixe, Latitude, Longitude, codePere);
                }
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, Strings.LUtilisateurNAPasLaPermissionDeCreerUneVoirie);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Shared by the three create actions and their body twins, after their own rights check.
        /// It validates the nature in two steps, existence then type compatibility, and only then
        /// asks the service to create the equipment under codePere. Its callers pass
        /// codeTypePatrimoine as 1, 2 or 4, and the error branch maps those values to bâtiments,
        /// espaces verts and voiries.
        /// </summary>
        private HttpResponseMessage CreateEquipement(int codeTypePatrimoine,
                                                int codeNaturePatrimoine,
                                                string prefixe,
                                                decimal latitude,
                                                decimal longitude,
                                                string codePere,
                                                int? codeGenre = null)
        {
            // A missing nature is reported as a 400 before any type test, so the type test below
            // never runs on null.
            var currentNature = this.NaturePatrimoineService.GetById(codeNaturePatrimoine);

            if (currentNature == null)
            {
                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.VeuillezFournirUnCodeNatureExistant);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            // Bitwise test: every bit of codeTypePatrimoine must be set in the nature's
            // TypePatrimoine value. E.g. a nature whose value converts to 6 passes with code 4 (6
            // & 4 = 4) but fails with code 1 (6 & 1 = 0). A value holding several bits therefore
            // passes for each of them.
            if (((int)currentNature.TypePatrimoine & codeTypePatrimoine) != codeTypePatrimoine)
            {
                // Chooses the localized kind name inserted into the error text. Only 1, 2 and 4
                // are mapped; any other code leaves the name empty in the formatted message.
                string typePatrimoine = string.Empty;

                if (codeTypePatrimoine == 1)
                {
                    typePatrimoine = Strings.Batiments;
                }
                else if (codeTypePatrimoine == 2)
                {
                    typePatrimoine = Strings.EspacesVerts;

                }
                else if (codeTypePatrimoine == 4)
                {
                    typePatrimoine = Strings.Voiries;
                }

                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, string.Format(Strings.VeuillezFournirUnCodeNatureCorrespondantAuTypeDePatrimoine, typePatrimoine));

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            //creation du patrimoine

            var patrimoineRetour = this.Service.CreateEquipementByCodePere(codeTypePatrimoine,
                                                                           codeNaturePatrimoine,
                                                                           prefixe,
                                                                           latitude,
                                                                           longitude,
                                                                           codePere,
                                                                           codeGenre);

            // Whatever CreateEquipementByCodePere returns is passed to CreatePostResponse to build
            // the reply. No further check is made here.
            return this.CreatePostResponse(patrimoineRetour);
        }

        /// <summary>
        /// Finds the record with GetByCodeSIG, whereas UpdateCaracteristiquesSIG uses
        /// GetEquipementByCodeSIG. It then requires the Standard action with Valeur2 for the
        /// record's kind before updating both coordinates. Both Latitude and Longitude are required
        /// by binding here.
        /// </summary>
        [HttpPut]
        [ActionName("UpdateLatitudeLongitude")]
        [License("Modifier", false)]
        public HttpResponseMessage UpdateLatitudeLongitude([FromUri] string CodeSIG,
                                                    [FromUri] decimal Latitude,
                                                    [FromUri] decimal Longitude)
        {

            // If several records share the code, FirstOrDefault keeps the first one the query
            // yields. If none does, the 400 below is returned.
            var patrimoine = this.Service.GetByCodeSIG(CodeSIG).FirstOrDefault();

            if (patrimoine == null)
            {

                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACeCodeSIG);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            // Actions are read only after the record is found, so an unknown CodeSIG gets a 400
            // before any rights check.
            var actions = this.ActionsService.GetActionsUtilisateur();

            if (actions != null)
            {
                // Matches an action whose Fonction corresponds to the record's kind: Voirie needs
                // Voiries, Batiment needs Batiments and EspaceVert needs EspacesVerts. TypeAction
                // must be Standard and Valeur2 must be set. A record of any other TypePatrimoine
                // matches no action and always ends in the 401.
                if (actions.FirstOrDefault(x => ((patrimoine.TypePatrimoine == TypePatrimoine.Voirie && x.Fonction == Fonction.Voiries) || (patrimoine.TypePatrimoine == TypePatrimoine.Batiment && x.Fonction == Fonction.Batiments) || (patrimoine.TypePatrimoine == TypePatrimoine.EspaceVert && x.Fonction == Fonction.EspacesVerts)) && x.TypeAction == TypeAction.Standard && x.Valeur2) != null)
                {
                    //mise a jour du patrimoine

                    var patrimoineRetour = this.Service.UpdateLatitudeLongitude(patrimoine.Id, Latitude, Longitude);

                    return this.CreatePutResponse(patrimoineRetour);
                }
            }

            // The message follows the record's kind. For a kind outside the three, it stays empty
            // and the 401 carries an empty message.
            string message = string.Empty;

            if (patrimoine.TypePatrimoine == TypePatrimoine.Batiment)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnBatiment;
            }
            else if (patrimoine.TypePatrimoine == TypePatrimoine.EspaceVert)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert;
            }
            else if (patrimoine.TypePatrimoine == TypePatrimoine.Voirie)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUneVoirie;
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, message);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Every value is optional, but at least one must be given: Latitude, Longitude or a
        /// non-empty URLSIG. That test comes first, so a call with nothing to change gets a 400
        /// without any lookup. The service receives the equipment object itself, with the absent
        /// values as null.
        /// </summary>
        [HttpPut]
        [ActionName("UpdateCaracteristiquesSIG")]
        [License("Modifier", false)]
        public HttpResponseMessage UpdateCaracteristiquesSIG([FromUri] string CodeSIG,
                                                        [FromUri] decimal? Latitude = null,
                                                        [FromUri] decimal? Longitude = null,
                                                        [FromUri] string URLSIG = null)
        {
            // E.g. URLSIG="" with no coordinates counts as nothing to change and jumps to the
            // final 400. Longitude=1.5 alone is enough to continue.
            if (Latitude != null || Longitude != null || !string.IsNullOrEmpty(URLSIG))
            {
                // The equipment is found by its SIG code with GetEquipementByCodeSIG, and the
                // first match is used.
                var patrimoineEquipement = this.Service.GetEquipementByCodeSIG(CodeSIG).FirstOrDefault();

                if (patrimoineEquipement == null)
                {

                    var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACeCodeSIG);

                    responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                    return responseErreur;
                }

                var actions = this.ActionsService.GetActionsUtilisateur();

                if (actions != null)
                {
                    // Same modify-right predicate as UpdateLatitudeLongitude, evaluated against
                    // the equipment's TypePatrimoine.
                    if (actions.FirstOrDefault(x => ((patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie && x.Fonction == Fonction.Voiries) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment && x.Fonction == Fonction.Batiments) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert && x.Fonction == Fonction.EspacesVerts)) && x.TypeAction == TypeAction.Standard && x.Valeur2) != null)
                    {
                        //mise a jour du patrimoine

                        var patrimoineRetour = this.Service.UpdateCaracteristiquesSIG(patrimoineEquipement, Latitude, Longitude, URLSIG);

                        return this.CreatePutResponse(patrimoineRetour);
                    }
                }

                string message = string.Empty;

                if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment)
                {
                    message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnBatiment;
                }
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert)
                {
                    message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert;
                }
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie)
                {
                    message = Strings.LUtilisateurNAPasLaPermissionDeModifierUneVoirie;
                }

                var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, message);

                response.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return response;
            }

            // Reached only when no value to change was supplied.
            var patrimoineRetourErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.VeuillezFournirAuMoinsUneValeurDeCaracteristiqueAModifier);

            patrimoineRetourErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return patrimoineRetourErreur;
        }

        #region Body Parameter Methods

        /// <summary>
        /// Same flow as UpdateCaracteristiquesSIG, with the values read from the body object. A
        /// null body is answered with ParametresIncorrects. A body with no value to change gets the
        /// same "at least one value" 400 as the query-string form.
        /// </summary>
        [HttpPut]
        [ActionName("UpdateCaracteristiquesSIGFromBody")]
        [License("Modifier", false)]
        public HttpResponseMessage UpdateCaracteristiquesSIGFromBody([FromBody] PeUpdateCaracteristiquesSIGObject updateCaracteristiquesSIGObject)
        {
            if (updateCaracteristiquesSIGObject != null)
            {
                // CodeSIG is not tested for emptiness here. It goes to GetEquipementByCodeSIG as
                // it is, and a lookup that finds nothing is answered with the usual 400.
                if (updateCaracteristiquesSIGObject.Latitude != null || updateCaracteristiquesSIGObject.Longitude != null || !string.IsNullOrEmpty(updateCaracteristiquesSIGObject.URLSIG))
                {
                    var patrimoineEquipement = this.Service.GetEquipementByCodeSIG(updateCaracteristiquesSIGObject.CodeSIG).FirstOrDefault();

                    if (patrimoineEquipement == null)
                    {

                        var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACeCodeSIG);

                        responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                        return responseErreur;
                    }

                    var actions = this.ActionsService.GetActionsUtilisateur();

                    if (actions != null)
                    {
                        if (actions.FirstOrDefault(x => ((patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie && x.Fonction == Fonction.Voiries) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment && x.Fonction == Fonction.Batiments) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert && x.Fonction == Fonction.EspacesVerts)) && x.TypeAction == TypeAction.Standard && x.Valeur2) != null)
                        {
                            //mise a jour du patrimoine

                            var patrimoineRetour = this.Service.UpdateCaracteristiquesSIG(patrimoineEquipement, updateCaracteristiquesSIGObject.Latitude, updateCaracteristiquesSIGObject.Longitude, updateCaracteristiquesSIGObject.URLSIG);

                            return this.CreatePutResponse(patrimoineRetour);
                        }
                    }

                    string message = string.Empty;

                    if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment)
                    {
                        message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnBatiment;
                    }
                    else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert)
                    {
                        message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert;
                    }
                    else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie)
                    {
                        message = Strings.LUtilisateurNAPasLaPermissionDeModifierUneVoirie;
                    }

                    var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, message);

                    response.Headers.Location = new Uri(Url.Link("ActionApi", null));

                    return response;
                }

                // The body was present but carried no value to change.
                var patrimoineRetourErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.VeuillezFournirAuMoinsUneValeurDeCaracteristiqueAModifier);

                patrimoineRetourErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return patrimoineRetourErreur;

            }
            // Reached only when the body bound to null.
            var patrimoineRetourErreurNonTrouve = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.ParametresIncorrects);

            patrimoineRetourErreurNonTrouve.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return patrimoineRetourErreurNonTrouve;
        }

        /// <summary>
        /// Body twin of CreateBatiment, with the same Batiments/Standard/Valeur1 check. The body's
        /// CodeGenre is not forwarded, so CreateEquipement receives null for it, as it does in the
        /// query-string version.
        /// </summary>
        [HttpPost]
        [ActionName("CreateBatimentFromBody")]
        [License("Créer", false)]
        public HttpResponseMessage CreateBatimentFromBody([FromBody] PeCreationObject peCreation)
        {
            var actions = this.ActionsService.GetActionsUtilisateur();

            if (actions != null)
            {
                if (actions.FirstOrDefault(x => x.Fonction == Fonction.Batiments && x.TypeAction == TypeAction.Standard && x.Valeur1) != null)
                {
                    return this.CreateEquipement(1, peCreation.NaturePatrimoineId, peCreation.Prefixe, peCreation.Latitude, peCreation.Longitude, peCreation.CodePere);
                }
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, Strings.LUtilisateurNAPasLaPermissionDeCreerUnBatiment);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Body twin of CreateEspaceVert. It keeps the TypeAction.Création requirement and is the
        /// only body-based create that forwards CodeGenre.
        /// </summary>
        [HttpPost]
        [ActionName("CreateEspaceVertFromBody")]
        [License("Créer", false)]
        public HttpResponseMessage CreateEspaceVertFromBody([FromBody] PeCreationObject peCreation)
        {
            var actions = this.ActionsService.GetActionsUtilisateur()?.ToList();

            if (actions != null)
            {
                if (actions.FirstOrDefault(x => x.Fonction == Fonction.EspacesVerts && x.TypeAction == TypeAction.Création && x.Valeur1) != null)
                {
                    return this.CreateEquipement(2, peCreation.NaturePatrimoineId, peCreation.Prefixe, peCreation.Latitude, peCreation.Longitude, peCreation.CodePere, peCreation.CodeGenre);
                }
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, Strings.LUtilisateurNAPasLaPermissionDeCreerUnEspaceVert);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Body twin of CreateVoirie, using type code 4 and the Voiries/Standard/Valeur1 right.
        /// CodeGenre from the body is ignored.
        /// </summary>
        [HttpPost]
        [ActionName("CreateVoirieFromBody")]
        [License("Créer", false)]
        public HttpResponseMessage CreateVoirieFromBody([FromBody] PeCreationObject peCreation)
        {
            var actions = this.ActionsService.GetActionsUtilisateur();

            if (actions != null)
            {
                if (actions.FirstOrDefault(x => x.Fonction == Fonction.Voiries && x.TypeAction == TypeAction.Standard && x.Valeur1) != null)
                {
                    return this.CreateEquipement(4, peCreation.NaturePatrimoineId, peCreation.Prefixe, peCreation.Latitude, peCreation.Longitude, peCreation.CodePere);
                }
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, Strings.LUtilisateurNAPasLaPermissionDeCreerUneVoirie);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;

        }

        /// <summary>
        /// Creates an equipment from a SIG code. The kind comes from the chosen nature rather than
        /// being fixed by the endpoint. The checks run in this order: non-empty CodeSIG, then an
        /// existing nature, then rights. The action list is fetched before the nature lookup but is
        /// consulted only after it.
        /// </summary>
        [HttpPost]
        [ActionName("CreateByCodeSIG")]
        [License("Créer", false)]
        public HttpResponseMessage CreateByCodeSIG([FromUri] string CodeSIG,
                                                [FromUri] decimal Latitude,
                                                [FromUri] decimal Longitude,
                                                [FromUri] int NaturePatrimoineId,
                                                [FromUri] string CodeSIGPere = null,
                                                [FromUri] string Libelle = null,
                                                [FromUri] DateTime? DateCreation = null,
                                                [FromUri] string URLSIG = null,
                                                [FromUri] string NumeroPatrimoine1Pere = null)
        {

            // An empty or null CodeSIG is rejected before any service is called.
            if (string.IsNullOrEmpty(CodeSIG))
            {
                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.VeuillezFournirUnCodeSig);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            var actions = this.ActionsService.GetActionsUtilisateur();

            // The whole nature object, not just its id, is later handed to CreateFromCodeSig.
            var currentNature = this.NaturePatrimoineService.GetById(NaturePatrimoineId);

            if (currentNature == null)
            {
                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.VeuillezFournirUnCodeNatureExistant);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            // Parsed as actions != null && (A || B || C). Each term pairs an equality test on the
            // nature's TypePatrimoine with a search for that kind's Standard action with Valeur1;
            // because && binds tighter than ||, a kind's search counts only when the nature is of
            // that kind. The type test is equality, not the bit mask used in CreateEquipement, and
            // espaces verts need Standard here rather than Création. E.g. a Voirie nature with
            // only a Batiments right makes every term false, so the caller gets a 401.
            if (actions != null && (currentNature.TypePatrimoine == TypePatrimoine.Batiment && actions.FirstOrDefault(x => x.Fonction == Fonction.Batiments && x.TypeAction == TypeAction.Standard && x.Valeur1) != null || currentNature.TypePatrimoine == TypePatrimoine.EspaceVert && actions.FirstOrDefault(x => x.Fonction == Fonction.EspacesVerts && x.TypeAction == TypeAction.Standard && x.Valeur1) != null || currentNature.TypePatrimoine == TypePatrimoine.Voirie && actions.FirstOrDefault(x => x.Fonction == Fonction.Voiries && x.TypeAction == TypeAction.Standard && x.Valeur1) != null))
            {
                // The optional values CodeSIGPere, Libelle, DateCreation, URLSIG and
                // NumeroPatrimoine1Pere are forwarded as given, null included. Latitude and
                // Longitude are required by binding.
                var patrimoineRetour = this.Service.CreateFromCodeSig(CodeSIG, CodeSIGPere, Libelle, Latitude, Longitude, DateCreation, URLSIG, currentNature, NumeroPatrimoine1Pere);

                return this.CreatePostResponse(patrimoineRetour);
            }

            // A single message covers every kind, since the failure may come from any of the three
            // kinds or from a nature outside them.
            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, Strings.LUtilisateurNAPasLaPermissionDeCreerCeTypeDEquipement);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Body twin of CreateByCodeSIG. It runs the same three checks in the same order, and a
        /// null body is answered with ParametresIncorrects before anything else.
        /// </summary>
        [HttpPost]
        [ActionName("CreateByCodeSIGFromBody")]
        [License("Créer", false)]
        public HttpResponseMessage CreateByCodeSIGFromBody([FromBody] PeCreationByCodeSIGObject peCreation)
        {
            if (peCreation != null)
            {

                // This guard matters more for the body form: an omitted CodeSIG property binds as
                // null and is caught here.
                if (string.IsNullOrEmpty(peCreation.CodeSIG))
                {
                    var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.VeuillezFournirUnCodeSig);

                    responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                    return responseErreur;
                }

                var actions = this.ActionsService.GetActionsUtilisateur();

                var currentNature = this.NaturePatrimoineService.GetById(peCreation.NaturePatrimoineId);

                if (currentNature == null)
                {
                    var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.VeuillezFournirUnCodeNatureExistant);

                    responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                    return responseErreur;
                }

                // Same precedence as in CreateByCodeSIG: each kind's right is searched only when
                // the nature is of that kind.
                if (actions != null && (currentNature.TypePatrimoine == TypePatrimoine.Batiment && actions.FirstOrDefault(x => x.Fonction == Fonction.Batiments && x.TypeAction == TypeAction.Standard && x.Valeur1) != null || currentNature.TypePatrimoine == TypePatrimoine.EspaceVert && actions.FirstOrDefault(x => x.Fonction == Fonction.EspacesVerts && x.TypeAction == TypeAction.Standard && x.Valeur1) != null || currentNature.TypePatrimoine == TypePatrimoine.Voirie && actions.FirstOrDefault(x => x.Fonction == Fonction.Voiries && x.TypeAction == TypeAction.Standard && x.Valeur1) != null))
                {
                    var patrimoineRetour = this.Service.CreateFromCodeSig(peCreation.CodeSIG, peCreation.CodeSIGPere, peCreation.Libelle, peCreation.Latitude, peCreation.Longitude, peCreation.DateCreation, peCreation.URLSIG, currentNature, peCreation.NumeroPatrimoine1Pere);

                    return this.CreatePostResponse(patrimoineRetour);
                }

                var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, Strings.LUtilisateurNAPasLaPermissionDeCreerCeTypeDEquipement);

                response.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return response;
            }

            // Reached only when the body bound to null.
            var patrimoineRetourErreurNonTrouve = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.ParametresIncorrects);

            patrimoineRetourErreurNonTrouve.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return patrimoineRetourErreurNonTrouve;
        }

        /// <summary>
        /// The record can be identified three ways, tried in a fixed priority: PatrimoineId, then a
        /// non-empty CodeSIG, then a non-empty NumeroPatrimoine1. Once a higher-priority identifier
        /// is supplied, the lower ones are ignored even if it finds nothing. E.g. PatrimoineId=9
        /// with a valid CodeSIG still ends in a 400 when GetById(9) yields null.
        /// </summary>
        [HttpPut]
        [ActionName("UpdateCaracteristique")]
        [License("Modifier", false)]
        public HttpResponseMessage UpdateCaracteristique([FromUri] int CaracteristiqueId,
                                            [FromUri] string Value,
                                            [FromUri] int? PatrimoineId = null,
                                            [FromUri] string CodeSIG = null,
                                            [FromUri] string NumeroPatrimoine1 = null)
        {
            // Stays null when no identifier is given, and that leads to the same 400 as a failed
            // lookup.
            Models.Patrimoine.Patrimoine patrimoineEquipement = null;

            if (PatrimoineId != null)
            {
                patrimoineEquipement = this.Service.GetById(PatrimoineId.Value);
            }
            else if (!string.IsNullOrEmpty(CodeSIG))
            {
                patrimoineEquipement = this.Service.GetByCodeSIG(CodeSIG).FirstOrDefault();
            }
            else if (!string.IsNullOrEmpty(NumeroPatrimoine1))
            {
                patrimoineEquipement = this.Service.GetEquipementByNumeroPatrimoine1(NumeroPatrimoine1);
            }

            if (patrimoineEquipement == null)
            {

                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACetIdentifiant);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            // The characteristic is checked after the record and before rights. An unknown
            // CaracteristiqueId therefore gets a 400 whatever the caller's rights.
            var caracteristique = this.CaracteristiquesService.GetById(CaracteristiqueId);

            if (caracteristique == null)
            {
                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucuneCaracteristiqueNeCorrespondACetIdentifiant);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            var actions = this.ActionsService.GetActionsUtilisateur();

            if (actions != null)
            {
                // Requires the same modify right (Standard, Valeur2, Fonction matching the
                // record's kind) as the other update actions.
                if (actions.FirstOrDefault(x => ((patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie && x.Fonction == Fonction.Voiries) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment && x.Fonction == Fonction.Batiments) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert && x.Fonction == Fonction.EspacesVerts)) && x.TypeAction == TypeAction.Standard && x.Valeur2) != null)
                {

                    // Passes the record id, the resolved characteristic object and Value exactly
                    // as received, null included. The service decides whether to create or update
                    // the value.
                    var patrimoineRetour = this.Service.CreateOrUpdateCaracteristique(patrimoineEquipement.Id, caracteristique, Value);

                    //mise a jour du patrimoine

                    return this.CreatePutResponse(patrimoineRetour);
                }
            }

            // The message follows the record's kind and stays empty for any other TypePatrimoine.
            string message = string.Empty;

            if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnBatiment;
            }
            else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert;
            }
            else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUneVoirie;
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, message);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Body twin of UpdateCaracteristique, using the same identifier priority and the same
        /// checks in the same order. A null body gets ParametresIncorrects.
        /// </summary>
        [HttpPut]
        [ActionName("UpdateCaracteristiqueFromBody")]
        [License("Modifier", false)]
        public HttpResponseMessage UpdateCaracteristiqueFromBody([FromBody] UpdateCaracteristiqueParameter parameter)
        {
            if (parameter != null)
            {
                Models.Patrimoine.Patrimoine patrimoineEquipement = null;

                if (parameter.PatrimoineId != null)
                {
                    patrimoineEquipement = this.Service.GetById(parameter.PatrimoineId.Value);
                }
                else if (!string.IsNullOrEmpty(parameter.CodeSIG))
                {
                    patrimoineEquipement = this.Service.GetByCodeSIG(parameter.CodeSIG).FirstOrDefault();
                }
                else if (!string.IsNullOrEmpty(parameter.NumeroPatrimoine1))
                {
                    patrimoineEquipement = this.Service.GetEquipementByNumeroPatrimoine1(parameter.NumeroPatrimoine1);
                }

                if (patrimoineEquipement == null)
                {

                    var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACetIdentifiant);

                    responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                    return responseErreur;
                }

                // CaracteristiqueId is a plain int in the body class, so if it is omitted it binds
                // as 0 and is looked up as 0.
                var caracteristique = this.CaracteristiquesService.GetById(parameter.CaracteristiqueId);

                if (caracteristique == null)
                {
                    var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucuneCaracteristiqueNeCorrespondACetIdentifiant);

                    responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                    return responseErreur;
                }

                var actions = this.ActionsService.GetActionsUtilisateur();

                if (actions != null)
                {
                    if (actions.FirstOrDefault(x => ((patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie && x.Fonction == Fonction.Voiries) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment && x.Fonction == Fonction.Batiments) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert && x.Fonction == Fonction.EspacesVerts)) && x.TypeAction == TypeAction.Standard && x.Valeur2) != null)
                    {

                        // parameter.Value is forwarded as received, as in the query-string form.
                        var patrimoineRetour = this.Service.CreateOrUpdateCaracteristique(patrimoineEquipement.Id, caracteristique, parameter.Value);

                        //mise a jour du patrimoine

                        return this.CreatePutResponse(patrimoineRetour);
                    }
                }

                string message = string.Empty;

                if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment)
                {
                    message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnBatiment;
                }
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert)
                {
                    message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert;
                }
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie)
                {
                    message = Strings.LUtilisateurNAPasLaPermissionDeModifierUneVoirie;
                }

                var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, message);

                response.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return response;
            }
            // Reached only when the body bound to null.
            var patrimoineRetourErreurNonTrouve = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.ParametresIncorrects);

            patrimoineRetourErreurNonTrouve.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return patrimoineRetourErreurNonTrouve;
        }

        /// <summary>
        /// Asks the service to initialise the characteristic values of one record. The record is
        /// found with the same three-way identifier priority as UpdateCaracteristique, and the
        /// modify right (Valeur2) is required. Callers reach it through its ActionName, so the
        /// method's own spelling does not appear in the route.
        /// </summary>
        [HttpPut]
        [ActionName("InitialiserValeursCaracteristique")]
        [License("Modifier", false)]
        public HttpResponseMessage InitialiserValeursCaraceristique([FromUri] int? PatrimoineId = null,
                                                        [FromUri] string CodeSIG = null,
                                                        [FromUri] string NumeroPatrimoine1 = null,
                                                        [FromUri] bool CreateReleve = false)
        {
            Models.Patrimoine.Patrimoine patrimoineEquipement = null;

            if (PatrimoineId != null)
            {
                patrimoineEquipement = this.Service.GetById(PatrimoineId.Value);
            }
            else if (!string.IsNullOrEmpty(CodeSIG))
            {
                patrimoineEquipement = this.Service.GetByCodeSIG(CodeSIG).FirstOrDefault();
            }
            else if (!string.IsNullOrEmpty(NumeroPatrimoine1))
            {
                patrimoineEquipement = this.Service.GetEquipementByNumeroPatrimoine1(NumeroPatrimoine1);
            }

            // Every identifier path that finds nothing, or no identifier at all, ends here.
            if (patrimoineEquipement == null)
            {

                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACetIdentifiant);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            var actions = this.ActionsService.GetActionsUtilisateur();

            if (actions != null)
            {
                if (actions.FirstOrDefault(x => ((patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie && x.Fonction == Fonction.Voiries) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment && x.Fonction == Fonction.Batiments) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert && x.Fonction == Fonction.EspacesVerts)) && x.TypeAction == TypeAction.Standard && x.Valeur2) != null)
                {

                    // CreateReleve defaults to false when the query omits it and is passed to the
                    // service unchanged.
                    var patrimoineRetour = this.Service.InitialiserValeursCaracteristiques(patrimoineEquipement.Id, CreateReleve);

                    //mise a jour du patrimoine

                    return this.CreatePutResponse(patrimoineRetour);
                }
            }

            string message = string.Empty;

            if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnBatiment;
            }
            else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert;
            }
            else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUneVoirie;
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, message);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Body twin of InitialiserValeursCaraceristique. A null body gets ParametresIncorrects,
        /// and the identifier priority and rights check are the same.
        /// </summary>
        [HttpPut]
        [ActionName("InitialiserValeursCaracteristiqueFromBody")]
        [License("Modifier", false)]
        public HttpResponseMessage InitialiserValeursCaraceristiqueFromBody([FromBody] InitialiserValeursCaracteristiqueParameter initialiserValeursCaracteristiqueParameter)
        {
            if (initialiserValeursCaracteristiqueParameter != null)
            {
                Models.Patrimoine.Patrimoine patrimoineEquipement = null;

                if (initialiserValeursCaracteristiqueParameter.PatrimoineId != null)
                {
                    patrimoineEquipement = this.Service.GetById(initialiserValeursCaracteristiqueParameter.PatrimoineId.Value);
                }
                else if (!string.IsNullOrEmpty(initialiserValeursCaracteristiqueParameter.CodeSIG))
                {
                    patrimoineEquipement = this.Service.GetByCodeSIG(initialiserValeursCaracteristiqueParameter.CodeSIG).FirstOrDefault();
                }
                else if (!string.IsNullOrEmpty(initialiserValeursCaracteristiqueParameter.NumeroPatrimoine1))
                {
                    patrimoineEquipement = this.Service.GetEquipementByNumeroPatrimoine1(initialiserValeursCaracteristiqueParameter.NumeroPatrimoine1);
                }

                if (patrimoineEquipement == null)
                {

                    var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACetIdentifiant);

                    responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                    return responseErreur;
                }

                var actions = this.ActionsService.GetActionsUtilisateur();

                if (actions != null)
                {
                    if (actions.FirstOrDefault(x => ((patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie && x.Fonction == Fonction.Voiries) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment && x.Fonction == Fonction.Batiments) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert && x.Fonction == Fonction.EspacesVerts)) && x.TypeAction == TypeAction.Standard && x.Valeur2) != null)
                    {

                        // CreateReleve is nullable in the body. A null or omitted value becomes
                        // false, which matches the query-string default.
                        var patrimoineRetour = this.Service.InitialiserValeursCaracteristiques(patrimoineEquipement.Id, initialiserValeursCaracteristiqueParameter.CreateReleve ?? false);

                        //mise a jour du patrimoine

                        return this.CreatePutResponse(patrimoineRetour);
                    }
                }

                string message = string.Empty;

                if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment)
                {
                    message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnBatiment;
                }
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert)
                {
                    message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert;
                }
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie)
                {
                    message = Strings.LUtilisateurNAPasLaPermissionDeModifierUneVoirie;
                }

                var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, message);

                response.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return response;
            }
            // Reached only when the body bound to null.
            var patrimoineRetourErreurNonTrouve = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.ParametresIncorrects);

            patrimoineRetourErreurNonTrouve.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return patrimoineRetourErreurNonTrouve;
        }

        /// <summary>
        /// The record is found first, using the same three-way priority. Then at least one of
        /// Surface, Largeur, Longueur or NombreDElement must be given, and finally the modify right
        /// is checked. Here the lookup comes before the value test, the reverse of
        /// UpdateCaracteristiquesSIG, so a call with no dimensions on an unknown record reports the
        /// unknown record.
        /// </summary>
        [HttpPut]
        [ActionName("UpdateDimensions")]
        [License("Modifier", false)]
        public HttpResponseMessage UpdateDimensions([FromUri] int? PatrimoineId = null,
                                                [FromUri] string CodeSIG = null,
                                                [FromUri] string NumeroPatrimoine1 = null,
                                                [FromUri] decimal? Surface = null,
                                                [FromUri] decimal? Largeur = null,
                                                [FromUri] decimal? Longueur = null,
                                                [FromUri] Int16? NombreDElement = null)
        {
            Models.Patrimoine.Patrimoine patrimoineEquipement = null;

            if (PatrimoineId != null)
            {
                patrimoineEquipement = this.Service.GetById(PatrimoineId.Value);
            }
            else if (!string.IsNullOrEmpty(CodeSIG))
            {
                patrimoineEquipement = this.Service.GetByCodeSIG(CodeSIG).FirstOrDefault();
            }
            else if (!string.IsNullOrEmpty(NumeroPatrimoine1))
            {
                patrimoineEquipement = this.Service.GetEquipementByNumeroPatrimoine1(NumeroPatrimoine1);
            }

            if (patrimoineEquipement == null)
            {

                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACetIdentifiant);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            // E.g. Largeur=2.5 on its own passes this test, and the other three go to the service
            // as null.
            if (Surface == null && Largeur == null && Longueur == null && NombreDElement == null)
            {
                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.VeuillezRenseignerAuMoinsUneDimension);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            // Rights are checked last, so both input errors above are reported even to a caller
            // without the modify right.
            var actions = this.ActionsService.GetActionsUtilisateur();

            if (actions != null)
            {
                if (actions.FirstOrDefault(x => ((patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie && x.Fonction == Fonction.Voiries) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment && x.Fonction == Fonction.Batiments) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert && x.Fonction == Fonction.EspacesVerts)) && x.TypeAction == TypeAction.Standard && x.Valeur2) != null)
                {
                    //mise a jour du patrimoine

                    var patrimoineRetour = this.Service.UpdateDimensions(patrimoineEquipement.Id, Surface, Largeur, Longueur, NombreDElement);

                    // Whatever UpdateDimensions returns is passed to CreatePutResponse to build
                    // the reply.
                    return this.CreatePutResponse(patrimoineRetour);
                }
            }

            string message = string.Empty;

            if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnBatiment;
            }
            else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert;
            }
            else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUneVoirie;
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, message);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Overload of UpdateDimensions, told apart by its ActionName and its single FromBody
        /// parameter. Unlike the other body variants, it rejects a null body with an early return
        /// instead of wrapping the whole flow in an if. The later steps match the query-string
        /// form.
        /// </summary>
        [HttpPut]
        [ActionName("UpdateDimensionsFromBody")]
        [License("Modifier", false)]
        public HttpResponseMessage UpdateDimensions([FromBody] UpdateDimensionsParameter updateDimensionsParameter)
        {
            if (updateDimensionsParameter == null)
            {
                var patrimoineRetourErreurNonTrouve = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.ParametresIncorrects);

                patrimoineRetourErreurNonTrouve.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return patrimoineRetourErreurNonTrouve;
            }

            Models.Patrimoine.Patrimoine patrimoineEquipement = null;

            if (updateDimensionsParameter.PatrimoineId != null)
            {
                patrimoineEquipement = this.Service.GetById(updateDimensionsParameter.PatrimoineId.Value);
            }
            else if (!string.IsNullOrEmpty(updateDimensionsParameter.CodeSIG))
            {
                patrimoineEquipement = this.Service.GetByCodeSIG(updateDimensionsParameter.CodeSIG).FirstOrDefault();
            }
            else if (!string.IsNullOrEmpty(updateDimensionsParameter.NumeroPatrimoine1))
            {
                patrimoineEquipement = this.Service.GetEquipementByNumeroPatrimoine1(updateDimensionsParameter.NumeroPatrimoine1);
            }

            if (patrimoineEquipement == null)
            {

                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACetIdentifiant);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            // The same at-least-one-dimension rule as the query-string form, applied to the body
            // fields.
            if (updateDimensionsParameter.Surface == null && updateDimensionsParameter.Largeur == null && updateDimensionsParameter.Longueur == null && updateDimensionsParameter.NombreDElement == null)
            {
                var responseErreur = this.Request.CreateResponse(HttpStatusCode.BadRequest, Strings.VeuillezRenseignerAuMoinsUneDimension);

                responseErreur.Headers.Location = new Uri(Url.Link("ActionApi", null));

                return responseErreur;
            }

            var actions = this.ActionsService.GetActionsUtilisateur();

            if (actions != null)
            {
                // Same modify-right predicate, evaluated against the resolved record's kind.
                if (actions.FirstOrDefault(x => ((patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie && x.Fonction == Fonction.Voiries) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment && x.Fonction == Fonction.Batiments) || (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert && x.Fonction == Fonction.EspacesVerts)) && x.TypeAction == TypeAction.Standard && x.Valeur2) != null)
                {
                    //mise a jour du patrimoine

                    var patrimoineRetour = this.Service.UpdateDimensions(patrimoineEquipement.Id, updateDimensionsParameter.Surface, updateDimensionsParameter.Largeur, updateDimensionsParameter.Longueur, updateDimensionsParameter.NombreDElement);

                    return this.CreatePutResponse(patrimoineRetour);
                }
            }

            string message = string.Empty;

            if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Batiment)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnBatiment;
            }
            else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.EspaceVert)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert;
            }
            else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.Voirie)
            {
                message = Strings.LUtilisateurNAPasLaPermissionDeModifierUneVoirie;
            }

            var response = this.Request.CreateResponse(HttpStatusCode.Unauthorized, message);

            response.Headers.Location = new Uri(Url.Link("ActionApi", null));

            return response;
        }

        /// <summary>
        /// Body of UpdateCaracteristiquesSIGFromBody. Every value is nullable so each can be left
        /// out, but at least one of Latitude, Longitude or a non-empty URLSIG must be set for the
        /// update to proceed.
        /// </summary>
        public class PeUpdateCaracteristiquesSIGObject
        {
            public string CodeSIG { get; set; }
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
            public string URLSIG { get; set; }
        }

        /// <summary>
        /// Shared by the three FromBody create actions. Latitude, Longitude and NaturePatrimoineId
        /// are non-nullable, so any that are omitted bind as 0. CodeGenre is read only by
        /// CreateEspaceVertFromBody.
        /// </summary>
        public class PeCreationObject
        {
            public int NaturePatrimoineId { get; set; }
            public string Prefixe { get; set; }
            public decimal Latitude { get; set; }
            public decimal Longitude { get; set; }
            public string CodePere { get; set; }
            public int? CodeGenre { get; set; }
        }

        /// <summary>
        /// Body of CreateByCodeSIGFromBody. CodeSIG must be non-empty and NaturePatrimoineId must
        /// name an existing nature. The remaining reference fields are optional and are forwarded
        /// as they are.
        /// </summary>
        public class PeCreationByCodeSIGObject
        {
            public string CodeSIG { get; set; }
            public decimal Latitude { get; set; }
            public decimal Longitude { get; set; }
            public int NaturePatrimoineId { get; set; }
            public string CodeSIGPere { get; set; }
            public string Libelle { get; set; }
            public DateTime? DateCreation { get; set; }
            public string URLSIG { get; set; }
            public string NumeroPatrimoine1Pere { get; set; }
        }

        /// <summary>
        /// Body of UpdateCaracteristiqueFromBody. Its three identifier fields are tried in the
        /// order PatrimoineId, CodeSIG, NumeroPatrimoine1, and the first one that is set decides
        /// the lookup.
        /// </summary>
        public class UpdateCaracteristiqueParameter
        {
            public int? PatrimoineId { get; set; }
            public string CodeSIG { get; set; }
            public string NumeroPatrimoine1 { get; set; }
            public int CaracteristiqueId { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Body of InitialiserValeursCaraceristiqueFromBody. It uses the same identifier priority,
        /// and CreateReleve null is treated as false.
        /// </summary>
        public class InitialiserValeursCaracteristiqueParameter
        {
            public int? PatrimoineId { get; set; }
            public string CodeSIG { get; set; }
            public string NumeroPatrimoine1 { get; set; }
            public bool? CreateReleve { get; set; }
        }

        /// <summary>
        /// Body of the FromBody UpdateDimensions overload. It uses the same identifier priority,
        /// and at least one of the four dimension fields must be non-null.
        /// </summary>
        public class UpdateDimensionsParameter
        {
            public int? PatrimoineId { get; set; }
            public string CodeSIG { get; set; }
            public string NumeroPatrimoine1 { get; set; }
            public decimal? Surface { get; set; }
            public decimal? Largeur { get; set; }
            public decimal? Longueur { get; set; }
            public Int16? NombreDElement { get; set; }
        }

        #endregion Body Parameter Methods

        #endregion ApiMethods
    }
}
