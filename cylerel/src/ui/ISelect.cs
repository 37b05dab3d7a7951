using System.Collections;

namespace cylerel.ui
{
    /// <summary>
    /// 单项选择
    /// </summary>
    /// <param name="select"></param>
    public delegate void SelectOneHandle(object select);

    /// <summary>
    /// 多项选择
    /// </summary>
    /// <param name="selects"></param>
    public delegate void SelectMoreHandle(object[] selects);

    /// <summary>
    /// 取消选择
    /// </summary>
    public delegate void SelectCancelHandle();

    /// <summary>
    /// 选择接口
    /// </summary>
    public interface ISelect
    {
        /// <summary>
        /// 是否允许多选
        /// </summary>
        bool IsMultiSelect { get; set; }
        /// <summary>
        /// 传入的查询条件
        /// </summary>
        Hashtable SelectParas {get; set;}

        /// <summary>
        /// 单选事件
        /// </summary>
        event SelectOneHandle SelectOneEvent;
        /// <summary>
        /// 多选事件
        /// </summary>
        event SelectMoreHandle SelectMoreEvent;
        /// <summary>
        /// 取消事件
        /// </summary>
        event SelectCancelHandle SelectCancelEvent;
    }
}
