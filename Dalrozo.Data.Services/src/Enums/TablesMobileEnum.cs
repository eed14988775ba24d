namespace Dalrozo.Data.Services.Enums
{
    /// <summary>
    /// Tables de l'application mobile de stock dont la ligne de MenusStock porte le droit. Ces
    /// codes partagent avec les identifiants littéraux de DalrozoDbService.LoadMenusStock (1 à 5,
    /// 10 à 12, 15, 20, 22 à 24, 27 à 29, 31, 32) la même clé de dictionnaire : ils prennent les
    /// numéros libres dans l'ordre, ce qui donne aussi à LoadData les droits 6 à 9, 14, 16, 21, 25
    /// et 26 qu'il lit par leur numéro.
    /// </summary>
    public enum TablesMobileEnum
    {
        RECEPTION_LOT = 6,
        EVENTS_RECEPTION = 7,
        RECEPTION_ARTICLE = 8,
        RECEPTION_ENTETE = 9,
        SERIES_RECEPTION = 13,
        UNITES_RECEPTION = 14,
        ARTICLE_STOCK = 16,
        ARTICLE_STOCK_ENTETE = 17,
        ARTICLE_STOCK_UN = 18,
        ARTICLE_STOCK_PARAMS_UTILISATEURS = 19,
        ARTICLE_STOCK_UNITE_MESURE = 21,
        ARTICLE_STOCK_SERIE = 25,
        ARTICLE_STOCK_ECAILLE = 26,
        ARTICLE_STOCK_REPERTOIRE = 30
    }
}
