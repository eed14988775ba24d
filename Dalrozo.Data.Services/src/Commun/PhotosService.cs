/*
 * Serves Photo entities through the generic Service base with no added behaviour.
 */
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Commun
{
    public class PhotosService : Service<Photo>, IPhotosService
    {
        public PhotosService(IDbContext dbContext)
            : base(dbContext)
        { }
    }
}
