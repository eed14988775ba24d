namespace Dalrozo.Data.Services
{
    /// <summary>
    /// Interface des services d'un type de classe quelconque
    /// </summary>
    public interface IServiceBaseClass<TEntity> : IService where TEntity : class
    {
    }
}
