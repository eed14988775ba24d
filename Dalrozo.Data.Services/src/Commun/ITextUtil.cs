namespace Dalrozo.Data.Services.Commun
{
    /// <summary>
    /// Text utility service.
    /// </summary>
    public interface ITextUtil : IService
    {
        /// <summary>
        /// Vérifier qu'un texte représentefini un lien web
        /// </summary>
        /// <param name="strIn">Texte à analyser</param>
        bool IsWebLink(string strIn);
    }
}
