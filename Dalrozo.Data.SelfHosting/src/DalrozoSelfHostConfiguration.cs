/*
 * Builds the configuration of a self-hosted ASP.NET Web API server. The constructor sets the
 * message limits and the JSON, CSV and XML formatters, then builds a Unity container by scanning
 * several assemblies, installs that container as the dependency resolver, and initialises the
 * providers and mapping from it. It then adds the global filters, routes and message handlers,
 * starts the scheduled jobs and sends the application version to the licence service.
 * MapODataServiceRoute is a separate public step that takes the running server; it builds the
 * OData model from GetBuilder and maps the OData route with a batch handler tied to that server.
 * OnConfigureBinding turns on transport security for https base addresses.
 */
using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.DTOs.Odata.Commun;
using Dalrozo.Data.DTOs.Odata.Intervention;
using Dalrozo.Data.DTOs.Odata.ParcAuto;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Reference;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.DTOs.Odata.Stock;
using Dalrozo.Data.DTOs.OpenData;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Numbering;
using Dalrozo.Data.SelfHosting.Converters.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.SelfHosting.Handlers;
using Dalrozo.Data.Sequencing;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Interfaces.QUARITO;
using Dalrozo.Data.Services.Scheduler;
using Dalrozo.Data.QUARITO;
using AutoMapper;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Batch;
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNet.OData.Routing.Conventions;
using Microsoft.OData.Edm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Formatting;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using System.Web.Http.SelfHost;
using System.Web.Http.SelfHost.Channels;
using System.Web.Http.Tracing;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Dalrozo.Data.SelfHosting
{
    public partial class DalrozoSelfHostConfiguration : HttpSelfHostConfiguration
    {
        /// <summary>
        /// Holds the container that GetContainer builds in the constructor; the logging helpers
        /// check it and quietly drop messages while it is null.
        /// </summary>
        private IUnityContainer m_container;

        /// <summary>
        /// Assigning a new container changes what the logging helpers resolve from, but the
        /// DependencyResolver set in the constructor keeps the instance it was given.
        /// </summary>
        public IUnityContainer Container
        {
            get
            {
                return m_container;
            }

            set
            {
                m_container = value;
            }
        }

        /// <summary>
        /// The order of steps matters: log4net is configured first, and the container must exist
        /// before the resolver wraps it and before anything is resolved or logged. Each
        /// Assembly.LoadFrom in GetContainer throws if its file is missing, which stops
        /// construction. The request limit set just above is 20 × 1024 × 1024 = 20,971,520 bytes.
        /// </summary>
        public DalrozoSelfHostConfiguration(String baseAddress)
            : base(baseAddress)
        {
            //Parametre Log4Net
            log4net.Config.XmlConfigurator.Configure();

            //Initialise les parametres bases sur la config
            this.MaxReceivedMessageSize = 20 * 1024 * 1024;
            // Under Mono each pending receive of the self-host server holds a thread-pool thread: the
            // default (100 per processor) starves the pool and requests wait from seconds to minutes
            // (the Argon2 password check needs pool threads too).
            if (Type.GetType("Mono.Runtime") != null)
                this.MaxConcurrentRequests = 4 * Environment.ProcessorCount;
            // The quoted literals keep the separators fixed whatever the culture, fff always
            // writes three digits of milliseconds, and K writes the offset, Z for UTC values, or
            // nothing for values of unspecified kind.
            this.Formatters.JsonFormatter.SerializerSettings.DateFormatString = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fffK";

            // A request with ?format=csv in its query string selects this formatter and gets
            // text/csv, even without a matching Accept header.
            this.Formatters.Add(new CsvMediaTypeFormatter(new QueryStringMapping("format", "csv", "text/csv")));
            // With XmlSerializer, the XML shape follows its rules (public read/write members, Xml*
            // attributes) rather than data contract attributes.
            this.Formatters.XmlFormatter.UseXmlSerializer = true;
            // Inserting at index 0 puts ?format=xml ahead of the formatter's other mappings, so a
            // client can force XML from the query string.
            this.Formatters.XmlFormatter.MediaTypeMappings.Insert(0,new QueryStringMapping("format", "xml", "application/xml"));
            
            //Permet de récupérer le IUnityContainer
            m_container = this.GetContainer();

            // Controllers are created through this resolver, so the lifetimes chosen for them in
            // GetContainer apply to each request.
            this.DependencyResolver = new ServiceProvider(m_container);

            //On initialise les providers depuis DbConfiguration pour le Entity Framework
            var dependencies = this.DependencyResolver.GetServices(typeof(IDbProviderConfiguration));
            // Every IDbProviderConfiguration the resolver returns is initialised here, before
            // AutoMapper is set up and before any request is served; if none is returned, the loop
            // does nothing.
            foreach (var dependency in dependencies)
                ((IDbProviderConfiguration)dependency).Initialize();

            // This runs after GetContainer has registered the converters, value resolvers and
            // mapping actions.
            AutoMapperConfiguration.Initialize(m_container);

            // Ajoute un filtre global pour la gestion des exceptions
            this.Filters.Add(new ExceptionHandlingAttribute());

            // Les requêtes renvoyées sont lues avant l'écriture de la réponse (une commande à la fois sous PostgreSQL)
            this.Filters.Add(new ReadQueryResultsAttribute());

            // Ajoute un filtre global pour la vérificaiton de licence
            this.Filters.Add(new CheckLicenseAttribute());

            // Each LogInfo call resolves ILicence210Service from the container again; the next two
            // messages report steps already completed above.
            LogInfo("--- Initialisation du server DalrozoWeb ---");
            LogInfo("Résolution des dépendances...OK.");
            LogInfo("Configuration des filres Automapper...OK.");

            // With the ActionApi route, api/Licence/GetLicence gives controller Licence and action
            // GetLicence with no id, and api/Licence alone falls back to the action named Default.
            // crossdomain.xml cannot match that api/ template, so the two routes do not compete.
            LogInfo("Configuration du routage...");

            //Permet l'appel par défaut des services
            this.Routes.MapHttpRoute(
                "ActionApi",
                "api/{controller}/{action}/{id}",
                new { id = RouteParameter.Optional, action = "Default" }
            );

            //Permet de récupérer la politique CrossDomain
            this.Routes.MapHttpRoute(
                "CrossDomain",
                "crossdomain.xml",
                new { controller = "CrossDomain" }
            );
    
            LogInfo("OK.");

            // The Add followed by two Insert(0) calls gives the final order VersioningHandler,
            // CompressionHandler, BasicAuthMessageHandler. The first handler sees the request
            // first and the response last, so versioning wraps compression, and both wrap
            // authentication.
            LogInfo("Configuration de la gestion des messages...");

            // Ajoute un MessageHandler pour l'authentification de l'utilisateur
            this.MessageHandlers.Add(new BasicAuthMessageHandler());

            // Ajoute un MessageHandler pour la compression des messages de réponse
            this.MessageHandlers.Insert(0, new CompressionHandler());

            // Ajoute un MessageHandler pour la gestion du versionning
            this.MessageHandlers.Insert(0, new VersioningHandler());

            LogInfo("OK.");

            LogInfo("Configuration des tâches planifiées...");

            // The open-data registry starts only when the ExecuteOpenData setting exists and
            // parses as true. Boolean.Parse accepts only true or false (case-insensitive), so a
            // value such as 1 throws and stops construction. The alerts registry is always given
            // TryInitialiser.
            if (System.Configuration.ConfigurationManager.AppSettings["ExecuteOpenData"] != null && Boolean.Parse(System.Configuration.ConfigurationManager.AppSettings["ExecuteOpenData"]))
                m_container.Resolve<IScheduledJobRegistry>().Initialiser();
            m_container.Resolve<IScheduledAlertesRegistry>().TryInitialiser();
            LogInfo("OK.");


            // Both registries and this service are resolved only after the whole pipeline is
            // configured; RegisterApplicationVersion is the constructor's last step.
            ILicence210Service licenceService = m_container.Resolve<ILicence210Service>();

            // Envoi la version de l'application pour validation
            licenceService.RegisterApplicationVersion();
        }

        /// <summary>
        /// Sends one synchronous GET with an XML Accept header and logs the outcome. baseAddress is
        /// joined with plain concatenation, so a base ending in a slash gives a double slash before
        /// api.
        /// </summary>
        public void GetTest(String baseAddress)
        {
            LogInfo("Test d'invocation d'un service...");
            try
            {
                System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
                var request = new System.Net.Http.HttpRequestMessage();

                request.RequestUri = new Uri(baseAddress + "/api/Licence/GetLicence");
                request.Method = System.Net.Http.HttpMethod.Get;
                request.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/xml"));

                // .Result blocks the calling thread until the response arrives. The log line that
                // follows reports only the reason phrase, so an error status is logged through the
                // same OK message.
                var httpResponseMessage = client.SendAsync(request).Result;
                LogInfo(String.Format("OK - Réponse : {0}", httpResponseMessage.ReasonPhrase));
            }
            catch (Exception ex)
            {
                // Failures from .Result arrive wrapped in an AggregateException, so
                // GetBaseException is used to log the innermost message.
                LogError(ex.GetBaseException().Message);
            }
        }

        /// <summary>
        /// Each EntitySet name becomes a URL segment under the odata prefix, and the default OData
        /// routing looks for a controller named after the set. For example, CommandeOData is served
        /// by CommandeODataController at odata/CommandeOData. Apart from the Livraison set, the
        /// local variables are not used afterwards.
        /// </summary>
        private ODataConventionModelBuilder GetBuilder()
        {
            ODataConventionModelBuilder builder = new ODataConventionModelBuilder();

            var commande = builder.EntitySet<CommandeOdataDTO>("CommandeOData");

            var livraison = builder.EntitySet<LivraisonOdataDTO>("LivraisonOData");
            // This declares a bound action on Livraison entities that takes one integer
            // code_etat_service_fait parameter and answers the updated delivery.
            var serviceFaitAction = livraison.EntityType.Action("ServiceFait");
            serviceFaitAction.Parameter<int>("code_etat_service_fait");
            // Because the action is bound to a single entity and returns from the LivraisonOData
            // set, it is called with a POST on one delivery's URL, with a body that holds the
            // integer parameter.
            serviceFaitAction.ReturnsFromEntitySet<LivraisonOdataDTO>("LivraisonOData");

            var facture = builder.EntitySet<FactureOdataDTO>("FactureOData");
            var marche = builder.EntitySet<MarcheOdataDTO>("MarcheOData");
            var dde = builder.EntitySet<DemandeDeDevisOdataDTO>("DemandeDeDevisOData");
            var devis = builder.EntitySet<DevisOdataDTO>("DevisOData");

            var nomenclature = builder.EntitySet<NomenclatureOdataDTO>("NomenclatureOData");

            var article = builder.EntitySet<ArticleOdataDTO>("ArticleOData");

            var magasin = builder.EntitySet<MagasinOdataDTO>("MagasinOData");
            var dmdFourniture = builder.EntitySet<DemandeFournitureOdataDTO>("DemandeFournitureOData");
            var bonDSortie = builder.EntitySet<BonDeSortieArticleOdataDTO>("BonDeSortieOData");

            var caracteristiqueListe = builder.EntitySet<CaracteristiqueListeOdataDTO>("CaracteristiqueListeOData");
            var caracteristique = builder.EntitySet<CaracteristiqueOdataDTO>("CaracteristiqueOData");
            var categorieCarac = builder.EntitySet<CategorieCaracteristiqueOdataDTO>("CategorieCaracteristiqueOData");
            var carcValDef = builder.EntitySet<CaracteristiqueValeurDefautOdataDTO>("CaracteristiqueValeurDefautOData");

            // Set names do not always mirror the DTO names: BatimentOdataDTO is exposed as
            // BatimentOData and VoirieOdata2DTO as VoirieOData2, so the controllers must follow
            // the set names.
            var patrimoine = builder.EntitySet<PatrimoineOdataDTO>("PatrimoineOData");
            var enregistrementPatrimoine = builder.EntitySet<BatimentOdataDTO>("BatimentOData");
            var voieInformation = builder.EntitySet<VoirieOdata2DTO>("VoirieOData2");
            var espaceVert = builder.EntitySet<EspaceVertOdataDTO>("EspaceVertOData");
            var patrimoineSimple = builder.EntitySet<PatrimoineSimpleOdataDTO>("PatrimoineSimpleOData");
            var patrimoineElementDeclaratif = builder.EntitySet<PatrimoineElementDeclaratifOdataDTO>("PatrimoineElementDeclaratifOData");             
            var groupeElements = builder.EntitySet<GroupeElementsOdataDTO>("GroupeElementsOData");
            var elementDeclaratifPatrimoine = builder.EntitySet<ElementDeclaratifPatrimoineOdataDTO>("ElementDeclaratifPatrimoineOData");
            var elementDeclaratifPatrimoineValeurCaracteristique = builder.EntitySet<ElementDeclaratifPatrimoineValeurCaracteristiqueOdataDTO>("ElementDeclaratifPatrimoineValeurCaracteristiqueOData");
            var equipementValeurCaracteristique = builder.EntitySet<EquipementValeurCaracteristiqueOdataDTO>("EquipementValeurCaracteristiqueOData");

            // FournisseurOdataDTO is added as an entity type with no entity set, so it appears in
            // the model but has no URL of its own.
            var fournisseur = builder.EntityType<FournisseurOdataDTO>();
            var natureTiers = builder.EntitySet<NatureTiersOdataDTO>("NatureTiersOData");
            var tiers = builder.EntitySet<TiersOdataDTO>("TiersOData");
            var oJob = builder.EntitySet<CatalogueOdataDTO>("CatalogueOData");
            
            var immobilier_equipement = builder.EntitySet<EquipementOdataDTO>("EquipementOData");
            var immobilier_intervention = builder.EntitySet<InterventionOdataDTO>("InterventionOData");
            var immobile_bondeIntervention = builder.EntitySet<BonDeTravauxOdataDTO>("BonDeTravauxOData");
            var immobile_diversfourniture = builder.EntitySet<DiversFournitureOdataDTO>("DiversFournitureOData");
            var immobile_heureAgent = builder.EntitySet<HeureAgentOdataDTO>("HeureAgentOData");
            var immobilier_heureVehicule = builder.EntitySet<HeureVehiculeOdataDTO>("HeureVehiculeOData");
       
            var way_intervention = builder.EntitySet<InterventionPatrimoineOdataDTO>("InterventionPatrimoineOData");
            var tache = builder.EntitySet<TacheOdataDTO>("TacheOData");

            var vehicule = builder.EntitySet<VehiculeOdataDTO>("VehiculeOData");
            var parcauto_ordredereparation = builder.EntitySet<OrdreDeReparationOdataDTO>("OrdreDeReparationOData");
            var parcauto_ContratAssurance = builder.EntitySet<ContratAssuranceOdataDTO>("ContratAssuranceOData");



            // Only the builder is returned; MapODataServiceRoute turns it into the EDM model.
            return builder;
        }
             

        /// <summary>
        /// Does nothing while m_container is null; otherwise it resolves the licence service for
        /// each message.
        /// </summary>
        public void LogInfo(String message)
        {
            if (m_container != null)
            {
                m_container.Resolve<ILicence210Service>().LogInfo(message);
            }
        }

        /// <summary>
        /// Same null guard and per-call resolution as LogInfo, for error messages.
        /// </summary>
        public void LogError(String message)
        {
            if (m_container != null)
            {
                m_container.Resolve<ILicence210Service>().LogError(message);
            }
        }

        /// <summary>
        /// Has no null check, so it needs a container, but it can log through a container other
        /// than m_container.
        /// </summary>
        public void LogInfo(IUnityContainer container, String message)
        {
            container.Resolve<ILicence210Service>().LogInfo(message);
        }

        /// <summary>
        /// The order of registration matters: the trace writer and the queryable extensions
        /// provider are resolved near the end, so they must already be registered, and the
        /// scheduler types are registered last. The DLLs are loaded from the directory of the
        /// executing assembly.
        /// </summary>
        private IUnityContainer GetContainer()
        {
            UnityContainer container = new UnityContainer();

            // These log managers and the trace writer are registered as single instances for the
            // container's lifetime.
            container.RegisterSingleton<IDalrozoWebLogManager, DalrozoWebLogManager>();
            container.RegisterSingleton<ITPMLogManager, QUARITOLogManager>();

            container.RegisterSingleton<IDalrozoWebTraceWriter, Log4NetTraceWriter>();

            // Recherche la librairie de projections supplémentaires basée sur les alias ajoutés par le compilateur
            Assembly mappingAssembly = Assembly.LoadFrom(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Dalrozo.Data.Mappings.Common.dll"));

            //L'instance est inscrite à l'aide de cette méthode pour que seule une instance soit crée durant le cycle de vie du container
            container.RegisterSingleton(typeof(IQueryableExtensionsProvider), mappingAssembly.GetType("Dalrozo.Data.QueryableExtensionsProvider"));

            // Recherche le modèle de projection basé sur les alias ajoutés par le compilateur
            mappingAssembly = Assembly.LoadFrom(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Dalrozo.Data.Mappings.dll"));
            // GetType returns the type named by its full name. With HierarchicalLifetimeManager
            // there is one context per container or child container, and it is disposed with that
            // container.
            var dbContextType = mappingAssembly.GetType("Dalrozo.Data.DbContext");
            container.RegisterType(dbContextType, new HierarchicalLifetimeManager());

            // These three interfaces are mapped to the context type registered just above.
            container.RegisterType(typeof(IDalrozoDbContext), dbContextType);
            container.RegisterType(typeof(IDbContext), dbContextType);
            container.RegisterType(typeof(IContext), dbContextType);



            mappingAssembly = Assembly.LoadFrom(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "QUARITO.Data.Mappings.dll"));
            // The second context follows the same pattern with its own interfaces, kept separate
            // from the Dalrozo context.
            dbContextType = mappingAssembly.GetType("QUARITO.Data.DbContext");
            // The second context gets the same hierarchical lifetime as the first.
            container.RegisterType(dbContextType, new HierarchicalLifetimeManager());

            container.RegisterType(typeof(ITPMDbContext), dbContextType);
            container.RegisterType(typeof(ITPMContext), dbContextType);

            // The sequencing, numbering and server utility services follow the same per-scope
            // lifetime as the contexts.
            container.RegisterType<ISequencingService, SequencingService>(new HierarchicalLifetimeManager());
            container.RegisterType<INumberingService, NumberingService>(new HierarchicalLifetimeManager());
            container.RegisterType<INumerotationExterneService, NumerotationExterneService>(new HierarchicalLifetimeManager());

            container.RegisterType<IDbServerUtils, DbServerUtils>(new HierarchicalLifetimeManager());

            //Cherche les interfaces et les classes de services
            Type serviceInterfaceType = typeof(IService);
            // Both variables hold the open generic IServiceBase<>, so it is the only generic
            // definition that RegisterServiceType leaves out.
            Type serviceBaseInterfaceGenericType = typeof(IServiceBase<>);
            Type serviceInterfaceGenericType = typeof(IServiceBase<>);
            Type httpControllerType = typeof(IHttpController);
            // Only public, concrete classes of this assembly are taken. OData controllers are
            // transient, which gives a new instance on each resolve, while other controllers get
            // one instance per scope. Every other class goes to RegisterServiceType, which
            // registers it only if it implements IService.
            foreach (Type objectType in Assembly.GetExecutingAssembly().GetTypes())
                if (objectType.IsClass && !objectType.IsAbstract && objectType.IsPublic)
                    if (httpControllerType.IsAssignableFrom(objectType))
                    {
                        if (typeof(ODataController).IsAssignableFrom(objectType))
                            container.RegisterType(objectType, new TransientLifetimeManager());
                        else
                            container.RegisterType(objectType, new HierarchicalLifetimeManager());
                    }
                    else
                        RegisterServiceType(container, serviceInterfaceType, serviceBaseInterfaceGenericType, serviceInterfaceGenericType, objectType);

            //Cherche les interfaces et les classes de converter
            // S'occupe pour le moment juste des converter de patrimoine
            foreach (Type objectType in typeof(PatrimoineDTOConverter).Assembly.GetTypes())
                if (objectType.IsClass && !objectType.IsAbstract && objectType.IsPublic)
                {
                    Type[] interfaces = objectType.GetInterfaces();
                    // The converter assembly is scanned for AutoMapper ITypeConverter,
                    // IValueResolver and IMappingAction implementations. Each is registered as a
                    // container-wide single instance under its own interface (the one the DTO
                    // attributes name), else under the AutoMapper interface: GetInterfaces may list
                    // the AutoMapper interface first (it does under Mono).
                    interfaces = interfaces.OrderBy(t => t.IsGenericType).ToArray();
                    // OrderBy is stable and sorts false before true, so [ITypeConverter<A,B>,
                    // IMyConverter] becomes [IMyConverter, ITypeConverter<A,B>]. The three lookups
                    // are independent, so a class can be registered under more than one of them.
                    Type registreredInterfaceType = interfaces.FirstOrDefault(t => t.IsSubclassOfGeneric(typeof(ITypeConverter<,>))); ;
                    if (registreredInterfaceType != null)
                        container.RegisterType(registreredInterfaceType, objectType, new ContainerControlledLifetimeManager());
                    registreredInterfaceType = interfaces.FirstOrDefault(t => t.IsSubclassOfGeneric(typeof(IValueResolver<,,>))); ;
                    if (registreredInterfaceType != null)
                        container.RegisterType(registreredInterfaceType, objectType, new ContainerControlledLifetimeManager());
                    registreredInterfaceType = interfaces.FirstOrDefault(t => t.IsSubclassOfGeneric(typeof(IMappingAction<,>))); ;
                    if (registreredInterfaceType != null)
                        container.RegisterType(registreredInterfaceType, objectType, new ContainerControlledLifetimeManager());
                }

            //Cherche les interfaces et les classes pour la création et la validation
            Type objectInitializerGenericType = typeof(IObjectInitializer<>);
            // In the services assembly, each public concrete class is tried as a service, as an
            // object initializer and as a validator.
            Type validationGenericType = typeof(IValidator<>);
            foreach (Type objectType in serviceInterfaceType.Assembly.GetTypes())
            {
                if (objectType.IsClass && objectType.IsPublic && !objectType.IsAbstract)
                {
                    // Tous les services
                    RegisterServiceType(container, serviceInterfaceType, serviceBaseInterfaceGenericType, serviceInterfaceGenericType, objectType);
                    // RegisterTypes does nothing for classes that implement neither open generic
                    // interface.
                    RegisterTypes(container, objectType, objectInitializerGenericType);
                    RegisterTypes(container, objectType, validationGenericType);
                }
            }

            // The tracer is a single instance, so Web API tracing and the container share one
            // writer.
            var tracer = container.Resolve<IDalrozoWebTraceWriter>();
            this.Services.Replace(typeof(ITraceWriter), tracer);

            // This assigns a static property, so the provider is shared by all code that uses
            // those extensions; resolving it here creates its single instance.
            Dalrozo.Data.Services.Extensions.QueryableExtensionsProvider = container.Resolve<IQueryableExtensionsProvider>();

            // These are registered after the earlier resolutions. The registries are single
            // instances, so the constructor's Resolve calls get the same instance each time.
            container.RegisterType<IOpenDataJob, OpenDataJob>(new HierarchicalLifetimeManager());
            container.RegisterType<IAlertesJob, AlertesJob>(new HierarchicalLifetimeManager());

            container.RegisterType<IScheduledJobRegistry, ScheduledJobRegistry>(new ContainerControlledLifetimeManager());
            container.RegisterType<IScheduledAlertesRegistry, ScheduledAlertesRegistry>(new ContainerControlledLifetimeManager());

            return container;
        }

        /// <summary>
        /// For a class X deriving from BaseService, where the base implements IBarService and X
        /// declares IFooService (both extend IService), GetInterfaces may give [IBarService,
        /// IFooService, IService]. IBarService is picked first. IFooService then replaces it,
        /// because the base type implements IBarService but not IFooService. IService itself is
        /// skipped, and X is registered under IFooService. If a later class maps the same
        /// interface, Unity keeps the later registration.
        /// </summary>
        private void RegisterServiceType(UnityContainer container,
            Type serviceInterfaceType,
            Type serviceBaseInterfaceGenericType,
            Type serviceInterfaceGenericType,
            Type objectType)
        {
            if (serviceInterfaceType.IsAssignableFrom(objectType))
            {
                Type registreredInterfaceType = null;
                Type[] interfaces = objectType.GetInterfaces();
                foreach (Type currentInterfaceType in interfaces)
                {
                    if (currentInterfaceType != serviceInterfaceType &&
                        serviceInterfaceType.IsAssignableFrom(currentInterfaceType))
                    {
                        //On ne prend pas les IService<T>
                        if (!currentInterfaceType.IsGenericType ||
                            (currentInterfaceType.GetGenericTypeDefinition() != serviceBaseInterfaceGenericType &&
                             currentInterfaceType.GetGenericTypeDefinition() != serviceInterfaceGenericType))
                        {
                            // The first such interface listed seeds the choice (an interface that
                            // does not extend IService, IValidator<T> for example, never does). This
                            // narrows toward a more derived interface, and the class's own interface
                            // replaces one it only inherits from its base class (IBonFacturableService
                            // for example): Mono's GetInterfaces order is not the declaration order.
                            if (registreredInterfaceType == null || registreredInterfaceType.IsAssignableFrom(currentInterfaceType) ||
                                (registreredInterfaceType.IsAssignableFrom(objectType.BaseType) && !currentInterfaceType.IsAssignableFrom(objectType.BaseType)))
                                registreredInterfaceType = currentInterfaceType;
                        }
                    }
                }
                // When no interface qualifies, nothing is registered for this class.
                if (registreredInterfaceType != null)
                    container.RegisterType(registreredInterfaceType, objectType, new HierarchicalLifetimeManager());
            }
        }

        /// <summary>
        /// For FooValidator implementing IValidator&lt;Foo&gt;, where Foo carries
        /// [KnownType(typeof(Bar))], IValidator&lt;Foo&gt; maps to FooValidator, and
        /// IValidator&lt;Bar&gt; maps to it too unless already registered. A dedicated BarValidator
        /// registers IValidator&lt;Bar&gt; without that check, so it wins whatever the scan order.
        /// </summary>
        private void RegisterTypes(UnityContainer container, Type objectType, Type interfaceType)
        {
            Type registreredInterfaceType = objectType.GetInterfaces().FirstOrDefault(t => t.IsSubclassOfGeneric(interfaceType));
            if (registreredInterfaceType != null)
            {
                container.RegisterType(registreredInterfaceType, objectType, new HierarchicalLifetimeManager());
                // Only KnownType attributes declared directly on the first generic argument are
                // read; inherited ones are ignored because of the false flag.
                foreach (KnownTypeAttribute c in registreredInterfaceType.GetGenericArguments()[0].GetCustomAttributes(typeof(KnownTypeAttribute), false))
                {
                    registreredInterfaceType = interfaceType.MakeGenericType(new Type[] { c.Type });
                    if (!container.IsRegistered(registreredInterfaceType))
                        container.RegisterType(registreredInterfaceType, objectType, new HierarchicalLifetimeManager());
                }
            }
        }

        /// <summary>
        /// For an https base address the binding uses transport security; any other scheme keeps
        /// the default binding security.
        /// </summary>
        protected override BindingParameterCollection OnConfigureBinding(HttpBinding httpBinding)
        {
            if (BaseAddress.Scheme == Uri.UriSchemeHttps)
                httpBinding.Security.Mode = HttpBindingSecurityMode.Transport;
            return base.OnConfigureBinding(httpBinding);
        }

        /// <summary>
        /// Enables $count, $filter, $orderby, $expand and $select, and MaxTop(null) removes the cap
        /// on $top. The routes then take the form odata/CommandeOData?$top=10. The custom routing
        /// convention is inserted at index 0 so it is tried before the defaults, and the batch
        /// handler needs this server instance.
        /// </summary>
        public void MapODataServiceRoute(HttpSelfHostServer server)
        {
            LogInfo("Génération du mapping OData...");

            this.Count().Filter().OrderBy().Expand().Select().MaxTop(null);
            IEdmModel model = GetBuilder().GetEdmModel();
            setAttributeOdata(model);

            IList<IODataRoutingConvention> routingConventions = ODataRoutingConventions.CreateDefault();
            routingConventions.Insert(0, new CustomPropertyRoutingConvention());
            this.MapODataServiceRoute("ODataRoute", "odata", model, new DefaultODataPathHandler(), routingConventions, new DefaultODataBatchHandler(server));
            LogInfo("OK.");
        }
    }
}
