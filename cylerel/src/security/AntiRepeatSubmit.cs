/*
 * Declares a class whose only member is a public parameterless constructor.
 */
namespace cylerel.security
{
    /// <summary>
    /// 防止表单重复提交
    /// </summary>
    public class AntiRepeatSubmit
    {
        public AntiRepeatSubmit() { }
    }
}
