/*
 * Gives out transaction controllers for the supported, required, requires-new and no-transaction
 * modes, and applies commit, rollback or dispose to a list of them in order.
 * ExecuteMethodInTransaction calls a method by name inside a new COM+ transaction entered through
 * ServiceDomain. It votes to commit on success or to abort on any exception, and it leaves the
 * service domain on both paths. Each property and GetUserTransaction build a new object on every
 * call.
 */
using System;
using System.EnterpriseServices;
using System.Reflection;
using System.ServiceModel;

namespace cylerel.trans
{
    /// <summary>
    /// 事务工厂
    /// </summary>
    public static class TransactionFactory
    {
        #region 事务控制器
        /// <summary>
        /// 支持的事务控制器
        /// </summary>
        public static ITransactionController SupportController
        {
            // Each read builds a new controller, so two reads give two separate objects.
            get { return new SupportTransaction(); }
        }

        /// <summary>
        /// 必需的事务控制器
        /// </summary>
        public static ITransactionController RequireController
        {
            get { return new RequireTransaction(); }
        }

        /// <summary>
        /// 必需并且新的事务控制器
        /// </summary>
        public static ITransactionController RequireNewController
        {
            get { return new RequireNewTransaction(); }
        }

        /// <summary>
        /// 无事务的事务控制器
        /// </summary>
        public static ITransactionController NoTransactionController
        {
            get { return new NoTransaction(); }
        }

        /// <summary>
        /// 回滚事务
        /// </summary>
        /// <param name="controllers">事务列表</param>
        public static void Rollback(params ITransactionController[] controllers)
        {
            // Null entries are skipped; if one controller throws, the loop stops and later ones
            // are not rolled back.
            foreach (ITransactionController controller in controllers)
            {
                if (controller != null)
                {
                    controller.Rollback();
                }
            }
        }

        /// <summary>
        /// 提交事务
        /// </summary>
        /// <param name="controllers">事务列表</param>
        public static void Commit(params ITransactionController[] controllers)
        {
            // Controllers are committed in array order, and if one throws the rest are not
            // reached.
            foreach (ITransactionController controller in controllers)
            {
                if (controller != null)
                {
                    controller.Commit();
                }
            }
        }
        /// <summary>
        /// 逐个关闭所有的对象
        /// </summary>
        /// <param name="controllers">对象列表，可以继承Compontent或ServicedComponent的对象</param>
        public static void DisposeAll(params object[] controllers)
        {
            foreach (object controller in controllers)
            {
                if (controller != null)
                {
                    try
                    {
                        // Only ServicedComponent instances are disposed; other objects are ignored
                        // and any error from Dispose is swallowed.
                        if (controller is ServicedComponent)
                        {
                            ((ServicedComponent)controller).Dispose();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        #endregion

        #region 在事务中执行方法
        /// <summary>
        /// 在一个新的事务中执行方法
        /// </summary>
        /// <param name="o">对象</param>
        /// <param name="method">方法名称</param>
        /// <returns>返回方法返回的值</returns>
        public static object ExecuteMethodInTransaction(object o ,string method)
        {
            // A null argument array suits a method with no parameters.
            return ExecuteMethodInTransaction(o, method, null);
        }
        /// <summary>
        /// 在一个新的事务中执行方法 
        /// </summary>
        /// <param name="o">对象</param>
        /// <param name="method">方法名称</param>
        /// <param name="p">方法需要传入的参数</param>
        /// <returns>返回方法返回的值</returns>
        public static object ExecuteMethodInTransaction(object o, string method,params object[] p)
        {
            try
            {
                // RequiresNew starts a fresh transaction even when the caller already runs in one;
                // this Enter is matched by the Leave in finally.
                ServiceDomain.Enter(new ServiceConfig() { Transaction = TransactionOption.RequiresNew });
                // The method is looked up by name through reflection and invoked on o with p, and
                // an exception thrown inside it arrives wrapped in TargetInvocationException.
                object value = o.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null, o, p);
                // SetComplete votes to commit, and the outcome is settled when Leave ends the
                // context.
                ContextUtil.SetComplete();
                return value;
            }
            catch(Exception e)
            {
                // Any exception, a missing method included, votes to abort before it is rethrown.
                ContextUtil.SetAbort();
                throw e;
            }
            finally
            {
                // Leave runs on success and on failure, so the thread's context is restored either
                // way.
                ServiceDomain.Leave();
            }
        }
        #endregion

        #region UserTransaction

        public static UserTransaction GetUserTransaction()
        {
            return new UserTransaction();
        }
        #endregion
    }
}
