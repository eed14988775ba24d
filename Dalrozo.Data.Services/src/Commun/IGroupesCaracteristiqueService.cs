using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Commun
{
    /// <summary>
    /// Interface du service des groupes de caractéristiques
    /// </summary>
    public interface IGroupesCaracteristiqueService : IService<GroupeCaracteristique>
    {
    }
}
