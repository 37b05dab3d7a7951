/*
 * Wraps a System.Transactions CommittableTransaction, created by the internal constructor, and
 * exposes commit, rollback and disposal.
 */
using System;
using System.Transactions;

namespace cylerel.trans
{
    public class UserTransaction : IDisposable
    {
        CommittableTransaction mTransaction = null;

        internal UserTransaction()
        {
            mTransaction = new CommittableTransaction();
        }

        public void Commit()
        {
            mTransaction.Commit();
        }

        public void Rollback()
        {
            mTransaction.Rollback();
        }

        public void Dispose()
        {
            mTransaction.Dispose();

            // After Dispose the field is null, so any later call, including a second Dispose,
            // throws NullReferenceException.
            mTransaction = null;
        }
    }
}
