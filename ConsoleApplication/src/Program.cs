using System;
using System.IO;
using System.Linq;
using System.Web.Http;
using System.Web.Http.SelfHost;
using Dalrozo.Data.SelfHosting;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Utils;
using Swashbuckle.Application;

namespace ConsoleApplication
{
    class Program
    {
        #region Methods - Public static

        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        /// <param name="args">[Paramètres optionnels (spécifiés ci-dessous) [ HTTPS | PORT | PATHBASE ]]</param>
        /// <example>
        /// HTTPS		Indique si le serveur démarre en https (true) ou en http (par défaut)
        /// PORT		Identifie le numéro de port IP utilisé au démarrage (8081 par défaut)
        /// PATHBASE	Identifie la zone optionnelle dans l'URL qui pourra être utilisée par le client
        /// </example>
        static void Main(string[] args)
        {
            try
            {
                // Only the text "true", in any case and with surrounding spaces, selects https;
                // any other value falls back to http.
                var protocol = Settings.GetCommandLineArgument("HTTPS", "FALSE").Trim().Equals("true", StringComparison.CurrentCultureIgnoreCase) ? "https" : "http";
                var port = Settings.GetCommandLineArgument("PORT", "8081");
                var pathbase = Settings.GetCommandLineArgument("PATHBASE", string.Empty);
                var baseAddress = string.Format($"{protocol}://localhost:{port}{pathbase}");

                Console.Write(string.Format("Démarrage du serveur {0} ...", baseAddress));

                // Configuration HTTP Service.
                var config = new DalrozoSelfHostConfiguration(baseAddress);

                //Ajout extension Swagger UI 
                config.EnableSwagger(c =>
                {
                    c.SingleApiVersion("v1", "DalrozoWeb");
                    // When several actions map to the same route and verb, only the first one is
                    // documented instead of the Swagger generation failing.
                    c.ResolveConflictingActions(r => r.First());
                    c.BasicAuth("basicauth").Description("Basic HTTP Authentication");
                    c.OperationFilter<CustomHeaderSwaggerAttribute>();
                    var filePath = Path.Combine(AppContext.BaseDirectory, "Dalrozo.Data.SelfHosting.xml");
                    c.IncludeXmlComments(filePath);
                })
                .EnableSwaggerUi();

                // Configuration/Demarrage du serveur.
                config.LogInfo($"Démarrage du serveur Web à l'adresse {baseAddress}...");

                try
                {
                    // Routes are mapped after the server is created but before OpenAsync, since
                    // the mapping takes the server instance.
                    using (var server = new HttpSelfHostServer(config))
                    {
                        // Configuration ODATA
                        config.MapODataServiceRoute(server);

                        // Demarrage du service.
                        server.OpenAsync().Wait();

                        config.LogInfo($"Serveur Web démarré : OK.");

                        try
                        {
                            // The post-start check runs inside its own try so a failing check is
                            // only logged and printed; the host keeps running and still reports
                            // the start sequence as finished.
                            config.GetTest(baseAddress);
                        }
                        catch (Exception ex)
                        {
                            config.LogError(ex.GetBaseException().Message);

                            Console.WriteLine();
                            Console.WriteLine(ex.GetBaseException().Message);
                        }

                        config.LogInfo($"--- Séquence de démarrage terminée avec succès ---");

                        Console.WriteLine($"Serveur Web démarré : OK.");
                        Console.WriteLine("Press Enter to quit.");
                        Console.ReadLine();
                    }
                }
                catch (Exception exc)
                {
                    config.LogError(exc.GetBaseException().Message);
                    // Rethrown after logging so the outer handler also shows the message and waits
                    // for Enter before the process exits.
                    throw exc;
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine();
                Console.WriteLine(exc.GetBaseException().Message);
                // Keeps the console open so the error stays readable.
                Console.ReadLine();
            }
        }

        #endregion Methods - Public static
    }
}
