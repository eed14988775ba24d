/*
 * Declares a single read-only property exposing an IUtilisateursService instance.
 */
namespace Dalrozo.Data.Services.Configuration
{
    public interface ISupportUtilisateursService
    {
        IUtilisateursService UtilisateursService { get; }
    }
}
