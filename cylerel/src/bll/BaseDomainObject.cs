/*
 * Concrete base for domain objects; its constructor only chains to DomainObject.
 */
namespace cylerel.bll
{
    /// <summary>
    /// DomainObject的基类
    /// </summary>
    public class BaseDomainObject : DomainObject
    {
        public BaseDomainObject()
            : base()
        {

        }
    }
}
