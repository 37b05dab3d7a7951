using System.Collections.Generic;
using cylerel.validation;
using System.Drawing;

namespace cylerel.ui
{
    /// <summary>
    /// 菜单项
    /// </summary>
    public interface IMenu
    {
        /// <summary>
        /// 菜单编码
        /// </summary>
        string Code { get; set; }
        /// <summary>
        /// 菜单名称
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 窗体名
        /// </summary>
        string FormName { get; set;}
        /// <summary>
        /// 参数
        /// </summary>
        object[] FormParas { get; set; }
        /// <summary>
        /// 是否模开窗体
        /// </summary>
        bool IsModelWindow { get; set; }
        /// <summary>
        /// 快捷方式
        /// </summary>
        string ShortcutKey { get; set; }
        /// <summary>
        /// 界面程序集名
        /// </summary>
        string AssemblyName { get; set; }
        /// <summary>
        /// 命名空间
        /// </summary>
        string Namespace { get; set; }
        /// <summary>
        /// 是否具有子菜单
        /// </summary>
        bool HasChild {get; set;}
        /// <summary>
        /// 是否由权力
        /// </summary>
        bool HasRight {get; set;}
        /// <summary>
        /// 按钮图标
        /// </summary>
        Image Image { get; set;}

        /// <summary>
        /// 获取顶层菜单
        /// </summary>
        /// <returns></returns>
        IList<IMenu> TopMenus {get;}

        /// <summary>
        /// 获取子菜单
        /// </summary>
        /// <returns></returns>
        IList<IMenu> GetChildMenus(IMenu pMenu);
    }
}
