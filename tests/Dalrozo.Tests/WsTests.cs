/*
 * Integration tests that drive the web-service controllers against the application's database,
 * mostly by calling action methods directly and sometimes over HTTP through Host.Client. Behind
 * sets up what those calls need: a Unity request scope whose user service carries a login, a
 * controller resolved from that scope with its request, route data and configuration, and seed
 * rows. Seeding goes through the context (Add) or, for tables filled by the desktop application,
 * through raw SQL (Insert). Call Scope first, then seed, then build the controller from that same
 * scope, so seeding and the action share one context and one user. Each test tags its data with a
 * fresh suffix, so its criteria match only its own rows in a database that keeps the rows of
 * earlier runs.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Principal;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Hosting;
using System.Web.Http.Routing;
using Dalrozo.Data;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Enums.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.SelfHosting;
using Dalrozo.Data.SelfHosting.Controllers.Achats;
using Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineCaracteristique;
using Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineElementDeclaratif;
using Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineEquipement;
using Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineTravaux;
using Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References;
using Dalrozo.Data.SelfHosting.Controllers.Patrimoine;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using Newtonsoft.Json.Linq;
using Unity;
using Xunit;

namespace Dalrozo.Tests
{
    /// <summary>
    /// Calls into controllers as Web API does once the licence filter has let the request through: the
    /// controller built by a request scope of the host's container, with its request, route data and user.
    /// </summary>
    internal static class Behind
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, and the first 8 are kept, e.g. "SIG"
        /// + "3f2a9c01"; tests build codes, names and logins from it so their searches return only
        /// their own rows.
        /// </summary>
        public static string Suffix() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>A request scope whose connected user is <paramref name="login"/>, as BasicAuthMessageHandler sets it.</summary>
        public static IUnityContainer Scope(string login)
        {
            // The login is stored on the scope's IUtilisateursService, so services resolved later
            // from this scope see it, and Controller copies the same principal into the
            // controller's request context.
            var scope = Host.Scope();
            // The roles array is empty, so the principal carries only the login and the
            // authentication type "Basic".
            scope.Resolve<IUtilisateursService>().CurrentPrincipal = new GenericPrincipal(new GenericIdentity(login, "Basic"), new string[0]);
            return scope;
        }

        /// <summary>
        /// Builds the route value by cutting "Controller" off the type name, e.g. WsTiersController
        /// gives "WsTiers", so T's name must end with that word. The method defaults to GET and the
        /// route to "ActionApi".
        /// </summary>
        public static T Controller<T>(IUnityContainer scope, HttpMethod method = null, string routeName = "ActionApi") where T : ApiController
        {
            // The controller is resolved from the given scope, so it shares that scope's context
            // and user with the rows the test seeded through Add or Insert.
            var controller = scope.Resolve<T>();
            var name = typeof(T).Name.Substring(0, typeof(T).Name.Length - "Controller".Length);
            // The URL holds only the controller segment; the action is chosen by calling the
            // method directly, not by routing.
            var request = new HttpRequestMessage(method ?? HttpMethod.Get, Host.BaseAddress + "/api/" + name);
            // These two request properties are where Web API's request extensions look for the
            // configuration and the dependency scope; the scope is stored wrapped in
            // ServiceProvider.
            request.Properties[HttpPropertyKeys.HttpConfigurationKey] = Host.Configuration;
            request.Properties[HttpPropertyKeys.DependencyScope] = new ServiceProvider(scope);
            // Only "controller" is set in the route values; the route template itself comes from
            // the host's configuration under routeName.
            var routeData = new HttpRouteData(Host.Configuration.Routes[routeName], new HttpRouteValueDictionary { { "controller", name } });
            request.SetRouteData(routeData);
            // The UrlHelper is built after SetRouteData, so the request it reads already carries
            // the route data.
            controller.RequestContext = new HttpRequestContext
            {
                Configuration = Host.Configuration,
                RouteData = routeData,
                Principal = scope.Resolve<IUtilisateursService>().CurrentPrincipal,
                Url = new UrlHelper(request),
            };
            // Attaching the same context object to the request keeps request.GetRequestContext()
            // and controller.RequestContext in step.
            request.SetRequestContext(controller.RequestContext);
            controller.Request = request;
            controller.Configuration = Host.Configuration;
            return controller;
        }

        /// <summary>
        /// SaveChanges runs right after Insert, so the returned entity's key is set and can be used
        /// as a foreign key in the next Add.
        /// </summary>
        public static T Add<T>(IUnityContainer scope, T entity) where T : class
        {
            var context = scope.Resolve<IContext>();
            entity = context.Insert(entity, false);
            context.SaveChanges();
            return entity;
        }

        /// <summary>An active tiers, assigned from yesterday on.</summary>
        public static Tiers Tiers(IUnityContainer scope, string nom)
        {
            // The tiers is saved before its affectation because the affectation needs tiers.Id.
            // Type is DiversTiers and Actif is true; both are needed by code that lists active
            // tiers.
            var tiers = Add(scope, new Tiers { Type = TypeTiers.DiversTiers, Nom = nom, Actif = true, InsizeTs = DateTime.Now });
            Add(scope, new TiersAffectation { TiersId = tiers.Id, DateDeDebut = DateTime.Today.AddDays(-1) });
            return tiers;
        }

        /// <summary>A row the desktop application creates (orders, delivery slips, activity types), inserted with a new key.</summary>
        public static int Insert(IUnityContainer scope, string table, string key, string columns, string values, params object[] parameters)
        {
            // The key is computed as MAX(key) + 1 in the same statement, e.g. an empty table gives
            // COALESCE(NULL, 0) + 1 = 1; the lock keeps two calls in this process from reading the
            // same maximum. Table, key, columns and values are joined into the SQL text, while
            // only parameters are sent as @p0, @p1 and so on; upsize_ts is always set to
            // LOCALTIMESTAMP. RETURNING is PostgreSQL syntax, and Single expects the one inserted
            // key back.
            lock (typeof(Behind))
                return scope.Resolve<IDbContext>().Database.SqlQuery<int>(
                    "INSERT INTO " + table + " (" + key + ", " + columns + ", upsize_ts) SELECT COALESCE(MAX(" + key + "), 0) + 1, " + values + ", LOCALTIMESTAMP FROM " + table + " RETURNING " + key, parameters).Single();
        }

        /// <summary>An order validated in Dalrozo and transferred to the accounting software.</summary>
        public static int Commande(IUnityContainer scope, string suffix)
            => Insert(scope, "commande_fournisseur", "code_cde", "date_de_commande, code_etat_commande, code_etat_transfert, code_etat_livraison, montant_liv_ht, montant_liv_ttc, remise_globale, numero_de_commande, numero_cde_compta, numero_engagt_compta",
                "LOCALTIMESTAMP, @p0, @p1, 0, 0, 0, 0, @p2, @p3, @p4", (int)EtatCommande.Validee, (int)EtatTransfert.Accepte, "C" + suffix, "GF" + suffix, "ENG" + suffix);

        /// <summary>
        /// Libelle and LibelleComplet get the same text, so a search on either finds it;
        /// CodeComplet is ".", and the type defaults to Batiment.
        /// </summary>
        public static NaturePatrimoine Nature(IUnityContainer scope, string libelle, TypePatrimoine type = TypePatrimoine.Batiment)
            => Add(scope, new NaturePatrimoine { Libelle = libelle, LibelleComplet = libelle, CodeComplet = ".", TypePatrimoine = type });

        /// <summary>
        /// The characteristics under which the GIS data of buildings is stored: fixed rows of the
        /// application's reference data (SIG code, URL, creation date, latitude, longitude), which this server never creates.
        /// </summary>
        public static void SigCaracteristiques(IUnityContainer scope)
        {
            // The check and the inserts run under one lock, so two callers in this process don't
            // both pass the check and each add a category.
            lock (typeof(Behind))
            {
                var database = scope.Resolve<IDbContext>().Database;
                // Counts the five characteristics, with 107 counted only when it already has model
                // 7. Five means the setup is complete and nothing is written. An empty database
                // gives 0, so everything below runs. If 107 exists with another model the count is
                // 4, so another category is inserted, the existing characteristics stay as they
                // are, and the update below links 107 to model 7.
                if (database.SqlQuery<int>("SELECT COUNT(*)::int4 FROM caracteristique WHERE code_ct IN (107, 108, 109, 182, 183) AND (code_ct <> 107 OR code_mc = 7)").Single() == 5)
                    return;
                // The SIG code is found through its characteristic model, 7.
                database.ExecuteSqlCommand("INSERT INTO modelecaracteristique (code_mc, libelle, upsize_ts) VALUES (7, 'SIG', LOCALTIMESTAMP) ON CONFLICT (code_mc) DO NOTHING");
                // A new category key comes from MAX + 1; masq_type_patrimoine gets the Batiment
                // value, and the key is returned for the characteristics below.
                var categorie = database.SqlQuery<int>("INSERT INTO categoriecaracteristique (code_cat, libelle, masq_type_tiers, masq_type_patrimoine, masq_type_autre, ordre, factif, upsize_ts) " +
                    "SELECT COALESCE(MAX(code_cat), 0) + 1, 'SIG', 0, @p0, 0, 0, true, LOCALTIMESTAMP FROM categoriecaracteristique RETURNING code_cat", (int)TypePatrimoine.Batiment).Single();
                // Each tuple is a fixed key, a label and a value type. ON CONFLICT DO NOTHING
                // keeps a row that already exists with its own category and values.
                foreach (var (id, libelle, type) in new[] { (107, "Code SIG", TypeValeurCaracteristique.String), (108, "URL SIG", TypeValeurCaracteristique.String), (109, "Date de création SIG", TypeValeurCaracteristique.Date), (182, "Latitude", TypeValeurCaracteristique.Decimal), (183, "Longitude", TypeValeurCaracteristique.Decimal) })
                    database.ExecuteSqlCommand("INSERT INTO caracteristique (code_ct, libelle, code_cat, code_type_val_caracteristique, ordre, obligatoire, freleve, factif, upsize_ts) " +
                        "VALUES (@p0, @p1, @p2, @p3, 0, false, false, true, LOCALTIMESTAMP) ON CONFLICT (code_ct) DO NOTHING", id, libelle, categorie, (int)type);
                // Runs after the inserts on every pass, so characteristic 107 ends up on model 7
                // whether it was just created or already there.
                database.ExecuteSqlCommand("UPDATE caracteristique SET code_mc = 7 WHERE code_ct = 107");
            }
        }

        /// <summary>A building created from the GIS, as WsPatrimoineEquipement/CreateByCodeSIG has the service create it.</summary>
        public static PatrimoineEquipement Batiment(IUnityContainer scope, string codeSig, decimal latitude = 48.85m, decimal longitude = 2.35m, string codeSigPere = null)
        {
            // The SIG characteristics must exist first: the building's SIG code, latitude and
            // longitude are stored as values under them (the GIS creation test reads them back).
            SigCaracteristiques(scope);
            // Each call creates a new nature named after the code, so buildings from different
            // tests never share one.
            var nature = Nature(scope, "Bâtiment " + codeSig);
            return scope.Resolve<IPatrimoineService>().CreateFromCodeSig(codeSig, codeSigPere, "Bâtiment " + codeSig, latitude, longitude, DateTime.Now, null, nature, null);
        }
    }

    /// <summary>
    /// Each test seeds rows named or coded with Behind.Suffix(), so an Assert.Equal on an exact id
    /// list holds even though the database keeps rows from other tests and runs.
    /// </summary>
    public class WsTests
    {
        [Fact]
        public void EquipmentIsReadWithItsAddressesAndClassificationsByCriteria()
        {
            var code = "SIG" + Behind.Suffix();
            using (var scope = Behind.Scope("ws" + code))
            {
                var batiment = Behind.Batiment(scope, code);
                // Substring(3) drops the "SIG" prefix, leaving the 8-character suffix as the
                // number.
                var classification = Behind.Add(scope, new Classification { Libelle = "Classe " + code, Numero = code.Substring(3) });
                Behind.Add(scope, new PatrimoineClassification { PatrimoineId = batiment.Id, ClassificationId = classification.Id });
                var adresse = Behind.Add(scope, new Adresse { Ville = "Rozoy " + code });
                Behind.Add(scope, new PatrimoineAdresse { PatrimoineId = batiment.Id, AdresseId = adresse.Id });

                var equipements = Behind.Controller<WsPatrimoineEquipementController>(scope);
                // The code is searched in lower case while it was stored with "SIG" in upper case,
                // so this passes only if the CodeSIG criterion ignores case.
                Assert.Equal(new[] { batiment.Id }, equipements.GetByCriteres(CodeSIG: code.ToLower()).Select(p => p.Id).ToList());
                Assert.Equal(new[] { batiment.Id }, equipements.GetByClassificationId(classification.Id).Select(p => p.Id).ToList());
                // The building's SIG code is expected to come back as NumeroPatrimoine1.
                Assert.Equal(code, Behind.Controller<WsPatrimoineEquipementSimpleController>(scope).GetById(batiment.Id).NumeroPatrimoine1);
                // Contains, not Equal: only this address must be among the building's results.
                Assert.Contains(adresse.Id, Behind.Controller<WsPatrimoineAdresseController>(scope).GetByCriteres(CodeSIG: code).Select(a => a.AdresseId).ToList());
                Assert.Equal(new[] { classification.Id }, Behind.Controller<WsPatrimoineClassificationController>(scope).GetByCriteres(PatrimoineId: batiment.Id).Select(c => c.ClassificationId).ToList());
            }
        }

        [Fact]
        public void EquipmentIsFoundByATextOrADateCharacteristicValue()
        {
            var code = "SIG" + Behind.Suffix();
            using (var scope = Behind.Scope("ws" + code))
            {
                var batiment = Behind.Batiment(scope, code);
                // A text characteristic as the desktop application stores it (value type Texte).
                var categorie = Behind.Insert(scope, "categoriecaracteristique", "code_cat", "libelle, masq_type_tiers, masq_type_patrimoine, masq_type_autre, ordre, factif", "@p0, 0, @p1, 0, 0, true", "Façade " + code, (int)TypePatrimoine.Batiment);
                var couleur = Behind.Insert(scope, "caracteristique", "code_ct", "libelle, code_cat, code_type_val_caracteristique, ordre, obligatoire, freleve, factif", "@p0, @p1, @p2, 0, false, false, true", "Couleur " + code, categorie, (int)TypeValeurCaracteristique.Texte);
                // The value is stored starting with "Blanc", and the search below uses "blanc", so
                // the text search must ignore case.
                Behind.Add(scope, new EquipementValeurCaracteristique { PatrimoineId = batiment.Id, CaracteristiqueId = couleur, ValeurTexte = "Blanc " + code, DateReleve = DateTime.Today });

                Assert.Equal(new[] { batiment.Id }, Behind.Controller<WsPatrimoineEquipementController>(scope).GetByValeurCaracteristique(couleur, "blanc " + code).Select(p => p.Id).ToList());

                // A date characteristic is searched by its day, whatever the time stored with it.
                var reception = Behind.Insert(scope, "caracteristique", "code_ct", "libelle, code_cat, code_type_val_caracteristique, ordre, obligatoire, freleve, factif", "@p0, @p1, @p2, 0, false, false, true", "Réception " + code, categorie, (int)TypeValeurCaracteristique.Date);
                // The stored value carries a time of 14:30, and the searches below give only a
                // day.
                Behind.Add(scope, new EquipementValeurCaracteristique { PatrimoineId = batiment.Id, CaracteristiqueId = reception, ValeurDate = new DateTime(2023, 4, 5, 14, 30, 0), DateReleve = DateTime.Today });
                // "2023-04-05" matches the stored 2023-04-05 14:30, while "2023-04-06" on the next
                // line matches nothing.
                Assert.Equal(new[] { batiment.Id }, Behind.Controller<WsPatrimoineEquipementController>(scope).GetByValeurCaracteristique(reception, "2023-04-05").Select(p => p.Id).ToList());
                Assert.Empty(Behind.Controller<WsPatrimoineEquipementController>(scope).GetByValeurCaracteristique(reception, "2023-04-06"));
            }
        }

        [Fact]
        public void GisCreationByARightHolderStoresTheSigDataAndOtherUsersAreRefused()
        {
            var code = "SIG" + Behind.Suffix();
            var login = "ws" + code;
            // The returned id is the user's key, used as code_user for the right granted below.
            var userId = Host.CreateUser(login, "secret");
            using (var scope = Behind.Scope(login))
            {
                // The building right (function 800001, type 1) as the desktop application stores it: refused by default, granted to this user.
                var database = scope.Resolve<IDbContext>().Database;
                // ON CONFLICT DO NOTHING keeps the action row when an earlier run created it, so
                // the default stays refused.
                database.ExecuteSqlCommand("INSERT INTO actions (code_action, code_fonction, code_type_action, valeur1, valeur2, valeur3) VALUES (800001, 800001, 1, false, false, false) ON CONFLICT DO NOTHING");
                // No conflict clause is needed here because the login, and so the user, is new on
                // each run.
                database.ExecuteSqlCommand("INSERT INTO utilisateur_action (code_user, code_action, valeur1, valeur2, valeur3, upsize_ts) VALUES (@p0, 800001, true, false, false, LOCALTIMESTAMP)", userId);
                Behind.SigCaracteristiques(scope);
                var nature = Behind.Nature(scope, "Bâtiment " + code);

                // Arguments are the SIG code, latitude, longitude and nature id; the controller is
                // built for POST.
                var created = Behind.Controller<WsPatrimoineEquipementController>(scope, HttpMethod.Post).CreateByCodeSIG(code, 45.75m, 4.85m, nature.Id);
                // The response body is the failure message, so a refusal shows its reason.
                Assert.True(HttpStatusCode.Created == created.StatusCode, created.Content.ReadAsStringAsync().Result);
                // Single also checks that exactly one building carries this SIG code after
                // creation.
                var batiment = scope.Resolve<IPatrimoineService>().GetByCodeSIG(code).Single();
                var valeurs = scope.Resolve<IDbContext>().Set<EquipementValeurCaracteristique>().Where(v => v.PatrimoineId == batiment.Id).ToList();
                // The code is stored as a text value and the coordinates as numeric values, one
                // row per characteristic.
                Assert.Equal(code, valeurs.Single(v => v.CaracteristiqueId == CaracteristiquePropriete.SIG).ValeurTexte);
                Assert.Equal(45.75m, valeurs.Single(v => v.CaracteristiqueId == CaracteristiquePropriete.SIGLatitude).ValeurNumerique);
                Assert.Equal(4.85m, valeurs.Single(v => v.CaracteristiqueId == CaracteristiquePropriete.SIGLongitude).ValeurNumerique);
            }
            // A second login with no row in utilisateur_action, so it only has the action's
            // default, which is refused.
            Host.CreateUser("x" + login, "secret");
            using (var scope = Behind.Scope("x" + login))
            {
                var controller = Behind.Controller<WsPatrimoineEquipementController>(scope, HttpMethod.Post);
                // Updating the coordinates of an existing building is also refused to this user,
                // with 401.
                Assert.Equal(HttpStatusCode.Unauthorized, controller.UpdateLatitudeLongitude(code, 1m, 2m).StatusCode);
                // Reuses the first building's nature with a new code "X" + code, so only the
                // missing right can cause the refusal.
                var created = controller.CreateByCodeSIG("X" + code, 1m, 2m, scope.Resolve<IPatrimoineService>().GetByCodeSIG(code).Single().NaturePatrimoineId.Value);
                Assert.True(HttpStatusCode.Unauthorized == created.StatusCode, created.Content.ReadAsStringAsync().Result);
                // The body is deserialised as a string and compared with the resource text.
                Assert.Equal(Data.Strings.LUtilisateurNAPasLaPermissionDeCreerCeTypeDEquipement, created.Content.ReadAsAsync<string>().Result);
            }
        }

        [Fact]
        public void DeclarativeElementsAreFoundUnderTheirParentEquipment()
        {
            var code = "SIG" + Behind.Suffix();
            using (var scope = Behind.Scope("ws" + code))
            {
                var batiment = Behind.Batiment(scope, code);
                var element = Behind.Add(scope, new ElementDeclaratifPatrimoine { Libelle = "Fenêtre " + code, LibelleComplet = "Fenêtre " + code, DateEntree = DateTime.Now });
                // The element is linked to the building from yesterday with quantity 1; this
                // affectation is what both searches below follow.
                Behind.Add(scope, new PatrimoineAffectation { PatrimoineId = element.Id, EquipementParentId = batiment.Id, DateDebut = DateTime.Now.AddDays(-1), Quantite = 1 });

                Assert.Equal(new[] { element.Id }, Behind.Controller<WsPatrimoineElementDeclaratifController>(scope).GetByCriteres(PatrimoinePereId: batiment.Id).Select(e => e.Id).ToList());
                // The simple controller finds the same element through the parent's SIG code
                // instead of its id.
                Assert.Equal(new[] { element.Id }, Behind.Controller<WsPatrimoineElementDeclaratifSimpleController>(scope).GetByCriteres(CodeSIGPere: code).Select(e => e.Id).ToList());
            }
        }

        [Fact]
        public void CharacteristicValuesOfAnEquipmentAreReadAndExported()
        {
            // The text after the underscore is not a number: the export gives no feature id.
            var code = "SIG_X" + Behind.Suffix();
            using (var scope = Behind.Scope("ws" + code))
            {
                // Latitude 43.3 is given; longitude keeps its default of 2.35.
                var batiment = Behind.Batiment(scope, code, 43.3m);
                var controller = Behind.Controller<WsEquipementValeursCaracteristiquesController>(scope);

                // Filtering on both the SIG code and characteristic SIG leaves exactly one value,
                // whose text is the code.
                Assert.Equal(code, controller.GetByCriteres(CodeSIG: code, CaracteristiqueId: CaracteristiquePropriete.SIG).Single().ValeurTexte);
                // With IncludeDefaultValues the list may hold more rows, so only the presence of
                // the SIG value is checked.
                Assert.Contains(controller.GetByCriteres(PatrimoineId: batiment.Id, CodeSIG: code, IncludeDefaultValues: true).ToList(), v => v.CaracteristiqueId == CaracteristiquePropriete.SIG);
                // The latitude row of the export carries Fid 0, as the code's suffix after the
                // underscore is not a number.
                Assert.Contains(controller.GetForExport(CodeSIG: code).ToList(), v => v.CaracteristiqueId == CaracteristiquePropriete.SIGLatitude && v.Fid == 0);
            }
        }

        [Fact]
        public void InterventionRequestIsCreatedBySigCodeAndFoundWithItsWorkOrder()
        {
            var code = "SIG" + Behind.Suffix();
            // The login is created as a user in the database here, unlike the tests that only read
            // through a scope.
            Host.CreateUser("ws" + code, "secret");
            using (var scope = Behind.Scope("ws" + code))
            {
                var batiment = Behind.Batiment(scope, code);
                var demandeur = Behind.Tiers(scope, "Demandeur " + code);

                var response = Behind.Controller<WsInterventionsController>(scope, HttpMethod.Post).CreateIntervention(CodeSIG: code, TiersDemandeurId: demandeur.Id, Objet: "Fuite " + code);
                Assert.Equal(HttpStatusCode.Created, response.StatusCode);
                // The 201 body is read back as an Intervention only to get its id; the next line
                // checks the stored row.
                var intervention = response.Content.ReadAsAsync<Intervention>().Result;
                Assert.Equal("Fuite " + code, scope.Resolve<IDbContext>().Set<Intervention>().Single(i => i.Id == intervention.Id).Objet);

                var nature = Behind.Add(scope, new NatureService { Libelle = "Atelier " + code });
                // The executing workshop is a Service tiers whose CodeNatureService points to the
                // nature just added.
                var atelier = Behind.Add(scope, new Service { Type = TypeTiers.Service, Nom = "Atelier " + code, Actif = true, InsizeTs = DateTime.Now, CodeNatureService = nature.Id, UpsizeTs = DateTime.Now });
                // The work order ties the intervention to the workshop, in the PasCommence state.
                var bon = Behind.Add(scope, new BonDeTravaux { InterventionId = intervention.Id, ServiceExecutantId = atelier.Id, DateDuBon = DateTime.Now, EtatTravaux = EtatTravaux.PasCommence });
                // The intervention is reached from the building's id here, and from its SIG code
                // on the next line.
                Assert.Equal(new[] { intervention.Id }, Behind.Controller<WsInterventionsController>(scope).GetByCriteres(PatrimoineId: batiment.Id).Select(i => i.Id).ToList());
                Assert.Equal(new[] { intervention.Id }, Behind.Controller<WsInterventionsSimpleController>(scope).GetByCriteres(CodeSIGPatrimoine: code).Select(i => i.Id).ToList());
                Assert.Equal(new[] { bon.Id }, Behind.Controller<WsBonsDeTravauxController>(scope).GetByCriteres(InterventionId: intervention.Id).Select(b => b.Id).ToList());
                // Contains: only the link between this intervention and the building must be
                // listed.
                Assert.Contains(Behind.Controller<WsInterventionPatrimoinesController>(scope).GetByCriteres(PatrimoineId: batiment.Id).ToList(), ip => ip.InterventionId == intervention.Id);
            }
        }

        [Fact]
        public void ReferenceListsAreSearchedByTheirCriteria()
        {
            var suffix = Behind.Suffix();
            using (var scope = Behind.Scope("ws" + suffix))
            {
                var nature = Behind.Nature(scope, "Gymnase " + suffix);
                // @p0 fills both libelle and libelle_complet; the returned int is the new
                // code_type_activite.
                var type = Behind.Insert(scope, "type_activite", "code_type_activite", "libelle, libelle_complet, activite_parc_auto, farchive", "@p0, @p0, false, false", "Peinture " + suffix);

                Assert.Equal(new[] { nature.Id }, Behind.Controller<WsNaturesPatrimoineController>(scope).GetByCriteres(LibelleComplet: "Gymnase " + suffix).Select(n => n.Id).ToList());
                Assert.Equal(new[] { type }, Behind.Controller<WsTypesActiviteController>(scope).GetByCriteres("Peinture " + suffix).Select(t => t.Id).ToList());
            }
        }

        [Fact]
        public void TiersDirectoryFindsATiersByName()
        {
            var suffix = Behind.Suffix();
            using (var scope = Behind.Scope("ws" + suffix))
            {
                var tiers = Behind.Tiers(scope, "Dupont" + suffix);

                // The same name search must give the same single tiers from the full and the
                // simple controller.
                Assert.Equal(new[] { tiers.Id }, Behind.Controller<WsTiersController>(scope).GetByCriteres(NomPrenom: "Dupont" + suffix).Select(t => t.Id).ToList());
                Assert.Equal(new[] { tiers.Id }, Behind.Controller<WsTiersSimpleController>(scope).GetByCriteres(NomPrenom: "Dupont" + suffix).Select(t => t.Id).ToList());
            }
        }

        [Fact]
        public void WorkshopsRequestingServicesAndAgentsAreListedThroughTheHost()
        {
            var suffix = Behind.Suffix();
            Host.CreateUser("ws" + suffix, "secret");
            // Maps each role to the id of the tiers created with it, to check each action's
            // result.
            var ids = new Dictionary<RoleId, int>();
            // The using covers the whole foreach, so the scope is disposed once all three tiers
            // and roles are saved.
            using (var scope = Behind.Scope("ws" + suffix))
                foreach (var role in new[] { RoleId.AtelierExecutantDOR, RoleId.ServiceDemandeurDInterventions, RoleId.AgentExecutant })
                {
                    // Names are role plus suffix, e.g. "AgentExecutant3f2a9c01", so all three
                    // contain the suffix.
                    ids[role] = Behind.Tiers(scope, role + suffix).Id;
                    // The role starts yesterday, so it is already in force today.
                    Behind.Add(scope, new TiersRole { TiersId = ids[role], RoleId = role, DateDeDebut = DateTime.Today.AddDays(-1) });
                }

            // These requests pass through the host's whole pipeline with Basic credentials, unlike
            // the direct controller calls elsewhere.
            var client = Host.Client("ws" + suffix, "secret", "DalrozoMobile");
            // Three actions on two controllers make six requests, each paired with the role its
            // result must hold.
            foreach (var (action, role) in new[] { ("GetAteliersExecutants", RoleId.AtelierExecutantDOR), ("GetServicesDemandeurs", RoleId.ServiceDemandeurDInterventions), ("GetAgentsExecutants", RoleId.AgentExecutant) })
                foreach (var controller in new[] { "WsTiers", "WsTiersSimple" })
                {
                    // NomPrenom=suffix matches the names of all three tiers, so each action's role
                    // filter alone must narrow the list to one.
                    var body = client.GetAsync("api/" + controller + "/" + action + "?NomPrenom=" + suffix).Result.Content.ReadAsStringAsync().Result;
                    // Checking for a JSON array first puts an error body into the failure message
                    // instead of a parse exception.
                    Assert.True(body.StartsWith("["), controller + "/" + action + ": " + body);
                    Assert.Equal(new[] { ids[role] }, JArray.Parse(body).Select(t => (int)t["Id"]).ToArray());
                }

            using (var scope = Behind.Scope("ws" + suffix))
            {
                // ToList forces the query to run inside this scope before its context is
                // inspected.
                scope.Resolve<Data.Services.Ressources.ITiersService>().GetAteliersExecutants().ToList();
                // The request's later queries run in the shared context's usual mode.
                Assert.True(((System.Data.Entity.DbContext)scope.Resolve<IDbContext>()).Configuration.ProxyCreationEnabled);
            }
        }

        [Fact]
        public void AssetTreeBySigCodeStartsAtTheTopMatchingAsset()
        {
            var code = "SIG" + Behind.Suffix();
            int batimentId;
            using (var scope = Behind.Scope("ws" + code))
                batimentId = Behind.Batiment(scope, code).Id;
            using (var scope = Behind.Scope("ws" + code))
            {
                var tree = Behind.Controller<PatrimoineController>(scope).GetPatrimoineByCodeSIG(code).ToList();

                // The tree's only top entry must be this building.
                Assert.Equal(batimentId, tree.Single().Id);
                // An unknown code gives an empty tree, not an error.
                Assert.Empty(Behind.Controller<PatrimoineController>(scope).GetPatrimoineByCodeSIG("X" + code));
            }
        }

        [Fact]
        public void AccountingVerdictIsRecordedOnATransferredValidatedOrder()
        {
            var suffix = Behind.Suffix();
            using (var scope = Behind.Scope("ws" + suffix))
            {
                // The order is inserted already validated and accepted, with numbers "C", "GF" and
                // "ENG" followed by the suffix.
                var commande = Behind.Commande(scope, suffix);
                var controller = Behind.Controller<CommandeController>(scope, HttpMethod.Put);

                // The first argument is "C"; the call below with "X" is the one refused.
                controller.ValidationComptable("C", numeroEngagement: "ENG" + suffix, numeroCommandeCompta: "GF" + suffix, dateVisaCompta: DateTime.Today, signataireCompta: "Le maire");

                // AsNoTracking reads the row from the database instead of an entity the context
                // already tracks.
                var stored = scope.Resolve<IDbContext>().Set<Commande>().AsNoTracking().Single(c => c.Id == commande);
                Assert.Equal(EtatTransfert.Accepte, stored.EtatTransfertCompta);
                Assert.Equal("ENG" + suffix, stored.NumeroEngagement);
                Assert.Equal("Le maire", stored.SignataireGF);
                // Assert.Throws<Exception> needs exactly the Exception type, not a subclass,
                // carrying the StatusInvalide text.
                var refused = Assert.Throws<Exception>(() => controller.ValidationComptable("X", numeroCommandeCompta: "GF" + suffix));
                Assert.Equal(Data.Strings.StatusInvalide, refused.Message);
            }
        }

        [Fact]
        public void OrderDeliveryTrackingListsTheDeliveriesAndAnAttachmentUploadedByTheAccountingNumber()
        {
            var suffix = Behind.Suffix();
            Host.CreateUser("ws" + suffix, "secret");
            // CreateDirectory returns the existing folder when it is already there, so repeated
            // runs reuse it.
            var dossier = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DalrozoPiecesJointes")).FullName;
            // Sets the application's attachments directory parameter to that folder before the
            // upload stores a file.
            InterventionsData.SetParametre(ParametreConfigApplication.RepertoirePiecesJointes, valeurText: dossier);
            using (var scope = Behind.Scope("ws" + suffix))
            {
                var commande = Behind.Commande(scope, suffix);
                // A delivery row for the order, keyed by MAX + 1 and numbered "L" + suffix.
                Behind.Insert(scope, "livraison_commande", "code_liv", "date_de_livraison, code_cde, code_etat_servfait, numero_de_livraison", "LOCALTIMESTAMP, @p0, 0, @p1", commande, "L" + suffix);
                var controller = Behind.Controller<CommandeController>(scope);

                // The order is found through its engagement number, and its Id must be the
                // inserted key.
                var suivi = controller.SuiviLivraison(numeroEngagement: "ENG" + suffix);
                Assert.Equal(commande, suivi.Id);

                // The accounting software names the order by its own number, through the host (past the licence filter as a mobile client).
                var upload = Host.Client("ws" + suffix, "secret", "DalrozoMobile").PostAsync("api/CommandePiecesJointes", new MultipartFormDataContent
                {
                    { new StringContent("GF" + suffix), "NumeroCommandeCompta" },
                    { new StringContent("Bon signé"), "Libelle" },
                    { new StringContent("application/pdf"), "MimeType" },
                    { new ByteArrayContent(new byte[] { 37, 80, 68, 70 }), "file", "bon.pdf" },
                }).Result;
                // The body is shown if the upload is not answered with 201.
                Assert.True(upload.StatusCode == HttpStatusCode.Created, upload.Content.ReadAsStringAsync().Result);
                // The list must hold exactly the uploaded attachment, identified by its label.
                Assert.Equal(new[] { "Bon signé" }, controller.PiecesJointes(commandeId: commande, inclureDevis: true).Select(p => p.Libelle).ToList());
            }
        }
    }
}
