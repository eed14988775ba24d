namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des bons qui ont un état des travaux
    /// </summary>
    public interface IBonEtatTravauxService : IService
    {
    }
}
