using System.Collections.Generic;

namespace cylerel.ui
{
    /// <summary>
    /// 定义列的类型
    /// </summary>
    public enum ColumnDefineStyle
    {
        /// <summary>
        /// 文本
        /// </summary>
        NormalText,
        /// <summary>
        /// 长文本
        /// </summary>
        BigText,
        /// <summary>
        /// 日期
        /// </summary>
        Date,
        /// <summary>
        /// 时间
        /// </summary>
        Time,
        /// <summary>
        /// 超级链接
        /// </summary>
        Link,
        /// <summary>
        /// 图片链接
        /// </summary>
        ImageLink,
        /// <summary>
        /// Check
        /// </summary>
        Check,
        /// <summary>
        /// 图片
        /// </summary>
        Image,
        /// <summary>
        /// 下拉列表
        /// </summary>
        ListOnly,
        /// <summary>
        /// 下拉列表
        /// </summary>
        List,
        /// <summary>
        /// 序列号
        /// </summary>
        SerialNumber,
        /// <summary>
        /// 选择窗口
        /// </summary>
        SelectDialog
    }
}
