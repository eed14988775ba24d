/*
 * Wraps System.Transactions.TransactionScope with the Required option and ReadCommitted isolation,
 * and exposes only Complete and Dispose. Call Complete before Dispose to commit; disposing without
 * it rolls the work back.
 */
using System;
using System.Transactions;

namespace Dalrozo.Data
{
    
    /// <summary>
    /// embeds TransactionScope.
    /// Automatically uses Transaction.Current if any. 
    /// Automatically uses TransactionManager.DefaultTimeout
    /// </summary>
    public class TransactionScope:IDisposable
    {
        private System.Transactions.TransactionScope InnerTransactionScope { get; set; }
        public TransactionScope():this(TransactionManager.DefaultTimeout)
        {
        }
        public TransactionScope(TimeSpan scopetimeout)
        {
            // Required joins an ambient transaction if one exists, and that transaction's
            // isolation level must then also be ReadCommitted, or the constructor throws.
            InnerTransactionScope = new System.Transactions.TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted, Timeout = scopetimeout });
        }
        
        public void Complete()
        {
            InnerTransactionScope.Complete();
        }
        public void Dispose()
        {
            InnerTransactionScope.Dispose();
        }
    }
}
