/*
 * Class with only a public parameterless constructor and no other members.
 */
namespace cylerel.security
{
    public class AntiSqlInjection //防止注入式攻击的
    {
        public AntiSqlInjection()
        {
        }
    }
}
