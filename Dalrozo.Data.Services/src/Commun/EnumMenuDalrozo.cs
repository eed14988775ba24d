using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Models.DalrozoMobile.Silo
{
    /// <summary>
    /// Menus de l'application mobile qui demandent une valeur par défaut dans la configuration de
    /// l'utilisateur (DalrozoDbService.LoadMenus) : ce sont les codes de MenuId que renvoie
    /// IUtilisateurMenusService.GetMenuIds.
    /// </summary>
    public enum EnumMenuDalrozo
    {
        TachesBat = MenuId.TachesBatiment,
        TachesEV = MenuId.TachesEspaceVert,
        TachesVO = MenuId.TachesVoirie,
        BTraitement = MenuId.BonsDeTravaux,
        /// <summary>Le magasin : les sorties de stock, faites depuis le magasin par défaut.</summary>
        Magasin = MenuId.BonsDeSortieStock,
        DemandesFournitures = MenuId.DemandesFournitureStock
    }
}
