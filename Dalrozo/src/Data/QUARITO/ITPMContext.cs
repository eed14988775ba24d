namespace Dalrozo.Data.QUARITO
{
    /// <summary>
    /// Unit of work over the QUARITO referential (implemented by QUARITO.Data.DbContext).
    /// </summary>
    public interface ITPMContext : IContext
    {
    }
}
