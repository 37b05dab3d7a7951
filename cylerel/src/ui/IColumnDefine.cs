using System.Windows.Forms;
using cylerel.dal;
using System.Collections;
using cylerel.validation;

namespace cylerel.ui
{
    /// <summary>
    /// 列定义接口
    /// </summary>
    public interface IColumnDefine
    {
        /// <summary>
        /// 列名
        /// </summary>
        string Name { get; set;}
        /// <summary>
        /// 属性名
        /// </summary>
        string PropertyName { get; set;}
        /// <summary>
        /// 列标名
        /// </summary>
        string ColumnName { get; set; }
        /// <summary>
        /// 输入文本对齐方式
        /// </summary>
        HorizontalAlignment? Alignment { get; set; }
        /// <summary>
        /// 是否只读
        /// </summary>
        bool IsReadOnly { get; set; }
        /// <summary>
        /// 特定的格式
        /// </summary>
        string FormatString { get; set; }
        /// <summary>
        /// 验证信息
        /// </summary>
        Validation Validation { get; set; }
        /// <summary>
        /// 是否可见
        /// </summary>
        bool IsVisible { get; set; }
        /// <summary>
        /// 列类型
        /// </summary>
        ColumnDefineStyle? ColumnStyle { get; set; }
        /// <summary>
        /// 列表集合
        /// </summary>
        string[] ListText { get; set; }
        /// <summary>
        /// 事件
        /// </summary>
        void OnEvent(Hashtable paras);
    }
}
