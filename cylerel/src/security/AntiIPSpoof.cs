/*
 * Placeholder class with only a public parameterless constructor and no behaviour.
 */
namespace cylerel.security
{
    /// <summary>
    /// 反IP欺骗
    /// </summary>
    public class AntiIPSpoof
    {
        public AntiIPSpoof()
        {
        }
    }
}
