namespace Dalrozo.Data.Services
{
    /// <summary>
    /// Marker of the service classes: the host registers every public class of this assembly that implements it.
    /// </summary>
    public interface IService
    {
    }
}
