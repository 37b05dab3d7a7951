/*
 * Placeholder class with only a public parameterless constructor and no behaviour.
 */
namespace cylerel.security
{
    /// <summary>
    /// 反Session劫持
    /// </summary>
    public class AntiSessionHijack
    {
        public AntiSessionHijack()
        {
        }
    }
}
