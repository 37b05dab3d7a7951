namespace cylerel.bll
{
    /// <summary>
    /// 领域对象接口
    /// </summary>
    public interface IDomainObject
    {
    }

    /// <summary>
    /// 工作流标记接口
    /// </summary>
    public interface IWorkFlow
    {
    }

    /// <summary>
    /// 主从业务对象接口
    /// </summary>
    public interface IMasterDetail
    {
        /// <summary>
        /// 主领域对象引用
        /// </summary>
        DomainObject DomainObject { get; set; }
    }

    /// <summary>
    /// 树形领域对象标记接口
    /// </summary>
    public interface ITree
    {
    }
}
