/*
 * Abstract root of the domain objects, implementing IDomainObject with only a protected
 * parameterless constructor.
 */
namespace cylerel.bll
{
    /// <summary>
    /// 领域对象抽象类
    /// </summary>
    public abstract class DomainObject : IDomainObject
    {
        protected DomainObject()
        { 
        }

        #region IDomainObject 成员


        #endregion
    }
}
