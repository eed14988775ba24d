using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.Services.Budget
{
    /// <summary>
    /// Interface du service des nomenclatures
    /// </summary>
    public interface INomenclatureService : IService<Nomenclature>
    {
    }
}
