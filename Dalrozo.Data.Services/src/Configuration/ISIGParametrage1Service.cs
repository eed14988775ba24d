using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Services.Configuration
{
    /// <summary>
    /// Interface du service du paramétrage SIG
    /// </summary>
    public interface ISIGParametrage1Service : IService<SIGParametrage1>
    {
    }
}
