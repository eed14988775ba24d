namespace Dalrozo.Data.Services.Enums
{
    /// <summary>
    /// Fonctions de l'application mobile de stock dont DalrozoDbService.LoadMenusStock tire les
    /// droits de la table MenusStock : chaque code y sert à la fois d'identifiant de menu (cherché
    /// dans IUtilisateurMenusService.GetMenuIds) et de code_fonction d'une Action (comparé après
    /// conversion en int). Leurs codes (910001 et suivants) sont hors des plages de ModuleId, comme
    /// ceux de Fonctionnalite, pour ne jamais retenir les actions d'une Fonction.
    /// </summary>
    public enum FonctionEnum
    {
        MARCHANDISE_RECEPTION = 910001,
        LOGISTIQUE_RECEPTION_CLIENT = 910002,
        LOGISTIQUE_MISE_EN_STOCK = 910003,

        INVENTAIRE_RANGEES = 910004,
        INVENTAIRE_TERRAIN = 910005,
        INVENTAIRE_TERRAIN_APPROVISIONNEMENT = 910006,
        INVENTAIRE_TERRAIN_BALISE = 910007,
        INVENTAIRE_TERRAIN_HISTORIQUE = 910008,
        INVENTAIRE_TERRAIN_HOROCODATEUR = 910009,
        INVENTAIRE_TERRAIN_PLAN = 910010,
        INVENTAIRE_TERRAIN_RANGEES = 910011,
        INVENTAIRE_TERRAIN_RANGEES_EXECUTION = 910012,
        INVENTAIRE_TERRAIN_ZONES = 910013,

        METRAGE = 910014,
        METRAGE_SAISIE = 910015,
        METRAGE_CLOTURE = 910016,
        METRAGE_CLOTURE_VALIDATION = 910017,

        STOCK_HABILLEMENT = 910018,
        STOCK_OUTILLAGE = 910019,
        STOCK_MATERIEL = 910020,
        ETAT_STOCK_HABILLEMENT = 910021,
        ETAT_STOCK_OUTILLAGE = 910022,
        ETAT_STOCK_MATERIEL = 910023,
        STOCK_SERIE_HABILLEMENT = 910024,
        STOCK_SERIE_OUTILLAGE = 910025,
        STOCK_SERIE_MATERIEL = 910026
    }
}
