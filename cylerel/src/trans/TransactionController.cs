/*
 * Runs methods by name inside an Enterprise Services (COM+) context and turns their outcome into a
 * transaction vote. ExecuteMethod invokes the method by reflection and, on failure, disables
 * commit before rethrowing. Commit and Rollback act only when the context is in a transaction.
 * RequireTransaction is the subclass that declares a required transaction.
 */
using System;
using System.EnterpriseServices;
using System.Reflection;
using System.Runtime.InteropServices;

namespace cylerel.trans
{
    public class TransactionController : ServicedComponent, ITransactionController
    {
        public TransactionController()
            : base()
        { 
        }

        #region ITransactionController 成员

        public virtual object ExecuteMethod(object o, string method, params object[] p)
        {
            try
            {
                // InvokeMember wraps exceptions thrown by the target method in
                // TargetInvocationException.
                return o.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null, o, p);
            }
            catch (System.Exception e)
            {
                if (ContextUtil.IsInTransaction)
                {
                    // Voting before the rethrow means a later Commit sees a non-commit vote and
                    // aborts.
                    ContextUtil.DisableCommit();
                }

                throw e;
            }
        }

        public virtual void Rollback()
        {
            if (ContextUtil.IsInTransaction)
            {
                ContextUtil.SetAbort();
            }
        }

        public virtual void Commit()
        {
            if (ContextUtil.IsInTransaction)
            {
                // Completes only if the vote is still Commit; after DisableCommit from
                // ExecuteMethod, this path aborts instead.
                if (ContextUtil.MyTransactionVote == TransactionVote.Commit)
                {
                    ContextUtil.SetComplete();
                }
                else
                {
                    ContextUtil.SetAbort();
                }
            }
        }
        #endregion
    }

    [ProgId("RequireTransaction")]
    [Guid("E42F5FFF-823B-4F20-AE80-B13A3C991113")]
    [Transaction(TransactionOption.Required)]
    public class RequireTransaction : TransactionController
    {
        public RequireTransaction()
            : base()
        {
        }
    }
}
