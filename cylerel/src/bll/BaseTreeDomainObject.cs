/*
 * Concrete domain object base that also implements ITree; it adds no members.
 */
namespace cylerel.bll
{
    public class BaseTreeDomainObject : BaseDomainObject, ITree
    {
        public BaseTreeDomainObject()
            : base()
        {
        }
    }
}
