namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface de base des services de patrimoine
    /// </summary>
    public interface IPatrimoineServiceBase<TPatrimoine> : IService<TPatrimoine> where TPatrimoine : Models.Patrimoine.Patrimoine
    {
    }
}
