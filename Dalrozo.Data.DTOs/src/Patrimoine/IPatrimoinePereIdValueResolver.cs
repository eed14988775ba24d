using AutoMapper;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Gives the id of an asset's parent for the mobile.
    /// </summary>
    public interface IPatrimoinePereIdValueResolver : IValueResolver<Models.Patrimoine.Patrimoine, PatrimoineMobile, int?>
    {
    }
}
