/*
 * Returns the current date and time, which it gets from the base Service over the injected
 * database context.
 */
using Dalrozo.Data;
using System;

namespace Dalrozo.Data.Services.Configuration
{
    public class ParametresServeurService :
        Service,
        IParametresServeurService
    {
        public ParametresServeurService(IDbContext dbContext) :
            base(dbContext)
        {
        }

        public DateTime GetCurrentDate()
        {
            return GetCurrentDateTime();
        }
    }
}
