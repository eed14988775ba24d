/*
 * Fills in the display Text and CurrentDate of patrimoine entities, using the connected user's
 * display settings and, for vehicles, application settings as a fallback. The constructor reads
 * the server date and the connected user's id once, so every entity initialized by one instance
 * gets the same CurrentDate. Display settings are read again on each Initialize call. Equipment,
 * vehicles and declarative elements each have their own format.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class PatrimoineInitializer : IObjectInitializer<Models.Patrimoine.Patrimoine>
    {
        #region Constructors

        /// <summary>
        /// If no user is connected, ConnectedUserId stays null and Initialize only sets
        /// CurrentDate.
        /// </summary>
        public PatrimoineInitializer(IUtilisateursService utilisateursService, IConfigurationApplicationService configApplicationService,
            IConfigurationUtilisateurService configUtilisateurService, IDbServerUtils dbServer)
        {
            ConfigurationApplicationService = configApplicationService;
            ConfigurationUtilisateurService = configUtilisateurService;
            CurrentDate = dbServer.GetCurrentDateTime();
            ConnectedUserId = utilisateursService.GetConnectedUser()?.Id;
        }

        #endregion
        #region Properties

        IConfigurationApplicationService ConfigurationApplicationService { get; set; }
        IConfigurationUtilisateurService ConfigurationUtilisateurService { get; set; }

        System.DateTime CurrentDate { get; set; }
        int? ConnectedUserId { get; set; }

        #endregion
        #region Methods

        public void Initialize(Models.Patrimoine.Patrimoine entity)
        {
            entity.CurrentDate = CurrentDate;

            // Without a connected user there is no per-user display mode to read, so Text is left
            // as it was.
            if (!ConnectedUserId.HasValue) return;

            if (entity is PatrimoineEquipement)
            {
                // NumPatrimoineOuLibelle puts NumeroPatrimoine1 first and any other mode puts
                // Libelle first. With a blank NumeroPatrimoine1, Text is just Libelle. For
                // example, number "E12" and label "Pompe" give "E12 (Pompe) " or "Pompe (E12) ",
                // each with a trailing space.
                if (ConfigurationUtilisateurService.GetValue<short>(ParametreConfigUtilisateur.ModeAffichageEquipement, ConnectedUserId.Value) == (short)ModeAffichageEquipement.NumPatrimoineOuLibelle)
                    entity.Text = string.IsNullOrWhiteSpace(entity.NumeroPatrimoine1) ? entity.Libelle : $"{entity.NumeroPatrimoine1} ({entity.Libelle}) ";
                else
                    entity.Text = string.IsNullOrWhiteSpace(entity.NumeroPatrimoine1) ? entity.Libelle : $"{entity.Libelle} ({entity.NumeroPatrimoine1}) ";
            }
            else if (entity is Vehicule)
            {
                ModeAffichageVehicule modeAffichageUser = ConfigurationUtilisateurService.GetValue<ModeAffichageVehicule>(ParametreConfigUtilisateur.ModeAffichageVehicule, ConnectedUserId.Value);

                // A user setting of ConfigApplication defers to the application-wide vehicle
                // display mode.
                if (modeAffichageUser == ModeAffichageVehicule.ConfigApplication)
                    modeAffichageUser = ConfigurationApplicationService.GetValue<ModeAffichageVehicule>(ParametreConfigApplication.ModeAffichageVehicule);

                // Each case picks which of NumeroPatrimoine1, NumeroPatrimoine2 and Libelle
                // becomes the leading text, the part after the dash, and the part in parentheses.
                string text, firstPart, secondPart;

                // Unknown modes fall through to CodeParcLibelleImmatriculation.
                switch (modeAffichageUser)
                {
                    case ModeAffichageVehicule.LibelleImmatriculationCodeParc:
                        text = entity.Libelle;
                        firstPart = entity.NumeroPatrimoine2;
                        secondPart = entity.NumeroPatrimoine1;
                        break;
                    case ModeAffichageVehicule.CodeParcImmatriculationLibelle:
                        text = entity.NumeroPatrimoine1;
                        firstPart = entity.NumeroPatrimoine2;
                        secondPart = entity.Libelle;
                        break;
                    case ModeAffichageVehicule.ImmatriculationLibelleCodeParc:
                        text = entity.NumeroPatrimoine2;
                        firstPart = entity.Libelle;
                        secondPart = entity.NumeroPatrimoine1;
                        break;
                    case ModeAffichageVehicule.CodeParcLibelleImmatriculation:
                    default:
                        text = entity.NumeroPatrimoine1;
                        firstPart = entity.Libelle;
                        secondPart = entity.NumeroPatrimoine2;
                        break;
                }

                // Blank parts are left out, and with all three filled the result is "text -
                // firstPart (secondPart)". For example, text "P7", a blank firstPart and
                // secondPart "Clio" give "P7 (Clio)". When only secondPart is filled, it is shown
                // alone. When firstPart and secondPart are both blank, text is used as is.
                entity.Text = string.IsNullOrWhiteSpace(firstPart)
                    ? string.IsNullOrWhiteSpace(secondPart)
                        ? text
                        : string.IsNullOrWhiteSpace(text)
                            ? secondPart
                            : $"{text} ({secondPart})"
                    : string.IsNullOrWhiteSpace(secondPart)
                        ? (string.IsNullOrWhiteSpace(text) ? firstPart : $"{text} - {firstPart}")
                        : $"{text} - {firstPart} ({secondPart})";
            }
            else if (entity is ElementDeclaratifPatrimoine)
            {
                // Declarative elements keep their existing Text unless NumeroPatrimoine3 is
                // filled; in that case they show Libelle followed by it in parentheses.
                if (!string.IsNullOrWhiteSpace(entity.NumeroPatrimoine3))
                    entity.Text = $"{entity.Libelle} ({entity.NumeroPatrimoine3})";
            }
        }

        #endregion
    }
}
