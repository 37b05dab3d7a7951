/*
 * Tree list contract. The five PropertyNameFor members name the data properties that supply each
 * ITree field. Create receives untyped data objects, and TreeList holds ITree nodes. The options
 * set an optional named top node, single-layer display, and whether the code is shown and placed
 * before or after the name.
 */
using System.Collections.Generic;

namespace cylerel.ui
{
    public interface ITreeList
    {
        string PropertyNameForID { get; }
        string PropertyNameForPID { get; }
        string PropertyNameForLayerCode { get; }
        string PropertyNameForCode { get; }
        string PropertyNameForName { get; }

        /// <summary>
        /// 是否添加顶层节点
        /// </summary>
        bool IsAddTopNode { get; set; }
        string TopNodeName { get; set; }
        /// <summary>
        /// 是否树形结构只显示单层
        /// </summary>
        bool IsSingleLayer { get; set; }
        /// <summary>
        /// 是否显示编码
        /// </summary>
        bool IsShowCode { get; set; }
        /// <summary>
        /// 编码是否显示在名称之后
        /// </summary>
        bool IsCodeBehindName { get; set; }

        int? TopID { get; set; }

        IList<ITree> TreeList { get; set; }

        void Create(object[] dataObjects);
    }
}
