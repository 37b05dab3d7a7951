namespace cylerel.dal
{
    /// <summary>
    /// 对象可验证接口，此验证接口根据操作类型各自独立
    /// </summary>
    public interface IValid
    {
        /// <summary>
        /// 验证是否可以新增
        /// </summary>
        /// <returns></returns>
        bool CanAdded();
        /// <summary>
        /// 验证是否可以删除
        /// </summary>
        /// <returns></returns>
        bool CanDeleted();
        /// <summary>
        /// 验证是否可以编辑
        /// </summary>
        /// <returns></returns>
        bool CanEdited();
    }
}
