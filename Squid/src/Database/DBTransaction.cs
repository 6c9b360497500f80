/*
 * Wraps an ADO.NET transaction so that a failed commit or rollback reaches callers as a
 * DBException, with the provider's exception kept as its inner exception. The raw transaction
 * stays reachable for commands that have to run inside it.
 */
using System;
using System.Data.Common;

namespace SolvoZo.Squid.Database
{
    /// <summary>
    /// A transaction begun on a DBConnection; commands run in it through that same connection.
    /// </summary>
    public class DBTransaction : IDisposable
    {
        DbTransaction transaction;

        public DBTransaction(DbTransaction transaction)
        {
            this.transaction = transaction;
        }

        public DbTransaction Transaction
        {
            get { return transaction; }
        }

        public void Commit()
        {
            try
            {
                transaction.Commit();
            }
            catch (Exception ex)
            {
                throw new DBException("Error committing transaction", ex);
            }
        }

        public void Rollback()
        {
            try
            {
                transaction.Rollback();
            }
            catch (Exception ex)
            {
                throw new DBException("Error rolling back transaction", ex);
            }
        }

        public void Dispose()
        {
            // Dispose passes straight to the provider without wrapping its exceptions. Disposing a
            // transaction that was neither committed nor rolled back leaves ADO.NET to roll it
            // back.
            transaction.Dispose();
        }
    }
}
