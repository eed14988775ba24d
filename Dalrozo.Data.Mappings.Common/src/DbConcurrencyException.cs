using System;
using System.Data.Entity.Infrastructure;

namespace Dalrozo.Data
{
    /// <summary>
    /// Raised when a row was changed or deleted by someone else since it was read.
    /// </summary>
    public class DbConcurrencyException : DbUpdateConcurrencyException
    {
        public DbConcurrencyException()
        {
        }

        public DbConcurrencyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
