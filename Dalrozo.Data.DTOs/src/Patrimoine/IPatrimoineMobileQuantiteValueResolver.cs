using AutoMapper;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Gives the quantity of an asset for the mobile.
    /// </summary>
    public interface IPatrimoineMobileQuantiteValueResolver : IValueResolver<Models.Patrimoine.Patrimoine, PatrimoineMobile, decimal>
    {
    }
}
