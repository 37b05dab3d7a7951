/*
 * Placeholder class with only a public parameterless constructor and no behaviour.
 */
namespace cylerel.security
{
    /// <summary>
    /// 反脚本注入处理器
    /// </summary>
    public class AntiScriptInjection
    {
        public AntiScriptInjection()
        {
        }
    }
}
