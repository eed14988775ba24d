namespace Dalrozo.Data.DTOs
{
    /// <summary>
    /// État d'une ligne de la base mobile. Une ligne chargée depuis le serveur est dans l'état 0,
    /// que DalrozoDbService écrit partout, ici par son nom et ailleurs en littéral.
    /// </summary>
    public enum EtatEntite
    {
        Normal = 0,
        /// <summary>Autre nom de Normal : la ligne est active, telle que reçue.</summary>
        Actif = Normal
    }

    /// <summary>
    /// Même état sous le nom que lui donnent les chargements des patrimoines et de leurs valeurs de
    /// caractéristiques.
    /// </summary>
    public enum eEtatEntite
    {
        StateNormal = EtatEntite.Normal
    }
}
