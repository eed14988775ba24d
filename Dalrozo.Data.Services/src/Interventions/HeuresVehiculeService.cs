namespace Dalrozo.Data.Services.Interventions {
 using Dalrozo.Data.Models.Commun;
 using Dalrozo.Data.Models.Interventions;
 using System.Data.Entity;
 using System.Linq;

 /// <summary>
 /// Service de gestion des heures facturées sur les véhicules.
 /// </summary>
 public class HeuresVehiculeService : HeuresService<HeureVehicule>, IHeuresVehiculeService {

  /// <summary>
  /// Constructeur.
  /// </summary>
  /// <param name="dbContext">Le contexte de base de données à utiliser dans le service.</param>
  /// <param name="configApplicationService">Le service de gestion des applications.</param>
  /// <param name="bonsDeTravauxService">Le service de gestion des bons de travaux.</param>
  /// <param name="ordresDeReparationService">Le service de gestion des ordres de réparation.</param>
  /// <param name="tachesService">Le service de gestion des tâches.</param>
  /// <param name="utilisateursService">Le service de gestion des utilisateurs.</param>
  public HeuresVehiculeService(
   IDbContext dbContext,
   Data.Services.Configuration.IConfigurationApplicationService configApplicationService,
   IBonsDeTravauxService bonsDeTravauxService,
   Data.Services.ParcAuto.IOrdresDeReparationService ordresDeReparationService,
   ITachesService tachesService,
   Data.Services.Configuration.IUtilisateursService utilisateursService
  ) : base(dbContext, configApplicationService, bonsDeTravauxService, ordresDeReparationService, tachesService, utilisateursService) {
  }

  /// <summary>
  /// Ajouter une heure au service cible.
  /// </summary>
  /// <param name="bonService">Le service de gestion du bon cible.</param>
  /// <param name="bon">Le bon auquel est rattachée l'heure.</param>
  /// <param name="montant">Le montant de l'heure.</param>
  /// <param name="facturable">Marqueur de facturation.</param>
  /// <param name="nbHeures">Le nombre d'heures de l'intervention.</param>
  protected override void AddHeure(IBonHeuresService bonService, BonHeureEntity bon, decimal montant, bool facturable, decimal nbHeures)
   => bonService.AddHeureVehicule(bon, montant, facturable);

  /// <summary>
  /// Récupérer une heure par ID.
  /// </summary>
  /// <param name="id">L'ID de l'heure facturée.</param>
  /// <returns>L'heure facturée.</returns>
  public override HeureVehicule GetByIdAsNoTracking(int id)
   => Set<HeureVehicule>().AsNoTracking().FirstOrDefault(e => e.Id == id);
 }
}
