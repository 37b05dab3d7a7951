/*
 * Describes one form function by ID, code, name, group, shortcut and image. Lookups return the
 * function list for a form, given either its string code or its numeric ID.
 */
using System.Collections.Generic;

namespace cylerel.ui
{
    /// <summary>
    /// 窗体功能接口
    /// </summary>
    public interface IFormFun
    {
        int ID { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        int Group { get; set; }
        string ShortcutKey { get; set; }
        System.Drawing.Image Image { get; set; }

        IList<IFormFun> GetFormFunction(string formCode);
        IList<IFormFun> GetFormFunction(int formID);
    }
}
