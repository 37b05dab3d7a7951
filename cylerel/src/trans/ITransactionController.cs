namespace cylerel.trans
{
    /// <summary>
    /// 事务控制接口
    /// </summary>
    public interface ITransactionController
    {
        /// <summary>
        /// Calls the named method on the given object with the arguments and returns its result.
        /// </summary>
        object ExecuteMethod(object o, string method, params object[] p);
        /// <summary>
        /// 事务回滚
        /// </summary>
        void Rollback();
        /// <summary>
        /// 事务提交
        /// </summary>
        void Commit();
    }
}
