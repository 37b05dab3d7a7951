using System.Collections;

namespace cylerel.ui
{
    /// <summary>
    /// 带参数的事件
    /// </summary>
    /// <param name="paras"></param>
    public delegate void ColumnHandle(Hashtable paras);
}
