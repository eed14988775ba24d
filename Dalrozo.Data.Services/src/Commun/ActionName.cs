using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Services.Commun
{
    /// <summary>
    /// Fonctions des modules 300 (patrimoine), 310 (pièces jointes) et 320 (caractéristiques)
    /// dont DalrozoDbService lit les actions de l'utilisateur ; le code de chacune est le numéro
    /// de son module.
    /// </summary>
    public static class ActionName
    {
        public const Fonction MODULE_300_PATRIMOINE = (Fonction)300;
        public const Fonction MODULE_310_PIECES_JOINTES = (Fonction)310;
        public const Fonction MODULE_320_CARACTERISTIQUES = (Fonction)320;
    }
}
