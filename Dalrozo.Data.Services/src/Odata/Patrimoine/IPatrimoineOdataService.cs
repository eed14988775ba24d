namespace Dalrozo.Data.Services.Odata.Patrimoine
{
    /// <summary>
    /// Interface du service odata des patrimoines
    /// </summary>
    public interface IPatrimoineOdataService : IService<Models.Patrimoine.Patrimoine>
    {
    }
}
