namespace Dalrozo.Data.QUARITO
{
    /// <summary>
    /// Database context of the QUARITO referential (implemented by QUARITO.Data.DbContext, in the
    /// QUARITO.Data.Mappings assembly), kept apart from the Dalrozo IDbContext.
    /// </summary>
    public interface ITPMDbContext : IDbContext
    {
    }
}
